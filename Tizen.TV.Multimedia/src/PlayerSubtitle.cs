/*
 * Adds TV subtitle controls to the player. Encoding, external subtitle file type and index are
 * pushed to the native handle after the platform privilege check, and subtitle packets arrive
 * through an extended native callback that is split into text and image events.
 */
using System;
using System.Text;
using static Interop.NativePlayer;
using NativePlayer = Interop.NativePlayer;

namespace Tizen.TV.Multimedia
{
    public partial class Player 
    {
        /// <summary>
        /// Sets/Gets the text encoding type of a subtitle stream to the <see cref="Player"/>.
        /// </summary>
        /// <seealso cref="PlayerSubtitleEncodingType"/>
        public PlayerSubtitleEncodingType SubtiltleEncoding
        {
            set
            {
                lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck,
                    PrivilegeChecker.platformPrivilege);

                PlayerErrorCodeExtensions.ThrowIfFailed(NativePlayer.SetSubtitleEncoding(Handle, value),
                    "Failt to set Subtitle Encoding");
            }
        }

        /// <summary>
        /// Sets/Gets the external subtitle setting to <see cref="Player"/>. 
        /// </summary>
        /// <seealso cref="PlayerSubtitleFileType"/>
        public new void SetSubtitle(string path, PlayerSubtitleFileType fileType)
        {
            lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck,
                PrivilegeChecker.platformPrivilege);

            // The base call sets the path first; if it throws, the file type below is never sent.
            base.SetSubtitle(path);

            // The file type is sent under the "exsub_mode" key, while ExternalSubtitleIndex uses
            // the same native call with "exsub_index", so only the key tells the native side what
            // the value means.
            var param = new NativePlayer.ExtSubInfo(fileType);
            PlayerErrorCodeExtensions.ThrowIfFailed(NativePlayer.SetExtSubtitleInfo(Handle, "exsub_mode", ref param), 
                "Failed to set ExtSubtitleInfo");
        }

        public int ExternalSubtitleIndex
        {
            set
            {
                lastResultOfPfmPrivCheck.DoAction(ref lastResultOfPfmPrivCheck,
                    PrivilegeChecker.platformPrivilege);

                var param = new NativePlayer.ExtSubInfo(value);
                PlayerErrorCodeExtensions.ThrowIfFailed(NativePlayer.SetExtSubtitleInfo(Handle, "exsub_index", ref param),
                    "Failed to set ExtSubtitleInfo");
            }
        }

        /// <summary>
        /// Occurs when new subtitle packet is updated.
        /// </summary>
        public event EventHandler<SubtitleExtentionUpdatedEventArgs> SubtitleUpdated;

        /// <summary>
        /// Runs during preparation from RegisterTvCallbacks; the delegate field keeps the lambda
        /// referenced for the native side.
        /// </summary>
        void RegisterSubtitleExtentionUpdatedCallback()
        {
            _subtitleUpdatedCallback = (duration, sub, type, attriCount, attri, _) =>
            {
                Log.Info(LogTag, $"duration : {duration} type :{type}, Attribute Count : {attriCount}");
                // Any contents type other than Text, not only images, produces
                // ImageSubtitleUpdatedEventArgs.
                if (type == PlayerSubtitleContentsType.Text)
                {
                    SubtitleUpdated?.Invoke(this, new TextSubtitleUpdatedEventArgs(duration, sub,
                        attriCount, attri));
                }
                else
                {
                    SubtitleUpdated?.Invoke(this, new ImageSubtitleUpdatedEventArgs(duration, sub,
                      attriCount, attri));
                }
            };

            // The standard subtitle callback is unset first, leaving the extended callback as the
            // one registered; if unsetting fails, the extended one is never set.
            PlayerErrorCodeExtensions.ThrowIfFailed(NativePlayer.UnsetSubtitleUpdatedCb(Handle),
                "Failed to unset public subtitle callback");
            PlayerErrorCodeExtensions.ThrowIfFailed(
             NativePlayer.SetSubtitleUpdatedCbEx(Handle, _subtitleUpdatedCallback, IntPtr.Zero),
             "Failed to set subtitle ex callback");
        }
    }
}
