/*
 * Maps text-to-speech related ETextType values to localized Resources strings through one switch
 * that holds no state.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class ResourceTts
    {
        #region Enumeration
        public enum ETextType
        {
            Disable,
            Item,
            MixOf,
            MixItems,
            QuickSetting
        }
        #endregion

        #region Text
        static public string Text(ETextType type)
        {
            // Every call is logged, and a value with no case is logged again below.
            Logger.Debug("ETextType : " + type.ToString());
            switch (type)
            {
                case ETextType.Disable :
                    return Resources.TV_SID_DISABLED;
                case ETextType.Item :
                    return Resources.COM_ITEM;
                case ETextType.MixOf :
                    return Resources.COM_TV_SID_MIX_OF;
                case ETextType.MixItems :
                    return Resources.COM_TV_SID_MIX_ITEMS;
                case ETextType.QuickSetting :
                    return Resources.TV_SID_EDEN_QUICK_SETTINGS;
                // Only integers cast outside the five members reach this branch. They get the
                // undefined label rather than an empty string, as ResourceLanguage.Text does.
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return Resources.SID_UNDEFINED_MALEID;
            }
        }
        #endregion
    }
}
