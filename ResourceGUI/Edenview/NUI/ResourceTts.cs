/*
 * Turns a TextType value into a localized string for text-to-speech. Each call to Text first makes
 * sure the resource assembly for the configured menu language is loaded into the default load
 * context. It then maps the enum value to a resource key and looks that key up through the
 * Resources manager using the thread's current culture. Cultures whose assembly loaded are
 * remembered in a static list so they are not loaded again. Load failures are logged, and the
 * lookup still goes ahead.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Application.Utility;
using Tizen.Tv.App.CoBA.Text.Edenview;
using System.Runtime.Loader;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public sealed class ResourceTts
    {
        /// <summary>
        /// Culture names whose resource assembly has loaded. A name is added only after
        /// LoadFromAssemblyPath returns, so a load that threw is tried again on the next Text call.
        /// </summary>
        private static List<string> dllCultures = new List<string>();

        /// <summary>
        /// Kinds of spoken text. Text maps each member to a resource key, and some members share a
        /// key.
        /// </summary>
        public enum TextType
        {
            Disable,
            Item,
            OneItem,
            MixOf,
            MixItems,
            QuickSetting,
            EditMode,
            EnterMoveModeByAddToHome,
            EnterMoveModeByMove,
            MoveStateHead,
            MoveStateEnd,
            MoveState,
            MoveCanceled,
            MoveCompleted,
            DeviceCount,
            FinishMove,
            FinishMoveCancel,
            StartMove,
            StartMoveInserting,
            HitEdgeLeft,
            HitEdgeRight,
            MovedBetween,
            Circus,
            IndexOfCircus,
            Dim,
            Tile,
            MenuOption,
            MenuOptions,
            MenuDetails_,
            Multiview_NofselectedCnt_135
        }

        /// <summary>
        /// Returns null when the lookup throws, and also when no resource set in the fallback chain
        /// has the key.
        /// </summary>
        public static string Text(TextType type)
        {
            // Captured before loading. The lookup uses the thread's current culture, which is
            // separate from the menu-language setting that picks which assembly to load.
            CultureInfo cultureInfo = CultureInfo.CurrentCulture;
            // Runs on every call, but returns early once the menu language's culture is already in
            // dllCultures.
            LoadTextResourceByCultureInfo();
            FSLogger.Debug("ETextType : " + type.ToString());
            string txtStr = null;

            // FinishMove and MoveCompleted map to the same key, as do FinishMoveCancel and
            // MoveCanceled.
            switch (type)
            {
                case TextType.Disable:
                    txtStr = "TV_SID_DISABLED";
                    break;
                case TextType.Item:
                    txtStr = "COM_ITEM";
                    break;
                case TextType.OneItem:
                    txtStr = "COM_SID_1_ITEM";
                    break;
                case TextType.MixOf:
                    txtStr = "COM_TV_SID_MIX_OF";
                    break;
                case TextType.MixItems:
                    txtStr = "COM_TV_SID_MIX_ITEMS";
                    break;
                case TextType.QuickSetting:
                    txtStr = "TV_SID_EDEN_QUICK_SETTINGS";
                    break;
                case TextType.EditMode:
                    txtStr = "TV_SID_EDIT_MODE_VG";
                    break;
                case TextType.EnterMoveModeByAddToHome:
                    // When FSSystemProperty.IsTheWall is true, this case and the MoveStateHead and
                    // MoveStateEnd cases pick a WALL_ key instead of the TV_ key.
                    if (FSSystemProperty.IsTheWall)
                    {
                        txtStr = "WALL_SID_EDEN_MIX_ADDED_END_OF_HOME_PRESS_BUTTON_BUTTON";
                    }
                    else
                    {
                        txtStr = "TV_SID_EDEN_MIX_ADDED_END_OF_HOME_PRESS_BUTTON_BUTTON";
                    }
                    break;
                case TextType.EnterMoveModeByMove:
                    txtStr = "TV_SID_EDEN_MIX_MOVIE_USING_LEFT_RIGHT_SELECT_BUTTON";
                    break;
                case TextType.MoveStateHead:
                    if (FSSystemProperty.IsTheWall)
                    {
                        txtStr = "WALL_SID_EDEN_MIX_NOW_AT_BEGINNING_HOME";
                    }
                    else
                    {
                        txtStr = "TV_SID_EDEN_MIX_NOW_AT_BEGINNING_HOME";
                    }
                    break;
                case TextType.MoveStateEnd:
                    if (FSSystemProperty.IsTheWall)
                    {
                        txtStr = "WALL_SID_EDEN_MIX_NOW_AT_END_OF_HOME";
                    }
                    else
                    {
                        txtStr = "TV_SID_EDEN_MIX_NOW_AT_END_OF_HOME";
                    }
                    break;
                case TextType.MoveState:
                    txtStr = "TV_SID_EDEN_MIX_NOW_BETWEEN_MSG";
                    break;
                case TextType.MoveCanceled:
                    txtStr = "TV_SID_EDEN_MOVE_CANCELED";
                    break;
                case TextType.MoveCompleted:
                    txtStr = "TV_SID_EDEN_MOVE_COMPLETED";
                    break;
                case TextType.DeviceCount:
                    txtStr = "TV_SID_MIX_MIX_DEVICES";
                    break;
                case TextType.FinishMove:
                    txtStr = "TV_SID_EDEN_MOVE_COMPLETED";
                    break;
                case TextType.FinishMoveCancel:
                    txtStr = "TV_SID_EDEN_MOVE_CANCELED";
                    break;
                case TextType.StartMove:
                    txtStr = "TV_SID_EDEN_START_MOVE";
                    break;
                case TextType.StartMoveInserting:
                    txtStr = "TV_SID_EDEN_START_MOVE_INSERTING";
                    break;
                case TextType.HitEdgeLeft:
                    txtStr = "TV_SID_EDEN_HIT_EDGE_LEFT";
                    break;
                case TextType.HitEdgeRight:
                    txtStr = "TV_SID_EDEN_HIT_EDGE_RIGHT";
                    break;
                case TextType.MovedBetween:
                    txtStr = "TV_SID_EDEN_MOVED_BETWEEN";
                    break;
                case TextType.Circus:
                    txtStr = "TV_SID_EDEN_CIRCUS";
                    break;
                case TextType.IndexOfCircus:
                    txtStr = "TV_SID_EDEN_INDEX_OF_CIRCUS";
                    break;
                case TextType.Dim:
                    txtStr = "TV_SID_EDEN_DIM";
                    break;
                case TextType.Tile:
                    txtStr = "TV_SID_EDEN_TILE";
                    break;
                case TextType.MenuOption:
                    txtStr = "TV_SID_EDEN_MENU_OPTION";
                    break;
                case TextType.MenuOptions:
                    txtStr = "TV_SID_EDEN_MENU_OPTIONS";
                    break;
                case TextType.MenuDetails_:
                    txtStr = "TV_SID_EDEN_MENU_DETAILS";
                    break;
                case TextType.Multiview_NofselectedCnt_135:
                    txtStr = "TV_SID_MULTIVIEW_N_SELECTED";
                    break;
                // Reached only for a value outside the declared members, for example a cast
                // integer such as (TextType)99.
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    txtStr = "SID_UNDEFINED_MALEID";
                    break;
            }

            string result = null;

            try
            {
                // ResourceManager falls back through parent cultures to the neutral resources when
                // the requested culture's set lacks the key.
                result = Resources.ResourceManager.GetString(txtStr, cultureInfo);
                FSLogger.Debug($" {cultureInfo} - {txtStr} : {result}");
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, so the caller receives null instead of an
                // exception.
                FSLogger.Exception(e);
            }
            return result;
        }

        /// <summary>
        /// Reads the menu language from config and converts it with LanguageUtil into the culture
        /// name used for both the directory and the cache entry. It then loads that culture's
        /// resource assembly once.
        /// </summary>
        private static void LoadTextResourceByCultureInfo()
        {
            try
            {
                FSConfigAdapter.StrKey scope = FSConfigAdapter.StrKey.MenuLanguage;
                FSConfigAdapter.GetInstance().GetConfigStr(scope, out var strValue);
                string cultureInfo = LanguageUtil.ConvertTizenLocaleToDotnetLocale(strValue);

                // Skips the load when this culture's assembly was loaded by an earlier call.
                if (dllCultures.Contains(cultureInfo))
                {
                    FSLogger.Debug("[" + cultureInfo + "] resource already loaded");
                    return;
                }
                // SHARED_LIB_PATH already ends in '/', so for a culture such as fr-FR the result
                // is BASE_PATH + "/shared/res//fr-FR/". File system paths accept the doubled
                // slash.
                string resPath = Globals.SHARED_LIB_PATH + "/" + cultureInfo + "/";

                FSLogger.Debug("Load dll path : " + resPath);

                // LoadFromAssemblyPath throws when the file is missing or cannot be loaded, so
                // those cases land in the catch below.
                Assembly dll = AssemblyLoadContext.Default.LoadFromAssemblyPath(resPath + Globals.TEXT_RESOURCE_LOCAL_DLL);

                if (dll == null)
                {
                    FSLogger.Error("Failed LoadFromAssemblyPath");
                    return;
                }

                FSLogger.Error(dll.FullName??"");

                // Recorded only after a successful load, so the early return above skips reloading
                // this culture on later calls.
                dllCultures.Add(cultureInfo);

            }
            catch (Exception e)
            {
                // Failures here, including a config read or locale conversion error, are logged
                // and swallowed, so Text still attempts the lookup.
                FSLogger.Error(e);
            }
        }
    }
}
