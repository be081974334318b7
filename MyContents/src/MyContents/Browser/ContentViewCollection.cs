/*
 * Builds the item list for a content browser from a media service reached through SealWrap, for
 * DLNA, HTTP and Smart View servers, PTP cameras and USB storage. A request (requestList,
 * requestFirstData or requestSmartViewData) starts an asynchronous listing. Its callback stores
 * the returned agent handle in csfAgen, reads groups and one lightweight ContentBaseModel
 * placeholder per item into groupList and dataList, and then calls setDataReady, which passes the
 * last event code and partial flag to the single bound delegate. Full metadata for an item is
 * fetched only on its first GetItem. Thumbnails are requested per item and come back through
 * onThumbnail. Smart View browsing goes down two folder levels, using timer callbacks between the
 * steps, before it lists the content. Later calls for selection, counts, delete and send all use
 * the csfAgen saved by the last callback.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LitJson;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using MyContents.Common;
using MyContents.DiskCache;
using TextResources;

namespace MyContents.Browser
{
    internal class ContentViewCollection : DataCollectionBase
    {
        /// <summary>
        /// Result codes compared with "thumb_error_code" in onThumbnail. Only THUMB_ERROR_SUCCESS
        /// goes on to record a thumbnail path; a failure code or any unlisted code makes the
        /// callback return without changes.
        /// </summary>
        private const int THUMB_ERROR_SUCCESS = 100;
        private const int THUMB_ERROR_FAIL = 101;

        /// <summary>
        /// One ContentBaseModel placeholder for each non-empty entry in the service list, in list
        /// order. It is null until getItems or getPtpRootContents creates it, and again after
        /// Clear. Later passes append to an existing list rather than replacing it.
        /// </summary>
        private List<object> dataList = null;
        /// <summary>
        /// ContentGroupModel entries filled by getGroups for date and channel-number sorts.
        /// updateGroupList may add one trailing group so that the group sizes add up to the number
        /// of items loaded.
        /// </summary>
        private List<object> groupList = null;
        /// <summary>
        /// Stays -1 in this class and is sent as param_group_index by the two Smart View page-style
        /// setups.
        /// </summary>
        private int groupIndex = -1;
        private SealWrap sealWrap;
        /// <summary>
        /// Agent handle taken from each list callback. Every later SealWrap query (item values,
        /// counts, selection, delete, send, prepare data) passes it, so a callback must have set it
        /// first. A full reload in requestList resets it to 0.
        /// </summary>
        private int csfAgen = 0;
        private int itemCount = 0;
        /// <summary>
        /// Sort category of the last request. It chooses the page style and decides whether
        /// parseCotnent fetches groups. parseCotnent calls Equals on it, so it must be set before a
        /// list success arrives.
        /// </summary>
        private string sortType;
        /// <summary>
        /// in_folder flag of the last requestList. It switches getPageStylebyCategory between
        /// folder and folder-item styles, and getGroups adds a leading group when it is set.
        /// </summary>
        private bool isInfolder = false;
        /// <summary>
        /// One-shot style timers that run the second and third Smart View steps. Each is disposed
        /// before it is replaced, and again inside its own callback.
        /// </summary>
        private Timer getSmartView2ndFolerTimer;
        private Timer getSmartViewContentTimer;
        /// <summary>
        /// Source name of the last request. getItemList compares it with "SOURCE_DLNA" and
        /// "SOURCE_PTP" to choose the list call and the parser.
        /// </summary>
        private string sourceType;

        /// <summary>
        /// Flat lists of pairs: a folder title at each even index and its CSF id at the next odd
        /// index. The first-level list stays between requests as a cache until clearSmartViewData.
        /// The second-level list is rebuilt on every request.
        /// </summary>
        private List<string> SmartView2ndFolderId = new List<string>();
        private List<string> SmartView1stFolderId = new List<string>();
        /// <summary>
        /// Scan path and content type saved by requestSmartViewData, because the timer callbacks
        /// build later requests from them.
        /// </summary>
        private string smartViewScanPath = "";
        private string smartViewContentType = "";
        private string thumbnailBase = null;
        /// <summary>
        /// Last item count and last event values from a callback. setDataReady reports eventType
        /// and partialEvent, so a callback must set them before it signals.
        /// </summary>
        private int totalCount = 0;
        private int eventType = 0;
        private bool partialEvent = false;

        /// <summary>
        /// Single subscriber set by BindDataReadyCommand; binding again replaces the previous
        /// delegate.
        /// </summary>
        private DataReadyDelegate dataReadyEvent = null;

        private bool requestListRes = true;
        /// <summary>
        /// Number of PVR entries reported as recording during the last getUsbItem pass. It is reset
        /// to 0 at the start of each pass.
        /// </summary>
        private int recordingNum = 0;

        public ContentViewCollection()
        {
            // All list, item and thumbnail traffic in this class goes through this SealWrap
            // instance.
            sealWrap = SealWrap.GetInstance();

            Logger.E("ContentViewCollection new");
        }

        /// <summary>
        /// Maps an item type code to the media type sent as param_media_type in a thumbnail
        /// request. Codes 0, 4 and 6 become 0; codes 1 and 7 become 1; codes 2, 3 and 5 are kept as
        /// they are. Any other code falls through to the starting value of 1. For example, 4 gives
        /// 0 and 9 gives 1.
        /// </summary>
        private int getMediaType(int itemType)
        {
            int mediaType = 1;

            switch (itemType)
            {
                case 0:
                case 4:
                case 6:
                    mediaType = 0;
                    break;
                case 1:
                case 7:
                    mediaType = 1;
                    break;
                case 2:
                    mediaType = 2;
                    break;
                case 3:
                    mediaType = 3;
                    break;
                case 5:
                    mediaType = 5;
                    break;
            }
            return mediaType;
        }

        /// <summary>
        /// Returns the placeholder at indexOfList and fills its ItemData from the service the first
        /// time it is read. It returns null when no list is loaded, when the index is at or past
        /// the end, or when the entry is null. The same object is returned and changed in place, so
        /// a caller holding it sees ItemData appear.
        /// </summary>
        public ContentBaseModel GetItem(int indexOfList)
        {
            Logger.I("[ContentViewCollection] GetItem");
            if (dataList == null) {
                Logger.E("[ContentViewCollection] GetItem dataList = null");
                return null;
            }

            if (indexOfList >= dataList.Count) {
                Logger.E("[ContentViewCollection] GetItem index >= dataList.Count");
                return null;
            }

            ContentBaseModel itemBase = (ContentBaseModel)dataList[indexOfList];
            if (itemBase == null) {
                Logger.E("[ContentViewCollection] GetItem item is null, return");
                return null;
            }

            // The list pass records only the index and type. Full metadata is fetched here on
            // first access, so long lists can be shown without reading every item up front.
            if (itemBase.DataFlag == false) {
                getItemFromCsf(indexOfList);
            }

            return itemBase;
        }

        /// <summary>
        /// Reads the raw record at the entry's IndexOfCsf from sealWrap and parses it with the
        /// parser for the launch device type. On success it stores the model and sets DataFlag, so
        /// later reads skip the service call.
        /// </summary>
        private void getItemFromCsf(int indexOfList)
        {
            Logger.E("[ContentViewCollection] getItemFromCsf index: " + indexOfList);
            ContentBaseModel itemBase = (ContentBaseModel)dataList[indexOfList];
            if (itemBase == null) {
                Logger.E("[ContentViewCollection] getItemFromCsf item is null, return");
                return;
            }

            // Stops a second fill when the entry is already loaded.
            if (itemBase.DataFlag == true) {
                Logger.E("[ContentViewCollection] getItemFromCsf data flag is true, return ");
                return;
            }

            int CsfIndex = itemBase.IndexOfCsf;
            JsonData item = sealWrap.GetItem(CsfIndex);

            // DataFlag stays false here, so the next GetItem on this index retries the service
            // call.
            if (item == null) {
                Logger.E(" getItemFromCsf sealWrap.GetItem return null, return ");
                return;
            }
            Logger.E("[ContentViewCollection] getItemFromCsf res: " + item);

            // The parser is chosen from LaunchParamters.DeviceType, not from sourceType. DLNA,
            // HTTP and Smart View devices share the DLNA parser, PTP has its own, and every other
            // device uses the USB parser.
            ContentModel data;
            if (LaunchParamters.GetInstance().DeviceType == (int)ChannelEnum.DEVICE_TYPE.DEVICE_TYPE_DLNA_SERVER
                 || LaunchParamters.GetInstance().DeviceType == (int)ChannelEnum.DEVICE_TYPE.DEVICE_TYPE_HTTP_SERVER
                 || LaunchParamters.GetInstance().DeviceType == (int)ChannelEnum.DEVICE_TYPE.DEVICE_TYPE_SMART_VIEW)  // dlna item type.
            {
                data = getDlnaItemValue(item, indexOfList);
            }
            else if (LaunchParamters.GetInstance().DeviceType == (int)ChannelEnum.DEVICE_TYPE.DEVICE_TYPE_PTP)
            {
                data = getPtpItemValue(item, indexOfList);
            }
            else  // usb child.
            {
                data = getUsbItemValue(item, indexOfList);
            }

            // A parser can return null for a type it does not handle. DataFlag is still set, so
            // that entry keeps a null ItemData and is not fetched again.
            itemBase.ItemData = data;
            itemBase.DataFlag = true;
        }

        /// <summary>
        /// Parses the nested "return_data" JSON text into a ContentModel. A folder gets its name,
        /// title and CSF id with an empty path. An up-folder gets the localized upper-folder label.
        /// Types 0 to 7 become media records with URL and date. Any other type returns null. The
        /// folder and up-folder checks come before the range check, so those two cases never take
        /// the media branch.
        /// </summary>
        private ContentModel getDlnaItemValue(JsonData jd, int index)
        {
            Logger.E("[ContentViewCollection] getDlnaItemValue ");
            JsonData item = null;
            ContentModel data = null;

            string jsonString = jd["return_data"].ToString();
            item = JsonMapper.ToObject(jsonString);
            Logger.E("[ContentViewCollection] getDlnaItemValue item :" + item);

            // The raw MEDIA_TYPE is mapped to ItemTypeEnum first. For example, raw 3 becomes
            // eItemVideo, and an unlisted code becomes eItemNone.
            int mediaType = convertMediaType((int)item["MEDIA_TYPE"]);
            Logger.E("[ContentViewCollection] getDlnaItemValue type = " + mediaType);
            if (mediaType == (int)ItemTypeEnum.eItemFolder) {
                data = new ContentModel(index, (string)item["DISPLAY_NAME"], (string)item["TITLE"],
                        mediaType, (string)item["ID_CSF"],
                        "", 0, -2);
            }
            else if (mediaType == (int)ItemTypeEnum.eItemUpFolder) {
                data = new ContentModel(index, TextResources.TextResources.Resources.SID_UPPER_FOLDER, TextResources.TextResources.Resources.SID_UPPER_FOLDER,
                        mediaType, "",
                        "", 0, -2);
            }
            else if ((mediaType >= 0) && (mediaType <= 7)) {
                // DATE_TAKEN text is turned into whole seconds since 1970-01-01 by subtracting
                // ticks. For example, "1970-01-02" gives 86400. Empty text or a failed parse
                // leaves 0.
                long modifyData = 0;
                string tmpStr = item["DATE_TAKEN"].ToString();
                Logger.E("[ContentViewCollection] getDlnaItemValue video/photo/music/pvr");
                Logger.E ("[ContentViewCollection] getDlnaItemValue item[DATE_TAKEN].ToString() = " + tmpStr);
                if (!String.IsNullOrEmpty(tmpStr)) {
                    try {
                        // Convert.ToDateTime parses with the current culture, and no time zone
                        // adjustment is applied before the subtraction.
                        DateTime modifyDateTime = Convert.ToDateTime(tmpStr);
                        Logger.E("[ContentViewCollection] getDlnaItemValue modifyData = " + modifyDateTime);
                        DateTime dt1970 = new DateTime(1970, 1, 1);
                        TimeSpan ts =  new TimeSpan(modifyDateTime.Ticks - dt1970.Ticks);
                        Logger.E("[ContentViewCollection] getDlnaItemValue ts = " + ts);
                        modifyData = (long)ts.TotalSeconds;
                    }
                    catch (Exception e) {
                        Logger.E("[ContentViewCollection] getDlnaItemValue modifyData error " + e.Message);
                        modifyData = 0;
                    }
                }

                Logger.E("[ContentViewCollection] getDlnaItemValue modify = " + modifyData);
                data = new ContentModel(index, (string)item["DISPLAY_NAME"], (string)item["TITLE"], mediaType, (string)item["ID_CSF"], (string)item["URL"], modifyData, -2);
                Logger.E("[ContentViewCollection] getDlnaItemValue video  data.ContentId: " + data.ContentId);
                // A thumbnail already cached for this CSF id is reused, so ThumbDone starts true
                // and no new request is needed for this item.
                if (ThumbFolderUtil.ThumbnailFileExist((string)item["ID_CSF"])) {
                    data.ThumbDone = true;
                    data.ThumbnailPath = ThumbFolderUtil.GetTumbnailFile((string)item["ID_CSF"]);
                    Logger.E("[ContentViewCollection] getDlnaItemValue video data.ThumbnailPath: " + data.ThumbnailPath);
                }

                // Photo, video, 360 and UHD items carry size, dimensions, format and the service
                // thumbnail path. Duration is read only for video and 360 video, and stitch type
                // only for the two 360 types.
                if ((mediaType == (int)ItemTypeEnum.eItemPhoto)
                        || (mediaType == (int)ItemTypeEnum.eItemVideo)
                        || (mediaType == (int)ItemTypeEnum.eItem360Photo)
                        || (mediaType == (int)ItemTypeEnum.eItem360Video)
                        || (mediaType == (int)ItemTypeEnum.eItemUHDVideo)) {
                    if ((mediaType == (int)ItemTypeEnum.eItemVideo)
                            || (mediaType == (int)ItemTypeEnum.eItem360Video)) {
                        data.Duration = Int64.Parse(item["DURATION"].ToString());
                    }
                    data.Format = (string)item["FORMAT"];
                    // Available is true when PLAYED_COUNT is 0 or more. For example, -1 gives
                    // false and 0 gives true. Parse exceptions in these lines are not caught here
                    // and leave this method.
                    data.Available = (Int32.Parse(item["PLAYED_COUNT"].ToString()) >= 0)?true:false;
                    data.Size = Int64.Parse(item["SIZE"].ToString());
                    data.Width = Int32.Parse(item["WIDTH"].ToString());
                    data.Height = Int32.Parse(item["HEIGHT"].ToString());
                    data.GetThumbPath = (string)item["THUMBNAIL_PATH"];
                    if ((mediaType == (int)ItemTypeEnum.eItem360Photo)
                            || (mediaType == (int)ItemTypeEnum.eItem360Video)) {
                        data.StitchType = Int32.Parse(item["STITCH_TYPE"].ToString());
                    }
                } else if (mediaType == (int)ItemTypeEnum.eItemMusic) {
                    data.Duration = Int64.Parse(item["DURATION"].ToString());
                    data.Format = (string)item["FORMAT"];
                    data.Available = (Int32.Parse(item["PLAYED_COUNT"].ToString()) >= 0)?true:false;
                    data.Size = Int64.Parse(item["SIZE"].ToString());
                    data.Album = (string)item["ALBUM"];
                    data.Artist = (string)item["ARTIST"];
                    data.Genre = (string)item["GENRE"];
                    data.GetThumbPath = (string)item["THUMBNAIL_PATH"];
                }
            }


            return data;
        }

        /// <summary>
        /// PTP counterpart of the DLNA parser. It takes FILE_PATH as the path and MODIFIED_TIME as
        /// a number, keeping 0 when MODIFIED_TIME is missing or does not parse. Folders skip the
        /// cached-thumbnail lookup.
        /// </summary>
        private ContentModel getPtpItemValue(JsonData jd, int index)
        {
            Logger.E("[ContentViewCollection] getPtpItemValue");
            string jsonString = "";
            JsonData itemValue = null;
            ContentModel data = null;
            int cur = index;

            jsonString = jd["return_data"].ToString();
            itemValue = JsonMapper.ToObject(jsonString);
            Logger.E("[ContentViewCollection] getPtpItemValue item : " + itemValue);

            int type = convertMediaType((int)itemValue["MEDIA_TYPE"]);
            Logger.E("[ContentViewCollection] getPtpItemValue type:" + type);

            // Only types 0 to 8 are handled here, with PVR excluded; other types keep data null
            // unless the up-folder check below applies.
            if ((type >= 0) && (type <= 8) && (type != (int)ItemTypeEnum.eItemPvr)) {
                long modifyTime = 0;
                try {
                    Logger.E("item[ MODIFIED_TIME ]:" + itemValue["MODIFIED_TIME"].GetJsonType());
                    modifyTime = long.Parse(itemValue["MODIFIED_TIME"].ToString());
                } catch (Exception e) {
                    Logger.E("[ContentViewCollection] getPtpItemValue MODIFIED_TIME error: " + e.Message);
                }

                data = new ContentModel(cur, (string)itemValue["DISPLAY_NAME"], (string)itemValue["TITLE"], type, (string)itemValue["ID_CSF"], (string)itemValue["FILE_PATH"], modifyTime, -2);
                if (type != (int)ItemTypeEnum.eItemFolder) {
                    if (ThumbFolderUtil.ThumbnailFileExist((string)itemValue["ID_CSF"])) {
                        data.ThumbDone = true;
                        data.ThumbnailPath = ThumbFolderUtil.GetTumbnailFile((string)itemValue["ID_CSF"]);
                    }
                }

                if ((type == (int)ItemTypeEnum.eItemPhoto)
                        || (type == (int)ItemTypeEnum.eItemVideo)
                        || (type == (int)ItemTypeEnum.eItem360Photo)
                        || (type == (int)ItemTypeEnum.eItem360Video)) {
                    if ((type == (int)ItemTypeEnum.eItemVideo)
                            || (type == (int)ItemTypeEnum.eItem360Video)) {
                        data.Duration = Int64.Parse(itemValue["DURATION"].ToString());
                    }
                    Logger.E("[ContentViewCollection] getPtpItemValue eItemPhoto||eItem360Photo||eItem360Video||eItemVideo");
                    data.Format = (string)itemValue["FORMAT"];
                    data.Available = (Int32.Parse(itemValue["PLAYED_COUNT"].ToString()) >= 0)?true:false;
                    data.Size = Int64.Parse(itemValue["SIZE"].ToString());
                    data.Width = Int32.Parse(itemValue["WIDTH"].ToString());
                    data.Height = Int32.Parse(itemValue["HEIGHT"].ToString());
                    data.GetThumbPath = (string)itemValue["THUMBNAIL_PATH"];
                    if ((type == (int)ItemTypeEnum.eItem360Photo)
                            || (type == (int)ItemTypeEnum.eItem360Video)) {
                        data.StitchType = Int32.Parse(itemValue["STITCH_TYPE"].ToString());
                    }
                } else if (type == (int)ItemTypeEnum.eItemUHDVideo) {
                    Logger.E("[ContentViewCollection] getPtpItemValue eItemUHDVideo type item:" + itemValue);
                    bool getItemIsPlayAvailable = ((Int32.Parse(itemValue["PLAYED_COUNT"].ToString()) >= 0)?true:false);
                    Logger.E ("[ContentViewCollection] getPtpItemValue eItemUHDVideo data.IsPlayAvailable = " + getItemIsPlayAvailable.ToString());
                }

            }

            // When the type is up-folder, this replaces any model built above with the localized
            // upper-folder label and an empty id and path.
            if (type == (int)ItemTypeEnum.eItemUpFolder) {
                data = new ContentModel(cur, TextResources.TextResources.Resources.SID_UPPER_FOLDER, TextResources.TextResources.Resources.SID_UPPER_FOLDER, type, "", "", 0, -2);
            }

            if (data != null) {
                Logger.E("[ContentViewCollection] getPtpItemValue return data ContentId: " + data.ContentId);
            }

            return data;
        }

        /// <summary>
        /// USB parser. It has three branches: general media for types 0 to 8 except 3; the
        /// up-folder label; and PVR recordings, which carry program, channel and parental-lock
        /// data. A null input or a null parse result returns null, and any other type also returns
        /// null.
        /// </summary>
        private ContentModel getUsbItemValue(JsonData jd, int indexOfList)
        {
            Logger.E("[ContentViewCollection] getUsbItemValue");

            if (jd == null) {
                Logger.E("[ContentViewCollection] getUsbItemValue jd is null. return null");
                return null;
            }

            Logger.E("ContentViewCollection getUsbItemValue jd: " + jd.ToString());
            JsonData item = null;
            ContentModel data = null;

            string jsonString = jd["return_data"].ToString();
            item = JsonMapper.ToObject(jsonString);
            if (item == null) {
                Logger.E("[ContentViewCollection] getUsbItemValue item is null. return null");
                return null;
            }

            int type = convertMediaType((int)item["MEDIA_TYPE"]);
            Logger.E("[ContentViewCollection] getUsbItemValue type:" + type);

            // The value 3 is excluded by its literal number here. PVR records are handled by their
            // own branch further down.
            if ((type >= 0) && (type <= 8) && (type != 3)) {
                long modify = 0;
                try {
                    // A missing or non-numeric MODIFIED_TIME only logs an error, and modify stays
                    // 0.
                    Logger.E("item[ MODIFIED_TIME ]:" + item["MODIFIED_TIME"].GetJsonType());
                    modify = System.Int64.Parse(item["MODIFIED_TIME"].ToString());
                    Logger.E("[ContentViewCollection] getUsbItemValue modify:" + modify);
                } catch (Exception e) {
                    Logger.E("[ContentViewCollection] getUsbItemValue MODIFIED_TIME error: " + e.Message);
                }

                data = new ContentModel(indexOfList, (string)item["DISPLAY_NAME"], (string)item["TITLE"], type, (string)item["ID_CSF"], (string)item["FILE_PATH"], modify, -2);
                if (type != (int)ItemTypeEnum.eItemFolder) {
                    if (ThumbFolderUtil.ThumbnailFileExist((string)item["ID_CSF"])) {
                        data.ThumbDone = true;
                        data.ThumbnailPath = ThumbFolderUtil.GetTumbnailFile((string)item["ID_CSF"]);
                    }
                }

                if ((type == (int)ItemTypeEnum.eItemPhoto)
                        || (type == (int)ItemTypeEnum.eItemVideo)
                        || (type == (int)ItemTypeEnum.eItem360Photo)
                        || (type == (int)ItemTypeEnum.eItem360Video)) {
                    // The explicit cast requires PLAYED_COUNT to be a JSON integer, while the
                    // Int32.Parse below accepts its text form as well.
                    int itemPlayedCount = (int)item["PLAYED_COUNT"];
                    Logger.E("[ContentViewCollection] getUsbItemValue itemPlayedCount = " + itemPlayedCount);
                    if ((type == (int)ItemTypeEnum.eItemVideo)
                            || (type == (int)ItemTypeEnum.eItem360Video)) {
                        data.Duration = Int64.Parse(item["DURATION"].ToString());
                    }
                    Logger.E("[ContentViewCollection] getUsbItemValue eItemPhoto||eItem360Photo||eItem360Video||eItemVideo");
                    data.Format = (string)item["FORMAT"];
                    data.Available = (Int32.Parse(item["PLAYED_COUNT"].ToString()) >= 0)?true:false;
                    data.Size = Int64.Parse(item["SIZE"].ToString());
                    data.Width = Int32.Parse(item["WIDTH"].ToString());
                    data.Height = Int32.Parse(item["HEIGHT"].ToString());
                    data.GetThumbPath = (string)item["THUMBNAIL_PATH"];
                    if ((type == (int)ItemTypeEnum.eItem360Photo)
                            || (type == (int)ItemTypeEnum.eItem360Video)) {
                        data.StitchType = Int32.Parse(item["STITCH_TYPE"].ToString());
                    }
                    Logger.E("[ContentViewCollection] getUsbItemValue type = " + type + ", data.Available = " + data.Available);
                } else if (type == (int)ItemTypeEnum.eItemUHDVideo) {
                    Logger.E("[ContentViewCollection] getUsbItemValue eItemUHDVideo type: " + item);
                    data.Format = (string)item["FORMAT"];
                    data.Size = Int64.Parse(item["SIZE"].ToString());
                    bool getItemIsPlayAvailable = ((Int32.Parse(item["PLAYED_COUNT"].ToString()) >= 0)?true:false);
                    Logger.E("[ContentViewCollection] getUsbItemValue eItemUHDVideo data.IsPlayAvailable = " + getItemIsPlayAvailable.ToString());
                } else if (type == (int)ItemTypeEnum.eItemMusic) {
                    data.Duration = Int64.Parse(item["DURATION"].ToString());
                    data.Format = (string)item["FORMAT"];
                    data.Available = (Int32.Parse(item["PLAYED_COUNT"].ToString()) >= 0)?true:false;
                    data.Size = Int64.Parse(item["SIZE"].ToString());
                        // Album, artist and genre have one specific character removed before they
                        // are stored. The removal is applied to each of the three strings
                        // separately.
                        string itemAlbum = (string)item["ALBUM"];
                        string itemArtist = (string)item["ARTIST"];
                        string itemGenre = (string)item["GENRE"];
                        itemAlbum = itemAlbum.Replace("�", "");
                        itemArtist = itemArtist.Replace("�", "");
                        itemGenre = itemGenre.Replace("�","");
                        Logger.E("After replay special char: album:" + itemAlbum + " artist:" + itemArtist + " genre：" + itemGenre);
                        data.Album = itemAlbum;
                        data.Artist = itemArtist;
                        data.Genre = itemGenre;
                }
            } else if (type == (int)ItemTypeEnum.eItemUpFolder) {
                data = new ContentModel(indexOfList, TextResources.TextResources.Resources.SID_UPPER_FOLDER, TextResources.TextResources.Resources.SID_UPPER_FOLDER, type, "", "", 0, -2);
            } else if (type == (int)ItemTypeEnum.eItemPvr) {
                Logger.E( "set pvr info" );
                data = new ContentModel(indexOfList, (string)item["PROGRAM_TITLE"], (string)item["PROGRAM_TITLE"],
                        type, (string)item["ID_CSF"],
                        (string)item["FILE_PATH"], Int64.Parse(item["PROGRAM_START_TIME"].ToString()), -2);
                data.DisplayName = (string)item["PROGRAM_TITLE"];
                data.ProgramTitle = (string)item["PROGRAM_TITLE"];

                data.Duration = Int64.Parse(item["DURATION"].ToString());
                data.Size = Int64.Parse(item["SIZE"].ToString());
                data.IsLocalRecord = (bool)item["IS_LOCAL_RECORD"];
                data.IsAudioOnly = (bool)item["HAS_AUDIO_ONLY"];
                data.IsRecording = sealWrap.IsRecording((string)item["FILE_PATH"]);
                data.IsCIThumb = sealWrap.IsCIThumb((string)item["FILE_PATH"]);
                // The PVR availability test reads PLAY_COUNT, whereas the other branches read
                // PLAYED_COUNT.
                data.Available = (Int32.Parse (item ["PLAY_COUNT"].ToString()) >= 0)?true:false;
                int itemPlayedCount = (int)item["PLAY_COUNT"];
                Logger.E ("[ContentViewCollection] getUsbItemValue pvrItemPlayedCount = " + itemPlayedCount);
                Logger.E ("[ContentViewCollection] pvr data.Available = " + data.Available);

                // Hd is preset to -1, so a missing or empty HD keeps -1. An exception anywhere in
                // this block keeps the fields already set and skips the rest of the block.
                try {
                    data.Hd = -1;
                    if (item.GetValue("HD")!=null && item["HD"].ToString()!="") {
                        data.Hd = Int32.Parse(item["HD"].ToString());
                        Logger.E ("[ContentViewCollection] pvr HD is not null, data.Hd = " + data.Hd);
                    }
                    Logger.E ("[ContentViewCollection]  pvr data.Hd = " + data.Hd);
                    data.Guidance = (string)item["GUIDANCE"];
                    data.Synopsis = (string)item["SYNOPSIS"];
                    int channelType = Int32.Parse(item["CHANNEL_TYPE"].ToString());
                    data.ChannelName = (string)item["CHANNEL_NAME"];
                    data.ChannelNum = (string)item["CHANNEL_NUM"];
                    data.ModifiedMonth = (string)item["MODIFIED_MONTH"];
                    // Both the signal type and the TV mode are derived from the single
                    // CHANNEL_TYPE number through MyContentsUtility.
                    data.SignalType = MyContentsUtility.GetInstance().GetSignalType(channelType);
                    data.TvMode = MyContentsUtility.GetInstance().getTvMode(channelType);
                    Logger.E("[ContentViewCollection]getUsbItem data.SignalType = " + data.SignalType);
                    Logger.E("[ContentViewCollection]getUsbItem data.TvMode = " + data.TvMode);
                    Logger.E("[ContentViewCollection]getUsbItem (string)item[FILE_PATH]: " + (string)item["FILE_PATH"]);
                    // Enum.Parse accepts either an enum member name or a numeric string for
                    // INCOMPLETE_REASON. An unknown name throws and is caught below.
                    data.IncompleteReason = (IncompleteReasonEnum) (Enum.Parse(typeof(IncompleteReasonEnum), item["INCOMPLETE_REASON"].ToString()));
                    Logger.E("[ContentViewCollection]getUsbItem data.IncompleteReason: " + data.IncompleteReason);
                    data.IsExpiredRecord = sealWrap.IsFileExpired((string)item["FILE_PATH"]);
                    Logger.E("[ContentViewCollection]getUsbItem data.IsExpiredRecord: " + data.IsExpiredRecord);
                } catch (Exception e) {
                    Logger.E("[ContentViewCollection]getUsbItem get pvr infor error: " + e.Message);
                }

                // Parental lock: a rating of 0 or 255 unlocks, and a rating at or above the DVB
                // lock setting locks. Any other rating leaves IsLocked at its default. For
                // example, with a lock setting of 12, rating 15 locks and rating 10 leaves it
                // unchanged. After that, CONTENT_LOCK true forces the item locked.
                try {
                int rating = int.Parse(item["PARENTAL_RATING"].ToString());
                Logger.E("[ContentViewCollection]getUsbItem rating: " + rating);
                int lockValue = getRatingLock();
                Logger.E("[ContentViewCollection]RatingLock = " + lockValue);
                if (rating == 0 || rating == 255)
                    data.IsLocked = false;
                else if (rating >= lockValue)
                    data.IsLocked = true;
                Logger.E("[ContentViewCollection] getUsbItemValue data.IsLocked: " + data.IsLocked);

                bool contentLock = false;
                contentLock = (bool)item["CONTENT_LOCK"];
                Logger.E ("contentLock: " + contentLock);
                if (contentLock == true) {
                    data.IsLocked = true;
                }
                Logger.E("[ContentViewCollection] getUsbItemValue about contentLock data.IsLocked: " + data.IsLocked);

                string keyLocalSet = MyContentsUtility.GetInstance().GetLocalSet();
                Logger.E("[ContentViewCollection]keyLocalSet: " + keyLocalSet);

                // Under the SD_MEXICO local set, the rating is read as four packed 4-bit fields,
                // and the lock is worked out again from them. The result replaces the outcome
                // above, including the CONTENT_LOCK case. For example, 0x3210 gives TV 3, MPA 2,
                // English 1 and French 0.
                if ("SD_MEXICO" == keyLocalSet) {
                    int ratingInfo = rating;
                    Logger.E("ratingInfo: " + ratingInfo);

                    long ratingTmp = 0;
                    int ratingTv = 0;
                    int ratingMpa = 0;
                    int ratingEnglish = 0;
                    int ratingFrench = 0;
                    // for tv ratingInfo
                    ratingTmp = ratingInfo & 0xF000;
                    ratingTv = (int)ratingTmp >> 12;

                    // for mpa ratingInfo
                    ratingTmp = ratingInfo & 0x0F00;
                    ratingMpa = (int)ratingTmp >> 8;

                    // for english ratingInfo
                    ratingTmp = ratingInfo & 0x00F0;
                    ratingEnglish = (int)ratingTmp >> 4;

                    // for french ratingInfo
                    ratingTmp = ratingInfo & 0x000F;
                    ratingFrench = (int)ratingTmp;

                    bool isTvRatingLock = false;
                    Logger.E("[ContentViewCollection] tvRating : " + ratingTv + ", mpaRating : " + ratingMpa
                            + ", englishRating : " + ratingEnglish + ", frenchRating : " + ratingFrench);
                    const string keyRatingLock = "db/menu/broadcasting/program-rating-lock";
                    const string keyCanadianEng = "db/menu/broadcasting/program_rating_lock/canadian_english_rating";
                    const string keyCanadianFre = "db/menu/broadcasting/program_rating_lock/canadian_french_rating";
                    const string keyMovieRating = "db/menu/broadcasting/program_rating_lock/movie_rating";
                    const string key_VCHIP_Y_RATING = "db/menu/broadcasting/program_rating_lock/tv_rating/tv_y";
                    const string key_VCHIP_Y7_RATING = "db/menu/broadcasting/program_rating_lock/tv_rating/tv_y7";
                    const string key_VCHIP_G_RATING = "db/menu/broadcasting/program_rating_lock/tv_rating/tv_g";
                    const string key_VCHIP_PG_RATING = "db/menu/broadcasting/program_rating_lock/tv_rating/tv_pg";
                    const string key_VCHIP_14_RATING = "db/menu/broadcasting/program_rating_lock/tv_rating/tv_14";
                    const string key_VCHIP_MA_RATING = "db/menu/broadcasting/program_rating_lock/tv_rating/tv_ma";
                    int value_VCHIP_Y_RATING = SealVconf.GetVconfInt(key_VCHIP_Y_RATING);
                    int value_VCHIP_Y7_RATING = SealVconf.GetVconfInt(key_VCHIP_Y7_RATING);
                    int value_VCHIP_G_RATING = SealVconf.GetVconfInt(key_VCHIP_G_RATING);
                    int value_VCHIP_PG_RATING = SealVconf.GetVconfInt(key_VCHIP_PG_RATING);
                    int value_VCHIP_14_RATING = SealVconf.GetVconfInt(key_VCHIP_14_RATING);
                    int value_VCHIP_MA_RATING = SealVconf.GetVconfInt(key_VCHIP_MA_RATING);
                    Logger.E("[ContentViewCollection] getUsbItemValue value ratingY: " + value_VCHIP_Y_RATING);
                    Logger.E("[ContentViewCollection] getUsbItemValue value ratingY7: " + value_VCHIP_Y7_RATING);
                    Logger.E("[ContentViewCollection] getUsbItemValue value ratingG: " + value_VCHIP_G_RATING);
                    Logger.E("[ContentViewCollection] getUsbItemValue value RATING_PG: " + value_VCHIP_PG_RATING);
                    Logger.E("[ContentViewCollection] getUsbItemValue value RATING_14: " + value_VCHIP_14_RATING);
                    Logger.E("[ContentViewCollection] getUsbItemValue value RATING_MA: " + value_VCHIP_MA_RATING);
                    // TV field values 1 to 6 each select their own per-level setting, and a
                    // nonzero setting locks the item. Any other TV value gives no TV lock.
                    if (ratingTv == 1) {
                        isTvRatingLock = (value_VCHIP_Y_RATING != 0 ? true : isTvRatingLock);
                    } else if (ratingTv == 2) {
                        isTvRatingLock = (value_VCHIP_Y7_RATING != 0 ? true : isTvRatingLock);
                    } else if (ratingTv == 3) {
                        isTvRatingLock = (value_VCHIP_G_RATING != 0 ? true : isTvRatingLock);
                    } else if (ratingTv == 4) {
                        isTvRatingLock = (value_VCHIP_PG_RATING != 0 ? true : isTvRatingLock);
                    } else if (ratingTv == 5) {
                        isTvRatingLock = (value_VCHIP_14_RATING != 0 ? true : isTvRatingLock);
                    } else if (ratingTv == 6) {
                        isTvRatingLock = (value_VCHIP_MA_RATING != 0 ? true : isTvRatingLock);
                    } else {
                        isTvRatingLock = false;
                    }

                    int vconfCanadianEnglish = SealVconf.GetVconfInt(keyCanadianEng);
                    int vconfCanadianFrench = SealVconf.GetVconfInt(keyCanadianFre);
                    int vconfMovie = SealVconf.GetVconfInt(keyMovieRating);
                    Logger.E("[ContentViewCollection] getUsbItemValue vconfCanadianEnglish: " + vconfCanadianEnglish);
                    Logger.E("[ContentViewCollection] getUsbItemValue vconfCanadianFrench: " + vconfCanadianFrench);
                    Logger.E("[ContentViewCollection] getUsbItemValue vconfMovie: " + vconfMovie);

                    // Each of the other three fields locks only when both the setting and the
                    // field are nonzero and the setting is less than or equal to the field. For
                    // example, a movie setting of 3 with MPA 4 locks, while MPA 0 is ignored. The
                    // item is unlocked when none of the fields match.
                    if ((vconfCanadianEnglish != 0x00 && ratingEnglish != 0x00 && vconfCanadianEnglish <= ratingEnglish) ||
                        (vconfCanadianFrench != 0x00 && ratingFrench != 0x00 && vconfCanadianFrench <= ratingFrench) ||
                        (vconfMovie != 0x00 && ratingMpa != 0x00 && vconfMovie <= ratingMpa) ||
                        isTvRatingLock) {
                        data.IsLocked = true;
                    } else {
                        data.IsLocked = false;
                    }

                    // When the master rating-lock switch is off, the item is unlocked whatever the
                    // fields say.
                    bool ratingLock = SealVconf.GetVconfBool(keyRatingLock);
                    Logger.E("[ContentViewCollection] getUsbItemValue ratingLock value: " + ratingLock);
                    if (ratingLock == false) {
                        data.IsLocked = false;
                    }
                } else {
                    Logger.E("[ContentViewCollection] getUsbItemValue LocalSet not SD_MEXICO");
                }
                } catch (Exception e) {
                    Logger.E("[ContentViewCollection]getUsbItem error2: " + e.Message);
                }
                Logger.E ("IsLocked set end");

                // The cached-thumbnail check for PVR items runs after all the metadata and lock
                // handling.
                if (ThumbFolderUtil.ThumbnailFileExist((string)item["ID_CSF"])) {
                    data.ThumbDone = true;
                    data.ThumbnailPath = ThumbFolderUtil.GetTumbnailFile((string)item["ID_CSF"]);
                }
            }

            return data;
        }

        /// <summary>
        /// Sends one thumbnail request for a loaded list entry. It first needs more than 10240 of
        /// available space (the unit is KB, according to the log). The index must be in range and
        /// ItemData must already be filled by GetItem. Otherwise it returns false without a
        /// request. The return value is false on every path, and completion is reported through
        /// onThumbnail.
        /// </summary>
        public bool requestThumbnail(int indexOfList, String savePath, int source)
        {
            Logger.E("[ContentViewCollection] requestThumbnail savePath:" + savePath);

            ulong memory = ThumbFolderUtil.GetMyContentsAvailableSpace();
            Logger.E("AvailableMemory: " + memory + "KB");
            if (memory <= 10240) {
                Logger.E("AvailableMemory + MyContentsOccupy < 10M");
                return false;
            }

            RequestThumbParam param = new RequestThumbParam();

            if (indexOfList >= dataList.Count) {
                Logger.E("[ContentViewCollection]requestThumbnail index >= dataList.Count");
                return false;
            }

            ContentBaseModel itemBase = (ContentBaseModel)dataList[indexOfList];

            if (itemBase == null) {
                Logger.E("[ContentViewCollection]requestThumbnail itemBase is null, return");
                return false;
            }

            ContentModel item = itemBase.ItemData;
            if (item == null) {
                Logger.E("[ContentViewCollection]requestThumbnail item is null, return");
                return false;
            }

            param.param_save_path = new String[] {
                savePath
            };

            // The thumbnail size comes from OSDDefines.BrowserThumbSize for both sides. One video
            // frame is requested, with no cache and no orientation.
            param.param_media_type = getMediaType(item.MediaItemType);
            param.param_source_type = source;
            param.param_thumb_width = OSDDefines.BrowserThumbSize;
            param.param_thumb_height = OSDDefines.BrowserThumbSize;
            param.param_orientation = 0;
            param.param_used_cache = 0;
            param.param_video_frame_count = 1;
            // The list index travels as user data and comes back in onThumbnail as "user_data",
            // which is how the result finds its entry.
            param.param_thumb_user_data = indexOfList;

            // PTP sources are looked up by the item's file path. Every other source is looked up
            // by CSF id using the service thumbnail path.
            if (source == (int)SourceTypeEnum.SOURCE_PTP) {
                param.param_thumb_type = (int)ThumbnailTypeEnum.ePATH;
                param.param_origin_path = item.FilePath;
            } else {
                param.param_thumb_type = (int)ThumbnailTypeEnum.eID_CSF;
                param.param_origin_path = item.GetThumbPath;
            }

            sealWrap.requestThumbnail(onThumbnail, param);

            return false;
        }

        /// <summary>
        /// Asks for one folder thumbnail at the given size for the entry's FilePath. The storage id
        /// comes from the global current path, and the content type is passed through. It returns
        /// whatever sealWrap.requestFolderThumb returns, and UpdateFolderIcon receives the later
        /// result. It returns null for an out-of-range index, a null entry or an entry whose
        /// ItemData is not loaded.
        /// </summary>
        public JsonData requestFolderThumbnail(int index, int width, int heigh, int source, SealCsf.CallbackDelegate UpdateFolderIcon, string contentType)
        {
            Logger.E("ContentViewCollection requestFolderThumbnail index = " + index);
            string currentPath = Global.GetInstance().CurrentPath;
            Logger.E("ContentViewCollection requestFolderThumbnail path =  " + currentPath);
            string storageId = DeviceProvider.GetInstance().GetStorageId(currentPath);
            Logger.E("ContentViewCollection requestFolderThumbnail storageId =  " + storageId);
            Logger.E("requestFolderThumbnail contentType:" + contentType);
            RequestFolderThumbParam param = new RequestFolderThumbParam();

            if (index >= dataList.Count) {
                Logger.E("[ContentViewCollection] requestFolderThumbnail index >= dataList.Count");
                return null;
            }

            ContentBaseModel itemBase = (ContentBaseModel)dataList[index];
            if (itemBase == null) {
                Logger.E("[ContentViewCollection] requestThumbnail itemBase is null, return");
                return null;
            }

            ContentModel item = itemBase.ItemData;
            Logger.E("[ContentViewCollection] requestFolderThumbnail dataList = end");

            if (item == null) {
                Logger.E("[ContentViewCollection] requestFolderThumbnail item is null, return");
                return null;
            }
            Logger.E("requestFolderThumbnail FolderType = " + item.FolderType);

            param.param_folder_thumb_content_type = contentType;

            param.param_folder_thumb_target_width = width;
            param.param_folder_thumb_target_height = heigh;
            param.param_folder_thumb_request_num = 1;
            param.param_folder_thumb_storage_id = storageId;
            param.param_folder_thumb_path = item.FilePath;
            // folder thumb request.
            Logger.E("[ContentViewCollection] requestFolderThumbnail");

            return sealWrap.requestFolderThumb(UpdateFolderIcon, param);
        }

        /// <summary>
        /// Cancels folder thumbnail requests in sealWrap; per-item thumbnail requests are cancelled
        /// separately by CancelAllThumbnailRequest.
        /// </summary>
        public void cancelRequestFolderThumb()
        {
            sealWrap.cancelAllRequestFolderThumb();
        }

        public void CancelAllThumbnailRequest()
        {
            sealWrap.CancelAllThumbnailRequest();
        }

        /// <summary>
        /// Handles a finished per-item thumbnail. Only the success code continues. The list index
        /// comes from "user_data" and the path from the first "save_path" entry. The cache must
        /// accept the path in ThumbFolderUtil.Add before the item is marked done and
        /// "ThumbnailDone" is raised with the index.
        /// </summary>
        private void onThumbnail(JsonData InValue)
        {
            Logger.I("[ContentViewCollection] onThumbnail:");

            int eventCode = THUMB_ERROR_FAIL;

            if (InValue == null) {
                Logger.I("[ContentViewCollection] onThumbnail InValue is null, return");
                return;
            }

            eventCode = (int)InValue["thumb_error_code"];

            Logger.E("[ContentViewCollection] onThumbnail eventCode = " + eventCode);

            switch (eventCode) {
                case THUMB_ERROR_FAIL:
                    return;
                case THUMB_ERROR_SUCCESS:
                    break;
                default:
                    return;
            }

            int user_data = (int)InValue["user_data"];

            string thumPath = (string)InValue["save_path"][0];

            // GetItem is used here, so an entry that is not loaded yet is filled before the
            // thumbnail state is written to it.
            ContentBaseModel item = GetItem(user_data);

            Logger.I("[ContentViewCollection] onThumbnail item = " + item);
            if (item != null && item.ItemData != null) {
                if (ThumbFolderUtil.Add(item.ItemData.ContentId, thumPath)) {
                    item.ItemData.ThumbDone = true;
                    item.ItemData.ThumbnailPath = thumPath;
                    Logger.E("[ContentViewCollection] onThumbnail thumPath = " + thumPath);
                    EventMediator.Trigger("ThumbnailDone", user_data);
                }
                Logger.E("[ContentViewCollection] onThumbnail eventCode = " + eventCode);
            }
        }

        /// <summary>
        /// Empties the first-level Smart View cache, so the next requestSmartViewData scans the top
        /// level again instead of looking up the cached titles.
        /// </summary>
        public void clearSmartViewData()
        {
            Logger.I("[ContentViewCollection] clearSmartViewData");
            SmartView1stFolderId.Clear();         
        }

        /// <summary>
        /// Drops both lists by setting them to null, so GetItem returns null until the next load
        /// allocates new ones. csfAgen and the Smart View lists are left as they are.
        /// </summary>
        public void Clear()
        {
            Logger.E("[ContentViewCollection] clear all data");
            if (dataList != null) {
                dataList.Clear();
                dataList = null;
            }

            if (groupList != null) {
                groupList.Clear();
                groupList = null;
            }
        }

        /// <summary>
        /// Starts the first listing for a device and routes the answer to firstDataDone. The sort
        /// and source are stored before the call because the callback uses them for page style and
        /// parsing. The thumbnail-removal callback is also registered here.
        /// </summary>
        public bool requestFirstData(RequestOption requestOption)
        {
            Logger.E("[ContentViewCollection] requestFirstData");

            sortType = requestOption.param_sort_category;
            sourceType = requestOption.param_source_name;

            ThumbFolderUtil.AddFileRemoveEventCallback(thumbnailFileRemove);

            return sealWrap.requestList(requestOption, firstDataDone);
        }

        /// <summary>
        /// Handles the first listing. On success it looks for a top-level folder named "DCIM". If
        /// it finds one, it raises "EnterPtpFolder" with that folder's id and does not signal data
        /// ready. If not, it loads the root items and signals data ready. On failure it signals
        /// data ready with the failure event. Null input and other events send no signal.
        /// </summary>
        private void firstDataDone(JsonData InValue)
        {
            Logger.E("[ContentViewCollection] firstDataDone thread id:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
            if (InValue == null) {
                Logger.E("[ContentViewCollection] firstDataDone InValue is null, return");
            } else {
                Logger.E("[ContentViewCollection] firstDataDone InValue:" + InValue);

                // These casts need an integer agent, an integer event and a boolean partial flag
                // in the callback JSON.
                csfAgen = (int)InValue["param_agent"];
                eventType = (int)InValue["param_event"];
                partialEvent = (bool)InValue["param_ispartial"];

                Logger.E("[ContentViewCollection] firstDataDone thread id:" + System.Threading.Thread.CurrentThread.ManagedThreadId);

                Logger.E("[ContentViewCollection] firstDataDone csfAgen : " + csfAgen + " resultEvent:" + eventType);
                switch (eventType) {
                    case (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_LIST_SUCCESS:
                        string id = getDCIMFolder(csfAgen);
                        if (id == null) {
                            Logger.E("[ContentViewCollection] firstDataDone not find id");
                            // Root items are loaded before the task is started, so they are in
                            // dataList when setDataReady reports.
                            getPtpRootContents(csfAgen);
                            ThreadMgr.StartNewTask(() => {
                                Logger.E("[ContentViewCollection] firstDataDone  getPtpRootContents finish");
                            }, (t) => {
                                Logger.E("firstDataDone finish thread id:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
                                setDataReady();
                            });
                        } else {
                          ThreadMgr.StartNewTask(() => {
                              Logger.E("[ContentViewCollection] firstDataDone finish");
                          }, (t) => {
                              Logger.E("firstDataDone finish thread id:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
                              EventMediator.Trigger("EnterPtpFolder", id);
                          });
                        }

                        break;
                    case (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_LIST_FAIL:
                        ThreadMgr.StartNewTask(() => {
                            Logger.E("[ContentViewCollection] firstDataDone fail finish");
                        }, (t) => {
                            Logger.E("firstDataDone finish thread id:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
                            setDataReady();
                        });
                        break;
                    // Other event codes are only logged here and send no data-ready signal.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Loads every root item for csfAgen: it sets a 2×8 page style with no padding for the
        /// current sort, reads the count and parses items from index 0. An existing dataList is
        /// appended to rather than cleared. Exceptions are logged and swallowed.
        /// </summary>
        private void getPtpRootContents(int agent)
        {
            Logger.E("[ContentViewCollection] getPtpRootContents");

            JsonData jd = new JsonData();
            jd["param_agent"] = this.csfAgen;
            jd["param_page_style"] = getPageStylebyCategory(sortType);
            jd["param_page_order"] = (int)PageOrderEnum.ePAGE_ORDER_ASC;
            jd["param_group_index"] = -1;
            jd["param_row"] = 2;
            jd["param_column"] = 8;
            jd["param_need_padding"] = 0;

            try {
                sealWrap.SetPageStyle(jd.ToJson());
                int count = sealWrap.GetItemCount(this.csfAgen);
                Logger.I("[getPtpRootContents] totalCount: " + count);

                if (dataList == null) {
                    dataList = new List<object>(count);
                }

                getItemList(0, count);
            } catch (Exception e) {
                Logger.E("getItems error: " + e.Message);
            }
        }

        /// <summary>
        /// Reads the whole list from index 0 to the item count and returns the CSF id of the first
        /// entry whose DISPLAY_NAME is exactly "DCIM". The match is case-sensitive. It returns null
        /// when there is no match, when the list is null or when an exception occurs.
        /// </summary>
        private string getDCIMFolder(int agent)
        {
            JsonData jd = new JsonData();
            jd["param_agent"] = this.csfAgen;
            jd["param_page_style"] = getPageStylebyCategory(sortType);
            jd["param_page_order"] = (int)PageOrderEnum.ePAGE_ORDER_ASC;
            jd["param_group_index"] = -1;
            jd["param_row"] = 2;
            jd["param_column"] = 8;
            jd["param_need_padding"] = 0;

            try {
                sealWrap.SetPageStyle(jd.ToJson());
                int itemCount = sealWrap.GetItemCount(this.csfAgen);
                // GetContentItemList is used here whatever the source, unlike getItemList, which
                // chooses the call by sourceType.
                JsonData itemList = sealWrap.GetContentItemList(this.csfAgen, 0, itemCount);
                Logger.E("getDCIMFolder JsonItems:" + itemList);

                if (itemList != null) {
                    string returnData = itemList["return_data"].ToString();
                    JsonData item = JsonMapper.ToObject(returnData);
                    Logger.E("getDCIMFolder returnData:" + returnData);
                    int count = (int)item["param_count"];
                    string itemString = "";
                    JsonData obj = null;

                    for (int i = 0; i<count; i++) {
                        itemString = item["param_item_list"][i].ToString();
                        obj = JsonMapper.ToObject(itemString);
                        Logger.E("getDCIMFolder item :" + (i) + " : " + obj);
                        if ((string)obj["DISPLAY_NAME"] == "DCIM") {
                            Logger.E("getDCIMFolder get DCIM:");
                            return (string)obj["ID_CSF"];
                        }
                    }

                }
            } catch (Exception e) {
                Logger.E("getItems error: " + e.Message);
            }

            return null;
        }

        /// <summary>
        /// First step of Smart View browsing. It cancels any pending step timers, clears the
        /// second-level ids and saves the scan path and content type. With a cached first level, it
        /// looks up the folder id for the given title and requests the second level directly.
        /// Without a cache, it requests the top level first. A failed start signals data ready; the
        /// method still returns true, and returns false only when the title is missing from the
        /// cache.
        /// </summary>
        public bool requestSmartViewData(RequestOption options, string type)
        {
            Logger.E("[ContentViewCollection] requestSmartViewData" + options.in_folder);
            Logger.E("[ContentViewCollection] requestSmartViewDataList  type:" + type);
            Logger.E("[ContentViewCollection] param_scan_path :" + options.param_scan_path);

            if (getSmartView2ndFolerTimer != null) {
                getSmartView2ndFolerTimer.Dispose();
                getSmartView2ndFolerTimer = null;
            }

            if (getSmartViewContentTimer != null) {
                getSmartViewContentTimer.Dispose();
                getSmartViewContentTimer = null;
            }

            SmartView2ndFolderId.Clear();

            smartViewScanPath = options.param_scan_path;
            smartViewContentType = options.param_content_type;

            Logger.E("[ContentViewCollection] requestSmartViewDataList  self.SmartView1stFolderId.length:" + SmartView1stFolderId.Count);
            if (SmartView1stFolderId.Count > 0) {
                string folderId = "";
                // Titles sit at even indexes and ids at the next odd index. The loop does not stop
                // at a match, so a later duplicate title wins.
                for (int i = 0; i<SmartView1stFolderId.Count; i += 2) {
                    if (type == SmartView1stFolderId[i]) {
                        folderId = SmartView1stFolderId[i + 1];
                        Logger.E("content base collection requestSmartViewDataList Finde folder");
                    }
                }

                // to fix , return no data page when folder name is none
                if(folderId == "")
                {
                     // Clearing the scan path and signalling failure makes the caller show an
                     // empty page for this title.
                     options.param_scan_path = "";                	
                     Logger.E("[ContentViewCollection] csf requestList  requestSmartViewDataList fail,  display no data");
                     requestSmartViewDataFail();
                     return false;
                }
                
                options.param_folder_id = folderId;
                sortType = options.param_sort_category;
                sourceType = options.param_source_name;
                Logger.E("[ContentBaseCollection] requestSmartViewDataList : scanPath:" + options.param_scan_path
                        + "contentType: " + options.param_content_type + "sortType: " + options.param_sort_category);
                Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder");
                if (sealWrap.requestSmartViewList(options, getSmartView2ndDepthFolderId)) {
                    ;
                } else {
                    requestSmartViewDataFail();
                    Logger.E("csf requestList  getSmartView2ndDepthFolderId fail,  display no data");
                }
            } else  // get 1st depth id
            {
                Logger.E("[ContentViewCollection] getSmartView1stDepthFolder");
                sortType = options.param_sort_category;
                sourceType = options.param_source_name;
                Logger.E("[ContentViewCollection] requestSmartViewDataList scanPath:" + options.param_scan_path + "contentType: "
                        + options.param_content_type + "sortType:" + options.param_sort_category);
                if (sealWrap.requestSmartViewList(options, getSmartView1stDepthFolderId)) {
                    ;
                } else {
                    requestSmartViewDataFail();
                    Logger.E("[ContentViewCollection] getSmartView1stDepthFolder fail,  display no data");
                }
            }
            return true;
        }


        // step 1 to get 1 depth folder id (in  Photos folder)
        public void getSmartView1stDepthFolderId(JsonData param)
        {
            JsonData jd = param;

            eventType = (int)jd["param_event"];
            int agent = (int)jd["param_agent"];
            partialEvent = (bool)jd["param_ispartial"];

            csfAgen = agent;

            Logger.E("[ContentViewCollection] getSmartView1stDepthFolderId, eventType:" + eventType);

            switch (eventType) {
                case (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_LIST_SUCCESS:
                    Logger.E("[ContentViewCollection] getSmartView1stDepthFolderId SEF_CSF_EVENT_REQUEST_LIST_SUCCESS ");
                    Logger.E("self.SmartView1stFolderId.length:" + SmartView1stFolderId.Count);
                    if (SmartView1stFolderId.Count == 0) {
                        Logger.E("[ContentViewCollection] getSmartView1stDepthFolderId self.SmartView1stFolderId.length === 0");
                        getSmartView1stItems(eventType, agent);
                    }

                    break;
                case (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_LIST_FAIL:
                    requestSmartViewDataFail();
                    break;
                case (int)SealEventEnum.SEF_CSF_EVENT_LIST_COUNT_ZERO:
                    requestSmartViewDataFail();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the ID_CSF and TITLE of every top-level item and appends them as pairs. Each item
        /// needs two service calls through getItemValue. It then starts a timer with zero delay for
        /// the second step and always returns true.
        /// </summary>
        public bool getSmartView1stItems(int eventType, int agent)
        {
            Logger.E("[ContentViewCollection] getSmartView1stItems, eventType is ");

            csfAgen = agent;
            Logger.E("[ContentViewCollection] getSmartView1stItems agent = " + agent);
            JsonData jd = new JsonData();
            jd["param_agent"] = agent;
            jd["param_page_style"] = getPageStylebyCategory(sortType);
            jd["param_page_order"] = (int)PageOrderEnum.ePAGE_ORDER_ASC;
            jd["param_group_index"] = groupIndex;
            jd["param_row"] = 2;
            jd["param_column"] = 8;
            jd["param_need_padding"] = 0;

            sealWrap.SetPageStyle(jd.ToJson());

            int count = sealWrap.GetItemCount(agent);
            itemCount = count;

            Logger.E("[ContentViewCollection] getSmartView1stItems total item count:" + count);

            for (int i = 0; i<itemCount; i++) {
                string id = getItemValue(i, "ID_CSF");

                string folderName = getItemValue(i, "TITLE");
                Logger.E("[ContentViewCollection] getSmartView1stItems  folderName: " + folderName);
                Logger.E("[ContentViewCollection] getSmartView1stItems  contentid: " + id);

                SmartView1stFolderId.Add(folderName);
                SmartView1stFolderId.Add(id);
            }

            if (getSmartView2ndFolerTimer != null) {
                getSmartView2ndFolerTimer.Dispose();
                getSmartView2ndFolerTimer = null;
            }

            // The timer fires at once on a thread-pool thread with a 1000 ms period. The callback
            // disposes it first, so in practice it runs once.
            getSmartView2ndFolerTimer = new Timer(onGetSmartView2ndFolerTimeOut, this, 0, 1000);

            Logger.E("[ContentViewCollection] getSmartView1stItems id finish");
            return true;
        }

        /// <summary>
        /// Reads one field of one item for the current agent. It needs return_data to be a JSON
        /// string, because of the explicit cast.
        /// </summary>
        public string getItemValue(int index, string field)
        {
            Logger.E("[ContentViewCollection] getItemValue self.agent:" + csfAgen);
            JsonData jd = sealWrap.getItemValue(csfAgen, index, field);
            Logger.E("[ContentViewCollection] getItemValue ret:" + jd);
            return (string)jd["return_data"];
        }

        /// <summary>
        /// Second Smart View step, run from the timer. It maps the saved content type to a
        /// top-level title: "CONTENT-IMAGE" gives "Photos", "CONTENT-MUSIC" gives "Music", and
        /// anything else gives "Videos". It then requests that folder's children with a folder
        /// sort. A missing title or a failed request start signals data ready.
        /// </summary>
        public void onGetSmartView2ndFolerTimeOut(object obj)
        {
            Logger.E("[ContentViewCollection] onGetSmartView2ndFolerTimeOut ");
            if (getSmartView2ndFolerTimer != null) {
                getSmartView2ndFolerTimer.Dispose();
                getSmartView2ndFolerTimer = null;
            }
            string smartview2ndFolderId = "";
            string type = "";

            if (smartViewContentType.Equals("CONTENT-IMAGE")) {
                type = "Photos";
            } else if (smartViewContentType.Equals("CONTENT-MUSIC")) {
                type = "Music";
            } else {
                type = "Videos";
            }

            for (int i = 0; i<SmartView1stFolderId.Count; i += 2) {
                Logger.E("[ContentViewCollection] SmartView1stFolderId " + SmartView1stFolderId[i]);
                if (type == SmartView1stFolderId[i]) {
                    smartview2ndFolderId = SmartView1stFolderId[i + 1];
                }
            }

            if (smartview2ndFolderId == "") {
                smartview2ndFolderId = "";
                Logger.E("[ContentViewCollection] onGetSmartView2ndFolerTimeOut csf requestList fail,  display no data");
                requestSmartViewDataFail();
            } else {
                RequestOption options = new RequestOption();
                options.param_source_name = SourceTypeEnum.SOURCE_DLNA.ToString();
                options.param_scan_path = smartViewScanPath;
                options.param_content_type = smartViewContentType;
                options.param_sort_category = "CATEGORY-FOLDER";
                options.param_prepare_data = "test";
                options.param_folder_id = smartview2ndFolderId;

                if (sealWrap.requestSmartViewList(options, getSmartView2ndDepthFolderId)) {
                    return;
                }
                requestSmartViewDataFail();
                Logger.E("[ContentViewCollection] csf requestList fail,  display no data");
            }
        }

        // this thread is to get all 2 depth folder id
        public void getSmartView2ndDepthFolderId(JsonData param)
        {
            JsonData jd = param;

            if (jd == null) {
                Logger.E("[ContentViewCollection] getSmartView2ndDepthFolderId result is null, return");
                return;
            }

            eventType = (int)jd["param_event"];
            partialEvent = (bool)jd["param_ispartial"];
            int agent = (int)jd["param_agent"];

            csfAgen = agent;

            Logger.E("[ContentViewCollection] getSmartView2ndDepthFolderId, eventType:" + eventType);

            switch (eventType) {
                case (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_LIST_SUCCESS:
                    Logger.E(" SmartView2ndFolderId SEF_CSF_EVENT_REQUEST_LIST_SUCCESS ");
                    Logger.E("self.SmartView2ndFolderId.length:" + SmartView2ndFolderId.Count);
                    SmartView2ndFolderId.Clear();
                    getSmartView2ndDepthFolder(eventType, agent);
                    break;
                case (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_LIST_FAIL:
                    requestSmartViewDataFail();
                    break;
                case (int)SealEventEnum.SEF_CSF_EVENT_LIST_COUNT_ZERO:
                    requestSmartViewDataFail();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fills the second-level pairs from the current agent and starts a timer with zero delay
        /// and a 500 ms period for the content step. A count of zero signals failure and returns
        /// false; otherwise it returns true.
        /// </summary>
        public bool getSmartView2ndDepthFolder(int eventType, int agent)
        {
            Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder, eventType is " + eventType);

            csfAgen = agent;
            Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder agent = " + agent);
            JsonData jd = new JsonData();
            jd["param_agent"] = agent;
            jd["param_page_style"] = getPageStylebyCategory(sortType);
            jd["param_page_order"] = (int)PageOrderEnum.ePAGE_ORDER_ASC;
            jd["param_group_index"] = groupIndex;
            jd["param_row"] = 2;
            jd["param_column"] = 8;
            jd["param_need_padding"] = 0;

            sealWrap.SetPageStyle(jd.ToJson());

            int count = sealWrap.GetItemCount(agent);

            Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder total item count:" + count);

            if (count == 0) {
                Logger.E("[ContentViewCollection] getSmartView2ndFolerTimeOut csf requestList fail,  display no data");
                requestSmartViewDataFail();
                return false;
            }

            for (int i = 0; i<count; i++) {
                string id = getItemValue(i, "ID_CSF");

                string folderName = getItemValue(i, "TITLE");
                Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder  folderName: " + folderName);
                Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder  contentid: " + id);

                SmartView2ndFolderId.Add(folderName);
                SmartView2ndFolderId.Add(id);
            }

            if (getSmartViewContentTimer != null) {
                getSmartViewContentTimer.Dispose();
                getSmartViewContentTimer = null;
            }

            getSmartViewContentTimer = new Timer(onGetSmartViewContent, this, 0, 500);

            Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder id finish");
            return true;
        }

        // this thread is to smart view
        public void onGetSmartViewContent(object obj)
        {
            Logger.E("onGetSmartViewContent");

            if (getSmartViewContentTimer != null) {
                getSmartViewContentTimer.Dispose();
                getSmartViewContentTimer = null;
            }

            string smartviewScanId = "";
            Logger.E("onGetSmartViewContent");
            Logger.E("onGetSmartViewContent  SmartView2ndFolderId length" + SmartView2ndFolderId.Count);
            // The list only grows by pairs, so a count above 2 means at least 4 entries, and index
            // 3 holds the second folder's id.
            if (SmartView2ndFolderId.Count > 2) {
                smartviewScanId = SmartView2ndFolderId[3];
            } else if (SmartView2ndFolderId.Count > 1) {
                smartviewScanId = SmartView2ndFolderId[1];
            } else {
                Logger.E("self.SmartView2ndFolderId length < 1 set scanPath = null");
                smartviewScanId = "";
            }

            RequestOption options = new RequestOption();
            options.param_source_name = SourceTypeEnum.SOURCE_DLNA.ToString();
            options.param_scan_path = smartViewScanPath;
            options.param_content_type = smartViewContentType;
            options.param_sort_category = "CATEGORY-FOLDER";
            options.param_prepare_data = "test";
            options.param_folder_id = smartviewScanId;

            writeVconfForPhotoPlayer(options);

            ThumbFolderUtil.AddFileRemoveEventCallback(thumbnailFileRemove);
            sealWrap.requestList(options, onSmartViewContentListParse);
        }

        /// <summary>
        /// Content-list callback for Smart View. Event and agent are read through int.Parse of
        /// their text, so either a string or a number works. The partial flag changes only when it
        /// is present. Events outside the five handled codes, and preview packets, are dropped
        /// without a signal. Success loads the items and then signals; each failure kind signals
        /// with its event code.
        /// </summary>
        public void onSmartViewContentListParse( JsonData param_back )
        {

            if (param_back == null) {
                Logger.E("[ContentViewCollection]onSmartViewContentListParse param_back is null, return");
                return;
            }

            Logger.E("[ContentViewCollection]onContentListParse param_back" + param_back);
            eventType = int.Parse(param_back["param_event"].ToString());
            int agent = int.Parse(param_back["param_agent"].ToString());
            if(param_back.GetValue("param_ispartial") != null)
            {
                partialEvent = bool.Parse(param_back["param_ispartial"].ToString());
            }
            csfAgen = agent;
            Logger.E("[onContentListParse]csfAgen = " + csfAgen);
            Logger.E("[onContentListParse]eventType = " + eventType);

            Logger.E("[ContentViewCollection] onSmartViewContentListParse eventType:" + eventType + " agent: " + agent);

            if (eventType != (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_ITEM_FAIL &&
                    eventType != (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_LIST_FAIL &&
                    eventType != (int)SealEventEnum.SEF_CSF_EVENT_LIST_COUNT_ZERO &&
                    eventType != (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_LIST_SUCCESS &&
                    eventType != (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_PREVIEW_PKT) {
                Logger.E("[ContentViewCollection] onSmartViewContentListParse event is not mycontent need. eventType:" + eventType);
                return;
            }

            if ( eventType == (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_PREVIEW_PKT ) {
                Logger.E(" getUhdMetaDataSuccess return");
                return;
            }

            Logger.E("[ContentViewCollection]onContentListParse eventType = " + eventType);
            switch (eventType) {
                case (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_LIST_SUCCESS:
                    Logger.E("[ContentViewCollection] parse SEF_CSF_EVENT_REQUEST_LIST_SUCCESS ");
                    Logger.E("[ContentViewCollection] self.SmartView2ndFolderId.length:" + SmartView2ndFolderId.Count);
                    Logger.E("[ContentViewCollection] self.SmartView1stFolderId.length:" + SmartView1stFolderId.Count);
                    getItems(agent);
                    ThreadMgr.StartNewTask(() => {
                        Logger.E("[ContentViewCollection]onSmartViewContentListParse finish");
                    }, (t) => {
                        Logger.E("requestList finish thread id:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
                        setDataReady();
                    });
                    break;
                case (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_LIST_FAIL:
                    Logger.E("[ContentViewCollection]onSmartViewContentListParse request list fail");
                    requestSmartViewDataFail();
                    break;
                case (int)SealEventEnum.SEF_CSF_EVENT_LIST_COUNT_ZERO:
                    Logger.E("[ContentViewCollection]onSmartViewContentListParse request list empty");
                    requestSmartViewDataFail();
                    break;
                case (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_ITEM_FAIL:
                    Logger.E("---------------[onContentListParse] request item is not exist");
                    requestSmartViewDataFail();
                    break;
            default:
                break;
            }
        }

        /// <summary>
        /// Signals data ready with whatever eventType and partialEvent hold at that moment, so an
        /// empty page can be drawn after any failed Smart View step.
        /// </summary>
        public void requestSmartViewDataFail()
        {
            Logger.E("SmartView requestList fail,  display no data");
            ThreadMgr.StartNewTask(() => {
                Logger.E("firstDataDone fail finish");
            }, (t) => {
                Logger.E("firstDataDone finish thread id:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
                setDataReady();
            });
        }

        /// <summary>
        /// Starts a normal listing. A full (non-partial) request disconnects the service and resets
        /// csfAgen to 0. A partial request reuses the known agent when there is one. The sort,
        /// source, folder flag and thumbnail base are stored before the call because the callback
        /// depends on them. If the request cannot start, no callback will come, so data ready is
        /// signalled here instead.
        /// </summary>
        public bool requestList(RequestOption requestOption)
        {
            Logger.E("[ContentViewCollection] requestList in_folder:" + requestOption.in_folder);
            Logger.E("[ContentViewCollection] requestList csfAgen  = " + csfAgen);
            Logger.E("[ContentViewCollection] requestList requestOption.isPartial :" + requestOption.param_is_partial);
            if (!requestOption.partialUpdate) {
                Logger.E("requestList  DisconnectCsf ");
                sealWrap.DisconnectCsf();
                csfAgen = 0;
            } else {
                if (csfAgen != 0) {
                    requestOption.param_agent = csfAgen;
                }
            }
            thumbnailBase = requestOption.thumbnailBase;
            sortType = requestOption.param_sort_category;
            sourceType = requestOption.param_source_name;
            isInfolder = requestOption.in_folder;

            // Only a full request writes the player vconf; writeVconfForPhotoPlayer returns early
            // for partial updates.
            writeVconfForPhotoPlayer(requestOption);

            ThumbFolderUtil.AddFileRemoveEventCallback(thumbnailFileRemove);

            requestListRes = sealWrap.requestList(requestOption, contentListParse);

            if (requestListRes == false) {
                Logger.E("[ContentViewCollection] requestList fail, will not trigger contentListParse, create UI directly");
                ThreadMgr.StartNewTask(() => {
                    Logger.E("[ContentViewCollection] requestList fail, display no contents");
                }, (t) => {
                    Logger.E("[ContentViewCollection] requestList fail, thread id:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
                    setDataReady();
                });
            }

            return requestListRes;
        }

        /// <summary>
        /// Parses the listing and then always signals data ready, so failure and partial events
        /// also reach the subscriber, carrying their event code.
        /// </summary>
        private void contentListParse(JsonData InValue)
        {
            Logger.E("[ContentViewCollection] contentListParse InValue:" + InValue);
            parseCotnent(InValue);
            ThreadMgr.StartNewTask(() => {
                Logger.E("[ContentViewCollection] parseCotnent finish");
            }, (t) => {
                Logger.E("[ContentViewCollection] requestList finish thread id:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
                setDataReady();
            });
        }

        public void BindDataReadyCommand(DataReadyDelegate eventCb)
        {
            dataReadyEvent = eventCb;
        }

        /// <summary>
        /// Sends the last event code as "RequestCode" and the partial flag as "PartialEvent". When
        /// no delegate is bound, nothing happens.
        /// </summary>
        private void setDataReady() {
          Logger.E("[ContentViewCollection]setDataReady");
          JsonData result = new JsonData();
          result["RequestCode"] = eventType;
          result["PartialEvent"] = partialEvent;
          dataReadyEvent?.Invoke(result);
        }

        /// <summary>
        /// Stores the agent, event and partial flag from the callback, reading each through its
        /// text. On list success it loads groups first for the "CATEGORY-FOLDER-DATE" and
        /// "CATEGORY-FOLDER-CHANNEL_NUM" sorts, then the items. Failure and partial-update events
        /// are only logged and do not reload data.
        /// </summary>
        private void parseCotnent(JsonData o)
        {
            Logger.E("[ContentViewCollection] parseCotnent o:" + o);
            csfAgen = int.Parse(o["param_agent"].ToString());

            Logger.E("[ContentViewCollection] parseCotnent csfAgen = " + csfAgen);

            eventType = int.Parse(o["param_event"].ToString());

            Logger.E("[ContentViewCollection] parseCotnent resultEvent:" + eventType);
            if(o.GetValue("param_ispartial") != null)
            {
                partialEvent = bool.Parse(o["param_ispartial"].ToString());
            }
            switch (eventType) {
                case (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_LIST_SUCCESS:
                    if (sortType.Equals("CATEGORY-FOLDER-DATE") ||
                            sortType.Equals("CATEGORY-FOLDER-CHANNEL_NUM") ) {
                        Logger.E("[ContentViewCollection] parseCotnent sortType : " + sortType);
                        // Groups must be read before items, because getItems ends with
                        // updateGroupList, which adjusts groupList to the item count.
                        getGroups(csfAgen);
                    }

                     Logger.E("[ContentViewCollection]parseCotnent To get items");
                    getItems(csfAgen);
                    break;
                case (int)SealEventEnum.SEF_CSF_EVENT_REQUEST_LIST_FAIL:
                    Logger.E("[ContentViewCollection] parseCotnent request fail ");
                    break;
                case (int)SealEventEnum.SEF_CSF_EVENT_PARTIAL_RELOAD:
                case (int)SealEventEnum.SEF_CSF_EVENT_PARTIAL_UPDATE:
                     Logger.E("[ContentViewCollection]parseCotnent partial update ");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Chooses the page style for the sort. The date and channel sorts use the time styles, and
        /// the title, UHD and all other sorts use the plain folder styles. Inside a folder the item
        /// variant is used. For example, "CATEGORY-FOLDER-DATE" in a folder gives
        /// ePAGE_STYLE_FOLDER_TIME_ITEM.
        /// </summary>
        private int getPageStylebyCategory(string sortType)
        {
            int pageStyle = 0;
            switch (sortType) {
                case "CATEGORY-FOLDER-TITLE":
                case "CATEGORY-UHD-FOLDER-WITHUPFOLDER":
                    if (isInfolder) {
                        pageStyle = (int)PageStyleEnum.ePAGE_STYLE_FOLDER_ITEM;
                    } else {
                        pageStyle = (int)PageStyleEnum.ePAGE_STYLE_FOLDER;
                    }
                    break;
                case "CATEGORY-FOLDER-DATE":
                case "CATEGORY-FOLDER-CHANNEL_NAME":
                case "CATEGORY-FOLDER-CHANNEL_NUM":
                     if (isInfolder) {
                         pageStyle = (int)PageStyleEnum.ePAGE_STYLE_FOLDER_TIME_ITEM;
                     } else {
                         pageStyle = (int)PageStyleEnum.ePAGE_STYLE_FOLDER_TIME;
                     }
                     break;
                default:
                    if (isInfolder) {
                        pageStyle = (int)PageStyleEnum.ePAGE_STYLE_FOLDER_ITEM;
                    } else {
                        pageStyle = (int)PageStyleEnum.ePAGE_STYLE_FOLDER;
                    }
                    break;
            }
            return pageStyle;
        }

        private int getPageStyleofGroup() {
            return (int)PageStyleEnum.ePAGE_STYLE_ITEM;
        }

        /// <summary>
        /// Adds the group sizes, skipping null entries. When more items are loaded than the groups
        /// cover, it appends one unnamed group holding the difference. For example, groups of 3 and
        /// 4 with 10 items add a third group of size 3. When items are fewer or equal, nothing
        /// changes, and nothing happens when there are no groups.
        /// </summary>
        private void updateGroupList(int itemTotalCount)
        {
            Logger.E("updateGroupList itemTotalCount:" + itemTotalCount);
            if (groupList == null) {
                return;
            }

            int groupTotalCount = 0;

            int groupListCount = groupList.Count;
            for (int i = 0; i<groupListCount; i++) {
                ContentGroupModel go = groupList[i] as ContentGroupModel;
                if (go != null) {
                    groupTotalCount += go.Size;
                } else {
                    Logger.E("[ContentViewCollection] updateGroupList group " + i + " is null");
                }
            }
            if (itemTotalCount > groupTotalCount) {
                Logger.E("updateGroupList add new group size:" + (itemTotalCount - groupTotalCount));
                ContentGroupModel cgm = new ContentGroupModel(groupListCount, "", itemTotalCount - groupTotalCount);
                groupList.Add(cgm);
            }
            Logger.E("updateGroupList groupcount :" + groupList.Count);
        }

        /// <summary>
        /// Reads the group list with the item page style. A failed fetch leaves groupList
        /// unchanged. Inside a folder, an unnamed group of size 1 comes first, and the service
        /// groups follow shifted up by one. For example, two service groups give indexes 0, 1 and
        /// 2. Outside a folder, a count of 0 keeps any previous groupList. Errors while building
        /// are logged, and the groups added so far stay.
        /// </summary>
        private void getGroups(int agent)
        {
            Logger.E("[ContentViewCollection] getGroups");

            JsonData itemList = null;

            this.csfAgen = agent;
            JsonData jd = new JsonData();
            jd["param_agent"] = agent;
            jd["param_page_style"] = getPageStyleofGroup();
            jd["param_page_order"] = (int)PageOrderEnum.ePAGE_ORDER_ASC;
            jd["param_group_index"] = -1;
            jd["param_row"] = 2;
            jd["param_column"] = 8;
            jd["param_need_padding"] = 0;

            sealWrap.SetPageStyle(jd.ToJson());

            int itemCount = sealWrap.GetItemCount(this.csfAgen);

            JsonData obj = null;
            try {
                itemList = sealWrap.GetGroupItemList(this.csfAgen, 0, itemCount);
            } catch (Exception e) {
                Logger.E("[ContentViewCollection@ getGroups] error:" + e.Message);
            }

            Logger.E("[ContentViewCollection] getGroups JsonItems:" + itemList);

            if (itemList != null) {
                string returnData = itemList["return_data"].ToString();
                Logger.E("[getGroups] @ the group info in returnData:" + returnData);
                JsonData item = JsonMapper.ToObject(returnData);
                int count = (int)item["param_count"];
                Logger.E("getGroups @ groupCount = " + count);
                ContentGroupModel go = null;
                try
                {
                    if (isInfolder) {
                        groupList = new List<object>(count);
                        for (int i = 0; i<count + 1; i++) {
                            if (i == 0) {
                                go = new ContentGroupModel(0, "", 1);
                                groupList.Add(go);
                            } else {
                                obj = JsonMapper.ToObject(item["param_item_list"][i - 1].ToString());
                                Logger.E("getGroups item " + (i - 1) + " : " + obj);
                                go = new ContentGroupModel(i, (string)obj["DISPLAY_NAME"], (int)obj["GROUP_ITEM_COUNT"]);
                                groupList.Add(go);
                            }
                        }
                    } else {
                        if (count > 0) {
                            groupList = new List<object>(count);
                        }
                        for (int i = 0; i<count; i++) {
                            obj = JsonMapper.ToObject(item["param_item_list"][i].ToString());
                            Logger.E("getGroups item " + (i) + " : " + obj);
                            go = new ContentGroupModel(i, (string)obj["DISPLAY_NAME"], (int)obj["GROUP_ITEM_COUNT"]);
                            groupList.Add(go);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.E("getGroups itemList error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Sets the page style for the sort, reads the total count and parses every item from index
        /// 0 when the count is positive. A zero count leaves dataList as it was. The count actually
        /// added, which excludes empty entries, is then passed to updateGroupList. Exceptions are
        /// logged and swallowed.
        /// </summary>
        private void getItems(int agent)
        {
            JsonData jd = new JsonData();
            jd["param_agent"] = this.csfAgen;
            jd["param_page_style"] = getPageStylebyCategory(sortType);
            jd["param_page_order"] = (int)PageOrderEnum.ePAGE_ORDER_ASC;
            jd["param_group_index"] = -1;
            jd["param_row"] = 2;
            jd["param_column"] = 8;
            jd["param_need_padding"] = 0;

            try {
                sealWrap.SetPageStyle(jd.ToJson());
                totalCount = sealWrap.GetItemCount(this.csfAgen);
                Logger.E("getItems totalCount :" + totalCount);
                if (totalCount > 0) {
                    if (dataList == null) {
                        dataList = new List<object>(totalCount);
                    }

                    getItemList(0, totalCount);
                    int realCount = dataList.Count;
                    Logger.E("getItems realCoun :" + realCount);
                    updateGroupList(realCount);
                }
            } catch (Exception e) {
                Logger.E("[ContentViewCollection@ getItems] error:" + e.Message);
            }
        }

        /// <summary>
        /// Maps the raw service media codes to ItemTypeEnum. Codes 15 and 16 become the 360 types
        /// only when the device reports 360 support, and otherwise plain photo or video. For
        /// example, 16 without support gives eItemVideo. Any code not listed gives eItemNone.
        /// </summary>
        private int convertMediaType(int type)
        {
            int realType = (int)ItemTypeEnum.eItemNone;

            switch (type) {
                case 1:
                    realType = (int)ItemTypeEnum.eItemFolder;
                    break;
                case 2:
                    realType = (int)ItemTypeEnum.eItemPhoto;
                    break;
                case 3:
                    realType = (int)ItemTypeEnum.eItemVideo;
                    break;
                case 5:
                    realType = (int)ItemTypeEnum.eItemMusic;
                    break;
                case 6:
                    realType = (int)ItemTypeEnum.eItemPvr;
                    break;
                case 9:
                    realType = (int)ItemTypeEnum.eItemVideoStitch;
                    break;
                case 10:
                    realType = (int)ItemTypeEnum.eItemUHDVideo;
                    break;
                case 11:
                    realType = (int)ItemTypeEnum.eItemScsa;
                    break;
                case 13:
                    realType = (int)ItemTypeEnum.eItemUpFolder;
                    break;
                case 14:
                    realType = (int)ItemTypeEnum.eItemEmpty;
                    break;
                case 15:
                     if (MyContentsUtility.GetInstance().Get360Support()) {
                         realType = (int)ItemTypeEnum.eItem360Photo;
                     } else {
                         realType = (int)ItemTypeEnum.eItemPhoto;
                     }
                     break;
                case 16:
                     if (MyContentsUtility.GetInstance().Get360Support()) {
                         realType = (int)ItemTypeEnum.eItem360Video;
                     } else {
                         realType = (int)ItemTypeEnum.eItemVideo;
                     }
                     break;
				default:
					break;
            }
            return realType;
        }

        /// <summary>
        /// Reads the DVB program-rating lock level that getUsbItemValue compares with the item
        /// rating.
        /// </summary>
        private int getRatingLock()
        {
            Logger.E("[ContentViewCollection]getRatingLock");
            int rating = SealVconf.GetVconfInt("db/menu/broadcasting/program-rating-lock-dvb");
            Logger.E("[ContentViewCollection]getRatingLock lockValue: " + rating);
            return rating;
        }

        /// <summary>
        /// Adds a placeholder for each non-empty entry from index onward. The first constructor
        /// argument is the list position i, and the second is a running count of entries kept. For
        /// example, with an empty entry at position 1, position 2 is created with count 1. It also
        /// counts PVR entries that sealWrap reports as recording.
        /// </summary>
        private void getUsbItem(JsonData itemList, int index)
        {
            Logger.E("[ContentViewCollection] getUsbItem");
            int count = (int)itemList["param_count"];
            Logger.E("[ContentViewCollection] getUsbItem realCont:" + count);
            string itemString = "";
            JsonData item = null;
            ContentBaseModel obj = null;
            int groupCount = 0;
            recordingNum = 0;

            for (int i = index; i<count; i++) {
                itemString = itemList["param_item_list"][i].ToString();
                item = JsonMapper.ToObject(itemString);
                Logger.I("[ContentViewCollection] getUsbItem item :" + (i) + " : " + item);
                int type = convertMediaType((int)item["MEDIA_TYPE"]);
                Logger.I("[ContentViewCollection] getUsbItem type:" + type);

                // Empty entries are skipped, so dataList can be shorter than the service count,
                // and positions in the two lists can differ.
                if (type == (int)ItemTypeEnum.eItemEmpty)
                    continue;

                obj = new ContentBaseModel(i, groupCount);
                obj.MediaItemType = type;

                if (type == (int)ItemTypeEnum.eItemPvr) {
                    obj.IsRecording = sealWrap.IsRecording((string)item["FILE_PATH"]);
                    if (obj.IsRecording) {
                        recordingNum++;
                        Logger.E("[ContentViewCollection] getUsbItem i = " + i + ", recordingNum = %d" + recordingNum);
                    }
                }

                dataList.Add(obj);
                groupCount++;
            }
        }

        /// <summary>
        /// Same placeholder pass as for USB, without the PVR recording count. If logging the input
        /// throws, it returns before adding anything.
        /// </summary>
        private void getPTPItem(JsonData itemList, int index)
        {
            Logger.E("[ContentViewCollection] getPTPItem ");
            if (itemList == null) {
                Logger.E("[ContentViewCollection] getPTPItem itemList is null, return");
                return;
            }

            try {
                Logger.E("getPTPItem itemList:" + itemList.ToString());
                Logger.E("getPTPItem GetJsonType:" + itemList.GetJsonType());
                Logger.E("getPTPItem ContainsKey:" + itemList.ContainsKey("param_count"));
            } catch (Exception e) {
                Logger.E("[ContentViewCollection] getPTPItem error: " + e.Message);
                return;
            }

            int count = (int)itemList["param_count"];
            Logger.E("[ContentViewCollection] getPTPItem realCont:" + count);
            string itemString = "";
            JsonData item = null;
            ContentBaseModel obj = null;
            int groupCount = 0;

            for (int i = index; i<count; i++) {
                itemString = itemList["param_item_list"][i].ToString();
                item = JsonMapper.ToObject(itemString);
                Logger.E("getPTPItem item :" + (i) + " : " + item);

                int type = convertMediaType((int)item["MEDIA_TYPE"]);
                Logger.E("getPTPItem type:" + type);

                if (type == (int)ItemTypeEnum.eItemEmpty)
                    continue;

                obj = new ContentBaseModel(i, groupCount);
                obj.MediaItemType = type;

                dataList.Add(obj);
                groupCount++;
            }
        }

        /// <summary>
        /// DLNA placeholder pass: a null list returns at once, and empty entries are skipped with
        /// the same two-counter numbering as the USB pass.
        /// </summary>
        private void getDLNAItem(JsonData itemList, int index) {
            if (itemList == null) {
                Logger.E("[ContentViewCollection] getDLNAItem itemList is null, return");
                return;
            }
            int count = (int)itemList["param_count"];
            Logger.E("[ContentViewCollection] getDLNAItem realCont:" + count);

            JsonData item = null;
            ContentBaseModel obj = null;
            int groupCount = 0;
            string itemString;

            for (int i = index; i < count; i++) {
                itemString = itemList["param_item_list"][i].ToString();
                item = JsonMapper.ToObject(itemString);
                Logger.E("[ContentViewCollection] getDLNAItem item :" + (i) + " : " + item);
                int type = convertMediaType((int)item["MEDIA_TYPE"]);
                Logger.E("[ContentViewCollection] getDLNAItem type:" + type);

                if (type == (int)ItemTypeEnum.eItemEmpty)
                    continue;

                obj = new ContentBaseModel(i, groupCount);
                obj.MediaItemType = type;

                dataList.Add(obj);
                groupCount++;
            }
        }

        /// <summary>
        /// Fetches count items from startIndex for csfAgen. DLNA uses GetContentItemList and every
        /// other source uses GetUsbContentItemList. The parser is then chosen from DLNA, PTP or
        /// USB, so PTP uses the USB fetch with the PTP parser. A parse exception is logged, and the
        /// entries added before it stay in dataList.
        /// </summary>
        private void getItemList(int startIndex, int count)
        {
            Logger.E("[ContentViewCollection] getItemList startIndex:" + startIndex);
            Logger.E("[ContentViewCollection] getItemList get JsonItems from seal !!!!!!!!!!!!!");
            JsonData itemList = null;

            if (sourceType.Equals("SOURCE_DLNA")) {
                itemList = sealWrap.GetContentItemList(csfAgen, startIndex, count);
            } else {
                itemList = sealWrap.GetUsbContentItemList(csfAgen, startIndex, count);
            }

            Logger.E("[ContentViewCollection] getItemList JsonItems:" + itemList);
            if (itemList != null) {
                string returnData = itemList["return_data"].ToString();
                JsonData item = JsonMapper.ToObject(returnData);
                Logger.E("getItemList returnData:" + returnData);
                Logger.E("getItemList data GetJsonType:" + item.GetJsonType());
                try {
                    if (sourceType.Equals("SOURCE_DLNA")) {
                        getDLNAItem(item, startIndex);
                    } else if (sourceType.Equals("SOURCE_PTP")) {
                        getPTPItem(item, startIndex);
                    } else {
                        getUsbItem(item, startIndex);
                    }
                } catch (Exception e) {
                    Logger.E("[ContentViewCollection.cs] getItemList error: " + e.Message);
                }
            } else {
                Logger.E("[ContentViewCollection.cs]getItemList JsonItems is null");
            }
        }

        /// <summary>
        /// thumbnailFileRemove treats a result of -1 as the content id not being in the current
        /// list.
        /// </summary>
        public int GetPageIndex(string contentid)
        {
            return sealWrap.GetPageIndex(this.csfAgen, contentid);
        }

        /// <summary>
        /// Returns the live list, so callers see later Clear calls and refills made by this class.
        /// </summary>
        public List<string> getSmartView2ndFolderId()
        {
            return SmartView2ndFolderId;
        }

        public List<object> GetContentDataList()
        {
            return dataList;
        }

        public int GetRecordingCount()
        {
            return recordingNum;
        }

        public List<object> GetGroupList()
        {
            return groupList;
        }

        /// <summary>
        /// Returns return_data only when sealWrap answers with SealErrorEnum.SUCCESS, and an empty
        /// string otherwise.
        /// </summary>
        public string GetPrepareData()
        {
            string preData = "";

            JsonData result = sealWrap.GetPrepareData(csfAgen);
            if (result != null) {
                int code = int.Parse(result["return_ecode"].ToString());
                if (code == (int)SealErrorEnum.SUCCESS) {
                    preData = (string)result["return_data"];
                }
            }

            return preData;
        }

        public string GetSortType()
        {
            return sortType;
        }

        /// <summary>
        /// Writes a JSON-style description of the current listing to the vconf key
        /// "memory/myconents/folder_changed". MSC adds is_partial, DLNA adds folder_id, and PTP
        /// adds bus, device and folder_id values. Any other source writes an empty string. Partial
        /// updates return before anything is written, so the last full listing stays in the key.
        /// </summary>
        private void writeVconfForPhotoPlayer(RequestOption param)
        {
            Logger.E("[ContentViewCollection] writeVconfForPhotoPlayer");
            string strValue = "";

            if (param.partialUpdate) // second get list.
            {
                Logger.E("[ContentViewCollection] writeVconfForPhotoPlayer second get list, with partial update return");
                return;
            }

            if (param.param_source_name.Equals("SOURCE_MSC")) {
                strValue = " {"
                    + "\"source_type\":\""
                    + SourceTypeEnum.SOURCE_MSC.ToString()
                    + "\","
                    + "\"content_path\":\""
                    + param.param_scan_path
                    + "\","
                    + "\"category_type\":\""
                    + param.param_sort_category
                    + "\","
                    + "\"is_partial\":\""
                    + param.param_is_partial
                    + "\","
                    + "\"content_type\":\""
                    + param.param_content_type
                    + "\","
                    + "\"media_extension_image\":\""
                    + "[\\\"jpg\\\",\\\"jpeg\\\",\\\"mpo\\\",\\\"bmp\\\",\\\"png\\\"]"
                    + "\""
                    + "}";
            } else if (param.param_source_name.Equals("SOURCE_DLNA")) {
                strValue = " {"
                    + "\"source_type\":\""
                    + SourceTypeEnum.SOURCE_DLNA.ToString()
                    + "\","
                    + "\"content_path\":\""
                    + param.param_scan_path
                    + "\","
                    + "\"category_type\":\""
                    + param.param_sort_category
                    + "\","
                    + "\"content_type\":\""
                    + param.param_content_type
                    + "\","
                    + "\"folder_id\":\""
                    + param.param_folder_id
                    + "\","
                    + "\"media_extension_image\":\""
                    + "[\\\"jpg\\\",\\\"jpeg\\\",\\\"mpo\\\",\\\"bmp\\\",\\\"png\\\"]"
                    + "\""
                    + "}";
            } else if (param.param_source_name.Equals("SOURCE_PTP")) {
                strValue = " {"
                    + "\"source_type\":\""
                    + SourceTypeEnum.SOURCE_PTP.ToString()
                    + "\","
                    + "\"bus_value\":\""
                    + param.param_bus_value
                    + "\","
                    + "\"device_value\":\""
                    + param.param_device_value
                    + "\","
                    + "\"content_path\":\""
                    + param.param_scan_path
                    + "\","
                    + "\"category_type\":\""
                    + param.param_sort_category
                    + "\","
                    + "\"content_type\":\""
                    + param.param_content_type
                    + "\","
                    + "\"folder_id\":\""
                    + param.param_folder_id
                    + "\","
                    + "\"media_extension_image\":\""
                    + "[\\\"jpg\\\",\\\"jpeg\\\",\\\"mpo\\\",\\\"bmp\\\",\\\"png\\\"]"
                    + "\""
                    + "}";
            }

            Tizen.TV.System.Vconf.SetString("memory/myconents/folder_changed", strValue);
            Logger.E("writeVconfForPhotoPlayer strValue" + strValue);
        }

        /// <summary>
        /// Reads per-type item counts for the current agent from one service call. When the result
        /// is null or its code is not SUCCESS, every out value is 0. Parse errors in the success
        /// branch are not caught, so the exception reaches the caller.
        /// </summary>
        public void GetEachCount(out int totalCount,
            out int folderCount,
            out int upperFolderCount,
            out int imagecount,
            out int musiccount,
            out int recordcount,
            out int scsacount,
            out int uhdcount,
            out int videocount,
            out int emptycount,
            out int video360count,
            out int image360count)
        {
            JsonData result = sealWrap.GetEachCount(csfAgen);


            int code = -1;

            if (result != null) {
                code = int.Parse(result["return_ecode"].ToString());

                if (code == (int)SealErrorEnum.SUCCESS) {
                    Logger.E("GetEachCount jsonData:" + result.ToString());
                    string returnData = result["return_data"].ToString();
                    JsonData item = JsonMapper.ToObject(returnData);
                    Logger.E("[ContentViewCollections] item = " + item);
                    totalCount = int.Parse(item["item_count_all"].ToString());
                    folderCount = int.Parse(item["item_count_folder"].ToString());
                    upperFolderCount = int.Parse(item["item_count_upfolder"].ToString());
                    imagecount = int.Parse(item["item_count_image"].ToString());
                    musiccount = int.Parse(item["item_count_music"].ToString());
                    recordcount = int.Parse(item["item_count_record"].ToString());
                    scsacount = int.Parse(item["item_count_scsa"].ToString());
                    uhdcount = int.Parse(item["item_count_uhd"].ToString());
                    videocount = int.Parse(item["item_count_video"].ToString());
                    emptycount = int.Parse(item["item_count_empty"].ToString());
                    video360count = int.Parse(item["item_count_360video"].ToString());
                    image360count = int.Parse(item["item_count_360image"].ToString());

                    return;
                }
            }

            Logger.E("[ContentViewCollections] GetEachCount jsonData is null");
            totalCount = 0;
            folderCount = 0;
            upperFolderCount = 0;
            imagecount = 0;
            musiccount = 0;
            recordcount = 0;
            scsacount = 0;
            uhdcount = 0;
            videocount = 0;
            emptycount = 0;
            video360count = 0;
            image360count = 0;
        }

        /// <summary>
        /// Needs return_data to be a JSON boolean; the cast is not guarded against other types.
        /// </summary>
        public bool GetSelectStatus(int index)
        {
            bool isSelect = false;
            JsonData result = sealWrap.GetSelectStatus(csfAgen,index);
            isSelect = (bool)result["return_data"];
            return isSelect;
        }

        public int GetSelectCount()
        {
            int count = 0;
            JsonData result = sealWrap.GetSelectCount(csfAgen);
            Logger.E("[ContentViewCollection] GetSelectCount res:" + result.ToString());
            count = (int)result["return_data"];
            Logger.E("[ContentViewCollections] GetSelectCount, count = " + count);
            return count;
        }

        public void SetItemSelectStatus(int[] itemList)
        {
            sealWrap.SetItemSelectStatus(csfAgen, itemList);
        }

        /// <summary>
        /// Selects every item whose type is in typeList and returns the selected size that sealWrap
        /// reports. If return_data is missing or does not parse, it returns 0.
        /// </summary>
        public long SetSelectAllItems(int[] typeList)
        {
            long selectedSize = 0;
            JsonData result = sealWrap.SetSelectAllItems(csfAgen, typeList);
            Logger.E("[ContentViewCollections] SetSelectAllItems, res = " + result);

            try {
                selectedSize = Int64.Parse(result["return_data"].ToString());
                Logger.E("[ContentViewCollections] SetSelectAllItems, selectedSize = " + selectedSize);
            } catch (Exception e) {
                Logger.E("[ContentViewCollections] SetSelectAllItems selectedSize = " + selectedSize
                    + ", error: " + e.Message);
            }

            Logger.E("[ContentViewCollections] SetSelectAllItems end");

            return selectedSize;
        }

        public void DeSelectAllItems()
        {
            sealWrap.DeSelectAllItems(csfAgen);
        }

        /// <summary>
        /// Deletes the items currently selected under csfAgen, and cbUpdateProgressBar receives the
        /// progress callbacks.
        /// </summary>
        public void DeleteItem(SealCsf.CallbackDelegate cbUpdateProgressBar)
        {
            Logger.E("[ContentViewCollection] DeleteItem");
            sealWrap.DeleteItem(cbUpdateProgressBar, csfAgen );
        }

        /// <summary>
        /// Sends the selected items to dest, with progress reported through the callback.
        /// </summary>
        public void Send(SealCsf.CallbackDelegate cbUpdateProgressBar, string dest)
        {
            Logger.E("[ContentViewCollection] Send");
            sealWrap.Send(cbUpdateProgressBar, csfAgen, dest );
        }

        public void SetNavigation( int navi )
        {
            Logger.E("[ContentViewCollection] SetNavigation");
            sealWrap.SetNavigation(csfAgen, navi );
        }

        /// <summary>
        /// Uses the agent passed in, not csfAgen, so the caller chooses which transfer to stop.
        /// </summary>
        public void StopSend(int agent, int SuspendValue)
        {
            sealWrap.stopSend(agent, SuspendValue);
        }

        /// <summary>
        /// Runs when the thumbnail cache removes a file. It maps the content id to its service
        /// index, finds the first placeholder with that IndexOfCsf and clears ThumbDone if the
        /// entry is loaded. An id not in the current list, or no loaded list, changes nothing.
        /// </summary>
        private void thumbnailFileRemove(string key)
        {
            Logger.E("Browser thumbnailFileRemove  id :" + key);

            int csfIndex = 0;
            csfIndex = GetPageIndex( key );

            Logger.E("thumbnailFileRemove csf index :" + csfIndex);

            if (csfIndex == -1) {
                Logger.E("thumbnailFileRemove can not find file " + key);
                return;
            }

            // The null check is part of the loop condition, so a removal that arrives after Clear
            // just ends the loop.
            for (int i = 0; dataList != null && i<dataList.Count; i++) {
                ContentBaseModel o = (ContentBaseModel)dataList[i];
                if (csfIndex == o.IndexOfCsf) {
                    if (o.DataFlag) {
                        o.ItemData.ThumbDone = false;
                    }
                    return;
                }
            }
        }
    }
}
