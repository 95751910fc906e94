using System;

namespace Zenranix.Modeler.Storage
{
	/// <summary>
	/// A part of an app that is stored as a whole, found by its id.
	/// </summary>
	public interface IStorageUnit
	{
		Guid ID { get; }
	}
}
