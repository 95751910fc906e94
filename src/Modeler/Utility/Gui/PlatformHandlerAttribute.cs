using System;

namespace Zenranix.Modeler.Utility.Gui
{
	/// <summary>
	/// Marks an Eto handler class whose dependencies come from the container; registers it for the given handler interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class PlatformHandlerAttribute : Attribute
	{
		public PlatformHandlerAttribute(Type handlerType)
		{
			HandlerType = handlerType;
		}

		public Type HandlerType { get; }

		public void Initialize(Type platformHandlerType, IContainer container)
		{
			var resolve = typeof(IContainer).GetMethod(nameof(IContainer.Resolve)).MakeGenericMethod(platformHandlerType);
			Eto.Platform.Instance.Add(HandlerType, () => resolve.Invoke(container, null));
		}
	}
}
