using Eto.Forms;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using System;
using System.Net;

namespace Zenranix.Modeler.MainWindow.Managers
{
	[Service]
	internal class ApplicationManager : IApplicationManager
	{
		bool isStarted;

		public event Action Started;
		public event Action Closed;

		public ApplicationManager()
		{
			ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
		}

		public void RaiseStarted()
		{
			if (isStarted)
			{
				return;
			}
			isStarted = true;
			Started?.Invoke();
		}

		public void RaiseClosed()
		{
			Closed?.Invoke();
		}

		public void Show()
		{
			Application.Instance.MainForm.Show();
		}

		public void Close()
		{
			Application.Instance.Quit();
		}
	}
}
