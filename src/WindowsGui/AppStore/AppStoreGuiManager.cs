/*
 * Keeps the store's navigation as a current state plus two stacks: history for going back and
 * future for going forward. It raises Navigate on every state change so the view can show that
 * state's content. Entering a new state pushes the current one onto history and clears future,
 * while back and forward only move states between the stacks. A new state is used only after a
 * successful sign-in; otherwise an error-loading state takes its place.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Core.View.AppStore;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.WindowsGui.AppStore.States;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	public class AppStoreGuiManager
	{
		private readonly ISignInManager signInManager;
		private readonly IAppStoreAppImporterUI appStoreAppImporterUI;

		public AppStoreGuiManager(IAppStoreAppImporter appStoreAppImporter, IAppStoreDataManagerFactory appStoreDataManagerFactory, ISignInManager signInManager, IAppStoreAppImporterUI appStoreAppImporterUI)
		{
			this.signInManager = signInManager;
			this.appStoreAppImporterUI = appStoreAppImporterUI;
			AppStoreAppImporter = appStoreAppImporter;

			history = new Stack<AppStoreState>();
			future = new Stack<AppStoreState>();

			// Created once here and shared with every state through the DataManager property.
			DataManager = appStoreDataManagerFactory.Create(5);
		}

		public event Action<UserControl, PrivacyType, bool, bool> Navigate;

		public void OpenApp(string appId) => EnterState(new AppDetailsState(this, appId));

		public void OpenSubCategory(MxSubcategory subcategory)
		{
			if (subcategory == null)
			{
				NavigateHome();
				return;
			}
			EnterState(new SubcategoryDetailsState(this, subcategory));
		}

		public AppStoreDataManager DataManager { get; }
		public IAppStoreAppImporter AppStoreAppImporter { get; }

		AppStoreState currentState;
		readonly Stack<AppStoreState> history;
		readonly Stack<AppStoreState> future;

		public void EnterState(AppStoreState state)
		{
			var stateToUse = signInManager.SignIn() ? state : new ErrorLoadingState(state.GuiManager);

			// For example, with history [A], current B and future [C], entering D gives history
			// [A, B], current D and an empty future.
			future.Clear();
			if (currentState != null)
			{
				history.Push(currentState);
			}
			SetCurrentState(stateToUse, false);
		}

		private void SetCurrentState(AppStoreState state, bool updatePrivacyType)
		{
			currentState = state;
			// updatePrivacyType is passed on to the view: false when a new state is entered and
			// true when moving through history.
			Navigate?.Invoke(currentState.ContentControl, currentState.PrivacyType, updatePrivacyType, state.EnablePrivacyType);
		}

		public void NavigateHome()
		{
			// Home keeps the current privacy type, or uses Experimental when nothing has been
			// shown yet.
			EnterState(new HomeState(this, CurrentPrivacyType()));
		}

		public bool AllowNavigateBack => history.Count > 0;

		public void NavigateBack()
		{
			if (history.Count == 0)
			{
				return;
			}
			future.Push(currentState);
			// For example, with history [A, B] and current C, Back gives current B, history [A]
			// and future [C]; Forward then restores C.
			SetCurrentState(history.Pop(), true);
		}

		public bool AllowNavigateForward => future.Count > 0;

		public void NavigateForward()
		{
			if (future.Count == 0)
			{
				return;
			}
			history.Push(currentState);
			SetCurrentState(future.Pop(), true);
		}

		public void ApplyPrivacyType(PrivacyType privacyType)
		{
			if (currentState.PrivacyType != privacyType)
			{
				currentState.SetPrivacyType(privacyType);
			}
		}

		PrivacyType CurrentPrivacyType()
		{
			return currentState == null ? PrivacyType.Experimental : currentState.PrivacyType;
		}

		public void Download(HandlerInfo info)
		{
			appStoreAppImporterUI.ImportAppStoreApp(info);
		}
	}
}
