/*
 * Decides whether the Sound Mode setting may open and, when it may not, shows a dimmed message box
 * with one OK button explaining why. ShowDisableInfomation can first check the current picture
 * mode. It then reads the enable flags of the sound mode and external sound mode menus. Only when
 * both are readable and both are off does it choose a speaker or generic message from the current
 * output route. It returns true when a message was shown, so the caller stops, and false when the
 * caller should go on.
 */
using Tizen.TV.Multimedia;
using Tizen.TV.System.Avoc;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class SoundModeCommon
    {
        public static bool ShowDisableInfomation(bool flagGameSoundMode = false)
        {
            // The picture-mode check runs only when the caller passes true. It is skipped when
            // GetCurrentPictureMode fails, and other modes fall through to the menu flag check.
            if (flagGameSoundMode && Picture.GetCurrentPictureMode(out LibavocEnum.AvocPictureModee pictureMode))
            {
                switch (pictureMode)
                {
                    case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_GAME:
                    case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_THX:
                    case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_APP:
                    case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_INSTALL:
                    case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_IFICIO:
                        // Every mode listed here is also handled by the private overload, so this
                        // returns true after showing the picture-mode message.
                        return ShowErrorInfomation(pictureMode);
                    default:
                        break;
                }
            }

            // Both flags must be read. Through short-circuiting, the external flag is not queried
            // if the first read fails, and either failure goes to the else branch.
            if (CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.SOUND_MODE_MENU_ID, out bool flagSoundMode)
                && CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID, out bool flagExternalSoundMode))
            {
                // Sound Mode Menu is available when either SoundMode or ExternalSoundMode is enabled.
                if (flagSoundMode || flagExternalSoundMode)
                {
                    // If at least one of the two menus is enabled, nothing is blocked. For
                    // example, sound mode off with external sound mode on returns false.
                    return false;
                }
            }
            else
            {
                Logger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                // A failed flag read shows nothing and returns false, so the caller goes on as if
                // the setting were allowed.
                return false;
            }

            // The variable must hold a value before it is passed by ref. If the call leaves it
            // unchanged, this speaker value is what gets tested below.
            SoundTvOutputRoute speakerSelection = SoundTvOutputRoute.SoundTvOutputSpeaker;
            Audio.SoundManagerGetSpeakerSelection(ref speakerSelection);
            Logger.Debug("speakerSelection: " + speakerSelection.ToString());

            // Any route whose numeric value is nonzero gets the speaker-unavailable text; zero
            // gets the generic one. Both paths return true.
            if ((uint)speakerSelection > 0)
            {
                ShowErrorInfomation(EMessageType.SpearkerUnavailable);
                return true;
            }
            ShowErrorInfomation(EMessageType.FunctionUnavailable);
            return true;
        }

        /// <summary>
        /// Builds the box from a fixed title, one OK button with a null handler, and the body from
        /// ContentsText. It shows the box unconditionally.
        /// </summary>
        public static void ShowErrorInfomation(EMessageType type)
        {
            System.Collections.Generic.List<Button> buttonList = new System.Collections.Generic.List<Button>
            {
                new Button(ResourceSoundMode.Text(ResourceSoundMode.ETextType.Ok), null)
            };

            string title = ResourceSoundMode.Text(ResourceSoundMode.ETextType.SoundMode);

            string contentsText = ContentsText(type);

            MessageBox messageBox = new MessageBox(title, contentsText, buttonList, 0, MessageBox.DimType.Dim);
            messageBox.Show();
        }

        private static bool ShowErrorInfomation(LibavocEnum.AvocPictureModee pictureMode)
        {
            // The resource text is a format string filled with three arguments: the sound mode
            // name, a mode label and the custom label.
            string contentsText = ResourcePictureMode.Text(ResourcePictureMode.ETextType.FunctionNotAvailable);
            switch (pictureMode)
            {
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_GAME:
                    contentsText = string.Format(contentsText, ResourceSoundMode.Text(ResourceSoundMode.ETextType.SoundMode), ResourcePictureMode.Text(ResourcePictureMode.ETextType.Game), ResourcePictureMode.Text(ResourcePictureMode.ETextType.Custom));
                    break;

                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_THX:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_APP:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_INSTALL:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_IFICIO:
                    // THX, app, install and IFICIO share one message that uses the non-editable
                    // game mode label instead of the plain game label.
                    contentsText = string.Format(contentsText, ResourceSoundMode.Text(ResourceSoundMode.ETextType.SoundMode), ResourcePictureMode.Text(ResourcePictureMode.ETextType.GameModeNonEditable), ResourcePictureMode.Text(ResourcePictureMode.ETextType.Custom));
                    break;

                default:
                    // An unhandled mode returns false without showing anything.
                    return false;
            }

            System.Collections.Generic.List<Button> buttonList = new System.Collections.Generic.List<Button>
            {
                new Button(ResourceSoundMode.Text(ResourceSoundMode.ETextType.Ok), null)
            };

            string title = ResourceSoundMode.Text(ResourceSoundMode.ETextType.SoundMode);

            MessageBox messageBox = new MessageBox(title, contentsText, buttonList, 0, MessageBox.DimType.Dim);
            messageBox.Show();

            return true;
        }

        /// <summary>
        /// Maps a message type to its resource text. SoundModeUnavailable deliberately maps to the
        /// equalizer-unavailable text.
        /// </summary>
        private static string ContentsText(EMessageType type)
        {
            switch (type)
            {
                case EMessageType.SoundModeUnavailable:
                    return ResourceSoundMode.Text(ResourceSoundMode.ETextType.EqualizerUnavailable);

                case EMessageType.SpearkerUnavailable:
                    return ResourceSoundMode.Text(ResourceSoundMode.ETextType.SpeakerUnavailable);

                case EMessageType.FunctionUnavailable:
                    return ResourceSoundMode.Text(ResourceSoundMode.ETextType.FunctionUnavailable);

                default:
                    // Any other value gives an empty body, and the box still shows.
                    return "";
            }
        }

        /// <summary>
        /// The explicit values fix the numeric value of each message type.
        /// </summary>
        public enum EMessageType
        {
            SpearkerUnavailable = 0,
            FunctionUnavailable = 1,
            SoundModeUnavailable = 2,
        }
    }
}
