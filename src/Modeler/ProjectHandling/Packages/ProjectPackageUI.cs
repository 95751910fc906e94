/*
 * Moves apps in and out of .mpk packages through dialogs. Export asks where to save, suggesting
 * the app's name, and packs the app's folder there. Import asks the new app's name and folder,
 * unpacks the package as that app and hands the new app file to the project opener. It shows file
 * and data errors as dialogs.
 */
using System;
using System.IO;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.CrossPlatform.Dashboard;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.ProjectHandling.Packages
{
	public interface IProjectPackageExporterUI
	{
		void Export(IProject project);
	}

	public interface IProjectPackageImporterUI
	{
		/// <summary>Asks the new app's name and folder, unpacks the package there as that app and opens it.</summary>
		void Import(string packagePath, string appName, bool isNewProject, string title);
	}

	[Service]
	class ProjectPackageExporterUI : IProjectPackageExporterUI
	{
		readonly IDialogs dialogs;

		public ProjectPackageExporterUI(IDialogs dialogs)
		{
			this.dialogs = dialogs;
		}

		public void Export(IProject project)
		{
			var path = Dialogs.SaveFile("Export App Package", "Zenranix Apps (*.mpk)|*.mpk", project.Name + ".mpk");
			// A cancelled save dialog gives null, and nothing is written.
			if (path == null) return;
			ProjectPackager.Export(project.ProjectDir, path);
			dialogs.Info($"The app package was written to '{path}'.");
		}
	}

	[Service]
	class ProjectPackageImporterUI : IProjectPackageImporterUI
	{
		readonly IProjectOpenerUI projectOpenerUI;
		readonly IDialogs dialogs;

		public ProjectPackageImporterUI(IProjectOpenerUI projectOpenerUI, IDialogs dialogs)
		{
			this.projectOpenerUI = projectOpenerUI;
			this.dialogs = dialogs;
		}

		public void Import(string packagePath, string appName, bool isNewProject, string title)
		{
			var target = NewAppDialog.Ask(title, appName);
			// A null target means the user cancelled. The package file is left in place, because
			// it belongs to the caller.
			if (target == null) return;
			try
			{
				projectOpenerUI.OpenProject(ProjectCreator.CreateFromDisk(packagePath, target.Value.name, target.Value.parentDir), isNewProject);
			}
			catch (Exception e) when (e is IOException || e is InvalidDataException || e is ArgumentException || e is UnauthorizedAccessException)
			{
				dialogs.Error(e.Message);
			}
		}
	}
}
