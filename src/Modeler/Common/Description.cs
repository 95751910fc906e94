using System;
using System.Linq;
using Zenranix.Modeler.Projects.ProjectExplorers;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// How kinds of document are named to the user: by their caption in New Document ("Java action").
	/// </summary>
	public static class Description
	{
		public static string Type(Type type) =>
			ExplorerOperations.DocumentKinds.Where(k => k.Value().GetType() == type).Select(k => k.Key).FirstOrDefault() ?? type.Name;

		/// <summary>The caption of the element's kind; within a sentence in lower case, but for the names Java and JavaScript.</summary>
		public static string Type(object element, bool inSentence)
		{
			var caption = Type(element.GetType());
			return inSentence && !caption.StartsWith("Java") ? char.ToLowerInvariant(caption[0]) + caption.Substring(1) : caption;
		}
	}
}
