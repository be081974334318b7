/*
 * Wraps an optional setup-preview plug-in shipped inside an installed web app's package and calls
 * it through reflection. The constructor looks up the app by store id or app id, reads a metadata
 * flag and the package root path, then loads a `SetupPreview` type from a DLL under that root and
 * indexes its public methods by name. The four public members each invoke one of those methods by
 * name. They turn every failure into a logged error and a false or null result, so callers never
 * see exceptions from the plug-in.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public sealed class SetupPreviewHandler : ISetupPreview
    {
   
        /// <summary>
        /// True only when the metadata flag is "true" and the plug-in loaded; the constructor
        /// overwrites the value set during the metadata check with the load result.
        /// </summary>
        public bool HasSetupPreview { get; private set; } = false;

        private string storeId = null;

        /// <summary>
        /// Raw value of the metadata flag; LoadSetupPreview needs it to be non-empty.
        /// </summary>
        private string metadataValue = null;
        private string setupPreviewPkgRootPath = null;

        private readonly string SETUP_PREVIEW_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-fs-setup-preview";

        private readonly string SETUP_PREVIEW_TYPE = "SetupPreview";
        /// <summary>
        /// Indices 0 to 3 are the names looked up by NeedToShowSetupPreview, UIData, ActionData and
        /// SetRefreshCallback, so this order must not change.
        /// </summary>
        private readonly List<string> methodNames = new List<string>()
            {
                "NeedToShowSetupPreview",
                "UIData",
                "ActionData",
                "SetRefreshCallback",
                                };

        /// <summary>
        /// Public methods of the loaded plug-in object keyed by name; null whenever loading did not
        /// succeed.
        /// </summary>
        private Dictionary<string, MethodInfo> methods = null;
        private object realObject = null;

        /// <summary>
        /// The metadata check must run before LoadSetupPreview, because loading relies on the flag,
        /// value and root path that the check fills in.
        /// </summary>
        public SetupPreviewHandler(string id, Web.WebAppSetup.WebAppType type)
        {
            using (CheckTime chk = new CheckTime($"SetupPreviewHandler:{id}"))
            {
                storeId = id;

                if (type == Web.WebAppSetup.WebAppType.StoreId)
                {
                    CheckSetupPreviewMetadata(storeId);
                }
                else if (type == Web.WebAppSetup.WebAppType.AppId)
                {
                    CheckSetupPreviewMetadataByAppId(storeId);
                }
                else
                {
                    // With an unknown type no metadata is read, so the load below fails and
                    // HasSetupPreview ends up false.
                    Logger.Exception(new Exception("Unknown type"));
                }
                HasSetupPreview = LoadSetupPreview();
            }
        }

        /// <summary>
        /// Drops the references to the reflected methods and the plug-in instance.
        /// </summary>
        ~SetupPreviewHandler()
        {
            methods = null;
            realObject = null;
        }

        /// <summary>
        /// Same as CheckSetupPreviewMetadata but resolves the application by app id; any failure in
        /// the lookup is logged at debug level and leaves HasSetupPreview false.
        /// </summary>
        private void CheckSetupPreviewMetadataByAppId(string appid)
        {
            try
            {

                ApplicationInfo info = Singleton<FSWebAppCommon>.GetInstance().GetInstalledApplication(appid);
                // If no application is found, the null-conditional leaves metadataValue null, so
                // the flag test below fails.
                metadataValue = info?.Metadata[SETUP_PREVIEW_METADATA_KEY];

                if (metadataValue == "true")
                {
                    HasSetupPreview = true;
                    Logger.Debug($"[{appid}] includes [{metadataValue}]");
                    
                    var x = PackageManager.GetPackage(info.PackageId);
                    setupPreviewPkgRootPath = x.RootPath;
                    Logger.Debug($"ROOT path: {setupPreviewPkgRootPath}");
                }
            }
            catch (Exception e)
            {
                Logger.Debug($"no data this service {appid}: {e.Message}");
            }
        }

        /// <summary>
        /// Resolves the installed app by store id and, when its flag equals exactly "true", records
        /// the package root path for loading the DLL.
        /// </summary>
        private bool CheckSetupPreviewMetadata(string storeId)
        {
            try
            {

                ApplicationInfo info = Singleton<FSWebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(storeId);
                metadataValue = info?.Metadata[SETUP_PREVIEW_METADATA_KEY];

                if (metadataValue == "true")
                {
                    HasSetupPreview = true;
                    Logger.Debug($"[{storeId}] includes [{metadataValue}]");
                    
                    var x = PackageManager.GetPackage(info.PackageId);
                    setupPreviewPkgRootPath = x.RootPath;
                    Logger.Debug($"ROOT path: {setupPreviewPkgRootPath}");

                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Debug($"no data this service {storeId}: {e.Message}");
            }

            return false;
        }

        /// <summary>
        /// Needs the flag, the metadata value and the root path all set, otherwise it returns false
        /// without touching the file system.
        /// </summary>
        private bool LoadSetupPreview()
        {
            if (!HasSetupPreview || string.IsNullOrEmpty(metadataValue) || string.IsNullOrEmpty(setupPreviewPkgRootPath))
            {
                Logger.Debug($"{storeId} Invalid SetupPreview data, {HasSetupPreview}, {metadataValue}, {setupPreviewPkgRootPath}");
                return false;
            }

            try
            {
                // For example, a root of /opt/app/x gives /opt/app/x/shared/res/SetupPreview.dll.
                var setupPreviewDLLPath = $"{setupPreviewPkgRootPath}/shared/res/SetupPreview.dll";
                methods = new Dictionary<string, MethodInfo>();
                realObject = AssemblyLoader.CreateByName(setupPreviewDLLPath, SETUP_PREVIEW_TYPE);
                var traits = realObject.GetType().GetMethods();
                foreach (var e in traits)
                {
                    // Add throws on a repeated name, so an overloaded public method lands in the
                    // catch and loading fails.
                    methods.Add(e.Name, e);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Error($"Exception  {storeId}: {e}");
                // Clearing both fields on failure makes every later call throw early and take its
                // fallback result.
                methods = null;
                realObject = null;
            }
            return false;
        }

        /// <summary>
        /// Returns false when nothing is loaded, the method is missing, or its result is not a
        /// bool.
        /// </summary>
        public bool NeedToShowSetupPreview()
        {
            bool result = false;

            try
            {
                if (methods == null)
                {
                    throw new NullReferenceException($"  {storeId} no method info");
                }

                Logger.Debug($"{methodNames[0].ToString()}");
                result = (bool)methods[methodNames[0]].Invoke(realObject, null);
                Logger.Debug($"Result: {storeId}  [{result}]");
            }
            catch (Exception e)
            {
                Logger.Error($"MESSAGE  {storeId}:{e.Message}");
            }
            return result;
        }

        public void UIData(out Dictionary<string, string> uiData)
        {
            try
            {
                if (methods == null)
                {
                    throw new NullReferenceException("no method info");
                }

                // The array slot starts null, and reflection copies the plug-in's out value back
                // into it after the call.
                object[] args = new object[1];
                methods[methodNames[1]].Invoke(realObject, args);
                uiData = (Dictionary<string, string>)args[0];
                // A null dictionary from the plug-in throws here, and the catch then reports
                // uiData as null.
                foreach (KeyValuePair<string, string> pair in uiData)
                {
                    Logger.Debug($"  [{pair.Key} : {pair.Value}]");
                }
            }
            catch (Exception e)
            {
                Logger.Error($"{e.Message}");
                uiData = null;
            }
        }

        public void ActionData(out string actionType, out string application, out Dictionary<string, string> payload)
        {
            try
            {
                if (methods == null)
                {
                    throw new NullReferenceException("no method info");
                }

                // Three slots receive the plug-in's out values in order: action type, application,
                // payload.
                object[] args = new object[3];
                methods[methodNames[2]].Invoke(realObject, args);

                actionType = (string)args[0];
                application = (string)args[1];
                payload = (Dictionary<string, string>)args[2];
                Logger.Debug($"  ActionType: [{actionType}]");
                Logger.Debug($"  Application to Launch: [{application}]");
                // A null payload throws here, and the catch then nulls all three outputs,
                // including ones already assigned.
                foreach (KeyValuePair<string, string> pair in payload)
                {
                    Logger.Debug($"  [{pair.Key} : {pair.Value}]");
                }
            }
            catch (Exception e)
            {
                Logger.Error($"Exception: {e}");
                actionType = null;
                application = null;
                payload = null;
            }
        }

        /// <summary>
        /// Hands the callback to the plug-in so it can ask for a refresh; failures are logged only.
        /// </summary>
        public void SetRefreshCallback(Action callback)
        {
            try
            {
                if (methods == null)
                {
                    throw new NullReferenceException("no method info");
                }
                Logger.Debug("");
                object[] args = new object[]{callback};

                methods[methodNames[3]].Invoke(realObject, args);
            }
            catch (Exception e)
            {
                Logger.Error($"{e.Message}");
            }
        }
    }
}
