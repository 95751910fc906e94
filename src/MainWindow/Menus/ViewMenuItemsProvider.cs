/*
 * Supplies the View menu's Full Screen (F11) and Distraction Free Mode (Shift+F11) check items and
 * a project-enabled Reset Layout item. Clicking a check item toggles the matching flag on the main
 * window manager. UpdateUI copies those flags back into the check marks on the GUI thread, and it
 * runs on project open, project close and full screen changes. Distraction Free Mode is enabled
 * only while a project is open.
 */
using System;
using System.Collections.Generic;
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MainWindow.Menus
{
    [Service]
    class ViewMenuItemsProvider : IMenuItemsProvider
    {
        readonly IMenuItemViewModel resetLayoutMenuItem;
        readonly CheckMenuItemViewModel fullScreenMenuItem;
        readonly CheckMenuItemViewModel distractionFreeModeMenuItem;
        readonly IMainWindowManager mainWindowManager;
        readonly IProjectManager projectManager;
        readonly IGuiThreadExecutor guiThreadExecutor;

        public ViewMenuItemsProvider(IMainWindowManager mainWindowManager, IProjectManager projectManager, IGuiThreadExecutor guiThreadExecutor)
        {
            // Full screen gets 20, distraction-free mode 21 and reset layout 22. The last item
            // uses the index without ++.
            var menuItemIndex = 20;

            this.mainWindowManager = mainWindowManager;
            this.projectManager = projectManager;
            this.guiThreadExecutor = guiThreadExecutor;

            fullScreenMenuItem = new CheckMenuItemViewModel(TopLevelMenu.View, menuItemIndex++, "F&ull Screen", FullScreen, null, null, false, true, Keys.F11);
            distractionFreeModeMenuItem = new CheckMenuItemViewModel(TopLevelMenu.View, menuItemIndex++, "Distraction Free &Mode", DistractionFreeMode, null, null, false, false, Keys.Shift | Keys.F11);
            resetLayoutMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.View, menuItemIndex, "Reset &Layout…", () => mainWindowManager.ResetToolWindowsLayout(), Keys.None);

            // Init only subscribes to events, so the check states are first synchronized when one
            // of those events fires.
            Init();
        }

        void Init()
        {
            projectManager.ProjectOpened += (_1, _2) => OnProjectManagerOnProjectOpened();
            projectManager.ProjectClosed += (_1, _2) => OnProjectManagerOnProjectClosed();
            mainWindowManager.FullScreenChanged += OnMainWindowManagerFullScreenChanged;
        }

        void OnProjectManagerOnProjectOpened()
        {
            UpdateUI();
        }

        void OnProjectManagerOnProjectClosed()
        {
            UpdateUI();
        }

        void OnMainWindowManagerFullScreenChanged()
        {
            UpdateUI();
        }

        /// <summary>
        /// Only the flag is flipped here. The check mark follows through FullScreenChanged, which
        /// calls UpdateUI.
        /// </summary>
        void FullScreen(object sender, EventArgs e)
        {
            mainWindowManager.IsFullScreen = !mainWindowManager.IsFullScreen;
        }

        /// <summary>
        /// No distraction-free change event is subscribed, so UpdateUI is called directly after the
        /// toggle is queued. UpdateUI's read of the flag also goes through the GUI thread executor.
        /// </summary>
        void DistractionFreeMode(object sender, EventArgs e)
        {
            guiThreadExecutor.Execute(() => { mainWindowManager.DistractionFreeMode = !mainWindowManager.DistractionFreeMode; });
            UpdateUI();
        }

        void UpdateUI()
        {
            // Whether a project is open is captured on the calling thread, but both window flags
            // are read inside the GUI-thread delegate.
            var anAppOpened = projectManager.Project != null;

            guiThreadExecutor.Execute(() =>
            {
                distractionFreeModeMenuItem.IsEnabled = anAppOpened;
                distractionFreeModeMenuItem.IsChecked = mainWindowManager.DistractionFreeMode;

                fullScreenMenuItem.IsChecked = mainWindowManager.IsFullScreen;
            });
        }

        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            yield return resetLayoutMenuItem;
            yield return fullScreenMenuItem;
            yield return distractionFreeModeMenuItem;
        }
    }
}
