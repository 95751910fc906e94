/*
 * Application-level service built on ApplicationManagerBase. Its constructor turns on TLS 1.2 for
 * outgoing .NET connections. It also ties showing and closing the application to the Eto
 * application object: Show displays the main form, and Close quits the entire application.
 */
using Eto.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CrossPlatform;
using Zenranix.Modeler.Utility.Gui;
using System;
using System.Net;

namespace Zenranix.Modeler.MainWindow.Managers
{
	[Service]
	internal class ApplicationManager : ApplicationManagerBase
	{
		public ApplicationManager(IModelerVersionProvider modelerVersionProvider, IDevSettingsProvider devSettingsProvider, IEnvironmentProvider environmentProvider,
			IProjectManager projectManager, IModelerSettingsManager modelerSettingsManager, IAppDescriptionProvider appDescriptionProvider, IProjectCloser projectCloser)
			: base(modelerVersionProvider, devSettingsProvider, environmentProvider, projectManager, modelerSettingsManager, appDescriptionProvider, projectCloser)
		{
			// The |= adds TLS 1.2 to the protocols that are already enabled instead of replacing
			// them, so older protocols that are still on stay available.
			ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
		}

		public override void Show()
		{
			Application.Instance.MainForm.Show();
		}

		public override void Close()
		{
			Application.Instance.Quit();
		}
	}
}
