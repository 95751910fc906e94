// Stand-in for the MxAssist.Common library (not available here): src/WindowsGui/MainForm.cs imports the namespace
// MxAssist.Common but calls none of its types or members, so this assembly only has to make that namespace exist.
namespace MxAssist.Common
{
	/// <summary>Gives the namespace a type so that "using MxAssist.Common;" resolves; internal, so it adds no API.</summary>
	internal static class NamespaceMarker
	{
	}
}
