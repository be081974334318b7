// CoBA's system layer (s/system.layer, the launcher's system group), built from FirstScreen's ComponentSystemLayer,
// SystemLayerCache and CompSystemLayerCache (001) in CoBA's namespace.
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public class ComponentSystemLayer : ComponentSystemLayerBase
    {
        SystemLayerCache layerSystem = new SystemLayerCache();

        public ComponentSystemLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompSystemLayerCache(layerSystem));
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new ComponentSystemLayer(parent, instanceId);
        }

        public override void ReloadSmartHub(bool force = false)
        {
            layerSystem.Reset(true);
        }

        /// <summary>
        /// Hands on the children that can say what they launch, in the layer's order.
        /// </summary>
        public override void GetEdenMobileAllData(ref List<IEdenMobile> list)
        {
            foreach (Component comp in m_control.listComponent)
            {
                if (comp is IEdenMobile data)
                    list.Add(data);
            }
        }
    }

    internal class SystemLayerCache : LayerCache
    {
        private static readonly string FILENAME = ".systemLayerCache";
        private static readonly string FN_SYSTEM = "/home/owner/share/voltapps/firstscreen_data/MakeSystemLayer.txt";

        public SystemLayerCache()
        {
            Reset(false);
        }

        /// <summary>
        /// The system tiles: one ID a line of MakeSystemLayer.txt, else the default group.
        /// </summary>
        public void Reset(bool force = false)
        {
            if (force)
            {
                try
                {
                    new FileInfo(DB.PATH_DATA + filename).Delete();
                }
                catch (Exception e)
                {
                    FSLogger.Error("ERROR:" + e.Message);
                }
            }

            try
            {
                filename = FILENAME;
                FileInfo fileSystem = new FileInfo(FN_SYSTEM);
                List<string> sl = new List<string>();

                if (fileSystem.Exists)
                {
                    using (StreamReader sr = new StreamReader(fileSystem.OpenRead()))
                    {
                        while (sr.EndOfStream != true)
                        {
                            sl.Add(sr.ReadLine());
                        }
                    }
                }
                if (sl.Count == 0)
                {
                    List<string> list = new List<string>();
                    if (CommonApp.IsInstalled("com.quavilor.tv.notification-app"))
                    {
                        list.Add("s/notification");
                    }
                    list.Add("s/setting");
                    list.Add("s/source");
                    list.Add("s/search");
                    list.Add("s/apps");

                    FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.FrameTv, out var art);
                    FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.AmbientScreenSupport, out var ambient);
                    if (ambient)
                    {
                        list.Add(Component.ComponentID("s/nativeapp", "org.tizen.ambientapp"));
                    }
                    if (art)
                    {
                        list.Add(Component.ComponentID("s/nativeapp", "org.tizen.art-app"));
                    }
                    list.Add("s/ads");
                    applist = list;
                }
                else
                {
                    applist = sl;
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }

    internal class CompSystemLayerCache : ComponentCache
    {
        private SystemLayerCache layerSystem = null;

        public CompSystemLayerCache(SystemLayerCache cache)
        {
            layerSystem = cache;
        }

        public override bool GetItems(out string[] items)
        {
            items = layerSystem.AppList();
            return true;
        }
    }
}
