using Eto.Forms;

namespace Zenranix.Modeler.UIFramework.Windows
{
	/// <summary>
	/// Gives every control an ID, which Windows UI Automation reads as its automation id.
	/// </summary>
	public static class AutomationIdProvider
	{
		public static void Init()
		{
			Eto.Style.Add<Control>(null, control => control.ID ??= control.GetType().Name);
		}
	}
}
