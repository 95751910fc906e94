using System;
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
		event Action TabsUpdateRequested;
		void Focus();
	}
}
