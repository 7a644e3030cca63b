/*
 * Runs SignalRClient against a hub server on a free local port: connection states and the
 * invocations the server receives land in blocking collections, and Next waits up to 20 seconds
 * for each.
 */
using System;
using System.Collections.Concurrent;
using Garvotix.Communication.Web;
using Microsoft.AspNet.SignalR.Client;
using SignalRStub;
using Xunit;

namespace Garvotix.Tests
{
    public class SignalRTests
    {
        [Fact]
        public void SignalRClient_ConnectsInvokesAndDisconnects()
        {
            using (var server = new SignalRHubServer(WebTests.FreePort()))
            {
                var client = new SignalRClient(new SignalRClientSettings() { Url = server.Url, HubName = "ChatHub" });
                var states = new BlockingCollection<ConnectionState>();
                client.ConnectionChanged += (c, state) => states.Add(state);

                // Called before Connect, this call is dropped: the final Assert.Empty shows the
                // server only ever got "hello".
                client.Invoke("Send", "dropped");
                client.Connect();
                Assert.Equal(ConnectionState.Connecting, Next(states));
                Assert.Equal(ConnectionState.Connected, Next(states));

                client.Invoke("Send", "hello");
                HubInvocation call = Next(server.Invocations);
                Assert.Equal("ChatHub", call.Hub);
                Assert.Equal("Send", call.Method);
                Assert.Equal("hello", (string)Assert.Single(call.Arguments));

                client.Disconnect();
                Assert.Equal(ConnectionState.Disconnected, Next(states));
                Assert.Empty(server.Invocations);
            }
        }

        private static T Next<T>(BlockingCollection<T> seen)
        {
            Assert.True(seen.TryTake(out T item, TimeSpan.FromSeconds(20)), "nothing arrived in time");
            return item;
        }
    }
}
