using System;
using Eto.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.UIFramework
{
	/// <summary>A dialog that the code showing it opens the same way, whatever it is made with.</summary>
	public interface IFormSpec
	{
		void ShowDialog();
	}
}

namespace Zenranix.Modeler.UIFramework.Test
{
	/// <summary>
	/// A dev dialog that finds the element of the app with the ID typed, names it, and opens it when it is a document.
	/// </summary>
	public class FindByIdDialog : Dialog, IFormSpec
	{
		public FindByIdDialog(IProject project)
		{
			Title = "Find element by ID";
			Padding = 12;
			var id = new TextBox { Width = 300 };
			var result = new Label();
			var find = new Button { Text = "Find" };
			find.Click += (s, e) =>
			{
				if (project == null) result.Text = "Open an app first.";
				else if (!Guid.TryParse(id.Text.Trim(), out var guid)) result.Text = "That is not an ID.";
				else if (!project.BuildUnitDictionary().TryGetValue(guid, out var unit)) result.Text = "The app has no element with this ID.";
				else if (unit is IDocument document)
				{
					result.Text = "Found: " + unit.GetType().Name + " " + document.Name;
					ServiceLocator.Resolve<ITabbedEditorManager>().EditDocument(document);
				}
				else result.Text = "Found: " + unit.GetType().Name;
			};
			var close = new Button { Text = "Close" };
			close.Click += (s, e) => Close();
			Content = new StackLayout { Spacing = 8, Items = { "ID", id, result, new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { find, close } } } };
			DefaultButton = find;
			AbortButton = close;
		}

		void IFormSpec.ShowDialog() => DialogUtils.ShowDialog(this);
	}
}
