/*
 * Builds the JSON request strings for a media-content service and forwards them to the static
 * SealCsf, SealPvr and SealWas calls, handing back their LitJson results or a value read from
 * them. One shared instance keeps one piece of state, the agent handle. requestList and
 * requestSmartViewList store the handle when a list request goes through, GetItem and
 * DisconnectCsf read it, and DisconnectCsf clears it to 0. Most other item, selection and batch
 * methods take the handle as a parameter, so the stored one does not change their result.
 * Thumbnail requests are first checked against free space on the drive that holds /opt.
 */
using System;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using LitJson;
using System.IO;

namespace org.tizen.mycontents
{
    public class SealWrap
    {
        /// <summary>
        /// Built once when the type is first used; the constructor is private, so GetInstance hands
        /// every caller this same object and the same agent field.
        /// </summary>
        private static readonly SealWrap instance = new SealWrap();
        /// <summary>
        /// Used only by checkAvailableMemroy to read the free space of the volume containing /opt.
        /// </summary>
        private DriveInfo drive;
        /// <summary>
        /// Handle of the current list session; 0 means none. DisconnectCsf tests against 0, and
        /// requestList sends a nonzero param_agent on to the service.
        /// </summary>
        private int agent = 0;

        private SealWrap()
        {
            drive = new DriveInfo("/opt");
            Logger.E("SealWrap  new");
        }

        public static SealWrap GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Does nothing but log when no session is stored. Otherwise it sends the stored handle and
        /// resets the field to 0, so a second call in a row takes the logging branch.
        /// </summary>
        public void DisconnectCsf()
        {
            Logger.E("Seal wrapper DisconnectCsf agent:" + agent);

            if (agent != 0)
            {
                Logger.E("SealWrap DisconnectCsf agent:" + agent);
                CSFAgentParam param = new CSFAgentParam();
                param.param_agent = agent;
                string p = JsonHelper.Convert2Json(param);
                SealCsf.CsfDisConnect(p);
                agent = 0;
            }
            else
            {
                Logger.E("SealWrap DisconnectCsf agent = 0!");
            }
        }

        /// <summary>
        /// Serializes the whole option object as it stands and stores the returned handle only when
        /// return_ecode is 0. On any other code it returns false and the previous handle stays.
        /// </summary>
        public bool requestSmartViewList(RequestOption requestOption, SealCsf.CallbackDelegate cb)
        {
            Logger.E("seal-wrap requestSmartViewList " + requestOption.param_scan_path);
            string paramStr = JsonHelper.Convert2Json(requestOption);
            int errorCode = 0;

            Logger.E("requestSmartViewList requestPara :" + paramStr);
            LitJson.JsonData resultData = SealCsf.CsfRequestList(cb, paramStr);
            Logger.E("SealWrap  CsfRequestList returndata:" + resultData);
            // int.Parse throws a FormatException if the value is not an integer in text form, and
            // a JSON null gives an empty string, which also throws.
            errorCode = int.Parse(resultData["return_ecode"].ToString());
            if (errorCode == 0)
            {
                agent = int.Parse(resultData["return_data"].ToString());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills six arrays, one per media kind, with the MimeType filter lists. It then stores the
        /// whole object as one serialized JSON string under param_media_extension, so the service
        /// receives a string containing JSON, not a nested object.
        /// </summary>
        private void addExtension(LitJson.JsonData data, string sourceName)
        {
            LitJson.JsonData extensions = new LitJson.JsonData();

            extensions["param_media_extension_image"] = new JsonData();
            extensions["param_media_extension_image"].SetJsonType(JsonType.Array);
            string[] photoMime = MimeType.GetInstance().GetPhotoFilter();
            for (int i = 0; i < photoMime.Length; i++)
            {
                extensions["param_media_extension_image"].Add(photoMime[i]);
            }
            extensions["param_media_extension_music"] = new JsonData();
            extensions["param_media_extension_music"].SetJsonType(JsonType.Array);
            // Only the music filter varies with the source: GetMusicFilter gets true when the
            // source name is exactly "SOURCE_MSC". A null sourceName throws a
            // NullReferenceException here.
            string[] musicMime = MimeType.GetInstance().GetMusicFilter(sourceName.Equals("SOURCE_MSC"));
            for (int i = 0; i < musicMime.Length; i++)
            {
                extensions["param_media_extension_music"].Add(musicMime[i]);
            }
            extensions["param_media_extension_video"] = new JsonData();
            extensions["param_media_extension_video"].SetJsonType(JsonType.Array);
            string[] videoMime = MimeType.GetInstance().GetVideoFilter();
            for (int i = 0; i < videoMime.Length; i++)
            {
                extensions["param_media_extension_video"].Add(videoMime[i]);
            }
            extensions["param_media_extension_uhd"] = new JsonData();
            extensions["param_media_extension_uhd"].SetJsonType(JsonType.Array);
            string[] uhdMime = MimeType.GetInstance().GetUhdFilter();
            for (int i = 0; i < uhdMime.Length; i++)
            {
                extensions["param_media_extension_uhd"].Add(uhdMime[i]);
            }
            extensions["param_media_extension_scsa"] = new JsonData();
            extensions["param_media_extension_scsa"].SetJsonType(JsonType.Array);
            string[] scsaMime = MimeType.GetInstance().GetSCSAFilter();
            for (int i = 0; i < scsaMime.Length; i++)
            {
                extensions["param_media_extension_scsa"].Add(scsaMime[i]);
            }
            extensions["param_media_extension_pvr"] = new JsonData();
            extensions["param_media_extension_pvr"].SetJsonType(JsonType.Array);
            string[] pvrMime = MimeType.GetInstance().GetPvrFilter();
            for (int i = 0; i < pvrMime.Length; i++)
            {
                extensions["param_media_extension_pvr"].Add(pvrMime[i]);
            }

            // Replaces the placeholder that requestList puts under this key, because the indexer
            // overwrites an existing key.
            data["param_media_extension"] = extensions.ToString();
        }

        /// <summary>
        /// Copies the option fields one by one into a JSON object, adds the fixed enter type and
        /// the media filters, and starts the list. It reads return_data as the new handle without
        /// looking at return_ecode and returns true once parsing succeeds.
        /// </summary>
        public bool requestList(RequestOption requestOption, SealCsf.CallbackDelegate cb)
        {
            Logger.E("SealWrap   request ScanPath:" + requestOption.param_scan_path);
            // An empty or null path is only logged; the request is still sent with that value.
            if (String.IsNullOrEmpty(requestOption.param_scan_path))
            {
                Logger.I("requestOption.param_scan_path is null");
            }
            LitJson.JsonData paramData = new LitJson.JsonData();
            paramData["param_source_name"] = requestOption.param_source_name;
            paramData["param_model_name"] = requestOption.param_model_name;
            // A handle of 0 is left out of the request entirely rather than sent as 0.
            if (requestOption.param_agent != 0)
            {
                paramData["param_agent"] = requestOption.param_agent;
            }
            paramData["param_scan_path"] = requestOption.param_scan_path;
            paramData["param_content_type"] = requestOption.param_content_type;
            // The date filter is sent only for image content with a non-empty date. A null
            // param_content_type throws here.
            if (requestOption.param_content_type.Equals("CONTENT-IMAGE") && !String.IsNullOrEmpty(requestOption.param_date_taken))
            {
                Logger.E("SealWrap   request param_date_taken: " + requestOption.param_date_taken);
                paramData["param_date_taken"] = requestOption.param_date_taken;
            }
            paramData["param_sort_category"] = requestOption.param_sort_category;
            paramData["param_prepare_data"] = requestOption.param_prepare_data;
            paramData["param_is_uhd"] = requestOption.param_is_uhd;
            paramData["param_is_partial"] = requestOption.param_is_partial;
            paramData["param_folder_id"] = requestOption.param_folder_id;
            paramData["param_bus_value"] = requestOption.param_bus_value;
            paramData["param_device_value"] = requestOption.param_device_value;
            paramData["param_enter_type"] = "csfRequestList";
            // Placeholder that addExtension replaces with the serialized filter string before the
            // request is sent.
            paramData["param_media_extension"] = new LitJson.JsonData();
            addExtension(paramData, requestOption.param_source_name);

            string paramStr = paramData.ToString();
            Logger.E("SealWrap  CsfRequestList requestPara:" + paramStr);
            LitJson.JsonData resultData = SealCsf.CsfRequestList(cb, paramStr);
            Logger.E("SealWrap  CsfRequestList returndata:" + resultData);
            // Overwrites any earlier handle with no disconnect of the old one. A return_data that
            // is not an integer in text form throws a FormatException.
            agent = int.Parse(resultData["return_data"].ToString());
            Logger.E("SealWrap  CsfRequestList agent:" + agent);
            Logger.E("SealWrap  CsfRequestList end");
            return true;
        }

        ///<summary>
        /// Checks available memroy
        /// 	 
        /// @return true if available memroy > 50M, false for available memroy < 50M
        ///</summary>
        private bool checkAvailableMemroy()
        {
            ulong freefreeBytesAvailable = 0;
            bool canRequest = true;

            // The amount measured is free disk space on the /opt volume, not RAM.
            freefreeBytesAvailable = (ulong)drive.AvailableFreeSpace;
            Logger.E("freefreeBytesAvailable : " + freefreeBytesAvailable);

            // Integer division truncates to whole MiB. For example, 52,428,799 bytes gives 49 and
            // blocks the request, while 52,428,800 bytes gives exactly 50 and lets it through.
            ulong AvailableMemory = freefreeBytesAvailable / 1024 / 1024;
            Logger.E(" AvailableMemory: " + AvailableMemory);

            if (AvailableMemory < 50)
            {
                Logger.E("AvailableMemory < 70M not requestThumbnail AvailableMemory: " + AvailableMemory);
                canRequest = false;
            }
            return canRequest;
        }

        /// <summary>
        /// When space is short the method returns false before any service call. Otherwise the
        /// request is queued asynchronously, and its outcome reaches the caller only through cb.
        /// </summary>
        public bool requestThumbnail(SealCsf.CallbackDelegate cb, RequestThumbParam param)
        {
            if (!checkAvailableMemroy())
            {
                Logger.E("AvailableMemory < 70M not requestThumbnail AvailableMemory");
                return false;
            }
            string paraStr = JsonHelper.Convert2Json(param);
            Logger.E("seal requestThumbnail:" + paraStr);
            SealCsf.ThumbnailRequestAsync(cb, paraStr);
            return false;
        }

        /// <summary>
        /// Unlike requestThumbnail, it has no free-space check and hands back the service's
        /// immediate reply.
        /// </summary>
        public LitJson.JsonData requestFolderThumb(SealCsf.CallbackDelegate cb, RequestFolderThumbParam param)
        {
            string paraStr = JsonHelper.Convert2Json(param);
            Logger.E("seal requestFolderThumb:" + paraStr);
            LitJson.JsonData resultData = SealCsf.CsfRequestFolderThumb(cb, paraStr);
            return resultData;
        }

        /// <summary>
        /// Cancels every queued thumbnail request in the service, not only those from one caller.
        /// </summary>
        public void CancelAllThumbnailRequest()
        {
            Logger.E("seal wrap cancelAllThumbnailRequest");
            SealCsf.ThumbnailRequestCancelAll();
        }


        public void cancelAllRequestFolderThumb()
        {
            Logger.E(" seal wrap cancelAllRequestFolderThumb");
            SealCsf.CsfCancelAllRequestFolderThumb();
        }

        public LitJson.JsonData GetUSBList()
        {
            return SealCsf.CsfGetUsbList();
        }

        public LitJson.JsonData GetPtpList()
        {
            return SealCsf.CsfGetPtpList();
        }

        public LitJson.JsonData GetDLNAList()
        {
            return SealCsf.CsfGetDlnaList();
        }

        /// <summary>
        /// Builds the JSON by hand as {"param_mount_path":"&lt;mountPath&gt;"} and does not go
        /// through JsonHelper.
        /// </summary>
        public LitJson.JsonData GetUsbStorageId(string mountPath)
        {
            string strParam = "param_mount_path";
            string strValue = mountPath;
            string param = "{\"" + strParam + "\":\"" + strValue + "\"}";
            Logger.E("GetUsbStorageId param:" + param);
            return SealCsf.CsfGetStorageId(param);
        }
        public void RegisterDlnaCallback(SealCsf.CallbackDelegate eventCb)
        {
            SealCsf.CsfSetDlnaCallback(eventCb);
        }

        public void SetUSBEvent(SealCsf.CallbackDelegate eventCb)
        {
            Logger.E("SealCsf SetUSBEvent start ");
            SealCsf.CsfSetUsbCallback(eventCb, false);
            Logger.E("SealCsf SetUSBEvent end ");
        }

        public void SetBDEvent(SealCsf.CallbackDelegate eventCb)
        {
            Logger.E("SealCsf SetBDEvent start ");
            SealCsf.CsfSetBDCallback(eventCb);
            Logger.E("SealCsf SetBDEvent end ");
        }

        public void SetPageStyle(PageStyleOption pageStyle)
        {
            string paraStr = JsonHelper.Convert2Json(pageStyle);
            Logger.E("setPageStyle :" + paraStr);
            SealCsf.CsfSetPageStyle(paraStr);
        }

        /// <summary>
        /// The agent parameter hides the field of the same name, so the caller's handle is sent.
        /// The extra flag asks for counts split by item type rather than one total.
        /// </summary>
        public LitJson.JsonData GetEachCount(int agent)
        {
            string paramData = "";
            LitJson.JsonData param = new JsonData();
            param["param_agent"] = agent;
            param["get_item_count_for_each_type"] = true;
            paramData = param.ToString();

            Logger.E("[sealWrap]GetEachCount para" + paramData);
            LitJson.JsonData resultData = SealCsf.CsfGetItemCount(paramData);
            Logger.E("[sealWrap]GetEachCount res" + resultData);

            return resultData;
        }

        /// <summary>
        /// Reads return_data as an int, leaves 0 when the reply is null, and caps the result at
        /// 8000.
        /// </summary>
        public int GetItemCount(int agent)
        {
            int itemCount = 0;

            CSFAgentParam param = new CSFAgentParam();
            param.param_agent = agent;
            Logger.E("GetItemCount  param:" + param);
            string paramter = JsonHelper.Convert2Json(param);
            LitJson.JsonData resultData = SealCsf.CsfGetItemCount(paramter);
            Logger.E("[SealWrap]GetItemCount  res:" + resultData);
            if (resultData != null)
            {
                itemCount = (int)resultData["return_data"];
            }
            // Example: a reply of 12000 returns 8000, so callers never see more than 8000 items
            // even when the service holds more.
            if (itemCount > 8000)
            {
                itemCount = 8000;
            }
            return itemCount;
        }

        /// <summary>
        /// Sends the same request to the same call as GetContentItemList, so the two return the
        /// same result for the same arguments.
        /// </summary>
        public LitJson.JsonData GetGroupItemList(int agent, int index, int count)
        {
            GetItemListParam param = new GetItemListParam();
            param.param_agent = agent;
            param.param_count = count;
            param.param_index = index;
            string paramter = JsonHelper.Convert2Json(param);


            return SealCsf.CsfGetItemList(paramter);
        }

        public LitJson.JsonData GetContentItemList(int agent, int index, int count)
        {
            GetItemListParam param = new GetItemListParam();
            param.param_agent = agent;
            param.param_count = count;
            param.param_index = index;
            string paramter = JsonHelper.Convert2Json(param);

            return SealCsf.CsfGetItemList(paramter);
        }

        /// <summary>
        /// Same parameters as GetContentItemList but sent to CsfGetItemListV2.
        /// </summary>
        public LitJson.JsonData GetUsbContentItemList(int agent, int index, int count)
        {
            GetItemListParam param = new GetItemListParam();
            param.param_agent = agent;
            param.param_count = count;
            param.param_index = index;
            string paramter = JsonHelper.Convert2Json(param);

            return SealCsf.CsfGetItemListV2(paramter);
        }

        /// <summary>
        /// Returns the service's page index for the given content id, or -1 when the reply or its
        /// return_data is null, so callers can tell "not found" from page 0.
        /// </summary>
        public int GetPageIndex(int agent, string contentid)
        {
            int index = 0;
            GetPageIndexParam param = new GetPageIndexParam();
            param.param_agent = agent;
            param.param_media = contentid;
            string paramter = JsonHelper.Convert2Json(param);
            Logger.E("GetPageIndex513 param:" + paramter);

            LitJson.JsonData resultData = SealCsf.CsfGetPageIndex(paramter);

            Logger.E("GetPageIndex513  res:" + resultData);
            if (resultData != null && resultData["return_data"] != null)
            {
                index = (int)resultData["return_data"];
            }
            else
            {
                index = -1;
            }
            return index;
        }

        public LitJson.JsonData GetPrepareData(int agent)
        {
            CSFAgentParam param = new CSFAgentParam();
            param.param_agent = agent;
            string paracmd = JsonHelper.Convert2Json(param);
            return SealCsf.CsfPreparePlayData(paracmd);
        }

        /// <summary>
        /// Asks for the selection state of the single item at index within the given session.
        /// </summary>
        public LitJson.JsonData GetSelectStatus(int agent, int index)
        {
            string paraStr = "";
            LitJson.JsonData param = new JsonData();
            param["param_agent"] = agent;
            param["param_index"] = index;
            paraStr = param.ToString();

            return SealCsf.CsfGetSelectState(paraStr);
        }

        public LitJson.JsonData GetSelectCount(int agent)
        {
            Logger.E("[SealWrapl.cs] GetSelectCount agent" + agent);
            string paramStr = "";
            LitJson.JsonData param = new JsonData();
            param["param_agent"] = agent;
            paramStr = param.ToString();

            return SealCsf.CsfGetSelectCount(paramStr);
        }

        /// <summary>
        /// Sends the index list as a JSON array with param_count equal to its length. An empty
        /// array sends count 0 and an empty list. The reply is only logged.
        /// </summary>
        public void SetItemSelectStatus(int agent, int[] itemList)
        {
            string param = "";
            LitJson.JsonData cmd = new JsonData();
            cmd["param_agent"] = agent;
            cmd["param_count"] = itemList.Length;
            cmd["param_item_list"] = new JsonData();
            cmd["param_item_list"].SetJsonType(JsonType.Array);
            for (int i = 0; i < itemList.Length; i++)
            {
                cmd["param_item_list"].Add(itemList[i]);
            }

            param = cmd.ToString();
            LitJson.JsonData resultData = SealCsf.CsfToggleSelect(param);
            Logger.E("SetItemSelectStatus res:" + resultData.ToString());
        }

        /// <summary>
        /// Sends the item types as a JSON array and returns the raw service reply to the caller.
        /// </summary>
        public LitJson.JsonData SetSelectAllItems(int agent, int[] typeList)
        {
            Logger.E("[SealWrap]SetSelectAllItems");

            LitJson.JsonData param = new JsonData();
            param["param_agent"] = agent;
            param["param_selected_item_type_arr"] = new JsonData();
            param["param_selected_item_type_arr"].SetJsonType(JsonType.Array);
            for (int i = 0; i < typeList.Length; i++)
            {
                param["param_selected_item_type_arr"].Add(typeList[i]);
            }
            Logger.E("[SealWrap]SetSelectAllItems param = " + param);
            LitJson.JsonData resultData = SealCsf.CsfSelectAll(param.ToString());
            Logger.End("[SealWrap]SetSelectAllItems res = " + resultData);

            return resultData;
        }

        public void DeSelectAllItems(int agent)
        {
            CSFAgentParam param = new CSFAgentParam();
            param.param_agent = agent;
            string paramter = JsonHelper.Convert2Json(param);

            SealCsf.CsfDeselectAll(paramter);
        }

        /// <summary>
        /// Sets navigation 1 first and only then starts the batch, so the batch runs with that
        /// navigation value already set. Progress is reported through cbUpdateProgressBar, and the
        /// method returns without waiting for the batch.
        /// </summary>
        public void DeleteItem(SealCsf.CallbackDelegate cbUpdateProgressBar, int agent)
        {
            Logger.E("[SealWrapl.cs]DeleteItem + agent" + agent);

            LitJson.JsonData paramData1 = new LitJson.JsonData();
            paramData1["param_agent"] = agent;
            paramData1["param_navigation"] = 1;
            string param1 = paramData1.ToString();

            SealCsf.CsfSetNavigation(param1);

            LitJson.JsonData paramData2 = new LitJson.JsonData();
            paramData2["param_agent"] = agent;
            // Share type 1 here and 2 in Send are the only difference in the batch request, apart
            // from the destination path that Send adds.
            paramData2["param_share_type"] = 1;
            paramData2["param_source_device_type"] = 2;
            paramData2["param_user_data_addr"] = 0;
            string param2 = paramData2.ToString();
            Logger.E("[SealWrapl]DeleteItem---paramter: " + param2);
            SealCsf.CsfBatchProcess(cbUpdateProgressBar, param2);
            Logger.E("[SealWrapl]CsfBatchProcess: paramter" + param2);
        }

        /// <summary>
        /// Follows the same two-step order as DeleteItem but adds param_dest_device_path with the
        /// given destination.
        /// </summary>
        public void Send(SealCsf.CallbackDelegate cbUpdateProgressBar, int agent, string dest)
        {
            Logger.E("[SealWrapl.cs]Send + agent" + agent);

            LitJson.JsonData paramData1 = new LitJson.JsonData();
            paramData1["param_agent"] = agent;
            paramData1["param_navigation"] = 1;
            string param1 = paramData1.ToString();

            SealCsf.CsfSetNavigation(param1);

            LitJson.JsonData paramData2 = new LitJson.JsonData();
            paramData2["param_agent"] = agent;
            paramData2["param_share_type"] = 2;
            paramData2["param_source_device_type"] = 2;
            paramData2["param_user_data_addr"] = 0;
            paramData2["param_dest_device_path"] = dest;
            string param2 = paramData2.ToString();
            Logger.E("[SealWrapl]Send---paramter: " + param2);
            SealCsf.CsfBatchProcess(cbUpdateProgressBar, param2);
            Logger.E("[SealWrapl] Send CsfBatchProcess: paramter" + param2);
        }

        public void SetNavigation(int agent, int navi)
        {
            Logger.E("[SealWrapl.cs]SetNavigation agent = " + agent + "navi = " + navi);

            LitJson.JsonData param = new LitJson.JsonData();
            param["param_agent"] = agent;
            param["param_navigation"] = navi;
            string paramData = param.ToString();

            SealCsf.CsfSetNavigation(paramData);
        }

        /// <summary>
        /// The agent argument goes out under param_share_handle rather than param_agent, and the
        /// stop call is the synchronous variant.
        /// </summary>
        public void stopSend(int agent, int stopType)
        {
            Logger.E("[SealWrapl.cs]stopSend agent = " + agent + "stopType = " + stopType);

            LitJson.JsonData param = new LitJson.JsonData();
            param["param_share_handle"] = agent;
            param["param_stop_type"] = stopType;
            string paramData = param.ToString();

            SealCsf.CsfStopBatchProcessV3Sync(paramData);
        }

        /// <summary>
        /// The field name to read is passed through unchanged as param_field.
        /// </summary>
        public LitJson.JsonData getItemValue(int agent, int index, string value)
        {
            GetItemValue param = new GetItemValue();
            param.param_agent = agent;
            param.param_index = index;
            param.param_field = value;
            string paramter = JsonHelper.Convert2Json(param);

            Logger.E("getItemValue param:" + paramter);
            LitJson.JsonData resultData = SealCsf.CsfGetItemValue(paramter);
            Logger.E("getItemValue  res:" + resultData);
            return resultData;
        }

        /// <summary>
        /// Returns true only when the reply is not null, return_ecode is 0 and return_data equals
        /// 1. Any other code or value gives false.
        /// </summary>
        public bool IsRecording(string filepath)
        {
            JsonData param = new JsonData();
            param["param_uri"] = filepath;

            LitJson.JsonData resultdata = SealPvr.IsRecordingFile(param.ToString());
            Logger.E(" [IsRecording]: isRecording filepath :" + resultdata);
            bool isRecording = false;
            if (resultdata != null && (int)resultdata["return_ecode"] == 0)
            {
                int data = (int)resultdata["return_data"];
                if (data == 1)
                {
                    isRecording = true;
                }
            }

            Logger.E(" [IsRecording]: isRecording :" + isRecording);
            return isRecording;
        }

        /// <summary>
        /// Passes return_data through only when it matches SMART_CARD_INFO or AV_BLOCK; a null
        /// reply, an error code or any other value gives 0.
        /// </summary>
        public int IsCIThumb(string filepath)
        {
            JsonData param = new JsonData();
            param["param_uri"] = filepath;

            LitJson.JsonData resultdata = SealPvr.GetCIThumbType(param.ToString());
            Logger.E(" [IsRecording]: IsCIThumb returndata :" + resultdata);
            int isCIThumb = 0;
            if (resultdata != null && (int)resultdata["return_ecode"] == 0)
            {
                int data = (int)resultdata["return_data"];
                if (data == (int)SealPvr.CIThumbType.SMART_CARD_INFO || data == (int)SealPvr.CIThumbType.AV_BLOCK)
                {
                    isCIThumb = data;
                }
            }

            Logger.E(" [IsRecording]: isRecording :" + isCIThumb);
            return isCIThumb;
        }

        /// <summary>
        /// Uses the stored agent field, not a parameter, so it reads from the session set by the
        /// last requestList or requestSmartViewList call. After DisconnectCsf it sends handle 0.
        /// </summary>
        public LitJson.JsonData GetItem(int indexOfCsf)
        {
            Logger.E(" SealWrap GetItem:  " + indexOfCsf);
            JsonData param = new JsonData();
            param["param_agent"] = agent;
            param["param_index"] = indexOfCsf;
            string para = param.ToString();
            Logger.E(" SealWrap GetItem: para: " + para);

            return SealCsf.CsfGetItem(param.ToString());
        }

        public bool IsFileExpired(string filePath)
        {
            bool isExpired = false;
            LitJson.JsonData param = new LitJson.JsonData();
            param["param_uri"] = filePath;
            Logger.E("[ContentViewCollection]getUsbItem filePath[param_uri]: " + param.ToString());

            // Any exception from the service is caught and logged, and the method then returns
            // false, so an error reads the same as "not expired".
            try
            {
                isExpired = SealPvr.IsFileExpired(param.ToString());
            }
            catch (Exception e)
            {
                Logger.E("[SealWrapl]IsFileExpired get pvr infor error: " + e.Message);
            }

            Logger.E(" [IsFileExpired]isFileExpired: " + isExpired);
            return isExpired;
        }

        /// <summary>
        /// Static and independent of the singleton's state, so it can be called without
        /// GetInstance.
        /// </summary>
        public static LitJson.JsonData GetDebugInfo()
        {
            Logger.E("[SealWrapl] GetDebugInfo");
            LitJson.JsonData ret = SealWas.GetDebugInfo();
            Logger.E("ret = " + ret);
            return ret;
        }
    }
}
