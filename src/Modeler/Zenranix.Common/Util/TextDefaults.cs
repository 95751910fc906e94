namespace Zenranix.Common.Util
{
	/// <summary>
	/// Text that stands in for empty text.
	/// </summary>
	public static class TextDefaults
	{
		/// <summary>The text, or the default when it is null or empty.</summary>
		public static string WithDefault(this string text, string defaultText) => string.IsNullOrEmpty(text) ? defaultText : text;
	}
}
