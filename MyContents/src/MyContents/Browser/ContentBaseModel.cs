/*
 * Holds plain data for browser items. ContentBaseModel records an item's position and state flags
 * and can carry a ContentModel. The other classes hold per-kind fields for music, recordings and
 * footer text, and have no behaviour of their own.
 */
using MyContents.Common;
using Tizen.TV.NUI;

namespace MyContents.Browser
{
    public class ContentBaseModel
    {
        public int IndexOfCsf;
        public int IndexInList;
        public int MediaItemType;
        public bool DataFlag;
        public bool IsSelected;
        public bool IsRecording;
        public ContentModel ItemData;
        /// <summary>
        /// Stores both positions as given. MediaItemType starts at -1 instead of the int default of
        /// 0, while ItemData and IsSelected stay at null and false.
        /// </summary>
        public ContentBaseModel(int indexOfCsf, int index)
        {
            IndexOfCsf = indexOfCsf;
            IndexInList = index;
            DataFlag = false;
            MediaItemType = -1;
            IsRecording = false;
        }

    }

    public class VideoModel
    {
        public VideoModel()
        {
        }
    }
    public class MusicModel
    {
        public string artist;
        public string album;
        public string genre;

        public MusicModel()
        {
        }
    }
    public class PhotoModel
    {
        public PhotoModel()
        {
        }
    }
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
        public string guidance;
        public string synopsis;
        public int hd;
        public string programTitle;
        public bool isExpiredRecord;
        public IncompleteReasonEnum incompleteReason;
        public RecordModel()
        {
        }
    }
    /// <summary>
    /// Footer data is kept in auto-properties, and each starts at its default because the
    /// constructor sets nothing.
    /// </summary>
    public class FootModel
    {
        public FootModel()
        {
        }
        public int ItemType { get; set; }
        public string Title { get; set; }
        public string inforText1 { get; set; }
        public string inforText2 { get; set; }
        public string inforText3 { get; set; }
        public IncompleteReasonEnum IncompleteReason { get; set; }
    }
}
