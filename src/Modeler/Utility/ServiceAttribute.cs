using System;

namespace Zenranix.Modeler.Utility
{
	/// <summary>
	/// Registers a class in the container, one instance per container: as itself and each interface it implements,
	/// or only as the given service type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public class ServiceAttribute : Attribute
	{
		public ServiceAttribute() { }

		public ServiceAttribute(Type serviceType)
		{
			ServiceType = serviceType;
		}

		public Type ServiceType { get; }
	}
}
