/*
 * Loads an optional plug-in component for an installed web app and calls its WantToFocus method
 * through reflection. The constructor first looks up the app's metadata by store ID; a non-empty
 * value names a DLL under /shared/res/ in the app's package root. LoadComponent then creates the
 * type named Component from that DLL and indexes its public methods by name. Any load failure
 * leaves methods and realObject null and IsComponent false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ComponentHelper
    {
        private readonly string COMPONENT_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-component";
        private static readonly string DLL_NAME_PREFIX = "/shared/res/";
        private readonly string COMPONENT_TYPE = "Component";
        /// <summary>
        /// Default DLL path; it is replaced when the metadata supplies a file name.
        /// </summary>
        private string DLL_NAME = $"{DLL_NAME_PREFIX}FSComponent.dll";
        private readonly string METHOED_WANT_TO_FOCUS = "WantToFocus";
        /// <summary>
        /// Public methods of the loaded object, keyed by name. Null before loading or after a load
        /// failure.
        /// </summary>
        private Dictionary<string, MethodInfo> methods = null;
        private object realObject = null;

        // check metadata //
        public bool IsComponent { get; private set; } = false;
        private string storeId;
        private string metadataValue = null;
        private string setupPreviewPkgRootPath = null;

        public ComponentHelper(string id)
        {
            using (new CheckTime("ComponentHelper:" + id))
            {
                storeId = id;

                CheckComponentMetadata(storeId);
                IsComponent = LoadComponent();
            }
        }

        ~ComponentHelper()
        {
            methods = null;
            realObject = null;
        }

        /// <summary>
        /// Any exception is logged at debug level and leaves the fields as they were, so
        /// LoadComponent will then refuse to load.
        /// </summary>
        private void CheckComponentMetadata(string storeId)
        {
            try
            {
                Tizen.Applications.ApplicationInfo appInfo = Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(storeId);

                metadataValue = appInfo?.Metadata[COMPONENT_METADATA_KEY];
                FSLogger.Debug("metadataValue : " + metadataValue);

                if (!string.IsNullOrEmpty(metadataValue))
                {
                    DLL_NAME = DLL_NAME_PREFIX + metadataValue;
                    IsComponent = true;
                    FSLogger.Debug("[" + storeId + "] includes [" + metadataValue + "]");

                    setupPreviewPkgRootPath = FSPackageManagerAgent.GetInstance().Path(appInfo.PackageId);
                    FSLogger.Debug("ROOT path: " + setupPreviewPkgRootPath);
                }
            }
            catch (Exception e)
            {
                FSLogger.Debug("no data this service " + storeId + ": " + e.Message);
            }
        }

        private bool LoadComponent()
        {
            // All three results of CheckComponentMetadata are required. The full path is the
            // package root, then /shared/res/, then the metadata value.
            if (IsComponent == false || string.IsNullOrEmpty(metadataValue) || string.IsNullOrEmpty(setupPreviewPkgRootPath))
            {
                FSLogger.Debug(storeId + " Invalid SetupPreview data");
                return false;
            }

            try
            {
                string pkgPath = setupPreviewPkgRootPath + DLL_NAME;

                methods = new Dictionary<string, MethodInfo>();

                realObject = AssemblyLoader.CreateByName(pkgPath, COMPONENT_TYPE);

                foreach (MethodInfo mi in realObject.GetType().GetMethods())
                {
                    FSLogger.Debug("NAME:" + mi.Name);
                    // Dictionary.Add throws on a second method with the same name, such as an
                    // overload. That exception goes to the catch below, and the load returns
                    // false.
                    methods.Add(mi.Name, mi);
                }

                return true;
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception  {storeId}: {e}");
                methods = null;
                realObject = null;
            }
            return false;
        }

        /// <summary>
        /// Passes priority in an object array so the invoked method can change it; the new value is
        /// copied back only when the call returns true. Any failure, including an unloaded
        /// component or a missing WantToFocus entry, is logged and returns false with priority
        /// unchanged.
        /// </summary>
        public bool WantToFocus(ref int priority)
        {
            bool isCorrect = false;

            try
            {
                if (methods == null)
                {
                    throw new NullReferenceException("  " + storeId + " no method info");
                }
                FSLogger.Debug(METHOED_WANT_TO_FOCUS ?? "");

                object[] arg = { priority };
                isCorrect = (bool)methods[METHOED_WANT_TO_FOCUS].Invoke(realObject, arg);
                if (isCorrect)
                {
                    priority = (int)arg[0];
                }

                FSLogger.Debug($"Result: {storeId} {priority}, [{isCorrect}] ");
            }
            catch (Exception e)
            {
                FSLogger.Error("MESSAGE  " + storeId + ":" + e.Message);
            }

            return isCorrect;
        }
    }
}
