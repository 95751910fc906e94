namespace Zenranix.Modeler.Utility
{
	/// <summary>
	/// Access to the files of apps.
	/// </summary>
	public interface IFileSystem
	{
	}

	[Service]
	class FileSystem : IFileSystem
	{
	}
}
