using System;
using System.Linq;
using System.Reflection;

namespace Zenranix.Modeler.Theming
{
	/// <summary>
	/// The start of the Windows program's styling: the Eto styles the shared library registers, as the
	/// cross-platform program does.
	/// </summary>
	public static class Styling
	{
		static bool initialized;

		/// <summary>
		/// Whether the Windows program keeps its earlier look. Set before Init and the Styling.Init calls
		/// that follow it; the Windows program sets it to true.
		/// </summary>
		public static bool UseLegacyStyles { get; set; }

		/// <summary>
		/// Runs the [StylesInitializer] classes of the Zenranix assemblies loaded so far (the shared library
		/// and this one), once; later calls do nothing.
		/// </summary>
		public static void Init()
		{
			if (initialized)
				return;
			initialized = true;

			var types = AppDomain.CurrentDomain.GetAssemblies()
				.Where(assembly => !assembly.IsDynamic && assembly.GetName().Name.StartsWith("Zenranix.", StringComparison.Ordinal))
				.SelectMany(LoadableTypes)
				.Where(type => type.IsClass && type.IsAbstract && !type.IsGenericTypeDefinition && type.IsDefined(typeof(StylesInitializerAttribute), false));
			foreach (var type in types)
				StylesInitializerAttribute.Initialize(type);
		}

		static Type[] LoadableTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(type => type != null).ToArray();
			}
		}
	}
}
