// Stand-in for the app runtime: a small program that the IDE's runtime launcher starts; it answers the admin calls on 127.0.0.1 and serves the deployed app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenranix.Stubs.Runtime
{
    public class RuntimeServer
    {
        static readonly string[] Levels = { "Trace", "Debug", "Info", "Warning", "Error", "Critical" };
        static readonly string[] Options = { "--admin-port", "--port", "--deployment-dir", "--log" };
        const int Debug = 1, Info = 2, Critical = 5;

        readonly object sync = new object();
        readonly int adminPort, appPort;
        readonly string deploymentDir, expectedAuth;
        readonly StreamWriter log;
        readonly HttpListener admin = new HttpListener(), app = new HttpListener();
        readonly ManualResetEvent stopped = new ManualResetEvent(false);
        readonly List<JObject> messages = new List<JObject>();
        readonly HashSet<string> breakpoints = new HashSet<string>();
        readonly List<JObject> paused = new List<JObject>();
        int logLevel = Info, nextPauseId = 1;
        bool running, debuggerConnected;
        string appName;
        List<string> pages = new List<string>();

        RuntimeServer(int adminPort, int appPort, string deploymentDir, string logFile, string password)
        {
            this.adminPort = adminPort;
            this.appPort = appPort;
            this.deploymentDir = deploymentDir;
            expectedAuth = Convert.ToBase64String(Encoding.UTF8.GetBytes(password));
            log = new StreamWriter(new FileStream(logFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite), new UTF8Encoding(false)) { AutoFlush = true };
        }

        static int Main(string[] args)
        {
            var o = new Dictionary<string, string>();
            for (var i = 0; i < args.Length; i += 2)
            {
                if (i + 1 >= args.Length || !Options.Contains(args[i])) return Usage();
                o[args[i]] = args[i + 1];
            }
            if (o.Count != Options.Length || !int.TryParse(o["--admin-port"], out var adminPort) || !int.TryParse(o["--port"], out var port)) return Usage();
            var password = Environment.GetEnvironmentVariable("M2EE_ADMIN_PASS");
            if (string.IsNullOrEmpty(password))
            {
                Console.Error.WriteLine("Environment variable M2EE_ADMIN_PASS is not set.");
                return 1;
            }
            return new RuntimeServer(adminPort, port, o["--deployment-dir"], o["--log"], password).Run();
        }

        static int Usage()
        {
            Console.Error.WriteLine("Usage: Zenranix.Stubs.Runtime --admin-port N --port N --deployment-dir DIR --log FILE");
            return 1;
        }

        int Run()
        {
            Log(Info, "Core", $"Runtime stand-in started, admin port {adminPort}");
            try
            {
                admin.Prefixes.Add($"http://127.0.0.1:{adminPort}/");
                admin.Start();
            }
            catch (Exception e)
            {
                Log(Critical, "Core", $"Cannot listen on admin port {adminPort}: {e.Message}");
                return 1;
            }
            new Thread(() => Serve(admin, HandleAdmin)) { IsBackground = true, Name = "Admin" }.Start();
            stopped.WaitOne();
            lock (sync)
            {
                if (app.IsListening) app.Stop();
                admin.Stop();
                log.Dispose();
            }
            return 0;
        }

        sealed class Reply
        {
            public int Status;
            public string Type, Body;
            public bool Stop;
        }

        sealed class AdminException : Exception
        {
            public readonly int Code;
            public AdminException(int code, string message) : base(message) { Code = code; }
        }

        static Reply Json(int status, JObject json) => new Reply { Status = status, Type = "application/json; charset=utf-8", Body = json.ToString(Formatting.None) };
        static Reply Text(int status, string type, string body) => new Reply { Status = status, Type = type + "; charset=utf-8", Body = body };
        static JObject Fail(int code, string message) => new JObject { ["result"] = code, ["message"] = message };

        void Serve(HttpListener listener, Func<HttpListenerRequest, Reply> handle)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { continue; }
                Reply reply;
                try { reply = handle(context.Request); }
                catch (Exception e) { reply = Text(500, "text/plain", e.Message); }
                try
                {
                    var body = Encoding.UTF8.GetBytes(reply.Body);
                    context.Response.StatusCode = reply.Status;
                    context.Response.ContentType = reply.Type;
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (Exception) { }
                if (reply.Stop) stopped.Set();
            }
        }

        void Log(int level, string node, string message)
        {
            var now = DateTime.Now;
            lock (sync)
            {
                log.WriteLine($"{now:yyyy-MM-dd HH:mm:ss.fff} {Levels[level].ToUpperInvariant()} {node}: {message}");
                if (level >= logLevel)
                    messages.Add(new JObject
                    {
                        ["index"] = messages.Count, ["level"] = Levels[level], ["node"] = node,
                        ["message"] = message, ["timestamp"] = now.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"),
                    });
            }
        }

        Reply HandleAdmin(HttpListenerRequest request)
        {
            if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/") return Json(404, Fail(-1, "Not found"));
            if (request.Headers["X-M2EE-Authentication"] != expectedAuth) return Json(401, Fail(-1, "Unauthorized"));
            try
            {
                JObject body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = JObject.Parse(reader.ReadToEnd());
                var action = (string)body["action"];
                lock (sync)
                {
                    var feedback = Do(action, body["params"] as JObject ?? new JObject());
                    return new Reply { Status = 200, Type = "application/json; charset=utf-8", Body = new JObject { ["result"] = 0, ["feedback"] = feedback }.ToString(Formatting.None), Stop = action == "shutdown" };
                }
            }
            catch (AdminException e) { return Json(200, Fail(e.Code, e.Message)); }
            catch (Exception e) { return Json(200, Fail(1, e.Message)); }
        }

        JObject Do(string action, JObject p)
        {
            if (action != "get_log_messages") Log(Debug, "Core", $"Admin action {action}");
            switch (action)
            {
                case "ping":
                    return new JObject();
                case "start":
                    return Start();
                case "runtime_status":
                    return new JObject { ["status"] = running ? "running" : "created" };
                case "get_log_messages":
                    var since = (int?)p["since"] ?? 0;
                    return new JObject
                    {
                        ["messages"] = new JArray(messages.Where(m => (int)m["index"] >= since && Array.IndexOf(Levels, (string)m["level"]) >= logLevel).Select(m => new JObject(m))),
                        ["next"] = messages.Count,
                    };
                case "set_log_level":
                    var level = Array.FindIndex(Levels, l => string.Equals(l, (string)p["level"], StringComparison.OrdinalIgnoreCase));
                    if (level < 0) throw new AdminException(1, $"Unknown log level {p["level"]}");
                    logLevel = level;
                    Log(Info, "Core", $"Log level set to {Levels[level]}");
                    return new JObject();
                case "debugger_connect":
                    debuggerConnected = true;
                    Log(Info, "Debugger", "Debugger connected");
                    return new JObject();
                case "debugger_disconnect":
                    debuggerConnected = false;
                    paused.Clear();
                    Log(Info, "Debugger", "Debugger disconnected");
                    return new JObject();
                case "debugger_status":
                    return new JObject { ["connected"] = debuggerConnected, ["paused"] = new JArray(paused.Select(x => new JObject(x))) };
                case "set_breakpoints":
                    breakpoints.Clear();
                    foreach (var name in p["microflows"] ?? new JArray()) breakpoints.Add((string)name);
                    Log(Info, "Debugger", $"Breakpoints set on {breakpoints.Count} microflow(s)");
                    return new JObject();
                case "debugger_command":
                    return DebuggerCommand((string)p["id"], (string)p["command"]);
                case "shutdown":
                    Log(Info, "Core", "Runtime stand-in stopped");
                    return new JObject();
                default:
                    throw new AdminException(1, $"Unknown action {action}");
            }
        }

        JObject Start()
        {
            if (running) throw new AdminException(3, "Already running");
            var modelDir = Path.Combine(deploymentDir, "model");
            var files = Directory.Exists(modelDir)
                ? Directory.GetFiles(modelDir, "*.mpr").Where(f => string.Equals(Path.GetExtension(f), ".mpr", StringComparison.OrdinalIgnoreCase)).ToArray()
                : new string[0];
            if (files.Length == 0) throw new AdminException(2, $"No deployed app in {deploymentDir}");
            if (files.Length > 1) throw new AdminException(2, $"More than one .mpr file in {modelDir}");
            var model = JObject.Parse(File.ReadAllText(files[0]));
            appName = (string)model["Name"] ?? Path.GetFileNameWithoutExtension(files[0]);
            pages = (model["Modules"] ?? new JArray())
                .SelectMany(m => (m["Documents"] ?? new JArray()).Where(d => (string)d["$type"] == "Page").Select(d => $"{(string)m["Name"]}.{(string)d["Name"]}"))
                .ToList();
            if (app.Prefixes.Count == 0) app.Prefixes.Add($"http://127.0.0.1:{appPort}/");
            app.Start();
            new Thread(() => Serve(app, HandleApp)) { IsBackground = true, Name = "App" }.Start();
            running = true;
            Log(Info, "Core", $"Started app {appName}");
            foreach (var page in pages) Log(Info, "Core", $"Page {page} available");
            return new JObject { ["status"] = "running" };
        }

        JObject DebuggerCommand(string id, string command)
        {
            var entry = paused.FirstOrDefault(x => (string)x["id"] == id) ?? throw new AdminException(4, $"No paused microflow with id {id}");
            var microflow = (string)entry["microflow"];
            switch (command)
            {
                case "Continue":
                    paused.Remove(entry);
                    Log(Info, "Debugger", $"Microflow {microflow} continued");
                    break;
                case "StepInto":
                case "StepOver":
                case "StepOut":
                    // Stepping here only raises the step counter on the paused entry, and
                    // "Continue" only drops the entry; no part of the microflow runs. In an actual
                    // runtime, a step executes the suspended microflow's next action, and
                    // continuing runs the rest of it.
                    entry["step"] = (int)entry["step"] + 1;
                    Log(Info, "Debugger", $"Microflow {microflow} step {entry["step"]}");
                    break;
                default:
                    throw new AdminException(1, $"Unknown debugger command {command}");
            }
            return new JObject();
        }

        Reply HandleApp(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath;
            if (request.HttpMethod != "GET") return Text(404, "text/plain", "Not found");
            lock (sync)
            {
                if (path == "/" || path == "/index.html")
                {
                    var profile = request.QueryString["profile"];
                    if (string.IsNullOrEmpty(profile)) profile = "Responsive";
                    Log(Info, "Web", $"Request / (profile {profile})");
                    var html = new StringBuilder($"<h1>{WebUtility.HtmlEncode(appName)}</h1><p>Profile: {WebUtility.HtmlEncode(profile)}</p><ul>");
                    foreach (var page in pages) html.Append($"<li>{WebUtility.HtmlEncode(page)}</li>");
                    return Text(200, "text/html", html.Append("</ul>").ToString());
                }
                if (path.StartsWith("/microflow/") && path.Length > "/microflow/".Length)
                {
                    var name = Uri.UnescapeDataString(path.Substring("/microflow/".Length));
                    Log(Info, "Microflows", $"Microflow {name} called");
                    // In this stub, a call that reaches a breakpoint is only recorded in the
                    // paused list, and its request is answered at once. In an actual app runtime,
                    // the microflow's execution stops at the breakpoint, and the request waits
                    // until the debugger lets it continue.
                    if (debuggerConnected && breakpoints.Contains(name))
                    {
                        paused.Add(new JObject { ["id"] = (nextPauseId++).ToString(), ["microflow"] = name, ["step"] = 0 });
                        Log(Info, "Debugger", $"Microflow {name} paused at a breakpoint");
                        return Text(200, "text/plain", $"Microflow {name} paused at a breakpoint.");
                    }
                    return Text(200, "text/plain", $"Microflow {name} executed.");
                }
            }
            return Text(404, "text/plain", "Not found");
        }
    }
}
