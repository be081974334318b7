/*
 * Defines data holders for launcher and accelerator records, with an icon size. It also defines a
 * component whose sub-components come from a system layer cache. The component exposes that
 * cache's app list and reset. It also collects launcher records from every child component that
 * implements IEdenMobile.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components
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

    public class ComponentSystemLayer : Component
    {
	    public static readonly string CLASS_ID = "s/system.layer";

        /// <summary>
        /// One cache instance is shared by this component and the CompSystemLayerCache given to its
        /// control, so a Reset here affects what the control later reads.
        /// </summary>
        SystemLayerCache  layerSystem   = new SystemLayerCache();

        public ComponentSystemLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompSystemLayerCache(layerSystem));
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new ComponentSystemLayer(parent, instanceId);
        }

        public string[] AppList()
        {
            return layerSystem.AppList();
        }

        /// <summary>
        /// The force argument is not used; the cache is always reset with true.
        /// </summary>
        public void ReloadSmartHub(bool force = false)
        {
            layerSystem.Reset(true);
        }

        /// <summary>
        /// Appends to the caller's list rather than replacing it, numbering positions on from the
        /// list's current count. A child that is not IEdenMobile, or that returns null, is skipped
        /// without using up a position. Example: a list already holding 2 entries and three
        /// children, of which the second returns null, gets new entries at positions 2 and 3.
        /// </summary>
        public void GetEdenMobileAllData(ref List<EdenMobileLaunchers> list)
        {
            int position = list.Count;

            // Iterates the control's current child list, so the result reflects whatever
            // sub-components have been created at the time of the call.
            foreach (Component comp in m_control.listComponent)
            {
                Logger.Debug(string.Format("comp.ID:{0}", comp.ID));

                IEdenMobile data = comp as IEdenMobile;

                if (data != null)
                {
                    Logger.Debug("data is not null!");
                    EdenMobileLaunchers edenMobileData = data.EdenMobileAllData();

                    if (edenMobileData != null)
                    {
                        edenMobileData.position = position++;
                        list.Add(edenMobileData);
                    }
                    else
                    {
                        Logger.Debug("edenMobileData data is null!");
                    }
                }
                else
                {
                    Logger.Debug("data is null!");
                }
            }
        }
  }
}
