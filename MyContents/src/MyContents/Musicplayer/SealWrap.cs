/*
 * Wraps SealCsf content queries behind one shared instance. RequestList builds a JSON request from
 * a RequestOption plus the supported music extensions, starts the music list request and stores
 * the returned agent id. GetItem and DisconnectCsf use that stored agent, while the count, list,
 * page index and item-value methods take an agent as an argument. DisconnectCsf releases the agent
 * and resets it to 0. The thumbnail, USB list, storage id and page style calls pass straight
 * through to SealCsf.
 */
using Logger = MyContents.Common.Logger;
using LitJson;
using Tizen.TV.Logger;
using Tizen.TV.Service.Seal;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;

using System;

namespace MyContents.Musicplayer
{
    public class SealWrap
    {
        private static readonly SealWrap instance = new SealWrap();
        /// <summary>
        /// Agent id from the last RequestList. A value of 0 means none is held, and DisconnectCsf
        /// then does nothing.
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
            if(agent != 0)
            {
                Logger.E("SealWrap DisconnectCsf agent:" + agent);
                string jsonParam = JsonHelper.Convert2Json<CSFAgentParam>(new CSFAgentParam()
                {
                    param_agent = agent
                });
                SealCsf.CsfDisConnect(jsonParam);
                agent = 0;
            } else
            {
                Logger.E("SealWrap DisconnectCsf agent = 0!");
            }
        }

        /// <summary>
        /// Builds a param_media_extension_music array from the MimeType filters, asking for the MSC
        /// variant only when the source is SOURCE_MSC. The object is stored under
        /// param_media_extension as a JSON string, not as a nested object.
        /// </summary>
        private void addExtension(JsonData data, string sourceName)
        {
            JsonData filterObject = new JsonData();

            filterObject["param_media_extension_music"] = new JsonData();
            filterObject["param_media_extension_music"].SetJsonType(JsonType.Array);

            string[] supportFilterList = MyContents.Common.MimeType.GetInstance().GetMusicFilter(sourceName.Equals("SOURCE_MSC"));

            for (int i = 0; i < supportFilterList.Length; i++)
            {
                filterObject["param_media_extension_music"].Add(supportFilterList[i]);
            }
            data["param_media_extension"] = filterObject.ToJson();
        }

        public bool RequestList(RequestOption requestOption, SealCsf.CallbackDelegate cb)
        {
            Logger.E("SealWrap   request ScanPath:" + requestOption.param_scan_path);
            JsonData data = new JsonData();
            data["param_source_name"] = requestOption.param_source_name;
            data["param_scan_path"] = requestOption.param_scan_path;
            data["param_content_type"] = requestOption.param_content_type;
            data["param_sort_category"] = requestOption.param_sort_category;
            data["param_selected"] = requestOption.param_selected;
            data["param_prepare_data"] = requestOption.param_prepare_data;
            data["param_is_uhd"] = requestOption.param_is_uhd;
            data["param_enter_type"] = "csfRequestListForMusic";
            // Only folder-title sorting on the MSC source requests partial, direct listing; any
            // other combination leaves both flags out.
            if (requestOption.param_sort_category.Equals("CATEGORY-FOLDER-TITLE") &&
                requestOption.param_source_name.Equals("SOURCE_MSC"))
            {
                data["param_is_partial"] = true;
                data["param_is_directly"] = true;
                }

            // Only DLNA requests carry a folder id.
            if (requestOption.param_source_name == "SOURCE_DLNA")
            {
                data["param_folder_id"] = requestOption.param_folder_id;
            }

            // addExtension replaces this placeholder with the serialized filter object.
            data["param_media_extension"] = new JsonData();
            addExtension(data, requestOption.param_source_name);

            string jsonParam = data.ToJson();

            JsonData res = SealCsf.CsfRequestListForMusic(cb, jsonParam);
            Logger.E("SealWrap  CsfRequestList returndata:" + res);
            // The return_data field is parsed from text, and the new id replaces the stored agent.
            // RequestList returns true once this succeeds.
            agent = int.Parse(res["return_data"].ToString());
            Logger.E("SealWrap  CsfRequestList agent:" + agent);
            return true;
        }

        public bool RequestThumbnail(SealCsf.CallbackDelegate cb, RequestThumbParam param)
        {
            string jsonParam = JsonHelper.Convert2Json<RequestThumbParam>(param);
            Logger.E("seal requestThumbnail:" + jsonParam);
            SealCsf.ThumbnailRequestAsync(cb, jsonParam);
            // Returns false whatever the request does, and the thumbnail result arrives through
            // cb.
            return false;
        }

        public JsonData GetUSBList()
        {
            return SealCsf.CsfGetUsbList();
        }

        public JsonData GetUsbStorageId(string mountPath)
        {
            string key = "param_mount_path";
            // Builds a one-field JSON object by hand. For example, /mnt/usb gives
            // {"param_mount_path":"/mnt/usb"}.
            string jsonParam = "{" + "\"" + key + "\"" + ":" + "\"" + mountPath + "\"" + "}";
            Logger.E("GetUsbStorageId param:" + jsonParam);
            return SealCsf.CsfGetStorageId(jsonParam);
        }

        public void SetPageStyle(string pageStyle)
        {
            Logger.E("setPageStyle pageStyle:" + pageStyle);
            SealCsf.CsfSetPageStyle(pageStyle);
        }

        public int GetItemCount(int agent)
        {
            int res = 0;
            string jsonParam = JsonHelper.Convert2Json<CSFAgentParam>(new CSFAgentParam()
            {
                param_agent = agent
            });

            JsonData data = SealCsf.CsfGetItemCount(jsonParam);
            Logger.E("GetItemCount  res:" + data);
            // The count is 0 when CsfGetItemCount returns null.
            if (data != null)
            {
                res = (int)data["return_data"];
            }
            return res;
        }

        public JsonData GetItemList(int agent, int index, int count)
        {
            JsonData data = new JsonData();
            data["param_agent"] = agent;
            data["param_count"] = count;
            data["param_index"] = index;
            return SealCsf.CsfGetItemList(data.ToJson());
        }

        /// <summary>
        /// Takes the same parameters as GetItemList but calls CsfGetItemListV2.
        /// </summary>
        public JsonData GetUsbItemList(int agent, int index, int count)
        {
            JsonData data = new JsonData();
            data["param_agent"] = agent;
            data["param_count"] = count;
            data["param_index"] = index;
            return SealCsf.CsfGetItemListV2(data.ToJson());
        }

        public int GetPageIndex(int agent, string contentid)
        {
            int res = 0;
            string jsonParam = JsonHelper.Convert2Json<GetPageIndexParam>(new GetPageIndexParam()
            {
                param_agent = agent,
                param_media = contentid
            });
            Logger.E("GetPageIndex513 param:" + jsonParam);
            JsonData data = SealCsf.CsfGetPageIndex(jsonParam);
            Logger.E("GetPageIndex513  res:" + data);
            // A missing result gives -1, which stays distinct from a real index of 0.
            if (data != null && data.GetValue("return_data") != null)
            {
                res = (int)data["return_data"];
            } else
            {
                res = -1;
            }
            return res;
        }

        public void SetItemValue(int agent, int index, int value)
        {
            // Always writes the PLAYED_COUNT field of the item at index.
            string jsonParam = JsonHelper.Convert2Json<GetItemValue>(new GetItemValue()
            {
                param_agent = agent,
                param_index = index,
                param_field = "PLAYED_COUNT",
                param_value = value
            });
            Logger.E("SetItemValue param:" + jsonParam);
            JsonData res = SealCsf.CsfSetItemValue(jsonParam);
            Logger.E("SetItemValue  res:" + res);
        }

        public JsonData GetItem(int indexOfCsf)
        {
            Logger.E(" SealWrap GetItem:  " + indexOfCsf);
            JsonData data = new JsonData();
            // Uses the agent stored by RequestList, unlike the other item methods, which take an
            // agent as an argument.
            data["param_agent"] = agent;
            data["param_index"] = indexOfCsf;
            string para = data.ToJson();
            Logger.E(" SealWrap GetItem: para: " + para);
            return SealCsf.CsfGetItem(data.ToJson());
        }
    }
}
