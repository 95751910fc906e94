/*
 * Works on the Home page of a blank app that is opened before each test, always through its editor
 * on the UI thread. Widgets selected in the editor's list box are copied, pasted, cut and undone
 * through edit actions. Typed documentation is saved from the File menu. The View menu's tool
 * windows and full-screen toggle are checked, and the dock layout is saved and then reloaded in a
 * fresh container. Model changes go through the page's UndoManager, so undo and redo descriptions
 * can be asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Eto.Forms;
using Xunit;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.EditActions;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;

namespace Zenranix.Modeler.Tests.MainWindow
{
	/// <summary>
	/// The Edit actions of a page's editor, saving typed text, and the View menu with the dock layout.
	/// </summary>
	public class EditViewTests : AppTest
	{
		public EditViewTests() => OpenNewBlankApp();

		IMenuItemViewModel MenuItem(string text) => Get<IEnumerable<IMenuItemsProvider>>().SelectMany(p => p.GetMenuItems()).Single(i => i.Text == text);

		FormBase Home => (FormBase)Get<IProjectManager>().Project.GetModules().Single().GetDocuments().Single(d => d.Name == "Home");

		[Fact]
		public void PageWidgetsAreCutCopiedPastedAndDeletedAndUndoneByName()
		{
			var editor = TestEnvironment.OnUi(() => Get<ITabbedEditorManager>().EditDocument(Home));
			var widget = new WebUI.Forms.Widgets.Button { Name = "save" };
			// Added through the undo manager, so the add is an undoable step like the edit actions
			// that follow.
			Home.UndoManager.Do("Add button", () => Home.Widgets.Add(widget), () => Home.Widgets.Remove(widget));
			TestEnvironment.OnUi(() => ((Container)editor.Content).Children.OfType<ListBox>().Single().SelectedIndex = 0);
			Assert.Same(widget, editor.SelectedObject);
			// Paste is unavailable before anything has been copied.
			Assert.False(editor.CanHandleEditAction(EditAction.Paste));

			TestEnvironment.OnUi(() =>
			{
				// Copy then Paste adds a second widget, and Cut removes one, leaving a single
				// widget. Because the original object is expected to remain, Cut must remove the
				// pasted copy.
				editor.HandleEditAction(EditAction.Copy);
				editor.HandleEditAction(EditAction.Paste);
				editor.HandleEditAction(EditAction.Cut);
				return 0;
			});
			Assert.Same(widget, Home.Widgets.Single());
			Assert.Equal("Cut", editor.GetUndoDescription());

			TestEnvironment.OnUi(() => { editor.HandleEditAction(EditAction.Undo); return 0; });
			// Undoing the Cut brings the pasted copy back as a second widget, with a new ID but
			// the same name. Cut moves to the redo side and Paste becomes the next undo.
			Assert.Equal(2, Home.Widgets.Count);
			Assert.NotEqual(widget.ID, Home.Widgets[1].ID);
			Assert.Equal(widget.Name, Home.Widgets[1].Name);
			Assert.Equal("Cut", editor.GetRedoDescription());
			Assert.Equal("Paste", editor.GetUndoDescription());

			var text = new WebUI.Forms.Widgets.Widget { Name = "text" };
			Home.UndoManager.Do("Change action", () => widget.Action = Home.ID, () => widget.Action = null);
			Home.UndoManager.Do("Add widget", () => Home.Widgets.Add(text), () => Home.Widgets.Remove(text));
			// Receives the exception object of any unhandled UI exception raised while the
			// selection changes below.
			object unhandled = null;
			TestEnvironment.OnUi(() =>
			{
				Application.Instance.UnhandledException += (s, e) => unhandled = e.ExceptionObject;
				var widgets = ((Container)editor.Content).Children.OfType<ListBox>().Single();
				// Selects the first widget, then the third, which is the widget just added. The
				// test expects no exception and expects the earlier action change to be kept.
				widgets.SelectedIndex = 0;
				widgets.SelectedIndex = 2;
				return 0;
			});
			Assert.Null(unhandled);
			Assert.Equal(Home.ID, widget.Action);
		}

		[Fact]
		public void TypedTextCountsForSaveWithoutLeavingTheField()
		{
			var editor = TestEnvironment.OnUi(() => Get<ITabbedEditorManager>().EditDocument(Home));

			TestEnvironment.OnUi(() =>
			{
				var documentation = ((Container)editor.Content).Children.OfType<TextArea>().Single();
				// Two text changes in a row. The single undo later returns the documentation to
				// empty, so both changes form one Change documentation step.
				documentation.Text = "Wel";
				documentation.Text = "Welcome";
				return 0;
			});
			Assert.True(editor.IsModified);
			Assert.Equal("Change documentation", editor.GetUndoDescription());
			// Saving picks up the typed text without focus leaving the text area. The saved file
			// contains the text as a quoted string.
			MenuItem("&Save").Execute();

			Assert.False(editor.IsModified);
			Assert.Contains("\"Welcome\"", File.ReadAllText(Get<IProjectManager>().Project.FilePath));
			TestEnvironment.OnUi(() => { editor.HandleEditAction(EditAction.Undo); return 0; });
			Assert.Equal("", Home.Documentation);
		}

		[Fact]
		public void ViewMenuShowsEachToolWindowAndTheLayoutIsRestoredAtTheNextStart()
		{
			var dock = Get<IDockControlViewModel>();
			var menu = Get<IMainMenuViewModel>();
			menu.Init();
			var viewItems = menu.MenuItems.Where(i => i.TopLevelMenu == TopLevelMenu.View).Select(i => i.Text).ToList();
			// A subset check: the View menu may hold more items but must include each of these.
			Assert.Subset(viewItems.ToSet(), new[] { "App &Explorer", "&Properties", "&Console", "E&rrors", "&Find Results", "&Debugger", "&Breakpoints", "F&ull Screen" }.ToSet());

			// Hiding every tool window first makes Console the only entry in the layout string.
			dock.HideAllToolWindows();
			menu.MenuItems.Single(i => i.Text == "&Console").Execute();
			Assert.Equal("Console", dock.GetCurrentLayout());
			var fullScreen = (CheckMenuItemViewModel)menu.MenuItems.Single(i => i.Text == "F&ull Screen");
			fullScreen.Execute();
			Assert.True(fullScreen.IsChecked);
			// Both the layout and the settings are saved. A new container built as at program
			// start then loads the layout, which must again show Console alone.
			Get<IMainWindowManager>().SaveToolWindowsLayout();
			Get<IModelerSettingsManager>().Save();

			var nextStart = Program.InitContainer();
			nextStart.Resolve<IMainWindowManager>().LoadToolWindowsLayout();
			Assert.Equal("Console", nextStart.Resolve<IDockControlViewModel>().GetCurrentLayout());
		}
	}
}
