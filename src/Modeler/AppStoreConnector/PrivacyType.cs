namespace Zenranix.Modeler.AppStoreConnector
{
	/// <summary>
	/// Which apps the App Store shows: public, private (the company's own) or all of them (Experimental, AppSource).
	/// </summary>
	public enum PrivacyType
	{
		Experimental,
		Public,
		Private,
		AppSource
	}
}
