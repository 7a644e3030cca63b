// Stand-in for an ASP.NET SignalR 2 hub server (its server packages do not restore here). It
// speaks only what a SignalR 2 client needs to connect over long polling, invoke hub methods and
// disconnect: negotiate, connect, start, poll, send and abort. Other transports are refused, so
// the client falls back to long polling. Each hub invocation is recorded; none is executed.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SignalRStub
{
    public class HubInvocation
    {
        public string Hub { get; set; }
        public string Method { get; set; }
        public JToken[] Arguments { get; set; }

        public override string ToString()
        {
            return Hub + "." + Method + "(" + string.Join(", ", Arguments.Select(a => a.ToString(Formatting.None))) + ")";
        }
    }

    public class SignalRHubServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentDictionary<string, CancellationTokenSource> _connections = new ConcurrentDictionary<string, CancellationTokenSource>();

        /// <summary>How long a poll is held open before it is answered with no messages.</summary>
        public TimeSpan PollTimeout { get; set; } = TimeSpan.FromSeconds(5);

        public BlockingCollection<HubInvocation> Invocations { get; } = new BlockingCollection<HubInvocation>();

        public string Url { get; private set; }

        public SignalRHubServer(int port)
        {
            Url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _listener.Prefixes.Add("http://localhost:" + port + "/");
            _listener.Start();
            Task.Run(AcceptLoop);
        }

        private async Task AcceptLoop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(ctx));
            }
        }

        private async Task Answer(HttpListenerContext ctx)
        {
            var query = ctx.Request.QueryString;
            string token = query["connectionToken"] ?? "";
            string action = ctx.Request.Url.AbsolutePath.TrimEnd('/').Split('/').Last();
            int status = 200;
            string body;
            switch (action)
            {
                case "negotiate":
                    string id = Guid.NewGuid().ToString();
                    _connections[id] = new CancellationTokenSource();
                    body = JsonConvert.SerializeObject(new
                    {
                        Url = ctx.Request.Url.AbsolutePath.Substring(0, ctx.Request.Url.AbsolutePath.LastIndexOf('/')),
                        ConnectionToken = id,
                        ConnectionId = id,
                        KeepAliveTimeout = (double?)null,
                        DisconnectTimeout = 30.0,
                        ConnectionTimeout = 110.0,
                        TryWebSockets = false,
                        ProtocolVersion = query["clientProtocol"] ?? "1.5",
                        TransportConnectTimeout = 5.0,
                        LongPollDelay = 0.0
                    });
                    break;
                case "connect":
                case "reconnect":
                    if (query["transport"] != "longPolling" || !_connections.ContainsKey(token)) { status = 400; body = "transport not supported"; break; }
                    body = "{\"C\":\"c-1\",\"S\":1,\"M\":[]}";
                    break;
                case "start":
                    body = "{\"Response\":\"started\"}";
                    break;
                case "ping":
                    body = "{\"Response\":\"pong\"}";
                    break;
                case "poll":
                    if (!_connections.TryGetValue(token, out CancellationTokenSource aborted)) { status = 400; body = ""; break; }
                    try { await Task.Delay(PollTimeout, aborted.Token); } catch (TaskCanceledException) { }
                    // A poll never delivers messages: the client gets an empty M after
                    // PollTimeout, or D:1 once aborted, while a SignalR 2 server sends the hub
                    // messages addressed to that client.
                    body = aborted.IsCancellationRequested ? "{\"C\":\"c-1\",\"D\":1,\"M\":[]}" : "{\"C\":\"c-1\",\"M\":[]}";
                    break;
                case "send":
                    JObject message = JObject.Parse(ReadForm(ctx.Request)["data"]);
                    var invocation = new HubInvocation()
                    {
                        Hub = (string)message["H"],
                        Method = (string)message["M"],
                        Arguments = ((JArray)message["A"]).ToArray()
                    };
                    Console.WriteLine("Invoked " + invocation);
                    Invocations.Add(invocation);
                    // The reply carries only the invocation id, with no R result and no E error,
                    // so to the client every hub method looks like one that returned nothing; a
                    // SignalR 2 server sends back the method's return value or error.
                    body = "{\"I\":\"" + (string)message["I"] + "\"}";
                    break;
                case "abort":
                    if (_connections.TryRemove(token, out CancellationTokenSource cts)) cts.Cancel();
                    body = "";
                    break;
                default:
                    status = 404;
                    body = "";
                    break;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=UTF-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>
        /// Reads an application/x-www-form-urlencoded body into its fields.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            string form = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            return form.Split('&').Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
        }

        public void Dispose()
        {
            foreach (CancellationTokenSource cts in _connections.Values) cts.Cancel();
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            using (var server = new SignalRHubServer(port))
            {
                Console.WriteLine("SignalR hub stand-in on " + server.Url + "signalr; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
