using System;
using System.Collections.Generic;
using System.IO;

namespace Zenranix.Modeler.Utility
{
	/// <summary>
	/// Access to the files of apps.
	/// </summary>
	public interface IFileSystem
	{
		/// <summary>Writes the file; throws <see cref="UnauthorizedAccessException"/> unless its path is allowed.</summary>
		void WriteAllText(string path, string text);
	}

	/// <summary>
	/// A file system that writes only to the paths allowed at the time.
	/// </summary>
	public interface IHasWhitelist
	{
		/// <summary>Runs the action with writing to the path allowed.</summary>
		void WithAllowedPath(string path, Action action);
	}

	[Service]
	class FileSystem : IFileSystem, IHasWhitelist
	{
		readonly List<string> allowedPaths = new List<string>();

		public void WriteAllText(string path, string text)
		{
			lock (allowedPaths)
				if (!allowedPaths.Contains(Path.GetFullPath(path)))
					throw new UnauthorizedAccessException("Writing to " + path + " is not allowed.");
			File.WriteAllText(path, text);
		}

		public void WithAllowedPath(string path, Action action)
		{
			var fullPath = Path.GetFullPath(path);
			lock (allowedPaths) allowedPaths.Add(fullPath);
			try
			{
				action();
			}
			finally
			{
				lock (allowedPaths) allowedPaths.Remove(fullPath);
			}
		}
	}
}
