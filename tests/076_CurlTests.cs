using System;
using Tizen.TV.Network.Curl;
using Xunit;

namespace Tests
{
    public class CurlTests
    {
        [Theory]
        [InlineData((int)CurlError.InvalidParameter, "Invalid Parameter")]
        [InlineData((int)CurlError.NotInitialized, "TVCurl not initialized")]
        [InlineData((int)CurlError.None, "None error occurred")]
        [InlineData(12345, "unknown exception")]
        public void ErrorFactoryThrowsInvalidOperationWithTheCodesMessage(int code, string message)
        {
            var e = Assert.Throws<InvalidOperationException>(() => CurlErrorFactory.ThrowCurlException(code));
            Assert.Equal(message, e.Message);
        }
    }
}
