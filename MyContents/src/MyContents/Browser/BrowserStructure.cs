/*
 * Plain data holders for a content browser: a group header with a title and size, a content item,
 * and a storage device. ContentModel keeps common data in its own fields but forwards album,
 * artist and genre to a MusicModel object and all recording details to a RecordModel object, both
 * created with the item. DeviceModel takes its sizes as text and parses them to long in its
 * constructor. Apart from the logging in the FolderType setter and that parsing, every member only
 * stores and returns values, so no call order is needed.
 */
using System;
using MyContents.Common;

namespace MyContents.Browser
{
	/// <summary>
	/// Header for one group of browser contents; its only constructor passes title and size through
	/// the property setters and sets the index once, with no public accessor for it.
	/// </summary>
	public class ContentGroupModel
	{
		public int Size
		{
			get { return size; }
			set { size = value; }
		}
		public string Title
		{
			get { return title; }
			set { title = value; }
		}
		private int index = -1;
		private string title = "";
		private int size = 0;
		public ContentGroupModel(int index, string title, int size)
		{
			this.index = index;
			this.Title = title;
			this.Size = size;
		}
	}
	/// <summary>
	/// One browsable item; its values live partly in its own fields and partly in the nested info
	/// objects, but callers see one flat set of properties.
	/// </summary>
	public class ContentModel
	{
		private int index;
		private string displayName;
		private string contentTitle;
		private string thumbPath = "";
		private int mediaItemType;

		private int height;
		private int width;
		private bool thumbDone;
		private string contentId;
		private string getthumbPath;
		private string filePath;
		private bool available;
		private string format;
		private long duration;
		private long size;
		private long date;

		/// <summary>
		/// Same -2 as the constructor's folderType default, so an item built without a folder type
		/// reads -2 from FolderType.
		/// </summary>
		private int folderType = -2;
		private int stitchType = 0;
		/// <summary>
		/// Created with every item so forwarding properties such as Album or ProgramTitle never
		/// meet a null holder; each item gets its own objects, so edits through one item do not
		/// show up in another.
		/// </summary>
		private VideoModel videoInfo = new VideoModel();
		private PhotoModel photoInfo = new PhotoModel();
		private MusicModel musicInfo = new MusicModel();
		private RecordModel recordInfo = new RecordModel();
		/// <summary>
		/// Optional arguments give contentId and filePath "" and date 0; thumbDone starts false and
		/// thumbPath keeps "" from its initializer, while Height, Width, Size, Duration and Format
		/// stay 0 or null until set. The field is written directly, so the FolderType setter's log
		/// is not triggered here.
		/// </summary>
		public ContentModel(int index, string displayName, string contentTitle, int mediaItemType, string contentId = "", string filePath = "", long date = 0, int folderType = -2)
		{
			this.index = index;
			this.displayName = displayName;
			this.contentTitle = contentTitle;
			this.mediaItemType = mediaItemType;
			this.contentId = contentId;
			this.filePath = filePath;
			this.date = date;
			this.thumbDone = false;
			this.folderType = folderType;
		}

		/// <summary>
		/// A track of the music player's list: a music item named by its content id and file.
		/// </summary>
		public ContentModel(int index, string displayName, string contentTitle, string contentId, string filePath)
			: this(index, displayName, contentTitle, ContentItemType.eItemMusic, contentId, filePath)
		{
		}
		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}
		public string ContentTitle
		{
			get { return contentTitle; }
			set { contentTitle = value; }
		}
		public string ThumbnailPath
		{
			get { return thumbPath; }
			set { thumbPath = value; }
		}
		public int MediaItemType
		{
			get { return mediaItemType; }
			set { mediaItemType = value; }
		}
		/// <summary>
		/// Album, Artist and Genre read and write the musicInfo object rather than a field of this
		/// class.
		/// </summary>
		public string Album
		{
			get { return musicInfo.album; }
			set { musicInfo.album = value; }
		}
		/// <summary>
		/// Every assignment through this setter is passed to Logger.E with the new value, e.g.
		/// setting 3 logs "FolderType set to: 3".
		/// </summary>
		public int FolderType
		{
			get { return folderType; }
			set {
				folderType = value;
				Logger.E ("FolderType set to: " + folderType); }
		}
		public string Artist
		{
			get { return musicInfo.artist; }
			set { musicInfo.artist = value; }
		}
		public string Genre
		{
			get { return musicInfo.genre; }
			set { musicInfo.genre = value; }
		}
		public int Height
		{
			get { return height; }
			set { height = value; }
		}
		public int Width
		{
			get { return width; }
			set { width = value; }
		}

		public bool Available
		{
			get { return available; }
			set { available = value; }
		}
		public string Format
		{
			get { return format; }
			set { format = value; }
		}
		public long Duration
		{
			get { return duration; }
			set { duration = value; }
		}
		public long Size
		{
			get { return size; }
			set { size = value; }
		}
		public string FilePath
		{
			get { return filePath; }
			set { filePath = value; }
		}
		public string ContentId
		{
			get { return contentId; }
			set { contentId = value; }
		}
		public long Date
		{
			get { return date; }
			set { date = value; }
		}
		public bool ThumbDone
		{
			get { return thumbDone; }
			set { thumbDone = value; }
		}
		public int Index
		{
			get { return index; }
			set { index = value; }
		}
		/// <summary>
		/// ProgramTitle and the other recording properties below, except StitchType and the music
		/// marks, forward to fields of recordInfo, so they all share one object per item.
		/// </summary>
		public string ProgramTitle
		{
			get { return recordInfo.programTitle; }
			set { recordInfo.programTitle = value; }
		}
		public string ChannelNum
		{
			get { return recordInfo.channelNum; }
			set { recordInfo.channelNum = value; }
		}
		public int Hd
		{
			get { return recordInfo.hd; }
			set { recordInfo.hd = value; }
		}
		public string Synopsis
		{
			get { return recordInfo.synopsis; }
			set { recordInfo.synopsis = value; }
		}
		public string Guidance
		{
			get { return recordInfo.guidance; }
			set { recordInfo.guidance = value; }
		}
		/// <summary>
		/// Backed by getthumbPath, a different field from the thumbPath behind ThumbnailPath;
		/// setting one leaves the other as it was.
		/// </summary>
		public string GetThumbPath
		{
			get { return getthumbPath; }
			set { getthumbPath = value; }
		}
		// The music player's marks: the track now playing, its modified time, DRM protection.
		public bool Isplaying { get; set; }
		public long Lastsaved { get; set; }
		public bool Drm { get; set; }
		public bool IsRecording
		{
			get { return recordInfo.isRecording; }
			set { recordInfo.isRecording = value; }
		}
		public int IsCIThumb
		{
			get { return recordInfo.isCIThumb; }
			set { recordInfo.isCIThumb = value; }
		}
		public string TvMode
		{
			get { return recordInfo.tvMode; }
			set { recordInfo.tvMode = value; }
		}
		public string ChannelName
		{
			get { return recordInfo.channelName; }
			set { recordInfo.channelName = value; }
		}
		public string SignalType
		{
			get { return recordInfo.signalType; }
			set { recordInfo.signalType = value; }
		}
		public string ModifiedMonth
		{
			get { return recordInfo.modifiedMonth; }
			set { recordInfo.modifiedMonth = value; }
		}
		/// <summary>
		/// Stored on the item itself, not in recordInfo, and starts at 0.
		/// </summary>
		public int StitchType {
			get { return stitchType; } set { stitchType = value; } }

		public bool IsLocalRecord
		{
			get { return recordInfo.isLocalRecord; }
			set { recordInfo.isLocalRecord = value; }
		}
		public bool IsExpiredRecord
		{
			get { return recordInfo.isExpiredRecord; }
			set { recordInfo.isExpiredRecord = value; }
		}
		public bool IsLocked
		{
			get { return recordInfo.isLocked; }
			set { recordInfo.isLocked = value; }
		}
		public bool IsAudioOnly
		{
			get { return recordInfo.isAudioOnly; }
			set { recordInfo.isAudioOnly = value; }
		}
		public IncompleteReasonEnum IncompleteReason
		{
			get { return recordInfo.incompleteReason; }
			set { recordInfo.incompleteReason = value; }
		}
	}

	/// <summary>
	/// A storage device shown in the browser, filled once by its constructor and then read or
	/// changed through plain properties.
	/// </summary>
	public class DeviceModel
	{
		private int index;
		private string displayName;
		private string name;
		private string mountPath;
		private long availableSize;
		private long totalSize;
		private string serialNumber;
		private string storageId;
		private string id;
		private string venderName;
		private int type;
		private bool uhd;
		private bool isGear360;

		private int address;
		private int bus;
		private string ip;
		private bool bQuavilorDevice;

		public string MountPath
		{
			get { return mountPath; }
			set { mountPath = value; }
		}
		public string SerialNumber
		{
			get { return serialNumber; }
			set { serialNumber = value; }
		}
		public int Type
		{
			get { return type; }
			set { type = value; }
		}
		public string StorageId
		{
			get { return storageId; }
			set { storageId = value; }
		}
		public string Id
		{
			get { return id; }
			set { id = value; }
		}

		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}

		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		public long AvailableSize
		{
			get { return availableSize; }
			set { availableSize = value; }
		}
		public long TotalSize
		{
			get { return totalSize; }
			set { totalSize = value; }
		}
		public bool Uhd
		{
			get {return uhd;}
			set {uhd = value;}
		}
		public string Name
		{
			get {return name;}
			set {name = value;}
		}
	    public int Address
	    {
	      get
	      {
	        return address;
	      }

	      set
	      {
	        address = value;
	      }
	    }

	    public int Bus
	    {
	      get
	      {
	        return bus;
	      }

	      set
	      {
	        bus = value;
	      }
	    }
		public bool IsGear360
		{
			get { return isGear360; }
			set { isGear360 = value; }
		}

		/// <summary>
		/// Sizes arrive as decimal text and are parsed with Int64.Parse, so "1024" becomes 1024; a
		/// null argument skips parsing, but empty, non-numeric or out-of-range text throws
		/// FormatException or OverflowException and no device is built.
		/// </summary>
		public DeviceModel (int index, string displayName, string mountPath, string availableSize, string totalSize, string serialNumber, string storageId, string venderName, int type, int address, int bus, string ip = "", bool bQuavilorDevice = false)
		{
			// Starts at 0 so a null availableSize gives AvailableSize 0.
			long size = 0;

			this.Index = index;
			this.DisplayName = displayName;
			this.MountPath = mountPath;
			if (availableSize != null)
			{
				size = Int64.Parse (availableSize);
			}
			this.AvailableSize = size;
			if (totalSize != null)
			{
				size = Int64.Parse (totalSize);
			}
			this.TotalSize = size;
			this.SerialNumber = serialNumber;
			this.StorageId = storageId;
			this.venderName = venderName;
			this.Type = type;
			this.Address = address;
			this.Bus = bus;
			this.ip = ip;
			this.bQuavilorDevice = bQuavilorDevice;
		}
	}
}
