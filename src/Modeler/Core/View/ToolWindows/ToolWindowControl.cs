using System.ComponentModel;
using Eto.Forms;

namespace Zenranix.Modeler.Core.View.ToolWindows
{
	/// <summary>The content of a tool window; it may veto the closing of its window.</summary>
	public class ToolWindowControl : Panel
	{
		public virtual void OnToolWindowClosing(CancelEventArgs args)
		{
		}
	}
}
