/*
 * Holds one run configuration, with defaults for a new one: a fresh id, the app at localhost port
 * 8080, admin port 8090, and RuntimePortOnlyLocal on.
 */
using System;
using Newtonsoft.Json;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Settings
{
	/// <summary>
	/// How the app runs: its URL and the runtime's ports.
	/// </summary>
	public interface IConfiguration
	{
		Guid ID { get; }
		string Name { get; }
		string ApplicationRootUrl { get; }
		int RuntimePortNumber { get; }
		bool RuntimePortOnlyLocal { get; }
		int AdminPortNumber { get; }
		IProject GetProject();
	}

	public class Configuration : IConfiguration
	{
		public Guid ID { get; set; } = Guid.NewGuid();
		public string Name { get; set; }
		public string ApplicationRootUrl { get; set; } = "http://localhost:8080/";
		public int RuntimePortNumber { get; set; } = 8080;
		public bool RuntimePortOnlyLocal { get; set; } = true;
		public int AdminPortNumber { get; set; } = 8090;
		/// <summary>
		/// Left out of the JSON, so after loading it stays null, and GetProject returns null, until
		/// it is set again.
		/// </summary>
		[JsonIgnore] internal IProject Project { get; set; }

		public IProject GetProject() => Project;
	}
}
