/*
 * Gives the Internet component two fixed children, the recent layer and then the recommend layer.
 * GetItems returns false only if building the array threw and left it null.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public class CompInternetList : ComponentCache
    {

        public override bool GetItems(out string[] items)
        {
            items = GetInternetChildrenID();
            return (items != null);
        }

        private string[] GetInternetChildrenID()
        {
            FSLogger.Debug("");
            string[] items = null;
            try
            {
                items = new string[] {CompInternetRecentLayer.CLASS_ID, CompInternetRecommendLayer.CLASS_ID };
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return items;
        }
    }
}
