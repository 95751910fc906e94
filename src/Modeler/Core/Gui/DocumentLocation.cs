using System.Linq;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;
using Zenranix.Modeler.WebUI.Forms.Widgets;

namespace Zenranix.Modeler.Core.Gui
{
	/// <summary>
	/// A place in the open app: a document, an element of one, or a part of the app's settings.
	/// </summary>
	public class DocumentLocation
	{
		public DocumentLocation(object element, string property)
		{
			Element = element;
			Property = property;
		}

		public object Element { get; }
		public string Property { get; }

		/// <summary>The document that holds the element, or null.</summary>
		public IDocument Document
		{
			get
			{
				var project = ServiceLocator.Resolve<IProjectManager>().Project;
				if (Element is IDocument document) return document;
				if (Element is LanguageSettings || Element is ConfigurationSettings) return project?.Settings;
				return project?.GetModules().SelectMany(m => m.GetDocuments()).OfType<FormBase>().FirstOrDefault(f => f.Widgets.Contains(Element as Widget));
			}
		}

		/// <summary>Opens the document's editor.</summary>
		public void GoTo()
		{
			var document = Document;
			if (document != null) ServiceLocator.Resolve<ITabbedEditorManager>().EditDocument(document);
		}
	}
}
