/*
 * Converts a native player error code into an exception. None returns silently; every other code
 * is logged and then thrown as a format, codec or invalid-operation exception, or as whatever the
 * base player maps the code to, with InvalidOperationException used when that mapping gives null.
 */
using System;
using Tizen.Multimedia;
using static Interop.NativePlayer;

namespace Tizen.TV.Multimedia
{
    internal static class PlayerErrorCodeExtensions
    {
        internal static void ThrowIfFailed(this PlayerErrorCode err, string message)
        {
            if (err == PlayerErrorCode.None)
            {
                return;
            }
            Log.Error(Player.LogTag, $"error code:{err}, {message}");

            string eMsg = $"{message ?? "Operation failed"} : {err.ToString()}.";

            switch (err)
            {
                case PlayerErrorCode.NotSupportFormat:
                    throw new FileFormatException(eMsg);
                case PlayerErrorCode.NotSupportedAudioCodecEx:
                    throw new CodecNotSupportedException(CodecKind.Audio);
                case PlayerErrorCode.NotSupportedVideoCodecEx:
                    throw new CodecNotSupportedException(CodecKind.Video);
                case PlayerErrorCode.DrmInfo:
                    throw new InvalidOperationException(eMsg);
                default:
                    // This branch passes the caller's raw message rather than eMsg, so the error
                    // code name is not appended.
                    Exception e = Player.GetPublicException((int)err, message);

                    if (e != null)
                    {
                        throw e;
                    }

                    throw new InvalidOperationException(eMsg);
            }
        }
    }
}
