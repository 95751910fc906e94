// Stand-in for the embedded browser engine (not available here): the process-wide start and stop that the product's
// ICefInitializer calls. Initialize records the settings and reports success; Shutdown releases them. No browser runs.
using System;

namespace BrowserEngine
{
	public static class Engine
	{
		private static readonly object gate = new object();
		private static EngineSettings settings;

		/// <summary>True between a successful Initialize and the next Shutdown.</summary>
		public static bool IsInitialized
		{
			get { lock (gate) return settings != null; }
		}

		/// <summary>A copy of the settings in force, or null when the engine is not initialised.</summary>
		public static EngineSettings Settings
		{
			get { lock (gate) return settings?.Copy(); }
		}

		/// <summary>
		/// Starts the engine once per process with a copy of the given settings and returns true. Returns false,
		/// keeping the first settings, when the engine is already initialised.
		/// </summary>
		public static bool Initialize(EngineSettings engineSettings)
		{
			if (engineSettings == null)
			{
				throw new ArgumentNullException(nameof(engineSettings));
			}

			lock (gate)
			{
				if (settings != null)
				{
					return false;
				}
				settings = engineSettings.Copy();
				return true;
			}
		}

		/// <summary>Releases the engine; does nothing when it is not initialised, so a second call is harmless.</summary>
		public static void Shutdown()
		{
			lock (gate)
			{
				settings = null;
			}
		}
	}
}
