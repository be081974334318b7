/*
 * Classifies a media URI by scheme and trailing extension into one of seven integer kinds, which
 * later calls use to ask whether the source is adaptive or DASH streaming.
 */
using System;

namespace Tizen.TV.Multimedia
{
    internal class PlayerUriType
    {
        private const string LogTag = Player.LogTag;
        internal const int NotStreaming = 0;
        internal const int NormalStreaming = 1;
        internal const int DashStreaming = 2;
        internal const int HlsStreaming = 3;
        internal const int SsStreaming = 4;
        internal const int WvStreaming = 5;
        internal const int VobStreaming = 6;

        /// <summary>
        /// Indexed by the type constants above, so their values must stay 0 to 6 in this order.
        /// </summary>
        private string[] _streamingType = { "Undefined", "Normal", "Dash", "HLS", "SS", "WV", "Vob" };

        private int _type = -1;

        internal PlayerUriType(String uri)
        {
            // Lowercasing makes scheme and extension matching case-insensitive; a null uri throws
            // here.
            String URI = uri.ToLower();

            if (URI.StartsWith("http://") || URI.StartsWith("https://"))
            {
                int dotIndex = URI.LastIndexOf('.');
                string extension = dotIndex < 0 ? string.Empty : URI.Substring(dotIndex).TrimEnd();

                if (extension.Equals(".mpd") || extension.Equals(".xml"))
                {
                    _type = DashStreaming;
                }
                else if (extension.Equals(".m3u8"))
                {
                    _type = HlsStreaming;
                }
                else if (extension.Equals(".vob"))
                {
                    _type = VobStreaming;
                }
                else if (extension.Equals(".wvm"))
                {
                    _type = WvStreaming;
                }
                else if (extension.Equals(".ism/manifest") || extension.Equals(".isml/manifest"))
                {
                    _type = SsStreaming;
                }
                else
                {
                    _type = NormalStreaming;
                }
                Log.Info(LogTag, $"Type {_streamingType[_type]} Streming");
            }
            else
            {
                // Any URI without an http or https scheme, such as a local file path, is
                // NotStreaming and is not logged.
                _type = NotStreaming;
            }
        }

        internal bool isAdaptiveStream()
        {
            // True for every kind except NotStreaming and NormalStreaming.
            if (_type == DashStreaming || _type == HlsStreaming || _type == VobStreaming || _type == WvStreaming
                 || _type == SsStreaming)
                return true;
            return false;
        }

        internal bool isDashStreaming()
        {
            if (_type == DashStreaming)
                return true;
            return false;
        }
    }
}
