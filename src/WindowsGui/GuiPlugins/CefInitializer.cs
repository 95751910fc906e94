using System;
using System.IO;
using BrowserEngine;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.UIFramework.WebView;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui.GuiPlugins
{
	/// <summary>
	/// Starts the embedded browser engine with its cache in the settings folder and a user agent naming this version.
	/// </summary>
	[Service]
	class CefInitializer : ICefInitializer
	{
		public void Initialize(string versionText) => Engine.Initialize(new EngineSettings
		{
			CachePath = Path.Combine(ModelerSettingsManager.SettingsDirectory, "BrowserCache"),
			UserAgent = "ZenranixStudioPro/" + versionText
		});

		public void OnApplicationClosed() => Engine.Shutdown();
	}
}
