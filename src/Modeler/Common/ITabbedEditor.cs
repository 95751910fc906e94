using System;
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.EditActions;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// An editor tab of a document.
	/// </summary>
	public interface ITabbedEditor : IDockableWindowViewModel, IEditActionHandler
	{
		IDocument Document { get; }
		bool IsModified { get; }
		/// <summary>False while the editor is in the middle of an operation, such as drawing.</summary>
		bool IsInNeutralMode { get; }
		IEnumerable<object> Selection { get; }
		event Action TabsUpdateRequested;
		void Focus();
		/// <summary>Called when the editor's tab has opened.</summary>
		void Shown();
		/// <summary>Called when the editor's tab has closed.</summary>
		void OnTabClosed();
		void Save();
	}
}
