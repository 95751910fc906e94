/*
 * On Windows, sends unhandled exceptions of the app domain to ExceptionHandler and marks every
 * unobserved task exception as observed, without passing it on.
 */
using System;
using System.Threading.Tasks;
using Zenranix.Modeler.ExceptionHandling;

namespace Zenranix.Modeler.Core.View.Windows.ExceptionHandling
{
	/// <summary>
	/// On Windows, also catches exceptions of unobserved tasks.
	/// </summary>
	public class PlatformExceptionHandler : Modeler.ExceptionHandling.PlatformExceptionHandler.IHandler
	{
		public void Init()
		{
			AppDomain.CurrentDomain.UnhandledException += (s, e) => ExceptionHandler.HandleUnhandledException(e.ExceptionObject as Exception);
			TaskScheduler.UnobservedTaskException += (s, e) => e.SetObserved();
		}
	}
}
