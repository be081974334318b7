/*
 * Chooses the child component IDs for the Apps panel. When the default disclaimer is agreed, or
 * the device is in store mode, it returns the recent, ads and recommend layers. Otherwise it
 * returns only the TnC setup layer.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using System;

namespace Tizen.Tv.App.CoBA.Components.Apps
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

        /// <summary>
        /// If either state check throws, the exception is logged and null is returned. GetItems
        /// still reports success with null items.
        /// </summary>
        private string[] GetAppsChildrenID()
        {
            string[] items = null;
            try
            {
                var isStoreMode = AppsCommon.GetInstance().IsStoreMode();
                if (Disclaimer.GetInstance().IsDisclaimerAgreeDefault() || isStoreMode)
                {
                    items = new string[] { CompAppsRecentLayer.CLASS_ID, APPS_ADS_LAYER_CLASS_ID, CompAppsRecommendLayer.CLASS_ID };
                }
                else
                {
                    // Builds a combined ID from the setup layer class and the instance "TnCAgree".
                    items = new string[] { Component.ComponentID(SETUP_LAYER_CLASS_ID, "TnCAgree") };
                }
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }

            return items;
        }
    }
}
