using System;

namespace Zenranix.Modeler.Core
{
	/// <summary>
	/// A model object with an ID by which others refer to it.
	/// </summary>
	public interface IIdentifiable
	{
		Guid ID { get; }
	}

	/// <summary>
	/// A document, or an element of one.
	/// </summary>
	public interface IDocumentObject
	{
		string Name { get; }
	}

	/// <summary>
	/// What an editor shows for a document object.
	/// </summary>
	public interface IDocumentObjectView
	{
		IDocumentObject UntypedElement { get; }
	}
}
