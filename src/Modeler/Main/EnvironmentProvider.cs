/*
 * Gives the program's deployment stage as one of four enum values, read from the application's
 * configuration settings each time the property is read.
 */
using System;
using System.Configuration;
using Zenranix.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
	public enum DtapEnvironment
	{
		[Caption("Not defined")] NotDefined,
		[Caption("Test")] Test,
		[Caption("Acceptance")] Acceptance,
		[Caption("Production")] Production
	}

	public interface IEnvironmentProvider
	{
		DtapEnvironment DtapEnvironment { get; }
	}

	/// <summary>
	/// The environment comes from the program's App.config setting "DtapEnvironment".
	/// </summary>
	[Service]
	class EnvironmentProvider : IEnvironmentProvider
	{
		/// <summary>
		/// A missing setting gives null, which fails to parse, so it and any unknown text give
		/// NotDefined; the parse is case-sensitive.
		/// </summary>
		public DtapEnvironment DtapEnvironment =>
			Enum.TryParse(ConfigurationManager.AppSettings["DtapEnvironment"], out DtapEnvironment environment) ? environment : DtapEnvironment.NotDefined;
	}
}
