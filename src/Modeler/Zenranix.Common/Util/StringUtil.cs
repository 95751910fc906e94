using System.Globalization;

namespace Zenranix.Common.Util
{
	public static class StringUtil
	{
		/// <summary>Each word starting with a capital.</summary>
		public static string TitleCase(this string text) => CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text);
	}
}
