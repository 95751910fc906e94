using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Zenranix.Modeler.Utility.Logging
{
	public interface ILogger
	{
		void Debug(string message);
		void Info(string message);
		void Error(string message, Exception exception);
	}

	/// <summary>
	/// Hands logging on to NLog, configured by the NLog.config beside the program.
	/// </summary>
	public static class LogManager
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ILogger GetCurrentClassLogger() => new NLogLogger(NLog.LogManager.GetLogger(new StackFrame(1, false).GetMethod().DeclaringType.FullName));

		class NLogLogger : ILogger
		{
			readonly NLog.Logger logger;

			public NLogLogger(NLog.Logger logger)
			{
				this.logger = logger;
			}

			public void Debug(string message) => logger.Debug(message);
			public void Info(string message) => logger.Info(message);
			public void Error(string message, Exception exception) => logger.Error(exception, message);
		}
	}

	public static class LoggerUtil
	{
		public static void Debug(ILogger logger, string message) => logger.Debug(message);
		public static void Info(ILogger logger, string message) => logger.Info(message);
		public static void Error(ILogger logger, string message, Exception exception) => logger.Error(message, exception);
	}
}
