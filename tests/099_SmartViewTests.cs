using System.Collections.Generic;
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
    }
}
