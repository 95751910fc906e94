using System;
using System.Collections.Generic;
using Zenranix.Modeler.Utility.Gui.DIContainer;

namespace Zenranix.Modeler.Utility.DIContainer
{
	public class AssemblyTypesProvider
	{
		readonly GuiAssemblySource assemblySource;

		public AssemblyTypesProvider(GuiAssemblySource assemblySource)
		{
			this.assemblySource = assemblySource;
		}

		public IEnumerable<Type> GetTypes() => assemblySource.AllAssemblyTypes;
	}
}
