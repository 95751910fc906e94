/*
 * Tests the Connector tool window for a page's editor. After a button is added to the Home page
 * and the editor's list is given a selection, the connector shows the module as one expanded tree
 * item whose children are the module's microflow and page. Dropping the domain model on the editor
 * is refused. Dropping the microflow sets the button's action under an undoable change.
 */
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Xunit;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Microflows;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;
using Button = Zenranix.Modeler.WebUI.Forms.Widgets.Button;

namespace Zenranix.Modeler.Tests.WindowsGui
{
	/// <summary>The Connector tool window: what it lists for a page's editor, and what a selected button takes from it.</summary>
	public class ConnectorTests : AppTest
	{
		[Fact]
		public void PageEditorsConnectorListsPagesAndMicroflowsOfItsModuleAndTheSelectedButtonTakesOne()
		{
			var module = OpenNewBlankApp().GetModules().Single();
			var home = (FormBase)module.GetDocuments().Single(d => d.Name == "Home");
			var button = new Button { Name = "save" };
			// Adding through the undo manager with a matching remove keeps the change undoable and
			// marks the page modified.
			home.UndoManager.Do("Add button", () => home.Widgets.Add(button), () => home.Widgets.Remove(button));
			var editor = TestEnvironment.OnUi(() => Get<ITabbedEditorManager>().EditDocument(home));
			TestEnvironment.OnUi(() => ((Container)editor.Content).Children.OfType<ListBox>().Single().SelectedIndex = 0);
			// The Eto program's factory makes the Eto tree connector, whatever EnableNewConnector says.
			Assert.False(Get<Main.IModelerSettingsManager>().Settings.EnableNewConnector);
			var connector = TestEnvironment.OnUi(() => (Panel)Get<IEnumerable<IToolWindowProvider>>().Single(p => p.Id == "Connector").ContentViewModel.Content);
			var flow = new Microflow { Name = "ACT_Save" };
			Get<IProjectManager>().Project.AddDocument(module, flow);

			// The tree's data store holds a single root item, and its Tag is the module itself.
			var moduleItem = TestEnvironment.OnUi(() => (TreeGridItem)((TreeGridItemCollection)((TreeGridView)((TreeConnector)connector.Content).Content).DataStore).Single());
			Assert.Same(module, moduleItem.Tag);
			Assert.True(moduleItem.Expanded);
			// The microflow, added after the connector was made, is listed too, and it comes
			// before Home.
			Assert.Equal(new object[] { flow, home }, moduleItem.Children.Cast<TreeGridItem>().Select(i => i.Tag));

			Assert.False(TestEnvironment.OnUi(() => Get<IDragDropHelper>().Drop(editor, module.DomainModel)));
			Assert.True(TestEnvironment.OnUi(() => Get<IDragDropHelper>().Drop(editor, flow)));
			// The drop stores the flow's ID as the button's action, not the flow object.
			Assert.Equal(flow.ID, button.Action);
			Assert.Equal("Change action", editor.GetUndoDescription());
		}
	}
}
