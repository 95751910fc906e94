namespace Zenranix.Modeler.WindowsGui
{
    /// <summary>
    /// The Windows program's main window, as App resolves it from the container.
    /// </summary>
    public interface IMainForm
    {
    }
}
