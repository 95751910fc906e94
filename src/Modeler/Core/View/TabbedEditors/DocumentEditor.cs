/*
 * Makes the editor tab of a document: settings documents get SettingsEditor, and all others get
 * DocumentEditor. The editor keeps a list of refresh actions that copy the document into its
 * controls. Update runs them all with a flag set, so the change events they cause record nothing,
 * and Update runs again on the UI thread whenever the undo manager or the current language
 * changes. Each user edit goes back to the document as an undo-manager Do with both a set and a
 * reset action. Widgets are cut, copied and pasted as JSON in a clipboard shared by every editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.EditActions;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;
using Zenranix.Modeler.WebUI.Forms.Widgets;
using Button = Zenranix.Modeler.WebUI.Forms.Widgets.Button;
using Newtonsoft.Json;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Utility.Undo;

namespace Zenranix.Modeler.Core.View.TabbedEditors
{
	[Service]
	class DocumentEditorFactory : ITabbedEditorFactory
	{
		public ITabbedEditor Create(IDocument document) => document is ProjectSettings settings ? new SettingsEditor(settings) : new DocumentEditor(document);
	}

	/// <summary>
	/// The editor tab of a document: its name and documentation and, for pages and layouts, their title and widgets,
	/// changed through the document's undo manager. Typing into a field is one change, which counts at once.
	/// </summary>
	class DocumentEditor : ITabbedEditor, ICreateImage, IConnectorDataProvider
	{
		/// <summary>
		/// This field is static, so a widget copied in one editor can be pasted into another page
		/// or layout. It is null until the first cut or copy.
		/// </summary>
		static string clipboard;
		/// <summary>
		/// Type names are written into the JSON, so a copied button comes back as a button and not
		/// a plain widget.
		/// </summary>
		static readonly JsonSerializerSettings clipboardSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects };
		readonly TextBox name = new TextBox();
		readonly TextArea documentation = new TextArea { Height = 120 };
		readonly TableLayout layout;
		readonly Panel content;
		/// <summary>
		/// Refresh actions run in order by Update. The name and documentation ones come first
		/// because they are bound first.
		/// </summary>
		readonly List<Action> updates = new List<Action>();
		readonly ListBox widgets = new ListBox { Height = 120, ID = "Widgets" };
		/// <summary>
		/// This is the transaction object of the ongoing typing, reused by each keystroke until it
		/// is reset to null. typingField is the field it belongs to.
		/// </summary>
		object typing;
		TextControl typingField;
		/// <summary>
		/// True while Update writes into the controls, so the change events this causes are not
		/// taken as user edits.
		/// </summary>
		bool updating;

		public DocumentEditor(IDocument document)
		{
			Document = document;
			layout = new TableLayout
			{
				Spacing = new Size(6, 6),
				Rows = { new TableRow(new Label { Text = document.GetType().Name, Font = SystemFonts.Bold() }), "Name", name, "Documentation", documentation }
			};
			Bind(name, "Change name", () => document.Name, value => document.Name = value);
			Bind(documentation, "Change documentation", () => document.Documentation, value => document.Documentation = value);
			// This is an empty row. AddRows inserts before it, so it stays last.
			layout.Rows.Add(null);
			if (document is FormBase form) AddFormRows(form);
			content = new Panel { Padding = 10, Content = layout };
			content.KeyDown += OnKeyDown;
			UndoManager.Changed += () => Application.Instance.AsyncInvoke(Update);
			// Titles and captions are shown in the current language, so a language change
			// refreshes them. OnTabClosed removes this handler.
			ServiceLocator.Resolve<IModelerSettingsManager>().Settings.CurrentLanguageCodeChanged += OnCurrentLanguageCodeChanged;
			Update();
		}

		public IDocument Document { get; }
		UndoManager UndoManager => Document.UndoManager;
		public bool IsModified => UndoManager.IsModified;
		public string Title => Document.Name + (IsModified ? " *" : "");
		public Control Content => content;
		/// <summary>
		/// With no selection the index is -1, and ElementAtOrDefault gives null for it, as it does
		/// when the document is not a page or layout.
		/// </summary>
		Widget SelectedWidget => (Document as FormBase)?.Widgets.ElementAtOrDefault(widgets.SelectedIndex);
		public object SelectedObject => (object)SelectedWidget ?? Document;
		public bool IsInNeutralMode => true;
		/// <summary>
		/// A selected button is wrapped so that a document dropped on it from the Connector becomes
		/// its action.
		/// </summary>
		public IEnumerable<object> Selection => new[] { SelectedWidget is Button button ? new ButtonActionTarget(UndoManager, button) : SelectedObject };

		/// <summary>A page's or layout's buttons take the app's pages and microflows, listed by module.</summary>
		public object ConnectorData => Document is FormBase
			? new TreeConnectorData(ServiceLocator.Resolve<IProjectManager>().Project.GetModules().Select(m => new ObjectNode(m.Name, m,
				m.GetDocuments().Where(ButtonActionTarget.Takes).OrderBy(d => d.Name).Select(d => new ObjectNode(d.Name, d)))).ToList())
			: null;
		string LanguageCode => ServiceLocator.Resolve<IProjectManager>().Project?.Settings.LanguageSettings.ActiveLanguage?.Code ?? "";

		public event Action TitleChanged;
		public event Action SelectedObjectChanged;
		public event Action TabsUpdateRequested;

		public void Focus() => name.Focus();

		public void Shown() => Focus();

		public void OnTabClosed() => ServiceLocator.Resolve<IModelerSettingsManager>().Settings.CurrentLanguageCodeChanged -= OnCurrentLanguageCodeChanged;

		public void Save() => ServiceLocator.Resolve<IProjectManager>().Project.Save(new[] { Document });

		void OnCurrentLanguageCodeChanged(string code) => Application.Instance.AsyncInvoke(Update);

		/// <summary>Adds rows below the document's own fields.</summary>
		protected void AddRows(params TableRow[] rows) => rows.ToList().ForEach(row => layout.Rows.Insert(layout.Rows.Count - 1, row));

		/// <summary>Shows the value in the field, and makes the text typed into it one change of the document.</summary>
		protected void Bind(TextControl field, string description, Func<string> get, Action<string> set)
		{
			// The field being typed into is not set again while the typing lasts, so its caret stays.
			updates.Add(() => { if ((typing == null || typingField != field) && field.Text != (get() ?? "")) field.Text = get() ?? ""; });
			// A keystroke in a different field from the last one starts a new transaction, so
			// typing in Name and then in Documentation gives two changes.
			field.TextChanged += (s, e) =>
			{
				if (typingField != field) typing = null;
				typingField = field;
				Change(description, get, set, field.Text);
			};
			field.LostFocus += (s, e) => typing = null;
		}

		void AddFormRows(FormBase form)
		{
			var widgetName = new TextBox();
			var widgetClass = new TextBox();
			var caption = new TextBox();
			var icon = new TextBox();
			var title = new TextBox();
			var action = new DropDown();
			// Records an undoable change of the selected button's action. Nothing is recorded
			// during Update or when the button already has the picked action.
			action.SelectedIndexChanged += (s, e) =>
			{
				var button = SelectedWidget as Button;
				var (old, value) = (button?.Action, (action.SelectedValue as IDocument)?.ID);
				if (!updating && button != null && old != value) UndoManager.Do("Change action", () => button.Action = value, () => button.Action = old);
			};
			updates.Add(() =>
			{
				// Refilled on each Update with every page and microflow of all modules. The
				// selection is set to the document whose ID is the button's action, or to none.
				action.DataStore = ServiceLocator.Resolve<IProjectManager>().Project?.GetModules().SelectMany(m => m.GetDocuments()).Where(ButtonActionTarget.Takes).ToList();
				action.ItemTextBinding = Binding.Delegate<IDocument, string>(d => d.Name);
				action.SelectedValue = ((IEnumerable<IDocument>)action.DataStore)?.FirstOrDefault(d => d.ID == (SelectedWidget as Button)?.Action);
			});
			Bind(title, "Change title", () => form.Title.GetTranslation(LanguageCode), value => form.Title.Translations[LanguageCode] = value);
			// These setters run only from user edits. The widget fields are enabled only while a
			// widget is selected, and icon only for a button.
			Bind(widgetName, "Change widget name", () => SelectedWidget?.Name, value => SelectedWidget.Name = value);
			Bind(widgetClass, "Change class", () => SelectedWidget?.Class, value => SelectedWidget.Class = value);
			Bind(caption, "Change caption", () => SelectedWidget?.Caption.GetTranslation(LanguageCode), value => SelectedWidget.Caption.Translations[LanguageCode] = value);
			Bind(icon, "Change icon", () => (SelectedWidget as Button)?.Icon, value => ((Button)SelectedWidget).Icon = value);
			var addWidget = new Eto.Forms.Button { Text = "Add widget" };
			var addButton = new Eto.Forms.Button { Text = "Add button" };
			// New names come from the widget count: with three widgets, the new one is widget4.
			addWidget.Click += (s, e) => Insert("Add widget", new Widget { Name = "widget" + (form.Widgets.Count + 1) });
			addButton.Click += (s, e) => Insert("Add button", new Button { Name = "button" + (form.Widgets.Count + 1) });
			widgets.SelectedIndexChanged += (s, e) =>
			{
				// Update sets this list's data and selection itself, and ignoring those events
				// avoids a refresh nested inside a refresh.
				if (updating) return;
				typing = null;
				Update();
				widgetName.Enabled = widgetClass.Enabled = caption.Enabled = SelectedWidget != null;
				icon.Enabled = action.Enabled = SelectedWidget is Button;
			};
			widgets.KeyDown += OnKeyDown;
			AddRows("Title", title, "Widgets", widgets, new TableRow(new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { addWidget, addButton } }),
				new TableRow(new TableLayout { Spacing = new Size(6, 6), Rows = { new TableRow("Name", widgetName, "Class", widgetClass), new TableRow("Caption", caption, "Icon", icon), new TableRow("Action", action) } }));
			updates.Add(() =>
			{
				var index = widgets.SelectedIndex;
				// Each line shows the type and name, plus the class in brackets when it has one,
				// e.g. "Button: button2 [primary]".
				widgets.DataStore = form.Widgets.Select(w => $"{w.GetType().Name}: {w.Name}" + (w.Class.Length > 0 ? $" [{w.Class}]" : "")).ToList();
				// Keeps the selected position, moved back when the list got shorter. Index 4 with
				// four widgets left becomes 3, and with no widgets left it becomes -1.
				widgets.SelectedIndex = Math.Min(index, form.Widgets.Count - 1);
			});
			widgetName.Enabled = widgetClass.Enabled = caption.Enabled = icon.Enabled = action.Enabled = false;
		}

		void Insert(string description, Widget widget)
		{
			var form = (FormBase)Document;
			// Inserted just after the selected widget: with widget 1 selected the index is 2. With
			// nothing selected, SelectedIndex is -1, so the index is 0 and the widget goes first.
			var index = Math.Min(widgets.SelectedIndex + 1, form.Widgets.Count);
			if (index < 0) index = form.Widgets.Count;
			UndoManager.Do(description, () => form.Widgets.Insert(index, widget), () => form.Widgets.Remove(widget));
			// Update runs first so the list already holds the new widget. Selecting it then raises
			// the list's event, which fills and enables the fields.
			Update();
			widgets.SelectedIndex = index;
		}

		void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Only exact key combinations match, so Ctrl+Shift+Z maps to nothing.
			var actions = new Dictionary<Keys, EditAction>
			{
				{ Keys.Control | Keys.Z, EditAction.Undo }, { Keys.Control | Keys.Y, EditAction.Redo }, { Keys.Control | Keys.X, EditAction.Cut },
				{ Keys.Control | Keys.C, EditAction.Copy }, { Keys.Control | Keys.V, EditAction.Paste }, { Keys.Delete, EditAction.Delete }
			};
			// In a text field the clipboard keys and Delete are the field's own.
			if (e.Handled || !actions.TryGetValue(e.KeyData, out var action) || (sender != widgets && action > EditAction.Redo) || !CanHandleEditAction(action)) return;
			HandleEditAction(action);
			e.Handled = true;
		}

		void Change(string description, Func<string> get, Action<string> set, string value)
		{
			// set runs in both directions with the values from before and after the keystroke, so
			// undo restores the earlier text.
			var old = get();
			if (updating || old == value) return;
			// A new string object is made for each typing rather than using the description
			// itself. This way, two typings with the same description get different transaction
			// objects, while every keystroke of one typing reuses the same one.
			UndoManager.CurrentTransaction = typing = typing ?? new string(description.ToCharArray());
			try
			{
				UndoManager.Do(description, () => set(value), () => set(old));
			}
			finally
			{
				// Reset even when Do throws, so later changes such as clicks or drops are not
				// joined to the typing.
				UndoManager.CurrentTransaction = null;
			}
		}

		void Update()
		{
			updating = true;
			updates.ForEach(update => update());
			updating = false;
			// Raised after every refresh, since the modified mark in the title and the selected
			// widget may have changed.
			TitleChanged?.Invoke();
			SelectedObjectChanged?.Invoke();
		}

		public bool CanHandleEditAction(EditAction action)
		{
			switch (action)
			{
				case EditAction.Undo: return UndoManager.CanUndo;
				case EditAction.Redo: return UndoManager.CanRedo;
				// Paste needs a page or layout and something cut or copied in any editor. Cut,
				// copy and delete need a selected widget.
				case EditAction.Paste: return Document is FormBase && clipboard != null;
				default: return SelectedWidget != null;
			}
		}

		public void HandleEditAction(EditAction action)
		{
			// Ends the typing, so a keystroke after an undo or paste starts a new change.
			typing = null;
			var form = Document as FormBase;
			var widget = SelectedWidget;
			if (action == EditAction.Undo) UndoManager.Undo();
			else if (action == EditAction.Redo) UndoManager.Redo();
			else if (action == EditAction.Paste)
			{
				var copy = (Widget)JsonConvert.DeserializeObject(clipboard, clipboardSettings);
				// The copy gets a fresh ID, so the pasted widget is a different element from the
				// one copied, even after repeated pastes.
				copy.ID = Guid.NewGuid();
				Insert("Paste", copy);
			}
			else
			{
				// Cut and copy replace the clipboard, while Delete leaves it unchanged.
				if (action != EditAction.Delete) clipboard = JsonConvert.SerializeObject(widget, clipboardSettings);
				if (action == EditAction.Copy) return;
				// The position is taken before removal so that undo puts the widget back in the
				// same place.
				var index = form.Widgets.IndexOf(widget);
				UndoManager.Do(action == EditAction.Cut ? "Cut" : "Delete", () => form.Widgets.Remove(widget), () => form.Widgets.Insert(index, widget));
			}
		}

		/// <summary>The selected button, which takes a page to open or a microflow to call (from the Connector) as its action.</summary>
		class ButtonActionTarget : IDragDropTarget
		{
			readonly UndoManager undoManager;
			readonly Button button;

			public ButtonActionTarget(UndoManager undoManager, Button button)
			{
				this.undoManager = undoManager;
				this.button = button;
			}

			/// <summary>
			/// The Connector tree and the action drop-down both use this test, so both list only
			/// pages and microflows.
			/// </summary>
			public static bool Takes(object data) => data is Page || data is Microflows.Microflow;

			public Result Accepts(object data) => Takes(data) ? Result.Success() : Result.Failure("A button opens a page or calls a microflow.");

			public void Drop(object data, System.Drawing.Point location)
			{
				// Goes through the undo manager, so a drop can be undone just like a choice in the
				// drop-down.
				var (old, value) = (button.Action, ((IDocument)data).ID as Guid?);
				undoManager.Do("Change action", () => button.Action = value, () => button.Action = old);
			}
		}

		public string GetUndoDescription() => UndoManager.UndoDescription;

		public string GetRedoDescription() => UndoManager.RedoDescription;

		public Bitmap CreateImage()
		{
			// A page or layout also shows its title and its widgets, one line each, in the current language.
			var lines = new List<string> { Document.Documentation ?? "" };
			if (Document is FormBase form)
			{
				lines.Add("Title: " + form.Title.GetTranslation(LanguageCode));
				lines.AddRange(form.Widgets.Select(w => $"{w.GetType().Name}: {w.Name}  {w.Caption.GetTranslation(LanguageCode)}"));
			}
			var text = string.Join("\n", lines);
			var size = SystemFonts.Default().MeasureString(text);
			// The bitmap is at least 600 by 300, with 20 extra for width and 50 for the heading
			// and margins. Example: text measured 800 by 400 gives 820 by 450.
			var bitmap = new Bitmap(Math.Max(600, (int)size.Width + 20), Math.Max(300, (int)size.Height + 50), PixelFormat.Format32bppRgba);
			using (var graphics = new Graphics(bitmap))
			{
				graphics.Clear(Colors.White);
				graphics.DrawText(SystemFonts.Bold(14), Colors.Black, 10, 10, Document.GetType().Name + ": " + Document.Name);
				graphics.DrawText(SystemFonts.Default(), Colors.Black, 10, 40, text);
			}
			return bitmap;
		}
	}
}
