using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Zenranix.Modeler.Packages
{
	/// <summary>
	/// An app package (.mpk) is a zip of the app folder without its deployment folder.
	/// </summary>
	public static class ProjectPackager
	{
		public static void Export(string projectDir, string packagePath)
		{
			if (File.Exists(packagePath)) File.Delete(packagePath);
			using (var zip = ZipFile.Open(packagePath, ZipArchiveMode.Create))
				foreach (var file in Directory.GetFiles(projectDir, "*", SearchOption.AllDirectories))
				{
					var entry = file.Substring(projectDir.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
					if (!entry.StartsWith("deployment/") && !string.Equals(Path.GetFullPath(file), Path.GetFullPath(packagePath)))
						zip.CreateEntryFromFile(file, entry);
				}
		}

		/// <summary>Unzips the package into the new folder and gives the path of the app file in it.</summary>
		public static string Import(string packagePath, string targetDir)
		{
			if (Directory.Exists(targetDir) && Directory.EnumerateFileSystemEntries(targetDir).Any())
				throw new IOException($"The folder '{targetDir}' is not empty.");
			using (var zip = ZipFile.OpenRead(packagePath))
			{
				if (!zip.Entries.Any(e => e.FullName.EndsWith(".mpr", StringComparison.OrdinalIgnoreCase) && !e.FullName.Contains("/")))
					throw new InvalidDataException($"'{packagePath}' holds no app.");
				zip.ExtractToDirectory(targetDir);
			}
			return Directory.GetFiles(targetDir, "*.mpr").Single();
		}
	}
}
