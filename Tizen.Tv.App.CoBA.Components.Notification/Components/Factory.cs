/*
 * Registers the notification component with the component version manager under its class id,
 * paired with its allocator and version 2. It then loads two resource assemblies from the
 * package's shared resource folder into the default load context, at most once per factory.
 */
using System;
using System.Runtime.Loader;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components {
    public class Factory : IComponentFactory {

        private bool flagLoadResource = false;

        public bool GetComponents(ref ComponentVersionManager cvm) {
            FSLogger.Debug("Ver2", "GetComponents");
            cvm.Add(Notification.CompNotification.CLASS_ID,
                    new ComponentAgent(Notification.CompNotification.Alloc, 2)); // Ver.2
            // This runs on every GetComponents call, and the flag turns repeat calls into a no-op.
            LoadResources();
            return true;
        }

        private void LoadResources() {
            if (flagLoadResource) { // First Time Flag
                FSLogger.Debug("Already loaded", "LoadResources");
            } else {
                try {
                    FSLogger.Debug("LoadResources", "LoadResources");
                    string sharedResPath = Notification.Globals.SHARED_LIB_PATH;
                    FSLogger.Debug("Load dll path : " + sharedResPath);
                    // The folder path already ends with a slash, so plain concatenation gives a
                    // full file path.
                    AssemblyLoadContext.Default.LoadFromAssemblyPath(sharedResPath + Notification.Globals.RESOURCE_LOGIC_DLL);
                    FSLogger.Debug("Load dll path : " + sharedResPath);
                    AssemblyLoadContext.Default.LoadFromAssemblyPath(sharedResPath + Notification.Globals.TEXT_RESOURCE_DLL);
                    // The flag is set only after both loads succeed, so a throw leaves it false
                    // and a later call retries both loads.
                    flagLoadResource = true;
                    FSLogger.Debug("resource load done");
                }
                catch (Exception e) {
                    // The error is logged and not rethrown, so GetComponents still returns true.
                    FSLogger.Error("Exception: " + e.Message);
                }
            }
        }
    }
}
