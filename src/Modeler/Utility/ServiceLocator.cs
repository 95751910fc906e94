/*
 * Static access to one container; Initialize must set it before any Resolve call.
 */
namespace Zenranix.Modeler.Utility
{
	public static class ServiceLocator
	{
		static IContainer container;

		public static void Initialize(IContainer container)
		{
			ServiceLocator.container = container;
		}

		public static T Resolve<T>() => container.Resolve<T>();
	}
}
