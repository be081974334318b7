/*
 * Chooses the children of the search tile from the default disclaimer agreement. With agreement,
 * it returns the music-ID layer and the search layer. Without it, it returns a single setup layer
 * with the instance "TnCAgree".
 */
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public sealed class CompSearchList : ComponentCache
    {
        public static readonly string SETUP_LAYER_CLASS_ID = "s/setup.layer";
        
        //Music ID Constants
        public static readonly string COMP_MUSICID_LAYER_CLASS_ID = "s/musicid.layer";

        public override bool GetItems(out string[] items)
        {
            if (Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                // These two entries are plain class IDs used as they are, unlike the setup entry,
                // which goes through ComponentID.
                items = new string[2] { COMP_MUSICID_LAYER_CLASS_ID, CompSearchLayer.CLASS_ID };
            }
            else
            {
                items = new string[1] { Component.ComponentID(SETUP_LAYER_CLASS_ID, "TnCAgree") };
            }
            return true;
        }
    }
}
