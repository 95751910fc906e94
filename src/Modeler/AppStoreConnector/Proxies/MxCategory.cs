using System.Collections.Generic;

namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
	public class MxCategory
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public List<MxSubcategory> SubCategories { get; set; }
	}

	public class MxSubcategory
	{
		public string Id { get; set; }
		public string Name { get; set; }
	}

	public class MxTag
	{
		public string Caption { get; set; }
	}
}
