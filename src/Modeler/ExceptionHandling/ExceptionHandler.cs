/*
 * Logs an unhandled exception, then shows its message to the user asynchronously; a null exception
 * is ignored and reported as not handled.
 */
using System;
using Eto.Forms;
using Zenranix.Modeler.Utility.Logging;

namespace Zenranix.Modeler.ExceptionHandling
{
	/// <summary>
	/// Logs an unhandled exception and tells the user; the program goes on.
	/// </summary>
	public static class ExceptionHandler
	{
		static readonly ILogger logger = LogManager.GetCurrentClassLogger();

		public static bool HandleUnhandledException(Exception exception)
		{
			if (exception == null) return false;
			LoggerUtil.Error(logger, "Unhandled exception.", exception);
			while (exception is System.Reflection.TargetInvocationException && exception.InnerException != null) exception = exception.InnerException;
			// Shows the message of the innermost exception once the TargetInvocationException
			// wrappers are removed; when there is no application instance, nothing is shown.
			Application.Instance?.AsyncInvoke(() => MessageBox.Show(exception.Message, "Zenranix Studio Pro", MessageBoxType.Error));
			return true;
		}
	}
}
