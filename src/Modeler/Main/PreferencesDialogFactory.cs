/*
 * Builds a new Preferences dialog on each call, with one checkbox for dev mode that starts from
 * the current settings; OK writes the choice back and saves the file, while Cancel closes without
 * touching the settings.
 */
using Eto.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
	public interface IPreferencesDialogFactory
	{
		Dialog Create();
	}

	/// <summary>
	/// The Preferences dialog: the user's settings, saved when confirmed.
	/// </summary>
	[Service]
	class PreferencesDialogFactory : IPreferencesDialogFactory
	{
		readonly IModelerSettingsManager modelerSettingsManager;

		public PreferencesDialogFactory(IModelerSettingsManager modelerSettingsManager)
		{
			this.modelerSettingsManager = modelerSettingsManager;
		}

		public Dialog Create()
		{
			var settings = modelerSettingsManager.Settings;
			var devMode = new CheckBox { Text = "Dev mode (takes effect after a restart)", Checked = settings.DevModeEnabled };
			var dialog = new Dialog { Title = "Preferences", Padding = 10 };
			var ok = new Button { Text = "OK" };
			ok.Click += (s, e) =>
			{
				// Checked is a nullable bool, so an indeterminate box counts as off.
				settings.DevModeEnabled = devMode.Checked == true;
				modelerSettingsManager.Save();
				dialog.Close();
			};
			var cancel = new Button { Text = "Cancel" };
			cancel.Click += (s, e) => dialog.Close();
			// Enter triggers OK and Escape triggers Cancel.
			dialog.DefaultButton = ok;
			dialog.AbortButton = cancel;
			dialog.Content = new StackLayout { Spacing = 8, Items = { devMode, new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { ok, cancel } } } };
			return dialog;
		}
	}
}
