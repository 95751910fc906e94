/*
 * Keeps two WPF tab controls in step with the dock view model: it rebuilds their pages on each
 * Changed event and passes the user's tab clicks back to the model. Update fills both controls
 * from the model's lists through Sync. Sync keeps the pages of items still listed, so each item's
 * native content is built only once. While Update sets the selections itself, the updating flag
 * makes the SelectionChanged handlers ignore those changes, so the model is not asked to activate
 * what it already reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Eto.Forms;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Core.View.ToolWindows;

namespace Zenranix.Modeler.WindowsGui.TabbedWindows
{
    /// <summary>
    /// The WPF dock area over the shared dock view model, as the Eto program's DockContainer shows it: the visible
    /// tool windows on the left, the editors and other tabs beside them. Their Eto contents are shown natively.
    /// </summary>
    public class DockContainer : DockPanel
    {
        private readonly IDockControlViewModel viewModel;
        private readonly System.Windows.Controls.TabControl toolWindowTabs = new System.Windows.Controls.TabControl { Width = 280 };
        private readonly System.Windows.Controls.TabControl documentTabs = new System.Windows.Controls.TabControl();
        private bool updating;

        public DockContainer(IDockControlViewModel viewModel)
        {
            this.viewModel = viewModel;
            SetDock(toolWindowTabs, System.Windows.Controls.Dock.Left);
            Children.Add(toolWindowTabs);
            Children.Add(documentTabs);
            documentTabs.SelectionChanged += (s, e) =>
            {
                // ActivateTab is called only for a tab other than the model's active one, so
                // selecting the tab that is already active makes no round trip.
                if (!updating && (documentTabs.SelectedItem as TabItem)?.Tag is IDockableWindowViewModel tab && tab != viewModel.ActiveTab)
                    viewModel.ActivateTab(tab);
            };
            toolWindowTabs.SelectionChanged += (s, e) =>
            {
                if (!updating && (toolWindowTabs.SelectedItem as TabItem)?.Tag is IToolWindowViewModel toolWindow) toolWindow.IsSelected = true;
            };
            // The view model may change from other threads; the tabs follow on the UI thread.
            viewModel.Changed += () => Dispatcher.BeginInvoke(new Action(Update));
            Update();
        }

        private void Update()
        {
            updating = true;
            var toolWindows = viewModel.GetVisibleToolWindows().ToList();
            Sync(toolWindowTabs, toolWindows, t => t.Title, t => t.ContentViewModel.Content);
            // When no visible tool window reports itself selected, the current selection is kept
            // rather than cleared.
            toolWindowTabs.SelectedItem = Pages(toolWindowTabs).FirstOrDefault(p => ((IToolWindowViewModel)p.Tag).IsSelected) ?? toolWindowTabs.SelectedItem;
            toolWindowTabs.Visibility = toolWindows.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            Sync(documentTabs, viewModel.GetTabs().ToList(), t => t.Title, t => t.Content);
            // If the model's ActiveTab has no page here, FirstOrDefault gives null and no document
            // tab is selected.
            documentTabs.SelectedItem = Pages(documentTabs).FirstOrDefault(p => p.Tag == viewModel.ActiveTab);
            updating = false;
        }

        private static IEnumerable<TabItem> Pages(System.Windows.Controls.TabControl tabControl) => tabControl.Items.Cast<TabItem>();

        private static void Sync<T>(System.Windows.Controls.TabControl tabControl, IList<T> items, Func<T, string> title, Func<T, Eto.Forms.Control> content)
        {
            // Pages whose items have left the list are removed first. The ToList snapshot lets the
            // removal run without changing the sequence being enumerated.
            foreach (var page in Pages(tabControl).Where(p => !items.Contains((T)p.Tag)).ToList())
                tabControl.Items.Remove(page);
            foreach (var item in items)
            {
                var page = Pages(tabControl).FirstOrDefault(p => ReferenceEquals(p.Tag, item));
                // A page is created only for a new item, so content(item) is converted to native
                // once per item, while the header is refreshed on every pass.
                if (page == null)
                    tabControl.Items.Add(page = new TabItem { Tag = item, Content = content(item).ToNative(true) });
                page.Header = title(item);
            }
        }
    }
}
