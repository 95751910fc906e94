/*
 * Acts as a thin layer over the dock control view model for editor tabs and dockable tabs. It
 * opens, activates and closes document editors, and restores or records the per-project session of
 * open documents in the modeler settings. It follows the dock control's active-editor changes and
 * tracks the active editor. Each time that changes, it moves its selection handlers from the old
 * editor to the new one, so SelectedObjectChanged only forwards events from the editor that is
 * currently active.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.MainWindow.Managers
{
	[Service]
	internal class TabbedEditorManager : ITabbedEditorManager
	{
		readonly IDockControlViewModel dockControlViewModel;
		readonly IModelerSettingsManager modelerSettingsManager;

		public TabbedEditorManager(IDockControlViewModel dockControlViewModel, IModelerSettingsManager modelerSettingsManager)
		{
			this.dockControlViewModel = dockControlViewModel;
			this.modelerSettingsManager = modelerSettingsManager;

			// ActiveEditor is only ever updated through this subscription or through direct calls
			// to RaiseActiveEditorChanged.
			dockControlViewModel.ActiveTabbedEditorChanged += RaiseActiveEditorChanged;
		}

		public ITabbedEditor ActiveEditor { get; private set; }

		public bool IsAnyEditorOpen()
		{
			return dockControlViewModel.IsAnyTabbedEditorOpen();
		}

		public ITabbedEditor GetEditor(IDocument document)
		{
			return dockControlViewModel.GetTabbedEditor(document);
		}

		public IEnumerable<ITabbedEditor> GetAllEditors()
		{
			return dockControlViewModel.GetTabbedEditors();
		}

		public IEnumerable<ITabbedEditor> GetAllModifiedEditors()
		{
			return GetAllEditors().Where(e => e.IsModified);
		}

		public ITabbedEditor EditDocument(IDocument document)
		{
			// A missing editor is created by AddTabbedEditor and then looked up again to return
			// the new instance. An existing editor is activated instead, so one document never
			// gets two tabs.
			var editor = GetEditor(document);
			if (editor == null)
			{
				dockControlViewModel.AddTabbedEditor(document);
				return GetEditor(document);
			}
			else
			{
				ActivateEditor(editor);
				return editor;
			}
		}

		public void OpenTab(IDockableWindowViewModel windowViewModel)
		{
			// Adds the tab only if it is absent, then always activates it, so calling this twice
			// is harmless.
			if (!dockControlViewModel.HasTab(windowViewModel))
			{
				dockControlViewModel.AddTab(windowViewModel);
			}
			dockControlViewModel.ActivateTab(windowViewModel);
		}

		public void CloseTab(IDockableWindowViewModel windowViewModel)
		{
			if (dockControlViewModel.HasTab(windowViewModel))
			{
				dockControlViewModel.RemoveTab(windowViewModel);
			}
		}

		public void ActivateEditor(ITabbedEditor editor)
		{
			dockControlViewModel.ActivateTabbedEditor(editor.Document);
		}

		public bool TryCloseEditor(ITabbedEditor editor)
		{
			return dockControlViewModel.TryCloseTabbedEditor(editor);
		}

		public bool TryCloseActiveEditor()
		{
			// ActiveEditor may be null when no editor is active, and it is passed through
			// unchanged.
			return TryCloseEditor(ActiveEditor);
		}

		public bool TryCloseAllEditors()
		{
			return dockControlViewModel.TryCloseAllTabbedEditors();
		}

		public void UnsafeCloseEditor(ITabbedEditor editor)
		{
			dockControlViewModel.UnsafeCloseTabbedEditor(editor);
		}

		public void LoadOpenEditors(IProject project)
		{
			// Maps storage unit IDs to units, so session document IDs can be resolved against the
			// current project.
			var storageUnitIds = project.BuildUnitDictionary();

			try
			{
				// Change events are muted during the bulk adds. The finally block turns them back
				// on and raises a single active-editor notification, even if loading throws
				// partway through.
				dockControlViewModel.RaiseTabbedEditorChangedEvents = false;

				var sessionDocumentIds = modelerSettingsManager.Settings.GetSession(project.FilePath, out var activeDocumentId);
				Func<string, IDocument> getDocument = documentId =>
				{
					// Yields null for an empty ID, an ID not in the project, or a unit that is not
					// a document. A malformed GUID string makes new Guid throw instead.
					if (string.IsNullOrEmpty(documentId)) return null;

					var id = new Guid(documentId);
					if (!storageUnitIds.ContainsKey(id)) return null;

					return storageUnitIds[id] as IDocument;
				};

				var openedDocuments = GetAllEditors().Select(tabbedEditor => tabbedEditor.Document).ToList();
				// ToSet drops duplicate IDs and Except skips documents that already have an
				// editor. For example, a session of [A, B, A] with A already open adds only B.
				var initialDocuments = sessionDocumentIds.ToSet().Select(getDocument).WhereNotNull().Except(openedDocuments).ToList();

				foreach (var initialDocument in initialDocuments)
				{
					dockControlViewModel.AddTabbedEditor(initialDocument);
				}

				var activeDocument = getDocument(activeDocumentId);
				if (activeDocument != null)
				{
					// The active document is activated if it already has an editor or was just
					// added. Otherwise it is added, which happens when it appears only as the
					// active ID and not in the open list.
					if (openedDocuments.Contains(activeDocument) || initialDocuments.Contains(activeDocument))
					{
						dockControlViewModel.ActivateTabbedEditor(activeDocument);
					}
					else
					{
						dockControlViewModel.AddTabbedEditor(activeDocument);
					}
				}
			}
			finally
			{
				dockControlViewModel.RaiseTabbedEditorChangedEvents = true;
				dockControlViewModel.RaiseActiveTabbedEditorChanged();
			}
		}

		public void SaveOpenEditors(IProject project)
		{
			// With no editors, this stores an empty list and "" as the active ID rather than null.
			var openDocumentIds = dockControlViewModel.GetOpenTabbedEditorViewModels()?.Select(vm => vm.Document.ID.ToString())
				?? Enumerable.Empty<string>();
			var activeDocumentId = dockControlViewModel.GetActiveTabbedEditorViewModel()?.Document.ID.ToString() ?? "";

			modelerSettingsManager.Settings.SetSession(project.FilePath, openDocumentIds, activeDocumentId);
		}

		public void RaiseActiveEditorChanged(ITabbedEditor editor)
		{
			// The identity check avoids subscribing twice and raising the event again for the same
			// editor.
			if (ActiveEditor == editor)
				return;

			if (ActiveEditor != null)
			{
				// Both editor events are routed to the same forwarder. Unsubscribing the old
				// editor first keeps an inactive editor from still raising SelectedObjectChanged.
				ActiveEditor.SelectedObjectChanged -= OnSelectedObjectChanged;
				ActiveEditor.TabsUpdateRequested -= OnSelectedObjectChanged;
			}

			ActiveEditor = editor;

			if (ActiveEditor != null)
			{
				ActiveEditor.SelectedObjectChanged += OnSelectedObjectChanged;
				ActiveEditor.TabsUpdateRequested += OnSelectedObjectChanged;
			}

			ActiveEditor?.Focus();

			ActiveEditorChanged?.Invoke(ActiveEditor);
		}

		private void OnSelectedObjectChanged()
		{
			SelectedObjectChanged?.Invoke();
		}

		public void RegisterActiveControlChangedHandler(Action<ISelectedObjectProvider> activeControlChangedHandler)
		{
			dockControlViewModel.ActiveControlChanged += activeControlChangedHandler;
		}

		public event Action<ITabbedEditor> ActiveEditorChanged;

		/// <summary>
		/// This is an alias event: its add and remove go straight to ActiveEditorChanged, so
		/// subscribers of either name get the same invocations.
		/// </summary>
		public event Action<ITabbedEditor> ActiveTabbedEditorChanged
		{
			add => ActiveEditorChanged += value;
			remove => ActiveEditorChanged -= value;
		}

		public event Action SelectedObjectChanged;
	}
}
