/*
 * Keeps one shared list of search results and a current index. Find fills the list for both the
 * Find and Find Advanced dialogs, FindUsages fills it for usages, and next/previous step through
 * it. Every new list goes through Publish, which on the GUI thread replaces the list, resets the
 * current index and raises Changed. ShowResult then marks one result current and opens its
 * document. Searches match a literal text, optionally case-sensitive and whole-word, against
 * document names, documentation, form titles, and widget names, classes and captions, and closing
 * the app clears the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Eto.Forms;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;
using WidgetButton = Zenranix.Modeler.WebUI.Forms.Widgets.Button;

namespace Zenranix.Modeler.Core.Gui
{
	public interface IFindDialogManager
	{
		void Show();
	}

	public interface IFindAdvancedDialogManager
	{
		void ShowDialog(string searchText);
	}

	public interface IUsageFinder
	{
		void FindUsages(IIdentifiable identifiable);
	}

	public interface ISearchProviderFactory
	{
		ISearchProvider SearchProvider { get; }
	}

	public interface ISearchProvider
	{
		void ShowNextResult();
		void ShowPreviousResult();
	}

	/// <summary>A place that a search found: its document (null for the navigation), the element and the text there.</summary>
	public class FindResult
	{
		public FindResult(IDocument document, string element, string text)
		{
			Document = document;
			Element = element;
			Text = text;
		}

		public IDocument Document { get; }
		public string Element { get; }
		public string Text { get; }
	}

	/// <summary>How Find Advanced matches, and what it searches.</summary>
	public class FindOptions
	{
		public bool MatchCase { get; set; }
		public bool WholeWords { get; set; }
		/// <summary>
		/// The four parts to search default to on and the two match flags to off; plain Find uses
		/// exactly these defaults.
		/// </summary>
		public bool Names { get; set; } = true;
		public bool Documentation { get; set; } = true;
		public bool Texts { get; set; } = true;
		public bool Classes { get; set; } = true;
	}

	/// <summary>
	/// Find, Find Advanced and Find Usages: they fill the results that the Find Results tool window shows and that
	/// Next/Previous Find Result step through.
	/// </summary>
	[Service]
	class FindResults : IFindDialogManager, IFindAdvancedDialogManager, IUsageFinder, ISearchProviderFactory, ISearchProvider
	{
		public const string ToolWindowId = "FindResults";
		readonly IProjectManager projectManager;
		readonly Lazy<IToolWindowManager> toolWindowManager;
		readonly IGuiThreadExecutor guiThreadExecutor;
		/// <summary>
		/// Set by Find, so the Find dialog, and Find Advanced opened with null text, start with the
		/// last searched text.
		/// </summary>
		string lastSearchText = "";

		public FindResults(IProjectManager projectManager, Lazy<IToolWindowManager> toolWindowManager, IGuiThreadExecutor guiThreadExecutor)
		{
			this.projectManager = projectManager;
			this.toolWindowManager = toolWindowManager;
			this.guiThreadExecutor = guiThreadExecutor;
			// Clears the results when the app closes, without activating the tool window.
			projectManager.ProjectClosed += (p, c) => Publish(new List<FindResult>(), false);
		}

		/// <summary>The results of the last search.</summary>
		public IList<FindResult> Results { get; private set; } = new List<FindResult>();

		/// <summary>The index of the result shown last, or -1.</summary>
		public int Current { get; private set; } = -1;

		/// <summary>Raised on the UI thread when the results or the current one change.</summary>
		public event Action Changed;

		public ISearchProvider SearchProvider => this;

		public void Show() => ShowDialog("Find", lastSearchText, false);

		public void ShowDialog(string searchText) => ShowDialog("Find Advanced", searchText ?? lastSearchText, true);

		/// <summary>Searches the open app for the text, shows the results in Find Results and returns them.</summary>
		public IList<FindResult> Find(string text, FindOptions options)
		{
			lastSearchText = text;
			return Publish(Search(projectManager.Project, text, options), true);
		}

		public void FindUsages(IIdentifiable identifiable)
		{
			var project = projectManager.Project;
			// Usages are navigation profiles whose home page is the element and buttons on any
			// form whose action is it; profile results carry no document.
			var results = project.GetNavigation().Profiles.Where(p => p.HomePageId == identifiable.ID).Select(p => new FindResult(null, p.Name, "Home page"))
				.Concat(project.GetModules().SelectMany(m => m.GetDocuments()).OfType<FormBase>()
					.SelectMany(f => f.Widgets.OfType<WidgetButton>().Where(b => b.Action == identifiable.ID).Select(b => new FindResult(f, b.Name, "Action"))));
			Publish(results.ToList(), true);
		}

		public void ShowNextResult()
		{
			// Steps forward and wraps: from -1 (nothing shown yet) it goes to 0, and with 3
			// results it goes from index 2 back to 0.
			if (Results.Count > 0) ShowResult((Current + 1) % Results.Count);
		}

		public void ShowPreviousResult()
		{
			// Steps back and wraps: from -1 or 0 it goes to the last result (index 2 of 3),
			// otherwise to Current - 1.
			if (Results.Count > 0) ShowResult(Current <= 0 ? Results.Count - 1 : Current - 1);
		}

		/// <summary>Makes the result the current one and opens its document.</summary>
		public void ShowResult(int index) => guiThreadExecutor.Execute(() =>
		{
			Current = index;
			Changed?.Invoke();
			var document = Results[index].Document;
			// Results without a document, such as home pages, only become current.
			if (document != null) new DocumentLocation(document, "").GoTo();
		});

		IList<FindResult> Publish(List<FindResult> results, bool activate)
		{
			guiThreadExecutor.Execute(() =>
			{
				Results = results;
				// A new list starts with no current result, so the next ShowNextResult shows the
				// first one.
				Current = -1;
				Changed?.Invoke();
				if (activate) toolWindowManager.Value.ActivateToolWindow(ToolWindowId);
			});
			return results;
		}

		static List<FindResult> Search(IProject project, string text, FindOptions options)
		{
			var results = new List<FindResult>();
			// An empty text or no open app gives an empty list.
			if (project == null || string.IsNullOrEmpty(text)) return results;
			// Escaping makes the text match literally. Whole words add look-arounds that forbid a
			// word character just before or after, so "Order" matches in "Order list" but not in
			// "Orders".
			var pattern = Regex.Escape(text);
			if (options.WholeWords) pattern = @"(?<!\w)" + pattern + @"(?!\w)";
			var regex = new Regex(pattern, options.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
			void Add(bool searched, IDocument document, string element, string value)
			{
				if (searched && value != null && regex.IsMatch(value)) results.Add(new FindResult(document, element, value));
			}
			void AddText(IDocument document, string element, Texts.Text value)
			{
				// A missing text has no translations; each translation is checked on its own and
				// labelled with its key in brackets after the element.
				foreach (var translation in value?.Translations ?? new Dictionary<string, string>())
					Add(options.Texts, document, $"{element} ({translation.Key})", translation.Value);
			}
			foreach (var document in project.GetModules().SelectMany(m => m.GetDocuments()))
			{
				Add(options.Names, document, "Name", document.Name);
				Add(options.Documentation, document, "Documentation", document.Documentation);
				// Only forms have a title and widgets; other documents are searched just by name
				// and documentation.
				if (!(document is FormBase form)) continue;
				AddText(form, "Title", form.Title);
				foreach (var widget in form.Widgets)
				{
					// Widget names count as names, and every widget result uses the widget's name
					// to label its element.
					Add(options.Names, form, widget.Name, widget.Name);
					Add(options.Classes, form, widget.Name + " class", widget.Class);
					AddText(form, widget.Name + " caption", widget.Caption);
				}
			}
			return results;
		}

		void ShowDialog(string title, string searchText, bool advanced)
		{
			var text = new TextBox { Text = searchText, Width = 300 };
			var checks = new[] { "Match case", "Whole words", "Names", "Documentation", "Texts and captions", "Style classes" }
				.Select((caption, i) => new CheckBox { Text = caption, Checked = i >= 2 }).ToList();
			using (var dialog = new Dialog<bool> { Title = title, Padding = 10 })
			{
				var find = new Eto.Forms.Button { Text = "Find" };
				var cancel = new Eto.Forms.Button { Text = "Cancel" };
				// Find closes with true only when some text was typed, so an empty search keeps
				// the dialog open.
				find.Click += (s, e) => dialog.Close(!string.IsNullOrEmpty(text.Text));
				cancel.Click += (s, e) => dialog.Close(false);
				dialog.DefaultButton = find;
				dialog.AbortButton = cancel;
				var layout = new TableLayout { Spacing = new Eto.Drawing.Size(6, 6), Rows = { new TableRow("Find what", text) } };
				// Only Find Advanced shows the check boxes; plain Find searches with the default
				// options.
				if (advanced) checks.ForEach(check => layout.Rows.Add(new TableRow(null, check)));
				layout.Rows.Add(new TableRow(null, new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { find, cancel } }));
				dialog.Content = layout;
				if (!dialog.ShowModal(Application.Instance.MainForm)) return;
				var options = advanced ? new FindOptions
				{
					MatchCase = checks[0].Checked == true, WholeWords = checks[1].Checked == true, Names = checks[2].Checked == true,
					Documentation = checks[3].Checked == true, Texts = checks[4].Checked == true, Classes = checks[5].Checked == true
				} : new FindOptions();
				Find(text.Text, options);
			}
		}
	}
}
