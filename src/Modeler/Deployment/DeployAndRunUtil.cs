using System.IO;
using System.IO.Compression;
using System.Net;
using System.Xml.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Deployment
{
	public interface IDeployAndRunUtil
	{
		/// <summary>Writes the app as saved to its deployment folder; for Eclipse also the Eclipse project files in the app folder.</summary>
		void Deploy(IProject project, bool forEclipse);
		/// <summary>Asks where to save the deployment package and makes it there.</summary>
		void CreateDeploymentArchive(IProject project);
		/// <summary>Deploys the app and zips its deployment folder into the file; returns the file's path.</summary>
		string CreateDeploymentArchive(IProject project, string archivePath);
		/// <summary>Deletes everything inside the deployment folder.</summary>
		void Clean(IProject project);
	}

	/// <summary>
	/// Deploys an app to its deployment folder (model/&lt;App&gt;.mpr and web/index.html), packs that folder into a .mda archive, and cleans it.
	/// </summary>
	[Service]
	class DeployAndRunUtil : IDeployAndRunUtil
	{
		readonly IDialogs dialogs;

		public DeployAndRunUtil(IDialogs dialogs)
		{
			this.dialogs = dialogs;
		}

		public void Deploy(IProject project, bool forEclipse)
		{
			var modelDir = Directory.CreateDirectory(Path.Combine(project.DeploymentDir, "model")).FullName;
			var webDir = Directory.CreateDirectory(Path.Combine(project.DeploymentDir, "web")).FullName;
			File.Copy(project.FilePath, Path.Combine(modelDir, project.Name + ".mpr"), true);
			var name = WebUtility.HtmlEncode(project.Name);
			File.WriteAllText(Path.Combine(webDir, "index.html"),
				$"<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>{name}</title></head>\n<body><h1>{name}</h1></body>\n</html>\n");
			if (!forEclipse) return;

			Directory.CreateDirectory(Path.Combine(project.ProjectDir, "javasource"));
			new XDocument(new XElement("projectDescription",
				new XElement("name", project.Name),
				new XElement("comment"),
				new XElement("projects"),
				new XElement("buildSpec", new XElement("buildCommand", new XElement("name", "org.eclipse.jdt.core.javabuilder"), new XElement("arguments"))),
				new XElement("natures", new XElement("nature", "org.eclipse.jdt.core.javanature"))))
				.Save(Path.Combine(project.ProjectDir, ".project"));
			new XDocument(new XElement("classpath",
				ClasspathEntry("src", "javasource"),
				ClasspathEntry("con", "org.eclipse.jdt.launching.JRE_CONTAINER"),
				ClasspathEntry("output", "deployment/run/bin")))
				.Save(Path.Combine(project.ProjectDir, ".classpath"));
		}

		static XElement ClasspathEntry(string kind, string path) => new XElement("classpathentry", new XAttribute("kind", kind), new XAttribute("path", path));

		public void CreateDeploymentArchive(IProject project)
		{
			var path = Dialogs.SaveFile("Create Deployment Package", "Deployment Archives (*.mda)|*.mda", project.Name + ".mda");
			if (path == null) return;
			if (Path.GetExtension(path) == "") path += ".mda";
			try
			{
				dialogs.Info("The deployment package is created: " + CreateDeploymentArchive(project, path));
			}
			catch (IOException e)
			{
				dialogs.Error("The deployment package could not be created: " + e.Message);
			}
		}

		public string CreateDeploymentArchive(IProject project, string archivePath)
		{
			Deploy(project, false);
			File.Delete(archivePath);
			ZipFile.CreateFromDirectory(project.DeploymentDir, archivePath);
			return archivePath;
		}

		public void Clean(IProject project)
		{
			var deploymentDir = new DirectoryInfo(project.DeploymentDir);
			if (!deploymentDir.Exists) return;
			foreach (var file in deploymentDir.GetFiles()) file.Delete();
			foreach (var dir in deploymentDir.GetDirectories()) dir.Delete(true);
		}
	}
}
