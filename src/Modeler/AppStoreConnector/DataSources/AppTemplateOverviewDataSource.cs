using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.AppStoreConnector.DataSources
{
	/// <summary>
	/// An app template of the Marketplace; <see cref="Uuid"/> is the version whose package it is made from.
	/// </summary>
	public class AppTemplateOverviewDataSource
	{
		public string Uuid { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public string ModelerVersion { get; set; }
		public int SortIndex { get; set; }
		public string LogoUrl { get; set; }
		public List<string> Screenshots { get; set; } = new List<string>();

		/// <summary>The screenshots' URLs (Item1).</summary>
		public IEnumerable<Tuple<string>> SchreenshotInfo => Screenshots.Select(url => Tuple.Create(url));
	}
}
