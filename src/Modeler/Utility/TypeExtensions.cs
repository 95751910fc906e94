using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.Utility
{
	public static class TypeExtensions
	{
		public static bool HasAttribute<T>(this Type type, bool inherit) where T : Attribute => type.IsDefined(typeof(T), inherit);
	}

	public static class CollectionExtensions
	{
		public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
		{
			foreach (var item in items) list.Add(item);
		}

		public static HashSet<T> ToSet<T>(this IEnumerable<T> items) => new HashSet<T>(items);

		public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> items) where T : class => items.Where(i => i != null);
	}
}
