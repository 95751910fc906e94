using System.Collections.Generic;

namespace Zenranix.Common.Util
{
	/// <summary>
	/// Joining sequences into text.
	/// </summary>
	public static class EnumerableUtil
	{
		public static string Separated<T>(this IEnumerable<T> items, string separator) => string.Join(separator, items);
	}
}
