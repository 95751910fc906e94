using System;
using System.Collections.Generic;

namespace Zenranix.Common
{
	public static class FuncUtil
	{
		/// <summary>The function, computing its result once per argument.</summary>
		public static Func<T, TResult> Memoize<T, TResult>(Func<T, TResult> func)
		{
			var results = new Dictionary<T, TResult>();
			return argument => results.TryGetValue(argument, out var result) ? result : results[argument] = func(argument);
		}
	}
}
