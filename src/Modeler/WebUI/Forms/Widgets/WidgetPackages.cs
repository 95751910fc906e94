using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WebUI.Forms.Widgets
{
	/// <summary>Check Widgets: tells which custom widgets of the app have no widget package.</summary>
	public interface ICheckWidgeterUI
	{
		void Update(IProject project);
	}

	/// <summary>Update Widgets: tells which of the app's widget packages can be updated.</summary>
	public interface IWidgetUpdaterUI
	{
		void Update(IProject project);
	}

	/// <summary>A widget package: widgets/&lt;Id&gt;.mpk, and the version its package.json gives (null when it has none).</summary>
	class WidgetPackage
	{
		public WidgetPackage(string id, string version)
		{
			Id = id;
			Version = version;
		}

		public string Id { get; }
		public string Version { get; }
	}

	/// <summary>
	/// The widget packages of the app's widgets folder, read once per app and again when the app directory is synchronized.
	/// </summary>
	[Service]
	class WidgetPackageReader
	{
		IProject readProject;
		List<WidgetPackage> packages;

		public IReadOnlyList<WidgetPackage> GetPackages(IProject project)
		{
			if (project != readProject) Read(project);
			return packages;
		}

		public void Read(IProject project)
		{
			var folder = Path.Combine(project.ProjectDir, "widgets");
			packages = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.mpk").OrderBy(f => f).Select(ReadPackage).ToList() : new List<WidgetPackage>();
			readProject = project;
		}

		static WidgetPackage ReadPackage(string path)
		{
			string version = null;
			try
			{
				using (var zip = ZipFile.OpenRead(path))
				{
					var entry = zip.GetEntry("package.json");
					if (entry != null)
						using (var reader = new StreamReader(entry.Open()))
							version = (string)JObject.Parse(reader.ReadToEnd())["version"];
				}
			}
			catch (InvalidDataException) { }
			catch (JsonException) { }
			return new WidgetPackage(Path.GetFileNameWithoutExtension(path), version);
		}
	}

	/// <summary>Reads the app's widgets folder again.</summary>
	[Service]
	class WidgetsPlugin : IFileSystemPlugin
	{
		readonly WidgetPackageReader reader;

		public WidgetsPlugin(WidgetPackageReader reader)
		{
			this.reader = reader;
		}

		public void Synchronize(IProject project) => reader.Read(project);
	}
}
