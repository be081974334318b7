using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Tizen.Multimedia;
using static Interop.NativePlayer;
using NativePlayer = Interop.NativePlayer;

namespace Tizen.TV.Multimedia
{
    public partial class Player : Tizen.Multimedia.Player
    {
        internal const string LogTag = "Tizen.Multimedia.Player";

        internal PlayerUriType UriType;

        /// <summary>
        /// Gets the stream control of the player for multi-stream.
        /// </summary>
        public PlayerStreamControl StreamControl;

        private NativePlayer.DrmInitCompletCallback _drmInitCompletCallback;
        private NativePlayer.DrmInitDataCallback _drmInitDataCallback;
        private NativePlayer.OtherEventCallback _otherEventCallback;
        private NativePlayer.MissedPluginTypeCallback _missedPluginTypeCallback;
        private NativePlayer.SpectrumAnalysisCallback _spectrumAnalysisCallback;
        private NativePlayer.SubtitleUpdatedCallbackEx _subtitleUpdatedCallback;
        private int _isSeeking = 0;
        private NativePlayer.SeekCompletedCallback _setPlayPositionCallback = null;

        public Player() : base()
        {
            // DisplaySettings is replaced with the TV subclass so that its TV-only members are
            // reachable through this player.
            DisplaySettings = PlayerDisplaySettings.Create(this);
            StreamControl = new PlayerStreamControl(this);
        }

        internal new static Exception GetPublicException(int errorCode, string message) =>
            Tizen.Multimedia.Player.GetException(errorCode, message);

        /// <summary>
        /// Passes when the current state matches any of the listed states; otherwise it throws and
        /// names both the current and the allowed states.
        /// </summary>
        internal void ValidatePlayerState(params PlayerState[] desiredStates)
        {
            var currentState = State;
            if (currentState.IsAnyOf(desiredStates))
                return;

            throw new InvalidOperationException("The player is not in a valid state. " +
                                                $"Current State : {currentState}, Valid State : {string.Join(", ", desiredStates)}.");
        }

        protected override void OnPreparing()
        {
            base.OnPreparing();
            // The base preparation runs first, then the TV callbacks are registered, before
            // preparation completes.
            RegisterTvCallbacks();
        }

        public new void SetSource(MediaSource source)
        {
            // The privilege check comes before the source is stored, so a denied caller leaves the
            // player unchanged.
            lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck,
                PrivilegeChecker.platformPrivilege);

            if (source is MediaUriSource)
            {
                var uriSource = (MediaUriSource)source;
                // The streaming type is only derived for URI sources; other sources leave the
                // previous UriType in place.
                UriType = new PlayerUriType(uriSource.Uri);
            }

            base.SetSource(source);
        }

        public void StepPlay()
        {
            lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck,
                PrivilegeChecker.platformPrivilege);
            // Frame stepping is only valid while Paused.
            ValidatePlayerState(PlayerState.Paused);

            PlayerErrorCodeExtensions.ThrowIfFailed(NativePlayer.StepPlay(Handle), "Failed to step play");
        }

        public double GetPlaybackRate()
        {
            lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck,
                PrivilegeChecker.platformPrivilege);

            double rate;
            PlayerErrorCodeExtensions.ThrowIfFailed(NativePlayer.GetPlayBackRate(Handle, out rate),
                "Failed to get playback rate");
            return rate;
        }

        private void SetPlayPosition(long milliseconds, bool accurate, SeekCompletedCallback cb)
        {
            var err = NativePlayer.SetPlayPositionEx(Handle, milliseconds, accurate, cb, IntPtr.Zero);
            // An invalid argument is turned into ArgumentOutOfRangeException; every other error
            // goes through ThrowIfFailed.
            if (err == PlayerErrorCode.InvalidArgument)
            {
                throw new ArgumentOutOfRangeException(nameof(milliseconds), milliseconds, "The position is not valid.");
            }
            if (err != PlayerErrorCode.None)
            {
                Log.Error(LogTag, "Failed to set play position, " + (PlayerError)err);
            }
            
            PlayerErrorCodeExtensions.ThrowIfFailed(err, "Failed to set play position");
        }


        public new async Task SetPlayPositionAsync(long position, bool accurate)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            // The task finishes only when the native seek-completed callback fires. If the native
            // call fails, the exception is thrown here synchronously and the task is never
            // awaited.
            _setPlayPositionCallback = (_) =>
            {
                Log.Info(LogTag, "Native callback is called");
                // TrySetResult tolerates the callback firing more than once.
                taskCompletionSource.TrySetResult(true);
            };
            SetPlayPosition(position, accurate, _setPlayPositionCallback);

            await taskCompletionSource.Task;
        }


        /// <summary>
        /// Sets/Gets the preload mode of the player which identifies whether <see cref="Player"/> waits to seek 
        /// to proper position until preparation is completed.
        /// </summary>
        /// <seealso cref="PlayerPreloadMode"/>
        public PlayerPreloadMode PreloadMode
        {
            set
            {
                lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck,
                    PrivilegeChecker.platformPrivilege);

                ValidatePlayerState(PlayerState.Idle);
                PlayerErrorCodeExtensions.ThrowIfFailed(NativePlayer.SetPreloadMode(Handle, value), "Failed to set preloadmode");
            }
        }

        private object thisLock = new object();
        /// <summary>
        /// The privilege result is cached; once the check returns Allowed or Denied, it is not
        /// repeated for this player.
        /// </summary>
        private ResultOfPrivilegeCheck lastResultOfPfmPrivCheck =
            ResultOfPrivilegeCheck.NotDecidedYet;

        private DualMono _dualMono;

        /// <summary>
        /// Dual mono is given two monaural sound sources on one channel. It can select Audio Output Mode (main, sub, mixed, stereo etc. )
        /// </summary>
        public DualMono DualMono
        {
            get
            {
                lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck,
                    PrivilegeChecker.platformPrivilege);

                // Lazy creation under a lock, so concurrent getters share a single DualMono
                // instance.
                lock (thisLock)
                {
                    if (_dualMono == null)
                    {
                        _dualMono = new DualMono(this);
                    }
                }
                return _dualMono;
            }
        }

        /// <summary>
        /// Gets the setting object of display configurations such as scaling and visibility.
        /// </summary>
        public PlayerDisplaySettings DisplaySettings { get; }

        private VR360 _vr360;

        /// <summary>
        /// Gets the structure to control 360 video
        /// </summary>
        public VR360 VR360
        {
            get
            {
                lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck,
                    PrivilegeChecker.platformPrivilege);

                // Also created lazily under the lock; the VR360 constructor throws unless the
                // player is Idle.
                lock (thisLock)
                {
                    if (_vr360 == null)
                    {
                        _vr360 = new VR360(this);
                    }
                }
                return _vr360;
            }
        }

        /// <summary>
        /// Set applicationId to identify application which executes player
        /// </summary>
        /// <param name="applicationId">A key string which is designated by large set content provider for using a large set player resource.
        /// If the application can share player resource with other apps which use same applicationId, then a same resource can be allocated.
        /// It must be one defined in <see cref="PlayerAppId"/>
        /// </param>
        public void SetApplicationId(string applicationId)
        {
            lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck,
                PrivilegeChecker.platformPrivilege);

            ValidatePlayerState(PlayerState.Idle);
            PlayerErrorCodeExtensions.ThrowIfFailed(NativePlayer.SetAppID(Handle, applicationId),
                "Failed to set Application ID");
        }

        private AdaptiveStreamInfo _adaptiveStreamInfo;

        /// <summary>
        /// Accesses to <see cref="Tizen.TV.Multimedia.AdaptiveStreamInfo"/> object which 
        /// can control adaptive streaming.
        /// </summary>
        public AdaptiveStreamInfo AdaptiveStreamInfo
        {
            get
            {
                lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck,
                    PrivilegeChecker.platformPrivilege);

                // Also created lazily under the lock, so concurrent getters share a single
                // AdaptiveStreamInfo instance.
                lock (thisLock)
                {
                    if (_adaptiveStreamInfo == null)
                    {
                        _adaptiveStreamInfo = new AdaptiveStreamInfo(this);
                    }
                }
                return _adaptiveStreamInfo;
            }
        }

        /// <summary>
        /// Set a starting bitrate to avoid a more bitrate control based on network conditions when the <see cref = "Player"/> 
        /// is playing a live stream using HLS, Dash and so on.
        /// </summary>
        /// <param name="level">The highest bitrate of the live stream</param>
        public void SetStartBitrate(BitrateLevel level)
        {
            Log.Info(LogTag, $"{level}");
            ValidatePlayerState(PlayerState.Idle);
            // Sent as a custom URL option, for example "|STARTBITRATE=HIGHEST". A level missing
            // from the table throws KeyNotFoundException.
            PlayerErrorCodeExtensions.ThrowIfFailed(SetAdaptiveStreamingInfo(Handle,
                "|STARTBITRATE=" + StartBitrateLevelToString[level], PlayerAdaptiveInfo.UrlCustom),
                 "Failed to set resume time");
        }

        /// <summary>
        /// Set a starting bitrate to avoid a more bitrate control based on network conditions when the <see cref = "Player"/> 
        /// is playing a live stream using HLS, Dash and so on.
        /// </summary>
        /// <param name="bitrate">The highest bitrate of the live stream</param>
        public void SetStartBitrate(UInt32 bitrate)
        {
            Log.Info(LogTag, $"{bitrate}");
            ValidatePlayerState(PlayerState.Idle);
            // The numeric form sends the value as it is, for example "|STARTBITRATE=3000000".
            PlayerErrorCodeExtensions.ThrowIfFailed(SetAdaptiveStreamingInfo(Handle,
                "|STARTBITRATE=" + bitrate.ToString(), PlayerAdaptiveInfo.UrlCustom),
            "Failed to set resume time");
        }


        /// <summary>
        /// Maps BitrateLevel to the keyword sent to the native side; Middle is sent as "AVERAGE".
        /// </summary>
        static Dictionary<BitrateLevel, string> StartBitrateLevelToString = new Dictionary<BitrateLevel, string>
        {
            {BitrateLevel.Highest, "HIGHEST" },
            {BitrateLevel.Middle, "AVERAGE" },
            {BitrateLevel.Lowest, "LOWEST" }
        };


        /// <summary>
        /// Set the DRM for protected streaming through DASH, SmoothStreaming and so on.
        /// </summary>
        /// <param name="dmgr">The drm manager</param>
        /// <remarks>
        /// This is not supported in emulator and need a valid certificate
        /// issued under the end user licence agreement.
        /// </remarks>
        /// <exception cref="PlatformNotSupportedException">Emulator doesn't support.</exception>
        public void SetDrm(DRMManager dmgr)
        {
            // Always throws, whatever argument is passed.
            throw new PlatformNotSupportedException("DRM is not supported on emulator, please refer to the API reference");
        }
    }
}
