// Stand-in for the game's web services, which can't be reached here: ESI's characters/{id}/ and
// zKillboard's RedisQ listen.php. Serves http://localhost:PORT/ from two JSON files beside it
// (characters.json: id to name; killmails.json: the RedisQ packages, handed out one per request).
// Usage: StandInServer.exe PORT [characters.json] [killmails.json]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            var characters = JsonConvert.DeserializeObject<Dictionary<int, string>>(File.ReadAllText(args.Length > 1 ? args[1] : Path.Combine(folder, "characters.json")));
            var killmails = new Queue<JToken>(JArray.Parse(File.ReadAllText(args.Length > 2 ? args[2] : Path.Combine(folder, "killmails.json"))));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Stand-in server listening on http://localhost:" + args[0] + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string path = context.Request.Url.AbsolutePath;
                Match character = Regex.Match(path, @"/characters/(\d+)/?$");
                string body = null;
                if (path.EndsWith("/listen.php"))
                {
                    // Packages go out once each, in file order, then a null package at once; the
                    // public RedisQ waits some seconds before answering null.
                    body = new JObject { ["package"] = killmails.Count > 0 ? killmails.Dequeue() : JValue.CreateNull() }.ToString(Formatting.None);
                }
                else if (character.Success && characters.TryGetValue(int.Parse(character.Groups[1].Value), out string name))
                {
                    // Only the name is given, unlike ESI, whose character info has more fields.
                    body = new JObject { ["name"] = name }.ToString(Formatting.None);
                }
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " -> " + (body == null ? 404 : 200));
                context.Response.StatusCode = body == null ? 404 : 200;
                context.Response.ContentType = "application/json";
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "{\"error\":\"not found\"}");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
