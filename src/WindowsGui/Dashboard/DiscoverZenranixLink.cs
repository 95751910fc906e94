using System.Windows;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	/// <summary>
	/// A web page that My Apps links to, with its icon from Views/Icons.xaml.
	/// </summary>
	class DiscoverZenranixLink
	{
		public DiscoverZenranixLink(DataTemplate icon, string text, string url)
		{
			Icon = icon;
			Text = text;
			Url = url;
		}

		public DataTemplate Icon { get; }
		public string Text { get; }
		public string Url { get; }
	}
}
