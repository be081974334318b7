/*
 * Loads the music list for a USB or DLNA source through the SealWrap service and keeps one
 * lightweight ContentBaseModel placeholder per entry, filling in details only when an entry is
 * first asked for. Any PropertyChanged on ContentViewModel calls
 * ContentViewCollection.requestList. Its asynchronous callback reads the agent id and result, sets
 * the page style, reads the item count and builds the placeholders. The count then goes through
 * the bound data-ready delegate, which ContentViewModel turns into a MusicPlayerDataReady event.
 * Thumbnails are requested per entry; on completion they are recorded in ThumbFolderUtil and
 * announced with MusicPlayerThumbnailDone, and a removed thumbnail file clears the entry's
 * ThumbDone flag.
 */
using MyContents.Browser;
using MyContents.Common;
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.Seal;
using Tizen.TV.Service.SAF;
using Tizen.Multimedia.Remoting;
using LitJson;
using System.Threading;
using System.IO;
using MyContents.DiskCache;

namespace MyContents.Musicplayer
{
    class ContentViewCollection : DataCollectionBase
    {
        /// <summary>
        /// Placeholders in list order; null until the first load or a USB launch item, and handed
        /// out by reference through GetContentDataList.
        /// </summary>
        private List<object> dataList = null;
        private int totalCount = 0;
        private SealWrap sealWrap;
        /// <summary>
        /// Agent id the service returns for the current request; reset to 0 on each new request and
        /// passed to every later service call.
        /// </summary>
        private int csfAgen;
        private String sortType;
        /// <summary>
        /// "SOURCE_DLNA" selects the DLNA list call and parser; any other value uses the USB ones.
        /// </summary>
        private String sourceType;
        private bool selected;
        private DataReadyDelegate dataReadyEvent;

        public ContentViewCollection()
        {
            sealWrap = SealWrap.GetInstance();
            Logger.E(" ContentViewCollection new");
        }

        /// <summary>
        /// Returns null when no list is loaded or the index is past the end; a negative index is
        /// not checked. An entry whose DataFlag is false has its details loaded synchronously into
        /// the returned object first.
        /// </summary>
        public ContentBaseModel GetItem(int index)
        {
            Logger.E("ContentViewCollection GetItem");
            if (null == dataList)
            {
                Logger.E("GetItem dataList = null");
                return null;
            }
            if (index >= dataList.Count)
            {
                Logger.E("GetItem index >= dataList.Count");
                return null;
            }

            ContentBaseModel contentModel = (ContentBaseModel)dataList[index];
            if (false == contentModel.DataFlag)
            {
                getItemFromCsf(index);
            }
            return contentModel;
        }

        /// <summary>
        /// Fetches one entry by its service index and stores the parsed details; if the service
        /// returns null, DataFlag stays false and a later GetItem tries again.
        /// </summary>
        private void getItemFromCsf(int index)
        {
            Logger.E("getItemFromCsf index: " + index);
            ContentBaseModel contentModel = (ContentBaseModel)dataList[index];
            if (contentModel.DataFlag)
            {
                Logger.E(" getItemFromCsf data flag is true, return ");
                return;
            }
            int csfItemIndex = contentModel.IndexOfCsf;
            JsonData json = sealWrap.GetItem(csfItemIndex);
            if (null == json)
            {
                Logger.E(" getItemFromCsf sealWrap.GetItem return null, return ");
                return;
            }
            ContentModel value;
            if (sourceType == "SOURCE_DLNA")
            {
                value = getDLNAItemValue(json, index); 
            }
            else
            {
                value = getUsbItemValue(json, index); 
            }
            contentModel.ItemData = value;
            // DataFlag is set even when the parser returned null for a non-music entry, so that
            // entry is not fetched again.
            contentModel.DataFlag = true; 
        }

        /// <summary>
        /// Starts an asynchronous thumbnail request whose result arrives in onThumbnail; the return
        /// value is false on every path.
        /// </summary>
        public bool requestThumbnail(int index, string savePath, int source)
        {
            Logger.E("requestThumbnail savePath:" + savePath);

            ulong availableMemory = ThumbFolderUtil.GetMyContentsAvailableSpace();
            Logger.E("AvailableMemory: " + availableMemory + "KB");

            // The free-space figure is in KB, so 10240 is 10 MB; at or below it no request is
            // made.
            if (availableMemory <= 10240)
            {
                Logger.E("AvailableMemory + MyContentsOccupy < 10M");
                return false;
            }

            RequestThumbParam param = new RequestThumbParam();

            if (index >= dataList.Count)
            {
                Logger.E("requestThumbnail index >= dataList.Count");
                return false;
            }
            ContentBaseModel contentModel = (ContentBaseModel)dataList[index];
            ContentModel model = contentModel.ItemData;

            param.param_save_path = new string[]{savePath};
            param.param_media_type = 2;
            param.param_source_type = source;   //SOURCE_TYPE_SCAN:101   SOURCE_TYPE_DLNA:102
            param.param_thumb_width = Common.OSDDefines.MusicThumbSize;     //thumb width
            param.param_thumb_height = Common.OSDDefines.MusicThumbSize;    //thumb height
            param.param_orientation = (int)ThumbOrientation.THUMB_ORIENTATION_0;;
            param.param_used_cache = (int)ThumbCache.NO_USE_ANY_CACHE;
            param.param_video_frame_count = 1;
            // The entry index is sent as user data and comes back as user_data, which is how
            // onThumbnail finds the entry.
            param.param_thumb_user_data = index;


            // Source 102 is the DLNA type named in the note above. It uses a remote thumbnail made
            // from FilePath, which the DLNA parser fills from the item URL. Other sources use the
            // stored GetThumbPath as the origin.
            if (source == 102) {
                param.param_thumb_type = (int)MediaThumbType.MEDIA_THUMB_REMOTE; 
                param.param_origin_path = model.FilePath;
            } else {
                param.param_thumb_type = (int)MediaThumbType.MEDIA_THUMB_STANDARD_SMART; 
                param.param_origin_path = model.GetThumbPath;
            }


            sealWrap.RequestThumbnail(onThumbnail, param);
            return false;
        }

        private void onThumbnail(JsonData InValue)
        {
            Logger.E("onThumbnail InValue:" + InValue);
            //get event code
            int eventCode = (int)MediaThumbConstants.MEDIA_THUMB_ERROR_THUMBNAIL_FAIL;
            eventCode = (int)InValue["thumb_error_code"];
            Logger.E("eventCode = " + eventCode);
            // Only the finished code changes state; the fail code is logged and any other code is
            // ignored.
            switch (eventCode)
            {
                case (int)MediaThumbConstants.MEDIA_THUMB_ERROR_THUMBNAIL_FAIL: //csf::CSF_EVENT_THUMBNAIL_FAIL
                    Logger.E("onThumbnail : CSF_EVENT_THUMBNAIL_FAIL, no thumbnail");
                    break;
                case (int)MediaThumbConstants.MEDIA_THUMB_FINISHED: //csf::CSF_EVENT_THUMBNAIL_FINISHED
                {
                    Logger.E("onThumbnail CSF_EVENT_THUMBNAIL_FINISHED");
                    int index = (int)InValue["user_data"];
                    String thumbnailPath = (string)InValue["save_path"][0];
                    // GetItem also loads the entry's details if they were not loaded yet; ItemData
                    // stays null for an entry the parser does not take.
                    ContentBaseModel item = GetItem(index);
                    Logger.E("[ContentViewCollection] onThumbnail item = " + item);
                    if (item != null && item.ItemData != null)
                    {
                        // The entry is marked done only if ThumbFolderUtil accepts the file under
                        // the content id.
                        bool ret = ThumbFolderUtil.Add(item.ItemData.ContentId, thumbnailPath);
                        Logger.E("[ContentViewCollection] onThumbnail ret = " + ret);
                        if (ret)
                        {
                            item.ItemData.ThumbDone = true;
                            item.ItemData.ThumbnailPath = thumbnailPath;
                            Logger.E("[ContentViewCollection] onThumbnail thumPath = " + thumbnailPath);
                            EventMediator.Trigger("MusicPlayerThumbnailDone", index);
                        }
                    }
                    break;
                }
            }
        }

        public bool requestList(RequestOption requestOption)
        {
            Logger.E(" ContentViewCollection requestList");
            // Drops the previous service connection and resets the agent before storing the new
            // sort, source and selection options; the list arrives later through contentListParse.
            sealWrap.DisconnectCsf();
            csfAgen = 0;
            sortType = requestOption.param_sort_category;
            sourceType = requestOption.param_source_name;
            selected = requestOption.param_selected;
            // Lets a deleted thumbnail file clear the matching entry's ThumbDone flag through
            // thumbnailFileRemove.
            ThumbFolderUtil.AddFileRemoveEventCallback(thumbnailFileRemove);
            return sealWrap.RequestList(requestOption, contentListParse);
        }

        void contentListParse(JsonData InValue)
        {
            Logger.E("-------------contentListParse InValue:" + InValue);
            // Parsing runs in this callback; the task below only logs, and its continuation calls
            // setDataReady after parsing has finished.
            parseCotnent(InValue);

            ThreadMgr.StartNewTask(() => {
                Logger.E("parseCotnent finish");
            }, t => {
                Logger.E("requestList finish thread id:" + Thread.CurrentThread.ManagedThreadId);
                setDataReady();
            }, true);
        }

        public void BindDataReadyCommand(DataReadyDelegate eventCb)
        {
            dataReadyEvent = eventCb;
        }
        /// <summary>
        /// Does nothing when no delegate is bound; otherwise reports the current totalCount.
        /// </summary>
        void setDataReady()
        {
            Logger.E("[ContentViewCollection]setDataReady");
            if (dataReadyEvent != null)
                dataReadyEvent(this.totalCount);
        }

        /// <summary>
        /// Reads param_agent and param_event from their string form. Only a finished event builds
        /// the list and a failed one is only logged; contentListParse still signals data ready
        /// either way.
        /// </summary>
        void parseCotnent(JsonData o)
        {
            Logger.E("[ContentViewCollection]parseCotnent o:" + o);
            csfAgen = int.Parse(o["param_agent"].ToString());
            Logger.E("------------------parseCotnent csfAgen = " + csfAgen);
            int resultEvent = int.Parse(o["param_event"].ToString());
            Logger.E("parseCotnent resultEvent:" + resultEvent);
            if (resultEvent == (int)CsfEventT.CSF_EVENT_REQUEST_FINISHED)
            {
                getItems(csfAgen);
            }
            else if (resultEvent == (int)CsfEventT.CSF_EVENT_REQUEST_FAIL)
            {
                Logger.E("parseCotnent request fail ");
            }
        }

        /// <summary>
        /// The agent argument is not read; the csfAgen field set just before is used.
        /// </summary>
        void getItems(int agent)
        {
            JsonData csfPageInfo = new JsonData();
            csfPageInfo["param_agent"] = csfAgen;
            if (selected)
            {
                // When selected is set, the fixed page style value 64 replaces the total-count
                // style.
                csfPageInfo["param_page_style"] = 64;
            }
            else
            {
                csfPageInfo["param_page_style"] = (int)CsfPageStyleT.CSF_PAGE_INFO_TOTAL_COUNT;
            }
            csfPageInfo["param_page_order"] = (int)CsfPageOrderT.CSF_PAGE_ORDER_SEQUENCE;
            csfPageInfo["param_group_index"] = -1;
            csfPageInfo["param_row"] = 2;
            csfPageInfo["param_column"] = 8;
            csfPageInfo["param_need_padding"] = (int)NeedPaddingT.CSF_PAGE_STYLE_1X1_SETTING;

            try
            {
                sealWrap.SetPageStyle(csfPageInfo.ToJson());
                totalCount = sealWrap.GetItemCount(csfAgen);
                // A count of 0 or less leaves dataList as it was, including entries from an
                // earlier request.
                if (totalCount > 0)
                {
                    if (dataList == null)
                    {
                        dataList = new List<object>(totalCount);
                    }
                    else
                    {
                        dataList.Clear();
                    }
                    // All entries are requested in a single call starting at 0.
                    getItemList(0, totalCount);
                }
            }
            catch (Exception e)
            {
                // Exceptions from the service or from list building are only logged.
                Logger.E("[getItems] error:" + e.Message);
            }

        }

        /// <summary>
        /// Parses the entry's return_data string and builds a ContentModel only when MEDIA_TYPE is
        /// 5, otherwise returning null. Numeric fields go through ToString and Parse, so a
        /// non-numeric value throws to the caller.
        /// </summary>
        private ContentModel getUsbItemValue(JsonData jd, int index)
        {
            Logger.E("getItemValue jd: " + jd.ToString());

            JsonData item = null;
            ContentModel model = null;
            String itemStr = jd["return_data"].ToString();





            item = JsonMapper.ToObject(itemStr);

            int mediaType = (int)item["MEDIA_TYPE"];
            Logger.E("getUsbItem media type:" + mediaType);
            if (mediaType == 5)
            {
                model = new ContentModel(index,
                                         (string)item["DISPLAY_NAME"],
                                         (string)item["TITLE"],
                                         (string)item["ID_CSF"],
                                         (string)item["FILE_PATH"]);
                // A thumbnail already stored for this ID_CSF marks the entry done and points it at
                // that file.
                if (ThumbFolderUtil.ThumbnailFileExist((string)item["ID_CSF"]))
                {
                    model.ThumbDone = true;
                    model.ThumbnailPath = ThumbFolderUtil.GetTumbnailFile((string)item["ID_CSF"]);
                }
                model.Lastsaved = long.Parse(item["MODIFIED_TIME"].ToString());
                model.Duration = long.Parse(item["DURATION"].ToString());
                model.Format = (string)item["FORMAT"];
                // Available is true whenever PLAYED_COUNT is 0 or more.
                model.Available = int.Parse(item["PLAYED_COUNT"].ToString()) >= 0;
                model.Size = long.Parse(item["SIZE"].ToString());
                model.Drm = (bool)item["IS_DRM"];
                string album = (string)item["ALBUM"];
                string artist = (string)item["ARTIST"];
                string genre = (string)item["GENRE"];
                // Embedded NUL characters are removed from album, artist and genre.
                album = album.Replace("\0", "");
                artist = artist.Replace("\0", "");
                genre = genre.Replace("\0", "");
                Logger.E("After replay special char: album:" + album + " artist:" + artist + " genre：" + genre);
                model.Album = album;
                model.Artist = artist;
                model.Genre = genre;
            }

            return model;
        }

        /// <summary>
        /// Same as the USB parser, except that the path comes from URL, the modified time is
        /// derived from DATE_TAKEN, and THUMBNAIL_PATH is kept as GetThumbPath.
        /// </summary>
        private ContentModel getDLNAItemValue(JsonData jd, int index)
        {
            Logger.E("getDlnaItemValue ");

            JsonData item = null;
            ContentModel model = null;
            String itemStr = jd["return_data"].ToString();
            item = JsonMapper.ToObject(itemStr);
            Logger.E("getDlnaItemValue item :" + item);

            int mediaType = (int)item["MEDIA_TYPE"];
            Logger.E("getUsbItem media type:" + mediaType);


            if (mediaType == 5)
            {
                model = new ContentModel(index,
                                         (string)item["DISPLAY_NAME"],
                                         (string)item["TITLE"],
                                         (string)item["ID_CSF"],
                                         (string)item["URL"]);
                if (ThumbFolderUtil.ThumbnailFileExist((string)item["ID_CSF"]))
                {
                    model.ThumbDone = true;
                    model.ThumbnailPath = ThumbFolderUtil.GetTumbnailFile((string)item["ID_CSF"]);
                }
                long modify = 0;
                string dateTaken = item["DATE_TAKEN"].ToString();
                Logger.E("[MusicPlayer ContentViewCollection] getDlnaItemValue dateTaken = " + dateTaken);
                // DATE_TAKEN is parsed with the current culture and turned into whole seconds
                // since the Unix epoch without time-zone conversion; for example, a value one day
                // after the epoch gives 86400. An empty value or a parse failure leaves 0.
                if (!string.IsNullOrEmpty(dateTaken))
                {
                    try
                    {
                        DateTime modifyData = Convert.ToDateTime(dateTaken);
                        Logger.E("[MusicPlayer ContentViewCollection] getDlnaItemValue modifyData = " + modifyData);
                        DateTime dt1970 = new DateTime(1970, 1, 1);
                        TimeSpan ts = new TimeSpan(modifyData.Ticks - dt1970.Ticks);
                        Logger.E("[MusicPlayer ContentViewCollection] getDlnaItemValue ts = " + ts);
                        modify = (long)ts.TotalSeconds;
                    }
                    catch (Exception e)
                    {
                        Logger.E("[ContentViewCollection] getDlnaItemValue modifyData error " + e.Message);
                        modify = 0;
                    }
                }
                Logger.E("[MusicPlayer ContentViewCollection] getDlnaItemValue modify = " + modify);

                model.Lastsaved = modify;
                model.Duration = long.Parse(item["DURATION"].ToString());
                model.Format = (string)item["FORMAT"];
                model.Available = int.Parse(item["PLAYED_COUNT"].ToString()) >= 0;
                model.Size = long.Parse(item["SIZE"].ToString());
                model.Drm = (bool)item["IS_DRM"];
                string album = (string)item["ALBUM"];
                string artist = (string)item["ARTIST"];
                string genre = (string)item["GENRE"];
                album = album.Replace("\0", "");
                artist = artist.Replace("\0", "");
                genre = genre.Replace("\0", "");
                Logger.E("After replay special char: album:" + album + " artist:" + artist + " genre：" + genre);
                model.Album = album;
                model.Artist = artist;
                model.Genre = genre;
                model.GetThumbPath = (string)item["THUMBNAIL_PATH"];
            }

            return model;
        }

        private bool checkThumbnailCache(string thumb)
        {
            bool isExist = false;
            Logger.E("checkThumbnailCache thumb:" + thumb);
            if (System.IO.File.Exists(thumb))
            {
                Logger.E("checkThumbnailCache thumb:" + thumb + "  Exists");
                isExist = true;
            }

            return isExist;
        }

        /// <summary>
        /// DLNA and USB lists come from different service calls but share the return_data parsing.
        /// Errors at either level are logged and leave dataList partly filled or unchanged.
        /// </summary>
        void getItemList(int startIndex, int count)
        {
            Logger.E("getItemList startIndex:" + startIndex);
            try
            {
                JsonData jsonItemS = null;
                if (sourceType.Equals("SOURCE_DLNA"))
                {
                    jsonItemS = sealWrap.GetItemList(csfAgen, startIndex, count);
                }
                else
                {
                    jsonItemS = sealWrap.GetUsbItemList(csfAgen, startIndex, count);
                }

                Logger.E("[ContentViewCollection]getItemList JsonItems:" + jsonItemS);
                if (null != jsonItemS)
                {

                    string itemStr = jsonItemS["return_data"].ToString();
                    JsonData itemList = JsonMapper.ToObject(itemStr);
                    Logger.E("getItemList returnData:" + itemStr);

                    try
                    {
                        if (sourceType == "SOURCE_DLNA")
                        {
                            getDLNAItem(itemList, startIndex);
                        }
                        else
                        {
                            getUsbItem(itemList, startIndex);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.E("getItemList e:" + e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.E("[ContentViewCollection]getItemList e:" + e.Message);
            }
        }

        /// <summary>
        /// Creates one placeholder per listed entry without reading its details; the parsed item is
        /// only logged. The loop runs to param_count, and the list index i and the service index
        /// start together. For example, with startIndex 0 and param_count 3 the placeholders are
        /// (0,0), (1,1) and (2,2).
        /// </summary>
        void getUsbItem(JsonData itemList, int index)
        {
            Logger.E("getUsbItem " );

            int realCont = (int)itemList["param_count"];
            Logger.E("getUsbItem realCont:" + realCont);

            string itemStr = "";
            JsonData item = null;
            ContentBaseModel contentModel = null;

            int indexOfCsf = 0;
            for (int i = index; i < realCont; i++)
            {
                itemStr = itemList["param_item_list"][i].ToString();
                item = JsonMapper.ToObject(itemStr);
                Logger.E("getUsbItem item :" + i + " : " + item);
                contentModel = new ContentBaseModel(i, indexOfCsf);
                dataList.Add(contentModel);
                indexOfCsf++;
            }
        }

        /// <summary>
        /// Builds placeholders the same way as getUsbItem, for the DLNA list.
        /// </summary>
        void getDLNAItem(JsonData itemList, int index)
        {
            int realCont = (int)itemList["param_count"];
            Logger.E("getDLNAItem realCont:" + realCont);

            JsonData item = null;
            ContentBaseModel contentModel = null;

            int indexOfCsf = 0;
            for (int i = index; i < realCont; i++)
            {
                String itemStr = itemList["param_item_list"][i].ToString();
                item = JsonMapper.ToObject(itemStr);
                Logger.E("getDLNAItem item :" + i + " : " + item);
                contentModel = new ContentBaseModel(i, indexOfCsf);
                dataList.Add(contentModel);
                indexOfCsf++;
            }
        }

        public List<object> GetContentDataList()
        {
            return dataList;
        }

        /// <summary>
        /// Asks the service for the position of a content id in the current agent's list;
        /// thumbnailFileRemove treats -1 as not found.
        /// </summary>
        public int GetPageIndex(String contentid)
        {
            return sealWrap.GetPageIndex(csfAgen, contentid);
        }

        public void SetItemValue(int index, int value)
        {
            sealWrap.SetItemValue(csfAgen, index, value);
        }
        /// <summary>
        /// Builds a ready entry directly from launch parameters (title, url, artist), with DataFlag
        /// set so GetItem never queries the service for it. It is appended after any existing
        /// entries.
        /// </summary>
        public void setUsbLaunchItem(JsonData param)
        {
            var model = new ContentModel(0,
                                         "",
                                         (string)param["title"],
                                         "",
                                         (string)param["url"]);
            model.Artist = (string)param["artist"];
            ContentBaseModel contentModel = new ContentBaseModel(0,0);
            contentModel.ItemData = model;
            contentModel.DataFlag = true;
            if (dataList == null)
            {
                dataList = new List<object>(1);
            }
            dataList.Add(contentModel); 
        }

        /// <summary>
        /// Maps the removed file's key to a service index, then clears ThumbDone on the first
        /// placeholder with that index, provided its details are loaded.
        /// </summary>
        private void thumbnailFileRemove(String key)
        {
            Logger.E("musicplayer thumbnailFileRemove  id :" + key);
            int indexOfCsf = 0;
            indexOfCsf = GetPageIndex(key);
            Logger.E("thumbnailFileRemove csf index :" + indexOfCsf);
            if (indexOfCsf == -1)
            {
                Logger.E("thumbnailFileRemove can not find file " + key);
            }
            else
            {
                for (int i = 0; i < dataList.Count; i++)
                {
                    ContentBaseModel contentModel = (ContentBaseModel)dataList[i];
                    if (indexOfCsf == contentModel.IndexOfCsf)
                    {
                        if (contentModel.DataFlag)
                        {
                            contentModel.ItemData.ThumbDone = false;
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wraps ContentViewCollection; any PropertyChanged raised on this object starts a fresh list
    /// request through ChangeContent.
    /// </summary>
    class ContentViewModel : ModelBase
    {
        private ContentViewCollection contentViewCollection;
        private RequestOption requestOption;


        public ContentViewModel()
        {
            Logger.E("New ContentViewModel");
            contentViewCollection = new ContentViewCollection();
            contentViewCollection.BindDataReadyCommand(dataReady);
            requestOption = new RequestOption();
            Logger.E("Binding update command");
            PropertyChanged += ChangeContent;
        }

        /// <summary>
        /// Exceptions thrown by MusicPlayerDataReady handlers are caught and logged here.
        /// </summary>
        void dataReady(int count)
        {
            Logger.E("[ContentViewModel]dataReady count: " + count);
            try
            {
                EventMediator.Trigger("MusicPlayerDataReady", count);
            }
            catch(Exception e)
            {
                Logger.E("dataReady MUSICPLAYER_DATA_READY e:"+ e.Message);
            }
        }

        public RequestOption RequestListOption
        {
            get
            {
                return requestOption;
            }
            set
            {
                requestOption = value;
                Logger.E("will set content to ContentModel, and to trigger propertychanged event");
                SetProperty(ref requestOption, value, "RequestListOption");
            }
        }

        public ContentBaseModel GetItem(int index)
        {
            Logger.I("ContentViewModel  GetItem");
            return contentViewCollection.GetItem(index);
        }
        public int GetPageIndex(String contentid)
        {
            return contentViewCollection.GetPageIndex(contentid);
        }

        public void SetItemValue(int index, int value)
        {
            contentViewCollection.SetItemValue(index, value);
        }

        public void setUsbLaunchItem(JsonData param)
        {
            contentViewCollection.setUsbLaunchItem(param);
        }

        public List<object> GetDataList()
        {
            return contentViewCollection.GetContentDataList();
        }

        public void ChangeContent(object sender, PropertyChangedEventArgs arg)
        {
            Logger.E("ChangeContent");
            Logger.E("ChangeContent ScanPath:" + requestOption.param_scan_path);
            Logger.E("ChangeContent thread id:" + Thread.CurrentThread.ManagedThreadId);
            requestList();
        }

        /// <summary>
        /// Returns the collection's request result, or false if the request threw or no collection
        /// exists.
        /// </summary>
        bool requestList()
        {
            Logger.E("Content View Model requestList");
            Logger.E("ChangeContent requestList thread id:" + Thread.CurrentThread.ManagedThreadId);

            bool result = false;
            try
            {
                if (contentViewCollection != null)
                {
                    result = contentViewCollection.requestList(this.requestOption);
                }
                else
                {
                    Logger.E("Content View Model requestList contentViewCollection == null");
                }

            }
            catch (Exception exc)
            {
                Logger.E("requestList error: " + exc.Message);
            }

            return result;
        }

        public bool requestThumbnail(int index, string savePath,int source)
        {
            // The collection's result is discarded; false is returned.
            contentViewCollection.requestThumbnail(index, savePath, source);
            return false;
        }
    }

}
