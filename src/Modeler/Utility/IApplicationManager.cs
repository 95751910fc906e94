using System;

namespace Zenranix.Modeler.Utility
{
	public interface IApplicationManager
	{
		event Action Started;
		event Action Closed;
		void RaiseStarted();
		void RaiseClosed();
		void Show();
		void Close();
	}
}
