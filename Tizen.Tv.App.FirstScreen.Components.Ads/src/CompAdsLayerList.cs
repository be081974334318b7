/*
 * Supplies exactly one child, the CompAdsPreview component ID built from the instanceId given at
 * construction, and always returns true.
 */
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    public sealed class CompAdsLayerList : ComponentCache
    {
        string instanceId;

        public CompAdsLayerList(string instanceId)
        {
            this.instanceId = instanceId;
        }

        public override bool GetItems(out string[] items)
        {
            items = new string[1] { Component.ComponentID(CompAdsPreview.CLASS_ID, instanceId) };
            return true;
        }
    }
} // Tizen.Tv.App.FirstScreen.Components.Ads
