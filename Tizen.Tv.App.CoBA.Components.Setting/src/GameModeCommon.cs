/*
 * Shared game mode checks used by the setting menu items. ShowDisableInfomation decides whether a
 * game mode action must be blocked, and if so it shows either the generic disable message or a
 * game-mode "not available" box. FlagSupportAutoMode reads the auto-switching config, the current
 * source and the source list to decide whether auto game mode applies to the connected device.
 * Both methods log and swallow exceptions, so callers always get a boolean back.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.Settings;
using Tizen.TV.Service.SourceList;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class GameModeCommon
    {
        /// <summary>
        /// Returns true when a message has been shown and the caller should stop. It returns false
        /// only when the settings service is ready and one of GAME_MODE, GAME_MODE_AUTO or
        /// GAME_MODE_SETTING is enabled, checked in that order.
        /// </summary>
        public static bool ShowDisableInfomation()
        {
            if (Tizen.TV.Service.Settings.Settings.FlagServiceReady())
            {
                bool flagEnableReason;
                // An early false needs both the call result and the out reason to be true. A
                // successful lookup with a false reason falls through to the next check.
                if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.GAME_MODE, out flagEnableReason))
                {
                    if (flagEnableReason == true) return false;
                }

                if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.GAME_MODE_AUTO, out flagEnableReason))
                {
                    if (flagEnableReason == true) return false;
                }

                if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.GAME_MODE_SETTING, out flagEnableReason))
                {
                    if (flagEnableReason == true) return false;
                }
            }
            else
            {
                // If the settings service isn't ready, none of the menu checks run and the generic
                // disable message is shown.
                CompSettingCommon.ShowDisableMessage();
                return true;
            }

            try
            {
                using (new CheckDeadlock("Check See Color", "ShowDisableInfomation"))
                {
                    // Starts as an out-of-range value so that a failed lookup never compares equal
                    // to Source.TV.
                    Source currentSource = (Source)(-1);
                    var sourceControl = TVServiceAPI.Instance().CreateSourceControl((Profile)1, 0);
                    sourceControl.GetCurrentSourceInfo(ref currentSource);

                    FSLogger.Debug($"currentSource: {currentSource}");

                    // On the TV source the picture mode is not read, and flow falls through to the
                    // not-available box below.
                    if (currentSource != Source.TV)
                    {
                        Tizen.TV.System.Avoc.LibavocEnum.AvocPictureModee avocPictureMode;
                        Tizen.TV.Service.CoBA.Core.Util.Picture.GetCurrentPictureMode(out avocPictureMode);

                        FSLogger.Debug($"avocPictureMode: {avocPictureMode}");

                        if (avocPictureMode == Tizen.TV.System.Avoc.LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_SEE_COLOR)
                        {
                            CompSettingCommon.ShowDisableMessage();
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure in the source or picture lookups is only logged. Flow then reaches the
                // not-available box, so the method still returns true.
                FSLogger.Exception(e);
            }

            // Reached when no menu is enabled and the see-color case did not apply. It shows a box
            // titled with the game mode text, the not-available text and a single OK button.
            string dp = ResourceGameMode.Text(ResourceGameMode.TextType.NotAvailable);
            List<MessageBox.Button> buttons = new List<MessageBox.Button> { new MessageBox.Button(ResourceGameMode.Text(ResourceGameMode.TextType.Ok))};
            string title = ResourceGameMode.Text(ResourceGameMode.TextType.GameMode);
            MessageBox messageBox = new MessageBox(title, dp, buttons, 0, DimType.Transparent);
            messageBox.Show();
            return true;
        }

        /// <summary>
        /// Returns true only if auto switching is configured nonzero and a source-list entry for
        /// the current source has a recognised console name. Every failed lookup or caught
        /// exception returns false.
        /// </summary>
        public static bool FlagSupportAutoMode()
        {
            try
            {
                int gameMode;
                if (!FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.GameModeAutoSwitching, out gameMode))
                {
                    FSLogger.Debug("Get IntKey.GameMode is failed");
                    return false;
                }

                FSLogger.Debug($"gameMode, 0 do not support Auto, 1,2,3 support Auto: {gameMode}");

                // Only 0 disables auto support, and any nonzero value moves on to the source
                // checks.
                if (gameMode == 0)
                {
                    return false;
                }

                if (!SourceManager.GetInstance().IsSourceServiceReady())
                {
                    FSLogger.Debug("SourceServiceReady is not ready");
                    return false;
                }

                Source currentSource = (Source)(-1);
                var sourceControl = TVServiceAPI.Instance().CreateSourceControl((Profile)1, 0);
                // A result of 0 or below is treated as failure, so currentSource is only used
                // after a positive result.
                if (sourceControl.GetCurrentSourceInfo(ref currentSource) <= 0)
                {
                    FSLogger.Debug("GetCurrentSourceInfo is failed");
                    return false;
                }

                FSLogger.Debug($"currentSource: {currentSource}, as int: {(int)currentSource}");

                List<SourceItem> sourceList;
                using (new CheckDeadlock("SourceList.GetSourceList", "FlagSupportAutoMode"))
                {
                    try
                    {
                        SourceList.GetSourceList(out sourceList);
                        if (sourceList == null)
                        {
                            FSLogger.Debug("SourceList.GetSourceList return null");
                            return false;
                        }
                    }
                    catch (InvalidOperationException e)
                    {
                        FSLogger.Debug($"InvalidOperationException: {e.Message}");
                        return false;
                    }
                }

                // Only entries whose sourceType equals the current source's integer value are
                // checked. If several match, each one is examined until one returns true.
                foreach (var item in sourceList)
                {
                    FSLogger.Debug($"item.sourceType : {item.sourceType}, item.sourceType : {(Source)item.sourceType}");
                    if (item.sourceType != (int)currentSource) continue;

                    FSLogger.Debug($"detect name: {item.detectedName}");
                    switch (item.detectedName)
                    {
                        case "PlayStation 4":
                        case "XBOX One":
                            return true;
                        // A Switch qualifies only when XmlGameClassifierEnable reads exactly 1. A
                        // failed read or any other value ends the switch statement but not the
                        // loop, so scanning continues with the next entry.
                        case "NintendoSwitch":
                            int gameClassifierEnable = 0;
                            if (!FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.XmlGameClassifierEnable, out gameClassifierEnable))
                            {
                                FSLogger.Debug("Get IntKey.GameClassifierEnable is failed");
                                break;
                            }

                            FSLogger.Debug($"NintendoSwitch case enable: {gameClassifierEnable}");
                            if (gameClassifierEnable == 1)
                            {
                                return true;
                            }
                            break;
                        default:
                            break;
                    }
                }

                // No matching entry carried a recognised device name.
                return false;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }
        }
    }
}
