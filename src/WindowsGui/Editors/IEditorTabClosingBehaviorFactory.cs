/*
 * Creates the closing behavior for an editor tab and reports whether it is for a merging document.
 */
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.WindowsGui.Editors
{
    interface IEditorTabClosingBehaviorFactory
    {
        IEditorTabClosingBehavior Create(ITabbedEditor editorControl, out bool isForMergingDocument);
    }
}
