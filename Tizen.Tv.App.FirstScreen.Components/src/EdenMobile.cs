using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /// <summary>
    /// The launcher entries the mobile remote (rcr-device) lists, one per tile: AppListManagerST
    /// writes them to edenLaunchList.txt whenever the row changes.
    /// </summary>
    public static class EdenMobile
    {
        /// <summary>
        /// The entry of the tile with this instance id (a web app's store id, or a tile's own id),
        /// from what the launcher keeps for it: the preview title and icon under the id and, for an
        /// installed web app, its app id and lock state. The position is left to the caller.
        /// </summary>
        public static void EdenMobileLauncher(string id, out EdenMobileLaunchers launcher)
        {
            launcher = new EdenMobileLaunchers();
            launcher.id = id;
            launcher.appId = id;
            launcher.launcherType = "LAUNCHER";

            PreviewManager pm = new PreviewManager();
            string title = null;
            if (pm.Get(id, "title", ref title))
            {
                launcher.name = title;
            }
            string icon = null;
            if (pm.Get(id, "unfocused_icon", ref icon))
            {
                launcher.icon = icon;
            }

            FSWebAppCommon webAppCommon = Singleton<FSWebAppCommon>.GetInstance();
            string appId = null;
            if (webAppCommon.GetAppId(id, ref appId) && !string.IsNullOrEmpty(appId))
            {
                launcher.appId = appId;
                launcher.appType = "volt_app";
                launcher.isLock = webAppCommon.LockStatus(id);
            }
            Logger.Debug($"id:{id}, appId:{launcher.appId}, name:{launcher.name}");
        }
    }
}
