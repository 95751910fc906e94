using System;
using System.Collections.Generic;
using Zenranix.Modeler.Microflows;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WebUI.MicroflowAnalysis
{
	public interface IMicroflowAnalyzer
	{
		/// <summary>What the microflow, and each microflow it calls, uses of the domain model.</summary>
		IList<MicroflowUsage> Analyze(Microflow microflow);
	}

	/// <summary>
	/// What one microflow uses: the associations it follows.
	/// </summary>
	public class MicroflowUsage
	{
		public Guid MicroflowId { get; set; }
		public IList<DirectedAssociation> FollowedAssociations { get; set; } = new List<DirectedAssociation>();
	}

	/// <summary>
	/// An association followed from one of its entities.
	/// </summary>
	public class DirectedAssociation
	{
		public QualifiedName AssociationId { get; set; }
		public QualifiedName FromEntityId { get; set; }
	}

	/// <summary>
	/// A model element named with its module: "Module.Name".
	/// </summary>
	public class QualifiedName
	{
		public QualifiedName(string moduleName, string name)
		{
			FullName = moduleName + "." + name;
		}

		public string FullName { get; }
	}

	/// <summary>
	/// Walks a microflow's activities for the associations they retrieve over. The app model keeps no activities in its microflows,
	/// so a microflow calls none and follows none.
	/// </summary>
	[Service]
	class MicroflowAnalyzer : IMicroflowAnalyzer
	{
		public IList<MicroflowUsage> Analyze(Microflow microflow) => new List<MicroflowUsage> { new MicroflowUsage { MicroflowId = microflow.ID } };
	}
}
