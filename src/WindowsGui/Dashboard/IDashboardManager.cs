/*
 * Dashboard control setup, plus switching between the "my apps" and template chooser views.
 */
namespace Zenranix.Modeler.WindowsGui.Dashboard
{
    public interface IDashboardManager
    {
        void Initialize(DashboardControl dashboardControl);

        void SwitchToMyApps();

        void SwitchToTemplateChooser();
    }
}
