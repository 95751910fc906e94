using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using TD.SandDock;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.WindowsGui
{
	/// <summary>A document tab of the main form.</summary>
	public class ModelerTab : UserTabbedDocument
	{
		/// <summary>Set when the tab's document is being merged.</summary>
		public bool IsForMergingDocument { get; set; }
	}

	/// <summary>A document tab that shows WPF content.</summary>
	public class WpfModelerTab : ModelerTab
	{
		protected void SetTabContent(FrameworkElement element)
		{
			Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = element });
		}
	}

	/// <summary>A tab that shows an editor.</summary>
	interface IEditorTab
	{
		ITabbedEditor Editor { get; }
		IEditorTabClosingBehavior ClosingBehavior { get; }
		string Text { get; set; }
		bool Close();
		void Activate();
	}
}
