// The game server stand-in (not a game server): Kestrel on 127.0.0.1 over TLS with the certificate of
// cert.sh (SSL_CERT_FILE, its key beside it). The gate answers GET / with the socket's host and port, or
// {"errorCode":"100"} under maintenance. The WebSocket endpoint answers each request with the next reply
// listed for its route in replies.json (the last one repeating; where the replies are different users',
// the one of the request's userId), then sends the pushes listed for that route (a body "$request" is the
// request's own); it pushes what the player and tests tell it to and logs every frame it receives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public class Server
    {
        static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static Server current;
        // A push listed with this body carries the request's own body (a chat echoed to the table).
        const string Echo = "\"$request\"";

        readonly object sync = new object();
        readonly Dictionary<string, List<string>> replies = new Dictionary<string, List<string>>();
        readonly Dictionary<string, List<KeyValuePair<string, string>>> pushes = new Dictionary<string, List<KeyValuePair<string, string>>>();
        readonly Dictionary<string, List<string>> events = new Dictionary<string, List<string>>();
        readonly Dictionary<string, int> cursors = new Dictionary<string, int>();
        readonly List<string> received = new List<string>();
        readonly List<WebSocket> sockets = new List<WebSocket>();
        string host;
        int gatePort;
        int socketPort;
        WebApplication app;

        // True: the gate answers {"errorCode":"100"}.
        public bool Maintenance { get; set; }

        // Every frame received so far, as sent.
        public List<string> Received
        {
            get { lock (sync) return new List<string>(received); }
        }

        // Stops a running stand-in, loads the data (default: replies.json beside this assembly) and listens.
        public static Server Start(string repliesPath = null)
        {
            if (current != null)
                current.Stop();
            Server server = new Server();
            server.Load(repliesPath ?? Path.Combine(AppContext.BaseDirectory, "replies.json"));
            server.Listen();
            current = server;
            return server;
        }

        public void Stop()
        {
            DropConnections();
            if (app != null)
            {
                app.StopAsync().GetAwaiter().GetResult();
                app.DisposeAsync().AsTask().GetAwaiter().GetResult();
                app = null;
            }
            if (current == this)
                current = null;
        }

        // Replaces the replies of a route (JSON bodies, used in order, the last repeating).
        public void SetReplies(string route, params string[] bodies)
        {
            List<string> list = new List<string>();
            foreach (string body in bodies)
                list.Add(Json(JsonNode.Parse(body)));
            lock (sync)
            {
                replies[route] = list;
                cursors.Remove("reply:" + route);
            }
        }

        // Sends {"route":route,"body":body} to every open socket.
        public void Push(string route, string bodyJson)
        {
            JsonObject frame = new JsonObject { ["route"] = route, ["body"] = JsonNode.Parse(bodyJson) };
            foreach (WebSocket ws in Sockets())
                Send(ws, Json(frame));
        }

        // Pushes the next body listed for the event in the data's events section (round and round);
        // returns it, or null when the event is not listed.
        public string PushEvent(string route)
        {
            string body;
            lock (sync)
                body = Next("event:" + route, events, route, true);
            if (body != null)
                Push(route, body);
            return body;
        }

        // Aborts every socket, as a dropped network would.
        public void DropConnections()
        {
            // A socket whose request has just ended may already be disposed.
            foreach (WebSocket ws in Sockets())
            {
                try
                {
                    ws.Abort();
                }
                catch (Exception e) when (e is ObjectDisposedException || e is NullReferenceException)
                {
                }
            }
        }

        void Load(string path)
        {
            JsonObject data = JsonNode.Parse(File.ReadAllText(path)).AsObject();
            JsonObject g = data["gate"].AsObject();
            host = (string)g["host"];
            gatePort = (int)g["port"];
            socketPort = (int)g["socketPort"];
            Maintenance = (bool)g["maintenance"];

            foreach (KeyValuePair<string, JsonNode> route in data["replies"].AsObject())
            {
                List<string> list = new List<string>();
                foreach (JsonNode body in route.Value.AsArray())
                    list.Add(Json(body));
                replies[route.Key] = list;
            }
            foreach (KeyValuePair<string, JsonNode> route in data["pushes"].AsObject())
            {
                List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
                foreach (JsonNode push in route.Value.AsArray())
                    list.Add(new KeyValuePair<string, string>((string)push["route"], Json(push["body"])));
                pushes[route.Key] = list;
            }
            foreach (JsonNode push in data["events"].AsArray())
            {
                string route = (string)push["route"];
                if (!events.ContainsKey(route))
                    events[route] = new List<string>();
                events[route].Add(Json(push["body"]));
            }
        }

        void Listen()
        {
            string pem = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
            if (pem == null)
                throw new InvalidOperationException("SSL_CERT_FILE is not set: source cert.sh first");
            X509Certificate2 cert = X509Certificate2.CreateFromPemFile(pem, Path.ChangeExtension(pem, ".key"));

            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            // No console lifetime: Ctrl+C belongs to the host process, not to this stand-in.
            builder.Services.AddSingleton<IHostLifetime, QuietLifetime>();
            builder.Services.Configure<HostOptions>(o => o.ShutdownTimeout = TimeSpan.FromSeconds(1));
            builder.WebHost.ConfigureKestrel(k =>
            {
                k.Listen(IPAddress.Loopback, gatePort, l => l.UseHttps(cert));
                k.Listen(IPAddress.Loopback, socketPort, l => l.UseHttps(cert));
            });
            app = builder.Build();
            app.UseWebSockets();
            app.Run(Handle);
            app.StartAsync().GetAwaiter().GetResult();
        }

        // A WebSocket request is a client of the socket; anything else is asked of the gate.
        async Task Handle(HttpContext ctx)
        {
            if (!ctx.WebSockets.IsWebSocketRequest)
            {
                JsonObject answer = Maintenance ? new JsonObject { ["errorCode"] = "100" } : new JsonObject { ["host"] = host, ["port"] = socketPort };
                ctx.Response.ContentType = "application/json";
                await ctx.Response.WriteAsync(Json(answer));
                return;
            }

            WebSocket ws = await ctx.WebSockets.AcceptWebSocketAsync();
            lock (sync)
                sockets.Add(ws);
            try
            {
                await Serve(ws);
            }
            catch (Exception)
            {
                // dropped: nothing to answer
            }
            finally
            {
                lock (sync)
                    sockets.Remove(ws);
            }
        }

        async Task Serve(WebSocket ws)
        {
            byte[] buffer = new byte[16384];
            MemoryStream text = new MemoryStream();
            while (true)
            {
                WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                    return;
                }
                text.Write(buffer, 0, r.Count);
                if (!r.EndOfMessage)
                    continue;
                string frameText = Encoding.UTF8.GetString(text.ToArray());
                text.SetLength(0);

                lock (sync)
                    received.Add(frameText);

                JsonNode frame = JsonNode.Parse(frameText);
                int id = (int)frame["id"];
                string route = (string)frame["route"];
                string reply;
                List<KeyValuePair<string, string>> after;
                lock (sync)
                {
                    reply = ForUser(route, frame["body"]) ?? Next("reply:" + route, replies, route, false) ?? "{}";
                    pushes.TryGetValue(route, out after);
                }

                if (id > 0)
                    Send(ws, Json(new JsonObject { ["id"] = id, ["body"] = JsonNode.Parse(reply) }));
                if (after != null)
                    foreach (KeyValuePair<string, string> push in after)
                        Send(ws, Json(new JsonObject { ["route"] = push.Key, ["body"] = JsonNode.Parse(push.Value == Echo ? Json(frame["body"]) : push.Value) }));
            }
        }

        // Where a route's replies are different users', the one of the request's userId (else the first listed);
        // one user's replies, or none carrying a userId, are answered in turn.
        string ForUser(string route, JsonNode body)
        {
            string userId = (string)(body as JsonObject)?["userId"];
            List<string> list;
            if (userId == null || !replies.TryGetValue(route, out list))
                return null;
            List<JsonObject> users = list.ConvertAll(r => JsonNode.Parse(r) as JsonObject).FindAll(r => r != null && r["userId"] != null);
            if (users.TrueForAll(r => (string)r["userId"] == (string)users[0]["userId"]))
                return null;
            return Json(users.Find(r => (string)r["userId"] == userId) ?? users[0]);
        }

        // The next entry of a list by its cursor: the last one repeats, or, round, it starts over.
        string Next(string cursor, Dictionary<string, List<string>> lists, string route, bool round)
        {
            List<string> list;
            if (!lists.TryGetValue(route, out list) || list.Count == 0)
                return null;
            int i;
            cursors.TryGetValue(cursor, out i);
            cursors[cursor] = i + 1;
            return list[round ? i % list.Count : Math.Min(i, list.Count - 1)];
        }

        List<WebSocket> Sockets()
        {
            lock (sync)
                return new List<WebSocket>(sockets);
        }

        // One send at a time per socket; a failed send means the socket is gone.
        static void Send(WebSocket ws, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            lock (ws)
            {
                try
                {
                    ws.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
                }
                catch (Exception)
                {
                }
            }
        }

        static string Json(JsonNode node)
        {
            return node == null ? "null" : node.ToJsonString(Compact);
        }

        class QuietLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken)
            {
                return Task.CompletedTask;
            }

            public Task StopAsync(CancellationToken cancellationToken)
            {
                return Task.CompletedTask;
            }
        }
    }
}
