using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Zenranix.Common.Util
{
	/// <summary>
	/// GUIDs made from others.
	/// </summary>
	public static class GuidUtil
	{
		/// <summary>A GUID made from the given one and a name: the same for the same two.</summary>
		public static Guid Create(Guid baseId, string name)
		{
			using (var sha1 = SHA1.Create())
				return new Guid(sha1.ComputeHash(baseId.ToByteArray().Concat(Encoding.UTF8.GetBytes(name)).ToArray()).Take(16).ToArray());
		}
	}
}
