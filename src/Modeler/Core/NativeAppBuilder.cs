/*
 * Uploads the open app's package to the portal's native build service and tells the user the build
 * URL, or shows an error dialog when the upload fails on the network or the file system. IsHidden
 * and IsSupported let callers decide whether to offer the build at all.
 */
using System;
using System.IO;
using System.Net;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Deployment.Cloud;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core
{
	/// <summary>
	/// Builds the open app's native mobile app on the build service of the portal.
	/// </summary>
	public interface INativeAppBuilder
	{
		/// <summary>Whether this installation offers no native builds (the App.config setting "NativeAppBuilderHidden").</summary>
		bool IsHidden { get; }

		/// <summary>The build service builds Team Server apps of the signed-in user.</summary>
		bool IsSupported { get; }

		void Build(IProject project);
	}

	[Service]
	class NativeAppBuilder : INativeAppBuilder
	{
		readonly IProjectManager projectManager;
		readonly ISignInManager signInManager;
		readonly ISprintrConnector sprintrConnector;
		readonly IDeployAndRunUtil deployAndRunUtil;
		readonly IConfigurationProvider configurationProvider;
		readonly IDialogs dialogs;

		public NativeAppBuilder(IProjectManager projectManager, ISignInManager signInManager, ISprintrConnector sprintrConnector,
			IDeployAndRunUtil deployAndRunUtil, IConfigurationProvider configurationProvider, IDialogs dialogs)
		{
			this.projectManager = projectManager;
			this.signInManager = signInManager;
			this.sprintrConnector = sprintrConnector;
			this.deployAndRunUtil = deployAndRunUtil;
			this.configurationProvider = configurationProvider;
			this.dialogs = dialogs;
		}

		/// <summary>
		/// Only the exact text "true" hides the builds; a missing setting gives null and leaves
		/// them shown.
		/// </summary>
		public bool IsHidden => System.Configuration.ConfigurationManager.AppSettings["NativeAppBuilderHidden"] == "true";

		/// <summary>
		/// With no open app the null file path is passed as it is; the build is offered only when
		/// the user is signed in and a project id comes back.
		/// </summary>
		public bool IsSupported => signInManager.IsUserSignedIn && sprintrConnector.GetSprintrProjectID(projectManager.Project?.FilePath) != null;

		public void Build(IProject project)
		{
			try
			{
				// The address is the "Portal" setting followed by the build path and the escaped
				// app name, so an app named "My App" gives "app=My%20App".
				var url = CloudDeployer.UploadPackage(deployAndRunUtil, project, configurationProvider.GetSetting("Portal") + "nativebuilder/build?app=" + Uri.EscapeDataString(project.Name));
				dialogs.Info("The build of your native mobile app has started: " + url);
			}
			catch (Exception e) when (e is WebException || e is IOException)
			{
				// Reached only for web and I/O failures; any other exception goes on to the
				// caller.
				dialogs.Error("The native mobile app could not be built: " + e.Message);
			}
		}
	}
}
