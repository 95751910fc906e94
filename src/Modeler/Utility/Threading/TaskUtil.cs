using System.Threading.Tasks;
using Zenranix.Modeler.ExceptionHandling;

namespace Zenranix.Modeler.Utility.Threading
{
	public static class TaskUtil
	{
		/// <summary>Lets the task run on without anyone awaiting it; an exception it ends with goes to the unhandled-exception handler.</summary>
		public static void FireAndForget(Task task)
		{
			task.ContinueWith(t => ExceptionHandler.HandleUnhandledException(t.Exception?.GetBaseException()), TaskContinuationOptions.OnlyOnFaulted);
		}
	}
}
