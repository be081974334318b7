using System;
using System.Collections.Generic;
using Tizen.Multimedia;
using Tizen.TV.Multimedia;
using Xunit;
using Player = Tizen.TV.Multimedia.Player;

namespace Tests
{
    public class TVMultimediaTests
    {
        [Theory]
        [InlineData("HTTP://host/a.MPD", true, true)]
        [InlineData("https://host/live.m3u8", true, false)]
        [InlineData("https://host/a.ism/manifest", true, false)]
        [InlineData("https://host/a.mpd?x=1", false, false)]
        [InlineData("https://host/a.mp4", false, false)]
        [InlineData("file:///a.mpd", false, false)]
        public void UriTypeTellsAdaptiveAndDash(string uri, bool adaptive, bool dash)
        {
            var type = new PlayerUriType(uri);
            Assert.Equal(adaptive, type.isAdaptiveStream());
            Assert.Equal(dash, type.isDashStreaming());
        }

        [Theory]
        [InlineData(null)]
        [InlineData("https://host/a.mp4")]
        public void AdaptiveStreamInfoNeedsAdaptiveUri(string uri)
        {
            var player = new Player();
            if (uri != null) player.UriType = new PlayerUriType(uri);
            Assert.Throws<InvalidOperationException>(() => new AdaptiveStreamInfo(player));
        }

        [Fact]
        public void StateCheckNamesCurrentAndValidStates()
        {
            var player = new Player();
            player.ValidatePlayerState(PlayerState.Paused, PlayerState.Idle);
            var e = Assert.Throws<InvalidOperationException>(() => player.ValidatePlayerState(PlayerState.Paused));
            Assert.Contains("Current State : Idle, Valid State : Paused.", e.Message);
        }

        [Theory]
        [InlineData((int)PlayerErrorCode.NotSupportFormat, typeof(FileFormatException))]
        [InlineData((int)PlayerErrorCode.NotSupportedVideoCodecEx, typeof(CodecNotSupportedException))]
        [InlineData((int)PlayerErrorCode.DrmInfo, typeof(InvalidOperationException))]
        public void PlayerErrorsMapToExceptions(int code, Type expected)
        {
            ((PlayerErrorCode)0).ThrowIfFailed("none");
            Assert.Throws(expected, () => ((PlayerErrorCode)code).ThrowIfFailed("failed"));
        }

        [Fact]
        public void CachedPrivilegeResultDecidesWithoutCheck()
        {
            var allowed = ResultOfPrivilegeCheck.Allowed;
            allowed.DoAction(ref allowed, PrivilegeChecker.platformPrivilege);
            var denied = ResultOfPrivilegeCheck.Denied;
            Assert.Throws<MethodAccessException>(() => denied.DoAction(ref denied, PrivilegeChecker.platformPrivilege));
        }

        [Fact]
        public void DrmPropertiesBecomeLowercaseJson()
        {
            var manager = new DRMManager();
            GC.SuppressFinalize(manager); // its finalizer releases the native DRM manager
            Assert.Equal(string.Empty, manager.GetJsonFromProperties(new Dictionary<string, object>()));
            Assert.Equal("{\"a\":1,\"drm_memory_tee\":true,\"b\":\"x\"}", manager.GetJsonFromProperties(
                new Dictionary<string, object> { { "a", 1 }, { "drm_memory_tee", true }, { "b", "X" } }));
        }
    }
}
