using System;

namespace Zenranix.Modeler.ExceptionHandling
{
	/// <summary>
	/// Sends exceptions that escape the UI toolkit to <see cref="ExceptionHandler"/>. A platform may register its own handler.
	/// </summary>
	public class PlatformExceptionHandler
	{
		public interface IHandler
		{
			void Init();
		}

		public void Init()
		{
			var platform = Eto.Platform.Instance;
			if (platform.Supports<IHandler>())
				platform.Create<IHandler>().Init();
			else
				AppDomain.CurrentDomain.UnhandledException += (s, e) => ExceptionHandler.HandleUnhandledException(e.ExceptionObject as Exception);
		}
	}
}
