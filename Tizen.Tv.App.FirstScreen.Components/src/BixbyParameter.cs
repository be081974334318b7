/*
 * Normalizes spoken component names and compares names loosely. RefineParameter builds a static
 * map from spoken variants, mostly Korean spellings, to canonical names on its first call, then
 * returns the mapped value or the input unchanged. The two comparison helpers lowercase both
 * strings and strip spaces before a containment or equality check.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public static class BixbyParameter
    {
        /// <summary>
        /// Null until the first RefineParameter call builds it.
        /// </summary>
        static Dictionary<string, string> parameterRefineMap = null;

        static void InitRefineMap()
        {
            if (parameterRefineMap != null)
            {
                return;
            }

            try
            {
                // Indexer assignment overwrites an existing key instead of throwing, so a variant
                // listed twice just sets the same value again.
                parameterRefineMap = new Dictionary<string, string>();
                parameterRefineMap["Universal"] = "Universal Guide";
                parameterRefineMap["Universal Guide"] = "Universal Guide";
                parameterRefineMap["유니버셜"] = "Universal Guide";
                parameterRefineMap["유니버셜 가이드"] = "Universal Guide";
                parameterRefineMap["유니버설가이드"] = "Universal Guide";
                parameterRefineMap["유니버설 가이드"] = "Universal Guide";
                parameterRefineMap["유니버셜 가이드"] = "Universal Guide";
                parameterRefineMap["유니버셜가이드"] = "Universal Guide";
                parameterRefineMap["유니버설"] = "Universal Guide";
                parameterRefineMap["유니버셜"] = "Universal Guide";

                parameterRefineMap["갤러리"] = "Gallery";
                parameterRefineMap["겔러리"] = "Gallery";

                parameterRefineMap["스마트 싱스"] = "SmartThings";
                parameterRefineMap["스마트 띵스"] = "SmartThings";
                parameterRefineMap["스마트 띵즈"] = "SmartThings";
                parameterRefineMap["스마트 싱스"] = "SmartThings";

                parameterRefineMap["아프리카 티비"] = "AfreecaTV";
                parameterRefineMap["아프리카 TV"] = "AfreecaTV";
            }
            catch (Exception e)
            {
                // After a failure an empty map replaces it, so later lookups return their input
                // unchanged and the map is not rebuilt.
                parameterRefineMap = new Dictionary<string, string>();
                Logger.Error(string.Format("Can't build dictionary {0}", e.Message));
            }
        }


        public static string RefineParameter(string strParam)
        {
            InitRefineMap();

            try
            {
                // Null or empty input comes back as is. The lookup is exact and case-sensitive:
                // "Universal" gives "Universal Guide", but "universal" is returned unchanged.
                if (string.IsNullOrEmpty(strParam)) { return strParam; }

                if (parameterRefineMap.ContainsKey(strParam))
                {
                    Logger.Info(string.Format("Refine param CompName {0}", parameterRefineMap[strParam]));
                    return parameterRefineMap[strParam];
                }
            }
            catch (Exception)
            {
            }

            return strParam;
        }

        /// <summary>
        /// True if either normalized string contains the other; null or empty input gives false.
        /// Example: "Smart Things" and "smartthings app" become "smartthings" and "smartthingsapp",
        /// so the result is true. Only space characters are removed, not tabs.
        /// </summary>
        public static bool ContainStrNoCaseSpace(string strA, string strB)
        {
            if (string.IsNullOrEmpty(strA) || string.IsNullOrEmpty(strB)){ return false; }

            var fixStrA = strA.ToLowerInvariant().Replace(" ", "");
            var fixStrB = strB.ToLowerInvariant().Replace(" ", "");

            if (fixStrA.Contains(fixStrB) == true || fixStrB.Contains(fixStrA) == true) { return true; }

            return false;
        }

        /// <summary>
        /// Equality after the same normalization: "Universal Guide" and "universalguide" match,
        /// while "Universal" and "Universal Guide" do not.
        /// </summary>
        public static bool MatchStrNoCaseSpace(string strA, string strB)
        {
            if (string.IsNullOrEmpty(strA) || string.IsNullOrEmpty(strB)){ return false; }

            var fixStrA = strA.ToLowerInvariant().Replace(" ", "");
            var fixStrB = strB.ToLowerInvariant().Replace(" ", "");
            Logger.Debug(string.Format("'{0}' / '{1}'", fixStrA, fixStrB));

            if (fixStrA.Equals(fixStrB) == true)
            {
                return true;
            }

            return false;
        }

    }
}
