// Stand-in for the tour operator's REST server: answers catalog, update and messages requests and serves
// images, reading its data folder (format in README.md) on each request.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GARDEVIK.Server
{
    /// <summary>
    /// HTTP server on 127.0.0.1 that does the operator server's work from a data folder.
    /// </summary>
    public sealed class OperatorServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string dataFolder;
        private readonly string basePath;

        /// <summary>
        /// Base address the server listens on, with a trailing slash, e.g. "http://127.0.0.1:5080/".
        /// </summary>
        public string Address { get; }

        private OperatorServer(int port, string basePath, string dataFolder)
        {
            this.basePath = basePath;
            this.dataFolder = dataFolder;
            Address = "http://127.0.0.1:" + port + basePath;
        }

        /// <summary>
        /// Starts serving <paramref name="dataFolder"/> on <paramref name="address"/> (host 127.0.0.1; port 0 picks a free port).
        /// </summary>
        public static OperatorServer Start(string address, string dataFolder)
        {
            var uri = new Uri(address.EndsWith("/") ? address : address + "/");
            if (uri.Host != "127.0.0.1")
            {
                throw new ArgumentException("The server binds 127.0.0.1 only.", nameof(address));
            }
            int port = uri.Port;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var server = new OperatorServer(port, uri.AbsolutePath, Path.GetFullPath(dataFolder));
            server.listener.Prefixes.Add(server.Address);
            server.listener.Start();
            Task.Run(server.Serve);
            return server;
        }

        /// <summary>
        /// Stops the server.
        /// </summary>
        public void Dispose()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            string path = context.Request.Url.AbsolutePath;
            path = path.StartsWith(basePath) ? Uri.UnescapeDataString(path.Substring(basePath.Length)) : null;
            try
            {
                JObject answer = context.Request.HttpMethod != "GET" ? null : path switch
                {
                    "catalog" => Catalog(query["tid"]),
                    "update" => Update(query["code"], query["tid"], query["did"] ?? ""),
                    "messages" => Messages(query["code"], query["tid"]),
                    _ => null
                };
                string image = path != null && path.StartsWith("images/") ? Find("images", path.Substring(7), "") : null;
                if (answer != null)
                {
                    Send(context.Response, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(answer.ToString(Formatting.None)));
                }
                else if (image != null && context.Request.HttpMethod == "GET")
                {
                    Send(context.Response, ContentType(image), File.ReadAllBytes(image));
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }

        /// <summary>
        /// CatalogDTO of operator <paramref name="tid"/>, or null (404) for an unknown operator.
        /// </summary>
        private JObject Catalog(string tid)
        {
            string file = Find("operators", tid, ".json");
            if (file == null)
            {
                return null;
            }
            var data = Load(file);
            return Urls(new JObject
            {
                ["last_modification_date"] = data["last_modification_date"]
                    ?? File.GetLastWriteTime(file).ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture),
                ["catalog_items"] = data["catalog_items"] ?? new JArray(),
                ["contact"] = data["contact"]
            });
        }

        /// <summary>
        /// UpdateDTO of the tour with access code <paramref name="code"/>, or its error code.
        /// </summary>
        private JObject Update(string code, string tid, string did)
        {
            var tour = Tour(code, tid);
            if (tour == null)
            {
                return Error(1);
            }
            string operatorFile = Find("operators", tid, ".json");
            if (operatorFile == null || (bool?)Load(operatorFile)["active"] == false)
            {
                return Error(4);
            }
            if ((bool?)tour["active"] == false)
            {
                return Error(3);
            }
            if (!AdmitDevice(code, did, (int?)tour["max_devices"]))
            {
                return Error(2);
            }
            foreach (string extra in new[] { "tid", "active", "max_devices", "messages" })
            {
                tour.Remove(extra);
            }
            Lists(tour, "days", "basic_trails", "attractions", "notes", "alarm_numbers");
            foreach (var day in tour["days"].OfType<JObject>()) Lists(day, "program_items");
            foreach (var trail in tour["basic_trails"].OfType<JObject>()) Lists(trail, "points");
            foreach (var note in tour["notes"].OfType<JObject>()) Lists(note, "sections");
            return Urls(tour);
        }

        /// <summary>
        /// MessagesDTO of the tour with access code <paramref name="code"/>, or error code 1.
        /// </summary>
        private JObject Messages(string code, string tid)
        {
            var tour = Tour(code, tid);
            return tour == null ? Error(1) : new JObject { ["messages"] = tour["messages"] ?? new JArray() };
        }

        /// <summary>
        /// The tour file tours/CODE.json when it belongs to operator <paramref name="tid"/>, else null.
        /// </summary>
        private JObject Tour(string code, string tid)
        {
            string file = Find("tours", code, ".json");
            var tour = file == null ? null : Load(file);
            return tour != null && (string)tour["tid"] == tid ? tour : null;
        }

        /// <summary>
        /// Records <paramref name="did"/> in devices/CODE.txt; false when it would exceed <paramref name="maxDevices"/>.
        /// </summary>
        private bool AdmitDevice(string code, string did, int? maxDevices)
        {
            string file = Path.Combine(dataFolder, "devices", code + ".txt");
            var known = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
            if (known.Contains(did))
            {
                return true;
            }
            if (known.Length >= maxDevices)
            {
                return false;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.AppendAllLines(file, new[] { did });
            return true;
        }

        /// <summary>
        /// Turns every relative "image_url" into an absolute address of this server's images/.
        /// </summary>
        private JObject Urls(JObject answer)
        {
            foreach (var url in answer.Descendants().OfType<JProperty>().Where(p => p.Name == "image_url" && p.Value.Type == JTokenType.String))
            {
                string name = (string)url.Value;
                if (!name.StartsWith("http://") && !name.StartsWith("https://"))
                {
                    ((JValue)url.Value).Value = Address + "images/" + Uri.EscapeDataString(name);
                }
            }
            return answer;
        }

        /// <summary>
        /// The file NAME+EXTENSION directly inside the data folder's <paramref name="folder"/>, or null.
        /// </summary>
        private string Find(string folder, string name, string extension)
        {
            string directory = Path.Combine(dataFolder, folder);
            return name == null || !Directory.Exists(directory) ? null
                : Directory.EnumerateFiles(directory).FirstOrDefault(f => Path.GetFileName(f) == name + extension);
        }

        private static JObject Load(string file)
        {
            using var reader = new JsonTextReader(File.OpenText(file)) { DateParseHandling = DateParseHandling.None };
            return JObject.Load(reader);
        }

        private static JObject Error(int code) => new JObject { ["error_code"] = code };

        private static void Lists(JObject item, params string[] names)
        {
            foreach (string name in names)
            {
                item[name] ??= new JArray();
            }
        }

        private static string ContentType(string file) => Path.GetExtension(file).ToLowerInvariant() switch
        {
            ".png" => "image/png",
            ".jpg" or ".jpeg" => "image/jpeg",
            _ => "application/octet-stream"
        };

        private static void Send(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body);
        }
    }
}
