using SmartView;
using Xunit;

namespace Tests
{
    public class SmartViewTests
    {
        [Fact]
        public void DiscoveryReplyParsesWithIntegerTtlAsLong()
        {
            Assert.Empty(MSFDSearchProvider.ListenerTask.ParseList(null));

            var map = MSFDSearchProvider.ListenerTask.ParseList("{\"type\":\"alive\",\"sid\":\"s1\",\"ttl\":5000}");

            // The listener unboxes ttl as a long.
            Assert.Equal(5000L, (long)map["ttl"]);
            Assert.Equal("s1", (string)map["sid"]);
        }
    }
}
