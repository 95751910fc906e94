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
	}
}
