/*
 * Holds one review: the user's name, its rating and its text.
 */
namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
	public class MxReview
	{
		public string UserName { get; set; }
		public int Rating { get; set; }
		public string Text { get; set; }
	}
}
