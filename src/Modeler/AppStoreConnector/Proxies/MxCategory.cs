/*
 * Plain data holders: a category with its list of subcategories, each subcategory placed among the
 * others by Number, and a tag holding one caption.
 */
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
		/// <summary>The place of a template category among the others.</summary>
		public int Number { get; set; }
	}

	public class MxTag
	{
		public string Caption { get; set; }
	}
}
