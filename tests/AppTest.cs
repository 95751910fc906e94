using System;
using System.IO;
using Xunit;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests
{
	/// <summary>A container built as the program does, without settings, and a temporary folder for the apps it creates.</summary>
	public abstract class AppTest : IDisposable
	{
		protected readonly string folder = Path.Combine(Path.GetTempPath(), "zenranix-app-" + Guid.NewGuid().ToString("N"));
		protected readonly IContainer container;

		protected AppTest()
		{
			Directory.CreateDirectory(folder);
			File.Delete(Path.Combine(TestEnvironment.ConfigDirectory, "Zenranix", "StudioPro", "settings.json"));
			Program.InitAssemblySource();
			container = Program.InitContainer();
			Program.InitModelerCore(container);
			Program.CreateMainWindowFactory(container);
		}

		public virtual void Dispose() => Directory.Delete(folder, true);

		protected T Get<T>() => container.Resolve<T>();

		protected IProject OpenNewBlankApp(string name = "Shop")
		{
			Assert.True(Get<IProjectOpenerUI>().OpenProject(ProjectCreator.CreateFromBlank(name, folder), true));
			return Get<IProjectManager>().Project;
		}
	}
}
