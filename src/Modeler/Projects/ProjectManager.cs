using System;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects
{
	[Service]
	class ProjectManager : IProjectManager
	{
		public IProject Project { get; private set; }

		/// <summary>The project, and whether it is new.</summary>
		public event Action<IProject, bool> ProjectOpened;

		/// <summary>The project, and whether the application is closing.</summary>
		public event Action<IProject, bool> ProjectClosed;
	}
}
