/*
 * Tests the WebSocket client against a websocket-sharp server on loopback whose EchoBehavior
 * echoes text, sends three bytes for "bytes" and closes the session for "close". Each test
 * collects the client's events in blocking collections, and Next takes the next item or fails
 * after ten seconds, so state changes are checked in the order they are raised. Servers are
 * stopped in finally so a failed assertion leaves no listener behind.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Garvotix.Communication;
using Garvotix.Communication.Web;
using WebSocketSharp.Server;
using Xunit;

namespace Garvotix.Tests
{
    /// <summary>Echoes text; answers "bytes" with three bytes and "close" by closing.</summary>
    public class EchoBehavior : WebSocketBehavior
    {
        protected override void OnMessage(WebSocketSharp.MessageEventArgs e)
        {
            if (e.Data == "bytes") Send(new byte[] { 1, 2, 3 });
            else if (e.Data == "close") Sessions.CloseSession(ID);
            else Send(e.Data);
        }
    }

    public class WebSocketTests
    {
        private static T Next<T>(BlockingCollection<T> seen)
        {
            Assert.True(seen.TryTake(out T item, TimeSpan.FromSeconds(10)), "nothing arrived in time");
            return item;
        }

        private static WebSocketServer StartServer(out string uri)
        {
            int port = WebTests.FreePort();
            var server = new WebSocketServer(System.Net.IPAddress.Loopback, port);
            server.AddWebSocketService<EchoBehavior>("/echo");
            server.Start();
            uri = "ws://127.0.0.1:" + port + "/echo";
            return server;
        }

        [Fact]
        public void WebSocket_ConnectsSendsReceivesAndDisconnects()
        {
            var server = StartServer(out string uri);
            try
            {
                var ws = new WebSocket(new WebSocketSettings() { Uri = uri });
                var states = new BlockingCollection<ConnectionState>();
                var texts = new BlockingCollection<object>();
                var bytes = new BlockingCollection<byte[]>();
                ws.ConnectionStateChanged += (s, state) => states.Add(state);
                ws.ObjectReceived += (s, o) => texts.Add(o);
                ws.BytesReceived += (s, b) => bytes.Add(b);

                ws.Connect();
                Assert.Equal(ConnectionState.Connecting, Next(states));
                Assert.Equal(ConnectionState.Connected, Next(states));

                ws.Send("hello");
                // Echoed text arrives through ObjectReceived, while the binary reply comes through
                // BytesReceived.
                Assert.Equal("hello", Next(texts));
                ws.Send("bytes");
                Assert.Equal(new byte[] { 1, 2, 3 }, Next(bytes));

                ws.Disconnect(true);
                Assert.Equal(ConnectionState.Disconnected, Next(states));
                // Disconnect(true) gives exactly one Disconnected, no reconnect attempt in the
                // next second, and clears Socket.
                Assert.False(states.TryTake(out _, TimeSpan.FromSeconds(1)));
                Assert.Null(ws.Socket);
            }
            finally { server.Stop(); }
        }

        [Fact]
        public void WebSocket_ClosedByServer_ReconnectsWhenAutoReconnectIsSet()
        {
            var server = StartServer(out string uri);
            try
            {
                var ws = new WebSocket(new WebSocketSettings() { Uri = uri, AutoReconnect = true });
                var states = new BlockingCollection<ConnectionState>();
                ws.ConnectionStateChanged += (s, state) => states.Add(state);
                ws.Connect();
                Assert.Equal(ConnectionState.Connecting, Next(states));
                Assert.Equal(ConnectionState.Connected, Next(states));

                ws.Send("close");
                // The server closing the session makes the client report Disconnected, then with
                // AutoReconnect it connects again by itself.
                Assert.Equal(new[] { ConnectionState.Disconnected, ConnectionState.Connecting, ConnectionState.Connected },
                    new[] { Next(states), Next(states), Next(states) });
                ws.Disconnect(true);
            }
            finally { server.Stop(); }
        }

        [Fact]
        public void WebSocket_ServerUnreachable_WaitsBeforeReconnecting()
        {
            // A fresh free port with no server listening, so every connection attempt fails.
            var ws = new WebSocket(new WebSocketSettings() { Uri = "ws://127.0.0.1:" + WebTests.FreePort() + "/echo", AutoReconnect = true });
            var states = new BlockingCollection<ConnectionState>();
            ws.ConnectionStateChanged += (s, state) => states.Add(state);
            ws.Connect();
            Assert.Equal(ConnectionState.Connecting, Next(states));
            // The failed attempt ends in Disconnected; no further state within two seconds shows
            // the retry waits first.
            Assert.Equal(ConnectionState.Disconnected, Next(states));
            Assert.False(states.TryTake(out _, TimeSpan.FromSeconds(2)), "reconnected without a pause");
            ws.Disconnect();
            // Disconnect stops pending retries: nothing is raised during the next four seconds.
            Assert.False(states.TryTake(out _, TimeSpan.FromSeconds(4)), "reconnected after Disconnect");
        }
    }
}
