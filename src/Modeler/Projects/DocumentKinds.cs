using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.DomainModels
{
	public class DomainModel : Document { }
}

namespace Zenranix.Modeler.WebUI.Forms.Documents.Bases
{
	/// <summary>A page or a layout.</summary>
	public abstract class FormBase : Document { }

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
