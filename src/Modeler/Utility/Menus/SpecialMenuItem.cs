namespace Zenranix.Modeler.Utility.Menus
{
	/// <summary>
	/// Menu items that the platform places itself (Quit, About).
	/// </summary>
	public enum SpecialMenuItem
	{
		None,
		Quit,
		About
	}
}
