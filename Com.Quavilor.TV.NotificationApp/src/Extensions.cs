/*
 * Extension helpers used across the app. They release NUI views from their parent, read optional
 * extra-data bundles from notifications without letting exceptions escape, and normalize a
 * notification's type. They also cover small collection and string helpers, translated service
 * names and a check on image or link sources. Most of them return a fallback value instead of
 * throwing. GetLast is the exception: it throws on null or empty input.
 */
using Com.Quavilor.TV.NotificationApp.Voice;
using Tizen.Applications;
using Tizen.Applications.NotificationEventListener;
using Com.Quavilor.TV.NotificationApp.Models;
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp
{
    public static class Extensions
    {
        #region extension for NOTIFICATION_DATA_MAX
        /// <summary>
        /// Unparents and then disposes the view. A null view is ignored. Clearing the parameter
        /// only changes this method's local copy, so callers must clear their own reference, as
        /// AppMain does with its placeholder view.
        /// </summary>
        public static void ReleaseObject(this View v)
        {
            if (v != null)
            {
                v.Unparent();
                v.Dispose();
                v = null;
            }
        }
        public static bool TryGetExtraData(this NotificationEventArgs e, string key, out Bundle extraData)
        {
            try
            {
                // Any exception from the lookup, including one from a null e, becomes a false
                // result with a null bundle.
                extraData = e.GetExtraData(key);
                return true;
            }
            catch (Exception)
            {
                extraData = null;
                return false;
            }
        }
        public static bool TryGetVDDetails(this NotificationEventArgs e, out Bundle vdDetails)
        {
            // Tries "vd_details" first. If that fails, the result and the bundle come from the
            // "service_id" lookup.
            if (e.TryGetExtraData("vd_details", out vdDetails))
                return true;
            else
                return e.TryGetExtraData("service_id", out vdDetails);
        }

        /// <summary>
        /// Gets the notification type written in notification.
        /// If type metadata has ill formed value, this method returns its app prefer value "app"
        /// </summary>
        /// <param name="e">the target event args</param>
        /// <returns>one of user_requested, system or app.</returns>
        public static string GetNotificationType(this NotificationEventArgs e)
        {
            string value = string.Empty;
            try
            {
                // A null e, a missing bundle or a missing item leaves value null, and the default
                // branch then turns it into "app". The result is therefore always one of the three
                // known types.
                value = e?.GetExtraData("noti_type")?.GetItem<string>("noti_type");
                switch (value)
                {
                    case "app":
                    case "system":
                    case "user_requested":
                        break;
                    default:
                        value = "app";
                        break;
                }
            }
            catch (Exception)
            {
                NotiLogger.Warn("Failed to get a notification's type. type will be 'app' by default");
                value = "app";
            }
            return value;
        }
        #endregion extension for NOTIFICATION_DATA_MAX
        public static TSource GetLast<TSource>(this IEnumerable<TSource> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException();
            }
            // For lists the last element is read by index. An empty list falls through to the
            // exception at the end.
            if (source is IList<TSource> list)
            {
                int count = list.Count;
                if (count > 0)
                {
                    return list[count - 1];
                }
            }
            else
            {
                // Other sequences are walked to the end, keeping each element. For example, a
                // sequence of 1, 2, 3 returns 3. An empty sequence also reaches the exception.
                using (var enumerator = source.GetEnumerator())
                {
                    if (enumerator.MoveNext())
                    {
                        TSource current;
                        do
                        {
                            current = enumerator.Current;
                        }
                        while (enumerator.MoveNext());

                        return current;
                    }
                }
            }
            throw new Exception();
        }

        /// <summary>
        /// returns true when string is null or empty or white space
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsNullorEmptyOrWhiteSpace(this string s)
        {
            return string.IsNullOrEmpty(s) || string.IsNullOrWhiteSpace(s);
        }

        /// <summary>
        /// for safe text
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string SetValidText(this string s)
        {
            // Null or empty becomes a single space. Whitespace-only text is returned unchanged.
            if (string.IsNullOrEmpty(s))
                return " ";
            return s;
        }

        /// <summary>
        /// Get translated name of the service information.
        /// </summary>
        /// <param name="info">Service information</param>
        /// <returns>
        /// getting its translated name, if any error occured, returns the service_name column value from the information
        /// </returns>
        public static string GetTranslatedName(this ServiceInfo info)
        {
            // A null info gives null. Otherwise the result is never null unless service_name
            // itself is null.
            if (info == null)
            {
                NotiLogger.Error("info is null !!");
                return null;
            }
            else if (!string.IsNullOrEmpty(info.service_name_sid))
            {
                try
                {
                    // The lookup uses the ResourceManager's current UI culture, not the culture
                    // set in OnLocaleChanged, unless the two match.
                    var translatedName = TextResources.Resources.ResourceManager.GetString(info.service_name_sid);
                    if (string.IsNullOrEmpty(translatedName))
                    {
                        NotiLogger.Error("ResourceManager returned Null or Empty string. SID : " + info.service_name_sid);
                        return info.service_name;
                    }
                    else
                    {
                        return translatedName;
                    }
                }
                catch (Exception)
                {
                    NotiLogger.Error("Failed to get the value from ResourceManager. SID : " + info.service_name_sid);
                }
            }
            return info.service_name;
        }

        public static bool IsValidUri(this string uri)
        {
            if (string.IsNullOrEmpty(uri))
                return false;
            // Any string beginning with "http" counts as valid without any network check. Anything
            // else is treated as a local path and is valid only if the file exists.
            if (uri.StartsWith("http"))
                return true;
            return File.Exists(uri);
        }
    }
}
