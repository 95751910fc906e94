/*
 * Creates a new folder named after the app and writes its app file there as name.mpr, with the
 * JSON Name field set to that name whatever the template called it. The Blank template comes from
 * an embedded resource; a disk source is either a package file, which is unzipped, or a folder,
 * which is copied without its top-level deployment folder.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Zenranix.Modeler.Packages;

namespace Zenranix.Modeler.ProjectHandling.Creators
{
	/// <summary>
	/// Makes a new app folder from a template: the Blank app that ships with the program, an app folder, or an app package.
	/// </summary>
	public static class ProjectCreator
	{
		/// <summary>Creates &lt;parentDir&gt;/&lt;name&gt;/&lt;name&gt;.mpr and gives its path.</summary>
		public static string CreateFromBlank(string name, string parentDir)
		{
			var projectDir = NewProjectDir(name, parentDir);
			using (var stream = typeof(ProjectCreator).Assembly.GetManifestResourceStream("Zenranix.Modeler.Templates.Blank.mpr"))
			using (var reader = new StreamReader(stream))
				return Rename(projectDir, name, reader.ReadToEnd());
		}

		/// <summary>Copies an app folder (without its deployment folder), or unpacks an app package, as a new app.</summary>
		public static string CreateFromDisk(string source, string name, string parentDir)
		{
			var projectDir = NewProjectDir(name, parentDir);
			string projectFile;
			// A path to an existing file is treated as a package; anything else is treated as a
			// folder.
			if (File.Exists(source))
				projectFile = ProjectPackager.Import(source, projectDir);
			else
			{
				var sourceFiles = Directory.GetFiles(source, "*.mpr");
				// A folder with zero or several .mpr files at its top level is refused.
				if (sourceFiles.Length != 1) throw new InvalidDataException($"'{source}' holds no app.");
				Copy(source, projectDir);
				projectFile = Path.Combine(projectDir, Path.GetFileName(sourceFiles[0]));
			}
			var json = File.ReadAllText(projectFile);
			// The old .mpr is deleted so that only the renamed copy written by Rename remains; an
			// app named Shop made from Old.mpr ends up with just Shop.mpr.
			File.Delete(projectFile);
			return Rename(projectDir, name, json);
		}

		static string NewProjectDir(string name, string parentDir)
		{
			if (string.IsNullOrWhiteSpace(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				throw new ArgumentException($"'{name}' is not a valid app name.");
			var projectDir = Path.Combine(parentDir, name);
			// An existing target folder is refused, so no existing app folder is reused.
			if (Directory.Exists(projectDir)) throw new IOException($"The folder '{projectDir}' already exists.");
			return projectDir;
		}

		static string Rename(string projectDir, string name, string json)
		{
			var project = JObject.Parse(json);
			project["Name"] = name;
			Directory.CreateDirectory(projectDir);
			var path = Path.Combine(projectDir, name + ".mpr");
			File.WriteAllText(path, project.ToString());
			return path;
		}

		static void Copy(string source, string target)
		{
			Directory.CreateDirectory(target);
			foreach (var dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
				if (!IsDeployment(source, dir)) Directory.CreateDirectory(dir.Replace(source, target));
			foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
				if (!IsDeployment(source, file)) File.Copy(file, file.Replace(source, target));
		}

		/// <summary>
		/// Compares the first path segment below the root: with root C:\a, C:\a\deployment\x.txt
		/// gives true and C:\a\deployments\y gives false.
		/// </summary>
		static bool IsDeployment(string root, string path) =>
			path.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar)[0] == "deployment";
	}
}
