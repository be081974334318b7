/*
 * Loads a music list from the content service through the shared SealWrap instance, then fills
 * each entry's details only when it is first asked for. requestList drops the previous session,
 * clears the list, stores the sort, source and selection options, and registers contentListParse
 * as the service callback. The callback reads the agent id and the result event. On success it
 * sets a page style, reads the item count and appends one empty ContentBaseModel per returned
 * entry. GetItem later fills an entry through the DLNA or USB parser chosen by sourceType.
 * Thumbnail requests send the list index as user data, so onThumbnail can find the entry again.
 */
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using LitJson;
using MyContentWidget;

namespace org.tizen.musicplayer
{
	class ContentViewCollection : DataCollectionBase
	{
		/// <summary>
		/// Null until the first successful list fetch or launch item. requestList clears it rather
		/// than replacing it, so callers holding the reference from GetContentDataList see the new
		/// contents.
		/// </summary>
		private List<Object>dataList = null;
		/// <summary>
		/// Set only by getItems and passed to the data-ready delegate. A request that fails or
		/// returns no items leaves the previous count here.
		/// </summary>
		private int totalCount = 0;
		private SealWrap sealWrap;
		/// <summary>
		/// Agent id from the service callback, used by every later service call. requestList resets
		/// it to 0 before a new request.
		/// </summary>
		private int csfAgen;
		private String sortType;
		private string sourceType;
		/// <summary>
		/// Chooses the page style in getItems: 0x40 when set, 4 otherwise.
		/// </summary>
		private bool selected;
		private DataReadyDelegate dataReadyEvent;

		public ContentViewCollection() {
			sealWrap = SealWrap.GetInstance();
			Logger.E(" ContentViewCollection new");
		}

		/// <summary>
		/// Returns null when the list is absent or the index is at or past its end. Otherwise it
		/// returns the entry object even if filling failed, so the caller can get an entry whose
		/// DataFlag is still false and whose ItemData is null.
		/// </summary>
		public ContentBaseModel GetItem(int index) {
			Logger.E("ContentViewCollection GetItem");
			if(dataList == null) {
				Logger.E("GetItem dataList = null");
				return null;
			}
			if (index >= dataList.Count) {
				Logger.E("GetItem index >= dataList.Count");
				return null;
			}
			ContentBaseModel item = (ContentBaseModel)dataList[index];
			if (!item.DataFlag) {
				getItemFromCsf(index);
			}
			return item;
		}

        /// <summary>
        /// Fills one entry in place from the service, using the entry's IndexOfCsf rather than its
        /// list index. A null reply leaves DataFlag false, so the next GetItem tries again.
        /// </summary>
        private void getItemFromCsf(int index) {
            Logger.E("getItemFromCsf index: " + index);
            ContentBaseModel item = (ContentBaseModel)dataList[index];
            if(item.DataFlag) {
                Logger.E(" getItemFromCsf data flag is true, return ");
                return;
            }
            int csfIndex = item.IndexOfCsf;
            JsonData itemObj = sealWrap.GetItem (csfIndex);
            if ( itemObj == null ) {
                Logger.E(" getItemFromCsf sealWrap.GetItem return null, return ");
                return;
            }

            ContentModel itemValue = null;
            // Exact string match: any source name other than "SOURCE_DLNA" is parsed as USB
            // content.
            if(sourceType == "SOURCE_DLNA") {
                itemValue = getDLNAItemValue(itemObj, index);
            } else {
                itemValue = getUsbItemValue(itemObj, index);
            }

            // Both parsers return null for media types other than 5, yet DataFlag is still set, so
            // such an entry is never fetched again and keeps a null ItemData.
            item.ItemData = itemValue;
            item.DataFlag = true;
        }

		/// <summary>
		/// Returns false on every path, including after the request is sent. The result arrives
		/// later in onThumbnail, and the list index travels as user data so it can be matched back.
		/// Source 102 thumbnails the item's FilePath with thumb type 1; any other source uses the
		/// GetThumbPath stored by the DLNA parser with type 0.
		/// </summary>
		public bool requestThumbnail(int index, int width, int heigh, string savePath, int source) {
			Logger.E("requestThumbnail savePath:" + savePath);
			if (index >= dataList.Count) {
				Logger.E("requestThumbnail index >= dataList.Count");
				return false;
			}
			// GetItem may fetch the entry's details here, since the thumbnail needs its path.
			ContentBaseModel itemData = GetItem(index);
			if (itemData == null || itemData.ItemData == null) {
				Logger.E("requestThumbnail item data is null");
				return false;
			}
			ContentModel content = itemData.ItemData;

			RequestThumbParam param = new RequestThumbParam();
			param.param_save_path = new string[1]{savePath};
			param.param_media_type = 2;
			param.param_source_type = source;
			param.param_thumb_width = width;
			param.param_thumb_height = heigh;
			param.param_orientation = 0;
			param.param_used_cache = 0;
			param.param_video_frame_count = 1;
			param.param_thumb_user_data = index;
			if (source == 102) {
				param.param_thumb_type = 1;
				param.param_origin_path = content.FilePath;
			} else {
				param.param_thumb_type = 0;
				param.param_origin_path = content.GetThumbPath;
			}
			sealWrap.RequestThumbnail(onThumbnail, param);
			return false;
		}

		/// <summary>
		/// Only code 100 updates anything. It reads the list index from user_data and the first
		/// save_path entry, marks the item's thumbnail done and raises "MusicPlayerThumbnailDone"
		/// with the index. Code 101 and any other code are only logged.
		/// </summary>
		private void onThumbnail(JsonData InValue) {
			Logger.E("onThumbnail InValue:" + InValue);
			int eventCode = 101;
			// The initial 101 is always overwritten here; a missing or non-integer field makes the
			// cast throw.
			eventCode = (int)InValue["thumb_error_code"];
			Logger.E("eventCode = " + eventCode);
			switch (eventCode) {
				case 101:
					Logger.E("onThumbnail : CSF_EVENT_THUMBNAIL_FAIL, no thumbnail");
					break;
				case 100: {
						Logger.E("onThumbnail CSF_EVENT_THUMBNAIL_FINISHED");
						int userData = (int)InValue["user_data"];
						string thumbPath = (string)InValue["save_path"][0];
						ContentBaseModel item = GetItem(userData);
						Logger.E("[ContentViewCollection] onThumbnail item = " + item);
						if (item != null && item.ItemData != null) {
							item.ItemData.ThumbDone = true;
							item.ItemData.ThumbnailPath = thumbPath;
							Logger.E("[ContentViewCollection] onThumbnail thumPath = " + thumbPath);
							EventMediator.Trigger("MusicPlayerThumbnailDone", userData);
						}
						break;
					}
			}
		}

		/// <summary>
		/// Disconnects first, so no callback from the previous session keeps using the old agent.
		/// The returned value only reports whether the request was sent; the items arrive later
		/// through contentListParse.
		/// </summary>
		public bool requestList(RequestOption requestOption) {
			Logger.E(" ContentViewCollection requestList");
            sealWrap.DisconnectCsf ();
			csfAgen = 0;
			if (dataList != null) {
				dataList.Clear();
			}
			sortType = requestOption.param_sort_category;
			sourceType = requestOption.param_source_name;
			selected = requestOption.param_selected;
			return sealWrap.RequestList(requestOption, new SealCsf.CallbackDelegate(contentListParse));
		}

		/// <summary>
		/// Parses synchronously on the callback's thread, then starts a task whose body only logs.
		/// Its completion callback raises setDataReady, so data-ready fires whether or not the
		/// parse found items.
		/// </summary>
		private void contentListParse(JsonData InValue) {
			Logger.E("-------------contentListParse InValue:" + InValue);
			parseCotnent(InValue);

			ThreadMgr.StartNewTask(() => {
				Logger.E("parseCotnent finish");
			}, (System.Threading.Tasks.Task t) => {
				Logger.E("requestList finish thread id:" + Thread.CurrentThread.ManagedThreadId);
				setDataReady();
			}, true);
		}

		/// <summary>
		/// Holds a single delegate; binding again replaces the earlier one.
		/// </summary>
		public void BindDataReadyCommand(DataReadyDelegate eventCb) {
			dataReadyEvent = eventCb;
		}

		private void setDataReady() {
			Logger.E("[ContentViewCollection]setDataReady");
			if(dataReadyEvent != null) {
				dataReadyEvent(totalCount);
		    }
		}

		/// <summary>
		/// Both fields are read through ToString and int.Parse, so a missing or non-numeric value
		/// throws to the caller. Event 0 fetches the items, event 1 is only logged, and other
		/// values are ignored.
		/// </summary>
		private void parseCotnent(JsonData o) {
			Logger.E("[ContentViewCollection]parseCotnent o:" + o);
			this.csfAgen = int.Parse(o[ "param_agent" ].ToString());
			Logger.E("------------------parseCotnent csfAgen = " + csfAgen);
			int resultEvent = int.Parse(o[ "param_event" ].ToString());
			Logger.E("parseCotnent resultEvent:" + resultEvent);
			switch (resultEvent) {
				case 0:
                    getItems(this.csfAgen);
					break;
				case 1:
					Logger.E("parseCotnent request fail ");
					break;
			}
		}

		private void getItems(int agent) {
			// The page style uses this.csfAgen; the agent argument is not read.
			PageStyleOption pageStyleOption = new PageStyleOption();
			pageStyleOption.param_agent = this.csfAgen;
			if (selected) {
				pageStyleOption.param_page_style = 0x40;
			} else {
				pageStyleOption.param_page_style = 4;
			}
			pageStyleOption.param_page_order = 1;
			pageStyleOption.param_group_index = -1;
			pageStyleOption.param_row = 2;
			pageStyleOption.param_column = 8;
			pageStyleOption.param_need_padding = 0;

			// Any service exception is logged and swallowed. totalCount keeps whatever
			// GetItemCount already returned, and the list may be partly filled.
			try {
				sealWrap.SetPageStyle(pageStyleOption);
				totalCount = sealWrap.GetItemCount(this.csfAgen);
				if (totalCount > 0) {
					// The list is created only once, sized to the first count; later requests
					// reuse the cleared list.
					if(dataList == null) {
                        dataList = new List<Object>(totalCount);
					}
                    getItemList(0, totalCount);
				}
			} catch(Exception e) {
				Logger.E("[getItems] error:" + e.Message);
			}
		}

		/// <summary>
		/// return_data holds a JSON string, so it is parsed a second time. Only media type 5 yields
		/// a model; other types return null. A cached "&lt;thumbnail base
		/// path&gt;&lt;ID_CSF&gt;.jpg" on disk marks the thumbnail as done, so no request is
		/// needed. Available is true when PLAYED_COUNT is zero or more.
		/// </summary>
		private ContentModel getUsbItemValue(JsonData jd, int index) {
			Logger.E("getItemValue jd: " + jd.ToString());
			JsonData item = null;
			ContentModel itemData = null;

			string returnItem = jd["return_data"].ToString();
			item = JsonMapper.ToObject(returnItem);
			int mediatype = (int)item["MEDIA_TYPE"];
			Logger.E("getUsbItem media type:" + mediatype);
			if (mediatype == 5) {
				itemData = new ContentModel(index, (string)item["DISPLAY_NAME"], (string)item["TITLE"],  (string)item["ID_CSF"], (string)item["FILE_PATH"]);
				if (checkThumbnailCache(ThumbFolderUtil.GetThumbnailBasePath() + (string)item["ID_CSF"] + ".jpg")) {
					itemData.ThumbDone = true;
					itemData.ThumbnailPath = ThumbFolderUtil.GetThumbnailBasePath() + (string)item["ID_CSF"] + ".jpg";
				}
				itemData.Lastsaved = long.Parse(item["MODIFIED_TIME"].ToString());
				itemData.Duration = long.Parse(item["DURATION"].ToString());
				itemData.Format = (string)item["FORMAT"];
				itemData.Available = int.Parse(item["PLAYED_COUNT"].ToString()) >= 0;
				itemData.Size = long.Parse(item["SIZE"].ToString());
				itemData.Drm = (bool)item["IS_DRM"];
				itemData.Album = (string)item["ALBUM"];
				itemData.Artist = (string)item["ARTIST"];
				itemData.Genre = (string)item["GENRE"];
			}
			return itemData;
		}

		/// <summary>
		/// Same shape as the USB parser. It differs in three ways: it uses URL instead of
		/// FILE_PATH, it converts DATE_TAKEN to seconds since 1970-01-01, and it stores
		/// THUMBNAIL_PATH for requestThumbnail.
		/// </summary>
		private ContentModel getDLNAItemValue(JsonData jd, int index) {
			Logger.E("getDlnaItemValue ");
			JsonData item = null;
			ContentModel itemData = null;

			string returnItem = jd["return_data"].ToString();
			item = JsonMapper.ToObject(returnItem);
			Logger.E("getDlnaItemValue item :" + item);
			int mediatype = (int)item["MEDIA_TYPE"];
			Logger.E("getUsbItem media type:" + mediatype);
			if (mediatype == 5) {
				itemData = new ContentModel(index, (string)item["DISPLAY_NAME"], (string)item["TITLE"], (string)item["ID_CSF"], (string)item["URL"]);

				if (checkThumbnailCache(ThumbFolderUtil.GetThumbnailBasePath() + (string)item["ID_CSF"] + ".jpg")) {
					itemData.ThumbDone = true;
					itemData.ThumbnailPath = ThumbFolderUtil.GetThumbnailBasePath() + (string)item["ID_CSF"] + ".jpg";
				}
				long modify = 0;

				string dateTaken = item["DATE_TAKEN"].ToString();
				Logger.E("[MusicPlayer ContentViewCollection] getDlnaItemValue dateTaken = " + dateTaken);
				// An empty date leaves modify at 0. For example, a DATE_TAKEN of 1970-01-02
				// 00:00:00 gives a span of one day, so modify = 86400.
				if(!string.IsNullOrEmpty(dateTaken)) {
					DateTime modifyData = Convert.ToDateTime(item["DATE_TAKEN"].ToString());
					Logger.E("[MusicPlayer ContentViewCollection] getDlnaItemValue modifyData = " + modifyData);

					DateTime baseTime = new DateTime(1970, 1, 1);
					TimeSpan ts = new TimeSpan(modifyData.Ticks - baseTime.Ticks);
					Logger.E("[MusicPlayer ContentViewCollection] getDlnaItemValue ts = " + ts);
					modify = (long)ts.TotalSeconds;
				}
				Logger.E("[MusicPlayer ContentViewCollection] getDlnaItemValue modify = " + modify);

				itemData.Lastsaved = modify;
				itemData.Duration = long.Parse(item["DURATION"].ToString());
				itemData.Format = (string)item["FORMAT"];
				itemData.Available = int.Parse(item["PLAYED_COUNT"].ToString()) >= 0;
				itemData.Size = long.Parse(item["SIZE"].ToString());
				itemData.Drm = (bool)item["IS_DRM"];
				itemData.Album = (string)item["ALBUM"];
				itemData.Artist = (string)item["ARTIST"];
				itemData.Genre = (string)item["GENRE"];
				itemData.GetThumbPath = (string)item["THUMBNAIL_PATH"];
			}
			return itemData;
		}

		/// <summary>
		/// True only when File.Exists finds the file; File.Exists also returns false for a null or
		/// invalid path rather than throwing.
		/// </summary>
		private bool checkThumbnailCache(string thumb) {
			bool thumbnailDone = false;
			Logger.E("checkThumbnailCache thumb:" + thumb);
			if (File.Exists(thumb)) {
				Logger.E("checkThumbnailCache thumb:" + thumb + "  Exists");
				thumbnailDone = true;
			}

			return thumbnailDone;
		}

		/// <summary>
		/// Fetches the whole range in one call. The inner try catches failures in per-entry
		/// parsing; the outer one catches service and outer JSON failures. Entries appended before
		/// an exception stay in the list.
		/// </summary>
		private void getItemList(int startIndex, int count) {
			Logger.E("getItemList startIndex:" + startIndex);
			try {
				JsonData jd = sealWrap.GetItemList(csfAgen, startIndex, count);
				Logger.E("[ContentViewCollection]getItemList JsonItems:" + jd);
				if(jd != null) {
					string returnData = jd["return_data"].ToString();
					JsonData itemList = JsonMapper.ToObject(returnData);
					Logger.E("getItemList returnData:" + returnData);
					try {
						if(sourceType == "SOURCE_DLNA") {
						    getDLNAItem(itemList, startIndex);
						} else {
						    getUsbItem(itemList, startIndex);
						}
					} catch(Exception e) {
						Logger.E("getItemList e:" + e.Message);
					}
				}
			} catch(Exception e) {
				Logger.E("[ContentViewCollection]getItemList e:" + e.Message);
			}
		}

		/// <summary>
		/// Iterates from index up to param_count, the count in the returned payload. Each entry is
		/// parsed only for logging. Only the two positions are stored, and the details stay
		/// unloaded until GetItem. With index 0 and param_count 3, it appends entries built from
		/// (0,0), (1,1) and (2,2).
		/// </summary>
		private void getUsbItem(JsonData itemList, int index) {
			Logger.E("getUsbItem ");
			int totalCont = (int)itemList["param_count"];
			Logger.E("getUsbItem realCont:" + totalCont);
			string s = "";
			JsonData item = null;
			ContentBaseModel itemValue = null;
			int i = 0;
			for (int index2 = index; index2 < totalCont; index2++) {
				s = itemList["param_item_list"][index2].ToString();
				item = JsonMapper.ToObject(s);
				Logger.E("getUsbItem item :" + index2 + " : " + item);
				itemValue = new ContentBaseModel(index2, i);
				dataList.Add(itemValue);
				i++;
			}
		}

		/// <summary>
		/// Builds the same placeholders as getUsbItem; only the log text differs.
		/// </summary>
		private void getDLNAItem(JsonData itemList, int index) {

			int totalCont = (int)itemList["param_count"];
			Logger.E("getDLNAItem realCont:" + totalCont);
			JsonData item = null;
			ContentBaseModel itemValue = null;
			String s = null;
			int i=0;
			for (int index2 = index; index2 < totalCont; index2 ++) {
				s = itemList["param_item_list"][index2].ToString();
				item = JsonMapper.ToObject(s);
				Logger.E("getDLNAItem item :" + index2 + " : " + item);
				itemValue = new ContentBaseModel(index2, i);
				dataList.Add(itemValue);
				i++;
			}
		}

		/// <summary>
		/// Returns the live list, not a copy, and it may be null before any load.
		/// </summary>
		public List<Object> GetContentDataList() {
			return dataList;
		}

		/// <summary>
		/// Uses the current agent, which is 0 before a list has loaded.
		/// </summary>
		public int GetPageIndex(string contentid) {
			return sealWrap.GetPageIndex(this.csfAgen, contentid);
		}

		public void SetItemValue(int index, int value) {
			sealWrap.SetItemValue(this.csfAgen, index, value);
		}

		/// <summary>
		/// Appends a fully filled entry built from launch parameters, with DataFlag already true,
		/// so GetItem never queries the service for it. Any existing entries are kept.
		/// </summary>
		public void setUsbLaunchItem(JsonData param) {
			ContentModel itemData = new ContentModel(0, "", (string)param["title"], "", (string)param["url"]);
			itemData.Artist = (string)param["artist"];
			ContentBaseModel itemValue = new ContentBaseModel(0, 0);
            itemValue.ItemData = itemData;
			itemValue.DataFlag = true;
			if(dataList == null) {
				dataList = new List<Object>(1);
			}
			dataList.Add(itemValue);
		}
	}
}
