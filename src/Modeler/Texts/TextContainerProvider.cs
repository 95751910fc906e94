using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;

namespace Zenranix.Modeler.Texts
{
	/// <summary>
	/// Finds the texts of an app: the titles of its pages and layouts and the captions of their widgets.
	/// </summary>
	public interface ITextContainerProvider
	{
		IList<TextContainer> GetTextContainers(IProject project);
	}

	/// <summary>
	/// A text of an app and where it is.
	/// </summary>
	public class TextContainer
	{
		public TextContainer(IDocument document, string location, Text text)
		{
			Document = document;
			Location = location;
			Text = text;
		}

		public IDocument Document { get; }
		public string Location { get; }
		public Text Text { get; }

		/// <summary>Sets the text in the language as a change of the updater; undoing it restores the old text or its absence.</summary>
		public void SetTranslation(IUpdater updater, string languageCode, string value)
		{
			var text = Text;
			var had = text.Translations.TryGetValue(languageCode, out var old);
			updater.Change(Document, () => text.Translations[languageCode] = value, () =>
			{
				if (had) text.Translations[languageCode] = old;
				else text.Translations.Remove(languageCode);
			});
		}
	}

	[Service]
	class TextContainerProvider : ITextContainerProvider
	{
		public IList<TextContainer> GetTextContainers(IProject project)
		{
			var containers = new List<TextContainer>();
			foreach (var form in project.GetModules().SelectMany(m => m.GetDocuments()).OfType<FormBase>())
			{
				containers.Add(new TextContainer(form, "Title", form.Title));
				foreach (var widget in form.Widgets)
					containers.Add(new TextContainer(form, widget.Name + " caption", widget.Caption));
			}
			return containers;
		}
	}
}
