/*
 * Reads the current picture mode from the Avoc library into the EPictureMode enum, and shows a
 * one-button message box when picture settings are blocked. ShowDisableInfomation is the entry
 * point. A non-empty forced message is shown as is. Otherwise GetDisableMessage reads the mode
 * through CurrentPictureMode and picks a message for the Game, Senior, SdrPlus/HdrPlus and
 * SeeColors groups; for any other mode it asks CompSettingEnableChecker whether the picture mode
 * menu is enabled. MenuPathText supplies the menu path that the SdrPlus and HdrPlus messages
 * embed. All members are static and keep no state.
 */
using System;
using System.Collections.Generic;

using Log = Tizen.Tv.App.FirstScreen.Common.Logger;

using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.PMDefs;
using Tizen.TV.System.Avoc;

using Tizen.Tv.App.FirstScreen.Components.Setting;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class PictureModeCommon
    {
        // picture_mode_e & LibavocEnum.AvocPictureModee
        public enum EPictureMode
        {
            /// <summary>
            /// CurrentPictureMode casts the library value straight to this enum, so each member
            /// must equal its library counterpart. A value with no member here still casts, and
            /// then matches no special case in GetDisableMessage.
            /// </summary>
            Dynamic = 65536,
            Standard = 65537,
            Natural = 65542,
            Movie = 65538,
            CalNight = 65539,
            CalDay = 65540,
            CalNightHdr = 393218,
            CalDayHdr = 393219,
            Entertain = 65541,
            PcStandard = 458753,
            Senior = 65548,
            Game = 65547,
            GameHdr = 393222,
            PcGame = 458754,
            PcGameHdr = 458757,
            SdrPlus = 393220,
            HdrPlus = 393221,
            SeeColors = 327687,
        }

        /// <summary>
        /// Returns true only when a message box was shown. A non-empty forceMessage skips the mode
        /// and menu checks entirely. A null or empty one falls through to GetDisableMessage, and a
        /// false result from that means nothing is shown.
        /// </summary>
        public static bool ShowDisableInfomation(string forceMessage = null)
        {
            string disableMessage;
            if (string.IsNullOrEmpty(forceMessage)) {
                if (GetDisableMessage(out disableMessage)) {
                    ShowMessageBox(disableMessage);
                    return true;
                }
            } else {
                ShowMessageBox(forceMessage);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Falls back to Dynamic when the mode can't be read, so callers always get a value.
        /// Dynamic has no special case in GetDisableMessage, so a failed read leads to the
        /// menu-enable check.
        /// </summary>
        public static EPictureMode CurrentPictureMode()
        {
            LibavocEnum.AvocPictureModee pictureMode;
            if (!Common.Util.Picture.GetCurrentPictureMode(out pictureMode)) {
                return EPictureMode.Dynamic;
            }

            // The cast keeps the raw integer even when no member matches it.
            var mode = (EPictureMode)pictureMode;
            Common.Logger.Debug("AvocGetPictureMode: " + pictureMode + " /pictureMode: " + mode);

            return mode;
        }

        /// <summary>
        /// The title is the picture mode text and the only button is OK.
        /// </summary>
        private static void ShowMessageBox(string message)
        {
            List<Button> buttonList = new List<Button>() {
                new Button(ResourcePictureMode.Text(ResourcePictureMode.ETextType.Ok))
            };

            var messageBox = new MessageBox(
                ResourcePictureMode.Text(ResourcePictureMode.ETextType.PictureMode),
                message,
                buttonList
            );
            messageBox.Show();
        }

        private static bool GetDisableMessage(out string message)
        {
            // Starts as the shared format text. Each special-mode case below fills it with three
            // arguments: the picture mode title, a mode name, and a guide, path or name text.
            message = ResourcePictureMode.Text(
                ResourcePictureMode.ETextType.MESSAGE_FORMAT_PICTURE_MODE);

            EPictureMode pictureMode = CurrentPictureMode();
            // Computed for every mode before the switch; it is null for all modes except SdrPlus
            // and HdrPlus.
            string menuPathText = MenuPathText(pictureMode);
            // Game, GameHdr, PcGame and PcGameHdr all produce the same Game message. Like every
            // special case here, they return true without consulting the menu-enable checker.
            switch (pictureMode) {
                case EPictureMode.Game:
                case EPictureMode.GameHdr:
                case EPictureMode.PcGame:
                case EPictureMode.PcGameHdr:
                    message = string.Format(message,
                        ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.PictureMode),
                        ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.Game),
                        ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.MESSAGE_PICTURE_MODE_GUIDE));
                    return true;
                case EPictureMode.Senior:
                    message = string.Format(message,
                        ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.PictureMode),
                        ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.Senior),
                        ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.MESSAGE_PICTURE_MODE_GUIDE));
                    return true;
                case EPictureMode.SdrPlus:
                case EPictureMode.HdrPlus:
                    // MenuPathText builds a path for both of these modes; a null here throws
                    // instead of formatting an incomplete message.
                    if (menuPathText == null) {
                        throw new Exception("menuPathText should not be null or empty");
                    }
                    message = string.Format(message,
                        ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.PictureMode),
                        ResourcePictureMode.Text(ResourcePictureMode.ETextType.MODE_AI),
                        menuPathText);
                    return true;
                // SeeColors passes its own name text as both the second and the third argument.
                case EPictureMode.SeeColors:
                    message = string.Format(message,
                        ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.PictureMode),
                        ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.SeeColors),
                        ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.SeeColors));
                    return true;
                // Any other mode, including a raw value with no member, goes on to the menu-enable
                // check.
                default:
                    break;
            }

            bool resultMenuEnable;
            bool ret = CompSettingEnableChecker.GetInstance().FlagMenuEnable(
                    CompSettingEnableChecker.PICTURE_MODE_MENU_ID,
                    out resultMenuEnable );
            // A checker failure is logged and treated as nothing to report, so
            // ShowDisableInfomation shows no box. The message still holds the unformatted text in
            // that case.
            if (ret == false) {
                Common.Logger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            // When the picture mode menu is disabled, the plain expert settings text replaces the
            // format text instead of filling it.
            if (resultMenuEnable == false) {
                message = ResourcePictureMode.Text(
                    ResourcePictureMode.ETextType.ExpertSettings);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Joins three text segments with " &gt; ". For SdrPlus with segment texts A, B and C, the
        /// result is "A &gt; B &gt; C". HdrPlus builds the same path from the same three texts, and
        /// every other mode returns null.
        /// </summary>
        private static string MenuPathText(EPictureMode pictureMode)
        {
            string menuPath = ResourcePictureMode.Text(
                ResourcePictureMode.ETextType.MENU_MODE_SOUND_BITSTREAM);
            switch (pictureMode) {
                case EPictureMode.SdrPlus:
                    menuPath = menuPath + " > " +
                        ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.MENU_VIVID_SDR) +
                        " > " + ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.MENU_AI);
                    return menuPath;
                case EPictureMode.HdrPlus:
                    menuPath = menuPath + " > " +
                        ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.MENU_VIVID_SDR) +
                        " > " + ResourcePictureMode.Text(
                            ResourcePictureMode.ETextType.MENU_AI);
                    return menuPath;
                default:
                    break;
            }

            return null;
        }
    }
}
