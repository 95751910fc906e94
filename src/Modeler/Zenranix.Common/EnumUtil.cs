/*
 * Lists enum values and turns a value into display text, using the text of a CaptionAttribute on
 * its field when one is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenranix.Common
{
	[AttributeUsage(AttributeTargets.Field)]
	public class CaptionAttribute : Attribute
	{
		public CaptionAttribute(string caption)
		{
			Caption = caption;
		}

		public string Caption { get; }
	}

	public static class EnumUtil
	{
		public static List<T> GetValues<T>() where T : Enum => Enum.GetValues(typeof(T)).Cast<T>().Distinct().ToList();

		/// <summary>
		/// A value with no field of its own, such as a combined flag or an undefined number, makes
		/// GetField return null and falls back to ToString.
		/// </summary>
		public static string GetCaption(this Enum value) =>
			value.GetType().GetField(value.ToString())?.GetCustomAttribute<CaptionAttribute>()?.Caption ?? value.ToString();
	}
}
