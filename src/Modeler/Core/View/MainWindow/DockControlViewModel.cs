/*
 * Keeps the state of the dock area: the list of open tabs with the active one, and the tool
 * windows built from the enabled providers. Any change to that state raises Changed, which
 * DockContainer listens to so it can redraw. Tabbed editors are the tabs that implement
 * ITabbedEditor; they are opened through the first factory that accepts a document and closed
 * through TryCloseTabbedEditor, which asks the user about unsaved changes. The tool window layout
 * round-trips as a string of ids through GetCurrentLayout and RestoreLayout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.TabbedEditors;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.MainWindow
{
	/// <summary>
	/// A tab of the dock area: an editor or another window.
	/// </summary>
	public interface IDockableWindowViewModel
	{
		string Title { get; }
		Control Content { get; }
		event Action TitleChanged;
	}

	public interface IDockControlViewModel
	{
		/// <summary>Raised when tool windows or tabs are shown, hidden, added, removed or activated.</summary>
		event Action Changed;
		event Action<ITabbedEditor> ActiveTabbedEditorChanged;
		event Action<ISelectedObjectProvider> ActiveControlChanged;
		bool RaiseTabbedEditorChangedEvents { get; set; }
		IEnumerable<IToolWindowViewModel> GetToolWindows();
		IToolWindowViewModel GetToolWindow(string id);
		TContentViewModel GetToolWindowContent<TContentViewModel>();
		IEnumerable<IToolWindowViewModel> GetVisibleToolWindows();
		void HideAllToolWindows();
		string GetCurrentLayout();
		void RestoreLayout(string layout);
		void ResetLayout();
		IEnumerable<IDockableWindowViewModel> GetTabs();
		IDockableWindowViewModel ActiveTab { get; }
		bool HasTab(IDockableWindowViewModel windowViewModel);
		void AddTab(IDockableWindowViewModel windowViewModel);
		void ActivateTab(IDockableWindowViewModel windowViewModel);
		void RemoveTab(IDockableWindowViewModel windowViewModel);
		bool IsAnyTabbedEditorOpen();
		ITabbedEditor GetTabbedEditor(IDocument document);
		IEnumerable<ITabbedEditor> GetTabbedEditors();
		void AddTabbedEditor(IDocument document);
		void ActivateTabbedEditor(IDocument document);
		bool TryCloseTabbedEditor(ITabbedEditor editor);
		bool TryCloseAllTabbedEditors();
		void UnsafeCloseTabbedEditor(ITabbedEditor editor);
		void RaiseActiveTabbedEditorChanged();
		IEnumerable<ITabbedEditor> GetOpenTabbedEditorViewModels();
		ITabbedEditor GetActiveTabbedEditorViewModel();
	}

	[Service]
	class DockControlViewModel : IDockControlViewModel
	{
		readonly IEnumerable<IToolWindowProvider> toolWindowProviders;
		readonly IEnumerable<ITabbedEditorFactory> tabbedEditorFactories;
		readonly List<IDockableWindowViewModel> tabs = new List<IDockableWindowViewModel>();
		/// <summary>
		/// Filled on first use by the ToolWindows property and kept afterwards, so the providers
		/// are read only once.
		/// </summary>
		List<ToolWindowViewModel> toolWindows;

		readonly IDialogs dialogs;
		readonly IProjectManager projectManager;

		public DockControlViewModel(IEnumerable<IToolWindowProvider> toolWindowProviders, IEnumerable<ITabbedEditorFactory> tabbedEditorFactories,
			IDialogs dialogs, IProjectManager projectManager)
		{
			this.toolWindowProviders = toolWindowProviders;
			this.tabbedEditorFactories = tabbedEditorFactories;
			this.dialogs = dialogs;
			this.projectManager = projectManager;
		}

		public event Action Changed;
		public event Action<ITabbedEditor> ActiveTabbedEditorChanged;
		public event Action<ISelectedObjectProvider> ActiveControlChanged;

		public bool RaiseTabbedEditorChangedEvents { get; set; } = true;

		public IDockableWindowViewModel ActiveTab { get; private set; }

		/// <summary>
		/// Only enabled providers count, ordered by MenuItemPosition; because the list is cached, a
		/// provider's IsEnabled is checked only on that first read.
		/// </summary>
		List<ToolWindowViewModel> ToolWindows => toolWindows ??= toolWindowProviders.Where(p => p.IsEnabled).OrderBy(p => p.MenuItemPosition).Select(p => new ToolWindowViewModel(p, this)).ToList();

		public IEnumerable<IToolWindowViewModel> GetToolWindows() => ToolWindows;

		/// <summary>
		/// Single throws when no tool window, or more than one, has the id.
		/// </summary>
		public IToolWindowViewModel GetToolWindow(string id) => ToolWindows.Single(t => t.Id == id);

		/// <summary>
		/// Throws unless exactly one tool window's content view model is of the requested type.
		/// </summary>
		public TContentViewModel GetToolWindowContent<TContentViewModel>() => ToolWindows.Select(t => t.ContentViewModel).OfType<TContentViewModel>().Single();

		public IEnumerable<IToolWindowViewModel> GetVisibleToolWindows() => ToolWindows.Where(t => t.IsVisible);

		public void HideAllToolWindows()
		{
			foreach (var toolWindow in ToolWindows) toolWindow.IsVisible = false;
		}

		/// <summary>The layout is the ids of the visible tool windows, the selected one first.</summary>
		public string GetCurrentLayout() => string.Join(";", GetVisibleToolWindows().OrderBy(t => !t.IsSelected).Select(t => t.Id));

		/// <summary>
		/// A null layout falls back to the default layout. Otherwise each listed id is shown, the
		/// first one is also selected, and every unlisted window is hidden. For example,
		/// "Props;Errors" shows Props (selected) and Errors and hides the rest, while an empty
		/// string hides them all and selects none.
		/// </summary>
		public void RestoreLayout(string layout)
		{
			if (layout == null)
			{
				ResetLayout();
				return;
			}
			var ids = layout.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			// SetState is called without raising, so the redraw happens once through the
			// RaiseChanged that follows instead of once per window.
			foreach (var toolWindow in ToolWindows) toolWindow.SetState(ids.Contains(toolWindow.Id), ids.FirstOrDefault() == toolWindow.Id);
			RaiseChanged();
		}

		public void ResetLayout()
		{
			// The default layout shows every tool window and selects the first one.
			foreach (var toolWindow in ToolWindows) toolWindow.SetState(true, toolWindow == ToolWindows.First());
			RaiseChanged();
		}

		internal void RaiseChanged() => Changed?.Invoke();

		public IEnumerable<IDockableWindowViewModel> GetTabs() => tabs;

		public bool HasTab(IDockableWindowViewModel windowViewModel) => tabs.Contains(windowViewModel);

		public void AddTab(IDockableWindowViewModel windowViewModel)
		{
			tabs.Add(windowViewModel);
			// A title change on the tab raises Changed so the tab strip shows the new title;
			// RemoveTab removes this handler again.
			windowViewModel.TitleChanged += RaiseChanged;
			// A newly added tab always becomes the active one.
			ActivateTab(windowViewModel);
		}

		public void ActivateTab(IDockableWindowViewModel windowViewModel)
		{
			ActiveTab = windowViewModel;
			RaiseChanged();
			RaiseActiveTabbedEditorChanged();
		}

		public void RemoveTab(IDockableWindowViewModel windowViewModel)
		{
			var index = tabs.IndexOf(windowViewModel);
			tabs.Remove(windowViewModel);
			windowViewModel.TitleChanged -= RaiseChanged;
			if (ActiveTab == windowViewModel)
				ActiveTab = tabs.Count == 0 ? null : tabs[Math.Min(index, tabs.Count - 1)];
			RaiseChanged();
			RaiseActiveTabbedEditorChanged();
		}

		public bool IsAnyTabbedEditorOpen() => GetTabbedEditors().Any();

		public ITabbedEditor GetTabbedEditor(IDocument document) => GetTabbedEditors().FirstOrDefault(e => e.Document == document);

		/// <summary>
		/// Returns a copied list, so callers may close editors while looping over the result.
		/// </summary>
		public IEnumerable<ITabbedEditor> GetTabbedEditors() => tabs.OfType<ITabbedEditor>().ToList();

		public void AddTabbedEditor(IDocument document)
		{
			// Select is lazy, so the factories are asked in order and the ones after the first
			// non-null editor are never called; if every factory returns null, no tab is added.
			var editor = tabbedEditorFactories.Select(f => f.Create(document)).FirstOrDefault(e => e != null);
			if (editor != null) AddTab(editor);
		}

		public void ActivateTabbedEditor(IDocument document) => ActivateTab(GetTabbedEditor(document));

		/// <summary>
		/// Returns false when the editor is null or the user cancels the save prompt; in both cases
		/// the editor stays open.
		/// </summary>
		public bool TryCloseTabbedEditor(ITabbedEditor editor)
		{
			if (editor == null) return false;
			var undoManager = editor.Document.UndoManager;
			if (undoManager.IsModified)
			{
				var save = dialogs.AskYesNoCancel($"Do you want to save the changes to '{editor.Document.Name}'?");
				if (save == null) return false;
				// Yes saves only this editor's document through the open project; No undoes while
				// the document is still modified and undo is possible.
				if (save == true) projectManager.Project.Save(new[] { editor.Document });
				else while (undoManager.IsModified && undoManager.CanUndo) undoManager.Undo();
			}
			UnsafeCloseTabbedEditor(editor);
			return true;
		}

		/// <summary>
		/// All stops at the first false, so a cancel leaves that editor and every later one open.
		/// </summary>
		public bool TryCloseAllTabbedEditors() => GetTabbedEditors().All(TryCloseTabbedEditor);

		public void UnsafeCloseTabbedEditor(ITabbedEditor editor) => RemoveTab(editor);

		public void RaiseActiveTabbedEditorChanged()
		{
			// Setting RaiseTabbedEditorChangedEvents to false mutes both events, while Changed is
			// still raised.
			if (!RaiseTabbedEditorChangedEvents) return;
			// The argument is null when the active tab isn't a tabbed editor or no tab is active.
			ActiveTabbedEditorChanged?.Invoke(GetActiveTabbedEditorViewModel());
			ActiveControlChanged?.Invoke(GetActiveTabbedEditorViewModel());
		}

		public IEnumerable<ITabbedEditor> GetOpenTabbedEditorViewModels() => GetTabbedEditors();

		public ITabbedEditor GetActiveTabbedEditorViewModel() => ActiveTab as ITabbedEditor;

		/// <summary>
		/// Holds one tool window's visible and selected flags. Each setter runs SetState with raise
		/// set to true, so every change redraws the dock.
		/// </summary>
		class ToolWindowViewModel : IToolWindowViewModel
		{
			readonly IToolWindowProvider provider;
			readonly DockControlViewModel owner;
			bool isVisible = true;
			bool isSelected;

			public ToolWindowViewModel(IToolWindowProvider provider, DockControlViewModel owner)
			{
				this.provider = provider;
				this.owner = owner;
			}

			public string Id => provider.Id;
			public string Title => provider.MenuItemTitle.Replace("&", "");
			public ToolWindowContentViewModel ContentViewModel => provider.ContentViewModel;
			public IMenuItemViewModel MenuItemViewModel { get; set; }

			public bool IsVisible
			{
				get => isVisible;
				// Hiding a window also deselects it.
				set => SetState(value, isSelected && value, true);
			}

			public bool IsSelected
			{
				get => isSelected;
				// Selecting a window makes it visible; deselecting it leaves its visibility as it
				// was.
				set => SetState(isVisible || value, value, true);
			}

			public bool IsActive
			{
				get => isVisible && isSelected;
				set => SetState(value || isVisible, value, true);
			}

			/// <summary>
			/// At most one tool window is selected: selecting this one first clears the flag on
			/// every tool window of the owner, this one included, and then sets it here.
			/// </summary>
			internal void SetState(bool visible, bool selected, bool raise = false)
			{
				if (selected)
					foreach (var other in owner.ToolWindows) other.isSelected = false;
				isVisible = visible;
				isSelected = selected;
				if (raise) owner.RaiseChanged();
			}
		}
	}
}
