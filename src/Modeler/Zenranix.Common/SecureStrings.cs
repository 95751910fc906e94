/*
 * Converts plain strings to SecureString and back through the password properties of
 * NetworkCredential.
 */
using System.Net;
using System.Security;

namespace Zenranix.Common
{
	public static class SecureStrings
	{
		public static SecureString ToSecureString(this string text) => new NetworkCredential("", text).SecurePassword;

		public static string ToPlainString(this SecureString text) => new NetworkCredential("", text).Password;
	}
}
