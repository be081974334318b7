using System;
using System.Runtime.InteropServices;
using static Interop.NativePlayer;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Provides data for the <see cref="Player.SubtitleExtentionUpdated"/> event.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public abstract class SubtitleExtentionUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// The parsed attributes are kept so that derived constructors can read the type-specific
        /// values after the base constructor has run.
        /// </summary>
        internal SubtitleAttribute[] _attributes;
        internal static string LogTag = "Tizen.Multimedia.Player";

        /// <summary>
        /// Base class for subtitle events. It reads the shared timing and index attributes, and
        /// derived classes read the rest.
        /// </summary>
        internal SubtitleExtentionUpdatedEventArgs(ulong duration, uint attributeCount, IntPtr attributes)
        {

            Duration = duration;

            Log.Info(LogTag, "Duration " + (Duration) + " Attribute count " + (attributeCount));

            // An attribute count of zero gives an empty array, and Start, Stop and
            // ExternalSubtitleIndex keep their defaults.
            _attributes = new SubtitleAttribute[attributeCount];

            for (int i = 0; i < attributeCount; ++i)
            {
                try
                {
                    // The attributes argument is an array of pointers. Entry i is read at offset i
                    // times the pointer size, which is 8 bytes per entry on a 64-bit process, and
                    // each entry is then marshalled into a SubtitleAttribute.
                    _attributes[i] = Marshal.PtrToStructure<SubtitleAttribute>(Marshal.ReadIntPtr(attributes, Marshal.SizeOf<IntPtr>() * i));

                    Log.Info(LogTag, "Attribute type " + _attributes[i].Type);

                    switch (_attributes[i].Type)
                    {
                        // If the index attribute is not present, ExternalSubtitleIndex stays 0.
                        case PlayerSubtitleAttributeType.EXSUB_INDEX:
                            ExternalSubtitleIndex = _attributes[i].ExternalSubtitleIndex;
                            break;

                        case PlayerSubtitleAttributeType.TIMESTAMP:
                            // Start and Stop are set from the same TIMESTAMP attribute. If no such
                            // attribute is present, both stay null.
                            Start = new SubtileTimestamp(_attributes[i].StartPosition, _attributes[i].StartTime);
                            Stop = new SubtileTimestamp(_attributes[i].StopPosition, _attributes[i].EndTime);
                            break;
                    }
                }

                catch (Exception e)
                {
                    Log.Error(LogTag, "exception " + e);
                    throw e;
                }
            }
        }

        /// <summary>
        /// Gets the duration of the subtitle to display in milliseconds.
        /// </summary>
        /// <value>
        /// An unsigned long containing the duration.
        /// </value>
        /// <since_tizen> 6 </since_tizen>
        public ulong Duration { get; }

        /// <summary>
        /// Gets the start timestamp of the subtitle.
        /// </summary>
        /// <value>
        /// A <see cref="SubtileTimestamp"/> object containing the timestamp informations.
        /// </value>
        /// <since_tizen> 6 </since_tizen>
        public SubtileTimestamp Start { get; }

        /// <summary>
        /// Gets the end timestamp of the subtitle.
        /// </summary>
        /// <value>
        /// A <see cref="SubtileTimestamp"/> object containing the timestamp informations.
        /// </value>
        /// <since_tizen> 6 </since_tizen>
        public SubtileTimestamp Stop { get; }

        /// <summary>
        /// Gets the current index of the subtitle in the list of subtitle files set by <see cref="Player.SetExternalSubtitlePath(string)"/>.
        /// The index value begins from 0 and is incremented by 1 for each file in the list.
        /// </summary>
        /// <value>
        /// An integer for index.
        /// A positive number >= 0 indicates the current subtitle index.
        /// </value>
        /// <remarks>
        /// If subtitle file for index N has problem in parsing, PlayerSubtitleUpdated is emitted for N with TEXT_UDATED.
        /// FILE_PATH attribute won't be available in the attributes parameter of PlayerSubtitleUpdatedCallback.
        /// EXSUB_INDEX attribute is always available.
        /// 
        /// In case of invalid index request via SetSubtitleIndex(),
        /// user could get subtitle update callback with empty subtitle string and EXSUB_INDEX attribute.
        /// </remarks>
        /// <since_tizen> 6 </since_tizen>
        public int ExternalSubtitleIndex { get; }

        /// <summary>
        /// Contains the information of subtitle timestamp.
        /// </summary>
        public class SubtileTimestamp
        {
            /// <summary>
            /// The native time string is kept as is, and ToString returns it.
            /// </summary>
            internal string _time;

            /// <summary>
            /// The time for this subtitle snapshot.
            /// </summary>
            public uint Time { get; }

            /// <summary>
            /// Pairs the numeric time with the text form that the native layer supplied.
            /// </summary>
            internal SubtileTimestamp(uint time, string stringTime)
            {
                Time = time;
                _time = stringTime;
            }

            /// <summary>
            /// Gets the time of this subtile snapshot.
            /// </summary>
            /// <returns>The string of time.</returns>
            public override string ToString()
            {
                return _time;
            }
        };
    }

    /// <summary>
    /// Image subtitle. The bitmap size is derived from the region attributes.
    /// </summary>
    public class ImageSubtitleUpdatedEventArgs : SubtitleExtentionUpdatedEventArgs
    {
        internal ImageSubtitleUpdatedEventArgs(ulong duration, IntPtr sub, uint attributeCount, IntPtr attributes) : base(duration, attributeCount, attributes)
        {
            Log.Info(LogTag, "Image");
            int x = 0;
            int y = 0;
            int width = 0;
            int height = 0;

            // Region values arrive as floats and are truncated to int. For example, 12.9 becomes
            // 12.
            for (uint i = 0; i < attributeCount; ++i)
            {
                switch (_attributes[i].Type)
                {
                    case PlayerSubtitleAttributeType.REGION_HEIGHT:
                        height = (int)_attributes[i].UnionData._float;
                        break;

                    case PlayerSubtitleAttributeType.REGION_WIDTH:
                        width = (int)_attributes[i].UnionData._float;
                        break;

                    case PlayerSubtitleAttributeType.REGION_X_POS:
                        x = (int)_attributes[i].UnionData._float;
                        break;

                    case PlayerSubtitleAttributeType.REGION_Y_POS:
                        y = (int)_attributes[i].UnionData._float;
                        break;
                }
            }

            // A region attribute that is not present keeps its value of 0.
            Region = new Tizen.Multimedia.Rectangle(x, y, width, height);

            // The size assumes 4 bytes per pixel. For example, 100 by 20 gives 8000 bytes. If the
            // width or height is 0, no bitmap is copied and Subtitle stays null.
            int subSize = width * height * 4;

            if (subSize > 0)
            {
                Subtitle = new byte[subSize];
                Marshal.Copy(sub, Subtitle, 0, subSize);
            }
        }

        /// <summary>
        /// Gets the array containing actual subtitle.
        /// </summary>
        /// <value>
        /// A byte array for the subtitle.
        /// </value>
        /// <since_tizen> 6 </since_tizen>
        public byte[] Subtitle { get; }

        /// <summary>
        /// Gets the display region of the subtitle.
        /// </summary>
        /// <value>
        /// A <see cref="Tizen.Multimedia.Rectangle"/> object containing the display region informations.
        /// </value>
        /// <since_tizen> 6 </since_tizen>
        public Tizen.Multimedia.Rectangle Region { get; }
    }
    /// <summary>
    /// Text subtitle. Reads the string and the font styling attributes.
    /// </summary>
    public class TextSubtitleUpdatedEventArgs : SubtitleExtentionUpdatedEventArgs
    {
        internal TextSubtitleUpdatedEventArgs(ulong duration, IntPtr sub, uint attributeCount, IntPtr attributes) : base(duration, attributeCount, attributes)
        {
            Log.Info(LogTag, "Text");
            // The font is created before the loop, so styles that are not present keep their
            // default values.
            Font = new SubtitleFont();

            // The text is decoded as ANSI up to the terminating zero.
            Subtitle = Marshal.PtrToStringAnsi(sub);

            for (uint i = 0; i < attributeCount; ++i)
            {
                switch (_attributes[i].Type)
                {
                    case PlayerSubtitleAttributeType.FONT_FAMILY:
                        Font.FontFamily = Marshal.PtrToStringAnsi(_attributes[i].UnionData._str);
                        break;

                    case PlayerSubtitleAttributeType.FONT_SIZE:
                        // The size arrives as a float and is truncated to int. For example, 24.7
                        // becomes 24.
                        Font.Size = (int)_attributes[i].UnionData._float;
                        break;

                    case PlayerSubtitleAttributeType.FONT_WEIGHT:
                        Font.Weight = _attributes[i].UnionData._int;
                        break;

                    case PlayerSubtitleAttributeType.FONT_STYLE:
                        Font.Style = _attributes[i].UnionData._int;
                        break;

                    case PlayerSubtitleAttributeType.FONT_COLOR:
                        Font.Color = _attributes[i].UnionData._int;
                        break;

                    case PlayerSubtitleAttributeType.FONT_BG_COLOR:
                        Font.BackgroundColor = _attributes[i].UnionData._int;
                        break;

                    case PlayerSubtitleAttributeType.FONT_OPACITY:
                        Font.Opacity = _attributes[i].UnionData._float;
                        break;

                    case PlayerSubtitleAttributeType.FONT_BG_OPACITY:
                        Font.BackgroundOpacity = _attributes[i].UnionData._float;
                        break;

                    case PlayerSubtitleAttributeType.FONT_TOC:
                        Font.TextOutlineColor = _attributes[i].UnionData._int;
                        break;

                    case PlayerSubtitleAttributeType.FONT_TOT:
                        Font.TextOutlineThickness = _attributes[i].UnionData._int;
                        break;

                    case PlayerSubtitleAttributeType.FONT_TOBR:
                        Font.TextOutlineBlurRadius = _attributes[i].UnionData._int;
                        break;

                    case PlayerSubtitleAttributeType.FONT_V_ALIGN:
                        Font.VerticalAlign = _attributes[i].UnionData._int;
                        break;

                    case PlayerSubtitleAttributeType.FONT_H_ALIGN:
                        Font.HorizontalAlign = _attributes[i].UnionData._int;
                        break;

                }
            }
        }


        /// <summary>
        /// Gets the C style string of actual subtitle.
        /// </summary>
        /// <value>
        /// A string for the subtitle.
        /// </value>
        /// <since_tizen> 6 </since_tizen>
        public string Subtitle { get; }

        /// <summary>
        /// The font is internal, so it is not exposed in the public API.
        /// </summary>
        internal SubtitleFont Font { get; }

        internal class SubtitleFont
        {
            /// <summary>
            /// The font family.
            /// </summary>
            public string FontFamily { get; internal set; }
            /// <summary>
            /// The font pt size.
            /// </summary>
            public int Size { get; internal set; }
            /// <summary>
            /// The font weight. 
            /// 
            /// [EX_SUBTITLE_FONT_WEIGHT_LIGHTER|EX_SUBTITLE_FONT_WEIGHT_NORMAL|EX_SUBTITLE_FONT_WEIGHT_BOLDER|]
            /// [EX_SUBTITLE_FONT_WEIGHT_BOLD]
            /// </summary>
            public int Weight { get; internal set; }
            /// <summary>
            /// The font style.
            /// 
            /// [EX_SUBTITLE_FONT_STYLE_NORMAL|EX_SUBTITLE_FONT_STYLE_ITALIC|EX_SUBTITLE_FONT_STYLE_OBLIQUE]
            /// </summary>
            public int Style { get; internal set; }
            /// <summary>
            /// The font color in RGBA form. 
            /// Byte 0: Red, Byte 1: Green, Byte 2: Blue, Byte 3: Alpha.
            /// </summary>
            public int Color { get; internal set; }
            /// <summary>
            /// The font background color in RGBA form. 
            /// Byte 0: Red, Byte 1: Green, Byte 2: Blue, Byte 3: Alpha.
            /// </summary>
            public int BackgroundColor { get; internal set; }
            /// <summary>
            /// The font Opacity. (0.0 - 1.0)
            /// </summary>
            public float Opacity { get; internal set; }
            /// <summary>
            /// The font background opacity. (0.0 - 1.0)
            /// </summary>
            public float BackgroundOpacity { get; internal set; }
            /// <summary>
            /// The font text outline color. 
            /// Byte 0: Red, Byte 1: Green, Byte 2: Blue, Byte 3: Alpha.
            /// </summary>
            public int TextOutlineColor { get; internal set; }
            /// <summary>
            /// The font text outline thickness.
            /// </summary>
            public int TextOutlineThickness { get; internal set; }
            /// <summary>
            /// The font text outline blur radius.
            /// </summary>
            public int TextOutlineBlurRadius { get; internal set; }
            /// <summary>
            /// The font vertical align.
            /// 
            /// 0 - [EX_SUBTITLE_ALIGN_TOP|EX_SUBTITLE_ALIGN_MIDDLE|EX_SUBTITLE_ALIGN_LEFT]
            /// 1 - [EX_SUBTITLE_ALIGN_BOTTOM|EX_SUBTITLE_ALIGN_CENTER|EX_SUBTITLE_ALIGN_RIGHT]
            /// </summary>
            public int VerticalAlign { get; internal set; }
            /// <summary>
            /// The font horizontal align.
            /// 
            /// 0 - [EX_SUBTITLE_ALIGN_TOP|EX_SUBTITLE_ALIGN_MIDDLE|EX_SUBTITLE_ALIGN_LEFT]
            /// 1 - [EX_SUBTITLE_ALIGN_BOTTOM|EX_SUBTITLE_ALIGN_CENTER|EX_SUBTITLE_ALIGN_RIGHT]
            /// </summary>
            public int HorizontalAlign { get; internal set; }
        };
    }
}
