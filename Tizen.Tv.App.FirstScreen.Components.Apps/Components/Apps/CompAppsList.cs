/*
 * Decides which child component IDs the apps list shows. If the disclaimer is agreed by default or
 * UseMode equals 1, the children are the recent layer, the ads layer and the recommend layer, in
 * that order. Otherwise the only child is the setup layer instance named TnCAgree.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public class CompAppsList : ComponentCache
    {
        public static readonly string APPS_ADS_LAYER_CLASS_ID = "s/ads.apps_layer";
        public static readonly string SETUP_LAYER_CLASS_ID = "s/setup.layer";

        public override bool GetItems(out string[] items)
        {
            items = GetAppsChildrenID();
            return true;
        }

        private string[] GetAppsChildrenID()
        {
            // If reading config or the disclaimer throws, the exception is logged and ret stays
            // null. GetItems still returns true with null items.
            string[] ret = null;
            try
            {
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.UseMode, out int useMode);
                Logger.Debug($"useMode :{useMode}");
                if (Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() || useMode == 1)
                {
                    ret = new string[] { CompAppsRecentLayer.CLASS_ID, APPS_ADS_LAYER_CLASS_ID, CompAppsRecommendLayer.CLASS_ID };
                }
                else
                {
                    // ComponentID builds a single ID from the setup class ID and the instance name
                    // TnCAgree.
                    ret = new string[] { Component.ComponentID(SETUP_LAYER_CLASS_ID, "TnCAgree") };
                }               
            }
            catch(Exception e)
            {
                Logger.Exception(e);
            }
            return ret;
        }
    }
}
