using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;

namespace Zenranix.Modeler.WebUI.Forms.Icons
{
	/// <summary>
	/// Batch update button icons: the icon chosen among those the app's buttons use is replaced by the typed one on every such button, as one change.
	/// </summary>
	public class BatchButtonIconUpdater
	{
		const string Description = "Batch update button icons";

		readonly IProject project;
		readonly IUpdaterFactory updaterFactory;

		public BatchButtonIconUpdater(IProject project, IUpdaterFactory updaterFactory)
		{
			this.project = project;
			this.updaterFactory = updaterFactory;
		}

		public void Update()
		{
			var icons = Buttons().GroupBy(b => b.button.Icon).OrderBy(g => g.Key).ToList();
			if (icons.Count == 0)
			{
				Dialogs.Info("None of the app's buttons has an icon, so there is nothing to update.");
				return;
			}
			var oldIcon = new DropDown();
			foreach (var icon in icons) oldIcon.Items.Add(new ListItem { Text = $"{icon.Key} ({icon.Count()} buttons)", Key = icon.Key });
			oldIcon.SelectedIndex = 0;
			var newIcon = new TextBox();
			var ok = new Button { Text = "OK" };
			var cancel = new Button { Text = "Cancel" };
			string chosen, typed;
			using (var dialog = new Dialog<bool> { Title = "Batch Update Button Icons", Padding = 10, DefaultButton = ok, AbortButton = cancel })
			{
				ok.Click += (s, e) => dialog.Close(true);
				cancel.Click += (s, e) => dialog.Close(false);
				dialog.Content = new StackLayout
				{
					Spacing = 6,
					HorizontalContentAlignment = HorizontalAlignment.Stretch,
					Items = { "Icon to replace:", oldIcon, "New icon:", newIcon, new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { ok, cancel } } }
				};
				if (!dialog.ShowModal(Application.Instance.MainForm) || string.IsNullOrWhiteSpace(newIcon.Text)) return;
				(chosen, typed) = (oldIcon.SelectedKey, newIcon.Text.Trim());
			}
			var count = Replace(chosen, typed);
			Dialogs.Info($"The icon of {count} button(s) was updated.");
		}

		/// <summary>Gives every button with the old icon the new one through one updater; the number of buttons changed.</summary>
		internal int Replace(string oldIcon, string newIcon)
		{
			var updater = updaterFactory.Create(Description);
			var buttons = Buttons().Where(b => b.button.Icon == oldIcon).ToList();
			foreach (var (form, button) in buttons)
			{
				var id = button.ID;
				updater.Change(form, () => SetIcon(form, id, newIcon), () => SetIcon(form, id, oldIcon));
			}
			updater.Commit();
			return buttons.Count;
		}

		/// <summary>By the button's ID, as undoing other changes of the form may have replaced its widget objects.</summary>
		static void SetIcon(FormBase form, Guid id, string icon)
		{
			foreach (var button in form.Widgets.OfType<Widgets.Button>().Where(b => b.ID == id)) button.Icon = icon;
		}

		IEnumerable<(FormBase form, Widgets.Button button)> Buttons() =>
			project.GetModules().SelectMany(m => m.GetDocuments()).OfType<FormBase>()
				.SelectMany(f => f.Widgets.OfType<Widgets.Button>().Where(b => !string.IsNullOrEmpty(b.Icon)).Select(b => (f, b)));
	}
}
