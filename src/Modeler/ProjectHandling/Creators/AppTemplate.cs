namespace Zenranix.Modeler.ProjectHandling.Creators
{
	public enum TemplateSource
	{
		Blank,
		FromDisk,
		AppStore
	}

	/// <summary>
	/// What a new app is made from: the Blank app, an app from disk, or a Marketplace template's version.
	/// </summary>
	public class AppTemplate
	{
		AppTemplate(TemplateSource source, string appVersionId = null)
		{
			Source = source;
			AppVersionId = appVersionId;
		}

		public static AppTemplate Blank { get; } = new AppTemplate(TemplateSource.Blank);

		public static AppTemplate FromDisk() => new AppTemplate(TemplateSource.FromDisk);

		/// <summary>A Marketplace template; its Studio Pro version is not checked here.</summary>
		public static AppTemplate ForApp(string appVersionId, string zenranixVersion) => new AppTemplate(TemplateSource.AppStore, appVersionId);

		public TemplateSource Source { get; }

		public string AppVersionId { get; }
	}
}
