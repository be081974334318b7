/*
 * Tracks setup-preview state for each web app instance id, with every access to that state behind
 * one lock. The first WebAppSetupByInstanceID call for an id creates a SetupPreviewHandler, wires
 * its refresh callback to WebAppCommon.OnChangedSetupPreivew and stores it; later calls only ask
 * the handler again whether to show the preview. WebAppSetupPreviewData pulls UI text from the
 * handler and, when button text exists, caches the handler's action data. WebAppSetupActionData
 * then returns that cached data, so action data is available only after preview data has been
 * fetched for that id.
 */
using Tizen.TV.Service.CoBA.Common;
using global::System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class WebAppSetup : Singleton<WebAppSetup>
    {
        /// <summary>
        /// Per-instance record: WebAppSetupPreviewData fills uiData and the three action fields,
        /// and each NeedToShowSetupPreview query refreshes needToShow.
        /// </summary>
        class WebAppSetupInfo
        {
            public bool needToShow = false;
            public Dictionary<string, string> uiData = null;

            public string actionType = null;
            public string application = null;
            public Dictionary<string, string> payload = null;

            public SetupPreviewHandler handler = null;
        }

        public enum WebAppType
        {
            StoreId,
            AppId
        }

        /// <summary>
        /// Keyed by instance id. Entries are only added, never removed, and every access happens
        /// inside autolock.
        /// </summary>
        private Dictionary<string, WebAppSetupInfo> info = new Dictionary<string, WebAppSetupInfo>();

        private readonly object autolock = new object();

        public bool NeedToShowSetupPreviewByInstanceId(string instanceId)
        {
            lock (autolock)
            {
                if (info.ContainsKey(instanceId))
                {
                    // Asks the handler again on each call instead of returning the cached flag,
                    // then stores the fresh answer. Unlike WebAppSetupByInstanceID, it does not
                    // check HasSetupPreview first.
                    info[instanceId].needToShow = info[instanceId].handler.NeedToShowSetupPreview();
                    if (info[instanceId].needToShow)
                    {
                        FSLogger.Debug("instanceId:" + instanceId + " true");
                        return true;
                    }
                    else
                    {
                        FSLogger.Debug("instanceId:" + instanceId + " false");
                        return false;
                    }
                }
                else
                    return false;
            }
        }

        public bool WebAppSetupByInstanceID(string instanceId, WebAppType type)
        {
            // Null or empty ids are rejected before the lock is taken, so they never get an entry.
            if (string.IsNullOrEmpty(instanceId))
                return false;

            FSLogger.Debug("SetupPreviewHandler:" + instanceId);

            lock (autolock)
            {
                if (info.ContainsKey(instanceId))
                {
                    FSLogger.Debug("contains key");

                    // An existing entry whose handler reports no setup preview gives false without
                    // querying NeedToShowSetupPreview.
                    if (null != info[instanceId].handler && info[instanceId].handler.HasSetupPreview)
                    {
                        info[instanceId].needToShow = info[instanceId].handler.NeedToShowSetupPreview();
                        FSLogger.Debug(string.Format("showSetupPreivew:{0}", info[instanceId].needToShow));
                        return info[instanceId].needToShow;
                    }
                    else
                        return false;
                }
                else
                {
                    FSLogger.Debug("Add Info");

                    // The entry is stored before HasSetupPreview is checked. An instance without a
                    // preview is therefore still registered, and later calls take the branch above
                    // instead of building a new handler.
                    info[instanceId] = new WebAppSetupInfo();
                    info[instanceId].handler = new SetupPreviewHandler(instanceId, type);

                    // The lambda captures instanceId, so a refresh from this handler notifies
                    // WebAppCommon about this instance only.
                    info[instanceId].handler.SetRefreshCallback(() => {
                        FSLogger.Debug("Refresh Callback is called!!!! (" + instanceId + ")");
                        Singleton<WebAppCommon>.GetInstance().OnChangedSetupPreivew(instanceId);
                    });

                    FSLogger.Debug(string.Format("InstanceID:{0}, HasSetuppreview:{1}", instanceId, info[instanceId].handler.HasSetupPreview));

                    if (!info[instanceId].handler.HasSetupPreview)
                        return false;

                    info[instanceId].needToShow = info[instanceId].handler.NeedToShowSetupPreview();
                    FSLogger.Debug(string.Format("needToShowSetupPreivew:{0}", info[instanceId].needToShow));
                    return info[instanceId].needToShow;
                }
            }
        }

        public Dictionary<string, string> WebAppSetupPreviewData(string instanceId)
        {
            lock (autolock)
            {
                FSLogger.Debug("instanceId:" + instanceId);

                if (string.IsNullOrEmpty(instanceId))
                {
                    FSLogger.Debug("instanceId is null");
                    return null;
                }

                if (info.ContainsKey(instanceId))
                {
                    try
                    {
                        // The handler writes straight into the stored entry, so the cached uiData
                        // is replaced on every call, even with null.
                        info[instanceId].handler.UIData(out info[instanceId].uiData);

                        // A null map is turned into an exception so that the catch below logs it
                        // and the method returns null.
                        if (null == info[instanceId].uiData)
                            throw new global::System.Exception("dll uidata is null!!");

                        string title;
                        // A missing key leaves the local null; TryGetValue does not throw.
                        info[instanceId].uiData.TryGetValue("TITLE", out title);

                        string subTitle;
                        info[instanceId].uiData.TryGetValue("SUBTITLE", out subTitle);

                        string buttonText;
                        info[instanceId].uiData.TryGetValue("BUTTON_TEXT", out buttonText);

                        string imagePath;
                        info[instanceId].uiData.TryGetValue("ICON_PATH", out imagePath);

                        FSLogger.Debug("TITLE     : " + title);
                        FSLogger.Debug("SUBTITLE  : " + subTitle);
                        FSLogger.Debug("BUTTON_TEXT  : " + buttonText);
                        FSLogger.Debug("ICON_PATH  : " + imagePath);

                        // title and subtitle are always present, possibly with null values, while
                        // btn_text and bg_icon appear only when non-empty. For example, uiData
                        // holding only TITLE="A" and ICON_PATH="x.png" gives {title:"A",
                        // subtitle:null, bg_icon:"x.png"}.
                        Dictionary<string, string> result = new Dictionary<string, string>();
                        result.Add("title", title);
                        result.Add("subtitle", subTitle);

                        if (!string.IsNullOrEmpty(buttonText))
                        {
                            // Action data is fetched only when a button is shown, and is cached on
                            // the entry for WebAppSetupActionData to return later.
                            info[instanceId].handler.ActionData(out info[instanceId].actionType, out info[instanceId].application, out info[instanceId].payload);
                            result.Add("btn_text", buttonText);
                        }

                        if (!string.IsNullOrEmpty(imagePath))
                        {
                            result.Add("bg_icon", imagePath);
                        }

                        return result;
                    }
                    catch (global::System.Exception e)
                    {
                        FSLogger.Debug(string.Format("Exception :{0}", e));
                        return null;
                    }
                }
                // An unknown instance id also gives null.
                return null;
            }
        }

        public void WebAppSetupActionData(string instanceId, out string actionType, out string application, out Dictionary<string, string> payload)
        {
            // These defaults are what every early exit returns: two empty strings and a null
            // payload.
            actionType = "";
            application = "";
            payload = null;

            if (string.IsNullOrEmpty(instanceId))
                return;

            lock (autolock)
            {
                if (info.ContainsKey(instanceId))
                {
                    // Preview data must have been fetched first and must have had a BUTTON_TEXT
                    // key. If that key exists but is empty, ActionData was never called, so the
                    // fields returned are whatever was cached before, or null if never set.
                    if (null == info[instanceId].uiData || !info[instanceId].uiData.ContainsKey("BUTTON_TEXT"))
                        return;
                    actionType = info[instanceId].actionType;
                    application = info[instanceId].application;
                    payload = info[instanceId].payload;
                    FSLogger.Debug(string.Format("actionType:{0}, application:{1}, payload:{2}", actionType, application, payload));
                }
            }
        }
    }
}
