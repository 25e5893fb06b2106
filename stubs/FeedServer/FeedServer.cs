// Stand-in for the public election-results feed and for the Flow web service, which cannot be
// had here. It answers the feed's /v1/elections/proxy/{key}/... paths from {data}/{key}.json and
// any .../preferences path from {data}/flow.json, reading the file on every request. An unknown
// path or id answers a JSON object with "message", as the feed does.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace FeedServer
{
    public static class Server
    {
        /// <summary>FeedServer.exe PORT DATAFOLDER</summary>
        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("Serving " + args[1] + " on http://localhost:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Serves on a background thread until the listener is stopped.</summary>
        public static HttpListener Start(int port, string dataFolder)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    Serve(context, dataFolder);
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        private static void Serve(HttpListenerContext context, string dataFolder)
        {
            string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            JToken answer = Answer(path, dataFolder);
            if (answer == null)
            {
                context.Response.StatusCode = 404;
                answer = new JObject { ["message"] = "Unknown path or id: " + context.Request.Url.AbsolutePath };
            }
            byte[] body = Encoding.UTF8.GetBytes(answer.ToString());
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static JToken Answer(string[] path, string dataFolder)
        {
            if (path.Last() == "preferences")
            {
                return JToken.Parse(File.ReadAllText(Path.Combine(dataFolder, "flow.json")));
            }
            string file = path.Length > 4 && string.Join("/", path.Take(3)) == "v1/elections/proxy" ? Path.Combine(dataFolder, path[3] + ".json") : null;
            if (file == null || !File.Exists(file))
            {
                return null;
            }
            JObject data = JObject.Parse(File.ReadAllText(file));
            string[] rest = path.Skip(4).ToArray();
            switch (string.Join("/", rest))
            {
                case "resultat/region":
                    return new JObject { ["area"] = Select(data["regions"], "id", "name", "seats") };
                case "resultat/kommune":
                    return new JObject { ["area"] = Select(data["municipalities"], "id", "name", "seats") };
                case "kommune":
                    return new JObject { ["kommuner"] = Select(data["municipalities"], "id", "name", "parentRegionId") };
                case "kandidat":
                    return new JObject { ["kandidats"] = data["candidates"] };
            }
            if (rest.Length == 3 && (rest[0] == "region" || rest[0] == "kommune") && Find(data, rest[0], rest[1]) != null)
            {
                int id = int.Parse(rest[1]);
                if (rest[2] == "valgsted")
                {
                    return new JObject { ["valgsteder"] = Select(new JArray(data["pollingStations"].Where(s => (int)s["areaId"] == id)), "id", "name") };
                }
                if (rest[2] == "parti")
                {
                    return new JObject { ["partier"] = Select(new JArray(data["parties"].Where(p => p["areas"].Any(a => (int)a == id))), "id", "name", "shortName", "letter") };
                }
            }
            JObject result = rest.Length >= 3 && rest[0] == "resultat" && Find(data, rest[1], rest[2]) != null ? (JObject)data["results"][rest[2]] : null;
            if (result == null || rest.Length > 4)
            {
                return null;
            }
            if (rest.Length == 3)
            {
                return new JObject(result.Properties().Where(p => p.Value.Type != JTokenType.Array));
            }
            return rest[3] == "kandidat" || rest[3] == "parti" ? new JObject { [rest[3]] = result[rest[3]] } : null;
        }

        /// <summary>The region, municipality or polling station with that id, or null.</summary>
        private static JToken Find(JObject data, string kind, string id)
        {
            string list = kind == "region" ? "regions" : kind == "kommune" ? "municipalities" : kind == "valgsted" ? "pollingStations" : null;
            return list == null || data[list] == null ? null : data[list].FirstOrDefault(a => (string)a["id"] == id);
        }

        private static JArray Select(JToken items, params string[] names)
        {
            return new JArray(items.Select(item => new JObject(names.Select(name => new JProperty(name, item[name])))));
        }
    }
}
