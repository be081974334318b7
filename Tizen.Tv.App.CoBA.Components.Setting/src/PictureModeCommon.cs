/*
 * Decides whether a picture mode change is blocked and tells the user why. CurrentPictureMode
 * reads the active mode from the picture service. GetDisableMessage turns that mode and the menu
 * enable flag into a reason text. ShowDisableInfomation shows either that reason or a text from
 * the caller in a message box with one OK button. Everything is static and reads live state on
 * each call, so nothing is kept between calls.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class PictureModeCommon
    {
        /// <summary>
        /// Members are matched to the native picture mode by number after a cast, so each value
        /// must equal the native value it stands for; a native value not listed here still casts
        /// but equals no member.
        /// </summary>
        public enum PictureMode
        {
            Dynamic = 0x10000,
            DynamicPcHdr = 0x70003,
            Entertain = 0x10005,
            Standard = 0x10001,
            StandardHdr = 0x60000,
            PcStandard = 0x70001,
            PcStandardHdr = 0x70004,
            Natural = 0x10006,
            Movie = 0x10002,
            MovieHdr = 0x60001,
            CalNight = 0x10003,
            CalDay = 0x10004,
            CalNightHdr = 0x60002,
            CalDayHdr = 0x60003,
            Game = 0x1000B,
            GameHdr = 0x60006,
            PcGame = 0x70002,
            PcGameHdr = 0x70005,
            GameBoost = 0x80000,
            GameBoostHdr = 0x80001,
            SeeColors = 0x50007,
        };

        //##ShowDisableInfomation.Begin
        public static bool ShowDisableInfomation(string forceMessage = null)
        {
            // A non-empty forceMessage is shown as is, and the current mode is not checked; a null
            // or empty one falls back to the mode and menu checks. Returns true only when a box
            // was shown.
            if (string.IsNullOrEmpty(forceMessage))
            {
                if (GetDisableMessage(out string message))
                {
                    ShowMessageBox(message);
                    return true;
                }
            }
            else
            {
                ShowMessageBox(forceMessage);
                return true;
            }
            return false;
        }

        public static PictureMode CurrentPictureMode()
        {
            bool ret = Tizen.TV.Service.CoBA.Core.Util.Picture.GetCurrentPictureMode(out LibavocEnum.AvocPictureModee pictureMode);
            if (!ret)
            {
                // A failed query gives Dynamic, which is not blocked, so GetDisableMessage goes on
                // to the menu flag check as it would for a real Dynamic mode.
                return PictureMode.Dynamic;
            }
            PictureMode mode = (PictureMode)pictureMode;
            FSLogger.Debug($"AvocGetPictureMode: {pictureMode} /pictureMode: {mode}");
            return mode;
        }

        private static void ShowMessageBox(string message)
        {
            List<MessageBox.Button> Buttons = new List<MessageBox.Button>
            {
                new MessageBox.Button(ResourcePictureMode.Text(ResourcePictureMode.TextType.Ok), null),
            };
            MessageBox msgBox = new MessageBox(ResourcePictureMode.Text(ResourcePictureMode.TextType.PictureMode), message, Buttons);
            msgBox.Show();
        }

        private static bool GetDisableMessage(out string message)
        {
            // The change-mode text is a format string with three placeholders; it is filled only
            // in the blocking cases, and on a false return the caller ignores message.
            message = ResourcePictureMode.Text(ResourcePictureMode.TextType.ChangeMode);

            switch (CurrentPictureMode())
            {
                case PictureMode.Game:
                case PictureMode.GameHdr:
                case PictureMode.PcGame:
                case PictureMode.PcGameHdr:
                case PictureMode.GameBoost:
                case PictureMode.GameBoostHdr:
                    message = string.Format(message,
                        ResourcePictureMode.Text(ResourcePictureMode.TextType.PictureMode),
                        ResourcePictureMode.Text(ResourcePictureMode.TextType.Game),
                        ResourcePictureMode.Text(ResourcePictureMode.TextType.PictureSetup));
                    return true;

                case PictureMode.SeeColors:
                    // For SeeColors the mode name fills both the second and the third placeholder.
                    message = string.Format(message,
                        ResourcePictureMode.Text(ResourcePictureMode.TextType.PictureMode),
                        ResourcePictureMode.Text(ResourcePictureMode.TextType.SeeColors),
                        ResourcePictureMode.Text(ResourcePictureMode.TextType.SeeColors));
                    return true;
            }
            // Modes that are not blocked fall through to the menu flag; if the flag itself cannot
            // be read, the result is false and nothing is shown.
            if (!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.PICTURE_MODE_MENU_ID, out bool flagMenuEnable))
            {
                FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }
            if (!flagMenuEnable)
            {
                message = ResourcePictureMode.Text(ResourcePictureMode.TextType.FunctionNotAvailable);
                return true;
            }

            return false;
        }
    }
}
