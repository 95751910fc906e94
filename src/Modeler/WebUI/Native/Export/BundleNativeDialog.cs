using System;
using System.IO;
using Eto.Forms;
using Zenranix.Modeler.WebUI.Deployment.Native;

namespace Zenranix.Modeler.WebUI.Native.Export
{
	/// <summary>
	/// A dev dialog that exports the open app's native app and bundles it with the native packager, then says where the bundle is.
	/// </summary>
	public class BundleNativeDialog : Dialog
	{
		public BundleNativeDialog(INativePackager packager, Func<string> export)
		{
			Title = "Bundle Native App";
			Padding = 12;
			var result = new Label { Width = 420, Wrap = WrapMode.Word };
			var bundle = new Button { Text = "Bundle" };
			bundle.Click += (s, e) =>
			{
				try
				{
					result.Text = "The bundle is " + packager.Bundle(export()) + ".";
				}
				catch (Exception ex) when (ex is InvalidOperationException || ex is IOException)
				{
					result.Text = ex.Message;
				}
			};
			var close = new Button { Text = "Close" };
			close.Click += (s, e) => Close();
			Content = new StackLayout
			{
				Spacing = 8,
				Items = { "Exports the app's native app and bundles it with the native packager.", result, new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { bundle, close } } }
			};
			DefaultButton = bundle;
			AbortButton = close;
		}
	}
}
