/*
 * Wraps the Seal content-service calls behind one shared instance. Most public methods build a
 * JSON request string, either with LitJson's JsonData or with JsonHelper.Convert2Json on a
 * parameter object. They pass that string to a static SealCsf, SealPvr or SealWas call, then log
 * the JsonData reply and return or interpret it. requestList and requestSmartViewList are the
 * entry points: on a zero return_ecode they store return_data as the agent handle in a shared
 * field, which GetItem and DisconnectCsf later read. Most item, count, selection and batch methods
 * take the agent as an argument instead, so callers must pass the handle themselves, and
 * DisconnectCsf resets the stored handle to 0.
 */
using System;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using LitJson;

namespace MyContents.Browser
{
    /// <summary>
    /// Process-wide wrapper reached only through GetInstance, because the constructor is private;
    /// all its request state is the single agent field.
    /// </summary>
    public class SealWrap
    {
        /// <summary>
        /// Created eagerly during type initialization, so every GetInstance call returns this same
        /// object and the agent field is shared by all callers.
        /// </summary>
        private static readonly SealWrap instance = new SealWrap();
        /// <summary>
        /// Handle returned by the last successful list request; 0 means no handle is held, which
        /// DisconnectCsf and GetItem both check before using it.
        /// </summary>
        private int agent = 0;

        /// <summary>
        /// Private so that the static instance field is the only instance; the log line runs once,
        /// when the type is first initialized.
        /// </summary>
        private SealWrap()
        {
            Common.Logger.E("SealWrap  new");
        }

        /// <summary>
        /// Returns the eagerly created singleton; no locking is needed because the static
        /// initializer has already run.
        /// </summary>
        public static SealWrap GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Releases the stored agent handle only when one is held; with agent at 0 it just logs and
        /// makes no SealCsf call.
        /// </summary>
        public void DisconnectCsf()
        {
            Common.Logger.E("Seal wrapper DisconnectCsf agent:" + agent);
            if (agent != 0)
            {
                Common.Logger.E("SealWrap DisconnectCsf agent:" + agent);
                // The handle goes out as a serialized CSFAgentParam, the same shape used by
                // GetItemCount, GetPrepareData and DeSelectAllItems.
                string requestParam = JsonHelper.Convert2Json<CSFAgentParam>(new CSFAgentParam()
                {
                    param_agent = agent
                });

                SealCsf.CsfDisConnect(requestParam);
                // Resetting to 0 after the disconnect makes a second call a no-op and makes
                // GetItem return null until a new list request succeeds.
                agent = 0;
            }
            else
            {
                Common.Logger.E("SealWrap DisconnectCsf agent = 0!");
            }
        }


        /// <summary>
        /// Serializes the whole RequestOption object directly, unlike requestList, which builds the
        /// fields by hand and adds media extensions. Returns true and stores return_data as the
        /// agent when return_ecode is 0, and false otherwise, leaving the previous agent in place.
        /// </summary>
        public bool requestSmartViewList(RequestOption requestOption, SealCsf.CallbackDelegate cb)
        {
            Common.Logger.E("seal-wrap requestSmartViewList " + requestOption.param_scan_path);
            string requestPara = JsonHelper.Convert2Json<RequestOption>(requestOption);
            int retCode = 0;
            Common.Logger.E("requestSmartViewList requestPara :" + requestPara);

            // The reply is read right away below, so a null reply or a missing return_ecode is not
            // caught here and surfaces as an exception to the caller.
            JsonData data = SealCsf.CsfRequestList(new SealCsf.CallbackDelegate(cb), requestPara);
            Common.Logger.E("SealWrap  CsfRequestList returndata:" + data);

            retCode = int.Parse(data["return_ecode"].ToString());
            if (retCode == 0)
            {
                // Overwrites any previously stored handle without disconnecting it first.
                agent = int.Parse(data["return_data"].ToString());
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Collects the photo, music, video, UHD, SCSA and PVR extension filters from
        /// Common.MimeType into one JSON object with an array per kind. It then stores that object
        /// on data as a serialized string, not as a nested object.
        /// </summary>
        private void addExtension(JsonData data, string sourceName)
        {
            JsonData jsonData = new JsonData();
            //get media extension image
            jsonData["param_media_extension_image"] = new JsonData();
            jsonData["param_media_extension_image"].SetJsonType(JsonType.Array);
            string[] mymedia_extension_image = Common.MimeType.GetInstance().GetPhotoFilter();
            for (int i = 0; i < mymedia_extension_image.Length; i++)
            {
                jsonData["param_media_extension_image"].Add(mymedia_extension_image[i]);
            }

            //get media extension music
            jsonData["param_media_extension_music"] = new JsonData();
            jsonData["param_media_extension_music"].SetJsonType(JsonType.Array);

            string[] mymedia_extension_music = Common.MimeType
                    .GetInstance().GetMusicFilter(sourceName.Equals("SOURCE_MSC"));
            for (int i = 0; i < mymedia_extension_music.Length; i++)
            {
                jsonData["param_media_extension_music"]
                        .Add(mymedia_extension_music[i]);
            }

            //get media extension video
            jsonData["param_media_extension_video"] = new JsonData();
            jsonData["param_media_extension_video"].SetJsonType(JsonType.Array);

            string[] mymedia_extension_video = Common.MimeType.GetInstance()
                    .GetVideoFilter();

            for (int i = 0; i < mymedia_extension_video.Length; i++)
            {
                jsonData["param_media_extension_video"]
                        .Add(mymedia_extension_video[i]);
            }
            //get media extension uhd
            jsonData["param_media_extension_uhd"] = new JsonData();
            jsonData["param_media_extension_uhd"].SetJsonType(JsonType.Array);

            string[] mymedia_extension_uhd = Common.MimeType.GetInstance()
                    .GetUhdFilter();

            for (int i = 0; i < mymedia_extension_uhd.Length; i++)
            {
                jsonData["param_media_extension_uhd"].Add(mymedia_extension_uhd[i]);
            }

            // get scsa
            jsonData["param_media_extension_scsa"] = new JsonData();
            jsonData["param_media_extension_scsa"].SetJsonType(JsonType.Array);

            string[] mymedia_extension_scsa = Common.MimeType.GetInstance()
                    .GetSCSAFilter();

            for (int i = 0; i < mymedia_extension_scsa.Length; i++)
            {
                jsonData["param_media_extension_scsa"]
                        .Add(mymedia_extension_scsa[i]);
            }

            // get pvr
            jsonData["param_media_extension_pvr"] = new JsonData();
            jsonData["param_media_extension_pvr"].SetJsonType(JsonType.Array);

            string[] pvrFilter = Common.MimeType.GetInstance().GetPvrFilter();

            for (int i = 0; i < pvrFilter.Length; i++)
            {
                jsonData["param_media_extension_pvr"].Add(pvrFilter[i]);
            }

            // The value is the ToJson text of the whole object, so the outer request carries a
            // JSON string inside a JSON field, e.g.
            // "param_media_extension":"{\"param_media_extension_image\":[...],...}".
            data["param_media_extension"] = jsonData.ToJson();
        }

        /// <summary>
        /// Builds the list request field by field from requestOption, adds the extension filters
        /// and sends it through SealCsf.CsfRequestList. On return_ecode 0 it stores return_data as
        /// the shared agent and returns true; on any other code it returns false and keeps the old
        /// agent.
        /// </summary>
        public bool requestList(RequestOption requestOption, SealCsf.CallbackDelegate cb)
        {
            Common.Logger.E("SealWrap   request ScanPath:" + requestOption.param_scan_path);
            // An empty or null scan path is only logged; the request still goes out with that
            // value.
            if (string.IsNullOrEmpty(requestOption.param_scan_path))
            {
                Common.Logger.I("requestOption.param_scan_path is null");
            }

            JsonData data = new JsonData();
            data["param_source_name"] = requestOption.param_source_name; //SOURCE_USB/SOURCE_DLNA/SOURCE_AIRSHARE/SOURCE_PTP/SOURCE_MSC
            data["param_model_name"] = requestOption.param_model_name;
            // param_agent is sent only for a nonzero handle, so a request with agent 0 omits the
            // key entirely instead of sending 0.
            if (requestOption.param_agent != 0)
            {
                data["param_agent"] = requestOption.param_agent;
            }
            data["param_scan_path"] = requestOption.param_scan_path; //When source is AirShare, scan_path is the folder path. which is from root
            data["param_content_type"] = requestOption.param_content_type; //CSF_CONTENT_TYPE_IMAGE/CSF_CONTENT_TYPE_MUSIC/CSF_CONTENT_TYPE_VIDEO/CSF_CONTENT_TYPE_ALL
            data["param_sort_category"] = requestOption.param_sort_category; // CSF_SORT_FILENAME_DISC etcetc
            data["param_prepare_data"] = requestOption.param_prepare_data; //Used for prepare player 1 = YES  0 = NO
            data["param_is_uhd"] = requestOption.param_is_uhd; //  true? : false  //scan only uhd content when param_is_uhd is true;
            data["param_is_partial"] = requestOption.param_is_partial;//  true : false
            data["param_folder_id"] = requestOption.param_folder_id;
            data["param_bus_value"] = requestOption.param_bus_value;
            data["param_device_value"] = requestOption.param_device_value;

            // Always set to this fixed value, whatever the caller put in requestOption.
            data["param_enter_type"] = "csfRequestList"; // Only used for Page control. runtime automatic set

            //add mediaExtension
            data["param_media_extension"] = new JsonData();
            // Must run after param_source_name is read from requestOption, since the music filter
            // choice depends on that name.
            addExtension(data, requestOption.param_source_name);
            string requestPara = data.ToJson();

            Common.Logger.E("SealWrap  CsfRequestList requestPara:" + requestPara);
            JsonData returndata = SealCsf.CsfRequestList(cb, requestPara);
            Common.Logger.E("SealWrap  CsfRequestList returndata:" + returndata);

            // int.Parse needs return_ecode to be present and numeric; a null reply or a
            // non-numeric code throws rather than returning false.
            int retCode = int.Parse(returndata["return_ecode"].ToString());
            if (retCode != 0)
            {
                Common.Logger.E("SealWrap  CsfRequestList retCode error, return false");
                return false;
            }
            else
            {
                // return_data must also parse as an integer; this becomes the handle used by
                // GetItem and DisconnectCsf.
                agent = int.Parse(returndata["return_data"].ToString());
                Common.Logger.E("SealWrap  CsfRequestList agent:" + agent);
                Common.Logger.E("SealWrap  CsfRequestList end");
                return true;
            }

        }

        /// <summary>
        /// Starts an asynchronous thumbnail request whose results arrive through cb, and returns
        /// false in every case without inspecting a reply.
        /// </summary>
        public bool requestThumbnail(SealCsf.CallbackDelegate cb, RequestThumbParam param)
        {
            string requestPara = JsonHelper.Convert2Json<RequestThumbParam>(param);
            Common.Logger.E("seal requestThumbnail:" + requestPara);
            SealCsf.ThumbnailRequestAsync(new SealCsf.CallbackDelegate(cb), requestPara);
            return false;
        }

        /// <summary>
        /// Returns the reply from SealCsf.CsfRequestFolderThumb when its return_ecode is 0, and
        /// null for any other code, so callers must null-check the result.
        /// </summary>
        public JsonData requestFolderThumb(SealCsf.CallbackDelegate cb, RequestFolderThumbParam param)
        {
            string requestPara = JsonHelper.Convert2Json<RequestFolderThumbParam>(param);
            Common.Logger.E("SealWrap requestFolderThumb:" + requestPara);
            JsonData data = SealCsf.CsfRequestFolderThumb(new SealCsf.CallbackDelegate(cb), requestPara);
            Common.Logger.E("SealWrap requestFolderThumb result: " + data);

            // A null reply from SealCsf would throw here before the error check runs.
            int retCode = int.Parse(data["return_ecode"].ToString());
            if (retCode != 0)
            {
                Common.Logger.E("SealWrap requestFolderThumb return error code, result is null");
                data = null;
            }

            return data;
        }

        /// <summary>
        /// Asks SealCsf to cancel all pending thumbnail requests; nothing is tracked locally.
        /// </summary>
        public void CancelAllThumbnailRequest()
        {
            Common.Logger.E("SealWrap cancelAllThumbnailRequest");
            SealCsf.ThumbnailRequestCancelAll();
        }

        /// <summary>
        /// Counterpart of requestFolderThumb for cancellation, passed straight to SealCsf.
        /// </summary>
        public void cancelAllRequestFolderThumb()
        {
            Common.Logger.E("SealWrap seal wrap cancelAllRequestFolderThumb");
            SealCsf.CsfCancelAllRequestFolderThumb();
        }

        /// <summary>
        /// These device-list getters return the SealCsf reply unchanged, with no error-code check.
        /// </summary>
        public JsonData GetUSBList()
        {
            return SealCsf.CsfGetUsbList();
        }
        public JsonData GetPtpList()
        {

            return SealCsf.CsfGetPtpList();
        }
        public JsonData GetDLNAList()
        {
            return SealCsf.CsfGetDlnaList();
        }



        /// <summary>
        /// Looks up the storage id for a mount path and returns the raw SealCsf reply.
        /// </summary>
        public JsonData GetUsbStorageId(string mountPath)
        {
            string param_key = "param_mount_path";
            // Built by string concatenation, e.g. mountPath "/opt/media/USBDriveA1" gives
            // {"param_mount_path":"/opt/media/USBDriveA1"}; the path is inserted as is, without
            // JSON escaping.
            string param = "{" + "\"" + param_key + "\"" + ":" + "\"" + mountPath + "\"" + "}"; ;

            Common.Logger.E("GetUsbStorageId param:" + param);
            return SealCsf.CsfGetStorageId(param);
        }
        /// <summary>
        /// Registers eventCb with SealCsf for DLNA events; nothing is stored in this class.
        /// </summary>
        public void RegisterDlnaCallback(SealCsf.CallbackDelegate eventCb)
        {
            SealCsf.CsfSetDlnaCallback(eventCb);
        }


        /// <summary>
        /// Registers eventCb for USB events through the async SealCsf call, passing false as its
        /// flag; SetUSBEventFinishCallback is handed on as the completion callback.
        /// </summary>
        public void SetUSBEvent(SealCsf.CallbackDelegate eventCb, WebsocketConnection.ReceiveDelegate SetUSBEventFinishCallback)
        {
            Common.Logger.E("SealWrap SetUSBEvent start ");
            SealCsf.CsfSetUsbCallbackAsync(eventCb, false, SetUSBEventFinishCallback);
            Common.Logger.E("SealWrap SetUSBEvent end ");
        }

        /// <summary>
        /// Registers eventCb with SealCsf for BD events; the log lines bracket the call.
        /// </summary>
        public void SetBDEvent(SealCsf.CallbackDelegate eventCb)
        {
            Common.Logger.E("SealCsf SetBDEvent start ");
            SealCsf.CsfSetBDCallback(eventCb);
            Common.Logger.E("SealCsf SetBDEvent end ");
        }

        /// <summary>
        /// pagePara must already be a JSON string; it is forwarded unchanged.
        /// </summary>
        public void SetPageStyle(String pagePara)
        {
            Common.Logger.E("SealWrap setPageStyle :" + pagePara);
            SealCsf.CsfSetPageStyle(pagePara);

        }

        /// <summary>
        /// Uses the agent argument, which hides the field, and asks for per-type counts by setting
        /// get_item_count_for_each_type to true; the reply is returned unparsed.
        /// </summary>
        public JsonData GetEachCount(int agent)
        {
            string requestPara = "";
            JsonData param = new JsonData();
            param["param_agent"] = agent;
            param["get_item_count_for_each_type"] = true;
            requestPara = param.ToJson();

            Common.Logger.E("[sealWrap]GetEachCount para" + requestPara);

            JsonData returndata = SealCsf.CsfGetItemCount(requestPara);
            Common.Logger.E("[sealWrap]GetEachCount res" + returndata);
            return returndata;
        }

        /// <summary>
        /// Returns the total item count for the given agent, 0 when the reply is null, and never
        /// more than 8000.
        /// </summary>
        public int GetItemCount(int agent)
        {
            int count = 0;
            CSFAgentParam param = new CSFAgentParam
            {
                param_agent = agent
            };
            Common.Logger.E("GetItemCount  param:" + param);

            string requestPara = JsonHelper.Convert2Json<CSFAgentParam>(param);
            JsonData json = SealCsf.CsfGetItemCount(requestPara);
            Common.Logger.E("[SealWrap]GetItemCount  res:" + json);
            if (json != null)
            {
                // The explicit cast needs return_data to hold an int; a reply that lacks the key
                // or holds another type throws.
                count = (int)json["return_data"];
            }
            // Caps the count, e.g. a reply of 12000 gives 8000, while 500 stays 500.
            if (count > 8000)
            {
                count = 8000;
            }
            return count;
        }

        /// <summary>
        /// Requests count items starting at index for the agent; same request and same SealCsf call
        /// as GetContentItemList.
        /// </summary>
        public JsonData GetGroupItemList(int agent, int index, int count)
        {
            JsonData param = new JsonData();
            param["param_agent"] = agent;
            param["param_count"] = count;
            param["param_index"] = index;
            return SealCsf.CsfGetItemList(param.ToJson());
        }

        public JsonData GetContentItemList(int agent, int index, int count)
        {
            JsonData param = new JsonData();
            param["param_agent"] = agent;
            param["param_count"] = count;
            param["param_index"] = index;
            return SealCsf.CsfGetItemList(param.ToJson());
        }

        /// <summary>
        /// Same parameters as GetContentItemList but sent through SealCsf.CsfGetItemListV2.
        /// </summary>
        public JsonData GetUsbContentItemList(int agent, int index, int count)
        {
            JsonData param = new JsonData();
            param["param_agent"] = agent;
            param["param_count"] = count;
            param["param_index"] = index;
            return SealCsf.CsfGetItemListV2(param.ToJson());
        }

        /// <summary>
        /// Returns the page index that SealCsf reports for contentid under the given agent, or -1
        /// when the reply or its return_data is missing.
        /// </summary>
        public int GetPageIndex(int agent, string contentid)
        {
            int pageIndex = 0;
            GetPageIndexParam param = new GetPageIndexParam
            {
                param_agent = agent,
                param_media = contentid
            };

            string requestPara = JsonHelper.Convert2Json<GetPageIndexParam>(param);

            Common.Logger.E("GetPageIndex513 param:" + requestPara);
            JsonData json = SealCsf.CsfGetPageIndex(requestPara);
            Common.Logger.E("GetPageIndex513  res:" + json);
            // Checking both the reply and return_data before the cast turns a missing result into
            // -1 instead of an exception.
            if (json != null && json.GetValue("return_data") != null)
            {

                pageIndex = (int)json["return_data"];
            }
            else
            {
                pageIndex = -1;
            }

            return pageIndex;
        }

        /// <summary>
        /// Fetches the prepared play data for the given agent and returns the reply unchanged;
        /// compare param_prepare_data in requestList.
        /// </summary>
        public JsonData GetPrepareData(int agent)
        {
            CSFAgentParam param = new CSFAgentParam
            {
                param_agent = agent
            };
            string requestPara = JsonHelper.Convert2Json<CSFAgentParam>(param);
            return SealCsf.CsfPreparePlayData(requestPara);
        }

        /// <summary>
        /// Queries the selection state of the item at index for the given agent.
        /// </summary>
        public JsonData GetSelectStatus(int agent, int index)
        {
            string requestPara = "";
            JsonData param = new JsonData();
            param["param_agent"] = agent;
            param["param_index"] = index;
            requestPara = param.ToJson();
            return SealCsf.CsfGetSelectState(requestPara);
        }

        /// <summary>
        /// Returns SealCsf's raw selected-item count reply for the given agent.
        /// </summary>
        public JsonData GetSelectCount(int agent)
        {
            Common.Logger.E("[SealWrapl.cs] GetSelectCount agent" + agent);
            string requestPara = "";
            JsonData param = new JsonData();
            param["param_agent"] = agent;
            requestPara = param.ToJson();
            return SealCsf.CsfGetSelectCount(requestPara);
        }

        /// <summary>
        /// Toggles the selection of each listed index in a single CsfToggleSelect call; e.g.
        /// itemList {3, 7} sends param_count 2 and param_item_list [3,7]. Calling it twice with the
        /// same list toggles the items back.
        /// </summary>
        public void SetItemSelectStatus(int agent, int[] itemList)
        {
            string requestPara = "";
            JsonData param = new JsonData();
            param["param_agent"] = agent;
            param["param_count"] = itemList.Length;
            param["param_item_list"] = new JsonData();
            param["param_item_list"].SetJsonType(JsonType.Array);
            for (int i = 0; i < itemList.Length; i++)
            {
                param["param_item_list"].Add(itemList[i]);
            }
            requestPara = param.ToJson();
            JsonData json = SealCsf.CsfToggleSelect(requestPara);
            // ToString on the reply runs unguarded, so a null reply throws here after the toggle
            // request has been sent.
            Common.Logger.E("SetItemSelectStatus res:" + json.ToString());
        }

        /// <summary>
        /// Selects all items of the given type codes under the agent and returns the SealCsf reply;
        /// an empty typeList sends an empty array.
        /// </summary>
        public JsonData SetSelectAllItems(int agent, int[] typeList)
        {
            Common.Logger.E("[SealWrap]SetSelectAllItems");

            JsonData data = new JsonData();
            data["param_agent"] = agent;

            data["param_selected_item_type_arr"] = new JsonData();
            data["param_selected_item_type_arr"].SetJsonType(JsonType.Array);
            for (int i = 0; i < typeList.Length; i++)
            {
                data["param_selected_item_type_arr"].Add(typeList[i]);
            }

            Common.Logger.E("[SealWrap]SetSelectAllItems param = " + data);
            JsonData json = SealCsf.CsfSelectAll(data.ToJson());


            Common.Logger.End("[SealWrap]SetSelectAllItems res = " + json);

            return json;
        }

        /// <summary>
        /// Clears every selection for the given agent; as in SetItemSelectStatus, a null reply
        /// throws at the log line.
        /// </summary>
        public void DeSelectAllItems(int agent)
        {
            CSFAgentParam param = new CSFAgentParam
            {
                param_agent = agent
            };
            string requestPara = JsonHelper.Convert2Json<CSFAgentParam>(param);
            JsonData json = SealCsf.CsfDeselectAll(requestPara);
            Common.Logger.E("DeSelectAllItems res:" + json.ToString());
        }

        /// <summary>
        /// Starts a batch delete for the agent, with progress reported through cbUpdateProgressBar.
        /// It first sets navigation 1 for the agent, then calls SealCsf.CsfBatchProcess with share
        /// type 1, the same order Send uses.
        /// </summary>
        public void DeleteItem(SealCsf.CallbackDelegate cbUpdateProgressBar, int agent)
        {

            Common.Logger.E("[SealWrapl.cs]DeleteItem + agent" + agent);

            JsonData data = new JsonData();
            data["param_agent"] = agent;
            // Same request SetNavigation(agent, 1) would build, sent inline before the batch call.
            data["param_navigation"] = 1;
            string navigaionPara = data.ToJson();
            SealCsf.CsfSetNavigation(navigaionPara);

            JsonData paraData = new JsonData();
            paraData["param_agent"] = agent;
            paraData["param_share_type"] = 1; //1: delete 2: send
            paraData["param_source_device_type"] = 2; //SAF_SOURCE_DEVICE_TYPE_LIST_AIRSHARE = 2,  /**< Source is Airshare */
            // Always 0 here; no address is passed.
            paraData["param_user_data_addr"] = 0; //reserved


            string requestPara = paraData.ToJson();


            Common.Logger.E("[SealWrapl]DeleteItem---paramter: " + requestPara);

            SealCsf.CsfBatchProcess(cbUpdateProgressBar, requestPara);

            Common.Logger.E("[SealWrapl]CsfBatchProcess: paramter" + requestPara);
        }

        /// <summary>
        /// Same two-step sequence as DeleteItem but with share type 2 and the destination path dest
        /// added; progress comes back through cbUpdateProgressBar.
        /// </summary>
        public void Send(SealCsf.CallbackDelegate cbUpdateProgressBar, int agent, string dest)
        {

            Common.Logger.E("[SealWrapl.cs]Send + agent" + agent);
            JsonData data = new JsonData();
            data["param_agent"] = agent;
            data["param_navigation"] = 1;
            string navigaionPara = data.ToJson();
            SealCsf.CsfSetNavigation(navigaionPara);
            JsonData paraData = new JsonData();
            paraData["param_agent"] = agent;
            paraData["param_share_type"] = 2; //1: delete 2: send
            paraData["param_source_device_type"] = 2; //SAF_SOURCE_DEVICE_TYPE_LIST_AIRSHARE = 2,  /**< Source is Airshare */
            paraData["param_user_data_addr"] = 0; //reserved
            // dest is placed into the request without any check, so null or an empty string is
            // sent as given.
            paraData["param_dest_device_path"] = dest;
            string requestPara = paraData.ToJson();

            Common.Logger.E("[SealWrapl]Send---paramter: " + requestPara);

            SealCsf.CsfBatchProcess(cbUpdateProgressBar, requestPara);
            Common.Logger.E("[SealWrapl] Send CsfBatchProcess: paramter" + requestPara);
        }

        /// <summary>
        /// Sets any navigation value for the agent; DeleteItem and Send build the same request with
        /// navi fixed at 1.
        /// </summary>
        public void SetNavigation(int agent, int navi)
        {
            Common.Logger.E("[SealWrapl.cs]SetNavigation agent = " + agent + "navi = " + navi);
            JsonData data = new JsonData();
            data["param_agent"] = agent;
            data["param_navigation"] = navi;
            string navigaionPara = data.ToJson();
            SealCsf.CsfSetNavigation(navigaionPara);

        }

        /// <summary>
        /// Stops a running batch process through the synchronous SealCsf call.
        /// </summary>
        public void stopSend(int agent, int stopType)
        {
            Common.Logger.E("[SealWrapl.cs]stopSend agent = " + agent + "stopType = " + stopType);
            JsonData data = new JsonData();
            // The agent value is sent under the key param_share_handle, not param_agent as in the
            // other requests.
            data["param_share_handle"] = agent;
            data["param_stop_type"] = stopType;
            string stopSendPara = data.ToJson();
            SealCsf.CsfStopBatchProcessV3Sync(stopSendPara);
        }



        /// <summary>
        /// Reads the named field value of the item at index for the given agent and returns the raw
        /// reply.
        /// </summary>
        public JsonData getItemValue(int agent, int index, string value)
        {
            GetItemValue param = new GetItemValue
            {
                param_agent = agent,
                param_index = index,
                param_field = value
            };
            string requestPara = JsonHelper.Convert2Json<GetItemValue>(param);

            Common.Logger.E("getItemValue param:" + requestPara);
            JsonData json = SealCsf.CsfGetItemValue(requestPara);
            Common.Logger.E("getItemValue  res:" + json);

            return json;
        }

        /// <summary>
        /// Returns true only when SealPvr replies, return_ecode is 0 and return_data is exactly 1;
        /// a null reply or any other value gives false.
        /// </summary>
        public bool IsRecording(string filepath)
        {
            JsonData jsonData = new JsonData();
            jsonData["param_uri"] = filepath;
            JsonData data = SealPvr.IsRecordingFile(jsonData.ToJson());
            Common.Logger.E(" [IsRecording]: isRecording filepath :" + data);
            bool isRecording = false;
            if (data != null)
            {
                // Both casts need int values in the reply; a missing key or another type throws
                // instead of giving false.
                if ((int)data["return_ecode"] == 0)
                {
                    int retData = (int)data["return_data"];
                    if (retData == 1)
                    {
                        isRecording = true;
                    }
                }
            }

            Common.Logger.E(" [IsRecording]: isRecording :" + isRecording);

            return isRecording;
        }

        /// <summary>
        /// Returns 1 only when SealPvr replies with return_ecode 0 and return_data 1; in every
        /// other case it returns 0, e.g. a return_data of 2 gives 0.
        /// </summary>
        public int IsCIThumb(string filepath)
        {
            JsonData jsonData = new JsonData();
            jsonData["param_uri"] = filepath;
            JsonData data = SealPvr.GetCIThumbType(jsonData.ToJson());
            Common.Logger.E(" [IsRecording]: IsCIThumb returndata :" + data);
            int iIsCIThumb = 0;
            if (data != null)
            {
                if ((int)data["return_ecode"] == 0)
                {
                    int retData = (int)data["return_data"];
                    if (retData == 1 || retData == 1)
                    {
                        iIsCIThumb = retData;
                    }
                }
            }

            Common.Logger.E(" [IsRecording]: isRecording :" + iIsCIThumb);

            return iIsCIThumb;
        }

        /// <summary>
        /// Fetches one item by index using the stored agent from the last successful list request,
        /// and returns the reply only when its return_ecode is 0.
        /// </summary>
        public JsonData GetItem(int indexOfCsf)
        {
            Common.Logger.E(" SealWrap GetItem:  " + indexOfCsf);
            // Without a held handle no request is sent; this also covers calls made after
            // DisconnectCsf.
            if (agent == 0)
            {
                Common.Logger.E("SealWrap GetItem with error agent:" + agent);
                return null;
            }
            JsonData jsonData = new JsonData();
            jsonData["param_agent"] = agent;
            jsonData["param_index"] = indexOfCsf;

            JsonData returndata = SealCsf.CsfGetItem(jsonData.ToJson());
            Common.Logger.E("SealWrap  GetItem returndata:" + returndata);

            if (returndata == null)
            {
                Common.Logger.E("SealWrap  GetItem returndata is null, return null");
                return null;
            }

            // int.Parse needs return_ecode to be present and numeric, otherwise it throws.
            int retCode = int.Parse(returndata["return_ecode"].ToString());

            if (retCode != 0)
            {
                Common.Logger.E("SealWrap  CsfRequestList retCode error, return null");
                return null;
            }

            return returndata;

        }

        /// <summary>
        /// Asks SealPvr whether the file at filePath has expired, returning false when the call
        /// throws as well as when it reports false.
        /// </summary>
        public bool IsFileExpired(String filePath)
        {
            bool isFileExpired = false;
            JsonData jsonData = new JsonData();

            jsonData["param_uri"] = filePath;

            Common.Logger.E("[ContentViewCollection]getUsbItem filePath[param_uri]: " + jsonData.ToString());
            // Any exception from SealPvr is logged and swallowed, so callers cannot tell a failed
            // query from a file that has not expired.
            try
            {
                isFileExpired = SealPvr.IsFileExpired(jsonData.ToJson());

            }
            catch (Exception e)
            {
                Common.Logger.E("[SealWrapl]IsFileExpired get pvr infor error: " + e.Message);
            }
            Common.Logger.E(" [IsFileExpired]isFileExpired: " + isFileExpired);
            return isFileExpired;
        }

        /// <summary>
        /// Static because it needs no agent or instance state; it returns the SealWas reply,
        /// possibly null, after logging it.
        /// </summary>
        public static JsonData GetDebugInfo()
        {
            Common.Logger.E("[SealWrapl] GetDebugInfo");
            JsonData res = SealWas.GetDebugInfo();
            Common.Logger.E("ret = " + (res == null ? null : res.ToString()));
            return res;
        }


    }
}
