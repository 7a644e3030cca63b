/*
 * Tests the web helpers: Nations reading country data through a local GeoNames server, HttpClient
 * taking its base address, timeout and Accept headers from HttpClientSettings, and its JSON posts
 * with and without reference handling. FreePort is shared with the WebSocket and SignalR tests;
 * PostAndReceive serves one request from an HttpListener and returns the body the client sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Garvotix.Communication.Web;
using Garvotix.Logging;
using GeoNamesStub;
using Xunit;

namespace Garvotix.Tests
{
    public class Node
    {
        public string Name { get; set; }
        public Node Parent { get; set; }
        public List<Node> Children { get; set; } = new List<Node>();
    }

    public class WebTests
    {
        public static int FreePort()
        {
            // Port 0 lets the system pick a free port, which is read back and released for the
            // caller to bind.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public async Task Nations_FromStandInService_MapsIocCodes()
        {
            IWebProxy before = WebRequest.DefaultWebProxy;
            using (var server = new GeoNamesServer(0, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "countries.tsv")))
            {
                try
                {
                    // .NET Framework's HttpClient takes the default web proxy; Mono's reads http_proxy.
                    WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port + "/");
                    Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port + "/");
                    List<Nation> nations = await new Nations().GetFromWebservice();

                    // The file yields seven countries; ISO codes map to IOC codes, some different
                    // (DEU to GER, NLD to NED) and some the same (AUT).
                    Assert.Equal(7, nations.Count);
                    Nation de = nations.Single(n => n.Code == "DEU");
                    Assert.Equal(("GER", "Germany", "EU", "Europe", "Berlin"), (de.IOC, de.Name, de.ContinentCode, de.ContinentName, de.Capital));
                    Assert.Equal("AUT", nations.Single(n => n.Code == "AUT").IOC);
                    Assert.Equal("NED", nations.Single(n => n.Code == "NLD").IOC);
                }
                finally
                {
                    // The proxy and http_proxy are process-wide, so they are restored even when an
                    // assert fails.
                    WebRequest.DefaultWebProxy = before;
                    Environment.SetEnvironmentVariable("http_proxy", null);
                }
            }
        }

        [Fact]
        public void HttpClient_TakesSettings_AndLogsBadHeaders()
        {
            // ETimeSpan(0, 0, 2, 5) is two minutes and five seconds, the 125 seconds checked
            // below.
            var settings = new HttpClientSettings() { BaseAddress = "http://127.0.0.1:9/api/", Timeout = new ETimeSpan(0, 0, 2, 5) };
            settings.RequestHeaders.AddRange(new[] { "application/json", "text/xml;q=0.5", "not a/header;;" });
            var client = new HttpClient(settings);
            var logged = new List<(LogLevel, string)>();
            client.Log += (s, t, level, info, ex) => logged.Add((level, info));
            // Initialize applies the settings without sending any request.
            client.Initialize();

            Assert.Equal(new Uri("http://127.0.0.1:9/api/"), client.BaseAddress);
            Assert.Equal(TimeSpan.FromSeconds(125), client.Timeout);
            // Parsed headers are normalized, with a space added before q; the unparsable third
            // header is skipped and logged as one Error.
            Assert.Equal(new[] { "application/json", "text/xml; q=0.5" }, client.DefaultRequestHeaders.Accept.Select(a => a.ToString()));
            Assert.Equal((LogLevel.Error, "Cannot parse Requestheader: not a/header;;"), Assert.Single(logged));
        }

        [Fact]
        public async Task HttpClient_PostsJson_WithReferencesOrWithoutLoops()
        {
            int port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            try
            {
                var root = new Node { Name = "root" };
                // The leaf's Parent points back at root, making a cycle that the two post methods
                // handle differently.
                root.Children.Add(new Node { Name = "leaf", Parent = root });
                var client = new HttpClient(new HttpClientSettings() { BaseAddress = "http://127.0.0.1:" + port + "/" });

                // With references kept, each object gets an $id and the leaf's Parent becomes
                // {"$ref":"1"}, pointing at root.
                Assert.Equal("{\"$id\":\"1\",\"Name\":\"root\",\"Parent\":null,\"Children\":[{\"$id\":\"2\",\"Name\":\"leaf\",\"Parent\":{\"$ref\":\"1\"},\"Children\":[]}]}",
                    await PostAndReceive(listener, () => client.PostAsyncJson("nodes", root)));
                // Without loop references the leaf simply has no Parent, while root's null Parent
                // is still written.
                Assert.Equal("{\"Name\":\"root\",\"Parent\":null,\"Children\":[{\"Name\":\"leaf\",\"Children\":[]}]}",
                    await PostAndReceive(listener, () => client.PostAsyncJsonWithoutLoopReferences("nodes", root)));
            }
            finally { listener.Close(); }
        }

        private static async Task<string> PostAndReceive(HttpListener listener, Func<Task<System.Net.Http.HttpResponseMessage>> post)
        {
            // Listening starts before the post so the request is picked up as soon as it is sent.
            Task<HttpListenerContext> incoming = listener.GetContextAsync();
            Task<System.Net.Http.HttpResponseMessage> sent = post();
            HttpListenerContext ctx = await incoming;
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            Assert.Equal("/nodes", ctx.Request.Url.AbsolutePath);
            Assert.StartsWith("application/json", ctx.Request.ContentType);
            // Answering 204 and closing the response completes the client's post, whose status is
            // checked after.
            ctx.Response.StatusCode = 204;
            ctx.Response.Close();
            Assert.Equal(HttpStatusCode.NoContent, (await sent).StatusCode);
            return body;
        }
    }
}
