/*
 * Supplies the layer's child class IDs to ComponentCache by copying the list from whichever
 * LayerListCreator the factory returns into an array.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Components;


namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class CompSettingLayerList : ComponentCache
    {
        /// <summary>
        /// Returns false with items set to null when there is no creator or the creator gives a
        /// null or empty list. Otherwise it returns true with every ID in list order, for example 7
        /// IDs from LayerListCreatorCn when senior mode is off.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            LayerListFactory factory = new LayerListFactory();
            LayerListCreator instance = factory.LayerListCreatorInstance();

            if (instance == null)
            {
                items = null;
                return false;
            }

            List<string> list = instance.ComponentList();
            if (list == null)
            {
                items = null;
                return false;
            }

            if( list.Count <= 0 )
            {
                items = null;
                return false;
            }

            items = new string[list.Count];
            for (int n = 0; n < list.Count; n++)
            {
                items[n] = list[n];
            }
            return true;
        }


    }
}
