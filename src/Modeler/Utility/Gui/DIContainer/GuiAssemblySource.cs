using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenranix.Modeler.Utility.Gui.DIContainer
{
	/// <summary>
	/// The types the container scans: the entry assembly's and those of the product's own assemblies (Zenranix*) that it uses.
	/// Types that cannot load on this platform (WPF under Mono) are left out.
	/// </summary>
	public abstract class GuiAssemblySource
	{
		IReadOnlyList<Type> allAssemblyTypes;

		protected abstract Assembly GetEntryAssembly();

		public IReadOnlyList<Type> AllAssemblyTypes => allAssemblyTypes ??= GetAssemblies().Distinct().SelectMany(GetLoadableTypes).ToList();

		IEnumerable<Assembly> GetAssemblies()
		{
			var assemblies = new List<Assembly> { GetEntryAssembly() };
			for (var i = 0; i < assemblies.Count; i++)
				foreach (var name in assemblies[i].GetReferencedAssemblies().Where(n => n.Name.StartsWith("Zenranix")))
					assemblies.Add(Assembly.Load(name));
			return assemblies;
		}

		static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}
	}
}
