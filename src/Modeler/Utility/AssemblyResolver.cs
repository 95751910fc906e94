using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Zenranix.Modeler.Utility
{
	/// <summary>
	/// Finds the assemblies that the runtime cannot bind by their full name, mostly a version other
	/// than the one the program ships.
	/// </summary>
	public static class AssemblyResolver
	{
		public static void RegisterAssemblyResolveHandler()
		{
			AppDomain.CurrentDomain.AssemblyResolve += Resolve;
		}

		/// <summary>
		/// An assembly of that name that is already loaded, whatever its version; else the one of that
		/// name in the program's folder; else none.
		/// </summary>
		internal static Assembly Resolve(object sender, ResolveEventArgs args)
		{
			var name = new AssemblyName(args.Name).Name;
			var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(assembly => assembly.GetName().Name == name);
			if (loaded != null)
				return loaded;
			var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll");
			return File.Exists(path) ? Assembly.LoadFrom(path) : null;
		}
	}
}
