using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The content service (module "Csf"): the devices (USB, DLNA, PTP), their content lists,
    /// thumbnails, selection and batch work. Each request takes its parameters as JSON text and
    /// answers JSON; the events of a request (list ready, thumbnail made, device added, progress)
    /// come to its callback on the callback id the call names.
    /// </summary>
    public class SealCsf
    {
        private const string Module = "Csf";

        public delegate void CallbackDelegate(JsonData value);

        private static JsonData Call(string function, string param)
        {
            return SealCall.SyncJson(Module, function, "param", param);
        }

        private static JsonData CallWithEvents(string function, CallbackDelegate cb, string param)
        {
            string id = SealCall.On("Csf:" + function, cb == null ? null : new System.Action<JsonData>(cb));
            return SealCall.SyncJson(Module, function, "param", param, "callbackId", id);
        }

        public static void init()
        {
            SealCall.Sync(Module, "init");
        }

        public static void Destroy()
        {
            SealCall.Sync(Module, "destroy");
        }

        public static void ThumbnailFlashCacheInit()
        {
            SealCall.Sync(Module, "thumbnailFlashCacheInit");
        }

        public static void CsfInitDlnaService(CallbackDelegate cb)
        {
            CallWithEvents("initDlnaService", cb, "");
        }

        public static void CsfSetDlnaCallback(CallbackDelegate cb)
        {
            CallWithEvents("setDlnaCallback", cb, "");
        }

        public static void CsfSetUsbCallback(CallbackDelegate cb)
        {
            CallWithEvents("setUsbCallback", cb, "");
        }

        /// <summary>
        /// As CsfSetUsbCallback, without waiting: finished gets the answer.
        /// </summary>
        public static void CsfSetUsbCallbackAsync(CallbackDelegate cb, bool includeInternal, WebsocketConnection.ReceiveDelegate finished)
        {
            string id = SealCall.On("Csf:setUsbCallback", cb == null ? null : new System.Action<JsonData>(cb));
            WebsocketConnection.SendAsync(SealCall.Command(Module, "setUsbCallback", new object[] { "callbackId", id, "includeInternal", includeInternal }).GetCommand(), finished);
        }

        public static void CsfSetBDCallback(CallbackDelegate cb)
        {
            CallWithEvents("setBDCallback", cb, "");
        }

        public static JsonData CsfGetUsbList()
        {
            return Call("getUsbList", "");
        }

        public static JsonData CsfGetPtpList()
        {
            return Call("getPtpList", "");
        }

        public static JsonData CsfGetDlnaList()
        {
            return Call("getDlnaList", "");
        }

        public static JsonData CsfGetStorageId(string param)
        {
            return Call("getStorageId", param);
        }

        public static JsonData CsfDisConnect(string param)
        {
            return Call("disconnect", param);
        }

        public static JsonData CsfRequestList(CallbackDelegate cb, string param)
        {
            return CallWithEvents("requestList", cb, param);
        }

        public static JsonData CsfRequestListForMusic(CallbackDelegate cb, string param)
        {
            return CallWithEvents("requestListForMusic", cb, param);
        }

        public static JsonData ThumbnailRequestAsync(CallbackDelegate cb, string param)
        {
            return CallWithEvents("thumbnailRequest", cb, param);
        }

        public static void ThumbnailRequestCancelAll()
        {
            SealCall.Sync(Module, "thumbnailRequestCancelAll");
        }

        public static JsonData CsfRequestFolderThumb(CallbackDelegate cb, string param)
        {
            return CallWithEvents("requestFolderThumb", cb, param);
        }

        public static void CsfCancelAllRequestFolderThumb()
        {
            SealCall.Sync(Module, "cancelAllRequestFolderThumb");
        }

        public static JsonData CsfSetPageStyle(string param)
        {
            return Call("setPageStyle", param);
        }

        public static JsonData CsfSetNavigation(string param)
        {
            return Call("setNavigation", param);
        }

        public static JsonData CsfGetItemCount(string param)
        {
            return Call("getItemCount", param);
        }

        public static JsonData CsfGetItemList(string param)
        {
            return Call("getItemList", param);
        }

        public static JsonData CsfGetItemListV2(string param)
        {
            return Call("getItemListV2", param);
        }

        public static JsonData CsfGetItem(string param)
        {
            return Call("getItem", param);
        }

        public static JsonData CsfGetItemValue(string param)
        {
            return Call("getItemValue", param);
        }

        public static JsonData CsfSetItemValue(string param)
        {
            return Call("setItemValue", param);
        }

        public static JsonData CsfGetPageIndex(string param)
        {
            return Call("getPageIndex", param);
        }

        public static JsonData CsfPreparePlayData(string param)
        {
            return Call("preparePlayData", param);
        }

        public static JsonData CsfGetSelectState(string param)
        {
            return Call("getSelectState", param);
        }

        public static JsonData CsfGetSelectCount(string param)
        {
            return Call("getSelectCount", param);
        }

        public static JsonData CsfToggleSelect(string param)
        {
            return Call("toggleSelect", param);
        }

        public static JsonData CsfSelectAll(string param)
        {
            return Call("selectAll", param);
        }

        public static JsonData CsfDeselectAll(string param)
        {
            return Call("deselectAll", param);
        }

        /// <summary>
        /// A delete or a copy of the selected items; its progress comes to cb.
        /// </summary>
        public static JsonData CsfBatchProcess(CallbackDelegate cb, string param)
        {
            return CallWithEvents("batchProcess", cb, param);
        }

        public static JsonData CsfStopBatchProcessV3Sync(string param)
        {
            return Call("stopBatchProcess", param);
        }
    }
}
