/*
 * Supplies the child IDs of the Internet component, choosing which layers appear from the preview
 * server address in the configuration. When the address is set, the recent layer comes before the
 * recommend layer; otherwise only the recommend layer is listed.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using System;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public class CompInternetList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            items = GetInternetChildrenID();
            return items != null;
        }

        private string[] GetInternetChildrenID()
        {
            Logger.Debug("");
            string[] items = null;
            try
            {
                ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.PreviewServerAddr, out var url);
                // A null or empty address means there is no recent preview, so only the recommend
                // layer is returned.
                if (url != null && url != "")
                {
                    Logger.Debug("Add Recent Preview");
                    items = new string[] { CompInternetRecentLayer.CLASS_ID, CompInternetRecommendLayer.CLASS_ID };
                }
                else// Only Recommend
                {
                    Logger.Debug("Only Recommend Preview");
                    items = new string[] { CompInternetRecommendLayer.CLASS_ID };
                }
            }
            catch (Exception e)
            {
                // If reading the config throws, items stays null, and GetItems then reports false.
                Logger.Exception(e);
            }
            return items;
        }
    }
}
