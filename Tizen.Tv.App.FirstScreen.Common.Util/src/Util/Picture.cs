/*
 * Reads the TV's current picture mode from the Avoc service and turns it into a localized display
 * name. The enum overload queries the service inside a CheckDeadlock scope. It reports failure on
 * a non-zero error code or an exception, and it rewrites two mode values into others before
 * returning. The string overload calls it and passes the result to GetPictureMode. GetPictureMode
 * groups many mode values into a few text labels and yields Unknown with false for anything
 * unlisted.
 */
#pragma warning disable 1591

using Tizen.TV.System.Avoc;
using Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public sealed class Picture
    {
        public static bool GetCurrentPictureMode(out AvocPictureModee pictureModeType)
        {
            using (new CheckDeadlock("GetCurrentPictureMode"))
            {
                // Assigned up front so the out value is 0 if the service call throws before
                // setting it.
                pictureModeType = 0;
                try
                {
                    int ret = Avocd.AvocGetPictureMode(out pictureModeType, AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
                    Logger.Debug("AvocGetPictureMode return: " + ret + " /pictureMode: " + pictureModeType);

                    // Any code other than AVOC_ERROR_NONE is treated as failure, even though
                    // pictureModeType may already hold a value.
                    if (ret != (int)AvocErrore.AVOC_ERROR_NONE)
                    {
                        return false;
                    }
                }
                catch (System.Exception e)
                {
                    Logger.Exception(e);
                    return false;
                }

                // Two modes are remapped before callers see them, so their labels follow the
                // replacement. PQM_CUSTOM_ATV_STANDARD becomes PQM_CUSTOM_MONITOR_CUSTOMISED and
                // is later shown as Movie, while PQM_CUSTOM_ATV_MOVIE becomes PQM_CUSTOM_STANDARD
                // and is shown as Standard.
                switch (pictureModeType)
                {
                    case AvocPictureModee.PQM_CUSTOM_ATV_STANDARD: // 393217
                        pictureModeType = AvocPictureModee.PQM_CUSTOM_MONITOR_CUSTOMISED; // 65538
                        break;
                    case AvocPictureModee.PQM_CUSTOM_ATV_MOVIE: // 393216
                        pictureModeType = AvocPictureModee.PQM_CUSTOM_STANDARD; // 65537
                        break;
                    default:
                        break;
                }

                return true;
            }
        }

        public static bool GetCurrentPictureMode(out string pictureModeText)
        {
            AvocPictureModee mode;
            if (GetCurrentPictureMode(out mode) == false)
            {
                // On a read failure the text is still set to the Unknown label, so callers can
                // display it without checking the result.
                pictureModeText = ResourceCommon.Text(ResourceCommon.ETextType.Unknown);
                return false;
            }
            return GetPictureMode(mode, out pictureModeText);
        }

        public static bool GetPictureMode(AvocPictureModee pictureModeType, out string pictureModeText)
        {
            Logger.Debug("pictureModeType: " + pictureModeType);

            // Several separate case groups all produce the Movie label; only Dynamic, Standard and
            // Natural have their own texts.
            switch (pictureModeType)
            {
                case AvocPictureModee.PQM_CUSTOM_DYNAMIC:  // 65536
                case AvocPictureModee.PQM_CUSTOM_ATV_VIVID:    // 65541
                    pictureModeText = ResourceCommon.Text(ResourceCommon.ETextType.Dynamic);
                    return true;
                case AvocPictureModee.PQM_CUSTOM_STANDARD: // 65537
                case AvocPictureModee.PQM_CUSTOM_MONITOR_STANDARD: // 458753
                    pictureModeText = ResourceCommon.Text(ResourceCommon.ETextType.Standard);
                    return true;
                case AvocPictureModee.PQM_CUSTOM_NATURAL:  // 65542
                    pictureModeText = ResourceCommon.Text(ResourceCommon.ETextType.Natural);
                    return true;
                case AvocPictureModee.PQM_CUSTOM_MONITOR_CUSTOMISED:   // 65538
                    pictureModeText = ResourceCommon.Text(ResourceCommon.ETextType.Movie);
                    return true;
                case AvocPictureModee.PQM_CUSTOM_STANDARD_FILMMAKER: //65548
                    pictureModeText = ResourceCommon.Text(ResourceCommon.ETextType.Movie);
                    return true;
                case AvocPictureModee.PQM_CUSTOM_USER:  // 65547
                case AvocPictureModee.PQM_CUSTOM_MONITOR_MOVIE:    // 393222
                case AvocPictureModee.PQM_CUSTOM_MONITOR_HDR1:    // 458754
                case AvocPictureModee.PQM_CUSTOM_ATV_FILMMAKER:    // 458757
            {
                    pictureModeText = ResourceCommon.Text(ResourceCommon.ETextType.Movie);
                    return true;
                }
                case AvocPictureModee.PQM_CUSTOM_CINEMA:   // 393220
                case AvocPictureModee.PQM_CUSTOM_ATV_CINEMA:   // 393221
                    pictureModeText = ResourceCommon.Text(ResourceCommon.ETextType.Movie);
                    return true;
                // Unlisted modes return false with Unknown, including raw ATV_MOVIE or
                // ATV_STANDARD values passed straight in.
                default:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.ETextType.Unknown);
                    return false;
            }
        }
    }
}
