using System;
using Tizen.TV.Multimedia;
using Xunit;

namespace Tests
{
    public class MultimediaUnipictureTests
    {
        [Fact]
        public void NoneDoesNotThrow() => PictureErrorCode.PICTURE_ERROR_NONE.ThrowIfFailed("x");

        [Theory]
        [InlineData(-3, "parse error : PICTURE_ERROR_PARSE.")]
        [InlineData(-20, "parse error : -20.")]
        public void FailureThrowsWithCodeName(int code, string message)
        {
            var e = Assert.Throws<InvalidOperationException>(() => ((PictureErrorCode)code).ThrowIfFailed("parse error"));
            Assert.Equal(message, e.Message);
        }
    }
}
