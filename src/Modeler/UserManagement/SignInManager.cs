/*
 * Keeps the signed-in user's name and access token in memory and saves the token in the settings,
 * so a later start can sign in again in the background. Both ways of signing in, by password and
 * by stored token, end in SetSignedIn, which keeps the token, saves the settings and raises
 * UserSignedIn. The parameterless SignIn only raises SignInRequested and then reports the state,
 * so it returns true only if a handler signs in before returning.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Zenranix.Common;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Logging;

namespace Zenranix.Modeler.UserManagement
{
	public interface ISignInManager
	{
		bool IsUserSignedIn { get; }
		event Action UserSignedIn;
		event Action UserSignedOut;
		event Action SignInRequested;

		/// <summary>True when the user is signed in, after asking for sign-in if needed.</summary>
		bool SignIn();

		/// <summary>False when the account service refuses the user name and password.</summary>
		bool SignIn(string userName, string password);

		Task<bool> SignInUsingStoredTokensAsync();
		Option<string> RetrieveUserName();
		Option<string> RetrieveAccessToken();
	}

	/// <summary>
	/// Signs in at the account service; its access token is kept in the settings, so the next start signs in with it.
	/// </summary>
	[Service]
	class SignInManager : ISignInManager
	{
		static readonly ILogger logger = LogManager.GetCurrentClassLogger();
		readonly IModelerSettingsManager settingsManager;
		readonly IConfigurationProvider configurationProvider;
		string userName;
		string accessToken;

		public SignInManager(IModelerSettingsManager settingsManager, IConfigurationProvider configurationProvider)
		{
			this.settingsManager = settingsManager;
			this.configurationProvider = configurationProvider;
		}

		/// <summary>
		/// Being signed in means holding a token; nothing here ever clears it, so once true it
		/// stays true.
		/// </summary>
		public bool IsUserSignedIn => accessToken != null;

		public event Action UserSignedIn;
		public event Action SignInRequested;

		/// <summary>This program has no sign-out.</summary>
		public event Action UserSignedOut { add { } remove { } }

		/// <summary>
		/// The Portal value is joined with no separator, so it needs its own trailing slash: a
		/// setting of "p/" gives "p/signin".
		/// </summary>
		string SignInUrl => configurationProvider.GetSetting("Portal") + "signin";

		public bool SignIn()
		{
			if (!IsUserSignedIn) SignInRequested?.Invoke();
			return IsUserSignedIn;
		}

		public bool SignIn(string userName, string password)
		{
			try
			{
				var answer = PortalClient.Post(SignInUrl, new { userName, password });
				SetSignedIn((string)answer["userName"], (string)answer["token"]);
				return true;
			}
			catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
			{
				// Only a 401 answer means wrong credentials; any other WebException passes on to
				// the caller.
				return false;
			}
		}

		public Task<bool> SignInUsingStoredTokensAsync() => Task.Run(() =>
		{
			var token = settingsManager.Settings.SignInToken;
			// Without a stored token no request is made.
			if (string.IsNullOrEmpty(token)) return false;
			try
			{
				SetSignedIn((string)PortalClient.Get(SignInUrl + "/user", token)["userName"], token);
				return true;
			}
			catch (WebException e)
			{
				// Any web failure, such as a token the service no longer accepts, is logged and
				// gives false; the stored token stays in the settings.
				LoggerUtil.Info(logger, "Signing in with the stored token failed: " + e.Message);
				return false;
			}
		});

		public Option<string> RetrieveUserName() => userName == null ? default : Option.Some(userName);

		public Option<string> RetrieveAccessToken() => accessToken == null ? default : Option.Some(accessToken);

		void SetSignedIn(string userName, string token)
		{
			this.userName = userName;
			accessToken = token;
			var settings = settingsManager.Settings;
			settings.SignInToken = token;
			settings.IsFirstTimeUser = false;
			settingsManager.Save();
			LoggerUtil.Info(logger, $"Signed in as {userName}.");
			// UserSignedIn is raised on the thread that signed in, which for the stored-token path
			// is a background thread.
			UserSignedIn?.Invoke();
		}
	}
}
