using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;

namespace Zenranix.Modeler.Utility.DIContainer
{
	/// <summary>
	/// Builds the container from every [Service] class that the types provider knows; Autofac does the wiring.
	/// </summary>
	public class ContainerFactory
	{
		readonly AssemblyTypesProvider typesProvider;

		public ContainerFactory(AssemblyTypesProvider typesProvider)
		{
			this.typesProvider = typesProvider;
		}

		public IContainer CreateContainer()
		{
			var builder = new ContainerBuilder();
			var container = new AutofacContainer();
			builder.RegisterInstance(container).As<IContainer>();
			foreach (var type in typesProvider.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition))
			{
				var attributes = type.GetCustomAttributes<ServiceAttribute>(false).ToList();
				if (attributes.Count == 0) continue;
				var registration = builder.RegisterType(type).SingleInstance();
				if (attributes.Any(a => a.ServiceType == null))
					registration.AsSelf().AsImplementedInterfaces();
				foreach (var serviceType in attributes.Select(a => a.ServiceType).Where(t => t != null))
					registration.As(serviceType);
			}
			container.Scope = builder.Build();
			return container;
		}

		class AutofacContainer : IContainer
		{
			public ILifetimeScope Scope;

			public T Resolve<T>() => Scope.Resolve<T>();

			public IEnumerable<T> ResolveAll<T>() => Scope.Resolve<IEnumerable<T>>();
		}
	}
}
