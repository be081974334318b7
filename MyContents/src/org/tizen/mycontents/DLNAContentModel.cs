/*
 * Plain data holders for media list items, with no behavior of their own. ContentBaseModel records
 * where an item sits, through two indexes, plus per-item flags and an optional ContentModel
 * payload. The other classes group type-specific fields for music, recordings and footer text.
 */
using System;
using ChooserCommon;

namespace  org.tizen.mycontents
{
    public class ContentBaseModel
    {
        public int IndexOfCsf;
        public int IndexInList;

        public int MediaItemType;
        public bool DataFlag;
        public bool IsSelected;
        public bool IsRecording;

        /// <summary>
        /// The constructor never sets this, so it stays null until a caller assigns it; readers
        /// must check before use.
        /// </summary>
        public ContentModel ItemData;

        /// <summary>
        /// MediaItemType starts at -1 rather than 0, so an untouched item is never read as type 0.
        /// </summary>
        public ContentBaseModel(int indexOfCsf, int index)
        {
            IndexOfCsf = indexOfCsf;
            IndexInList = index;
            DataFlag = false;
            MediaItemType = -1;
            this.IsRecording = false;
        }
    }

    public class VideoModel
    {
    }

    public class MusicModel
    {
        public String artist;
        public String album;
        public String genre;
    }

    public class PhotoModel
    {
    }

    /// <summary>
    /// No constructor: the booleans start false, the ints 0 and the strings null.
    /// </summary>
    public class RecordModel
    {
        public bool isLocked;
        public bool isLocalRecord;
        public bool isAudioOnly;
        public string modifiedMonth;
        public string signalType;
        public string channelNum;
        public string channelName;
        public string tvMode;
        public bool isRecording;
        public int isCIThumb;
        public String guidance;
        public String synopsis;
        public int hd;
        public string programTitle;

        public bool isExpiredRecord;

        public IncompleteReasonEnum incompleteReason;
    }

    public class FootModel
    {
        public int ItemType
        {
            get;
            set;
        }
        public String Title
        {
            get;
            set;
        }
        public String inforText1
        {
            get;
            set;
        }
        public String inforText2
        {
            get;
            set;
        }
        public String inforText3
        {
            get;
            set;
        }
        /// <summary>
        /// Holds the enum's zero value until set.
        /// </summary>
        public IncompleteReasonEnum IncompleteReason
        {
            get;
            set;
        }
    }
}
