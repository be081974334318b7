using System;
using Tizen.TV.Network.WiFiDirect;
using Xunit;

namespace Tests
{
    public class WiFiDirectTests
    {
        [Fact]
        public void DiscoveryOnNegativeFrequencyIsRejectedBeforeTheNativeCall()
        {
            Assert.Throws<ArgumentException>(() => WiFiDirectManagerImpl.Instance.StartDiscoverySpecificFrequency(false, 10, -1));
        }
    }
}
