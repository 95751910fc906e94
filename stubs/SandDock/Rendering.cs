// Stand-in for TD.SandDock (not available here): the rendering types SandDockManager exposes to the main form.
namespace TD.SandDock.Rendering
{
	/// <summary>
	/// Border drawn around the dock system; the main form asks for none.
	/// </summary>
	public enum BorderStyle
	{
		None
	}

	/// <summary>
	/// Base of the renderers that can be assigned to SandDockManager.Renderer. The stand-in keeps the
	/// renderer and paints its tab strips with system colours.
	/// </summary>
	public abstract class RendererBase
	{
	}
}
