using System.Collections.Generic;

namespace Zenranix.Modeler.Texts
{
	/// <summary>
	/// A text shown to the app's users, with its translation per language code.
	/// </summary>
	public class Text
	{
		public Dictionary<string, string> Translations { get; set; } = new Dictionary<string, string>();

		public string GetTranslation(string languageCode) => languageCode != null && Translations.TryGetValue(languageCode, out var text) ? text : "";

		/// <summary>The text in the app's current language, as the Properties tool window shows it.</summary>
		public override string ToString() => GetTranslation(Utility.ServiceLocator.Resolve<Core.IProjectManager>().Project?.Settings.LanguageSettings.ActiveLanguage?.Code);
	}
}
