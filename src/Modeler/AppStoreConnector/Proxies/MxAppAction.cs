using System.Collections.Generic;

namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
	/// <summary>An action an app offers: its parameters by name with their types, and what it returns.</summary>
	public class MxAppAction
	{
		public string Name { get; set; }
		public string Documentation { get; set; }
		public Dictionary<string, string> Parameters { get; set; }
		public string ReturnValue { get; set; }
	}
}
