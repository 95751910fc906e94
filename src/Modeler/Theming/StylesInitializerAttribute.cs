using System;
using System.Runtime.CompilerServices;

namespace Zenranix.Modeler.Theming
{
	/// <summary>
	/// Marks a static class whose static constructor registers Eto styles; run once at start, before any control is made.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class StylesInitializerAttribute : Attribute
	{
		public static void Initialize(Type stylesInitializerType)
		{
			RuntimeHelpers.RunClassConstructor(stylesInitializerType.TypeHandle);
		}
	}
}
