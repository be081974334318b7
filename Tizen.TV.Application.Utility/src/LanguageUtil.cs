/*
 * Converts a Tizen-style locale string such as "en_US.UTF-8" into a .NET culture name, after
 * requiring the platform privilege. It strips the suffix after the dot, maps a few region-specific
 * codes to bare language codes, and replaces underscores with hyphens.
 */
namespace Tizen.TV.Application.Utility
{
    using System;

    /// <summary>
    /// A class provide language utility.
    /// </summary>
    public static class LanguageUtil
    {
        /// <summary>
        /// Convert tizen locale to dotnet locale
        /// </summary>
        /// <param name="locale">locale string</param>
        public static string ConvertTizenLocaleToDotnetLocale(string locale)
        {
            if (!PrivilegeUtil.IsAllowedStatic("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new UnauthorizedAccessException("Platform level signing is required");
            }

            // Everything from the first dot onward is dropped, so "en_US.UTF-8" becomes "en_US". A
            // null locale throws here.
            if (locale.Contains("."))
            {
                locale = locale.Substring(0, locale.IndexOf('.'));
            }
            // Only the listed codes are rewritten, mostly to bare language codes; both uz_UZ forms
            // become "uz-Cyrl-UZ". Any other value falls through unchanged.
            switch (locale)
            {
                case "az_AZ": locale = "az"; break;
                case "bs_BA": locale = "bs"; break;
                case "ha_NG": locale = "ha"; break;
                case "ks_IN": locale = "ks"; break;
                case "ku_TR": locale = "ku"; break;
                case "pa_PK":
                case "pa_IN": locale = "pa"; break;
                case "sr_RS": locale = "sr"; break;
                case "uz_UZ":
                case "uz_UZ@cyrillic": locale = "uz-Cyrl-UZ"; break;
            }
            // Remaining underscores become hyphens, so "en_US" gives "en-US". Mapped results such
            // as "az" contain no underscore and pass through as they are.
            locale = locale.Replace('_', '-');
            return locale;
        }
    }
}
