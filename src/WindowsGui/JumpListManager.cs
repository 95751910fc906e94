/*
 * Manages the jump list attached to the WPF application, which is null until InitJumpList attaches
 * an empty one.
 */
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility;
using System.Windows;
using System.Windows.Shell;

namespace Zenranix.Modeler.WindowsGui;

[Service]
class JumpListManager : IJumpListManager
{
    private readonly IGuiThreadExecutor guiThreadExecutor;

    public JumpListManager(IGuiThreadExecutor guiThreadExecutor)
    {
        this.guiThreadExecutor = guiThreadExecutor;
    }

    public JumpList JumpList => JumpList.GetJumpList(Application.Current);

    public void InitJumpList()
    {
        JumpList.SetJumpList(Application.Current, new JumpList());
    }

    public void ApplyChanges()
    {
        // Changes are committed on the GUI thread through the executor.
        guiThreadExecutor.Execute(() => JumpList.Apply());
    }
}
