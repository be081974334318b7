/*
 * Declares two contracts: a store of AppsData keyed by string that can be checked for a cache
 * file, loaded, saved and cleared, and a callback for app updates.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    interface IAppsCache
    {
        bool ExistsCacheFile();
        /// <summary>
        /// Hands the loaded entries back through the out parameter.
        /// </summary>
        void LoadCache(out Dictionary<string, AppsData> appsCache);
        void SaveCache(Dictionary<string, AppsData> appsCache);

        void ClearAllCache(bool update = true);
    }

    public interface IAppUpdate
    {
        void OnUpdateApp();
    }
}
