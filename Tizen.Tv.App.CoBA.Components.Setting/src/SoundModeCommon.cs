/*
 * Decides whether the sound mode settings can be used, and when they cannot, it shows a message
 * box with one OK button that explains why. ShowDisableInfomation can first check whether the
 * current picture mode is one of six game modes. It then asks the enable checker about two menu
 * IDs, and finally picks a message based on the speaker output route. It returns true exactly when
 * it has shown a popup, so callers can stop there. The public ShowErrorInfomation builds its title
 * and body through ContentsText, while a private overload of the same name formats a picture-mode
 * message.
 */
using System.Collections.Generic;
using Tizen.TV.Multimedia;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class SoundModeCommon
    {
        public enum MessageType
        {
            SpearkerUnavailable,
            FunctionUnavailable,
            SoundModeUnavailable
        }

        /// <summary>
        /// The game check runs only when flagGameSoundMode is true and GetCurrentPictureMode
        /// succeeds. If reading the picture mode fails, control falls through to the menu checks as
        /// if no game mode were set.
        /// </summary>
        public static bool ShowDisableInfomation(bool flagGameSoundMode = false)
        {
            if (flagGameSoundMode && Picture.GetCurrentPictureMode(out LibavocEnum.AvocPictureModee avocPictureMode))
            {
                if (avocPictureMode == LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_GAME
                    || avocPictureMode == LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_GAME_HDR
                    || avocPictureMode == LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_DOLBYVISION_HDR_GAME
                    || avocPictureMode == LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_FILMMAKER_GAME
                    || avocPictureMode == LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_HLG_FILMMAKER_GAME
                    || avocPictureMode == LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_HDR10_PLUS_GAME)
                {
                    return ShowErrorInfomation(avocPictureMode);
                }
            }

            // The || short-circuits, so a failed lookup for the sound mode ID skips the external
            // lookup. Any failed lookup logs and returns false without a popup, so the caller goes
            // on as though the feature were available.
            if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.SOUND_MODE_MENU_ID, out bool flagSoundMode) == false
                || Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID, out bool flagExternalSoundMode) == false)
            {
                FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            // One enabled menu, either the TV or the external sound mode, is enough to treat the
            // feature as available and show nothing.
            if (flagSoundMode || flagExternalSoundMode)
            {
                return false;
            }

            // The route starts as speaker, so the function-unavailable message is picked unless
            // the query reports a different route.
            SoundTvOutputRoute route = SoundTvOutputRoute.SoundTvOutputSpeaker;
            Audio.SoundManagerGetSpeakerSelection(ref route);
            FSLogger.Debug("speakerSelection: " + route.ToString());
            // Any route other than the TV speaker gets the speaker-unavailable text.
            if (route != SoundTvOutputRoute.SoundTvOutputSpeaker)
            {
                ShowErrorInfomation(SoundModeCommon.MessageType.SpearkerUnavailable);
            }
            else
            {
                ShowErrorInfomation(SoundModeCommon.MessageType.FunctionUnavailable);
            }
            return true;
        }

        /// <summary>
        /// The title is the setup sound mode text for SoundModeUnavailable and the plain sound mode
        /// text for the other two types. The body comes from ContentsText.
        /// </summary>
        public static void ShowErrorInfomation(MessageType type)
        {
            List<MessageBox.Button> buttons = new List<MessageBox.Button>
            {
                new MessageBox.Button(ResourceSoundMode.Text(ResourceSoundMode.TextType.Ok)),
            };

            string title = (type == MessageType.SoundModeUnavailable)
                ? ResourceSoundMode.Text(ResourceSoundMode.TextType.SetupSoundMode)
                : ResourceSoundMode.Text(ResourceSoundMode.TextType.SoundMode);

            new MessageBox(title, ContentsText(type), buttons).Show();
        }

        /// <summary>
        /// The popup text is a format string filled with three resource texts in this order: the
        /// sound mode name, the picture mode name and the standard picture mode name. It always
        /// returns true so ShowDisableInfomation can return its result directly.
        /// </summary>
        private static bool ShowErrorInfomation(LibavocEnum.AvocPictureModee pictureMode)
        {
            string contents = ResourcePictureMode.Text(ResourcePictureMode.TextType.POPUP_SOUND_MODE_IS_AVAILABLE_WHEN);
            contents = string.Format(contents,
                                     ResourceSoundMode.Text(ResourceSoundMode.TextType.SoundMode),
                                     ResourcePictureMode.Text(ResourcePictureMode.TextType.PictureMode),
                                     ResourcePictureMode.Text(ResourcePictureMode.TextType.MENU_STANDARD));

            List<MessageBox.Button> buttons = new List<MessageBox.Button>
            {
                new MessageBox.Button(ResourceSoundMode.Text(ResourceSoundMode.TextType.Ok)),
            };

            string title = ResourceSoundMode.Text(ResourceSoundMode.TextType.SoundMode);
            MessageBox messageBox = new MessageBox(title, contents, buttons);
            messageBox.Show();
            return true;
        }

        /// <summary>
        /// SoundModeUnavailable maps to the equalizer-unavailable text rather than a sound-mode
        /// text. A value outside the enum yields an empty body.
        /// </summary>
        private static string ContentsText(MessageType type)
        {
            switch (type)
            {
                case MessageType.SoundModeUnavailable:
                    return ResourceSoundMode.Text(ResourceSoundMode.TextType.EqualizerUnavailable);
                case MessageType.SpearkerUnavailable:
                    return ResourceSoundMode.Text(ResourceSoundMode.TextType.SpeakerUnavailable);
                case MessageType.FunctionUnavailable:
                    return ResourceSoundMode.Text(ResourceSoundMode.TextType.FunctionUnavailable);
                default:
                    return "";
            }
        }
    }
}
