using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Eto.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Zenranix.Modeler.Tests
{
	/// <summary>
	/// Points the user's config folder at a fresh folder, so tests neither read nor write the user's settings,
	/// and runs an Eto GTK application on its own UI thread for the code that shows or marshals to the UI.
	/// </summary>
	static class TestEnvironment
	{
		public static readonly string ConfigDirectory = Path.Combine(Path.GetTempPath(), "zenranix-tests-" + Guid.NewGuid().ToString("N"));

		[ModuleInitializer]
		internal static void Init()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigDirectory);
			var ready = new ManualResetEventSlim();
			var thread = new Thread(() =>
			{
				var application = new Application(Eto.Platforms.Gtk);
				application.Initialized += (s, e) => ready.Set();
				application.Run();
			}) { IsBackground = true };
			thread.Start();
			ready.Wait();
		}

		public static T OnUi<T>(Func<T> func) => Application.Instance.Invoke(func);
	}
}

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method)]
	sealed class ModuleInitializerAttribute : Attribute { }
}
