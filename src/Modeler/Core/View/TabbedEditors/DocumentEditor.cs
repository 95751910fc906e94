using System;
using System.Collections.Generic;
using Eto.Drawing;
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.EditActions;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Undo;

namespace Zenranix.Modeler.Core.View.TabbedEditors
{
	[Service]
	class DocumentEditorFactory : ITabbedEditorFactory
	{
		public ITabbedEditor Create(IDocument document) => new DocumentEditor(document);
	}

	/// <summary>
	/// The editor tab of a document: its name and documentation, changed through the document's undo manager.
	/// </summary>
	class DocumentEditor : ITabbedEditor, ICreateImage
	{
		readonly TextBox name = new TextBox();
		readonly TextArea documentation = new TextArea { Height = 200 };
		readonly Panel content;
		bool updating;

		public DocumentEditor(IDocument document)
		{
			Document = document;
			content = new Panel
			{
				Padding = 10,
				Content = new TableLayout
				{
					Spacing = new Size(6, 6),
					Rows = { new TableRow(new Label { Text = document.GetType().Name, Font = SystemFonts.Bold() }), "Name", name, "Documentation", documentation, null }
				}
			};
			name.LostFocus += (s, e) => Change("Change name", () => document.Name, value => document.Name = value, name.Text);
			documentation.LostFocus += (s, e) => Change("Change documentation", () => document.Documentation, value => document.Documentation = value, documentation.Text);
			UndoManager.Changed += () => Application.Instance.AsyncInvoke(Update);
			Update();
		}

		public IDocument Document { get; }
		UndoManager UndoManager => Document.UndoManager;
		public bool IsModified => UndoManager.IsModified;
		public string Title => Document.Name + (IsModified ? " *" : "");
		public Control Content => content;
		public object SelectedObject => Document;
		public bool IsInNeutralMode => true;
		public IEnumerable<object> Selection => new[] { SelectedObject };

		public event Action TitleChanged;
		public event Action SelectedObjectChanged;
		public event Action TabsUpdateRequested;

		public void Focus() => name.Focus();

		void Change(string description, Func<string> get, Action<string> set, string value)
		{
			var old = get();
			if (updating || old == value) return;
			UndoManager.Do(description, () => set(value), () => set(old));
		}

		void Update()
		{
			updating = true;
			name.Text = Document.Name;
			documentation.Text = Document.Documentation;
			updating = false;
			TitleChanged?.Invoke();
			SelectedObjectChanged?.Invoke();
		}

		public bool CanHandleEditAction(EditAction action) =>
			action == EditAction.Undo ? UndoManager.CanUndo : action == EditAction.Redo && UndoManager.CanRedo;

		public void HandleEditAction(EditAction action)
		{
			if (action == EditAction.Undo) UndoManager.Undo();
			else if (action == EditAction.Redo) UndoManager.Redo();
		}

		public string GetUndoDescription() => UndoManager.UndoDescription;

		public string GetRedoDescription() => UndoManager.RedoDescription;

		public Bitmap CreateImage()
		{
			var bitmap = new Bitmap(600, 300, PixelFormat.Format32bppRgba);
			using (var graphics = new Graphics(bitmap))
			{
				graphics.Clear(Colors.White);
				graphics.DrawText(SystemFonts.Bold(14), Colors.Black, 10, 10, Document.GetType().Name + ": " + Document.Name);
				graphics.DrawText(SystemFonts.Default(), Colors.Black, 10, 40, Document.Documentation ?? "");
			}
			return bitmap;
		}
	}
}
