using System;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Holds one static cache for the package lookup, kept for the last package id checked, so a
    /// different id is looked up again.
    /// </summary>
    internal class ComponentInstaller
    {
        /// <summary>
        /// true when the result of the package lookup is cached
        /// </summary>
        internal static bool existsCache = false;

        /// <summary>
        /// cached lookup result: true when the package exists
        /// </summary>
        internal static bool existsPackage = false;

        /// <summary>
        /// package id whose lookup result is cached
        /// </summary>
        private static string cachedPackageId = null;

        /// <summary>
        /// check whether component id exists
        /// version comparison has not been implemented
        /// </summary>
        public static bool ExistComponentByPackageId(string packageId)
        {
            FSLogger.Debug("ExistComponentByPackageId");
            try
            {
                FSLogger.Debug($"existsCache:{existsCache}");
                // A cached result is returned without looking up packageId again when it was
                // cached for the same id.
                if (existsCache && cachedPackageId == packageId)
                {
                    return existsPackage;
                }

                // The result is unused; GetPackage throws when the package is missing, so reaching
                // the next line means it exists.
                var package = PackageManager.GetPackage(packageId);
                existsPackage = true;
            }
            // There is no exception only when there is a package
            catch (Exception ex)
            {
                FSLogger.Debug(ex.Message);
                existsPackage = false;
            }

            // Failed lookups are cached too, so a missing package is not looked up again until an
            // install or uninstall resets the cache.
            cachedPackageId = packageId;
            existsCache = true;
            return existsPackage;
        }
        
        /// <summary>
        /// install a tpk component from its path
        /// path : /usr/apps/xxxxyyyy/res/coba/package.tpk
        /// </summary>
        public static bool InstallTpkComponent(string packageId, string path)
        {
            try
            {
                FSLogger.Debug("InstallTpkComponent");
                // A null or empty packageId skips the existence check and always attempts the
                // install.
                if (!string.IsNullOrEmpty(packageId))
                {
                    var exist = ExistComponentByPackageId(packageId);
                    FSLogger.Debug($"exist:{exist}");
                    if (exist)
                    {
                        // already exists
                        return false;
                    }
                }

                var state = PackageManager.Install(path, PackageType.Tpk);
                FSLogger.Debug($"path:{path} state:{state}");
                if (!state)
                {
                    // install fail
                    return false;
                }

                // Resetting the cache makes the next lookup see the new package instead of a
                // cached "missing".
                existsCache = false;
                return true;
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// delete an tpk component
        /// </summary>
        public static void UninstallTpkComponent(string packageId)
        {
            try
            {
                FSLogger.Debug("UninstallTpkComponent");
                var exist = ExistComponentByPackageId(packageId);
                FSLogger.Debug($"exist:{exist}");
                if (!exist)
                {
                    // not exist, return
                    return;
                }

                // The callback reports completion later; a true return value only means the
                // request was accepted.
                var state = PackageManager.Uninstall(packageId, UninstallEventCallback);
                FSLogger.Debug($"packageId:{packageId} state:{state}");
                if (!state)
                {
                    // uninstall fail
                    return;
                }

                // Reset so the next lookup queries the package manager again.
                existsCache = false;
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex.Message);
            }

        }

        private static void UninstallEventCallback(string type, string packageId, PackageEventType eventType,
            PackageEventState eventState, int progress)
        {
            // Only the completed state is logged; progress and failure events are ignored.
            if (eventState == PackageEventState.Completed)
            {
                FSLogger.Debug(packageId + " Delete Completed!!!!!!!!!!!!!!!!!!!!!");
            }
        }
    }
}
