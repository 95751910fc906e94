/*
 * A client for the runtime's admin port. Request posts one JSON action with the password in a
 * header, parses the JSON answer and returns its feedback. A 401 answer or a nonzero result
 * becomes an M2EEException. Ping turns either failure into false.
 */
using System;
using System.Net;
using System.Security;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zenranix.Common;

namespace Zenranix.Modeler.M2EEConnector
{
	public enum LogLevel
	{
		Trace,
		Debug,
		Info,
		Warning,
		Error,
		Critical
	}

	/// <summary>
	/// The runtime's admin interface: a JSON action posted to its admin port, signed with the admin password.
	/// </summary>
	public class M2EEClient
	{
		readonly string url;
		readonly SecureString password;

		public M2EEClient(string url, SecureString password)
		{
			this.url = url;
			this.password = password;
		}

		/// <summary>
		/// The timeout is in milliseconds, because it goes straight to HttpWebRequest.Timeout.
		/// </summary>
		public bool Ping(int timeout)
		{
			try
			{
				Request("ping", null, timeout);
				return true;
			}
			catch (Exception e) when (e is WebException || e is M2EEException)
			{
				return false;
			}
		}

		/// <summary>The feedback of the action; throws <see cref="M2EEException"/> when the runtime refuses it.</summary>
		public JToken Request(string action, object parameters = null, int timeout = 10000)
		{
			var request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = "POST";
			request.Timeout = timeout;
			request.KeepAlive = false;
			request.ContentType = "application/json";
			// The header is the Base64 text of the password's UTF-8 bytes, not a hash of it.
			request.Headers["X-M2EE-Authentication"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(password.ToPlainString()));
			// For example, Request("ping") sends {"action":"ping","params":{}}, because null
			// parameters become an empty object.
			var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { action, @params = parameters ?? new object() }));
			using (var stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
			JObject answer;
			try
			{
				using (var response = request.GetResponse())
				using (var reader = new System.IO.StreamReader(response.GetResponseStream()))
					answer = JObject.Parse(reader.ReadToEnd());
			}
			catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
			{
				throw new M2EEException("The runtime refused the admin password.");
			}
			// A result other than 0 throws with the runtime's message; an answer that has no
			// "result" field makes the cast throw instead.
			if ((int)answer["result"] != 0) throw new M2EEException((string)answer["message"]);
			return answer["feedback"];
		}
	}

	public class M2EEException : Exception
	{
		public M2EEException(string message) : base(message) { }
	}
}
