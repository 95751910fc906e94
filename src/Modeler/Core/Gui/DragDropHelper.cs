using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.Gui
{
	public interface IDragDropHelper
	{
		/// <summary>Offers the object to the editor's single selected element, as if it were dropped there; false when not taken.</summary>
		bool Drop(ITabbedEditor editor, object data);
	}

	[Service]
	class DragDropHelper : IDragDropHelper
	{
		public bool Drop(ITabbedEditor editor, object data)
		{
			if (editor == null || !editor.CanActivateConnectorNodes()) return false;
			var target = editor.Selection.GetSingle() as IDragDropTarget;
			if (target == null || !target.Accepts(data).Successful) return false;
			target.Drop(data, System.Drawing.Point.Empty);
			return true;
		}
	}
}
