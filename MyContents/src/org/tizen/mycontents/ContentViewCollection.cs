/*
 * Loads media lists from the CSF content service through the SealWrap singleton and serves them to
 * the UI as lazily filled item models, group lists, thumbnails, and selection and transfer
 * operations. A load starts with requestList, requestFirstData or requestSmartViewData, each of
 * which hands SealWrap a callback. That callback records the agent handle and event code, fills
 * dataList with ContentBaseModel placeholders (and groupList for grouped sorts), and then reaches
 * setDataReady through a ThreadMgr continuation. GetItem later parses an item's full JSON on first
 * access, choosing a DLNA, PTP or USB parser by the launch device type. The smart-view path walks
 * two folder levels by name, storing title/id pairs and using timers to issue each next request
 * from a thread-pool thread. csfAgen, eventType, sortType, sourceType, isInfolder and the
 * contentData gate are shared across these callbacks, so every call after a load acts on the agent
 * received most recently.
 */
using System;
using System.Collections.Generic;
using Gear = Tizen.TV.NUI.GUIComponents;
using Tizen.TV.Service.SAF;
using LitJson;
using System.IO;
using Tizen.TV.Service.Seal;
using System.Threading;
using TextResources;
using Tizen.TV.System;

namespace org.tizen.mycontents
{
    class ContentViewCollection : DataCollectionBase
    {
        private SealWrap sealWrap;
        /// <summary>
        /// Agent handle of the current CSF list. Each list callback overwrites it, and requestList
        /// resets it to 0 after disconnecting, so 0 means no list is open. Selection, count, page
        /// and transfer calls all act on whichever agent arrived last.
        /// </summary>
        private int csfAgen = 0;
        /// <summary>
        /// Number of first-level smart-view folders last read by getSmartView1stItems; it bounds
        /// that method's read loop.
        /// </summary>
        private int itemCount;
        /// <summary>
        /// Sort category of the last request. getPageStylebyCategory maps it to a page style, and
        /// parseCotnent uses it to decide whether a group list is loaded before the items.
        /// </summary>
        private string sortType;
        /// <summary>
        /// Source name of the last request. getItemList compares it with SOURCE_DLNA and SOURCE_PTP
        /// to pick both the fetch call and the list parser, and treats any other value as USB.
        /// </summary>
        private string sourceType;
        /// <summary>
        /// Directory prefix set by requestList. A cached thumbnail is looked for at this prefix
        /// followed by the item's ID_CSF and .jpg.
        /// </summary>
        private string thumbnailBase;
        /// <summary>
        /// One ContentBaseModel placeholder per non-empty item of the current list, in CSF order;
        /// GetItem fills a placeholder's ItemData on first access. It stays null until getItems or
        /// getPtpRootContents creates it, and becomes null again after Clear.
        /// </summary>
        private List<object> dataList = null;
        /// <summary>
        /// ContentGroupModel entries for date and channel-number sorts. updateGroupList may append
        /// a trailing group so that the group sizes add up to the loaded item count.
        /// </summary>
        private List<object> groupList = null;
        /// <summary>
        /// Group index passed in the smart-view page styles. Nothing in this class assigns it, so
        /// it stays at -1.
        /// </summary>
        private int groupIndex = -1;
        /// <summary>
        /// Set by requestList from in_folder. It selects the in-folder page styles and the extra
        /// leading group in getGroups.
        /// </summary>
        private bool isInfolder = false;
        /// <summary>
        /// One-shot gate for list callbacks. It is set true just before a request is issued and
        /// cleared by the first callback that handles the reply, so a repeated or stray callback
        /// for the same request is dropped.
        /// </summary>
        private bool contentData = false;
        /// <summary>
        /// Second-level smart-view folders, stored as a flat list of pairs: each even position
        /// holds a folder title and the next odd position its ID_CSF. It is cleared at the start of
        /// every requestSmartViewData.
        /// </summary>
        private List<string> SmartView2ndFolderId = new List<string>();
        /// <summary>
        /// First-level smart-view folders, in the same title/id pair layout. The list is kept
        /// across requests until clearSmartViewData, so later requests skip the first-level fetch
        /// and resolve the folder from this cache.
        /// </summary>
        private List<string> SmartView1stFolderId = new List<string>();
        /// <summary>
        /// Scan path and content type of the current smart-view request. They are saved because the
        /// timer handlers build their own RequestOption long after the caller's options are gone.
        /// </summary>
        private string smartViewScanPath = "";
        private string smartViewContentType = "";
        /// <summary>
        /// Item count CSF reported in the last getItems call, taken before empty entries are
        /// filtered out.
        /// </summary>
        private int totalCount = 0;
        /// <summary>
        /// Event code of the last CSF callback. setDataReady passes it to the data-ready delegate,
        /// so a handler must store it before signalling.
        /// </summary>
        private int eventType = 0;
        /// <summary>
        /// Timers that move the smart-view walk to its next step. Each is disposed by its own
        /// handler on entry, and requestSmartViewData also disposes both before a new walk begins.
        /// </summary>
        private Timer getSmartView2ndFolerTimer;
        private Timer getSmartViewContentTimer;

        public ContentViewCollection()
        {
            sealWrap = SealWrap.GetInstance();
            Logger.E("ContentViewCollection new");
        }

        /// <summary>
        /// Maps a ContentModel item type to the SealWrap media type used in thumbnail requests. For
        /// example, MEDIA_ITEM_360VIDEO gives PARAM_MEDIA_TYPE_VIDEO. The literal 5 passes through
        /// unchanged.
        /// </summary>
        private int getMediaType(int itemType)
        {
            // Starting from the image type means any item type not listed below, such as a folder,
            // requests an image thumbnail.
            int type = SealWrap.PARAM_MEDIA_TYPE_IMAGE;

            switch (itemType)
            {
                case ContentModel.MEDIA_ITEM_IMAGE:
                case ContentModel.MEDIA_ITEM_360IMAGE:
                    type = SealWrap.PARAM_MEDIA_TYPE_IMAGE;
                    break;
                case ContentModel.MEDIA_ITEM_UHDVIDEO:
                case ContentModel.MEDIA_ITEM_VIDEO:
                case ContentModel.MEDIA_ITEM_360VIDEO:
                    type = SealWrap.PARAM_MEDIA_TYPE_VIDEO;
                    break;
                case ContentModel.MEDIA_ITEM_MUSIC:
                    type = SealWrap.PARAM_MEDIA_TYPE_MUSIC;
                    break;
                case ContentModel.MEDIA_ITEM_RECORD:
                    type = SealWrap.PARAM_MEDIA_TYPE_TV_RECORD;
                    break;
                case 5:
                    type = 5;
                    break;
                default:
                    break;
            }

            return type;
        }

        /// <summary>
        /// Returns the placeholder at indexOfList, first filling its ItemData from CSF if DataFlag
        /// is still false. The same instance is returned in both cases, so callers see the filled
        /// data directly. The method returns null for a missing list, an out-of-range index or a
        /// null entry. If the CSF read yields nothing, DataFlag stays false and the next call tries
        /// again.
        /// </summary>
        public ContentBaseModel GetItem(int indexOfList)
        {
            Logger.I("[ContentViewCollection] GetItem");

            if (dataList == null)
            {
                Logger.E("[ContentViewCollection] GetItem dataList = null");
                return null;
            }
            if (indexOfList < 0 || indexOfList >= dataList.Count)
            {
                Logger.E("[ContentViewCollection] GetItem index >= dataList.Count");
                return null;
            }
            ContentBaseModel dataItemValue = (ContentBaseModel)dataList[indexOfList];
            if (dataItemValue == null)
            {
                Logger.E("[ContentViewCollection] GetItem item is null, return");
                return null;
            }
            if (!(dataItemValue.DataFlag))
            {
                getItemFromCsf(indexOfList);
            }
            return dataItemValue;
        }

        /// <summary>
        /// Reads the full JSON of one item and parses it with the parser that matches the launch
        /// device type. DataFlag is set true once a parser has run, even if that parser returned
        /// null, so such an entry is not requested again. Parser exceptions are not caught here and
        /// reach GetItem's caller.
        /// </summary>
        private void getItemFromCsf(int indexOfList)
        {
            Logger.E("[ContentViewCollection] getItemFromCsf index: " + indexOfList);
            ContentBaseModel dataItem = (ContentBaseModel)dataList[indexOfList];
            if (dataItem == null)
            {
                Logger.E("[ContentViewCollection] getItemFromCsf item is null, return");
                return;
            }
            if (dataItem.DataFlag)
            {
                Logger.E("[ContentViewCollection] getItemFromCsf data flag is true, return ");
                return;
            }

            // The lookup uses the stored IndexOfCsf rather than indexOfList. Empty CSF entries
            // were skipped when dataList was built, so a list position and a CSF position can
            // differ.
            int csfIndex = dataItem.IndexOfCsf;

            JsonData sealWrapItem = sealWrap.GetItem(csfIndex);
            if (sealWrapItem == null)
            {
                Logger.E(" getItemFromCsf sealWrap.GetItem return null, return ");
                return;
            }

            ContentModel content = null;

            // The two test device types are parsed like DLNA, PTP has its own parser, and every
            // other device type goes to the USB parser.
            if (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DLNA_DEVICE ||
                LaunchParamters.GetInstance().DeviceType == LaunchParamters.TEST_DLNI_DEVICE ||
                LaunchParamters.GetInstance().DeviceType == LaunchParamters.TEST_BIXBY_PCM)
            {
                content = getDlnaItemValue(sealWrapItem, indexOfList);
            }
            else if (LaunchParamters.GetInstance().DeviceType == LaunchParamters.PTP_DEVICE)
            {
                content = getPtpItemValue(sealWrapItem, indexOfList); ;
            }
            else
            {
                content = getUsbItemValue(sealWrapItem, indexOfList);
            }

            dataItem.ItemData = content;
            dataItem.DataFlag = true;
        }

        /// <summary>
        /// Builds a ContentModel from one DLNA item; the item JSON arrives as a string under
        /// return_data and is parsed a second time. A folder gets an empty URL and no modify time.
        /// The upper folder gets the localized upper-folder label as both names. Media types get
        /// URL, taken time, cached thumbnail and type-specific metadata. Any other type leaves the
        /// result null. Non-numeric values make the Parse calls throw out of this method.
        /// </summary>
        private ContentModel getDlnaItemValue(JsonData jd, int index)
        {
            Logger.E("[ContentViewCollection] getDlnaItemValue ");

            JsonData item = null;
            ContentModel data = null;
            string returnData = jd["return_data"].ToString();
            item = JsonMapper.ToObject(returnData);
            Logger.E("[ContentViewCollection] getDlnaItemValue item :" + item);

            // convertMediaType returns -1 for an unmapped CSF media type.
            int type = convertMediaType((int)item["MEDIA_TYPE"]);
            Logger.E("[ContentViewCollection] getDlnaItemValue type = " + type);

            if (type == ContentModel.MEDIA_ITEM_FOLDER)
            {
                data = new ContentModel(index, (string)item["DISPLAY_NAME"], (string)item["TITLE"],
                       type, (string)item["ID_CSF"], "", 0, ContentModel.MODIFY_TIME_INVALIED);
            }
            else if (type == ContentModel.MEDIA_ITEM_UPFODLER)
            {
                data = new ContentModel(index, TextResources.TextResources.Resources.SID_UPPER_FOLDER,
                        TextResources.TextResources.Resources.SID_UPPER_FOLDER,
                        type, "", "", 0, ContentModel.MODIFY_TIME_INVALIED);
            }
            else if (type >= ContentModel.MEDIA_ITEM_VIDEO && type <= ContentModel.MEDIA_ITEM_360PHOTO)
            {
                // This branch covers every ContentModel type constant from MEDIA_ITEM_VIDEO to
                // MEDIA_ITEM_360PHOTO inclusive. Which media that includes depends on the values
                // of those constants.
                long modify = 0;
                string modifiedValue = item["DATE_TAKEN"].ToString();
                Logger.E("[ContentViewCollection] getDlnaItemValue video/photo/music/pvr");
                Logger.E("[ContentViewCollection] getDlnaItemValue item[DATE_TAKEN].ToString() = " + modifiedValue);
                // An empty DATE_TAKEN leaves modify at 0. Otherwise the parsed time becomes whole
                // seconds since the start of the Unix epoch, with no time-zone conversion; a time
                // one day after that start gives 86400.
                if (!string.IsNullOrEmpty(modifiedValue))
                {
                    DateTime modifyData = Convert.ToDateTime(item["DATE_TAKEN"].ToString());
                    Logger.E("[ContentViewCollection] getDlnaItemValue modifyData = " + modifyData);
                    DateTime nMideng = new DateTime(1970, 1, 1);
                    TimeSpan ts = new TimeSpan(modifyData.Ticks - nMideng.Ticks);
                    Logger.E("[ContentViewCollection] getDlnaItemValue ts = " + ts);
                    modify = (long)ts.TotalSeconds;
                    Logger.E("[ContentViewCollection] getDlnaItemValue modify = " + modify);
                }

                data = new ContentModel(index, (string)item["DISPLAY_NAME"], (string)item["TITLE"],
                       type, (string)item["ID_CSF"], (string)item["URL"], modify, ContentModel.MODIFY_TIME_INVALIED);
                Logger.E("[ContentViewCollection] getDlnaItemValue video  data.ContentId: " + data.ContentId);

                //解析缩略图路径
                if (checkThumbnailCache(thumbnailBase + (string)item["ID_CSF"] + ".jpg") == true)
                {
                    // A cached file named after the item's ID_CSF marks the thumbnail as done, so
                    // no generation request is needed. When the file is absent, ThumbDone keeps
                    // the model's default.
                    data.ThumbDone = true;
                    data.ThumbnailPath = thumbnailBase + (string)item["ID_CSF"] + ".jpg";
                    Logger.E("[ContentViewCollection] getDlnaItemValue video data.ThumbnailPath: " + data.ThumbnailPath);
                }
                // Video-like and image types share format, size, dimensions and the source
                // thumbnail path. Duration is read only for plain and 360 video, and stitch type
                // only for the two 360 kinds. A negative PLAYED_COUNT marks the item unavailable:
                // -1 gives false and 0 gives true.
                if (type == ContentModel.MEDIA_ITEM_IMAGE || type == ContentModel.MEDIA_ITEM_360VIDEO || type == ContentModel.MEDIA_ITEM_VIDEO || type == ContentModel.MEDIA_ITEM_UHDVIDEO || type == ContentModel.MEDIA_ITEM_360PHOTO)
                {
                    if (type == ContentModel.MEDIA_ITEM_360VIDEO || type == ContentModel.MEDIA_ITEM_VIDEO)
                    {
                        data.Duration = long.Parse(item["DURATION"].ToString());
                    }

                    data.Format = (string)item["FORMAT"];
                    data.Available = (int.Parse(item["PLAYED_COUNT"].ToString()) < 0) ? false : true;
                    data.Size = long.Parse(item["SIZE"].ToString());
                    data.Width = int.Parse(item["WIDTH"].ToString());
                    data.Height = int.Parse(item["HEIGHT"].ToString());
                    data.GetThumbPath = (string)item["THUMBNAIL_PATH"];

                    if (type == ContentModel.MEDIA_ITEM_360VIDEO || type == ContentModel.MEDIA_ITEM_360PHOTO)
                    {
                        data.StitchType = int.Parse(item["STITCH_TYPE"].ToString());
                    }
                }
                else if (type == ContentModel.MEDIA_ITEM_MUSIC)
                {
                    data.Duration = long.Parse(item["DURATION"].ToString());
                    data.Format = (string)item["FORMAT"];
                    data.Available = (int.Parse(item["PLAYED_COUNT"].ToString()) < 0) ? false : true;
                    data.Size = long.Parse(item["SIZE"].ToString());
                    data.Album = (string)item["ALBUM"];
                    data.Artist = (string)item["ARTIST"];
                    data.Genre = (string)item["GENRE"];
                    data.GetThumbPath = (string)item["THUMBNAIL_PATH"];
                }
            }

            return data;
        }

        /// <summary>
        /// Builds a ContentModel from one PTP item. Folders, and media types in the VIDEO to
        /// 360PHOTO range other than RECORD, get display name, title, file path and MODIFIED_TIME.
        /// A MODIFIED_TIME that fails to parse is logged and leaves the time at 0, and the item is
        /// still built. The upper folder gets the localized label, and every other type returns
        /// null.
        /// </summary>
        private ContentModel getPtpItemValue(JsonData jd, int index)
        {
            Logger.E("[ContentViewCollection] getPtpItemValue");
            string returnData = "";
            JsonData item = null;
            ContentModel data = null;
            int i = index;

            returnData = jd["return_data"].ToString();
            item = JsonMapper.ToObject(returnData);
            Logger.E("[ContentViewCollection] getPtpItemValue item : " + item);

            int type = convertMediaType((int)item["MEDIA_TYPE"]);
            Logger.E("[ContentViewCollection] getPtpItemValue type:" + type);

            // Unlike the DLNA parser, this branch takes the file path instead of a URL and
            // includes folders. Folders therefore carry a modify time, where the DLNA parser gives
            // them an invalid one.
            if ((type >= ContentModel.MEDIA_ITEM_VIDEO && type <= ContentModel.MEDIA_ITEM_360PHOTO &&
                type != ContentModel.MEDIA_ITEM_RECORD) ||
                type == ContentModel.MEDIA_ITEM_FOLDER)
            {
                long modify = 0;
                try
                {
                    Logger.E("item[ MODIFIED_TIME ]:" + item["MODIFIED_TIME"].GetJsonType());
                    modify = long.Parse(item["MODIFIED_TIME"].ToString());
                }
                catch (System.Exception e)
                {
                    Logger.E("[ContentViewCollection] getPtpItemValue MODIFIED_TIME error: " + e.Message);
                }

                data = new ContentModel(i, (string)item["DISPLAY_NAME"], (string)item["TITLE"],
                       type, (string)item["ID_CSF"], (string)item["FILE_PATH"], modify, ContentModel.MODIFY_TIME_INVALIED);

                // Folders skip the thumbnail cache lookup; only media items are checked.
                if (type != ContentModel.MEDIA_ITEM_FOLDER)
                {
                    //解析缩略图路径
                    if (checkThumbnailCache(thumbnailBase + (string)item["ID_CSF"] + ".jpg") == true)
                    {
                        data.ThumbDone = true;
                        data.ThumbnailPath = thumbnailBase + (string)item["ID_CSF"] + ".jpg";
                    }
                }

                if (type == ContentModel.MEDIA_ITEM_360VIDEO || type == ContentModel.MEDIA_ITEM_VIDEO || type == ContentModel.MEDIA_ITEM_IMAGE || type == ContentModel.MEDIA_ITEM_360PHOTO)
                {
                    if (type == ContentModel.MEDIA_ITEM_360VIDEO || type == ContentModel.MEDIA_ITEM_VIDEO)
                    {
                        data.Duration = long.Parse(item["DURATION"].ToString());
                    }

                    Logger.E("[ContentViewCollection] getPtpItemValue eItemPhoto||eItem360Photo||eItem360Video||eItemVideo");
                    data.Format = (string)item["FORMAT"];
                    data.Available = (int.Parse(item["PLAYED_COUNT"].ToString()) < 0) ? false : true;
                    data.Size = long.Parse(item["SIZE"].ToString());
                    data.Width = int.Parse(item["WIDTH"].ToString());
                    data.Height = int.Parse(item["HEIGHT"].ToString());
                    data.GetThumbPath = (string)item["THUMBNAIL_PATH"];

                    if (type == ContentModel.MEDIA_ITEM_360VIDEO || type == ContentModel.MEDIA_ITEM_360PHOTO)
                    {
                        data.StitchType = int.Parse(item["STITCH_TYPE"].ToString());
                    }
                }
                else if (type == ContentModel.MEDIA_ITEM_UHDVIDEO)
                {
                    // For UHD video the availability is only computed and logged. The model keeps
                    // just the values set by its constructor.
                    Logger.E("[ContentViewCollection] getPtpItemValue eItemUHDVideo type item:" + item);
                    bool sdr_available = (int.Parse(item["PLAYED_COUNT"].ToString()) < 0) ? false : true;
                    Logger.E("[ContentViewCollection] getPtpItemValue eItemUHDVideo data.IsPlayAvailable = " + sdr_available.ToString());
                }
            }
            else if (type == ContentModel.MEDIA_ITEM_UPFODLER)
            {
                data = new ContentModel(i, TextResources.TextResources.Resources.SID_UPPER_FOLDER,
                        TextResources.TextResources.Resources.SID_UPPER_FOLDER,type, "", "", 0, ContentModel.MODIFY_TIME_INVALIED);
            }

            if (data != null)
            {
                Logger.E("[ContentViewCollection] getPtpItemValue return data ContentId: " + data.ContentId);
            }

            return data;
        }

        /// <summary>
        /// Builds a ContentModel for USB and other local sources. It follows the PTP rules for
        /// folders and media, adds music metadata, and handles TV recordings with program, channel,
        /// expiry and lock information. It returns null for a null input, a payload that parses to
        /// null, or an unmapped type.
        /// </summary>
        private ContentModel getUsbItemValue(JsonData jd, int indexOfList)
        {
            Logger.E("[ContentViewCollection] getUsbItemValue");

            JsonData item = null;
            ContentModel data = null;

            if (jd == null)
            {
                Logger.E("[ContentViewCollection] getUsbItemValue jd is null. return null");
                return null;
            }
            string returnData = jd["return_data"].ToString();
            item = JsonMapper.ToObject(returnData);
            if (item == null)
            {
                Logger.E("[ContentViewCollection] getUsbItemValue item is null. return null");
                return null;
            }

            int type = convertMediaType((int)item["MEDIA_TYPE"]);
            Logger.E("[ContentViewCollection] getUsbItemValue type:" + type);

            //here modify time, use the modified time of folder or file
            if ((type >= ContentModel.MEDIA_ITEM_VIDEO && type <= ContentModel.MEDIA_ITEM_360PHOTO &&
                type != ContentModel.MEDIA_ITEM_RECORD) ||
                type == ContentModel.MEDIA_ITEM_FOLDER)
            {
                // For folders and files alike, the time comes from MODIFIED_TIME as a plain
                // number. A parse failure is logged and leaves 0.
                long modify = 0;
                try
                {
                    Logger.E("item[ MODIFIED_TIME ]:" + item["MODIFIED_TIME"].GetJsonType());
                    modify = long.Parse(item["MODIFIED_TIME"].ToString());
                    Logger.E("[ContentViewCollection] getUsbItemValue modify:" + modify);
                }
                catch (System.Exception e)
                {
                    Logger.E("[ContentViewCollection] getUsbItemValue MODIFIED_TIME error: " + e.Message);
                }

                data = new ContentModel(indexOfList, (string)item["DISPLAY_NAME"], (string)item["TITLE"],
                       type, (string)item["ID_CSF"], (string)item["FILE_PATH"], modify, ContentModel.MODIFY_TIME_INVALIED);

                if (type != ContentModel.MEDIA_ITEM_FOLDER)
                {
                    //解析缩略图路径
                    if (checkThumbnailCache(thumbnailBase + (string)item["ID_CSF"] + ".jpg") == true)
                    {
                        data.ThumbDone = true;
                        data.ThumbnailPath = thumbnailBase + (string)item["ID_CSF"] + ".jpg";
                    }
                }

                if (type == ContentModel.MEDIA_ITEM_360VIDEO || type == ContentModel.MEDIA_ITEM_VIDEO ||
                type == ContentModel.MEDIA_ITEM_IMAGE || type == ContentModel.MEDIA_ITEM_360PHOTO)
                {
                    int itemPlayedCount = (int)item["PLAYED_COUNT"];
                    Logger.E("[ContentViewCollection] getUsbItemValue itemPlayedCount = " + itemPlayedCount);

                    if (type == ContentModel.MEDIA_ITEM_360VIDEO || type == ContentModel.MEDIA_ITEM_VIDEO)
                    {
                        data.Duration = long.Parse(item["DURATION"].ToString());
                    }

                    Logger.E("[ContentViewCollection] getUsbItemValue eItemPhoto||eItem360Photo||eItem360Video||eItemVideo");
                    data.Format = (string)item["FORMAT"];
                    data.Available = (int.Parse(item["PLAYED_COUNT"].ToString()) < 0) ? false : true;
                    data.Size = long.Parse(item["SIZE"].ToString());
                    data.Width = int.Parse(item["WIDTH"].ToString());
                    data.Height = int.Parse(item["HEIGHT"].ToString());

                    if (type == ContentModel.MEDIA_ITEM_360VIDEO || type == ContentModel.MEDIA_ITEM_360PHOTO)
                    {
                        data.StitchType = int.Parse(item["STITCH_TYPE"].ToString());
                    }
                    Logger.E("[ContentViewCollection] getUsbItemValue type = " + type + ", data.Available = " + data.Available);
                }
                else if (type == ContentModel.MEDIA_ITEM_UHDVIDEO)
                {
                    Logger.E("[ContentViewCollection] getUsbItemValue eItemUHDVideo type: " + item);
                    bool sdr_available = (int.Parse(item["PLAYED_COUNT"].ToString()) < 0) ? false : true;
                    Logger.E("[ContentViewCollection] getUsbItemValue eItemUHDVideo data.IsPlayAvailable = " + sdr_available.ToString());
                }
                else if (type == ContentModel.MEDIA_ITEM_MUSIC)
                {
                    data.Duration = long.Parse(item["DURATION"].ToString());
                    data.Format = (string)item["FORMAT"];
                    data.Available = (int.Parse(item["PLAYED_COUNT"].ToString()) < 0) ? false : true;
                    data.Size = long.Parse(item["SIZE"].ToString());
                    data.Album = (string)item["ALBUM"];
                    data.Artist = (string)item["ARTIST"];
                    data.Genre = (string)item["GENRE"];
                }
            }
            else if (type == ContentModel.MEDIA_ITEM_UPFODLER)
            {
                data = new ContentModel(indexOfList, TextResources.TextResources.Resources.SID_UPPER_FOLDER,
                    TextResources.TextResources.Resources.SID_UPPER_FOLDER,
                    type, "", "", 0, ContentModel.MODIFY_TIME_INVALIED);
            }
            else if (type == ContentModel.MEDIA_ITEM_RECORD)
            {
                Logger.E("set pvr info");
                // Recordings use PROGRAM_TITLE for both names and pass PROGRAM_START_TIME to the
                // constructor as the time value. Availability is read from PLAY_COUNT rather than
                // PLAYED_COUNT. Recording state, CI thumbnail and, below, expiry come from
                // SealWrap queries on the file path rather than from the JSON.
                data = new ContentModel(indexOfList, (string)item["PROGRAM_TITLE"], (string)item["PROGRAM_TITLE"], type,
                        (string)item["ID_CSF"], (string)item["FILE_PATH"], long.Parse(item["PROGRAM_START_TIME"].ToString()), ContentModel.MODIFY_TIME_INVALIED);
                data.DisplayName = (string)item["PROGRAM_TITLE"];
                data.ProgramTitle = (string)item["PROGRAM_TITLE"];
                data.Duration = long.Parse(item["DURATION"].ToString());
                data.Size = long.Parse(item["SIZE"].ToString());
                data.IsLocalRecord = (bool)item["IS_LOCAL_RECORD"];
                data.IsAudioOnly = (bool)item["HAS_AUDIO_ONLY"];
                data.IsRecording = sealWrap.IsRecording((string)item["FILE_PATH"]);
                data.IsCIThumb = sealWrap.IsCIThumb((string)item["FILE_PATH"]);
                data.Available = (int.Parse(item["PLAY_COUNT"].ToString()) < 0) ? false : true;

                int itemPlayedCount = (int)item["PLAY_COUNT"];
                Logger.E("[ContentViewCollection] getUsbItemValue pvrItemPlayedCount = " + itemPlayedCount);
                Logger.E("[ContentViewCollection] pvr data.Available = " + data.Available);
                // Optional recording details. The first key that is missing or fails to parse ends
                // this block: fields set before it are kept, the rest stay at their defaults, and
                // the error is only logged.
                try
                {
                    data.Hd = int.Parse(item["HD"].ToString());
                    data.Guidance = (string)item["GUIDANCE"];
                    data.Synopsis = (string)item["SYNOPSIS"];
                    int channelType = int.Parse(item["CHANNEL_TYPE"].ToString());
                    data.ChannelName = (string)item["CHANNEL_NAME"];
                    data.ChannelNum = (string)item["CHANNEL_NUM"];
                    data.ModifiedMonth = (string)item["MODIFIED_MONTH"];
                    data.SignalType = Utility.GetInstance().GetSignalType(channelType);
                    data.TvMode = Utility.GetInstance().getTvMode(channelType);
                    Logger.E("[ContentViewCollection]getUsbItem data.SignalType = " + data.SignalType);
                    Logger.E("[ContentViewCollection]getUsbItem data.TvMode = " + data.TvMode);
                    Logger.E("[ContentViewCollection]getUsbItem (string)item[FILE_PATH]: " + (string)item["FILE_PATH"]);

                    // Enum.Parse accepts either a member name or a numeric string for
                    // INCOMPLETE_REASON.
                    data.IncompleteReason = (IncompleteReasonEnum)System.Enum.Parse(typeof(IncompleteReasonEnum), item["INCOMPLETE_REASON"].ToString());
                    Logger.E("[ContentViewCollection]getUsbItem data.IncompleteReason: " + data.IncompleteReason);
                    data.IsExpiredRecord = sealWrap.IsFileExpired((string)item["FILE_PATH"]);
                    Logger.E("[ContentViewCollection]getUsbItem data.IsExpiredRecord: " + data.IsExpiredRecord);
                }
                catch (System.Exception e)
                {
                    Logger.E("[ContentViewCollection]getUsbItem get pvr infor error: " + e.Message);
                }
                // The lock decision runs in order. A rating of 0 or 255 unlocks, a rating below
                // the DVB lock setting leaves IsLocked as it was, and any other rating locks; for
                // a lock value of 12, rating 14 locks and rating 10 leaves IsLocked unchanged.
                // CONTENT_LOCK then forces a lock. In the SD_MEXICO locale set, everything decided
                // so far is replaced by the nibble-based check below.
                try
                {
                    int rating = int.Parse(item["PARENTAL_RATING"].ToString());
                    Logger.E("[ContentViewCollection]getUsbItem rating: " + rating);
                    int ratingLockValue = getRatingLock();
                    Logger.E("[ContentViewCollection]RatingLock = " + ratingLockValue);
                    if (rating == 0)
                    {
                        data.IsLocked = false;
                    }
                    else if (255 == rating)
                    {
                        data.IsLocked = false;
                    }
                    else if (rating < ratingLockValue)
                    {

                    }
                    else
                    {
                        data.IsLocked = true;
                    }
                    Logger.E("[ContentViewCollection] getUsbItemValue data.IsLocked: " + data.IsLocked);

                    bool contentLock = false;
                    contentLock = (bool)item["CONTENT_LOCK"];
                    Logger.E("contentLock: " + contentLock);
                    if (contentLock)
                    {
                        data.IsLocked = true;
                    }
                    Logger.E("[ContentViewCollection] getUsbItemValue about contentLock data.IsLocked: " + data.IsLocked);

                    string keyLocalSet = Utility.GetInstance().GetLocalSet();
                    Logger.E("[ContentViewCollection]keyLocalSet: " + keyLocalSet);
                    // Here the rating is read as four 4-bit fields, highest first: TV, movie,
                    // Canadian English and Canadian French, as the log below names them.
                    if (Utility.SD_MEXICO == keyLocalSet)
                    {
                        int ratingInfo = rating;
                        Logger.E("ratingInfo: " + ratingInfo);

                        int locale_code1 = 0;
                        int locale_code2 = 0;
                        int locale_code3 = 0;
                        int locale_code4 = 0;

                        // Each mask keeps one nibble and the shift moves it to the low bits, so
                        // every field ranges from 0 to 15. For rating 0x4321 the fields are 4, 3,
                        // 2 and 1.
                        locale_code1 = (rating & 0xF000);
                        locale_code1 = (locale_code1 >> 12);
                        locale_code2 = rating & 0x0F00;
                        locale_code2 = locale_code2 >> 8;
                        locale_code3 = rating & 0x00F0;
                        locale_code3 = locale_code3 >> 4;
                        locale_code4 = rating & 0x000F;

                        bool tvRsisuit = false;
                        Logger.E("[ContentViewCollection] tvRating : " + locale_code1 + ", mpaRating : " + locale_code2 + ", englishRating : " + locale_code3 + ", frenchRating : " + locale_code4);
                        string keyLock = Utility.MDYT6_VCONFKEY_MENU_PROGRAM_RATING_LOCK;//db/menu/broadcasting/program-rating-lock               
                        string keyCastagianEnglish = Utility.MDYT6_VCONFKEY_MENU_CANADIAN_ENGLISH_RATING;//db/menu/broadcasting/program_rating_lock/canadian_english_rating          
                        string keyCastagianFrench = Utility.MDYT6_VCONFKEY_MENU_CANADIAN_FRENCH_RATING;//db/menu/broadcasting/program_rating_lock/canadian_french_rating            
                        string keyMoiveRating = Utility.MDYT6_VCONFKEY_MENU_MOVIE_RATING;//db/menu/broadcasting/program_rating_lock/movie_rating
                        string keyTvY = Utility.MDYT6_VCONFKEY_MENU_TV_Y;//db/menu/broadcasting/program_rating_lock/tv_rating/tv_y
                        string keyTvY7 = Utility.MDYT6_VCONFKEY_MENU_TV_Y7; //db/menu/broadcasting/program_rating_lock/tv_rating/tv_y7
                        string keyTvG = Utility.MDYT6_VCONFKEY_MENU_TV_G;   //db/menu/broadcasting/program_rating_lock/tv_rating/tv_g
                        string keyTvPG = Utility.MDYT6_VCONFKEY_MENU_TV_PG; //db/menu/broadcasting/program_rating_lock/tv_rating/tv_pg
                        string keyTv14 = Utility.MDYT6_VCONFKEY_MENU_TV_14; //db/menu/broadcasting/program_rating_lock/tv_rating/tv_14
                        string keyTvMA = Utility.MDYT6_VCONFKEY_MENU_TV_MA; //db/menu/broadcasting/program_rating_lock/tv_rating/tv_ma

                        int ratingY = Tizen.TV.Service.Seal.SealVconf.GetVconfInt(keyTvY);
                        int ratingY7 = Tizen.TV.Service.Seal.SealVconf.GetVconfInt(keyTvY7);
                        int ratingG = Tizen.TV.Service.Seal.SealVconf.GetVconfInt(keyTvG);
                        int RATING_PG = Tizen.TV.Service.Seal.SealVconf.GetVconfInt(keyTvPG);
                        int RATING_14 = Tizen.TV.Service.Seal.SealVconf.GetVconfInt(keyTv14);
                        int RATING_MA = Tizen.TV.Service.Seal.SealVconf.GetVconfInt(keyTvMA);

                        Logger.E("[ContentViewCollection] getUsbItemValue value ratingY: " + ratingY);
                        Logger.E("[ContentViewCollection] getUsbItemValue value ratingY7: " + ratingY7);
                        Logger.E("[ContentViewCollection] getUsbItemValue value ratingG: " + ratingG);
                        Logger.E("[ContentViewCollection] getUsbItemValue value RATING_PG: " + RATING_PG);
                        Logger.E("[ContentViewCollection] getUsbItemValue value RATING_14: " + RATING_14);
                        Logger.E("[ContentViewCollection] getUsbItemValue value RATING_MA: " + RATING_MA);

                        // A TV field from 1 to 6 selects one per-level setting, and that level
                        // locks when its setting is non-zero. Any other value, including 0, adds
                        // no TV lock. Each level is checked on its own, so a set lower level does
                        // not lock a higher one here.
                        if (1 == locale_code1)
                        {
                            if (ratingY != 0)
                            {
                                tvRsisuit = true;
                            }
                        }
                        else if (2 == locale_code1)
                        {
                            if (ratingY7 != 0)
                            {
                                tvRsisuit = true;
                            }
                        }
                        else if (3 == locale_code1)
                        {
                            if (ratingG != 0)
                            {
                                tvRsisuit = true;
                            }
                        }
                        else if (4 == locale_code1)
                        {
                            if (RATING_PG != 0)
                            {
                                tvRsisuit = true;
                            }
                        }
                        else if (5 == locale_code1)
                        {
                            if (RATING_14 != 0)
                            {
                                tvRsisuit = true;
                            }
                        }
                        else if (6 == locale_code1)
                        {
                            if (RATING_MA != 0)
                            {
                                tvRsisuit = true;
                            }
                        }
                        else
                        {
                            tvRsisuit = false;
                        }


                        int vconfCanadianEnglish = Tizen.TV.Service.Seal.SealVconf.GetVconfInt(keyCastagianEnglish);
                        int vconfCanadianFrench = Tizen.TV.Service.Seal.SealVconf.GetVconfInt(keyCastagianFrench);
                        int vconfMovie = Tizen.TV.Service.Seal.SealVconf.GetVconfInt(keyMoiveRating);

                        Logger.E("[ContentViewCollection] getUsbItemValue vconfCanadianEnglish: " + vconfCanadianEnglish);
                        Logger.E("[ContentViewCollection] getUsbItemValue vconfCanadianFrench: " + vconfCanadianFrench);
                        Logger.E("[ContentViewCollection] getUsbItemValue vconfMovie: " + vconfMovie);

                        // A Canadian English, Canadian French or movie field locks when the field
                        // and its setting are both non-zero and the setting is at or below the
                        // field. For example, an English setting of 2 locks fields 2 and 3 but not
                        // field 1, and a setting of 0 never locks.
                        if ((vconfCanadianEnglish != 0 && locale_code3 != 0 && vconfCanadianEnglish <= locale_code3) || (vconfCanadianFrench != 0 && locale_code4 != 0 && vconfCanadianFrench <= locale_code4) || (vconfMovie != 0 && locale_code2 != 0 && vconfMovie <= locale_code2) || tvRsisuit)
                        {
                            data.IsLocked = true;
                        }
                        else
                        {
                            data.IsLocked = false;
                        }

                        // When the overall program rating lock is off, the item is unlocked
                        // whatever the checks above decided.
                        bool ratingLock = Tizen.TV.Service.Seal.SealVconf.GetVconfBool(keyLock);
                        Logger.E("[ContentViewCollection] getUsbItemValue ratingLock value: " + ratingLock);
                        if (!ratingLock)
                        {
                            data.IsLocked = false;
                        }
                    }
                    else
                    {
                        Logger.E("[ContentViewCollection] getUsbItemValue LocalSet not SD_MEXICO");
                    }

                }
                catch (System.Exception e)
                {
                    // Any failure in the lock logic is logged, and IsLocked keeps the value it had
                    // reached before the error.
                    Logger.E("[ContentViewCollection]getUsbItem error2: " + e.Message);
                }
                Logger.E("IsLocked set end");
                //解析缩略图路径
                if (checkThumbnailCache(thumbnailBase + (string)item["ID_CSF"] + ".jpg") == true)
                {
                    // Recordings also pick up the cached ID_CSF thumbnail when that file exists.
                    data.ThumbDone = true;
                    data.ThumbnailPath = thumbnailBase + (string)item["ID_CSF"] + ".jpg";
                }
            }

            return data;
        }

        /// <summary>
        /// Asks SealWrap to generate a thumbnail for one list entry. The list index travels as user
        /// data and comes back in onThumbnail, which is how the result is matched to its entry.
        /// dataList must already be loaded, and the entry's ItemData must be filled through
        /// GetItem; otherwise nothing is requested. The method returns false on every path, so the
        /// outcome is known only from onThumbnail.
        /// </summary>
        public bool requestThumbnail(int indexOfList, int width, int heigh, string savePath, int source)
        {
            Logger.E("[ContentViewCollection] requestThumbnail savePath:" + savePath);
            RequestThumbParam param=default(RequestThumbParam);

            if (indexOfList < 0 || indexOfList >= dataList.Count)
            {
                Logger.E("[ContentViewCollection]requestThumbnail index >= dataList.Count");
                return false;
            }
            ContentBaseModel itemBase = (ContentBaseModel)dataList[indexOfList];
            if (itemBase == null)
            {
                Logger.E("[ContentViewCollection]requestThumbnail itemBase is null, return");
                return false;
            }
            ContentModel data = itemBase.ItemData;
            if (data == null)
            {
                Logger.E("[ContentViewCollection]requestThumbnail item is null, return");
                return false;
            }

            string[] paramSavePath = { savePath };
            param.param_save_path = paramSavePath;
            param.param_media_type = getMediaType(data.MediaItemType);
            param.param_source_type = source;
            param.param_thumb_width = width;
            param.param_thumb_height = heigh;
            param.param_orientation = 0;//0 origianl
            param.param_used_cache = 0;
            param.param_video_frame_count = 1;
            param.param_thumb_user_data = indexOfList;

            // Local photos are always regenerated from the original file path. Other sources
            // generate a thumbnail only when none exists, starting from the item's source
            // thumbnail path.
            if (source == SealWrap.CSF_CONTENT_SOURCE_LOCAL_PHOTO)
            {
                param.param_thumb_type = SealWrap.CSF_GENERATE_THUMBNAIL_FORCE;
                param.param_origin_path = data.FilePath;
            }
            else
            {
                param.param_thumb_type = SealWrap.CSF_GENERATE_THUMBNAIL_IF_NOT_EXIST;
                param.param_origin_path = data.GetThumbPath;
            }

            sealWrap.requestThumbnail(onThumbnail, param);

            return false;
        }

        /// <summary>
        /// Requests one thumbnail for a folder entry, limited to the storage that holds the current
        /// browsing path and filtered by contentType. The caller's delegate receives the result.
        /// The method returns whatever SealWrap returns for the request call, or null for a bad
        /// index or an entry whose ItemData is not yet filled.
        /// </summary>
        public JsonData requestFolderThumbnail(int index, int width, int heigh, int source, SealCsf.CallbackDelegate UpdateFolderIcon, string contentType)
        {
            Logger.E("ContentViewCollection requestFolderThumbnail index = " + index);
            string path = Global.GetInstance().CurrentPath;
            Logger.E("ContentViewCollection requestFolderThumbnail path =  " + path);
            string storageId = DeviceProvider.GetInstance().GetStorageId(path);
            Logger.E("ContentViewCollection requestFolderThumbnail storageId =  " + storageId);
            Logger.E("requestFolderThumbnail contentType:" + contentType);
            RequestFolderThumbParam param = default(RequestFolderThumbParam);

            if (index < 0 || index >= dataList.Count)
            {
                Logger.E("[ContentViewCollection] requestFolderThumbnail index >= dataList.Count");
                return null;
            }
            ContentBaseModel itemBase = (ContentBaseModel)dataList[index];
            if (itemBase == null)
            {
                Logger.E("[ContentViewCollection] requestThumbnail itemBase is null, return");
                return null;
            }
            ContentModel data = itemBase.ItemData;
            Logger.E("[ContentViewCollection] requestFolderThumbnail dataList = end");
            if (data == null)
            {
                Logger.E("[ContentViewCollection] requestFolderThumbnail item is null, return");
                return null;
            }
            Logger.E("requestFolderThumbnail FolderType = " + data.FolderType);

            param.param_folder_thumb_content_type = contentType;

            param.param_folder_thumb_target_width = width;
            param.param_folder_thumb_target_height = heigh;
            param.param_folder_thumb_request_num = 1;//one thumb each time
            param.param_folder_thumb_storage_id = storageId;
            param.param_folder_thumb_path = data.FilePath;
            Logger.E("[ContentViewCollection] requestFolderThumbnail");
            return sealWrap.requestFolderThumb(UpdateFolderIcon, param);

        }
        /// <summary>
        /// Cancels every pending folder thumbnail request, not just those for one entry.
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
        /// Completion callback for requestThumbnail. On success it maps user_data back to the list
        /// index, stores the first save path on the item and raises ThumbnailDone with that index;
        /// failures and unknown codes change nothing. Because the item is fetched through GetItem,
        /// an entry not yet filled is first filled from CSF here.
        /// </summary>
        private void onThumbnail(JsonData InValue)
        {
            Logger.I("[ContentViewCollection] onThumbnail:");
            int event_code = SealWrap.CSF_EVENT_GENERATE_THUMB_FAIL;

            if (InValue == null)
            {
                Logger.I("[ContentViewCollection] onThumbnail InValue is null, return");
                return;
            }

            event_code = (int)InValue["thumb_error_code"];
            Logger.E("[ContentViewCollection] onThumbnail eventCode = " + event_code);

            switch (event_code)
            {
                case SealWrap.CSF_EVENT_GENERATE_THUMB_FAIL:
                    break;

                case SealWrap.CSF_EVENT_GENERATE_THUMB_SUCCESS:
                    int index = (int)InValue["user_data"];
                    string res = (string)InValue["save_path"][0];
                    ContentBaseModel item = GetItem(index);
                    Logger.I("[ContentViewCollection] onThumbnail item = " + item);
                    if (item != null && item.ItemData != null)
                    {
                        item.ItemData.ThumbDone = true;
                        item.ItemData.ThumbnailPath = res;
                        Logger.E("[ContentViewCollection] onThumbnail thumPath = " + res);
                        EventMediator.Trigger("ThumbnailDone", index);
                        Logger.E("[ContentViewCollection] onThumbnail eventCode = " + event_code);
                    }
                    break;
            }
        }

        /// <summary>
        /// Drops the cached first-level folders so the next requestSmartViewData fetches them
        /// again. The second-level list needs no clearing here because every request clears it.
        /// </summary>
        public void clearSmartViewData()
        {
            Logger.I("[ContentViewCollection] clearSmartViewData");
            SmartView1stFolderId.Clear();
        }

        /// <summary>
        /// Empties the item and group lists and sets both fields to null. getItems appends to an
        /// existing dataList, so this must run before a different list is loaded, or the old
        /// entries stay in front of the new ones.
        /// </summary>
        public void Clear()
        {
            Logger.E("[ContentViewCollection] clear all data");
            if (dataList != null)
            {
                dataList.Clear();
                dataList = null;
            }
            if (groupList != null)
            {
                groupList.Clear();
                groupList = null;
            }
        }

        /// <summary>
        /// Starts a list request whose reply goes to firstDataDone. Unlike requestList, it neither
        /// disconnects CSF nor writes the photo-player value, and it leaves thumbnailBase and
        /// isInfolder as they were.
        /// </summary>
        public bool requestFirstData(RequestOption requestOption)
        {
            Logger.E("[ContentViewCollection] requestFirstData");
            sortType = requestOption.param_sort_category;
            sourceType = requestOption.param_source_name;
            return sealWrap.requestList(requestOption, firstDataDone);
        }

        /// <summary>
        /// On success it looks for a root folder named DCIM. If one exists, it raises
        /// EnterPtpFolder with that folder's id instead of signalling data ready, so the listener
        /// can open the folder. Otherwise the root items are loaded into dataList and data ready is
        /// signalled. A failure signals data ready with the failure code in eventType, and any
        /// other event is ignored.
        /// </summary>
        private void firstDataDone(JsonData InValue)
        {
            Logger.E("[ContentViewCollection] firstDataDone thread id:" + Thread.CurrentThread.ManagedThreadId);
            if (InValue == null)
            {
                Logger.E("[ContentViewCollection] firstDataDone InValue is null, return");
                return;
            }

            Logger.E("[ContentViewCollection] firstDataDone InValue:" + InValue);
            csfAgen = (int)InValue["param_agent"];
            eventType = (int)InValue["param_event"];
            Logger.E("[ContentViewCollection] firstDataDone thread id:" + Thread.CurrentThread.ManagedThreadId);
            Logger.E("[ContentViewCollection] firstDataDone csfAgen : " + csfAgen + " resultEvent:" + eventType);

            switch (eventType)
            {
                case SealWrap.CSF_EVENT_REQUEST_LIST_SUCCESS:
                    string strDCIMId = getDCIMFolder(csfAgen);
                    if (strDCIMId == null)
                    {
                        Logger.E("[ContentViewCollection] firstDataDone not find id");
                        getPtpRootContents(csfAgen);
                        // The task body only logs; setDataReady runs in its continuation once the
                        // task has finished.
                        ThreadMgr.StartNewTask(() =>
                        {
                            Logger.E("[ContentViewCollection] firstDataDone  getPtpRootContents finish");
                        }, (t) =>
                        {
                            Logger.E("firstDataDone finish thread id:" + Thread.CurrentThread.ManagedThreadId);
                            setDataReady();
                        },
                        true);
                    }
                    else
                    {
                        ThreadMgr.StartNewTask(() =>
                        {
                            Logger.E("[ContentViewCollection] firstDataDone finish");
                        }, (t) =>
                        {
                            Logger.E("firstDataDone finish thread id:" + Thread.CurrentThread.ManagedThreadId);
                            EventMediator.Trigger("EnterPtpFolder", strDCIMId);

                        },
                         true);
                    }
                    break;

                case SealWrap.CSF_EVENT_REQUEST_LIST_FAIL:
                    ThreadMgr.StartNewTask(() =>
                    {
                        Logger.E("[ContentViewCollection] firstDataDone fail finish");
                    }, (t) =>
                    {
                        Logger.E("firstDataDone finish thread id:" + Thread.CurrentThread.ManagedThreadId);
                        setDataReady();
                    },
                     true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Loads the whole root listing into dataList using the current page style, reading through
        /// csfAgen. The count is kept in a local variable, so the totalCount field is not updated
        /// and the group list is not reconciled.
        /// </summary>
        private void getPtpRootContents(int agent)
        {
            Logger.E("[ContentViewCollection] getPtpRootContents");
            // The page style is applied before GetItemCount, the same order every fetch in this
            // class keeps: page order 1, group index -1 for the whole list, a 2-by-8 layout and no
            // padding.
            PageStyleOption option = default(PageStyleOption);
            option.param_agent = csfAgen;
            option.param_page_style = getPageStylebyCategory(sortType);
            option.param_page_order = 1;
            option.param_group_index = -1;
            option.param_row = 2;
            option.param_column = 8;
            option.param_need_padding = 0;

            try
            {
                sealWrap.SetPageStyle(option);
                int totalCount = sealWrap.GetItemCount(csfAgen);
                Logger.I("[getPtpRootContents] totalCount: " + totalCount);
                if (dataList == null)
                {
                    dataList = new List<object>(totalCount);
                }
                getItemList(0, totalCount);
            }
            catch (Exception e)
            {
                Logger.E("getItems error: " + e.Message);
            }
        }

        /// <summary>
        /// Scans the whole root listing for an entry whose DISPLAY_NAME is exactly DCIM and returns
        /// its ID_CSF. Only the first match is returned. It returns null when nothing matches, when
        /// the list read returns null, or when any error occurs while reading or parsing.
        /// </summary>
        private string getDCIMFolder(int agent)
        {
            PageStyleOption option = default(PageStyleOption);
            option.param_agent = csfAgen;
            option.param_page_style = getPageStylebyCategory(sortType);
            option.param_page_order = 1;
            option.param_group_index = -1;
            option.param_row = 2;
            option.param_column = 8;
            option.param_need_padding = 0;
            try
            {
                sealWrap.SetPageStyle(option);
                int totalCount = sealWrap.GetItemCount(csfAgen);
                JsonData JsonItems = sealWrap.GetContentItemList(csfAgen, 0, totalCount);
                Logger.E("getDCIMFolder JsonItems:" + JsonItems);
                if (JsonItems != null)
                {
                    string retstring = JsonItems["return_data"].ToString();
                    JsonData jsonData = JsonMapper.ToObject(retstring);

                    Logger.E("getDCIMFolder returnData:" + retstring);
                    int jsonDataCount = (int)jsonData["param_count"];
                    string nameString = "";
                    JsonData nameData = null;
                    for (int i = 0; i < jsonDataCount; i++)
                    {
                        nameString = jsonData["param_item_list"][i].ToString();
                        nameData = JsonMapper.ToObject(nameString);
                        Logger.E("getDCIMFolder item :" + i + " : " + nameData);
                        if ((string)nameData["DISPLAY_NAME"] == "DCIM")
                        {
                            Logger.E("getDCIMFolder get DCIM:");
                            string strDCIM = (string)nameData["ID_CSF"];
                            return strDCIM;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.E("getItems error: " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Starts the smart-view walk for the folder titled type. Timers left from an earlier walk
        /// are disposed first so their handlers cannot run into the new one. If first-level folders
        /// are cached, the id paired with type is used directly and the walk skips to the second
        /// level; if no pair matches, failure is reported and false returned. With an empty cache,
        /// the first level is requested and the rest follows from its callback.
        /// </summary>
        public bool requestSmartViewData(RequestOption options, string type)
        {
            Logger.E("[ContentViewCollection] requestSmartViewData" + options.in_folder.ToString());
            Logger.E("[ContentViewCollection] requestSmartViewDataList  type:" + type);
            Logger.E("[ContentViewCollection] param_scan_path :" + options.param_scan_path);

            if (getSmartView2ndFolerTimer != null)
            {
                getSmartView2ndFolerTimer.Dispose();
                getSmartView2ndFolerTimer = null;
            }
            if (getSmartViewContentTimer != null)
            {
                getSmartViewContentTimer.Dispose();
                getSmartViewContentTimer = null;
            }

            SmartView2ndFolderId.Clear();
            smartViewScanPath = options.param_scan_path;
            smartViewContentType = options.param_content_type;
            Logger.E("[ContentViewCollection] requestSmartViewDataList  self.SmartView1stFolderId.length:" + SmartView1stFolderId.Count);
            if (SmartView1stFolderId.Count > 0)
            {
                string strlist1st = "";
                // Pairs are read two at a time. The loop does not stop at a match, so when several
                // pairs share a title, the last one wins.
                for (int i = 0; i < SmartView1stFolderId.Count; i += 2)
                {
                    if (type == SmartView1stFolderId[i])
                    {
                        strlist1st = SmartView1stFolderId[i + 1];
                        Logger.E("content base collection requestSmartViewDataList Finde folder");
                    }
                }

                if (strlist1st == "")
                {
                    options.param_scan_path = "";
                    Logger.E("[ContentViewCollection] csf requestList  requestSmartViewDataList fail,  display no data");
                    requestSmartViewDataFail();
                    return false;
                }

                options.param_folder_id = strlist1st;
                sortType = options.param_sort_category;
                sourceType = options.param_source_name;
                Logger.E("[ContentBaseCollection] requestSmartViewDataList : scanPath:" + options.param_scan_path + "contentType: " + options.param_content_type + "sortType: " + options.param_sort_category);
                contentData = true;
                Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder");
                // A request SealWrap refuses reports failure through setDataReady, yet the method
                // still returns true.
                if (!(sealWrap.requestSmartViewList(options, getSmartView2ndDepthFolderId)))
                {
                    requestSmartViewDataFail();
                    Logger.E("csf requestList  getSmartView2ndDepthFolderId fail,  display no data");
                }

            }
            else
            {
                Logger.E("[ContentViewCollection] getSmartView1stDepthFolder");

                sortType = options.param_sort_category;
                sourceType = options.param_source_name;

                Logger.E("[ContentViewCollection] requestSmartViewDataList scanPath:" + options.param_scan_path + "contentType: " + options.param_content_type + "sortType:" + options.param_sort_category);
                contentData = true;
                if (!(sealWrap.requestSmartViewList(options, getSmartView1stDepthFolderId)))
                {
                    requestSmartViewDataFail();
                    Logger.E("[ContentViewCollection] getSmartView1stDepthFolder fail,  display no data");
                }
            }
            return true;
        }
        /// <summary>
        /// Callback for the first-level request. The agent and event are stored even when the gate
        /// then drops the callback. On success, folder pairs are read only if none are cached, so a
        /// second success cannot duplicate them. Failure and empty-list events report no data, and
        /// other events do nothing.
        /// </summary>
        public void getSmartView1stDepthFolderId(JsonData param)
        {
            JsonData param_back = param;
            eventType = (int)param_back["param_event"];
            int agent = (int)param_back["param_agent"];
            csfAgen = agent;
            Logger.E("[ContentViewCollection] getSmartView1stDepthFolderId, eventType:" + eventType);
            if (!contentData)
            {
                Logger.E("[ContentViewCollection] getSmartView1stDepthFolderId self.contentData == false");
                return;
            }
            contentData = false;

            switch (eventType)
            {
                case SealWrap.CSF_EVENT_REQUEST_LIST_SUCCESS:
                    Logger.E("[ContentViewCollection] getSmartView1stDepthFolderId SEF_CSF_EVENT_REQUEST_LIST_SUCCESS ");
                    Logger.E("self.SmartView1stFolderId.length:" + SmartView1stFolderId.Count);
                    if (SmartView1stFolderId.Count == 0)
                    {
                        Logger.E("[ContentViewCollection] getSmartView1stDepthFolderId self.SmartView1stFolderId.length === 0");
                        getSmartView1stItems(eventType, agent);
                    }
                    break;

                case SealWrap.CSF_EVENT_REQUEST_LIST_FAIL:
                    requestSmartViewDataFail();
                    break;
                case SealWrap.CSF_EVENT_RECV_EMPTY_LIST:
                    requestSmartViewDataFail();
                    break;
            }
        }

        /// <summary>
        /// Reads every first-level folder's TITLE and ID_CSF and appends them as pairs. It then
        /// starts a timer that runs onGetSmartView2ndFolerTimeOut on a thread-pool thread, and
        /// always returns true. csfAgen is set first because getItemValue reads the agent from that
        /// field.
        /// </summary>
        public bool getSmartView1stItems(int eventType, int agent)
        {
            Logger.E("[ContentViewCollection] getSmartView1stItems, eventType is ");

            csfAgen = agent;
            Logger.E("[ContentViewCollection] getSmartView1stItems agent = " + agent);
            PageStyleOption option = default(PageStyleOption);
            option.param_agent = agent;
            option.param_page_style = getPageStylebyCategory(sortType);
            option.param_page_order = 1;
            option.param_group_index = groupIndex;
            option.param_row = 2;
            option.param_column = 8;
            option.param_need_padding = 0;
            sealWrap.SetPageStyle(option);
            int count = 0;
            option.param_agent = agent;
            count = sealWrap.GetItemCount(option.param_agent);
            itemCount = count;
            Logger.E("[ContentViewCollection] getSmartView1stItems total item count:" + count);
            string strid = "";
            string strname = "";

            for (int i = 0; i < itemCount; i++)
            {
                strid = getItemValue(i, "ID_CSF");
                strname = getItemValue(i, "TITLE");
                Logger.E("[ContentViewCollection] getSmartView1stItems  folderName: " + strname);
                Logger.E("[ContentViewCollection] getSmartView1stItems  contentid: " + strid);
                SmartView1stFolderId.Add(strname);
                SmartView1stFolderId.Add(strid);
            }
            if (null != getSmartView2ndFolerTimer)
            {
                getSmartView2ndFolerTimer.Dispose();
                getSmartView2ndFolerTimer = null;
            }
            // A due time of 0 runs the handler at once on a thread-pool thread. The handler
            // disposes the timer on entry, which stops the 1000 ms period.
            getSmartView2ndFolerTimer = new Timer(onGetSmartView2ndFolerTimeOut, this, 0, 1000);
            Logger.E("[ContentViewCollection] getSmartView1stItems id finish");
            return true;
        }

        /// <summary>
        /// Reads one field of the item at index from the current agent's list and returns the
        /// return_data value cast to string.
        /// </summary>
        public string getItemValue(int index, string field)
        {
            Logger.E("[ContentViewCollection] getItemValue self.agent:" + csfAgen);
            JsonData ret = sealWrap.getItemValue(csfAgen, index, field);
            Logger.E("[ContentViewCollection] getItemValue ret:" + ret);
            return (string)ret["return_data"];
        }

        /// <summary>
        /// Picks the first-level folder that matches the content type: CONTENT-IMAGE uses Photos,
        /// CONTENT-MUSIC uses Music, and any other type uses Videos. For CONTENT-MUSIC with pairs
        /// [Photos, p1, Music, m1], folder m1 is requested. Its id becomes the folder_id of a DLNA
        /// folder-category request whose reply goes to getSmartView2ndDepthFolderId. If no title
        /// matches, no data is reported.
        /// </summary>
        public void onGetSmartView2ndFolerTimeOut(Object obj)
        {
            Logger.E("[ContentViewCollection] onGetSmartView2ndFolerTimeOut ");
            if (null != getSmartView2ndFolerTimer)
            {
                getSmartView2ndFolerTimer.Dispose();
                getSmartView2ndFolerTimer = null;
            }

            string scanPath = "";
            string strlistFolder = "";
            if (smartViewContentType.Equals("CONTENT-IMAGE"))
            {
                strlistFolder = "Photos";
            }
            else if (smartViewContentType.Equals("CONTENT-MUSIC"))
            {
                strlistFolder = "Music";
            }
            else
            {
                strlistFolder = "Videos";
            }
            for (int i = 0; i < SmartView1stFolderId.Count; i = i + 2)
            {
                Logger.E("[ContentViewCollection] SmartView1stFolderId " + SmartView1stFolderId[i]);
                if (strlistFolder == SmartView1stFolderId[i])
                {
                    scanPath = SmartView1stFolderId[i + 1];
                }
            }
            if (scanPath == "")
            {
                scanPath = "";
                Logger.E("[ContentViewCollection] onGetSmartView2ndFolerTimeOut csf requestList fail,  display no data");
                requestSmartViewDataFail();
                return;
            }
            // A new RequestOption is built from the saved scan path and content type, because the
            // caller's options are not kept. The source is fixed to DLNA and the sort to folder
            // category here.
            RequestOption options=default(RequestOption);
            options.param_source_name = "SOURCE_DLNA";
            options.param_scan_path = smartViewScanPath;
            options.param_content_type = smartViewContentType;
            options.param_sort_category = "CATEGORY-FOLDER";
            options.param_prepare_data = "test";
            options.param_folder_id = scanPath;
            contentData = true;
            if (!(sealWrap.requestSmartViewList(options, getSmartView2ndDepthFolderId)))
            {
                requestSmartViewDataFail();
                Logger.E("[ContentViewCollection] csf requestList fail,  display no data");
            }
        }
        /// <summary>
        /// Callback for a second-level request, reached both from requestSmartViewData and from the
        /// first-level timer. After the null check and the gate check, success reads the
        /// second-level pairs, while failure and empty-list events report no data.
        /// </summary>
        public void getSmartView2ndDepthFolderId(JsonData param)
        {
            JsonData param_back = param;
            if (null == param_back)
            {
                Logger.E("[ContentViewCollection] getSmartView2ndDepthFolderId result is null, return");
                return;
            }
            eventType = (int)param_back["param_event"];
            int agent = (int)param_back["param_agent"];
            csfAgen = agent;
            Logger.E("[ContentViewCollection] getSmartView2ndDepthFolderId, eventType:" + eventType);
            if (!contentData)
            {
                Logger.E("[ContentViewCollection] getSmartView2ndDepthFolderId self.contentData == false");
                return;
            }
            contentData = false;
            switch (eventType)
            {
                case SealWrap.CSF_EVENT_REQUEST_LIST_SUCCESS:
                    SmartView2ndFolderId.Clear();
                    Logger.E(" SmartView2ndFolderId SEF_CSF_EVENT_REQUEST_LIST_SUCCESS ");
                    Logger.E("self.SmartView2ndFolderId.length:" + SmartView2ndFolderId.Count);
                    SmartView2ndFolderId.Clear();
                    getSmartView2ndDepthFolder(eventType, agent);
                    break;

                case SealWrap.CSF_EVENT_REQUEST_LIST_FAIL:
                    requestSmartViewDataFail();
                    break;

                case SealWrap.CSF_EVENT_RECV_EMPTY_LIST:
                    requestSmartViewDataFail();
                    break;
            }
        }

        /// <summary>
        /// Reads every second-level folder's TITLE and ID_CSF into the pair list. With zero
        /// folders, it reports no data and returns false. Otherwise it starts a timer that runs
        /// onGetSmartViewContent on a thread-pool thread and returns true.
        /// </summary>
        public bool getSmartView2ndDepthFolder(int eventType, int agent)
        {
            Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder, eventType is " + eventType);
            csfAgen = agent;
            Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder agent = " + agent);
            PageStyleOption option=default(PageStyleOption);
            option.param_agent = agent;
            option.param_page_style = getPageStylebyCategory(sortType);
            option.param_page_order = 1;
            option.param_group_index = groupIndex;
            option.param_row = 2;
            option.param_column = 8;
            option.param_need_padding = 0;
            sealWrap.SetPageStyle(option);
            int count = 0;
            option.param_agent = agent;
            count = sealWrap.GetItemCount(option.param_agent);
            Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder total item count:" + count);
            if (count == 0)
            {
                Logger.E("[ContentViewCollection] getSmartView2ndFolerTimeOut csf requestList fail,  display no data");
                requestSmartViewDataFail();
                return false;
            }
            string strid = "";
            string strname = "";
            for (int i = 0; i < count; i++)
            {
                strid = getItemValue(i, "ID_CSF");
                strname = getItemValue(i, "TITLE");
                Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder  folderName: " + strname);
                Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder  contentid: " + strid);
                SmartView2ndFolderId.Add(strname);
                SmartView2ndFolderId.Add(strid);
            }
            if (null != getSmartViewContentTimer)
            {
                getSmartViewContentTimer.Dispose();
                getSmartViewContentTimer = null;
            }
            getSmartViewContentTimer = new Timer(onGetSmartViewContent, this, 0, 500);
            Logger.E("[ContentViewCollection] getSmartView2ndDepthFolder id finish");
            return true;
        }
        /// <summary>
        /// Chooses which second-level folder to list. With two or more pairs it takes the second
        /// pair's id (index 3), with one pair that pair's id (index 1), and otherwise an empty
        /// folder id; for pairs [A, a1, B, b1] the folder is b1. It writes the photo-player value,
        /// arms the gate and requests the folder's contents, with the reply going to
        /// onSmartViewContentListParse.
        /// </summary>
        public void onGetSmartViewContent(Object obj)
        {
            Logger.E("onGetSmartViewContent");
            if (null != getSmartViewContentTimer)
            {
                getSmartViewContentTimer.Dispose();
                getSmartViewContentTimer = null;
            }
            string scanPath = "";
            Logger.E("onGetSmartViewContent");
            Logger.E("onGetSmartViewContent  SmartView2ndFolderId length" + SmartView2ndFolderId.Count);
            if (SmartView2ndFolderId.Count > 2)
            {
                scanPath = SmartView2ndFolderId[3];
            }
            else if (SmartView2ndFolderId.Count > 1)
            {
                scanPath = SmartView2ndFolderId[1];
            }
            else
            {
                Logger.E("self.SmartView2ndFolderId length < 1 set scanPath = null");
                scanPath = "";
            }
            RequestOption options=default(RequestOption);
            options.param_source_name = "SOURCE_DLNA";
            options.param_scan_path = smartViewScanPath;
            options.param_content_type = smartViewContentType;
            options.param_sort_category = "CATEGORY-FOLDER";
            options.param_prepare_data = "test";
            options.param_folder_id = scanPath;
            writeVconfForPhotoPlayer(options);
            contentData = true;
            sealWrap.requestList(options, onSmartViewContentListParse);
        }
        /// <summary>
        /// Handles the content-list reply of the smart-view walk. Events other than the five
        /// listed, and the data-format-changed event, return before the gate is touched, so they do
        /// not consume contentData. On success the items are loaded with getItems and data ready is
        /// signalled. Failure, empty-list and missing-resource events report no data.
        /// </summary>
        public void onSmartViewContentListParse(JsonData param_back)
        {
            if(null == param_back)
            {
                Logger.E("[ContentViewCollection]onSmartViewContentListParse param_back is null, return");
                return;
            }

            Logger.E("[ContentViewCollection]onContentListParse param_back" + param_back);
            // Event and agent are parsed from their text form, so a number and a numeric string
            // are both accepted.
            eventType = int.Parse(param_back["param_event"].ToString());
            int agent = int.Parse(param_back["param_agent"].ToString());
            csfAgen = agent;
            Logger.E("[onContentListParse]csfAgen = " + csfAgen);
            Logger.E("[onContentListParse]eventType = " + eventType);
            Logger.E("[ContentViewCollection] onSmartViewContentListParse eventType:" + eventType + " agent: " + agent);
            if (eventType != SealWrap.CSF_EVENT_RECOURCE_NOT_EXIST &&
                   eventType != SealWrap.CSF_EVENT_REQUEST_LIST_FAIL &&
                   eventType != SealWrap.CSF_EVENT_RECV_EMPTY_LIST &&
                   eventType != SealWrap.SEF_CSF_EVENT_REQUEST_LIST_SUCCESS &&
                   eventType != SealWrap.SEF_CSF_EVENT_GET_ITEM_FAIL_BY_DATA_FORMAT_CHANGED)
            {
                Logger.E("[ContentViewCollection] onSmartViewContentListParse event is not mycontent need. eventType:" + eventType);
                return;
            }
            if (eventType == SealWrap.SEF_CSF_EVENT_GET_ITEM_FAIL_BY_DATA_FORMAT_CHANGED)
            {
                Logger.E(" getUhdMetaDataSuccess return");
                return;
            }
            if (!contentData)
            {
                Logger.E("[ContentViewCollection] parse self.contentData == false");
                return;
            }
            contentData = false;

            Logger.E("[ContentViewCollection]onContentListParse eventType = " + eventType);

            switch (eventType)
            {
                case SealWrap.SEF_CSF_EVENT_REQUEST_LIST_SUCCESS:

                    Logger.E("[ContentViewCollection] parse SEF_CSF_EVENT_REQUEST_LIST_SUCCESS ");

                    Logger.E("[ContentViewCollection] self.SmartView2ndFolderId.length:" + SmartView2ndFolderId.Count);
                    Logger.E("[ContentViewCollection] self.SmartView1stFolderId.length:" + SmartView1stFolderId.Count);

                    getItems(agent);
                    ThreadMgr.StartNewTask(() =>
                    {
                        Logger.E("[ContentViewCollection]onSmartViewContentListParse finish");
                    }, (t) =>
                    {
                        Logger.E("requestList finish thread id:" + Thread.CurrentThread.ManagedThreadId);
                        setDataReady();
                    },
                     true);
                    break;

                case SealWrap.CSF_EVENT_REQUEST_LIST_FAIL:
                    Logger.E("[ContentViewCollection]onSmartViewContentListParse request list fail");
                    requestSmartViewDataFail();
                    break;

                case SealWrap.CSF_EVENT_RECV_EMPTY_LIST:
                    Logger.E("[ContentViewCollection]onSmartViewContentListParse request list empty");
                    requestSmartViewDataFail();
                    break;

                case SealWrap.CSF_EVENT_RECOURCE_NOT_EXIST:
                    Logger.E("---------------[onContentListParse] request item is not exist");
                    requestSmartViewDataFail();
                    break;
            }
        }

        /// <summary>
        /// Reports a failed smart-view step by signalling data ready from a task continuation. The
        /// delegate receives whatever code eventType holds at that moment, and dataList is left as
        /// it is.
        /// </summary>
        public void requestSmartViewDataFail()
        {
            Logger.E("SmartView requestList fail,  display no data");
            ThreadMgr.StartNewTask(() =>
            {
                Logger.E("firstDataDone fail finish");
            }, (t) =>
            {
                Logger.E("firstDataDone finish thread id:" + Thread.CurrentThread.ManagedThreadId);
                setDataReady();
            },
             true);
        }



        /// <summary>
        /// Starts a normal list request. A partial update keeps the current agent when one is open;
        /// any other request disconnects CSF and resets csfAgen to 0 so the reply brings a new
        /// agent. Sort, source, in-folder flag and thumbnail prefix are stored before the call
        /// because the reply handlers read them. The method returns SealWrap's result for issuing
        /// the request.
        /// </summary>
        public bool requestList(RequestOption requestOption)
        {
            Logger.E("[ContentViewCollection] requestList in_folder:" + requestOption.in_folder.ToString());
            Logger.E("[ContentViewCollection] requestList csfAgen  = " + csfAgen);
            Logger.E("[ContentViewCollection] requestList requestOption.isPartial :" + requestOption.param_is_partial.ToString());
            if (requestOption.partialUpdate)
            {
                // If no agent is open yet, the option keeps whatever param_agent the caller set.
                if (csfAgen != 0)
                {
                    requestOption.param_agent = csfAgen;
                }
            }
            else
            {
                Logger.E("requestList  DisconnectCsf ");
                sealWrap.DisconnectCsf();
                csfAgen = 0;
            }
            thumbnailBase = requestOption.thumbnailBase;
            sortType = requestOption.param_sort_category;
            sourceType = requestOption.param_source_name;
            isInfolder = requestOption.in_folder;
            writeVconfForPhotoPlayer(requestOption);
            return sealWrap.requestList(requestOption, contentListParse);
        }
        /// <summary>
        /// Reply handler for requestList. It parses the event and loads groups and items
        /// synchronously, then signals data ready from a task continuation for every event,
        /// including failures and partial updates.
        /// </summary>
        private void contentListParse(JsonData InValue)
        {
            Logger.E("[ContentViewCollection] contentListParse InValue:" + InValue);
            parseCotnent(InValue);
            ThreadMgr.StartNewTask(() =>
            {
                Logger.E("[ContentViewCollection] parseCotnent finish");
            }, (t) =>
            {
                Logger.E("[ContentViewCollection] requestList finish thread id:" + Thread.CurrentThread.ManagedThreadId);
                setDataReady();
            },
             true);
        }

        /// <summary>
        /// Single subscriber for the data-ready signal. Binding again replaces the earlier
        /// delegate, and with none bound setDataReady does nothing.
        /// </summary>
        DataReadyDelegate dataReadyEvent;
        public void BindDataReadyCommand(DataReadyDelegate eventCb)
        {
            dataReadyEvent = eventCb;
        }        

        private void setDataReady()
        {
            Logger.E("[ContentViewCollection]setDataReady");

            if (dataReadyEvent != null)
            {
                dataReadyEvent(eventType);
            }
        }

        /// <summary>
        /// Stores the agent and event from a list reply. On success, date and channel-number folder
        /// sorts load the group list before the items. That order matters because getItems ends by
        /// calling updateGroupList, which needs groupList in place. Failure and partial add or
        /// remove events change no data.
        /// </summary>
        private void parseCotnent(JsonData o)
        {
            Logger.E("[ContentViewCollection] parseCotnent o:" + o);

            csfAgen = int.Parse(o["param_agent"].ToString());
            Logger.E("[ContentViewCollection] parseCotnent csfAgen = " + csfAgen);

            eventType = int.Parse(o["param_event"].ToString());
            Logger.E("[ContentViewCollection] parseCotnent resultEvent:" + eventType);

            switch (eventType)
            {
                case SealWrap.CSF_EVENT_REQUEST_LIST_SUCCESS:
                    // CATEGORY-FOLDER-CHANNEL_NAME is not in this check, so that sort gets no
                    // groups even though it shares the date page style.
                    if (sortType.Equals("CATEGORY-FOLDER-DATE") || sortType.Equals("CATEGORY-FOLDER-CHANNEL_NUM"))
                    {
                        Logger.E("[ContentViewCollection] parseCotnent sortType : " + sortType);
                        getGroups(csfAgen);
                    }

                    Logger.E("[ContentViewCollection]parseCotnent To get items");
                    getItems(csfAgen);
                    break;
                case SealWrap.CSF_EVENT_REQUEST_LIST_FAIL:
                    Logger.E("[ContentViewCollection] parseCotnent request fail ");
                    break;
                case SealWrap.CSF_EVENT_PARTIAL_ADD:
                case SealWrap.CSF_EVENT_PARTIAL_REMOVED:
                    Logger.E("[ContentViewCollection]parseCotnent partial update ");
                    break;

            }

        }

        /// <summary>
        /// Maps a sort category to a 2-row, 8-column page style. Date and channel sorts use the
        /// date style and everything else the title style; inside a folder each uses its _FOR_DMKB5
        /// variant. For example, CATEGORY-FOLDER-CHANNEL_NUM outside a folder gives
        /// CSF_PAGE_STYLE_2ROW_8COLUMN_DATE.
        /// </summary>
        private int getPageStylebyCategory(string sortType)
        {
            int pageStyle = 0;

            switch (sortType)
            {
                case "CATEGORY-FOLDER-TITLE":
                case "CATEGORY-UHD-FOLDER-WITHUPFOLDER":
                    if (isInfolder)
                    {
                        pageStyle = SealWrap.CSF_PAGE_STYLE_2ROW_8COLUMN_USE_TITLEORDER_FOR_DMKB5;
                    }
                    else
                    {
                        pageStyle = SealWrap.CSF_PAGE_STYLE_2ROW_8COLUMN;
                    }
                    break;
                case "CATEGORY-FOLDER-DATE":
                case "CATEGORY-FOLDER-CHANNEL_NAME":
                case "CATEGORY-FOLDER-CHANNEL_NUM":
                    if (isInfolder)
                    {
                        pageStyle = SealWrap.CSF_PAGE_STYLE_2ROW_8COLUMN_USE_DATEORDER_FOR_DMKB5;
                    }
                    else
                    {
                        pageStyle = SealWrap.CSF_PAGE_STYLE_2ROW_8COLUMN_DATE;
                    }
                    break;
                default:
                    if (isInfolder)
                    {
                        pageStyle = SealWrap.CSF_PAGE_STYLE_2ROW_8COLUMN_USE_TITLEORDER_FOR_DMKB5;
                    }
                    else
                    {
                        pageStyle = SealWrap.CSF_PAGE_STYLE_2ROW_8COLUMN;
                    }
                    break;
            }
            return pageStyle;
        }

        /// <summary>
        /// Page style that lists groups rather than items; only getGroups uses it.
        /// </summary>
        private int getPageStyleofGroup()
        {
            int pageStyle = SealWrap.CSF_PAGE_STYLE_ALL_GROUP;

            return pageStyle;
        }

        /// <summary>
        /// Makes the group sizes cover every loaded item. It sums the sizes of the existing groups
        /// and, if the item count is larger, appends one unnamed group with the difference at the
        /// next index. For groups of 3 and 5 and 10 items, a third group of size 2 is added.
        /// Nothing changes when there is no group list or the sizes already reach the count.
        /// </summary>
        private void updateGroupList(int itemTotalCount)
        {
            Logger.E("updateGroupList itemTotalCount:" + itemTotalCount);
            if (groupList == null)
            {
                return;
            }

            int localItemCount = 0;
            int groupCount = groupList.Count;
            for (int i = 0; i < groupCount; i++)
            {
                ContentGroupModel group = groupList[i] as ContentGroupModel;
                if (group != null)
                {
                    localItemCount += group.Size;
                }
                else
                {
                    Logger.E("[ContentViewCollection] updateGroupList group " + i + " is null");
                }
            }

            if (itemTotalCount > localItemCount)
            {
                Logger.E("updateGroupList add new group size:" + (itemTotalCount - localItemCount));

                //add uncompeleted group
                ContentGroupModel group = new ContentGroupModel(groupCount, "", itemTotalCount - localItemCount);
                groupList.Add(group);
            }
            Logger.E("updateGroupList groupcount :" + groupList.Count);
        }



        /// <summary>
        /// Reads the current agent's groups with the all-group page style and rebuilds groupList
        /// from each group's DISPLAY_NAME and GROUP_ITEM_COUNT. If the read throws, JsonItems stays
        /// null and groupList is left untouched. An error while building the list is logged and
        /// keeps the groups added so far.
        /// </summary>
        private void getGroups(int agent)
        {
            Logger.E("[ContentViewCollection] getGroups");
            JsonData JsonItems = null;
            csfAgen = agent;

            PageStyleOption option = default(PageStyleOption);
            option.param_agent = agent;
            option.param_page_style = getPageStyleofGroup();
            option.param_page_order = 1;  /* top */
            option.param_group_index = -1;
            option.param_row = 2;
            option.param_column = 8;
            option.param_need_padding = 0;
            sealWrap.SetPageStyle(option);

            int realCount = sealWrap.GetItemCount(csfAgen);
            JsonData jsonData = null;

            try
            {
                JsonItems = sealWrap.GetGroupItemList(csfAgen, 0, realCount);
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewCollection@ getGroups] error:" + e.Message);
            }

            Logger.E("[ContentViewCollection] getGroups JsonItems:" + JsonItems);
            if (JsonItems != null)
            {
                /***** get return data *****/
                string returnData = JsonItems["return_data"].ToString();
                Logger.E("[getGroups] @ the group info in returnData:" + returnData);
                JsonData jsonData1st = JsonMapper.ToObject(returnData);
                int groupCount = (int)jsonData1st["param_count"];

                Logger.E("getGroups @ groupCount = " + groupCount);

                ContentGroupModel groupModel = null;

                //find each group info and save
                try
                {

                    /***** get item info list *****/
                    if (isInfolder)
                    {
                        // Inside a folder, an unnamed group of size 1 is added at index 0 and the
                        // CSF groups follow from index 1, so there is one more group than CSF
                        // reports. For two CSF groups, groupList holds three entries.
                        groupList = new List<object>(groupCount);
                        for (int i = 0; i < groupCount + 1; i++)
                        {
                            if (i == 0)
                            {
                                groupModel = new ContentGroupModel(0, "", 1);
                                groupList.Add(groupModel);
                                continue;
                            }
                            jsonData = JsonMapper.ToObject(jsonData1st["param_item_list"][i - 1].ToString());
                            Logger.E("getGroups item " + (i - 1) + " : " + jsonData);

                            groupModel = new ContentGroupModel(i, (string)jsonData["DISPLAY_NAME"], (int)jsonData["GROUP_ITEM_COUNT"]);
                            groupList.Add(groupModel);
                        }
                    }
                    else
                    {
                        // Outside a folder, a zero group count leaves groupList as it was, which
                        // is null after Clear. With groups present, the list is replaced.
                        if (groupCount > 0)
                        {
                            groupList = new List<object>(groupCount);
                        }
                        for (int i = 0; i < groupCount; i++)
                        {
                            jsonData = JsonMapper.ToObject(jsonData1st["param_item_list"][i].ToString());
                            Logger.E("getGroups item " + i + " : " + jsonData);

                            groupModel = new ContentGroupModel(i, (string)jsonData["DISPLAY_NAME"], (int)jsonData["GROUP_ITEM_COUNT"]);
                            groupList.Add(groupModel);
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
        /// Loads the whole list of the current agent into dataList and then reconciles the groups.
        /// The count is stored in totalCount. With a count of 0 nothing is loaded and dataList is
        /// not created, so GetItem then returns null.
        /// </summary>
        private void getItems(int agent)
        {
            PageStyleOption option = default(PageStyleOption);
            option.param_agent = csfAgen;
            option.param_page_style = getPageStylebyCategory(sortType);
            option.param_page_order = 1;
            option.param_group_index = -1;
            option.param_row = 2;
            option.param_column = 8;
            option.param_need_padding = 0;

            try
            {
                sealWrap.SetPageStyle(option);
                totalCount = sealWrap.GetItemCount(csfAgen);
                Logger.E("getItems totalCount :" + totalCount);

                if (totalCount > 0)
                {
                    if (dataList == null)
                    {
                        dataList = new List<object>(totalCount);
                    }
                    getItemList(0, totalCount);
                    // dataList.Count excludes skipped empty items and includes entries left from
                    // any earlier load that Clear did not remove. This is the count the groups are
                    // padded to.
                    int realCount = dataList.Count;
                    Logger.E("getItems realCoun :" + realCount);
                    updateGroupList(realCount);
                }
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewCollection@ getItems] error:" + e.Message);
            }

        }


        /// <summary>
        /// Translates a CSF media type into the matching ContentModel item type. Any CSF type not
        /// listed yields -1.
        /// </summary>
        private int convertMediaType(int type)
        {
            int itemType = -1;

            switch (type)
            {
                case SealWrap.CSF_MEDIA_TYPE_IMAGE:
                    itemType = (int)ContentModel.MEDIA_ITEM_IMAGE;
                    break;
                case SealWrap.CSF_MEDIA_TYPE_MUSIC:
                    itemType = (int)ContentModel.MEDIA_ITEM_MUSIC;
                    break;
                case SealWrap.CSF_MEDIA_TYPE_VIDEO:
                    itemType = (int)ContentModel.MEDIA_ITEM_VIDEO;
                    break;
                case SealWrap.CSF_MEDIA_TYPE_IMAGE_UHD:
                    itemType = (int)ContentModel.MEDIA_ITEM_UHDIMAGE;
                    break;
                case SealWrap.CSF_MEDIA_TYPE_TV_RECORD:
                    itemType = (int)ContentModel.MEDIA_ITEM_RECORD;
                    break;
                case SealWrap.CSF_MEDIA_TYPE_AR_WALLPAPER:
                    itemType = (int)ContentModel.MEDIA_ITEM_WALLPAPER;
                    break;
                case SealWrap.CSF_MEDIA_TYPE_VIDEO_360:
                    itemType = (int)ContentModel.MEDIA_ITEM_360VIDEO;
                    break;
                case SealWrap.CSF_MEDIA_TYPE_VIDEO_UHD:
                    itemType = (int)ContentModel.MEDIA_ITEM_UHDVIDEO;
                    break;
                case SealWrap.CSF_MEDIA_TYPE_IMAGE_360:
                    itemType = (int)ContentModel.MEDIA_ITEM_360PHOTO;
                    break;
                case SealWrap.CSF_MEDIA_TYPE_EMPTY:
                    itemType = (int)ContentModel.MEDIA_ITEM_EMPTY;
                    break;
                case SealWrap.CSF_MEDIA_TYPE_FOLDER:
                    itemType = (int)ContentModel.MEDIA_ITEM_FOLDER;
                    break;
                case SealWrap.CSF_MEDIA_TYPE_UPPERFOLDER:
                    itemType = (int)ContentModel.MEDIA_ITEM_UPFODLER;
                    break;
                default:
                    break;
            }
            return itemType;
        }

        /// <summary>
        /// Reads the DVB program-rating lock setting that getUsbItemValue compares a recording's
        /// rating against.
        /// </summary>
        private int getRatingLock()
        {
            Logger.E("[ContentViewCollection]getRatingLock");
            int lockValue = SealVconf.GetVconfInt(SealVconf.VCONFKEY_MENU_PROGRAM_RATING_LOCK_DVB);            
            Logger.E("[ContentViewCollection]getRatingLock lockValue: " + lockValue);
            return lockValue;
        }

        /// <summary>
        /// Appends one placeholder per non-empty item from a USB list reply, starting at index.
        /// Each placeholder gets the item's position in the reply and a running count of kept
        /// items; the two differ once an empty item is skipped. For types [image, empty, video],
        /// the video is built with 2 and 1. Recordings also get their current recording state here,
        /// before their full item is read.
        /// </summary>
        private void getUsbItem(JsonData itemList, int index)
        {
            Logger.E("[ContentViewCollection] getUsbItem");
            int realCont = (int)itemList["param_count"];
            Logger.E("[ContentViewCollection] getUsbItem realCont:" + realCont);

            string usbItem = "";
            JsonData item = null;
            ContentBaseModel data = null;
            int minIndex = 0;
            int i = index;
            for (; i < realCont; i++)
            {
                usbItem = itemList["param_item_list"][i].ToString();
                item = JsonMapper.ToObject(usbItem);
                Logger.I("[ContentViewCollection] getUsbItem item :" + i + " : " + item);

                int type = convertMediaType((int)item["MEDIA_TYPE"]);
                Logger.I("[ContentViewCollection] getUsbItem type:" + type);

                if (type == ContentModel.MEDIA_ITEM_EMPTY)
                {
                    continue;
                }

                data = new ContentBaseModel(i, minIndex);
                data.MediaItemType = type;
                if (type == ContentModel.MEDIA_ITEM_RECORD)
                {
                    data.IsRecording = sealWrap.IsRecording((string)item["FILE_PATH"]);
                }
                dataList.Add(data);
                minIndex++;
            }
        }
        /// <summary>
        /// PTP counterpart of getUsbItem, without the recording check. The logging in the try block
        /// reads the JSON type and a key lookup first, and if either throws, the method returns
        /// without adding anything.
        /// </summary>
        private void getPTPItem(JsonData itemList, int index)
        {
            Logger.E("[ContentViewCollection] getPTPItem ");
            if (null == itemList)
            {
                Logger.E("[ContentViewCollection] getPTPItem itemList is null, return");
                return;
            }
            try
            {
                Logger.E("getPTPItem itemList:" + itemList);
                Logger.E("getPTPItem GetJsonType:" + itemList.GetJsonType());
                Logger.E("getPTPItem ContainsKey:" + itemList.ContainsKey("param_count"));
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewCollection] getPTPItem error: " + e.Message);
                return;
            }

            int realCont = (int)itemList["param_count"];
            Logger.E("[ContentViewCollection] getPTPItem realCont:" + realCont);

            string usbItem = "";
            JsonData item = null;
            ContentBaseModel data = null;
            int minIndex = 0;
            int i = index;
            for (; i < realCont; i++)
            {
                // parse localItem
                usbItem = itemList["param_item_list"][i].ToString();
                item = JsonMapper.ToObject(usbItem);
                Logger.E("getPTPItem item :" + i + " : " + item);
                int type = convertMediaType((int)item["MEDIA_TYPE"]);
                Logger.E("getPTPItem type:" + type);
                if (type == ContentModel.MEDIA_ITEM_EMPTY)
                {
                    continue;
                }

                data = new ContentBaseModel(i, minIndex);
                data.MediaItemType = type;
                dataList.Add(data);
                minIndex++;
            }
        }
        /// <summary>
        /// DLNA counterpart of getUsbItem: it skips empty entries and appends placeholders with the
        /// reply position and the kept-item count, without the recording check. A null reply adds
        /// nothing.
        /// </summary>
        private void getDLNAItem(JsonData itemList, int index)
        {
            if (itemList == null)
            {
                Logger.E("[ContentViewCollection] getDLNAItem itemList is null, return");
                return;
            }
            int realCont = (int)itemList["param_count"];
            Logger.E("[ContentViewCollection] getDLNAItem realCont:" + realCont);
            JsonData item = null;
            ContentBaseModel data = null;
            int minIndex = 0;
            string dlnaItem = "";
            for (int i = index; i < realCont; i++)
            {
                //parse localItem
                dlnaItem = itemList["param_item_list"][i].ToString();
                item = JsonMapper.ToObject(dlnaItem);
                Logger.E("[ContentViewCollection] getDLNAItem item :" + i + " : " + item);

                int type = convertMediaType((int)item["MEDIA_TYPE"]);
                Logger.E("[ContentViewCollection] getDLNAItem type:" + type);
                if (type == ContentModel.MEDIA_ITEM_EMPTY)
                {
                    continue;
                }

                data = new ContentBaseModel(i, minIndex);
                data.MediaItemType = type;
                dataList.Add(data);
                minIndex++;
            }
        }

        /// <summary>
        /// Fetches count items from startIndex and passes the parsed reply to the parser for
        /// sourceType. DLNA reads through GetContentItemList and every other source through
        /// GetUsbContentItemList; the non-DLNA replies then go to getPTPItem for PTP and to
        /// getUsbItem for the rest. A parser exception is logged, and items appended before it stay
        /// in dataList.
        /// </summary>
        private void getItemList(int startIndex, int count)
        {
            Logger.E("[ContentViewCollection] getItemList startIndex:" + startIndex);
            Logger.E("[ContentViewCollection] getItemList get JsonItems from seal !!!!!!!!!!!!!");
            JsonData JsonItems = null;

            if (sourceType.Equals("SOURCE_DLNA"))
            {
                JsonItems = sealWrap.GetContentItemList(csfAgen, startIndex, count);
            }
            else
            {
                JsonItems = sealWrap.GetUsbContentItemList(csfAgen, startIndex, count);
            }

            Logger.E("[ContentViewCollection] getItemList JsonItems:" + JsonItems);
            if (JsonItems != null)
            {
                /***** get return data *****/
                string returnData = JsonItems["return_data"].ToString();
                JsonData jsonData = JsonMapper.ToObject(returnData);
                Logger.E("getItemList returnData:" + returnData);
                Logger.E("getItemList data GetJsonType:" + jsonData.GetJsonType());

                try
                {
                    if (sourceType.Equals("SOURCE_DLNA"))
                    {
                        getDLNAItem(jsonData, startIndex);
                    }
                    else if (sourceType.Equals("SOURCE_PTP"))
                    {
                        getPTPItem(jsonData, startIndex);
                    }
                    else
                    {
                        getUsbItem(jsonData, startIndex);
                    }
                }
                catch (Exception e)
                {
                    Logger.E("[ContentViewCollection.cs] getItemList error: " + e.Message);
                }
            }
            else
            {
                Logger.E("[ContentViewCollection.cs]getItemList JsonItems is null");
            }
        }



        /// <summary>
        /// Returns SealWrap's page index for contentid within the current agent's list.
        /// </summary>
        public int GetPageIndex(string contentid)
        {
            return sealWrap.GetPageIndex(csfAgen, contentid);
        }
        /// <summary>
        /// Returns the live pair list itself, which the next smart-view walk clears and refills.
        /// </summary>
        public List<string> getSmartView2ndFolderId()
        {
            return SmartView2ndFolderId;
        }
        /// <summary>
        /// Returns the live list itself. Clear empties that same list before dropping the field, so
        /// a reference a caller holds becomes empty.
        /// </summary>
        public List<object> GetContentDataList()
        {
            return dataList;
        }
        public List<object> GetGroupList()
        {
            return groupList;
        }
        /// <summary>
        /// Returns the prepare data of the current agent, or an empty string when the call returns
        /// null or reports a code other than CSF_REQ_CALL_SUCCESS.
        /// </summary>
        public string GetPrepareData()
        {
            string data = "";

            JsonData ret = sealWrap.GetPrepareData(csfAgen);
            if (null != ret)
            {                
                int result = int.Parse(ret["return_ecode"].ToString());
                if (result == SealWrap.CSF_REQ_CALL_SUCCESS)
                {
                    data = (string)ret["return_data"];
                }
            }
            return data;
        }
        public string GetSortType()
        {
            return sortType;
        }

        /// <summary>
        /// Publishes the current folder request as a JSON string in a vconf memory key so the photo
        /// player can rebuild the same list; partial updates skip the write. MSC adds is_partial,
        /// DLNA adds folder_id, and PTP adds bus, device and folder id; any other source writes an
        /// empty string. The image extension list is stored as a string whose content is itself a
        /// JSON array.
        /// </summary>
        private void writeVconfForPhotoPlayer(RequestOption param)
        {
            Logger.E("[ContentViewCollection] writeVconfForPhotoPlayer");
            string strValue = "";

            if (param.partialUpdate)
            {
                Logger.E("[ContentViewCollection] writeVconfForPhotoPlayer second get list, with partial update return");
                return;
            }

            if (param.param_source_name.Equals("SOURCE_MSC"))
            {
                strValue = " {\"source_type\":\"SOURCE_MSC\","
                            + "\"content_path\":\"" + param.param_scan_path + "\","
                            + "\"category_type\":\"" + param.param_sort_category + "\","
                            + "\"is_partial\":\"" + param.param_is_partial.ToString() + "\","
                            + "\"content_type\":\"" + param.param_content_type + "\","
                            + "\"media_extension_image\":\"[\\\"jpg\\\",\\\"jpeg\\\",\\\"mpo\\\",\\\"bmp\\\",\\\"png\\\"]\"}";
            }
            else if (param.param_source_name.Equals("SOURCE_DLNA"))
            {
                strValue = " {\"source_type\":\"SOURCE_DLNA\","
                             + "\"content_path\":\"" + param.param_scan_path + "\","
                             + "\"category_type\":\"" + param.param_sort_category + "\","
                             + "\"content_type\":\"" + param.param_content_type + "\","
                             + "\"folder_id\":\"" + param.param_folder_id + "\","
                             + "\"media_extension_image\":\"[\\\"jpg\\\",\\\"jpeg\\\",\\\"mpo\\\",\\\"bmp\\\",\\\"png\\\"]\"}";
            }
            else if (param.param_source_name.Equals("SOURCE_PTP"))
            {
                strValue = " {\"source_type\":\"SOURCE_PTP\","
                            + "\"bus_value\":\"" + param.param_bus_value + "\","
                            + "\"device_value\":\"" + param.param_device_value + "\","
                            + "\"content_path\":\"" + param.param_scan_path + "\","
                            + "\"category_type\":\"" + param.param_sort_category + "\","
                            + "\"content_type\":\"" + param.param_content_type + "\","
                            + "\"folder_id\":\"" + param.param_folder_id + "\","
                            + "\"media_extension_image\":\"[\\\"jpg\\\",\\\"jpeg\\\",\\\"mpo\\\",\\\"bmp\\\",\\\"png\\\"]\"}";
            }

            Vconf.SetString("memory/myconents/folder_changed", strValue);
            Logger.E("writeVconfForPhotoPlayer strValue" + strValue);
        }

        /// <summary>
        /// Checks only that a file exists at the path; its content and age are not examined.
        /// </summary>
        private bool checkThumbnailCache(string thumb)
        {
            bool isExit = false;
            Logger.E("checkThumbnailCache thumb:" + thumb);
            if (File.Exists(thumb))
            {
                Logger.E("checkThumbnailCache thumb:" + thumb + "  Exists");
                isExit = true;
            }

            return isExit;
        }

        /// <summary>
        /// Fills every per-type count from the agent's count summary. A null reply or a non-zero
        /// return_ecode sets all twelve outputs to 0, so a failed call and an empty list look
        /// alike. A non-numeric field makes int.Parse throw out of this method.
        /// </summary>
        public void GetEachCount(out int totalCount, out int folderCount, out int upperFolderCount,
                               out int imagecount, out int musiccount, out int recordcount,
                               out int scsacount, out int uhdcount, out int videocount,
                               out int emptycount, out int video360count, out int image360count)
        {
            JsonData jsonData = sealWrap.GetEachCount(csfAgen);
            int ecode = -1;

            if (jsonData != null)
            {
                ecode = int.Parse(jsonData["return_ecode"].ToString());

                if (ecode == 0)
                {
                    Logger.E("GetEachCount jsonData:" + jsonData);
                    string returnData = jsonData["return_data"].ToString();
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
                }
                else
                {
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
            }
            else
            {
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
        }

        /// <summary>
        /// Returns the selection flag of the item at index on the current agent, cast directly from
        /// return_data.
        /// </summary>
        public bool GetSelectStatus(int index)
        {
            bool selected = false;
            JsonData ret = sealWrap.GetSelectStatus(csfAgen, index);

            selected = (bool)ret["return_data"];
            return selected;
        }

        /// <summary>
        /// Returns the number of selected items on the current agent, cast directly from
        /// return_data.
        /// </summary>
        public int GetSelectCount()
        {
            int count = 0;

            JsonData ret = sealWrap.GetSelectCount(csfAgen);
            Logger.E("[ContentViewCollection] GetSelectCount res:" + ret);
            count = (int)ret["return_data"];
            Logger.E("[ContentViewCollections] GetSelectCount, count = " + count);

            return count;
        }

        /// <summary>
        /// Passes the item indices to SealWrap for the current agent.
        /// </summary>
        public void SetItemSelectStatus(int[] itemList)
        {
            sealWrap.SetItemSelectStatus(csfAgen, itemList);
        }
        /// <summary>
        /// Selects all items of the given types on the current agent and returns the size reported
        /// in return_data. A reply that does not parse as a number gives 0.
        /// </summary>
        public long SetSelectAllItems(int[] typeList)
        {
            long selectedSize = 0;
            JsonData ret = sealWrap.SetSelectAllItems(csfAgen, typeList);
            Logger.E("[ContentViewCollections] SetSelectAllItems, res = " + ret);
            try
            {
                selectedSize = long.Parse(ret["return_data"].ToString());
                Logger.E("[ContentViewCollections] SetSelectAllItems, selectedSize = " + selectedSize);
            }
            catch (System.Exception e)
            {
                Logger.E("[ContentViewCollections] SetSelectAllItems selectedSize = " + selectedSize + ", error: " + e.Message);
            }
            Logger.E("[ContentViewCollections] SetSelectAllItems end");
            return selectedSize;
        }

        public void DeSelectAllItems()
        {
            sealWrap.DeSelectAllItems(csfAgen);
        }

        /// <summary>
        /// Deletes through the current agent and reports progress through the given delegate.
        /// </summary>
        public void DeleteItem(SealCsf.CallbackDelegate cbUpdateProgressBar)
        {
            Logger.E("[ContentViewCollection] DeleteItem");
            sealWrap.DeleteItem(cbUpdateProgressBar, csfAgen);
        }

        /// <summary>
        /// Sends to dest through the current agent and reports progress through the given delegate.
        /// </summary>
        public void Send(SealCsf.CallbackDelegate cbUpdateProgressBar, string dest)
        {
            Logger.E("[ContentViewCollection] Send");
            sealWrap.Send(cbUpdateProgressBar, csfAgen, dest);
        }

        public void SetNavigation(int navi)
        {
            Logger.E("[ContentViewCollection] SetNavigation");
            sealWrap.SetNavigation(csfAgen, navi);
        }

        /// <summary>
        /// Unlike the other transfer calls, this takes the agent from its caller rather than from
        /// csfAgen.
        /// </summary>
        public void StopSend(int agent, int SuspendValue)
        {
            sealWrap.stopSend(agent, SuspendValue);
        }
    }
}
