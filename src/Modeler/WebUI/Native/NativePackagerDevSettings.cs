using Eto.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Deployment.Native;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.WebUI.Deployment.Native;

namespace Zenranix.Modeler.WebUI.Native
{
	/// <summary>
	/// A dev dialog that sets the native packager folder of the open app (empty for the one of Studio Pro) and shows where native deployments go.
	/// </summary>
	public class NativePackagerDevSettings : Dialog
	{
		public NativePackagerDevSettings(IModelerSettingsManager modelerSettingsManager, IProjectManager projectManager, INativePackagerManager nativePackagerManager,
			INativeDeploymentWorker nativeDeploymentWorker)
		{
			Title = "Native packager settings";
			Padding = 12;
			var close = new Button { Text = "Close" };
			close.Click += (s, e) => Close();
			AbortButton = close;
			var project = projectManager.Project;
			if (project == null)
			{
				Content = new StackLayout { Spacing = 8, Items = { "Open an app to set its native packager.", close } };
				return;
			}

			var appSettings = modelerSettingsManager.Settings.GetProjectSpecificPluginSettings(project.FilePath);
			appSettings.TryGetValue(NativePackagerManager.PackagerDirKey, out var dir);
			var packagerDir = new TextBox { Text = dir ?? "", PlaceholderText = nativePackagerManager.DefaultPackagerDir, Width = 400 };
			var browse = new Button { Text = "Browse…" };
			browse.Click += (s, e) => packagerDir.Text = Dialogs.SelectFolder("Native packager folder") ?? packagerDir.Text;
			var save = new Button { Text = "Save" };
			save.Click += (s, e) =>
			{
				appSettings[NativePackagerManager.PackagerDirKey] = packagerDir.Text.Trim();
				modelerSettingsManager.Save();
				Close();
			};
			Content = new TableLayout
			{
				Spacing = new Eto.Drawing.Size(6, 6),
				Rows =
				{
					new TableRow("Packager folder", packagerDir, browse),
					new TableRow("Deployment folder", new TextBox { Text = nativeDeploymentWorker.GetDeploymentDir(project), ReadOnly = true }),
					new TableRow(null, new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { save, close } })
				}
			};
			DefaultButton = save;
		}
	}
}
