using System.Collections.Generic;

namespace Zenranix.Modeler.Utility
{
	public interface IContainer
	{
		T Resolve<T>();
		IEnumerable<T> ResolveAll<T>();
	}
}
