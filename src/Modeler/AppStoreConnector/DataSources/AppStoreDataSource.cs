using System.Collections;
using System.Collections.Generic;

namespace Zenranix.Modeler.AppStoreConnector.DataSources
{
	/// <summary>A list the App Store shows page by page; page numbers start at 0.</summary>
	public interface IAppStoreDataSource
	{
		int GetNumberOfPages();
		IEnumerable GetObjects(int page);
	}

	/// <summary>A list of <typeparamref name="T"/> in pages of <see cref="PageSize"/>; a page size of 0 means one page of everything.</summary>
	public abstract class AppStoreDataSource<T> : IAppStoreDataSource
	{
		protected AppStoreDataSource(int pageSize)
		{
			PageSize = pageSize;
		}

		public int PageSize { get; }

		public abstract int GetNumberOfPages();

		public abstract IEnumerable<T> GetObjects(int page);

		IEnumerable IAppStoreDataSource.GetObjects(int page) => GetObjects(page);
	}
}
