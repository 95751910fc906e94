/*
 * Builds the Edit menu's undo, redo, clipboard, delete, go-to and preferences items, and keeps
 * their enabled state and undo/redo captions in step with the active editor. The constructor
 * creates every item once and subscribes to editor-switch and project events. Those events, and
 * each clipboard action, go through UpdateItems, which hands DoUpdateItems to the GUI thread
 * executor. The active editor is held in activeHandler: the item callbacks read it when clicked,
 * and OnActiveControlChanged replaces it, moving the SelectedObjectChanged subscription from the
 * old handler to the new one. GetMenuItems returns the full set on Windows and only go-to,
 * preferences and the last separator elsewhere.
 */
using System;
using System.Collections.Generic;
using Eto;
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.EditActions;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using NLog;

namespace Zenranix.Modeler.MainWindow.Menus
{
	[Service]
	class EditMenuItemsProvider : IMenuItemsProvider
	{
		private readonly MenuItemViewModel preferencesMenuItem;
		private readonly MenuItemViewModel undoMenuItem;
		private readonly MenuItemViewModel redoMenuItem;
		private readonly MenuItemViewModel cutMenuItem;
		private readonly MenuItemViewModel copyMenuItem;
		private readonly MenuItemViewModel pasteMenuItem;
		private readonly MenuItemViewModel deleteMenuItem;
		private readonly MenuItemViewModel gotoItemViewModel;
		private readonly SeparatorMenuItemViewModel separatorOneMenuItem;
		private readonly SeparatorMenuItemViewModel separatorTwoMenuItem;
		private readonly SeparatorMenuItemViewModel separatorThreeMenuItem;
		private readonly IGuiThreadExecutor guiThreadExecutor;
		private readonly IProjectManager projectManager;
		/// <summary>
		/// Null whenever the active control does not implement IEditActionHandler; every action and
		/// Can check treats null as nothing to do.
		/// </summary>
		private IEditActionHandler activeHandler;
		private readonly ILogger logger = LogManager.GetCurrentClassLogger();

		public EditMenuItemsProvider(IDialogManager dialogManager, IPreferencesDialogFactory preferencesDialogFactory, ITabbedEditorManager editorManager, IGuiThreadExecutor guiThreadExecutor, IProjectManager projectManager)
		{
			this.guiThreadExecutor = guiThreadExecutor;
			this.projectManager = projectManager;
			activeHandler = editorManager.ActiveEditor;
			editorManager.RegisterActiveControlChangedHandler(OnActiveControlChanged);
			projectManager.ProjectOpened += OnProjectOpened;
			projectManager.ProjectClosed += OnProjectClosed;

			// Positions run in order: undo 0, redo 1, separator 2, cut 3, copy 4, paste 5, delete
			// 6 and separator 7, which leaves positionIndex at 8.
			var positionIndex = 0;
			// The lambdas read the activeHandler field at click time, so they act on whichever
			// editor is active then, not the one present during construction; undo and redo start
			// disabled until DoUpdateItems runs.
			undoMenuItem = new MenuItemViewModel(TopLevelMenu.Edit, positionIndex++, "&Undo", () => Undo(activeHandler), false, Keys.Control | Keys.Z);
            redoMenuItem = new MenuItemViewModel(TopLevelMenu.Edit, positionIndex++, "&Redo", () => Redo(activeHandler), false, Keys.Control | Keys.Y);
            separatorOneMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.Edit, positionIndex++);
            // The initial enabled state of cut, copy, paste and delete is computed once from the
            // editor active during construction; later changes come only through DoUpdateItems.
            cutMenuItem = new MenuItemViewModel(TopLevelMenu.Edit, positionIndex++, "Cu&t", () => Cut(activeHandler),
				CanCut(activeHandler), Keys.Control | Keys.X);
			copyMenuItem = new MenuItemViewModel(TopLevelMenu.Edit, positionIndex++, "&Copy", () => Copy(activeHandler),
				CanCopy(activeHandler), Keys.Control | Keys.C);
			pasteMenuItem = new MenuItemViewModel(TopLevelMenu.Edit, positionIndex++, "&Paste", () => Paste(activeHandler),
				CanPaste(activeHandler), Keys.Control | Keys.V);
			deleteMenuItem = new MenuItemViewModel(TopLevelMenu.Edit, positionIndex++, "&Delete", () => Delete(activeHandler),
				CanDelete(activeHandler), Keys.Delete);
            separatorTwoMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.Edit, positionIndex++);

			if (EtoEnvironment.Platform.IsMac)
				positionIndex = 0;

			separatorTwoMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.Edit, positionIndex++);

			// Trace: on other platforms the second separator field ends at position 8 and go-to
			// lands at 8+1+5 = 14; on macOS the separator takes 0 and go-to takes 0+1+5 = 6.
			positionIndex += 5;
			gotoItemViewModel = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Edit, positionIndex++, "&Go to…", GoTo, Keys.Control | Keys.G);
			// Separator three and preferences use fixed positions 19 and 21 instead of the running
			// index; preferences is created enabled and opens a fresh dialog from the factory on
			// each click.
			separatorThreeMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.Edit, 19);

			preferencesMenuItem = new MenuItemViewModel(TopLevelMenu.Edit, 21, "Pr&eferences…",
				() => dialogManager.ShowEtoDialog(preferencesDialogFactory.Create()), true);
		}

		private void GoTo()
		{
			// Guards clicks made with no open project; the using block disposes the form once the
			// modal dialog returns.
			if (projectManager.Project == null)
				throw new ApplicationException("This menu item requires an open project");

			using (var form = new GotoDocumentForm(projectManager.Project, guiThreadExecutor))
				form.ShowDialog();
		}

		/// <summary>
		/// Unsubscribing before subscribing means only the current editor's selection changes
		/// trigger refreshes; the final refresh applies the new handler's state at once, disabling
		/// everything when the new control is not an edit handler.
		/// </summary>
		private void OnActiveControlChanged(ISelectedObjectProvider control)
		{
			var oldHandler = activeHandler;
			var handler = control as IEditActionHandler;
			if (oldHandler != null)
			{
				logger.Trace("Unsubscribing from SelectedObjectChanged event of {0}", oldHandler);

				oldHandler.SelectedObjectChanged -= UpdateItems;
			}
			
            if (handler != null)
			{
				logger.Trace("Subscribing to SelectedObjectChanged event of {0}", handler);

				handler.SelectedObjectChanged += UpdateItems;
			}
			
            logger.Trace("Setting activeHandler to {0}", handler?.ToString() ?? "null");
			activeHandler = handler;
			UpdateItems();
		}

		/// <summary>
		/// Document edits change what undo and redo can do and describe, so each opened project's
		/// content-change event also triggers a refresh; closing the project removes the
		/// subscription.
		/// </summary>
		private void OnProjectOpened(IProject project, bool isNewProject)
		{
			project.DocumentContentsChanged += OnDocumentContentsChanged;
		}

		private void OnProjectClosed(IProject project, bool applicationIsClosing)
		{
			project.DocumentContentsChanged -= OnDocumentContentsChanged;
		}

		private void OnDocumentContentsChanged(IDocument document, bool onlyVisualChanges)
		{
			UpdateItems();
		}

		/// <summary>
		/// Undo and Redo are static and do not refresh afterwards; their items update only when one
		/// of the subscribed events fires.
		/// </summary>
		private static void Undo(IEditActionHandler handler)
		{
			handler?.HandleEditAction(EditAction.Undo);
		}

		private static void Redo(IEditActionHandler handler)
		{
			handler?.HandleEditAction(EditAction.Redo);
		}

		/// <summary>
		/// Each clipboard action refreshes afterwards, since a cut or copy can, for example, change
		/// whether paste is available.
		/// </summary>
		internal void Cut(IEditActionHandler handler)
		{
			handler?.HandleEditAction(EditAction.Cut);
			UpdateItems();
		}

		internal void Copy(IEditActionHandler handler)
		{
			handler?.HandleEditAction(EditAction.Copy);
			UpdateItems();
		}

		internal void Paste(IEditActionHandler handler)
		{
			handler?.HandleEditAction(EditAction.Paste);
			UpdateItems();
		}

		internal void Delete(IEditActionHandler handler)
		{
			handler?.HandleEditAction(EditAction.Delete);
			UpdateItems();
		}

		/// <summary>
		/// A null handler makes every Can check false without calling into it.
		/// </summary>
		private static bool CanCut(IEditActionHandler handler)
		{
			return handler != null && handler.CanHandleEditAction(EditAction.Cut);
		}

		private static bool CanCopy(IEditActionHandler handler)
		{
			return handler != null && handler.CanHandleEditAction(EditAction.Copy);
		}

		private static bool CanPaste(IEditActionHandler handler)
		{
			return handler != null && handler.CanHandleEditAction(EditAction.Paste);
		}

		private static bool CanDelete(IEditActionHandler handler)
		{
			return handler != null && handler.CanHandleEditAction(EditAction.Delete);
		}

		/// <summary>
		/// All refresh paths go through here, so menu item properties are written only inside the
		/// GUI thread executor.
		/// </summary>
		private void UpdateItems()
		{
			guiThreadExecutor.Execute(DoUpdateItems);
		}

		private void DoUpdateItems()
		{
			cutMenuItem.IsEnabled = CanCut(activeHandler);
			copyMenuItem.IsEnabled = CanCopy(activeHandler);
			pasteMenuItem.IsEnabled = CanPaste(activeHandler);
			deleteMenuItem.IsEnabled = CanDelete(activeHandler);

			// With no handler, both items are disabled and their captions reset to the plain text.
			if (activeHandler == null)
			{
				undoMenuItem.IsEnabled = false;
				undoMenuItem.Text = "&Undo";

				redoMenuItem.IsEnabled = false;
				redoMenuItem.Text = "&Redo";
				return;
			}

			undoMenuItem.IsEnabled = activeHandler.CanHandleEditAction(EditAction.Undo);
			var undoDescription = activeHandler.GetUndoDescription();
			// Trim drops the trailing space when the description is empty or null: "Delete entity"
			// gives "&Undo Delete entity", while an empty description gives "&Undo".
			undoMenuItem.Text = ("&Undo " + undoDescription).Trim();

			redoMenuItem.IsEnabled = activeHandler.CanHandleEditAction(EditAction.Redo);
			var redoDescription = activeHandler.GetRedoDescription();
			redoMenuItem.Text = ("&Redo " + redoDescription).Trim();
		}

		/// <summary>
		/// Outside Windows only go-to, preferences and the third separator are returned; the other
		/// items are still built and kept updated but are not handed out.
		/// </summary>
		public IEnumerable<IMenuItemViewModel> GetMenuItems()
		{
			if (EtoEnvironment.Platform.IsWindows)
			{
				yield return undoMenuItem;
				yield return redoMenuItem;
				yield return cutMenuItem;
				yield return copyMenuItem;
				yield return pasteMenuItem;
				yield return deleteMenuItem;
				yield return gotoItemViewModel;
				yield return preferencesMenuItem;
				yield return separatorOneMenuItem;
				yield return separatorTwoMenuItem;
				yield return separatorThreeMenuItem;
			}
			else
			{
				yield return gotoItemViewModel;
				yield return preferencesMenuItem;
				yield return separatorThreeMenuItem;
			}
		}
	}
}
