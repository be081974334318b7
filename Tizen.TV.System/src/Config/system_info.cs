/*
 * Wraps native system-info lookups in static methods that return the value or throw. There are
 * three families: platform keys and custom keys, both named by string, and keys given as
 * SystemInfoKeye. The string-key methods reject a null key with ArgumentNullException before the
 * native call is made. In every method, a native return of -1 becomes an exception. Other return
 * codes pass through, and the method returns whatever the out value holds. No state is shared
 * between calls.
 */
using System;
using Tizen;
using static Interop.SystemInfo;

namespace Tizen.TV.System.Config
{
    /// <summary>
    /// Count-and-pointer pair that GetIntArray passes as the out parameter of the native int-array
    /// query.
    /// </summary>
    public struct system_info_value_array
    {
        public int value_num;
        unsafe public int* values;

        /// <summary>
        /// Starts the count at zero and keeps p as the pointer.
        /// </summary>
        unsafe public system_info_value_array(int v, int* p)
        {
            value_num = 0;
            values = p;
        }
    }
    public class system_info
    {
        /// <summary>
        /// Platform-key lookup. The null check runs first so the native call never receives a null
        /// key, and only a result of exactly -1 is treated as failure.
        /// </summary>
        public static bool GetPlatformBoolean(string key)
        {
            bool value = false;

            if (key == null)
            {
                throw new ArgumentNullException();
            }

            // value starts as false, so a non-failing call that leaves it unset yields false.
            int ret = system_info_get_platform_bool(key, out value);
            if (ret == -1)
            {
                throw new ArgumentException();
            }

            return value;
        }
        public static int GetPlatformInt(string key)
        {
            int value = 0;

            if (key == null)
            {
                throw new ArgumentNullException();
            }

            int ret = system_info_get_platform_int(key, out value);
            if (ret == -1)
            {
                throw new ArgumentException();
            }

            return value;
        }
        public static string GetPlatformString(string key)
        {
            string value = null;

            if (key == null)
            {
                throw new ArgumentNullException();
            }

            int ret = system_info_get_platform_string(key, out value);
            if (ret == -1)
            {
                throw new ArgumentException();
            }

            return value;
        }

        /// <summary>
        /// Same pattern as the platform methods, but queries the custom key set instead.
        /// </summary>
        public static bool GetCustomBoolean(string key)
        {
            bool value = false;

            if (key == null)
            {
                throw new ArgumentNullException();
            }

            int ret = system_info_get_custom_bool(key, out value);
            if (ret == -1)
            {
                throw new ArgumentException();
            }

            return value;
        }
        public static int GetCustomInt(string key)
        {
            int value = 0;

            if (key == null)
            {
                throw new ArgumentNullException();
            }

            int ret = system_info_get_custom_int(key, out value);
            if (ret == -1)
            {
                throw new ArgumentException();
            }

            return value;
        }
        public static string GetCustomString(string key)
        {
            string value = null;

            if (key == null)
            {
                throw new ArgumentNullException();
            }

            int ret = system_info_get_custom_string(key, out value);
            if (ret == -1)
            {
                throw new ArgumentException();
            }

            return value;
        }

        /// <summary>
        /// The key is an enum value, so no null check is needed before the native call.
        /// </summary>
        public static int GetInt(SystemInfoKeye key)
        {
            int value = 0;

            int ret = system_info_get_value_int(key, out value);
            if (ret == -1)
            {
                throw new ArgumentException();
            }

            return value;
        }

        public static bool GetBoolean(SystemInfoKeye key)
        {
            bool value = false;

            int ret = system_info_get_value_bool(key, out value);
            if (ret == -1)
            {
                throw new ArgumentException();
            }

            return value;
        }

        public static string GetString(SystemInfoKeye key)
        {
            string value = null;

            int ret = system_info_get_value_string(key, out value);
            if (ret == -1)
            {
                throw new ArgumentException();
            }

            return value;
        }

        /// <summary>
        /// The caller gets info as filled through the out parameter of the native call, not the
        /// local pointer it was built with.
        /// </summary>
        unsafe public static system_info_value_array GetIntArray(SystemInfoKeye key)
        {
            int value = 0;
            system_info_value_array info = new system_info_value_array(0, &value);

            // A result of -1 throws ArgumentNullException here rather than the ArgumentException
            // used by the other lookups.
            int ret = system_info_get_value_int_array(key, out info);
            if (ret == -1)
            {
                throw new ArgumentNullException();
            }

            return info;
        }
    }
}
