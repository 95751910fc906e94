/*
 * Declares the contracts of the main window, the tabbed document editors and the tool windows,
 * through which other services reach the GUI. In this code DocumentManager, ProjectCloser and the
 * save-changes dialogs work through the editor manager, and the find results activate their tool
 * window by its id.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.M2EEConnector;
using Zenranix.Modeler.M2EEGui;
using Zenranix.Modeler.Microflows;

namespace Zenranix.Modeler.Core.Gui
{
	/// <summary>
	/// Gives the selected object of the active control.
	/// </summary>
	public interface ISelectedObjectProvider
	{
		object SelectedObject { get; }
		event Action SelectedObjectChanged;
	}

	public interface IMainWindowManager
	{
		event Action Activated;
		event Action<string> TitleChanged;
		event Action StatusChanged;
		event Action RequestFlashWindow;
		event Action MainMenuActivated;
		event Action FullScreenChanged;
		/// <summary>Raised after DistractionFreeMode is set, and after the user resets the layout; the Windows main form follows them.</summary>
		event Action DistractionFreeModeChanged;
		event Action LayoutReset;
		string Title { get; }
		string Version { get; }
		int Left { get; set; }
		int Top { get; set; }
		int Width { get; set; }
		int Height { get; set; }
		bool IsMaximized { get; set; }
		bool IsFullScreen { get; set; }
		bool DistractionFreeMode { get; set; }
		string StatusText { get; set; }
		bool IsBusy { get; set; }
		void SaveWindowCoordinates();
		void LoadToolWindowsLayout();
		void SaveToolWindowsLayout();
		bool ResetToolWindowsLayout();
		void RaiseActivated();
		void RaiseMainMenuActivated();
		void FlashMainWindow();
	}

	/// <summary>The active editor, as the panels that follow it see it; the <see cref="ITabbedEditorManager"/> is one.</summary>
	public interface IDocumentControlManager
	{
		/// <summary>
		/// Null when no editor is open; DocumentManager then reports no active document and nothing
		/// modified.
		/// </summary>
		ITabbedEditor ActiveEditor { get; }
		/// <summary>Raised with <see cref="ITabbedEditorManager.ActiveEditorChanged"/>.</summary>
		event Action<ITabbedEditor> ActiveTabbedEditorChanged;
	}

	public interface ITabbedEditorManager : IDocumentControlManager
	{
		event Action<ITabbedEditor> ActiveEditorChanged;
		event Action SelectedObjectChanged;
		bool IsAnyEditorOpen();
		ITabbedEditor GetEditor(IDocument document);
		IEnumerable<ITabbedEditor> GetAllEditors();
		/// <summary>
		/// SaveChangesDialogProvider asks about each of these editors in turn, except one it keeps.
		/// </summary>
		IEnumerable<ITabbedEditor> GetAllModifiedEditors();
		ITabbedEditor EditDocument(IDocument document);
		void OpenTab(IDockableWindowViewModel windowViewModel);
		void CloseTab(IDockableWindowViewModel windowViewModel);
		void ActivateEditor(ITabbedEditor editor);
		bool TryCloseEditor(ITabbedEditor editor);
		bool TryCloseActiveEditor();
		bool TryCloseAllEditors();
		/// <summary>
		/// ProjectCloser calls this for every editor only after it has asked about saving and has
		/// stored the open editors.
		/// </summary>
		void UnsafeCloseEditor(ITabbedEditor editor);
		void LoadOpenEditors(IProject project);
		/// <summary>
		/// ProjectCloser calls this before it closes any editor, while they are all still open.
		/// </summary>
		void SaveOpenEditors(IProject project);
		void RegisterActiveControlChangedHandler(Action<ISelectedObjectProvider> activeControlChangedHandler);
	}

	public interface IToolWindowManager
	{
		TToolWindowContentViewModel GetToolWindowViewModel<TToolWindowContentViewModel>();
		/// <summary>
		/// Takes the tool window's id, such as FindResults.ToolWindowId.
		/// </summary>
		void ActivateToolWindow(string id);
		void HideAllToolWindows();
		void ActivateConsoleDock();
		void InitConsoleDock(IRuntimeControlContext runtimeControlContext, IRuntimeController localRunnerRuntimeController);
		void ActivatePropertiesDock();
		void SelectPropertiesDock();
		void SendKeyToPropertiesControl(char keyChar);
		void RefreshPropertiesControl();
		void ActivateDebuggerDock();
		IMicroflowObject GetMicroflowObjectFromBreakpointID(Guid containerID);
	}
}
