// Stand-in for the online portal (Marketplace, Team Server, sign-in, collaboration, analytics, cloud deployment, native app builds): a small HTTP server on 127.0.0.1 serving the data files in data/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenranix.Stubs.Portal
{
    public class PortalServer : IDisposable
    {
        static readonly string[] ApiRoots = { "signin", "teamserver", "collaboration", "analytics", "cloud", "cloudfoundry", "nativebuilder" };
        static readonly string[] MarketplaceApis = { "categories", "apps", "publishers", "templatecategories", "templates", "packages" };
        static readonly string DeploymentDir = Path.Combine(Path.GetTempPath(), "zenranix-portal-deployments");

        readonly string dataDir;
        readonly int port;
        readonly HttpListener listener = new HttpListener();
        readonly JObject market, templates, teamServer;
        readonly byte[] secret;
        readonly JArray events = new JArray(), infoRequests = new JArray();

        public PortalServer(string dataDir, int port)
        {
            this.dataDir = dataDir;
            this.port = port;
            market = Load("marketplace.json");
            templates = Load("templates.json");
            teamServer = Load("teamserver.json");
            secret = Encoding.UTF8.GetBytes((string)Load("portal.json")["tokenSecret"]);
        }

        static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8123;
            var server = new PortalServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), port);
            server.Start();
            Console.WriteLine($"Portal listening on http://127.0.0.1:{port}/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "Portal" }.Start();
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { continue; }
                Reply reply;
                try { reply = Handle(context.Request); }
                catch (PortalException e) { reply = Error(e.Status, e.Message); }
                catch (Exception e) { reply = Error(500, e.Message); }
                try { Send(context.Response, reply); }
                catch (Exception) { }
            }
        }

        sealed class Reply { public int Status; public string Type; public byte[] Body; }

        sealed class PortalException : Exception
        {
            public readonly int Status;
            public PortalException(int status, string message) : base(message) { Status = status; }
        }

        static Reply Raw(int status, string type, byte[] body) => new Reply { Status = status, Type = type, Body = body };
        static Reply Json(JToken json, int status = 200) => Raw(status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(json.ToString(Formatting.None)));
        static Reply Error(int status, string message) => Json(new JObject { ["error"] = message }, status);
        static Reply Html(string body, int status = 200) => Raw(status, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(body));
        static PortalException Fail(int status, string message) => new PortalException(status, message);

        static void Send(HttpListenerResponse response, Reply reply)
        {
            response.StatusCode = reply.Status;
            response.ContentLength64 = reply.Body?.Length ?? 0;
            if (reply.Body != null)
            {
                response.ContentType = reply.Type;
                response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            }
            response.Close();
        }

        Reply Handle(HttpListenerRequest request)
        {
            var s = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            var method = request.HttpMethod;
            var root = s.Length > 0 ? s[0] : "";
            var q = request.QueryString;
            if (!ApiRoots.Contains(root) && !(root == "marketplace" && s.Length > 1 && MarketplaceApis.Contains(s[1])))
            {
                if (method != "GET") throw Fail(404, "Unknown route.");
                if (root == "apps" && s.Length == 2 && s[1] == Path.GetFileName(s[1]) && File.Exists(Path.Combine(DeploymentDir, s[1] + ".mda")))
                    return Html($"<h1>{WebUtility.HtmlEncode(s[1])}</h1><p>Deployed on the Zenranix portal stand-in.</p>");
                return Html($"<h1>Zenranix portal stand-in</h1><p>{WebUtility.HtmlEncode(request.RawUrl)}</p>");
            }

            string[] a = null;
            bool R(string m, string pattern)
            {
                var p = pattern.Split('/');
                if (m != method || p.Length != s.Length) return false;
                for (var i = 0; i < p.Length; i++)
                    if (p[i] != "*" && p[i] != s[i]) return false;
                a = s.Where((_, i) => p[i] == "*").ToArray();
                return true;
            }

            if (R("POST", "signin")) return SignIn(Body(request));
            if (R("GET", "signin/user")) return Json(new JObject { ["userName"] = RequireUser(request) });
            if (R("GET", "marketplace/categories")) return Json(market["categories"]);
            if (R("GET", "marketplace/apps")) return AppList(q, q["publisher"]);
            if (R("GET", "marketplace/apps/*"))
            {
                var app = RequireApp(a[0]);
                var detail = Overview(app);
                detail["versions"] = new JArray(app["versions"].Select(WithoutPackage));
                return Json(detail);
            }
            if (R("GET", "marketplace/apps/*/versions")) return Json(new JArray(RequireApp(a[0])["versions"].Select(WithoutPackage)));
            if (R("GET", "marketplace/apps/*/reviews")) return Json(new JArray(ReviewsOf(RequireApp(a[0]))));
            if (R("GET", "marketplace/apps/*/reviews/*"))
                return Json(ReviewsOf(RequireApp(a[0])).FirstOrDefault(r => Same(r["userName"], a[1])) ?? throw Fail(404, "Review not found."));
            if (R("POST", "marketplace/apps/*/reviews")) return PostReview(RequireUser(request), RequireApp(a[0]), Body(request));
            if (R("POST", "marketplace/apps/*/requestinfo"))
            {
                var user = RequireUser(request);
                var app = RequireApp(a[0]);
                var body = Body(request);
                string subject = (string)body["subject"], message = (string)body["message"];
                if (string.IsNullOrWhiteSpace(subject) || string.IsNullOrWhiteSpace(message)) throw Fail(400, "Subject and message are required.");
                infoRequests.Add(new JObject { ["appId"] = app["appId"], ["userName"] = user, ["subject"] = subject, ["message"] = message });
                return Json(new JObject { ["status"] = "sent" });
            }
            if (R("GET", "marketplace/publishers/*")) return Json(Publisher(a[0]) ?? throw Fail(404, "Publisher not found."));
            if (R("GET", "marketplace/publishers/*/apps"))
                return Publisher(a[0]) == null ? throw Fail(404, "Publisher not found.") : AppList(q, a[0]);
            if (R("GET", "marketplace/templatecategories")) return Json(templates["categories"]);
            if (R("GET", "marketplace/templates"))
                return Json(new JArray(templates["templates"].Where(t => q["category"] == null || Same(t["category"], q["category"]))
                    .OrderBy(t => (int)t["sortIndex"]).Select(WithoutPackage)));
            if (R("GET", "marketplace/packages/*")) return Package(a[0]);
            if (R("GET", "teamserver/apps"))
            {
                RequireUser(request);
                return Json(new JArray(teamServer["apps"].Select(x => new JObject
                    { ["id"] = x["id"], ["name"] = x["name"], ["collaborationEnabled"] = x["collaborationEnabled"], ["base64Image"] = x["base64Image"] })));
            }
            if (R("GET", "teamserver/apps/*/package"))
            {
                RequireUser(request);
                return Zip((string)(TeamServerApp(a[0]) ?? throw Fail(404, "App not found."))["package"]);
            }
            if (R("GET", "collaboration/status"))
            {
                var branch = TeamServerApp(q["project"])?["branches"]?.FirstOrDefault(b => (string)b["name"] == (q["branch"] ?? "main"));
                return Json(new JObject { ["supported"] = branch != null && (bool)branch["collaboration"] });
            }
            if (R("POST", "analytics/events"))
            {
                events.Add(Body(request));
                return Raw(204, null, null);
            }
            if (R("GET", "analytics/events")) return Json(events);
            if (R("POST", "cloud/deploy") || R("POST", "cloudfoundry/deploy")) return Deploy(request, "apps");
            if (R("POST", "nativebuilder/build")) return Deploy(request, "builds");
            throw Fail(404, "Unknown route.");
        }

        JObject Load(string file)
        {
            using (var reader = new JsonTextReader(File.OpenText(Path.Combine(dataDir, file))) { DateParseHandling = DateParseHandling.None })
                return JObject.Load(reader);
        }

        static JObject Body(HttpListenerRequest request)
        {
            try
            {
                using (var reader = new JsonTextReader(new StreamReader(request.InputStream, Encoding.UTF8)) { DateParseHandling = DateParseHandling.None })
                    return JObject.Load(reader);
            }
            catch (JsonReaderException) { throw Fail(400, "A JSON object body is required."); }
        }

        static bool Same(JToken token, string value) => value != null && string.Equals((string)token, value, StringComparison.OrdinalIgnoreCase);

        static JToken WithoutPackage(JToken item)
        {
            var copy = (JObject)item.DeepClone();
            copy.Remove("package");
            return copy;
        }

        Reply SignIn(JObject body)
        {
            string user = ((string)body["userName"])?.Trim(), password = ((string)body["password"])?.Trim();
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password)) throw Fail(401, "User name and password are required.");
            var name = Convert.ToBase64String(Encoding.UTF8.GetBytes(user)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            return Json(new JObject { ["userName"] = user, ["token"] = name + "." + Sign(user) });
        }

        string Sign(string user)
        {
            using (var hmac = new HMACSHA256(secret))
                return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(user)).Select(b => b.ToString("x2")));
        }

        string RequireUser(HttpListenerRequest request)
        {
            var auth = request.Headers["Authorization"] ?? "";
            var parts = auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? auth.Substring(7).Trim().Split('.') : new string[0];
            if (parts.Length == 2)
            {
                try
                {
                    var b64 = parts[0].Replace('-', '+').Replace('_', '/');
                    var user = Encoding.UTF8.GetString(Convert.FromBase64String(b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=')));
                    if (Sign(user) == parts[1]) return user;
                }
                catch (FormatException) { }
            }
            throw Fail(401, "Sign in required.");
        }

        IEnumerable<JObject> Apps => market["apps"].Children<JObject>();
        JArray Reviews => (JArray)market["reviews"];
        JObject RequireApp(string id) => Apps.FirstOrDefault(x => Same(x["appId"], id)) ?? throw Fail(404, "App not found.");
        JToken Publisher(string number) => market["publishers"].FirstOrDefault(p => Same(p["number"], number));
        IEnumerable<JToken> ReviewsOf(JObject app) => Reviews.Where(r => Same(r["appId"], (string)app["appId"]));
        JToken TeamServerApp(string id) => teamServer["apps"].FirstOrDefault(x => Same(x["id"], id));

        JObject Overview(JObject app)
        {
            var overview = (JObject)app.DeepClone();
            overview.Remove("versions");
            var publisher = Publisher((string)app["publisherNumber"]);
            var latest = app["versions"].LastOrDefault();
            overview["publisherName"] = publisher?["name"];
            overview["publisherType"] = publisher?["type"];
            overview["numberOfReviews"] = ReviewsOf(app).Count();
            overview["versionNumber"] = latest?["versionNumber"];
            overview["frameworkVersion"] = latest?["frameworkVersion"];
            overview["packageId"] = latest?["versionId"];
            return overview;
        }

        Reply AppList(NameValueCollection q, string publisher)
        {
            string privacy = q["privacy"] ?? "all", category = q["category"], subcategory = q["subcategory"], tag = q["tag"], search = q["search"], sort = q["sort"];
            var ofCategory = market["categories"].Where(c => Same(c["id"], category)).SelectMany(c => c["subcategories"]).Select(c => (string)c["id"]).ToList();
            if (privacy != "all" && privacy != "public" && privacy != "private") throw Fail(400, "privacy must be public, private or all.");
            if (sort != null && sort != "new" && sort != "top") throw Fail(400, "sort must be new or top.");
            var apps = Apps.Where(x => privacy == "all" || (bool)x["isPrivate"] == (privacy == "private"))
                .Where(x => category == null || x["subcategories"].Any(t => ofCategory.Any(c => Same(t, c))))
                .Where(x => subcategory == null || x["subcategories"].Any(t => Same(t, subcategory)))
                .Where(x => tag == null || x["tags"].Any(t => Same(t, tag)))
                .Where(x => publisher == null || Same(x["publisherNumber"], publisher))
                .Where(x => search == null || $"{x["name"]}\n{x["description"]}".IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0);
            if (sort == "new") apps = apps.OrderByDescending(x => (string)x["createdDate"], StringComparer.Ordinal);
            if (sort == "top") apps = apps.Where(x => (string)x["pricing"] == "Free").OrderByDescending(x => (long)x["numberOfDownloads"]);
            var list = apps.ToList();
            return Json(new JObject { ["total"] = list.Count, ["items"] = new JArray(list.Skip(Number(q["offset"], 0)).Take(Number(q["limit"], 20)).Select(Overview)) });
        }

        static int Number(string value, int fallback) =>
            value == null ? fallback : int.TryParse(value, out var n) && n >= 0 ? n : throw Fail(400, "offset and limit must be non-negative integers.");

        Reply PostReview(string user, JObject app, JObject body)
        {
            var rating = body["rating"]?.Type == JTokenType.Integer ? (int)body["rating"] : 0;
            if (rating < 1 || rating > 5) throw Fail(400, "Rating must be between 1 and 5.");
            foreach (var old in ReviewsOf(app).Where(r => Same(r["userName"], user)).ToList()) old.Remove();
            var review = new JObject
            {
                ["appId"] = app["appId"], ["userName"] = user, ["rating"] = rating,
                ["text"] = (string)body["text"] ?? "", ["date"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'"),
            };
            Reviews.Add(review);
            return Json(review);
        }

        Reply Package(string versionId)
        {
            foreach (var app in Apps)
                foreach (var version in app["versions"].Where(v => Same(v["versionId"], versionId)))
                    return (string)app["pricing"] == "Paid" ? Error(402, "This app has not been paid for.") : Zip((string)version["package"]);
            var template = templates["templates"].FirstOrDefault(t => Same(t["uuid"], versionId)) ?? throw Fail(404, "Package not found.");
            return Zip((string)template["package"]);
        }

        Reply Zip(string package)
        {
            var dir = package == null ? null : Path.Combine(dataDir, "packages", package);
            if (dir == null || !Directory.Exists(dir)) throw Fail(404, "Package not found.");
            using (var stream = new MemoryStream())
            {
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                    foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                        zip.CreateEntryFromFile(file, file.Substring(dir.Length + 1).Replace('\\', '/'));
                return Raw(200, "application/octet-stream", stream.ToArray());
            }
        }

        Reply Deploy(HttpListenerRequest request, string kind)
        {
            var app = request.QueryString["app"];
            if (string.IsNullOrWhiteSpace(app) || app != Path.GetFileName(app) || app.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw Fail(400, "A valid app name is required.");
            var bytes = new MemoryStream();
            request.InputStream.CopyTo(bytes);
            if (bytes.Length == 0) throw Fail(400, "The package is empty.");
            Directory.CreateDirectory(DeploymentDir);
            File.WriteAllBytes(Path.Combine(DeploymentDir, app + ".mda"), bytes.ToArray());
            return Json(new JObject { ["url"] = $"http://127.0.0.1:{port}/{kind}/{Uri.EscapeDataString(app)}/" });
        }
    }
}
