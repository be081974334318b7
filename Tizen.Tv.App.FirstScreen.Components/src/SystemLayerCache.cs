/*
 * Builds the ordered list of app IDs for the system layer cache and sets the cache filename.
 * Reset, optionally after deleting the cache file under DB.PATH_DATA, reads app IDs one per line
 * from a fixed text file. If that yields no lines, it builds a default list from fixed entries,
 * plus entries that depend on an installed package and on two config flags. Errors are logged
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using static Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class SystemLayerCache : LayerCache
    {
        /// <summary>
        /// Relative name; it is joined to DB.PATH_DATA when the file is deleted.
        /// </summary>
        private static readonly string FILENAME = ".systemLayerCache";
        /// <summary>
        /// Absolute path of a text file holding one app ID per line, which overrides the default
        /// list.
        /// </summary>
        private static readonly string FN_SYSTEM = "/home/owner/share/voltapps/firstscreen_data/MakeSystemLayer.txt";

        public SystemLayerCache()
        {
            // The constructor never deletes the cache file; it only reloads the app list.
            Reset(false);
        }

        /// <summary>
        /// Reset is public, so calling it again with force set deletes the cache file and rebuilds
        /// the list.
        /// </summary>
        public void Reset(bool force = false)
        {
            if (force)
            {
                try
                {
                    // Deletes using the filename currently set, which is assigned just below. On a
                    // first call with force, filename holds whatever LayerCache gave it.
                    FileInfo file = new FileInfo(DB.PATH_DATA + filename);
                    file.Delete();
                }
                catch (Exception e)
                {
                    Logger.Error("ERROR:" + e.Message);
                }
            }

            try
            {
                // Set before reading, so any later forced reset deletes this file.
                filename = FILENAME;
                FileInfo fileSystem = new FileInfo(FN_SYSTEM);
                List<string> sl = new List<string>();

                if (fileSystem.Exists)
                {
                    try
                    {
                        using (FileStream fs = fileSystem.Open(FileMode.Open))
                        {
                            using (StreamReader sr = new StreamReader(fs))
                            {
                                // Every line is kept as an app ID, blank lines included, in file
                                // order.
                                while (sr.EndOfStream != true)
                                {
                                    var ss = sr.ReadLine();
                                    sl.Add(ss);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error("ERROR:" + e.Message);
                    }
                }
                //2020_1209: com.quavilor.tv.register-home add sa addapp in cache list
                if (sl.Count == 0)
                {
                    List<string> list = new List<string>();
                    // The notification entry is added only when that package is installed, and it
                    // then comes first.
                    if (CommonApp.IsInstalled("com.quavilor.tv.notification-app"))
                    {
                        list.Add("s/notification");
                    }
                    list.Add("s/setting");
                    list.Add("s/source");
                    list.Add("s/search");
                    list.Add("s/apps");

                    ConfigAdapter.GetInstance().GetConfigBool(EBoolKey.FrameTv, out var art);
                    ConfigAdapter.GetInstance().GetConfigBool(EBoolKey.AmbientScreenSupport, out var ambient);

                    Logger.Debug($"FrameTV:{art} {ambient}");

                    // Ambient comes before art. With both flags set and notification absent, the
                    // list is setting, source, search, apps, ambient, art, ads: seven entries.
                    if (ambient)
                    {
                        list.Add(Component.ComponentID("s/nativeapp", "org.tizen.ambientapp"));
                    }
                    if (art)
                    {
                        list.Add(Component.ComponentID("s/nativeapp", "org.tizen.art-app"));
                    }
                    list.Add("s/ads");
                    this.applist = list;
                    //2020_1209: com.quavilor.tv.register-home add sa addapp in cache list
                }
                else
                {
                    this.applist = sl;
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
    }
}
