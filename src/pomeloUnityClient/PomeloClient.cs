using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SimpleJson;
using UnityEngine;

namespace pomeloUnityClient
{
    /// <summary>
    /// The game's socket client: JSON frames over a TLS WebSocket (wss://host:port/). A request is
    /// sent as {"id":n,"route":r,"body":{...}}, a notify with id 0. The server answers {"id":n,"body":...}
    /// and pushes {"route":r,"body":...}. Every frame read on the network thread is queued as a Msg
    /// and handed, as the body's JSON text, to its request callback or to the On handler of its
    /// route on the main thread, by a small behaviour that drains the queue each frame. Listener
    /// events travel through the same queue, so they keep their order with the frames.
    /// </summary>
    public class PomeloClient
    {
        // A dropped connection is tried again this many times, this far apart, before the close
        // listener runs.
        const int RETRY_COUNT = 3;
        const int RETRY_DELAY_MS = 1000;

        // Queued listener events carry id -1 and one of these names.
        const string OPEN = "open";
        const string CLOSE = "close";
        const string ERROR = "error";
        const string RECONNECT = "reconnect";

        static PomeloClient instance;

        volatile ClientWebSocket socket;
        CancellationTokenSource cancel;
        readonly object sendLock = new object();
        Task sending = Task.CompletedTask;
        int reqId = 0;

        readonly ConcurrentQueue<Msg> queue = new ConcurrentQueue<Msg>();
        // Touched on the main thread only.
        readonly Dictionary<int, Action<string>> callbacks = new Dictionary<int, Action<string>>();
        readonly Dictionary<string, Action<string>> events = new Dictionary<string, Action<string>>();
        readonly Dictionary<string, Action<string>> listeners = new Dictionary<string, Action<string>>();
        PomeloPump pump;

        public static PomeloClient getInstance()
        {
            if (instance == null)
            {
                instance = new PomeloClient();
            }
            instance.EnsurePump();
            return instance;
        }

        public bool isConnected
        {
            get
            {
                ClientWebSocket s = socket;
                return s != null && s.State == WebSocketState.Open;
            }
        }

        /// <summary>
        /// Connects to wss://host:port/ for the https://host:port given; an earlier connection is
        /// dropped first. The open listener runs once connected, and again after each reconnect.
        /// </summary>
        public void init(string url)
        {
            EnsurePump();
            disconnect();

            Uri http = new Uri(url);
            Uri uri = new UriBuilder("wss", http.Host, http.Port, "/").Uri;
            CancellationTokenSource cts = new CancellationTokenSource();
            cancel = cts;
            Task.Run(() => Run(uri, cts.Token));
        }

        /// <summary>
        /// Closes the connection without retrying and without running the close listener.
        /// </summary>
        public void disconnect()
        {
            ClientWebSocket s;
            lock (sendLock)
            {
                if (cancel != null)
                {
                    cancel.Cancel();
                    cancel = null;
                }
                s = socket;
                socket = null;
            }
            if (s != null)
            {
                s.Abort();
            }
        }

        public void setOpenEventListener(Action<string> listener)
        {
            listeners[OPEN] = listener;
        }

        public void setCloseEventListener(Action<string> listener)
        {
            listeners[CLOSE] = listener;
        }

        public void setErrorEventListener(Action<string> listener)
        {
            listeners[ERROR] = listener;
        }

        public void setReconnectAttemptEventListener(Action<string> listener)
        {
            listeners[RECONNECT] = listener;
        }

        // One handler per event; registering again replaces it.
        public void On(string eventName, Action<string> action)
        {
            EnsurePump();
            events[eventName] = action;
        }

        public void ClearEvent()
        {
            events.Clear();
        }

        public void notify(string route, JsonObject msg)
        {
            EnsurePump();
            Send(0, route, msg);
        }

        // Without a connection the frame is dropped and the callback never runs.
        public void request(string route, JsonObject msg, Action<string> action)
        {
            EnsurePump();
            reqId++;
            callbacks[reqId] = action;
            Send(reqId, route, msg);
        }

        // The behaviour that drains the queue lives across scenes; it is made again when it has
        // been destroyed (Unity's == sees a destroyed object as null).
        void EnsurePump()
        {
            if (pump == null)
            {
                GameObject go = new GameObject("PomeloClient");
                pump = go.AddComponent<PomeloPump>();
                pump.client = this;
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
        }

        void Send(int id, string route, JsonObject body)
        {
            Dictionary<string, object> frame = new Dictionary<string, object>();
            frame.Add("id", id);
            frame.Add("route", route);
            frame.Add("body", body);
            byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(frame));

            // Sends are chained, as a WebSocket takes one at a time.
            lock (sendLock)
            {
                ClientWebSocket s = socket;
                if (s == null)
                {
                    return;
                }
                sending = sending.ContinueWith(t => s.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None)).Unwrap();
            }
        }

        // Network thread: connect, read until the connection ends, then retry or give up.
        async Task Run(Uri uri, CancellationToken token)
        {
            int attempt = 0;
            while (!token.IsCancellationRequested)
            {
                ClientWebSocket s = new ClientWebSocket();
                try
                {
                    await s.ConnectAsync(uri, token);
                    lock (sendLock)
                    {
                        if (token.IsCancellationRequested)
                        {
                            break;
                        }
                        socket = s;
                    }
                    attempt = 0;
                    Post(OPEN, uri.ToString());
                    await Read(s);
                }
                catch (Exception e)
                {
                    if (!token.IsCancellationRequested)
                    {
                        Post(ERROR, e.Message);
                    }
                }
                finally
                {
                    lock (sendLock)
                    {
                        if (socket == s)
                        {
                            socket = null;
                        }
                    }
                    s.Dispose();
                }

                if (token.IsCancellationRequested)
                {
                    break;
                }
                if (++attempt > RETRY_COUNT)
                {
                    Post(CLOSE, "connection closed");
                    break;
                }
                Post(RECONNECT, attempt.ToString());
                try
                {
                    await Task.Delay(RETRY_DELAY_MS, token);
                }
                catch (OperationCanceledException)
                {
                }
            }
        }

        async Task Read(ClientWebSocket s)
        {
            byte[] buffer = new byte[16384];
            MemoryStream text = new MemoryStream();
            while (true)
            {
                WebSocketReceiveResult r = await s.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    return;
                }
                text.Write(buffer, 0, r.Count);
                if (r.EndOfMessage)
                {
                    Queue(Encoding.UTF8.GetString(text.ToArray()));
                    text.SetLength(0);
                }
            }
        }

        // A reply has an id, a push a route; the body is kept as compact JSON text ("{}" when absent).
        void Queue(string text)
        {
            JsonTextReader reader = new JsonTextReader(new StringReader(text));
            reader.DateParseHandling = DateParseHandling.None;
            JObject frame = JObject.Load(reader);
            int id = frame.Value<int?>("id") ?? 0;
            string route = frame.Value<string>("route");
            JToken body = frame["body"];
            string msg = (body == null || body.Type == JTokenType.Null) ? "{}" : body.ToString(Formatting.None);
            queue.Enqueue(new Msg(id, route, msg));
        }

        void Post(string listener, string text)
        {
            queue.Enqueue(new Msg(-1, listener, text));
        }

        // Main thread, from the pump's Update.
        internal void Drain()
        {
            Msg m;
            while (queue.TryDequeue(out m))
            {
                Action<string> action = null;
                if (m.id < 0)
                {
                    listeners.TryGetValue(m.eventName, out action);
                }
                else if (m.id > 0)
                {
                    if (callbacks.TryGetValue(m.id, out action))
                    {
                        callbacks.Remove(m.id);
                    }
                }
                else if (m.eventName != null)
                {
                    events.TryGetValue(m.eventName, out action);
                }

                if (action != null)
                {
                    action(m.msg);
                }
            }
        }
    }

    /// <summary>
    /// Hands the client's queued frames and listener events to the game on the main thread.
    /// </summary>
    class PomeloPump : MonoBehaviour
    {
        internal PomeloClient client;

        void Update()
        {
            client.Drain();
        }
    }
}
