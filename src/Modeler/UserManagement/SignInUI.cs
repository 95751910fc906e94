/*
 * Shows the modal sign-in form, which passes a user name and password to ISignInManager and stays
 * open until sign-in succeeds or the user cancels. The startup variant runs the same form through
 * IGuiThreadExecutor, and stored-token sign-in is handed straight to the manager.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Eto.Forms;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.UserManagement
{
	public interface ISignInUI
	{
		void ShowSignInForm();
		/// <summary>The sign-in asked for when the program starts without a stored sign-in.</summary>
		void ShowStartupSignInDialog();
		Task<bool> SignInUsingStoredTokensAsync();
	}

	/// <summary>
	/// The sign-in form: user name and password, checked by the account service.
	/// </summary>
	[Service]
	class SignInUI : ISignInUI
	{
		readonly ISignInManager signInManager;
		readonly IGuiThreadExecutor guiThreadExecutor;

		public SignInUI(ISignInManager signInManager, IGuiThreadExecutor guiThreadExecutor)
		{
			this.signInManager = signInManager;
			this.guiThreadExecutor = guiThreadExecutor;
		}

		public Task<bool> SignInUsingStoredTokensAsync() => signInManager.SignInUsingStoredTokensAsync();

		/// <summary>Called off the UI thread at start; returns once the form is closed.</summary>
		public void ShowStartupSignInDialog() => guiThreadExecutor.Execute(ShowSignInForm);

		public void ShowSignInForm()
		{
			var userName = new TextBox { Width = 260 };
			var password = new PasswordBox { Width = 260 };
			var message = new Label();
			var signIn = new Button { Text = "Sign In" };
			var cancel = new Button { Text = "Cancel" };
			using (var dialog = new Dialog { Title = "Sign In", Padding = 12, DefaultButton = signIn, AbortButton = cancel })
			{
				signIn.Click += (s, e) =>
				{
					try
					{
						// The user name is trimmed but the password is sent as typed. A refused
						// sign-in keeps the form open and shows a hint.
						if (signInManager.SignIn(userName.Text.Trim(), password.Text)) dialog.Close();
						else message.Text = "Enter a valid user name and password.";
					}
					catch (WebException ex)
					{
						// Any web error other than a refusal, such as no connection, ends up here
						// and leaves the form open so the user can try again.
						message.Text = "The account service could not be reached: " + ex.Message;
					}
				};
				cancel.Click += (s, e) => dialog.Close();
				dialog.Content = new StackLayout
				{
					Spacing = 6,
					Items = { "Sign in with your Zenranix account.", "User name", userName, "Password", password, message, new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { signIn, cancel } } }
				};
				// The form returns no result; whether sign-in succeeded shows afterwards in
				// ISignInManager.IsUserSignedIn.
				dialog.ShowModal(Application.Instance.MainForm);
			}
		}
	}
}
