/*
 * Looks up an installed application by store id. When the application's metadata names a component
 * DLL, it loads that assembly from the package root, creates an object of type Component from it,
 * and indexes that object's public methods by name. The constructor does this in a fixed order:
 * CheckComponentMetadata sets the DLL path, IsComponent and the root path, then LoadComponent uses
 * them. WantToFocus later calls the loaded object's method of the same name by reflection and
 * reports false on any failure.
 */
namespace Tizen.Tv.App.FirstScreen.Components
{
    using Common;
    using Common.Util;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Tizen.Applications;

    public class ComponentHelper : Singleton<ExternalViewHelper>
    {
        /// <summary>
        /// The DLL_NAME prefix
        /// </summary>
        private static readonly string DLL_NAME_PREFIX = "/shared/res/";
        /// <summary>
        /// UDS DLL_NAME
        /// </summary>
        private string DLL_NAME = $"{DLL_NAME_PREFIX}FSComponent.dll";
        /// <summary>
        /// The COMPONENT_METADATA_KEY
        /// </summary>
        private readonly string COMPONENT_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-component";
        /// <summary>
        /// The COMPONENT_TYPE
        /// </summary>
        private readonly string COMPONENT_TYPE = "Component";
        /// <summary>
        /// The METHOED_WANT_TO_FOCUS
        /// </summary>
        private readonly string METHOED_WANT_TO_FOCUS = "WantToFocus";
        /// <summary>
        /// The ComponentHelper constructor 
        /// </summary>
        /// <param name="id"></param>
        public ComponentHelper(string id)
        {
            using (new CheckTime($"ComponentHelper:{id}"))
            {
                this.storeId = id;
                // CheckComponentMetadata must come first because LoadComponent reads the fields it
                // sets. IsComponent is then overwritten by the load result, so it ends true only
                // when the object was created and its methods were indexed.
                CheckComponentMetadata(storeId);
                IsComponent = LoadComponent();
            }
        }
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        ~ComponentHelper()
        {
            this.methods = null;
            this.realObject = null;
        }

        private string storeId;
        /// <summary>
        /// True if it is a component
        /// </summary>
        public bool IsComponent { get; private set; } = false;
        /// <summary>
        /// the metadata value naming the component DLL
        /// </summary>
        private string metadataValue = null;
        /// <summary>
        /// the set up preview pakage to rootPath
        /// </summary>
        private string setupPreviewPkgRootPath = null;
        private Dictionary<string, MethodInfo> methods = null;
        private object realObject = null;

        /// <summary>
        /// Any exception is logged at debug level and swallowed, and fields already set stay set.
        /// If the package lookup throws after IsComponent became true, the root path stays null and
        /// LoadComponent rejects the data.
        /// </summary>
        private void CheckComponentMetadata(string storeId)
        {
            try
            {
                var appInfo = Singleton<FSWebAppCommon>.GetInstance()
                    .GetInstalledApplicationByStoreId(storeId);

                // When no application matches the store id, appInfo is null and metadataValue
                // becomes null, so the service is not treated as a component.
                this.metadataValue = appInfo?.Metadata[COMPONENT_METADATA_KEY];
                Logger.Debug("metadataValue : " + this.metadataValue);

                if (!string.IsNullOrEmpty(this.metadataValue))
                {
                    DLL_NAME = DLL_NAME_PREFIX + metadataValue;
                    IsComponent = true;
                    Logger.Debug($"[{this.storeId}] includes [{this.metadataValue}]");
                    Package package = PackageManager.GetPackage(appInfo.PackageId);
                    this.setupPreviewPkgRootPath = package.RootPath;
                    Logger.Debug($"ROOT path: {setupPreviewPkgRootPath}");
                }
            }
            catch (Exception e)
            {
                Logger.Debug($"no data this service {this.storeId}: {e.Message}");
            }
        }

        private bool LoadComponent()
        {
            if (!IsComponent || string.IsNullOrEmpty(this.metadataValue) || string.IsNullOrEmpty(this.setupPreviewPkgRootPath))
            {
                Logger.Debug($"{this.storeId} Invalid SetupPreview data");

                return false;
            }
            try
            {
                string dllPath = this.setupPreviewPkgRootPath + DLL_NAME;
                methods = new Dictionary<string, MethodInfo>();

                realObject = AssemblyLoader.CreateByName(dllPath, COMPONENT_TYPE);
                // Method names must be unique on the loaded type. Dictionary.Add throws on a
                // repeated name, and the catch below then clears both fields and returns false.
                foreach (var method in realObject.GetType().GetMethods())
                {
                    Logger.Debug($"NAME:{method.Name}");
                    methods.Add(method.Name, method);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Error($"Exception  {this.storeId}: {e}");
                methods = null;
                realObject = null;
            }
            return false;
        }

        /// <summary>
        /// priority is placed in an argument array so the reflected method can change it by
        /// reference. The new value is copied back only when the call returns true. No loaded
        /// methods, no WantToFocus entry, or any exception from the call all give false and leave
        /// priority unchanged.
        /// </summary>
        public bool WantToFocus(ref int priority)
        {
            bool bRet = false;
            try
            {
                if (methods == null)
                    throw new NullReferenceException($"  {this.storeId} no method info");

                Logger.Debug($"{METHOED_WANT_TO_FOCUS}");
                object[] prm = new object[] { priority };

                bRet = (bool)methods[METHOED_WANT_TO_FOCUS].Invoke(realObject, prm);
                if (bRet)
                {
                    priority = (int)prm[0];
                }

                Logger.Debug($"Result: {this.storeId} {priority}, [{bRet}] ");
                
            }
            catch (Exception e)
            {
                Logger.Error($"MESSAGE  {this.storeId}:{e.Message}");
            }

            return bRet;
        }
    }
}
