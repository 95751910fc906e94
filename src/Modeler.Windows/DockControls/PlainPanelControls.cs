using System.Windows.Forms;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Microflows.Debugger
{
	public interface IVariablesControl
	{
	}

	/// <summary>The debugger's paused microflow that is selected: its name and step.</summary>
	public class VariablesControl : ModelerDockControl, IVariablesControl
	{
		readonly ListBox list = new ListBox { Dock = DockStyle.Fill };

		public VariablesControl()
		{
			Controls.Add(list);
		}

		public override void Init(Core.Gui.IDockControlContainer container)
		{
			base.Init(container);
			ServiceLocator.Resolve<IDebuggerUI>().OnSelectedPausedMicroflowChanged += microflow => BeginInvoke((MethodInvoker)(() =>
			{
				list.Items.Clear();
				if (microflow != null) list.Items.AddRange(new object[] { "Microflow: " + microflow.Microflow, "Step: " + microflow.Step });
			}));
		}
	}
}

namespace Zenranix.Modeler.VersionControl.Status
{
	public interface IRevStatusControl
	{
	}

	/// <summary>The Changes panel of the first versions; this version keeps no revisions, so it lists none.</summary>
	public class RevStatusControl : ModelerDockControl, IRevStatusControl
	{
	}
}

namespace Zenranix.Modeler.Sprintr
{
	/// <summary>The Stories panel; the portal serves no stories of Team Server apps, so it lists none.</summary>
	public class StoriesControl : ModelerDockControl
	{
	}
}
