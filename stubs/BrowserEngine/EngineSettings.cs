// Stand-in for the embedded browser engine (not available here): the settings handed over when the engine is initialised.
namespace BrowserEngine
{
	public sealed class EngineSettings
	{
		/// <summary>Folder for the engine's cache (cookies, local storage); null or empty means memory only.</summary>
		public string CachePath { get; set; }

		/// <summary>User agent sent by every browser the engine hosts; null or empty means the engine's default.</summary>
		public string UserAgent { get; set; }

		/// <summary>Locale of the hosted pages, such as "en-US"; null or empty means the engine's default.</summary>
		public string Locale { get; set; }

		internal EngineSettings Copy() => new EngineSettings { CachePath = CachePath, UserAgent = UserAgent, Locale = Locale };
	}
}
