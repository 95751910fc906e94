using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.AppStoreConnector.DataSources
{
	/// <summary>Objects already at hand, or read in one go, shown as one page.</summary>
	public class ObjectDataSource<T> : AppStoreDataSource<T>
	{
		readonly Func<IEnumerable<T>> getObjects;

		public ObjectDataSource(Func<IEnumerable<T>> getObjects) : base(0)
		{
			this.getObjects = getObjects;
		}

		public override int GetNumberOfPages() => 1;

		public override IEnumerable<T> GetObjects(int page) => getObjects().ToList();
	}
}
