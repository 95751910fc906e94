/*
 * Declares a single parameterless entry point for acting on command-line options.
 */
namespace Zenranix.Modeler.ProjectHandling.CommandLine
{
    public interface ICommandLineHandler
    {
        void HandleCommandLineOptions();
    }
}
