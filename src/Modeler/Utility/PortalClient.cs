using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenranix.Modeler.Utility
{
	/// <summary>
	/// JSON over HTTP to the online services, signed in with the user's access token where one is given.
	/// Failures throw <see cref="WebException"/>.
	/// </summary>
	static class PortalClient
	{
		public static JToken Get(string url, string token = null)
		{
			using (var client = Create(token))
				return JToken.Parse(client.DownloadString(url));
		}

		public static JToken Post(string url, object body, string token = null)
		{
			using (var client = Create(token))
			{
				client.Headers[HttpRequestHeader.ContentType] = "application/json";
				var answer = client.UploadString(url, JsonConvert.SerializeObject(body));
				return answer.Length == 0 ? null : JToken.Parse(answer);
			}
		}

		public static byte[] Download(string url, string token = null)
		{
			using (var client = Create(token))
				return client.DownloadData(url);
		}

		static WebClient Create(string token)
		{
			var client = new WebClient { Encoding = Encoding.UTF8 };
			if (token != null) client.Headers[HttpRequestHeader.Authorization] = "Bearer " + token;
			return client;
		}
	}
}
