using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;
using Zenranix.Modeler.WebUI.Forms.Widgets;

namespace Zenranix.Modeler.WebUI.Tools
{
	/// <summary>
	/// Lists the custom widgets on the app's pages and layouts whose widget package is not in the widgets folder.
	/// </summary>
	[Service]
	class CheckWidgeterUI : ICheckWidgeterUI
	{
		readonly WidgetPackageReader reader;
		readonly IDialogs dialogs;

		public CheckWidgeterUI(WidgetPackageReader reader, IDialogs dialogs)
		{
			this.reader = reader;
			this.dialogs = dialogs;
		}

		public void Update(IProject project)
		{
			var packages = new HashSet<string>(reader.GetPackages(project).Select(p => p.Id));
			var missing = project.GetModules().SelectMany(m => m.GetDocuments()).OfType<FormBase>()
				.SelectMany(f => f.Widgets.OfType<CustomWidget>().Where(w => !packages.Contains(w.WidgetId)).Select(w => $"{f.Module.Name}.{f.Name}: {w.Name} ({w.WidgetId})"))
				.ToList();
			dialogs.Info(missing.Count == 0
				? "All widgets are fine: every custom widget has its package in the widgets folder."
				: "These widgets have no package in the widgets folder:" + Environment.NewLine + string.Join(Environment.NewLine, missing));
		}
	}

	/// <summary>
	/// Reports the app's widget packages and their versions, to compare with the Marketplace; with no packages there is nothing to update.
	/// </summary>
	[Service]
	class WidgetUpdaterUI : IWidgetUpdaterUI
	{
		readonly WidgetPackageReader reader;
		readonly IDialogs dialogs;

		public WidgetUpdaterUI(WidgetPackageReader reader, IDialogs dialogs)
		{
			this.reader = reader;
			this.dialogs = dialogs;
		}

		public void Update(IProject project)
		{
			var packages = reader.GetPackages(project);
			dialogs.Info(packages.Count == 0
				? "The widgets folder holds no widget packages, so no widget needs updating."
				: "The app's widget packages; newer versions are found in the Marketplace:" + Environment.NewLine +
					string.Join(Environment.NewLine, packages.Select(p => $"{p.Id} {p.Version ?? "(unknown version)"}")));
		}
	}
}
