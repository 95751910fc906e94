namespace Zenranix.Modeler.Utility
{
	/// <summary>
	/// Tells whether the running program is the cross-platform one; each program registers its own answer.
	/// </summary>
	public interface ICrossPlatformYesNo
	{
		bool IsCrossPlatform { get; }
		bool IsLegacyUI { get; }
	}
}
