// Stand-in for the ConsoleLog program that the Dev menu starts beside a running runtime: it prints the runtime's log until the runtime stops.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenranix.Stubs.ConsoleLog
{
    /// <summary>
    /// Reads the MXCONSOLE_* environment, waits for the runtime's admin API to answer, then prints its log messages;
    /// a line "start" or "shutdown" on the input is passed on as that admin action.
    /// </summary>
    public static class ConsoleLogProgram
    {
        /// <summary>The admin password that the Dev menu gives the runtime it launches.</summary>
        const string Password = "1";

        static int Main()
        {
            var url = Environment.GetEnvironmentVariable("MXCONSOLE_SERVER_URL");
            if (string.IsNullOrEmpty(url))
            {
                Console.Error.WriteLine("Environment variable MXCONSOLE_SERVER_URL is not set.");
                return 1;
            }
            foreach (var name in new[] { "SERVER_URL", "RUNTIME_PATH", "BASE_PATH", "RUNTIME_PORT", "RUNTIME_LISTEN_ADDRESSES" })
                Console.WriteLine($"MXCONSOLE_{name}={Environment.GetEnvironmentVariable("MXCONSOLE_" + name)}");

            var deadline = DateTime.Now.AddSeconds(30);
            while (!Ping(url))
            {
                if (DateTime.Now > deadline)
                {
                    Console.Error.WriteLine($"The runtime at {url} does not answer.");
                    return 1;
                }
                Thread.Sleep(200);
            }
            Console.WriteLine("Connected to the runtime. Type \"start\" to start the app, \"shutdown\" to stop the runtime.");
            new Thread(() => ReadCommands(url)) { IsBackground = true }.Start();

            var next = 0;
            while (true)
            {
                JToken feedback;
                try
                {
                    feedback = Request(url, "get_log_messages", new { since = next });
                }
                catch (Exception e) when (e is WebException || e is IOException)
                {
                    Console.WriteLine("The runtime stopped.");
                    return 0;
                }
                foreach (var message in feedback["messages"])
                    Console.WriteLine($"{message["timestamp"]} {message["level"]} {message["node"]}: {message["message"]}");
                next = (int)feedback["next"];
                Thread.Sleep(300);
            }
        }

        static void ReadCommands(string url)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var action = line.Trim();
                if (action.Length == 0) continue;
                try
                {
                    Console.WriteLine($"{action}: {Request(url, action, null)?.ToString(Formatting.None)}");
                }
                catch (Exception e) when (e is WebException || e is IOException || e is InvalidOperationException)
                {
                    Console.Error.WriteLine($"{action}: {e.Message}");
                }
            }
        }

        static bool Ping(string url)
        {
            try
            {
                Request(url, "ping", null);
                return true;
            }
            catch (Exception e) when (e is WebException || e is IOException || e is InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>Posts the admin action; returns its feedback, or throws when the runtime does not answer or refuses it.</summary>
        static JToken Request(string url, string action, object parameters)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.Timeout = 5000;
            request.KeepAlive = false;
            request.ContentType = "application/json";
            request.Headers["X-M2EE-Authentication"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(Password));
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { action, @params = parameters ?? new object() }));
            using (var stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                var answer = JObject.Parse(reader.ReadToEnd());
                if ((int)answer["result"] != 0) throw new InvalidOperationException((string)answer["message"]);
                return answer["feedback"];
            }
        }
    }
}
