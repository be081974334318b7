/*
 * Connects TV-specific native player notifications to .NET events. At preparation the
 * plugin-missed, extended-subtitle and other-event callbacks are registered on the native handle,
 * and each native call is turned into a typed event raised on this player. Each lambda is stored
 * in a field so the delegate stays referenced while native code can still call it. Audio spectrum
 * subscriptions pass a privilege check before reaching a private backing event, which spectrumCB
 * raises.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using static Interop.NativePlayer;
using NativePlayer = Interop.NativePlayer;

namespace Tizen.TV.Multimedia
{
    public partial class Player
    {
        /// <summary>
        /// Reached from OnPreparing after the base preparation step. A failed registration throws
        /// out of ThrowIfFailed and skips the registrations after it.
        /// </summary>
        private void RegisterTvCallbacks()
        {
            Log.Info(LogTag, "RegisterTvCallbacks");
            RegisterPluginMissedCallback();
            RegisterSubtitleExtentionUpdatedCallback();
            RegisterOtherEventCallback();
        }
        /// <summary>
        /// Occurs when the player's source bitrate is changed.
        /// </summary>
        public event EventHandler<SourceBitrateChangedEventArgs> SourceBitrateChanged;


        /// <summary>
        /// Values are implicit from 0 in declaration order and are cast from the raw native type
        /// number, so reordering or inserting members changes which native message lands in which
        /// case.
        /// </summary>
        private enum PlayerMessageType
        {
            None, /**< None */
            ResolutionChanged, /**< Video resolution changed. The message delivered from the playback engine during playback. PARM is 4byte length (ex) 0x07800438 = the highest 4byte is width, the lowest 4byte is height) */
            AdEnd,
            AdStart,
            RenderDone, /**< Rendering operation completed. The message delivered from the back-end when the rendering operation done. PARM is PlayerRenderPathState */
            BitrateChanged, /**< Bitrate is changed. The message delivered from the playback engine when bitrate is changed. */
        }

        /// <summary>
        /// Mirrors the native message as a character pointer followed by a length; ToString reads
        /// exactly length bytes as ANSI text instead of stopping at a terminator.
        /// </summary>
        private struct MessageParam
        {
            private unsafe char* data;
            private int length;
            public unsafe override string ToString()
            {
                return Marshal.PtrToStringAnsi((IntPtr)data, length);
            }
        }

        private void RegisterOtherEventCallback()
        {
            _otherEventCallback = (type, message, _) =>
            {
                PlayerMessageType msgType = (PlayerMessageType)type;

                // Only BitrateChanged is acted on; every other value, including the defined ones,
                // reaches the warning branch.
                switch (msgType)
                {
                    case PlayerMessageType.BitrateChanged:
                        // Parse failures and exceptions thrown by subscribers are caught and
                        // logged here, so none of them propagate back to the native caller.
                        try
                        {
                            var msg = Marshal.PtrToStructure<MessageParam>(message);
                            string msgString = msg.ToString();
                            // Takes the text after the last colon, so "bitrate:4000000" yields
                            // 4000000. With no colon, LastIndexOf gives -1, the start becomes 0
                            // and the whole string is parsed.
                            uint bitrate = uint.Parse(msgString.Substring(msgString.LastIndexOf(':') + 1));
                            Log.Info(LogTag, "new bitrate: " + bitrate);
                            SourceBitrateChanged?.Invoke(this, new SourceBitrateChangedEventArgs(bitrate));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(LogTag, ex.ToString());
                        }
                        break;

                    default:
                        Log.Warn(LogTag, $"Unknown event type: {msgType}");
                        break;
                }
            };
            PlayerErrorCodeExtensions.ThrowIfFailed(SetOtherEventCB(Handle, _otherEventCallback, IntPtr.Zero),
                "Failed to set OtherEvent callback");
        }

        /// <summary>
        /// Occurs when the plugin is missed during preparing.
        /// </summary>
        public event EventHandler<PluginMissedEventArgs> PluginMissed;

        private void RegisterPluginMissedCallback()
        {
            _missedPluginTypeCallback = (PlayerMissedPluginType type, string message, IntPtr _) =>
            {
                // Values outside the enum are dropped without logging or raising the event.
                if (!Enum.IsDefined(type.GetType(), type))
                {
                    return;
                }

                if (type == PlayerMissedPluginType.VideoDecoder)
                {
                    PluginMissed?.Invoke(this, new VideoDecoderMissedEventArgs(message));
                }
                else if (type == PlayerMissedPluginType.AudioDecoder)
                {
                    PluginMissed?.Invoke(this, new AudioDecoderMissedEventArgs(message));
                }
                else
                {
                    Log.Warn(LogTag, "Unknown plugin type");
                }
            };

            PlayerErrorCodeExtensions.ThrowIfFailed(
              NativePlayer.SetMissedPluginInfoCB(Handle, _missedPluginTypeCallback, IntPtr.Zero),
              "Failed to set PluginMissed callback");
        }


        /// <summary>
        /// Occurs when the new AudioSpectrum data is available.
        /// </summary>
        public event EventHandler<AudioSpectrumEventArgs> AudioSpectrum
        {
            add
            {
                // Subscribing or unsubscribing needs the platform privilege; a denied check throws
                // MethodAccessException before the handler list changes.
                lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck, PrivilegeChecker.platformPrivilege);
                _audioSpectrum += value;
            }
            remove
            {
                lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck, PrivilegeChecker.platformPrivilege);
                _audioSpectrum -= value;
            }
        }
        event EventHandler<AudioSpectrumEventArgs> _audioSpectrum;
        /// <summary>
        /// Forwards the native band buffer pointer and its size unchanged to the event arguments;
        /// with no subscribers nothing happens.
        /// </summary>
        void spectrumCB(IntPtr userData, IntPtr bands, int size)
        {
            _audioSpectrum?.Invoke(this, new AudioSpectrumEventArgs(bands, size));
        }
    }
}
