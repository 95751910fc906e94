using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;

namespace Zenranix.Modeler.WebUI.WebPageEditors
{
	/// <summary>Hidden option that adds the page editor's JavaScript console panel.</summary>
	[Service]
	public class PageEditorDeveloperViewMode : IOptionDefinition
	{
		public string Name => "page-editor-developer-view";
		public string Description => "Show the JavaScript console of the page editor.";
		public bool TakesValue => false;
		public bool IsHidden => true;
	}
}
