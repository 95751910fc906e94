using System;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.MainWindow;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// An editor tab of a document.
	/// </summary>
	public interface ITabbedEditor : IDockableWindowViewModel
	{
		IDocument Document { get; }
		bool IsModified { get; }
		event Action SelectedObjectChanged;
		event Action TabsUpdateRequested;
		void Focus();
	}
}
