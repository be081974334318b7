using System;
using static Interop.CoreAppServiceAPI;
using static ServiceEncodingType.AudioEncoding;
using static ServiceEncodingType.SubtitleMode;
using Tizen.TV.Service.ServiceElementData.Privilege;

namespace Tizen.TV.Service.ServiceElementData
{
    /// <summary>
    /// A class providing API for the ServiceElementData.
    /// 
    /// </summary>
    public static class ServiceElementData
    {
        /// <summary>
        /// Gets the number of sbutitles.
        /// 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// </summary>
        /// <returns>Sbutitles language list count</returns>
        public static int GetSizeOfSubtitleLanguageList()
        {
            try
            {
                // The check runs before the native call, so a refused caller never reaches the
                // library and gets no count.
                privTest.PrivilegeChecker();
                int ret = get_size_of_subtitle_list();
                Log.Info("CoreAppServiceAPI", $"get_size_of_subtitle_list: {ret}");
                // The count comes straight from the native library with no range check; callers
                // use it as the upper bound for the index methods.
                return ret;
            }
            catch(MethodAccessException E)
            {
                // Only MethodAccessException, the refusal thrown by PrivilegeChecker, is wrapped
                // as "Access Denied"; other exceptions, including Cynara start-up failure, pass
                // through unchanged.
                throw new Exception("Access Denied", E);
            }
        }

        /// <summary>
        /// Gets the number of audios.
        /// 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// </summary>
        /// <returns>Audios language list count</returns>
        public static int GetSizeOfAudioLanguageList()
        {
            try
            {
                privTest.PrivilegeChecker();
                int ret = get_size_of_audio_list();
                Log.Info("CoreAppServiceAPI", $"get_size_of_audio_list: {ret}");
                return ret;
            }
            catch(MethodAccessException E)
            {
                throw new Exception("Access Denied", E);
            }
        }

        /// <summary>
        /// Gets the subtitle language code for index.
        /// 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The subtitle language code for index</returns>
        /// <exception cref="Exception">Thrown with the message "Access Denied" if the privilege check fails</exception>
        public static int GetSubtitleLanguageCode(int index)
        {
            try
            {
                privTest.PrivilegeChecker();
                // The index is handed to the native library as is; no bounds check against
                // GetSizeOfSubtitleLanguageList happens here.
                int ret = get_subtitle_language_code_for_index(index);
                Log.Info("CoreAppServiceAPI", $"get_subtitle_language_code_for_index index={index}ret={ret}");
                return ret;
            }
            catch(MethodAccessException E)
            {
                throw new Exception("Access Denied", E);
            }
        }

        /// <summary>
        /// Gets the audio language code for index.
        /// 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The audio language code for index</returns>
        public static int GetAudioLanguageCode(int index)
        {
            try
            {
                privTest.PrivilegeChecker();
                // Same as the subtitle case: the index is not checked against
                // GetSizeOfAudioLanguageList before the native call.
                int ret = get_audio_language_code_for_index(index);
                Log.Info("CoreAppServiceAPI", $"get_audio_language_code_for_index index={index}ret={ret}");
                return ret;
            }
            catch(MethodAccessException E)
            {
                throw new Exception("Access Denied", E);
            }
        }

        /// <summary>
        /// Gets the audio encoding type for index.
        /// 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The audio encoding type for index</returns>
        public static AudioEncodingType GetAudioEncodingType(int index)
        {
            try
            {
                privTest.PrivilegeChecker();
                // The native value is cast by number, so it only maps correctly while
                // AudioEncodingType keeps the same values as ServiceEncodingType.AudioEncoding,
                // for example -1 meaning ENCODING_NONE.
                AudioEncodingType ret = (AudioEncodingType) get_audio_encoding_for_index(index);
                Log.Info("CoreAppServiceAPI",$"get_audio_encoding_for_index index={index}ret={ret}");
                return ret;
            }
            catch(MethodAccessException E)
            {
                throw new Exception("Access Denied", E);
            }
        }

        /// <summary>
        /// Gets the subtitle Mode type for index.
        /// 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The subtitle Mode type</returns>
        public static SubtitleMode GetSubtitleModeType(int index)
        {
            try
            {
                privTest.PrivilegeChecker();
                // Cast by number from the internal enum, so both SubtitleMode enums must keep the
                // same values; Max is a count marker, not a real mode.
                SubtitleMode ret = (SubtitleMode) get_subtitle_mode_for_index(index);
                Log.Info("CoreAppServiceAPI",$"get_subtitle_mode_for_index index={index}ret={ret}");
                return ret;
            }
            catch(MethodAccessException E)
            {
                throw new Exception("Access Denied", E);
            }
        }
        /// <summary>
        /// Built when the class is first used; a Cynara start-up failure there makes every method
        /// of this class fail.
        /// </summary>
        private static PrivilegeUtil privTest = new PrivilegeUtil();
    }
}
