/*
 * Loads a setup-preview assembly shipped inside an installed application's package and forwards
 * ISetupPreview calls to it through reflection. The constructor finds the application by store ID
 * or app ID and accepts it only when its setup-preview metadata value is exactly "true". It then
 * records the package root path, loads shared/res/SetupPreview.dll and creates that assembly's
 * SetupPreview type. The object's methods are indexed by name, and each public call invokes one of
 * four fixed names, copying any out values back from the argument array. Failures are logged and
 * turned into false, null outputs or no action instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// This class is a proxy class for SetupPreview's APIs.
    /// It gets SetupPreview instance and calling its method directly.
    /// </summary>
    internal sealed class SetupPreviewHandler : ISetupPreview
    {
        /// <summary>   Gets a value indicating whether this object has setup preview. </summary>
        /// <value> True if this object has setup preview, false if not. </value>
        public bool HasSetupPreview
        {
            get;
            private set;
        } = false;

        private string storeId = null;
        private string metadataValue = null;
        private string setupPreviewPkgRootPath = null;
        /// <summary>
        /// The value stored under this key must equal "true" with that exact casing; "True" does
        /// not enable the preview.
        /// </summary>
        private readonly string SETUP_PREVIEW_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-fs-setup-preview";
        private readonly string SETUP_PREVIEW_TYPE = "SetupPreview";

        /// <summary>
        /// Used by index in the calls below: 0 NeedToShowSetupPreview, 1 UIData, 2 ActionData, 3
        /// SetRefreshCallback. Reordering the list sends each call to the wrong method.
        /// </summary>
        private readonly List<string> methodNames = new List<string>
        {
            "NeedToShowSetupPreview",
            "UIData",
            "ActionData",
            "SetRefreshCallback"
        };

        /// <summary>
        /// Stays null whenever loading fails, and every public call checks it before invoking.
        /// </summary>
        private Dictionary<string, MethodInfo> methods = null;
        private object realObject = null;

        /// <summary>   Constructor. </summary>
        /// <param name="id">   The identifier. </param>
        /// <param name="type"> The type. </param>
        public SetupPreviewHandler(string id, WebAppSetup.WebAppType type)
        {
            using (new CheckTime("SetupPreviewHandler:" + id))
            {
                storeId = id;

                if (type == WebAppSetup.WebAppType.StoreId)
                {
                    // The return value is unused; the outcome is carried by HasSetupPreview,
                    // metadataValue and setupPreviewPkgRootPath.
                    CheckSetupPreviewMetadata(storeId);
                }
                else if (type == WebAppSetup.WebAppType.AppId)
                {
                    CheckSetupPreviewMetadataByAppId(storeId);
                }
                else
                {
                    FSLogger.Exception(new Exception("Unknown type"));
                }

                // Overwrites the flag the metadata check may have set, so it ends true only if the
                // assembly also loads.
                HasSetupPreview = LoadSetupPreview();
            }
        }

        /// <summary>
        /// Drops the reflection references when the handler is finalized.
        /// </summary>
        ~SetupPreviewHandler()
        {
            methods = null;
            realObject = null;
        }

        private void CheckSetupPreviewMetadataByAppId(string appid)
        {
            try
            {
                ApplicationInfo appinfo = Singleton<WebAppCommon>.GetInstance().GetInstalledApplication(appid);
                // A null appinfo leaves metadataValue null, which fails the check below. Any
                // exception from the lookup is caught and leaves the path unset.
                metadataValue = appinfo?.Metadata[SETUP_PREVIEW_METADATA_KEY];
                if (metadataValue == "true")
                {
                    HasSetupPreview = true;
                    FSLogger.Debug("[" + appid + "] includes [" + metadataValue + "]");
                    setupPreviewPkgRootPath = FSPackageManagerAgent.GetInstance().Path(appinfo.PackageId);
                    FSLogger.Debug("ROOT path: " + setupPreviewPkgRootPath);
                }
            }
            catch (Exception ex)
            {
                FSLogger.Debug("no data this service " + appid + ": " + ex.Message);
            }
        }
        private bool CheckSetupPreviewMetadata(string storeId)
        {
            try
            {
                ApplicationInfo appinfo = Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(storeId);
                metadataValue = appinfo?.Metadata[SETUP_PREVIEW_METADATA_KEY];
                if (metadataValue == "true")
                {
                    HasSetupPreview = true;
                    FSLogger.Debug("[" + storeId + "] includes [" + metadataValue + "]");
                    setupPreviewPkgRootPath = FSPackageManagerAgent.GetInstance().Path(appinfo.PackageId);
                    FSLogger.Debug("ROOT path: " + setupPreviewPkgRootPath);
                    return true;
                }
            }
            catch (Exception ex)
            {
                FSLogger.Debug("no data this service " + storeId + ": " + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Needs the flag, the metadata value and the root path all set. With root R, the assembly
        /// is read from R/shared/res/SetupPreview.dll.
        /// </summary>
        private bool LoadSetupPreview()
        {
            if (!HasSetupPreview || string.IsNullOrEmpty(metadataValue) || string.IsNullOrEmpty(setupPreviewPkgRootPath))
            {
                FSLogger.Debug(string.Format("{0} Invalid SetupPreview data, {1}, {2}, {3}", storeId, HasSetupPreview, metadataValue, setupPreviewPkgRootPath));
                return false;
            }

            try {
                var path = setupPreviewPkgRootPath + "/shared/res/SetupPreview.dll";
                methods = new Dictionary<string, MethodInfo>();
                realObject = AssemblyLoader.CreateByName(path, SETUP_PREVIEW_TYPE);
                foreach (var t in realObject.GetType().GetMethods())
                {
                    // An overloaded method name makes Add throw a duplicate-key exception, which
                    // fails the whole load through the catch below.
                    methods.Add(t.Name, t);
                }
                return true;
            }
            catch (Exception ex)
            {
                FSLogger.Error(string.Format("Exception  {0}: {1}", storeId, ex));
                // Reset so later calls find methods null and return their fallback values.
                methods = null;
                realObject = null;
                return false;
            }
        }
        /// <summary>   Determines if we can need to show setup preview. </summary>
        /// <returns>   True if Setup button can show, or false. </returns>
        public bool NeedToShowSetupPreview()
        {
            bool result = false;
            try
            {
                if (methods == null)
                {
                    // Thrown only to reach the catch, so the result stays false when nothing was
                    // loaded.
                    throw new NullReferenceException("  " + storeId + " no method info");
                }

                FSLogger.Debug(methodNames[0].ToString());
                // Invoked with no arguments, and the cast requires the loaded method to return a
                // bool.
                result = (bool)methods[methodNames[0]].Invoke(realObject, null);
                FSLogger.Debug(string.Format("Result: {0}  [{1}]", storeId, result));
            }
            catch (Exception e)
            {
                FSLogger.Error("MESSAGE  " + storeId + ":" + e.Message);
            }
            return result;
        }

        /// <summary> Gets the UI data. </summary>
        /// <param name="uiData">   [out,in] Information describing the user interface. </param>
        public void UIData(out Dictionary<string, string> uiData)
        {
            try
            {
                if (methods == null)
                {
                    throw new NullReferenceException("no method info");
                }

                // The single slot receives the method's out argument, which reflection writes back
                // into this array.
                object[] param = new object[1];

                methods[methodNames[1]].Invoke(realObject, param);
                uiData = (Dictionary<string, string>)param[0];

                // If the loaded method yields null, this loop throws, and the catch turns the
                // output into null.
                foreach (KeyValuePair<string, string> pair in uiData)
                    FSLogger.Debug("  ["+pair.Key+" : "+pair.Value+"]");
            }
            catch (Exception e)
            {
                FSLogger.Error(e.Message);
                uiData = null;
            }
        }

        /// <summary>   Action data. </summary>
        /// <param name="actionType">   [out,in] Type of the action. </param>
        /// <param name="application">  [out,in] The application. </param>
        /// <param name="payload">      [out,in] The payload. </param>
        public void ActionData(out string actionType, out string application, out Dictionary<string, string> payload)
        {
            try
            {
                if (methods == null)
                {
                    throw new NullReferenceException("no method info");
                }
                // The three slots receive the out arguments in order: action type, application,
                // payload.
                object[] param = new object[3];

                methods[methodNames[2]].Invoke(realObject, param);
                actionType = (string)param[0];
                application = (string)param[1];
                payload = (Dictionary<string, string>)param[2];

                FSLogger.Debug("  ActionType: [" + actionType+ "]");
                FSLogger.Debug("  Application to Launch: [" + application + "]");

                // If the payload is null, this loop throws, and the catch then sets all three
                // outputs to null, including those already read.
                foreach (KeyValuePair<string, string> pair in payload)
                    FSLogger.Debug("  [" + pair.Key + " : " + pair.Value + "]");
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception: {0}", e));
                actionType = null;
                application = null;
                payload = null;
            }
        }

        /// <summary>   Sets a refresh callback. </summary>
        /// <param name="callback"> The callback which is called when setup data is change. </param>
        public void SetRefreshCallback(Action callback)
        {
            try
            {
                if (methods == null)
                {
                    throw new NullReferenceException("no method info");
                }

                FSLogger.Debug("");
                // The callback is the only argument passed to the loaded method.
                object[] param = new object[] { callback };

                methods[methodNames[3]].Invoke(realObject, param);
            }
            catch (Exception e)
            {
                FSLogger.Error(e.Message);
            }
        }

    }
}
