/*
 * Holds the static actions behind the developer menu items: exporting the storage classes as JSON,
 * opening the settings folder, the feedback form, a profiling report and the display scaling
 * factor. Each one either writes a file or shows a dialog.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Zenranix.Modeler.Analytics.Events;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.UIFramework.CustomControls;
using Zenranix.Modeler.UIFramework.Forms;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Processes;

namespace Zenranix.Modeler.Core.View.Menus
{
	/// <summary>
	/// The actions of the Windows program's Dev menu items.
	/// </summary>
	public static class DevMenuItemsProvider
	{
		/// <summary>Asks for a file and writes the app model's classes there, each with its properties and their types.</summary>
		public static void SaveJsonMetamodel()
		{
			var file = Dialogs.SaveFile("Save metamodel in JSON", "JSON|*.json", "metamodel.json");
			// A null file name means the save dialog was cancelled.
			if (file == null) return;
			var classes = typeof(IStorageUnit).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && typeof(IStorageUnit).IsAssignableFrom(t)).OrderBy(t => t.FullName);
			// Produces one key per concrete IStorageUnit class, named by its full name and sorted,
			// whose value maps each public property to the short name of its type, for example
			// {"Ns.Entity": {"Name": "String"}}; generic types appear with their short names such
			// as "List`1".
			var metamodel = new JObject(classes.Select(t => new JProperty(t.FullName, new JObject(t.GetProperties().Select(p => new JProperty(p.Name, p.PropertyType.Name))))));
			File.WriteAllText(file, metamodel.ToString());
		}

		public static void ShowSettingsDir(IProcessRunner processRunner) => processRunner.OpenFolderInWindowsExplorer(ModelerSettingsManager.SettingsDirectory);

		public static void ShowFeedbackForm(ISignInManager signInManager, IModelerVersionProvider modelerVersionProvider) =>
			DialogUtils.ShowDialog(new FeedbackForm(signInManager, modelerVersionProvider, ServiceLocator.Resolve<IAnalyticsEventManager>()));

		public static void ShowProfilingReport()
		{
			var report = Profiling.ReportTimings();
			// A null or empty report gives the "Nothing to report." message instead of an empty
			// report.
			if (string.IsNullOrEmpty(report)) Dialogs.Info("Nothing to report.");
			else Dialogs.Info("Profiling report:", report);
		}

		/// <summary>
		/// Shows what DpiUtil.DpiAware makes of 100, followed by a percent sign.
		/// </summary>
		public static void ShowDisplayScalingSettings() => Dialogs.Info($"The current display scaling factor is: {DpiUtil.DpiAware(100)}%");
	}
}
