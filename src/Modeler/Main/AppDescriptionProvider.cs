using System.IO;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
	public class AppDescription
	{
		public string Caption { get; set; }
	}

	public interface IAppDescriptionProvider
	{
		AppDescription GetOnDiskAppDescription(string projectFilePath);
	}

	[Service]
	class AppDescriptionProvider : IAppDescriptionProvider
	{
		public AppDescription GetOnDiskAppDescription(string projectFilePath) => new AppDescription { Caption = Path.GetFileNameWithoutExtension(projectFilePath) };
	}
}
