/*
 * Owns a shell JumpList, with calls to set it up and to apply changes.
 */
using System.Windows.Shell;

namespace Zenranix.Modeler.WindowsGui
{
    interface IJumpListManager
    {
        JumpList JumpList { get; }

        void InitJumpList();
        void ApplyChanges();
    }
}
