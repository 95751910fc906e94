namespace Zenranix.Modeler.WindowsGui.CommandLine
{
    /// <summary>
    /// Acts on the options the application was started with.
    /// </summary>
    public interface ICommandLineHandler
    {
        void HandleCommandLineOptions();
    }
}
