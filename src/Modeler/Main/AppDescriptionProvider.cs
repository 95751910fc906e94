using System.IO;
using Newtonsoft.Json.Linq;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
	public class AppDescription
	{
		public string Caption { get; set; }
		public string ProjectFilePath { get; set; }
		/// <summary>What kind of app it is, as My Apps shows it ("Local project", "Team Server project").</summary>
		public string Description { get; set; }
		/// <summary>The Team Server app, for the apps of the Team Server.</summary>
		public string SprintrProjectId { get; set; }
	}

	public interface IAppDescriptionProvider
	{
		AppDescription GetOnDiskAppDescription(string projectFilePath, string description = null);
		AppDescription GetOnlineAppDescription(ISprintrProject sprintrProject);
	}

	/// <summary>
	/// Describes an app by its name: the one in its file, else the file's name; a Team Server app by its name there.
	/// </summary>
	[Service]
	class AppDescriptionProvider : IAppDescriptionProvider
	{
		public AppDescription GetOnDiskAppDescription(string projectFilePath, string description = null) => new AppDescription
		{
			Caption = ReadName(projectFilePath) ?? Path.GetFileNameWithoutExtension(projectFilePath),
			ProjectFilePath = projectFilePath,
			Description = description
		};

		public AppDescription GetOnlineAppDescription(ISprintrProject sprintrProject) => new AppDescription
		{
			Caption = sprintrProject.Name,
			Description = "Team Server project",
			SprintrProjectId = sprintrProject.ID
		};

		static string ReadName(string projectFilePath)
		{
			try
			{
				return (string)JObject.Parse(File.ReadAllText(projectFilePath))["Name"];
			}
			catch (IOException)
			{
				return null;
			}
			catch (Newtonsoft.Json.JsonException)
			{
				return null;
			}
		}
	}
}
