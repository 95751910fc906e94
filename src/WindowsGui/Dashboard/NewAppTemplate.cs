using System.Windows.Media;

using Zenranix.Modeler.ProjectHandling.Creators;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	/// <summary>
	/// One tile in the template chooser; AppVersionId and AppZenranixVersion are set only for App
	/// Store entries.
	/// </summary>
	public class NewAppTemplate
	{
		public TemplateSource TemplateSource { get; set; }
		public string AppVersionId { get; set; }
		public string AppZenranixVersion { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public ImageSource Thumbnail { get; set; }
		public ImageSource Screenshot { get; set; }
	}
}
