using System.IO;
using Newtonsoft.Json.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
	public class AppDescription
	{
		public string Caption { get; set; }
		public string ProjectFilePath { get; set; }
	}

	public interface IAppDescriptionProvider
	{
		AppDescription GetOnDiskAppDescription(string projectFilePath, IProject project = null);
	}

	/// <summary>
	/// Describes an app by its name: the open project's, else the one in its file, else the file's name.
	/// </summary>
	[Service]
	class AppDescriptionProvider : IAppDescriptionProvider
	{
		public AppDescription GetOnDiskAppDescription(string projectFilePath, IProject project = null) => new AppDescription
		{
			Caption = project?.Name ?? ReadName(projectFilePath) ?? Path.GetFileNameWithoutExtension(projectFilePath),
			ProjectFilePath = projectFilePath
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
