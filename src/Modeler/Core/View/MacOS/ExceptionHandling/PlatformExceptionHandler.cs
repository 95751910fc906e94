/*
 * Sends every exception left unhandled on the current app domain to ExceptionHandler; an exception
 * object that isn't an Exception arrives there as null.
 */
using System;
using Zenranix.Modeler.ExceptionHandling;

namespace Zenranix.Modeler.Core.View.MacOS.ExceptionHandling
{
	public class PlatformExceptionHandler : Modeler.ExceptionHandling.PlatformExceptionHandler.IHandler
	{
		public void Init()
		{
			AppDomain.CurrentDomain.UnhandledException += (s, e) => ExceptionHandler.HandleUnhandledException(e.ExceptionObject as Exception);
		}
	}
}
