/*
 * GUI plugin service whose work happens in its constructor. It rejects null dependencies, attaches
 * the initializer's close handler to the application's Closed event, and then initializes it with
 * the modeler version text. Init does nothing.
 */
using System;

using Zenranix.Common;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.UIFramework.WebView;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui.GuiPlugins
{
	[Service]
	class CefManager : GuiPluginBase
	{
		public CefManager([NotNull] IApplicationManager applicationManager, [NotNull] IModelerVersionProvider modelerVersionProvider, [NotNull] ICefInitializer cefInitializer)
		{
			if (applicationManager == null)
			{
				throw new ArgumentNullException(nameof(applicationManager));
			}

			if (modelerVersionProvider == null)
			{
				throw new ArgumentNullException(nameof(modelerVersionProvider));
			}

			if (cefInitializer == null)
			{
				throw new ArgumentNullException(nameof(cefInitializer));
			}

			// The close handler is attached before Initialize runs.
			applicationManager.Closed += cefInitializer.OnApplicationClosed;

			cefInitializer.Initialize(modelerVersionProvider.GetVersionText());
		}

		public override void Init()
		{
		}
	}
}
