/*
 * Wraps SealCsf content-service calls by building their JSON parameter strings. RequestList starts
 * a music listing and stores the agent id from the reply. GetItem and DisconnectCsf use that
 * stored id. GetItemCount, GetItemList, GetPageIndex and SetItemValue use the agent passed to them
 * instead. So RequestList must run before GetItem, and DisconnectCsf resets the stored id to 0.
 */
using System;
using System.Collections;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using LitJson;
using org.tizen.mycontents;


namespace org.tizen.musicplayer
{
    public class SealWrap
    {
        private static readonly SealWrap instance = new SealWrap();
        /// <summary>
        /// 0 means no listing agent is held; it is replaced by RequestList and reset by
        /// DisconnectCsf.
        /// </summary>
        private int agent = 0;

        private SealWrap()
        {
            Logger.E("SealWrap  new");
        }

        public static SealWrap GetInstance()
        {
            return instance;
        }

        public void DisconnectCsf()
        {
			// It disconnects only when an agent is held and then resets the id to 0, so a second
			// call just logs.
			if (0 != agent)
            {
                Logger.E("SealWrap DisconnectCsf agent:" + agent);
                CSFAgentParam param = new CSFAgentParam();
                param.param_agent = agent;
                string csfAgentParamStr = JsonHelper.Convert2Json<CSFAgentParam>(param);
                SealCsf.CsfDisConnect(csfAgentParamStr);
                agent = 0;
            }else
            {
                Logger.E("SealWrap DisconnectCsf agent = 0!");
            }
        }
        /// <summary>
        /// Builds an object holding the music extension array and stores its serialised text, not
        /// the object, under "param_media_extension". This replaces the placeholder that
        /// RequestList set. The SOURCE_MSC source asks MimeType for its filter with true; every
        /// other source asks with false.
        /// </summary>
        private void addExtension(JsonData data, string sourceName)
        {
            JsonData content_mine_type_json = new JsonData();
            content_mine_type_json["param_media_extension_music"] = new JsonData();
            content_mine_type_json["param_media_extension_music"].SetJsonType(JsonType.Array);
            string[] musicFilter;
            if (sourceName.Equals("SOURCE_MSC"))
            {
                musicFilter =mycontents.MimeType.GetInstance().GetMusicFilter(true);
            }
            else
            {
                musicFilter = mycontents.MimeType.GetInstance().GetMusicFilter(false);
            }
            for (int i = 0; i < musicFilter.Length; i++)
            {
                content_mine_type_json["param_media_extension_music"].Add(musicFilter[i]);
            }
            data["param_media_extension"] = (JsonData)content_mine_type_json.ToString();
        }

        /// <summary>
        /// Copies the request options into a JSON object, adds the options for each source and the
        /// extension list, and then calls CsfRequestListForMusic. List results come through cb. The
        /// agent id is parsed from return_data in the immediate reply and overwrites any earlier
        /// one. The method always returns true.
        /// </summary>
        public bool RequestList(RequestOption requestOption, SealCsf.CallbackDelegate cb)
        {
            Logger.E("SealWrap   request ScanPath:" + requestOption.param_scan_path);
            JsonData callReqMsc = new JsonData();

            callReqMsc["param_source_name"] = requestOption.param_source_name;
            callReqMsc["param_scan_path"] = requestOption.param_scan_path;
            callReqMsc["param_content_type"] = requestOption.param_content_type;
            callReqMsc["param_sort_category"] = requestOption.param_sort_category;
            callReqMsc["param_selected"] = requestOption.param_selected;
            callReqMsc["param_prepare_data"] = requestOption.param_prepare_data;
            callReqMsc["param_is_uhd"] = requestOption.param_is_uhd;
            callReqMsc["param_enter_type"] = "csfRequestListForMusic";
            // Partial and direct listing are requested only for folder-title sorting on the
            // SOURCE_MSC source.
            if (requestOption.param_sort_category.Equals("CATEGORY-FOLDER-TITLE") && requestOption.param_source_name.Equals("SOURCE_MSC"))
            {
                callReqMsc["param_is_partial"] = true;
                callReqMsc["param_is_directly"] = true;
            }
            if (requestOption.param_source_name == "SOURCE_DLNA")
            {
                callReqMsc["param_folder_id"] = requestOption.param_folder_id;
            }

            callReqMsc["param_media_extension"] = new JsonData();
            addExtension(callReqMsc, requestOption.param_source_name);
            string requestOptionStr = callReqMsc.ToString();
            JsonData re = SealCsf.CsfRequestListForMusic(cb, requestOptionStr);
            Logger.E("SealWrap  CsfRequestList returndata:" + re);
            agent = int.Parse(re["return_data"].ToString());
            Logger.E("SealWrap  CsfRequestList agent:" + agent);
            return true;
        }

        /// <summary>
        /// Starts an asynchronous thumbnail request whose result arrives through cb. The return
        /// value is always false.
        /// </summary>
        public bool RequestThumbnail(SealCsf.CallbackDelegate cb, RequestThumbParam param)
        {
            string paramStr = JsonHelper.Convert2Json<RequestThumbParam>(param);
            Logger.E("seal requestThumbnail:" + paramStr);
            SealCsf.ThumbnailRequestAsync(cb, paramStr);
            return false;
        }
        public JsonData GetUSBList()
        {
            return SealCsf.CsfGetUsbList();
        }

        public JsonData GetUsbStorageId(string mountPath)
        {
            const string strCmd = "param_mount_path";
            // Builds a one-key JSON object by joining strings, with mountPath inserted as its
            // text.
            string param = "{\"" + strCmd + "\":\"" + mountPath + "\"}";
            Logger.E("GetUsbStorageId param:" + param);

            return SealCsf.CsfGetStorageId(param);
        }

        public void SetPageStyle(PageStyleOption pageStyle)
        {
            string param = JsonHelper.Convert2Json<PageStyleOption>(pageStyle);
            Logger.E("setPageStyle :" + param);

            SealCsf.CsfSetPageStyle(param);
        }
        /// <summary>
        /// Uses the agent passed in, not the stored field, and returns 0 when the reply is null.
        /// </summary>
        public int GetItemCount(int agent)
        {
            int itemCount = 0;
            string param =  JsonHelper.Convert2Json<CSFAgentParam>(new CSFAgentParam(){param_agent = agent});
            JsonData jsonData = SealCsf.CsfGetItemCount(param);
            Logger.E("GetItemCount  res:" + jsonData);
            if (null != jsonData)
            {
                itemCount = (int)jsonData["return_data"];
            }
            return itemCount;
        }

        public JsonData GetItemList(int agent, int index, int count)
        {
            string param = JsonHelper.Convert2Json<GetItemListParam>(new GetItemListParam()
            {
                param_agent = agent,
                param_count = count,
                param_index = index
            });
            return SealCsf.CsfGetItemList(param);
        }

        /// <summary>
        /// Returns the page holding contentid for the given agent, or -1 when the reply is null,
        /// has no return_data, or that value is null.
        /// </summary>
        public int GetPageIndex(int agent, string contentid)
        {
            int pageIndex = 0;
            string param = JsonHelper.Convert2Json<GetPageIndexParam>(new GetPageIndexParam() { param_agent = agent, param_media = contentid });
            Logger.E("GetPageIndex513 param:" + param);
            JsonData rest = SealCsf.CsfGetPageIndex(param);
            Logger.E("GetPageIndex513  res:" + rest);
            if (null != rest && ((IDictionary)rest).Contains("return_data") && null != rest["return_data"])
            {
                pageIndex = (int)rest["return_data"];
            }
            else
            {
                pageIndex = -1;
            }
            return pageIndex;
        }

        /// <summary>
        /// Writes value into the PLAYED_COUNT field of the item at index; the reply is only logged.
        /// </summary>
        public void SetItemValue(int agent, int index, int value)
        {
            string param = JsonHelper.Convert2Json<GetItemValue>(new GetItemValue()
            {
                param_agent = agent,
                param_field = "PLAYED_COUNT",
                param_index = index,
                param_value = value,
            });
            Logger.E("SetItemValue param:" + param);
            JsonData rest = SealCsf.CsfSetItemValue(param);
            Logger.E("SetItemValue  res:" + rest);

        }

        /// <summary>
        /// Uses the stored agent from the last RequestList, so it needs a listing request first.
        /// </summary>
        public JsonData GetItem(int indexOfCsf)
        {
            Logger.E(" SealWrap GetItem:  " + indexOfCsf);
            JsonData param = new JsonData();
            param["param_agent"] = agent;
            param["param_index"] = indexOfCsf;
			string jsonString = param.ToString();
			Logger.E(" SealWrap GetItem: para: " + jsonString);
            return SealCsf.CsfGetItem(param.ToString());
        }
    }
}
