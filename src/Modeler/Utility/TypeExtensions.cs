/*
 * Small helpers for reflection, sequences and rectangles, each a static extension method that
 * wraps a standard library call or a plain foreach loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.Utility
{
	public static class TypeExtensions
	{
		/// <summary>
		/// With inherit set to true, IsDefined also finds the attribute on base classes.
		/// </summary>
		public static bool HasAttribute<T>(this Type type, bool inherit) where T : Attribute => type.IsDefined(typeof(T), inherit);
	}

	public static class CollectionExtensions
	{
		public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
		{
			// Adds items one by one, so a failure partway leaves the earlier items in the list.
			foreach (var item in items) list.Add(item);
		}

		public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
		{
			foreach (var item in items) action(item);
		}

		/// <summary>
		/// Duplicates collapse under the type's default equality.
		/// </summary>
		public static HashSet<T> ToSet<T>(this IEnumerable<T> items) => new HashSet<T>(items);

		public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> items) where T : class => items.Where(i => i != null);

		/// <summary>The only item, or null when there are none or several.</summary>
		public static T GetSingle<T>(this IEnumerable<T> items) where T : class => items.Take(2).Count() == 1 ? items.First() : null;

		/// <summary>The function's result for the object, or null when the object is null.</summary>
		public static TResult Apply<T, TResult>(this T item, Func<T, TResult> func) where T : class where TResult : class => item == null ? null : func(item);
	}

	public static class RectangleExtensions
	{
		/// <summary>
		/// Integer division truncates: a rectangle at X 10 with width 5 gives a middle X of 12 (10
		/// + 2).
		/// </summary>
		public static System.Drawing.Point GetMiddlePoint(this System.Drawing.Rectangle rectangle) =>
			new System.Drawing.Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
	}
}
