using System;
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.DomainModels
{
	public class DomainModel : Document { }
}

namespace Zenranix.Modeler.WebUI.Forms.Documents.Bases
{
	/// <summary>A page or a layout: its title and its widgets.</summary>
	public abstract class FormBase : Document
	{
		public Texts.Text Title { get; set; } = new Texts.Text();
		public List<Widgets.Widget> Widgets { get; set; } = new List<Widgets.Widget>();
	}

	public class Page : FormBase { }

	public class Layout : FormBase { }
}

namespace Zenranix.Modeler.Microflows
{
	public class Microflow : Document { }

	public class Nanoflow : Document { }

	public class Rule : Document { }
}

namespace Zenranix.Modeler.JavaActions
{
	public class JavaAction : Document { }
}

namespace Zenranix.Modeler.JavaScriptActions
{
	public class JavaScriptAction : Document { }
}

namespace Zenranix.Modeler.Enumerations
{
	public class Enumeration : Document { }
}

namespace Zenranix.Modeler.Workflows
{
	public class Workflow : Document { }
}

namespace Zenranix.Modeler.WebUI.Forms.Widgets
{
	/// <summary>An element of a page: its name, its style classes and its caption.</summary>
	public class Widget : IDocumentObject, IIdentifiable
	{
		public Guid ID { get; set; } = Guid.NewGuid();
		public string Name { get; set; }
		public string Class { get; set; } = "";
		public Texts.Text Caption { get; set; } = new Texts.Text();
	}

	/// <summary>A button: its icon, and the document (page or microflow) it opens or calls.</summary>
	public class Button : Widget
	{
		public string Icon { get; set; }
		public Guid? Action { get; set; }
	}
}
