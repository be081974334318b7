using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SmartView;
using Xunit;

namespace Tests
{
    public class SmartViewTests
    {
        class TestChannel : Channel
        {
            public TestChannel() : base(Service.Create(new Dictionary<string, object> { { "id", "s1" }, { "uri", "http://127.0.0.1:8001/api/v2/" } }), "chat") { }
            public void Receive(string json) => HandleMessage(null, JsonConvert.DeserializeObject<Dictionary<string, object>>(json), null);
        }

        [Fact]
        public void DiscoveryReplyParsesWithIntegerTtlAsLong()
        {
            Assert.Empty(MSFDSearchProvider.ListenerTask.ParseList(null));

            var map = MSFDSearchProvider.ListenerTask.ParseList("{\"type\":\"alive\",\"sid\":\"s1\",\"ttl\":5000}");

            // The listener unboxes ttl as a long.
            Assert.Equal(5000L, (long)map["ttl"]);
            Assert.Equal("s1", (string)map["sid"]);
        }

        class SearchEvents : Search.ISearchListener
        {
            public readonly TaskCompletionSource<Service> Found = new TaskCompletionSource<Service>();
            public readonly TaskCompletionSource<Service> Lost = new TaskCompletionSource<Service>();
            public void OnFound(Service service) => Found.TrySetResult(service);
            public void OnLost(Service service) => Lost.TrySetResult(service);
        }

        // A TV that stops announcing is reported lost once its ttl has run out, though no other
        // packet arrives.
        [Fact]
        public void SilentServiceIsLostAfterItsTtl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var events = new SearchEvents();
            var provider = MSFDSearchProvider.Create(events);
            try
            {
                string uri = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/api/v2/";
                Task.Run(() =>
                {
                    using var connection = listener.AcceptTcpClient();
                    var stream = connection.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    string body = "{\"id\":\"tv1\",\"name\":\"TV\",\"uri\":\"" + uri + "\"}";
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                    stream.Write(reply, 0, reply.Length);
                });
                provider.Start();
                Assert.True(provider.Searching);

                // The provider's own probes stop about 2 s after Start; the ttl runs out after that.
                byte[] up = Encoding.ASCII.GetBytes("{\"type\":\"up\",\"sid\":\"tv1\",\"ttl\":4000,\"data\":{\"v2\":{\"uri\":\"" + uri + "\"}}}");
                using (var sender = new UdpClient())
                {
                    sender.Send(up, up.Length, new IPEndPoint(IPAddress.Loopback, 8001));
                }

                Assert.True(events.Found.Task.Wait(10000));
                Assert.True(events.Lost.Task.Wait(15000));
                Assert.Equal("tv1", events.Lost.Task.Result.Id);
            }
            finally
            {
                provider.Stop();
                listener.Stop();
            }
        }

        // Starting a search again while one runs closes the old socket first, so the new one binds.
        [Fact]
        public void StartWhileSearchingKeepsSearching()
        {
            var provider = MSFDSearchProvider.Create();
            provider.Start();
            provider.Start();
            Assert.True(provider.Searching);
            Assert.True(provider.Stop());
        }

        // A client that leaves the channel is removed from its list and reported to the listener.
        [Fact]
        public void ClientDisconnectEventRemovesTheClientAndTellsTheListener()
        {
            var channel = new TestChannel();
            channel.Clientlist.Add(Client.Create(channel, JsonConvert.DeserializeObject<Dictionary<string, object>>(
                "{\"id\":\"c1\",\"isHost\":false,\"connectTime\":1,\"attributes\":{}}")));
            var left = new TaskCompletionSource<Client>();
            channel.SetOnClientDisconnectListener(c => left.TrySetResult(c));

            channel.Receive("{\"event\":\"ms.channel.clientDisconnect\",\"data\":{\"id\":\"c1\"}}");

            Assert.Equal(0, channel.Clientlist.Size());
            Assert.True(left.Task.Wait(5000));
            Assert.Equal("c1", left.Task.Result.Id);
        }

        // Connecting in security mode accepts the TV's certificate on the channel's own socket; the process's other
        // HTTPS connections still refuse a certificate that fails its check.
        [Fact]
        public void SecureConnectKeepsTheProcessCertificateCheck()
        {
            var channel = new TestChannel();
            channel.SetSecurityMode(true);
            channel.Connect();

            Assert.True(channel.WebSocket.Security.AllowUnstrustedCertificate);
#pragma warning disable SYSLIB0014
            var check = ServicePointManager.ServerCertificateValidationCallback;
            Assert.True(check == null || !check(this, null, null, System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch));
        }

        // An application's install request goes out with the method its caller asks for, PUT.
        [Fact]
        public void RequestGoesOutWithTheCallersMethod()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                var server = Task.Run(() =>
                {
                    using var connection = listener.AcceptTcpClient();
                    var stream = connection.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string requestLine = reader.ReadLine();
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: 2\r\nConnection: close\r\n\r\n{}");
                    stream.Write(reply, 0, reply.Length);
                    return requestLine;
                });
                var answered = new TaskCompletionSource<Exception>();
                Task.Run(() => HttpUtil.ExecuteJSONRequest(new Uri("http://127.0.0.1:" + port + "/api/v2/applications/app1"), HttpUtil.METHOD_PUT,
                    (data, ex) => answered.TrySetResult(ex)));

                Assert.True(server.Wait(10000));
                Assert.StartsWith("PUT /api/v2/applications/app1 ", server.Result);
                Assert.True(answered.Task.Wait(10000));
                Assert.Null(answered.Task.Result);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
