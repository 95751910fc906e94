/*
 * View-model operations for moving between the dashboard's apps, template chooser and template
 * details views.
 */
namespace Zenranix.Modeler.WindowsGui.Dashboard
{
    interface IDashboardViewModel
    {
        void SwitchToMyApps();

        void SwitchToTemplateChooser();

        void SwitchToTemplateDetails(NewAppTemplate template);
    }
}
