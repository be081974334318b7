using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// ProgramData provides the API to manipulate the Program information.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public class ProgramData
    {
        public enum Tag
        {
            ServiceId = 0,
            EventId = 1,
            StartTime = 2,
            Duration = 3,
            UTCStartTime = 4,
            UTCDuration = 5,
            Text = 6,
            EITTableId = 7,
            EITNumber = 8,
            FreeCAMode = 9,
            Language = 10,
            RunningState = 11,
            ProgramCRId = 12,
            SeriesCRId = 13,
            RecommendationCRId = 14,
            DescriporRAWDataLength = 15,
            DescriporRAWDataBuffer = 16,
            DescriporRAWDataTableId = 17,
            TransportStreamId = 18,
            OriginalNetworkId = 19,
            ProgramCompareData = 20,
            GuidanceType = 21,
            ContentInfo = 22,
            UserInfo = 23,
            PDSD = 24,
            ServiceProfile = 25,
            ExtendedEventItemVertor = 26,
            EPGRAWState = 27,
            ShortEventTextLen = 28,
            ExtendedTextIgnoredSymbolsLen = 29
        }

        public enum ComponentType
        {
            Invalid = -1,
            Video = 0,
            Audio = 1,
            Caption = 2,
            SuperImpose = 3,
            Max = 4,
        }

        /// <summary>
        /// Service ID where the program  is located.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.ServiceId)]
        private UInt64 serviceId;

        /// <summary>
        /// The Event ID of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.EventId)]
        private UInt16 eventId;

        /// <summary>
        /// The start time of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.StartTime)]
        private UInt32 starttime;

        /// <summary>
        /// The duration time of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.Duration)]
        private UInt32 duration;

        /// <summary>
        /// The UTC start time of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.UTCStartTime)]
        private UInt32 utcStarttime;

        /// <summary>
        /// The UTC duration time of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.UTCDuration)]
        private UInt32 utcDuration;

        /// <summary>
        /// The Text description of a event.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.Text)]
        private List<string> containTexts = new List<string>();

        /// <summary>
        /// The table ID of program's event information table.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.EITTableId)]
        private int eitTableId;

        /// <summary>
        /// The EIT number of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.EITNumber)]
        private byte eitNumber;

        /// <summary>
        /// Scrambled status of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.FreeCAMode)]
        private byte free_ca_mode;

        /// <summary>
        /// Language information of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.Language)]
        private uint language;

        /// <summary>
        /// Running status of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.RunningState)]
        private RunningStatus running_state;

        /// <summary>
        /// Contents Reference Identifier (CRID) of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.ProgramCRId)]
        private string programCRID;

        /// <summary>
        /// Contents Reference Identifier (CRID) of a series.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.SeriesCRId)]
        private List<string> seriesCRID = new List<string>();

        /// <summary>
        /// Contents Reference Identifier (CRID) of recommended program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.RecommendationCRId)]
        private List<string> recdCRID = new List<string>();

        /// <summary>
        /// The length of descriptor raw data.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.DescriporRAWDataLength)]
        private UInt16 DescriptorRawDataLength;

        /// <summary>
        /// The buffer of descriptor raw data.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.DescriporRAWDataBuffer)]
        private String DescriptorRawDataBuffer;

        /// <summary>
        /// Table ID of the descriptor raw data.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.DescriporRAWDataTableId)]
        private int DescriptorRawDataTableId;

        /// <summary>
        /// Transport stream ID of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.TransportStreamId)]
        private UInt16 TransportStreamId;

        /// <summary>
        /// Original network ID of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.OriginalNetworkId)]
        private UInt16 OriginalNetworkId;

        /// <summary>
        /// Program component data.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.ProgramCompareData)]
        private ProgramComponentData ProgComp;

        /// <summary>
        /// Guidance type of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.GuidanceType)]
        private UInt32 guidanceType;

        /// <summary>
        /// Content information of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.ContentInfo)]
        private List<ushort> Contents = new List<ushort>();

        /// <summary>
        /// User information of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.UserInfo)]
        private List<ushort> Users = new List<ushort>();

        /// <summary>
        /// PDSD value of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.PDSD)]
        private uint PDSD;

        /// <summary>
        /// Service profile of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.ServiceProfile)]
        private ServiceProfile ServiceProfile;

        /// <summary>
        /// The length of the program's ShortText.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.ShortEventTextLen)]
        private UInt32 ShortTextLen;

        /// <summary>
        /// The item of the extended event vector for EPG.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.ExtendedEventItemVertor)]
        private List<EventItem> extended_event_item_vector;

        /// <summary>
        /// The EPG raw state of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.EPGRAWState)]
        private EPGRawState EpgRawState;

        /// <summary>
        /// The Length of the extendedText without ignored symbols.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.ExtendedTextIgnoredSymbolsLen)]
        private UInt32 extendedTextIgnoredSymbolsLen;

        /// <summary>
        /// The list of UTF-16 character to replace in terms of the legal character
        /// </summary>
        private List<char> UNICODE_REPLACE = new List<char>()
        {
            '\u00AD', //EUC2UNI SOFT_HYPEN
            '\u007F' //EUC2UNI INVALID_CHAR
        };

        /// <summary>
        /// Get service ID where the program is located.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public ulong ServiceId
        {
            get { return serviceId; }
        }

        /// <summary>
        /// Gets event ID of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public ushort EventId
        {
            get { return eventId; }
        }

        /// <summary>
        /// Gets start time of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public uint StartTime
        {
            get { return starttime; }
        }

        /// <summary>
        /// Gets end time of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public uint EndTime
        {
            // Uses uint arithmetic, so a start time plus a duration that goes past uint.MaxValue
            // wraps around to a small value.
            get { return starttime + duration; }
        }

        /// <summary>
        /// Gets the length of the program in seconds.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public uint Duration
        {
            get { return duration; }
        }

        /// <summary>
        /// Gets the UTC time when the program will start.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public uint UtcStartTime
        {
            get { return utcStarttime; }
        }

        /// <summary>
        /// Gets the UTC time when the program will end.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public uint UtcEndTime
        {
            // Can wrap the same way as EndTime.
            get { return utcStarttime + utcDuration; }
        }

        /// <summary>
        /// Gets the UTC duraiton when the program is logned in seconds.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public uint UtcDuration
        {
            get { return utcDuration; }
        }

        /// <summary>
        /// Gets the title of the program..
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public Boolean Title(ref string title, ref int size)
        {
            return GetText(ref title, ref size, TextType.Title);
        }

        /// <summary>
        /// Gets the length of the title
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public UInt32 TitleLength()
        {
            return TextLength(TextType.Title);
        }

        /// <summary>
        /// Gets the extended text description of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public Boolean ExtendedText(ref string text, ref int size)
        {
            // A non-zero ignored-symbols length switches to the filtered copy, which strips soft
            // hyphens and DEL.
            if (extendedTextIgnoredSymbolsLen != 0)
            {
                //skip extended text's ignored symbol.
                return GetTextWithoutIgnoredSymbols(ref text, ref size, TextType.ExtendedText);
            }
            return GetText(ref text, ref size, TextType.ExtendedText);
        }

        /// <summary>
        /// Gets the length of extended text description.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public UInt32 ExtendedTextLength()
        {
            // extendedTextIgnoredSymbolsLen is a byte count, so it is halved to get UTF-16
            // characters; for example, a text of 100 characters with 6 ignored bytes gives 100 - 3
            // = 97. In unsigned arithmetic, a result that would fall below zero wraps to a large
            // value.
            return TextLength(TextType.ExtendedText) - extendedTextIgnoredSymbolsLen / sizeof(UInt16);
        }

        /// <summary>
        /// Gets the extended text description of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public Boolean ExtendedTextWithIgnoredSymbols(ref string text, ref int size)
        {
            return GetText(ref text, ref size, TextType.ExtendedText);
        }

        /// <summary>
        /// Gets the length of extended text description.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public UInt32 ExtendedTextWithIgnoredSymbolsLength()
        {
            return TextLength(TextType.ExtendedText);
        }

        /// <summary>
        /// Gets the short text description of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public Boolean ShortText(ref string text, ref int size)
        {
            // A zero short-text length returns an empty string and false without reading any text.
            if (ShortTextLen == 0)
            {
                text = string.Empty;
                return false;
            }

            // Both paths read from the ExtendedText slot, not a slot of its own for short text.
            if (extendedTextIgnoredSymbolsLen != 0)
            {
                //skip extended text's ignored symbol.
                return GetTextWithoutIgnoredSymbols(ref text, ref size, TextType.ExtendedText);
            }
            return GetText(ref text, ref size, TextType.ExtendedText);
        }

        /// <summary>
        /// Gets the length of short text description.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public UInt32 ShortTextLength()
        {
            // ShortTextLen is in bytes, so 40 gives 20 UTF-16 characters.
            return ShortTextLen / sizeof(UInt16);
        }

        /// <summary>
        /// Gets the guidance description of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public bool GetGuidance(ref string Guidance, ref int size)
        {
            return GetText(ref Guidance, ref size, TextType.GuidanceDesc);
        }

        /// <summary>
        /// Gets the length of Guidance description.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public UInt32 GuidanceLength()
        {
            return TextLength(TextType.GuidanceDesc);
        }

        /// <summary>
        /// Gets  the guidance type of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        private uint GetGuidanceType()
        {
            return guidanceType;
        }

        /// <summary>
        /// Gets a flag of the free CA mode of a event.
        /// </summary>
        /// <returns>
        ///  <c> True </c> if the event is free CA mode,
        ///  <c> False </c> if the event is not free of CA mode
        /// </returns>
        /// <since_tizen> 3 </since_tizen>
        private bool FreeCAMode()
        {
            if (free_ca_mode == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Gets the language code of the text description of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        private uint Language()
        {
            return language;
        }

        /// <summary>
        /// Gets the running status of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        private RunningStatus GetRunningStatus()
        {
            return running_state;
        }

        /// <summary>
        /// Gets the Contents Reference Identifier (CRID) of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        private bool GetProgramCRID(ref string out_crid)
        {
            out_crid = programCRID;
            // Throws NullReferenceException if programCRID was never set.
            return out_crid.Length != 0;
        }

        /// <summary>
        /// Gets the Contents Reference Identifier (CRID) of the program.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        private bool GetCRIDs(List<string> out_crids, CRIDType in_type)
        {
            switch (in_type)
            {
                case CRIDType.ProgramCRID:
                    out_crids.Clear();
                    out_crids.Add(programCRID);
                    break;
                case CRIDType.SeriesCRID:
                    // Each case fills the list the caller passed in.
                    out_crids.Clear();
                    out_crids.AddRange(seriesCRID);
                    break;
                case CRIDType.RecommendationCRID:
                    out_crids.Clear();
                    out_crids.AddRange(recdCRID);
                    break;
                default:
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Set the raw buffer and its length to PSI raw buffer
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        private Boolean SetDescriptorRawDataBuffer(String strBuffer, UInt16 buffer_length, int table_id_for_parsing)
        {
            // Resets to empty first, so a null buffer or a zero length leaves the data cleared.
            // The method returns false in both cases.
            DescriptorRawDataBuffer = null;
            DescriptorRawDataLength = 0;
            DescriptorRawDataTableId = -1;
            if (strBuffer != null && buffer_length > 0)
            {
                DescriptorRawDataBuffer = strBuffer;
                DescriptorRawDataLength = buffer_length;
                DescriptorRawDataTableId = table_id_for_parsing;
            }
            return false;
        }

        private UInt32 TextLength(TextType type)
        {
            int index = (int)type;
            // Texts are looked up by the TextType value used as a list index. A missing slot or a
            // null entry gives a length of 0.
            if (index >= containTexts.Count)
            {
                Logger.Debug($"containTexts doesn't contain the content, type={type}, texttype={index}, size={containTexts.Count}");
                return 0;
            }
            try
            {
                if (containTexts[index] == null)
                    return 0;
                else
                    return (UInt32)containTexts[index].Length;
            }
            catch (Exception)
            {
                Logger.Error("Exception: {e}, type={type}, texttype={texttype}, size={containTexts.Count}");
                return 0;
            }
        }

        private Boolean GetText(ref string text, ref int Length, TextType type)
        {
            // Only TextType values 0 to 4 are accepted.
            if (type < 0 || (int)type >= 5)
            {
                return false;
            }
            int index = (int)type;
            if (index >= containTexts.Count)
            {
                Logger.Debug($"containTexts doesn't contain the content, type={type}, texttype={index}, size={containTexts.Count}");
                Length = 0;
                return false;
            }
            try
            {
                if (containTexts[index] != null)
                {
                    // Length is the caller's capacity. If the text is longer, the text is cut to
                    // that many characters and the method returns false with Length unchanged, so
                    // the caller can call TextLength and try again.
                    if (Length < containTexts[index].Length)
                    {
                        text = containTexts[index].Substring(0, Length);
                        return false;
                    }
                    else
                    {
                        text = containTexts[index];
                        Length = containTexts[index].Length;
                        return true;
                    }
                }
                else
                {
                    Length = 0;
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.Error($"Exception: {e}, type={type}, texttype={index}, size={containTexts.Count}");
                Length = 0;
                return false;
            }
        }

        private Boolean GetTextWithoutIgnoredSymbols(ref string text, ref int length, TextType type)
        {
            int type_index = (int)type;
            // Indexed before the try block, so a missing slot throws ArgumentOutOfRangeException
            // to the caller instead of returning false.
            string str = containTexts[type_index];

            try
            {
                if (str != null)
                {
                    StringBuilder strbuilder = new StringBuilder(str.Length);
                    // remove the ignored symbol(reference ISO 13818-1)
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (!UNICODE_REPLACE.Contains(str[i]))
                        {
                            strbuilder.Append(str[i]);
                        }
                    }
                    str = strbuilder.ToString();

                    if (length < str.Length)
                    {
                        text = str.Substring(0, length);
                        return false;
                    }
                    else
                    {
                        text = str;
                        length = str.Length;
                        // Unlike GetText, an empty string that fits returns false.
                        return length != 0;
                    }
                }
                else
                {
                    length = 0;
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.Error($"Exception: {e}, type={type}, texttype={type_index}, size={containTexts.Count}");
                length = 0;
                return false;
            }
        }

        /// <summary>
        /// Deep copy: the lists are copied, and ProgComp and the event items are cloned. Strings
        /// and value fields are shared, which is harmless since they are immutable or copied by
        /// value.
        /// </summary>
        public object Clone()
        {
            var res = new ProgramData();
            res.serviceId = this.serviceId;
            res.eventId = this.eventId;
            res.starttime = this.starttime;
            res.duration = this.duration;
            res.utcStarttime = this.utcStarttime;
            res.utcDuration = this.utcDuration;
            res.eitTableId = this.eitTableId;
            res.eitNumber = this.eitNumber;
            res.free_ca_mode = this.free_ca_mode;
            res.language = this.language;
            res.running_state = this.running_state;
            res.DescriptorRawDataLength = this.DescriptorRawDataLength;
            res.DescriptorRawDataTableId = this.DescriptorRawDataTableId;
            res.TransportStreamId = this.TransportStreamId;
            res.OriginalNetworkId = this.OriginalNetworkId;
            res.guidanceType = this.guidanceType;
            res.PDSD = this.PDSD;
            res.ServiceProfile = this.ServiceProfile;
            res.ShortTextLen = this.ShortTextLen;
            res.containTexts = new List<string>(this.containTexts);
            res.programCRID = this.programCRID;
            res.seriesCRID = new List<string>(this.seriesCRID);
            res.recdCRID = new List<string>(this.recdCRID);
            res.DescriptorRawDataBuffer = this.DescriptorRawDataBuffer;
            res.extendedTextIgnoredSymbolsLen = this.extendedTextIgnoredSymbolsLen;
            if (this.ProgComp != null)
            {
                res.ProgComp = this.ProgComp.Clone() as ProgramComponentData;
            }
            res.Contents = new List<ushort>(this.Contents);
            res.Users = new List<ushort>(this.Users);
            if (this.extended_event_item_vector != null)
            {
                res.extended_event_item_vector = this.extended_event_item_vector.Select(item => (EventItem)item.Clone()).ToList();
            }
            res.EpgRawState = this.EpgRawState;
            return res;
        }
    }
}
