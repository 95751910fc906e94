namespace Zenranix.Modeler.Properties
{
	/// <summary>
	/// Texts of the Windows program's plug-ins.
	/// </summary>
	public static partial class Resources
	{
		public const string CollaborationEnabledBalloonText = "Collaborative development is on. You can now share changes with Zenranix Studio on this branch line.";
		public const string CollaborationEnabledBalloonLinkText = "Read more in the documentation";
		public const string OpenWebModelerCommitMessage = "Remember to commit your local changes to make them available in Zenranix Studio (using the menu item Version Control > Commit).";
		public const string OpenWebModelerCommitMessageLink = "Read more info";
		public const string ContinueButtonText = "Continue";
		public const string CancelButtonText = "Cancel";
		/// <summary>The dock system's background art, at normal and double DPI; blank placeholders.</summary>
		public static System.Drawing.Image DockControlBackground_1x => new System.Drawing.Bitmap(256, 256);
		public static System.Drawing.Image DockControlBackground_2x => new System.Drawing.Bitmap(512, 512);
	}
}
