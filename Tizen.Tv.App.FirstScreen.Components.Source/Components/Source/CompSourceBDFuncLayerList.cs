/*
 * Lists the layer's child IDs: one per funcItems key, each combined with
 * CompSourceBDFunction.CLASS_ID, so every key becomes a function component whose instance ID is
 * that key.
 */
using System.Linq;
using Tizen.Tv.App.FirstScreen.Components.Source;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    internal class CompSourceBDFuncLayerList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            items = new string[CompSourceBDFuncLayer.funcItems.Count];
            items = CompSourceBDFuncLayer.funcItems.Select(kvp => Component.ComponentID(CompSourceBDFunction.CLASS_ID, kvp.Key)).ToArray();

            return true;
        }
    }

}
