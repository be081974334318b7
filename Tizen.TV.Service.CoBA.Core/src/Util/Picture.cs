using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    /// <summary>
    /// @brief Picture<para></para>
    /// This class provides information regarding the picture mode of the TV.
    /// </summary>
    public sealed class Picture
    {
        #region Picture Mode Information

        /// <summary>
        /// Gets the current picture mode of the TV.
        /// </summary>
        /// <param name="pictureModeType">current picture mode type </param>
        /// <returns>Return TRUE, when getting picture mode is successful otherwise FALSE.</returns>
        public static bool GetCurrentPictureMode(out LibavocEnum.AvocPictureModee pictureModeType)
        {
            // The guard covers the whole native call, including the catch path, and is disposed on
            // every return.
            using (new CheckDeadlock("GetCurrentPictureMode"))
            {
                // Set before the try so the out value is defined when the native call throws;
                // callers get UNKNOWN on failure.
                pictureModeType = LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_NONE;

                try
                {
                    int ret = Avocd.AvocGetPictureMode(out pictureModeType, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
                    FSLogger.Debug("AvocGetPictureMode return: " + ret + " /pictureMode: " + pictureModeType);
                    // A nonzero native result means failure, but pictureModeType keeps whatever
                    // the native call wrote, so callers should look at the return value.
                    if (ret != 0)
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets the current picture mode Text of the TV.
        /// </summary>
        /// <param name="pictureModeText">current picture mode text</param>
        /// <returns>Return TRUE, when getting picture mode information is successful otherwise FALSE.</returns>
        public static bool GetCurrentPictureMode(out string pictureModeText)
        {
            LibavocEnum.AvocPictureModee pictureModeType;

            if (GetCurrentPictureMode(out pictureModeType) == false)
            {
                // On failure the text is still filled with the Unknown string, so callers can show
                // it without a null check.
                pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Unknown);
                return false;
            }
            return GetPictureMode(pictureModeType, out pictureModeText);
        }

        /// <summary>
        /// Give the current picture mode of the TV in text format.
        /// </summary>
        /// <param name="pictureModeType">current picture mode type </param>
        /// <param name="pictureModeText">current picture mode text</param>
        /// <returns>Return TRUE, when getting picture mode is successful otherwise FALSE.</returns>
        public static bool GetPictureMode(LibavocEnum.AvocPictureModee pictureModeType, out string pictureModeText)
        {
            FSLogger.Debug("pictureModeType: " + pictureModeType);
            // Several native modes share one label; for example SDR10_DYNAMIC and the HLG
            // filmmaker movie and auto modes all show as Standard, not Dynamic.
            switch (pictureModeType)
            {
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_DYNAMIC:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_AIPICTURE_DYNAMIC:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_HLG_FILMMAKER_DYNAMIC:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Dynamic);
                    return true;
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_STANDARD:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_SDR10_DYNAMIC:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_HLG_FILMMAKER_MOVIE:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_HLG_FILMMAKER_AUTO:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Standard);
                    return true;
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_NATURAL:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Natural);
                    return true;
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_MOVIE:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_SDR10_MOVIE:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Movie);
                    return true;
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_GAME:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_SDR10_GAME:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_HLG_FILMMAKER_GAME:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_GAME_HDR:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_FILMMAKER_GAME:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_HDR10_PLUS_GAME:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Game);
                    return true;
                // Both Dolby Vision modes show the HdrPlus label.
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_DOLBYVISION_HDR_MOVIE:
                case LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_DOLBYVISION_HDR_GAME:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.HdrPlus);
                    return true;
                // Modes not listed, including UNKNOWN, give the Unknown text and false, so a new
                // native mode needs a case here.
                default:
                    pictureModeText = ResourceCommon.Text(ResourceCommon.TextType.Unknown);
                    return false;
            }
        }
        #endregion Picture Mode Information
    }
}
