using System;
using Xunit;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Utility
{
	public class AssemblyResolverTests
	{
		[Fact]
		public void AnyVersionOfALoadedAssemblyResolvesToItAndAnUnknownOneToNothing()
		{
			var eto = typeof(Eto.Forms.Control).Assembly;

			Assert.Same(eto, AssemblyResolver.Resolve(null, new ResolveEventArgs("Eto, Version=99.0.0.0, Culture=neutral, PublicKeyToken=null")));
			Assert.Null(AssemblyResolver.Resolve(null, new ResolveEventArgs("Zenranix.NoSuchAssembly, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")));
		}
	}
}
