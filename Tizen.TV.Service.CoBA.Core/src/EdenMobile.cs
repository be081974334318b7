// CoBA's mobile launcher export, built from FirstScreen's EdenMobile (001) in CoBA's namespace.
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class AppDatas
    {
        public string id;
        public string name;
        public string nameSID;

        public string appId;
        public string appType;
        public string icon;
        public string launcherNormalIcon;
        public string launcherType;

        public string title;
        public string subtitle;

        public string action_play_url;
        public string aciton_type;

        public bool isLock;
    }

    public sealed class EdenMobileAccelerators
    {
        public string title;
        public string titleSID;

        public List<AppDatas> appDatas;

        public IconSize iconSize;

        public class IconSize
        {
            public int w;
            public int h;
        }
    }

    public sealed class EdenMobileLaunchers
    {
        public int position;

        public string id;
        public string appId;
        public string appType;
        public string name;
        public string icon;
        public string launcherType;

        public List<EdenMobileAccelerators> accelerators;
        public bool isLock;
    }

    public sealed class EdenLauncher
    {
        public List<EdenMobileLaunchers> launcher;
        public int launcherCount;
    }	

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

            WebAppCommon webAppCommon = Singleton<WebAppCommon>.GetInstance();
            string appId = null;
            if (webAppCommon.GetAppId(id, ref appId) && !string.IsNullOrEmpty(appId))
            {
                launcher.appId = appId;
                launcher.appType = "volt_app";
                launcher.isLock = webAppCommon.LockStatus(id);
            }
            FSLogger.Debug($"id:{id}, appId:{launcher.appId}, name:{launcher.name}");
        }
    }
}
