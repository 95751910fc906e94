using System;
using System.Net;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Collaboration
{
	public interface ICollaborationProvider
	{
		event Action<bool> CollaborationStatusChanged;
		bool IsCollaborationBranch(IProject project);
		bool IsCollaborationEnabled(ISprintrProject sprintrProject);
	}

	/// <summary>
	/// Whether an app is developed together with the web IDE: the Team Server app allows it and its branch line supports it.
	/// </summary>
	[Service]
	class CollaborationProvider : ICollaborationProvider
	{
		readonly ISprintrConnector sprintrConnector;
		readonly IConfigurationProvider configurationProvider;

		public CollaborationProvider(ISprintrConnector sprintrConnector, IConfigurationProvider configurationProvider)
		{
			this.sprintrConnector = sprintrConnector;
			this.configurationProvider = configurationProvider;
		}

		/// <summary>The status is read when an app opens; this program has no branch switching, so it never changes while open.</summary>
		public event Action<bool> CollaborationStatusChanged { add { } remove { } }

		public bool IsCollaborationEnabled(ISprintrProject sprintrProject) => sprintrProject.CollaborationEnabled;

		public bool IsCollaborationBranch(IProject project)
		{
			var id = sprintrConnector.GetSprintrProjectID(project.FilePath);
			if (id == null) return false;
			try
			{
				return (bool)PortalClient.Get(configurationProvider.GetSetting("Portal") + "collaboration/status?branch=main&project=" + Uri.EscapeDataString(id))["supported"];
			}
			catch (WebException)
			{
				return false;
			}
		}
	}
}
