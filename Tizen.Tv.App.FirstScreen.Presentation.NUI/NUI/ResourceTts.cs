/*
 * Maps each ETextType value to a localized string from the Resources class through a single static
 * lookup. Every call is logged, and any value without its own case falls through to a shared
 * fallback string.
 */
using Tizen.Tv.App.FirstScreen.Common;

using Resources = Tizen.Tv.App.FirstScreen.Text.Resources;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public sealed class ResourceTts
    {
        /// <summary>
        /// Only Disable through EditMode have cases in Text. IndexInfo, Menu, MenuItemDescribe and
        /// MenuItemLast return the fallback string.
        /// </summary>
        public enum ETextType
        {
            Disable,
            Item,
            OneItem,
            MixOf,
            MixItems,
            QuickSetting,
            EditMode,
            IndexInfo,
            Menu,
            MenuItemDescribe,
            MenuItemLast,
        }

        /// <summary>
        /// Each matched case returns straight out of the switch, so the code below it runs only for
        /// unmatched values.
        /// </summary>
        public static string Text(ETextType type)
        {
            Logger.Debug("ETextType : " + type.ToString());

            switch (type)
            {
                case ETextType.Disable:
                    return Resources.TV_SID_DISABLED;

                //Item
                case ETextType.Item:
                    return Resources.COM_ITEM;

                case ETextType.OneItem:
                    return Resources.COM_SID_1_ITEM;

                case ETextType.MixOf:
                    return Resources.COM_TV_SID_MIX_OF;

                case ETextType.MixItems:
                    return Resources.COM_TV_SID_MIX_ITEMS;
                // QUICKSETTING
                case ETextType.QuickSetting:
                    return Resources.TV_SID_EDEN_QUICK_SETTINGS;

                // VIDEOGRID
                case ETextType.EditMode:
                    return Resources.TV_SID_EDIT_MODE_VG;
            }

            // Unmatched values, including casts of numbers outside the enum, are logged and given
            // the undefined string rather than null.
            Logger.Debug("Wrong type !!! : " + type.ToString());
            return Resources.SID_UNDEFINED_MALEID;
        }
    }
}
