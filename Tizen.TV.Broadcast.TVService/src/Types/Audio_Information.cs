/*
 * Holds plain descriptors for an audio track, a video stream and a display resolution, and a
 * builder that collects query conditions keyed by integer column ids. Each descriptor starts from
 * fixed "unset" values, which the constructor, Initialize or a copy constructor supply. Audio and
 * video descriptors compare by value through their == operators, and Equals defers to those
 * operators. Private fields carry a Tag attribute naming a member of the class's nested Tag enum.
 * CriteriaHelper only stores what its methods are given, turning every value into a string so that
 * later use sees one form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tizen.TV.Broadcast.TVService.Types
{
#pragma warning disable 1591
    /// <summary>
    /// Describes one audio component: language, codec, PID, mode, component tag, type, two names
    /// and an AC-4 preselection id. The two names are kept as big-endian UTF-16 byte arrays and
    /// exposed as strings.
    /// </summary>
    public class AudioInformation
    {
        /// <summary>
        /// This describes the member variable tag name.
        /// </summary>
        public enum Tag
        {
            /// <summary>
            /// Numbered from 0 in declaration order, so inserting a member before AC4PreselectionId
            /// shifts the numbers that the [Tag] attributes below resolve to.
            /// </summary>
            MultiSound = 0,
            DecodeType,
            PID,
            AudioMode,
            ComponentTag,
            AudioType,
            AudioName,
            APDPresentationName,
            AC4PreselectionId,
        }

        /// <summary>
        /// These are byte counts, not characters: 4 bytes hold two UTF-16 code units and 64 hold
        /// 32. They only size the default zero-filled buffers, and the setters do not enforce them.
        /// </summary>
        private const int MAX_AUDIO_NAME_LENGTH = 4;
        private const int MAX_APD_PRESENTATION_NAME_LENGTH = 64;
        [Tag(Tag.MultiSound)]
        private LanguageCode _multiSound;

        [Tag(Tag.DecodeType)]
        private AudioEncodeType _decodeType;

        [Tag(Tag.PID)]
        private uint _pid;

        [Tag(Tag.AudioMode)]
        private MultiSoundMode _audioMode;

        [Tag(Tag.ComponentTag)]
        private Int32 _componentTag;

        [Tag(Tag.AudioType)]
        private AudioType _audioType;

        [Tag(Tag.AC4PreselectionId)]
        private byte _ac4PreselectionId;

        [Tag(Tag.AudioName)]
        private byte[] _audioName = new byte[MAX_AUDIO_NAME_LENGTH];

        [Tag(Tag.APDPresentationName)]
        private byte[] _apdPresentationName = new byte[MAX_APD_PRESENTATION_NAME_LENGTH];

        /// <summary>
        /// Sets the "unset" markers: -1 for componentTag, 65535 for pid, Invalid or Unknown for the
        /// enums, and zero-filled name buffers that read back as empty strings.
        /// </summary>
        public AudioInformation()
        {
            _multiSound = LanguageCode.Undefined;
            _decodeType = AudioEncodeType.Unknown;
            // pid is a uint, but its unset marker is the 16-bit maximum, 65535, which matches the
            // PID defaults in VideoInformation.
            _pid = UInt16.MaxValue;
            _audioMode = MultiSoundMode.Unknown;
            _componentTag = -1;
            _audioType = Types.AudioType.Invalid;
            _audioName = new byte[MAX_AUDIO_NAME_LENGTH];
            _apdPresentationName = new byte[MAX_APD_PRESENTATION_NAME_LENGTH];
            _ac4PreselectionId = 0;
        }

        /// <summary>
        /// Copies scalars directly but rebuilds the name arrays from the decoded strings. Trailing
        /// NUL padding is therefore dropped: a default source's 4 zero bytes read as "", so the
        /// copy gets an empty array. The two still compare equal because == compares the strings. A
        /// null argument throws on the first property read.
        /// </summary>
        public AudioInformation(AudioInformation that)
        {
            _multiSound = that.multiSound;
            _decodeType = that.decodeType;
            _pid = that.pid;
            _audioMode = that.audioMode;
            _componentTag = that.componentTag;
            _audioType = that.audioType;
            _audioName = Encoding.BigEndianUnicode.GetBytes(that.audioName);
            _apdPresentationName = Encoding.BigEndianUnicode.GetBytes(that.apdPresentationName);
            _ac4PreselectionId = that.ac4PreselectionId;
        }

        /// <summary>
        /// Restores the same values the parameterless constructor sets, with fresh name buffers,
        /// and always returns true.
        /// </summary>
        public bool Initialize()
        {
            _multiSound = LanguageCode.Undefined;
            _decodeType = AudioEncodeType.Unknown;
            _pid = UInt16.MaxValue;
            _audioMode = MultiSoundMode.Unknown;
            _componentTag = -1;
            _audioType = Types.AudioType.Invalid;
            _audioName = new byte[MAX_AUDIO_NAME_LENGTH];
            _apdPresentationName = new byte[MAX_APD_PRESENTATION_NAME_LENGTH];
            _ac4PreselectionId = 0;
            return true;
        }

        public LanguageCode multiSound
        {
            get { return _multiSound; }
            set { _multiSound = value; }
        }

        public AudioEncodeType decodeType
        {
            get { return _decodeType; }
            set { _decodeType = value; }
        }

        public uint pid
        {
            get { return _pid; }
            set { _pid = value; }
        }

        public MultiSoundMode audioMode
        {
            get { return _audioMode; }
            set { _audioMode = value; }
        }

        public Int32 componentTag
        {
            get { return _componentTag; }
            set { _componentTag = value; }
        }

        public AudioType audioType
        {
            get { return _audioType; }
            set { _audioType = value; }
        }

        /// <summary>
        /// Decodes the whole buffer as big-endian UTF-16, then cuts at the first NUL. For example,
        /// the default 4 zero bytes decode to two NUL characters, IndexOf returns 0, and the result
        /// is "". A name stored by the setter has no NUL, so it comes back whole.
        /// </summary>
        public string audioName
        {
            get
            {
                string s = Encoding.BigEndianUnicode.GetString(_audioName);
                int pos = s.IndexOf('\0');
                return (pos != -1) ? s.Substring(0, pos) : s;
            }
            set
            {
                // Replaces the buffer with exactly two bytes per UTF-16 code unit, with no padding
                // to MAX_AUDIO_NAME_LENGTH and no truncation. Setting "abcd" stores 8 bytes.
                _audioName = Encoding.BigEndianUnicode.GetBytes(value);
            }
        }

        public string apdPresentationName
        {
            get
            {
                // Works like audioName: decode the full buffer, then stop at the first NUL, so the
                // default 64 zero bytes read as "".
                string s = Encoding.BigEndianUnicode.GetString(_apdPresentationName);
                int pos = s.IndexOf('\0');
                return (pos != -1) ? s.Substring(0, pos) : s;
            }
            set
            {
                // Stores the exact encoding of the value, so the buffer length follows the string
                // rather than MAX_APD_PRESENTATION_NAME_LENGTH.
                _apdPresentationName = Encoding.BigEndianUnicode.GetBytes(value);
            }
        }

        public byte ac4PreselectionId
        {
            get { return _ac4PreselectionId; }
            set { _ac4PreselectionId = value; }
        }

        /// <summary>
        /// Member-wise comparison of the listed fields. audioType is not part of it. Two nulls are
        /// equal, and a null on one side only is unequal.
        /// </summary>
        public static bool operator ==(AudioInformation lhs, AudioInformation rhs)
        {
            // ReferenceEquals is used because writing lhs == null here would call this same
            // operator again and recurse.
            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
            {
                return ReferenceEquals(lhs, rhs);
            }
            // The names are compared as decoded strings, not as arrays, so buffers that differ
            // only in trailing NUL padding still match.
            if (lhs.multiSound == rhs.multiSound
                && lhs.decodeType == rhs.decodeType
                && lhs.pid == rhs.pid
                && lhs.audioMode == rhs.audioMode
                && lhs.componentTag == rhs.componentTag
                && lhs.audioName == rhs.audioName
                && lhs.apdPresentationName == rhs.apdPresentationName
                && lhs.ac4PreselectionId == rhs.ac4PreselectionId)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool operator !=(AudioInformation lhs, AudioInformation rhs)
        {
            // Defined through == so the two operators cannot disagree.
            return !(lhs == rhs);
        }

        /// <summary>
        /// Returns a new instance built by the copy constructor, typed as object, so callers must
        /// cast.
        /// </summary>
        public object Clone()
        {
            return new AudioInformation(this);
        }

        public override bool Equals(object obj)
        {
            // The is test is false for null and for any other type, so those cases return false
            // without reaching the operator.
            if (!(obj is AudioInformation))
            {
                return false;
            }
            else
            {
                AudioInformation that = obj as AudioInformation;
                return this == that;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Holds a video PID, its encoding and the PCR PID. Its equality covers all three fields.
    /// </summary>
    public class VideoInformation
    {
        /// <summary>
        /// This describes the member variable tag name.
        /// </summary>
        public enum Tag
        {
            VideoPID = 0,
            VideoEncodeType = 1,
            PCR = 2,
        }

        [Tag(Tag.VideoPID)]
        private UInt16 _videoPid;

        [Tag(Tag.VideoEncodeType)]
        private VideoEncodeType _encodeType;

        [Tag(Tag.PCR)]
        private UInt16 _pcrPid;

        public UInt16 videoPid
        {
            get { return _videoPid; }
            set { _videoPid = value; }
        }

        public VideoEncodeType encodeType
        {
            get { return _encodeType; }
            set { _encodeType = value; }
        }

        public UInt16 pcrPid
        {
            get { return _pcrPid; }
            set { _pcrPid = value; }
        }

        /// <summary>
        /// Both PIDs start at 65535 and the encoding at Unknown, which are the same values
        /// Initialize restores.
        /// </summary>
        public VideoInformation()
        {
            videoPid = UInt16.MaxValue;
            encodeType = VideoEncodeType.Unknown;
            pcrPid = UInt16.MaxValue;
        }

        /// <summary>
        /// Copies all three values; a null argument throws on the first read.
        /// </summary>
        public VideoInformation(VideoInformation that)
        {
            videoPid = that.videoPid;
            encodeType = that.encodeType;
            pcrPid = that.pcrPid;
        }

        /// <summary>
        /// Resets to the constructor's defaults and always returns true.
        /// </summary>
        public bool Initialize()
        {
            videoPid = UInt16.MaxValue;
            encodeType = VideoEncodeType.Unknown;
            pcrPid = UInt16.MaxValue;
            return true;
        }

        /// <summary>
        /// Two nulls are equal, and a null on one side only is unequal.
        /// </summary>
        public static bool operator ==(VideoInformation lhs, VideoInformation rhs)
        {
            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
            {
                return ReferenceEquals(lhs, rhs);
            }
            if (lhs.videoPid == rhs.videoPid
                && lhs.encodeType == rhs.encodeType
                && lhs.pcrPid == rhs.pcrPid)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool operator !=(VideoInformation lhs, VideoInformation rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Returns a copy built by the copy constructor, typed as object.
        /// </summary>
        public object Clone()
        {
            return new VideoInformation(this);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is VideoInformation))
            {
                return false;
            }
            else
            {
                VideoInformation that = obj as VideoInformation;
                return this == that;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Holds timing and format values for a resolution. Unlike the audio and video classes, it
    /// defines no copy constructor, Clone or value equality.
    /// </summary>
    public class ResolutionInformation
    {
        /// <summary>
        /// This describes the member variable tag name.
        /// </summary>
        public enum Tag
        {
            Horizontal = 0,
            Vertical = 1,
            Frequency = 2,
            HFrequency = 3,
            Status = 4,
            ScanType = 5,
            AspectRatio = 6,
            NearFreqency = 7,
            HdcpType = 8,
        };

        [Tag(Tag.Horizontal)]
        private uint _horizontal; /*!< horizontal resolution*/
        [Tag(Tag.Vertical)]
        private uint _vertical; /*!< Vertical resolution*/
        [Tag(Tag.Frequency)]
        private uint _frequency; /*!< vertical frequency */
        [Tag(Tag.HFrequency)]
        private uint _hFrequency; /*!< horizontal frequency*/
        [Tag(Tag.Status)]
        private uint _status;
        [Tag(Tag.ScanType)]
        private uint _scanType;
        [Tag(Tag.AspectRatio)]
        private AspectRatioType _aspectRatio;
        [Tag(Tag.NearFreqency)]
        private bool _nearFreqency;
        [Tag(Tag.HdcpType)]
        private uint _hdcpType;

        /// <summary>
        /// Zeroes every numeric field, sets the aspect ratio to Unknown and nearFreqency to false,
        /// and always returns true. The constructor relies on it, so defaults live in one place.
        /// </summary>
        public bool Initialize()
        {
            _horizontal = 0;
            _vertical = 0;
            _frequency = 0;
            _hFrequency = 0;
            _status = 0;
            _scanType = 0;
            _aspectRatio = AspectRatioType.Unknown;
            _nearFreqency = false;
            _hdcpType = 0;
            return true;
        }

        public ResolutionInformation()
        {
            Initialize();
        }

        public uint horizontal
        {
            get { return _horizontal; }
            set { _horizontal = value; }
        }

        public uint vertical
        {
            get { return _vertical; }
            set { _vertical = value; }
        }

        public uint frequency
        {
            get { return _frequency; }
            set { _frequency = value; }
        }

        public uint hFrequency
        {
            get { return _hFrequency; }
            set { _hFrequency = value; }
        }

        public uint status
        {
            get { return _status; }
            set { _status = value; }
        }

        public uint scanType
        {
            get { return _scanType; }
            set { _scanType = value; }
        }

        public AspectRatioType aspectRatio
        {
            get { return _aspectRatio; }
            set { _aspectRatio = value; }
        }

        public bool nearFreqency
        {
            get { return _nearFreqency; }
            set { _nearFreqency = value; }
        }

        public uint hdcpType
        {
            get { return _hdcpType; }
            set { _hdcpType = value; }
        }
    }
        /// <summary>
        /// Accumulates query criteria addressed by integer column ids: equality, inequality and
        /// set-membership filters, sort columns, fetched columns and group-by columns. Every filter
        /// value is stored as a string.
        /// </summary>
        public class CriteriaHelper
        {
            /// <summary>
            /// This describes the member variable tag name.
            /// </summary>
            public enum Tag
            {
                Where = 0,
                WhereNot = 1,
                WhereIn = 2,
                WhereNotIn = 3,
                SordOrder = 4,
                SelectedColumns = 5,
                GroupByColumns = 6,
                STLItem = 7,
            }

            /// <summary>
            /// Plain value exposed through NavigationMode; it starts at 0 and no method here reads
            /// it.
            /// </summary>
            private int m_navigationMode;
            /// <summary>
            /// SortedDictionary keeps keys in ascending column order, so enumeration follows column
            /// id rather than the order of the calls.
            /// </summary>
            [Tag(Tag.Where)]
            private SortedDictionary<int, string> m_where = new SortedDictionary<int, string>(); // key-value query

            [Tag(Tag.WhereNot)]
            private SortedDictionary<int, string> m_whereNot = new SortedDictionary<int, string>();

            [Tag(Tag.WhereIn)]
            private SortedDictionary<int, List<string>> m_whereIn = new SortedDictionary<int, List<string>>();

            [Tag(Tag.WhereNotIn)]
            private SortedDictionary<int, List<string>> m_whereNotIn = new SortedDictionary<int, List<string>>();

            /// <summary>
            /// Kept in call order, and the same column may appear more than once.
            /// </summary>
            [Tag(Tag.SordOrder)]
            private List<SortOrderPair> m_orderBy = new List<SortOrderPair>();

            [Tag(Tag.SelectedColumns)]
            private List<int> m_fetch = new List<int>();

            [Tag(Tag.GroupByColumns)]
            private List<int> m_groupBy = new List<int>();     //query


            /// <summary>
            /// Gives each collection a fresh empty instance and the navigation mode 0.
            /// </summary>
            public CriteriaHelper()
            {
                m_where = new SortedDictionary<int, string>();
                m_whereNot = new SortedDictionary<int, string>();
                m_whereIn = new SortedDictionary<int, List<string>>();
                m_whereNotIn = new SortedDictionary<int, List<string>>();
                m_orderBy = new List<SortOrderPair>();
                m_fetch = new List<int>();
                m_groupBy = new List<int>();
                m_navigationMode = 0;
            }

            /// <summary>
            /// Appends without a duplicate check, so fetching a column twice lists it twice.
            /// </summary>
            public void Fetch(int col)
            {
                m_fetch.Add(col);
            }

            public void GroupBy(int col)
            {
                m_groupBy.Add(col);
            }

            /// <summary>
            /// The indexer replaces any earlier equality value for the column, so m_where holds at
            /// most one condition per column.
            /// </summary>
            public void Where(int columnName, string columnValue)
            {
                m_where[columnName] = columnValue;
            }

            /// <summary>
            /// Booleans become 1 or 0 and go through the int overload, so Where(5, true) stores "1"
            /// under key 5.
            /// </summary>
            public void Where(int columnName, bool columnValue)
            {
                int val = 1;
                if(!columnValue)
                    val = 0;
                Where(columnName, val);
            }

            public void Where(int columnName, int columnValue)
            {
                // The int is stored as its ToString() text, so the map holds only strings whatever
                // the overload.
                m_where[columnName] = columnValue.ToString();
            }

            public void Where(int columnName, ulong columnValue)
            {
                m_where[columnName] = columnValue.ToString();
            }

            /// <summary>
            /// A separate map, so the same column can carry both an equality and an inequality
            /// condition.
            /// </summary>
            public void WhereNot(int columnName, int columnValue)
            {
                m_whereNot[columnName] = columnValue.ToString();
            }

            public void WhereNot(int columnName, ulong columnValue)
            {
                m_whereNot[columnName] = columnValue.ToString();
            }

            /// <summary>
            /// Converts each value to a string and replaces any earlier list for the column. An
            /// empty list is stored as an empty list, and a null list throws at Count before
            /// anything is stored.
            /// </summary>
            public void WhereIn(int columnName, List<int> columnValues)
            {
                List<string> values = new List<string>();
                for(int i = 0; i < columnValues.Count; i++)
                {
                    values.Add(columnValues[i].ToString());
                }
                m_whereIn[columnName] = values;
            }

            public void WhereIn(int columnName, List<ulong> columnValues)
            {
                List<string> values = new List<string>();
                for(int i = 0; i < columnValues.Count; i++)
                {
                    values.Add(columnValues[i].ToString());
                }
                m_whereIn[columnName] = values;
            }

            /// <summary>
            /// Same as calling OrderBy(sortColumn, SortOrder.Ascending).
            /// </summary>
            public void OrderBy(int sortColumn)
            {
                OrderBy(sortColumn, SortOrder.Ascending);
            }

            /// <summary>
            /// A local struct must have every field assigned before it is used, so a field added to
            /// SortOrderPair must also be set here.
            /// </summary>
            public void OrderBy(int sortColumn, SortOrder sortOrder)
            {
                SortOrderPair p;
                p.sortColumn = sortColumn;
                p.sortOrder = sortOrder;
                m_orderBy.Add(p);
            }

            /// <summary>
            /// Clears the column from the equality, inequality and inclusion maps only;
            /// m_whereNotIn is not touched. Removing a key that is absent just returns false, so
            /// the call has no effect for an unset column.
            /// </summary>
            public void RemoveWhere(int columnName)
            {
                m_where.Remove(columnName);
                m_whereNot.Remove(columnName);
                m_whereIn.Remove(columnName);
            }

            public int NavigationMode
            {
                set
                {
                    m_navigationMode = value;
                }
                get
                {
                    return m_navigationMode;
                }
            }

            /// <summary>
            /// A value type, so the list holds copies and changing a local pair after Add does not
            /// affect the stored one.
            /// </summary>
            public struct SortOrderPair
            {
                public int sortColumn;
                public SortOrder sortOrder;
            }
        }
#pragma warning restore 1591
}
