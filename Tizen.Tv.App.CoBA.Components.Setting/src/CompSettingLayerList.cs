/*
 * Builds the setting layer's item list by asking LayerListFactory for a creator chosen by display
 * type and region, then copying that creator's class ids into an array.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingLayerList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            var layerListFactory = new LayerListFactory();
            LayerListCreator layerListCreator = layerListFactory.LayerListCreatorInstance();
            // A null creator or a null list gives null items and false.
            if (layerListCreator == null) {
                items = null;
                return false;
            } else {
                List<string> componentList = layerListCreator.ComponentList();
                if (componentList == null) {
                    items = null;
                    return false;
                } else if (componentList.Count > 0) {
                    items = new string[componentList.Count];
                    for (int i = 0; i < componentList.Count; i++){
                        items[i] = componentList[i];
                    }
                    return true;
                } else {
                    items = null;
                    return false;
                }
            }
        }
    }
}
