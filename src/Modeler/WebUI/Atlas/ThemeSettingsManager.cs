using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WebUI.Atlas
{
	/// <summary>
	/// The design properties of the open app's theme, from theme/settings.json; none without that file.
	/// </summary>
	public interface IThemeSettingsManager
	{
		IReadOnlyList<DesignProperty> DesignProperties { get; }
		/// <summary>Reads the app's theme/settings.json again.</summary>
		void Reload(IProject project);
	}

	/// <summary>A design property of the theme: its name, and for each option the style class it stands for.</summary>
	public class DesignProperty
	{
		public string Name { get; set; }
		public Dictionary<string, string> Options { get; set; } = new Dictionary<string, string>();
	}

	[Service]
	class ThemeSettingsManager : IThemeSettingsManager
	{
		readonly IProjectManager projectManager;
		IProject readProject;
		IReadOnlyList<DesignProperty> designProperties = new List<DesignProperty>();

		public ThemeSettingsManager(IProjectManager projectManager)
		{
			this.projectManager = projectManager;
		}

		public IReadOnlyList<DesignProperty> DesignProperties
		{
			get
			{
				if (projectManager.Project != readProject) Reload(projectManager.Project);
				return designProperties;
			}
		}

		public void Reload(IProject project)
		{
			var path = project == null ? null : Path.Combine(project.ProjectDir, "theme", "settings.json");
			designProperties = path != null && File.Exists(path)
				? JObject.Parse(File.ReadAllText(path))["designProperties"]?.ToObject<List<DesignProperty>>() ?? new List<DesignProperty>()
				: new List<DesignProperty>();
			readProject = project;
		}
	}

	/// <summary>Reads the app's theme settings again.</summary>
	[Service]
	class ThemePlugin : IFileSystemPlugin
	{
		readonly IThemeSettingsManager themeSettingsManager;

		public ThemePlugin(IThemeSettingsManager themeSettingsManager)
		{
			this.themeSettingsManager = themeSettingsManager;
		}

		public void Synchronize(IProject project) => themeSettingsManager.Reload(project);
	}
}
