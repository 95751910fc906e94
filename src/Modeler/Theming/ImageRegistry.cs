using System;
using System.Collections.Generic;
using System.Drawing;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Theming
{
	/// <summary>
	/// The icon of each type of document, made once per type.
	/// </summary>
	public static class ImageRegistry
	{
		static readonly Dictionary<Type, Image> images = new Dictionary<Type, Image>();

		public static Image Get(IDocument document)
		{
			var type = document.GetType();
			if (!images.TryGetValue(type, out var image))
				images[type] = image = Icons.Document;
			return image;
		}
	}
}
