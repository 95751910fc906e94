using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zenranix.Modeler.Utility
{
	public static class BackgroundUtil
	{
		/// <summary>Runs the work on a background thread, then hands its result, or what it threw, to the calling (UI) thread.</summary>
		public static void Do<T>(Func<T> work, Action<T> onSuccess, Action<Exception> onError)
		{
			var context = SynchronizationContext.Current ?? new SynchronizationContext();
			Task.Run(work).ContinueWith(task => context.Post(_ =>
			{
				if (task.IsFaulted) onError(task.Exception.GetBaseException());
				else onSuccess(task.Result);
			}, null));
		}
	}
}
