/*
 * Gives static access to native system settings. Each get and set first asks Cynara whether the
 * process holds the platform privilege and throws MethodAccessException if not. After that check,
 * the native result code is returned unchanged. All privilege checks go through one shared
 * PrivilegeUtil, which keeps Cynara open until it is finalized. Change callbacks are registered
 * natively, and their delegates are stored per key under a lock so they stay referenced while the
 * native side may call them. UnsetChangedCb requires a prior successful SetChangedCb for the same
 * key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using Tizen.TV.Security.Privilege;
using Tizen.TV.System.Information;

using static Interop;

namespace Tizen.TV.System.Information
{
    public class SystemSettings
    {
        /// <summary>
        /// Reads the SMACK label and uid once at construction and reuses them for every later
        /// check. The finalizer finishes Cynara.
        /// </summary>
        internal class PrivilegeUtil
        {
            string smackLabel;
            string uid;
            string clientSession;
            internal PrivilegeUtil()
            {
                // The shared instance is built by a static field initializer, so this exception
                // reaches callers wrapped in a TypeInitializationException on first use.
                if (Cynara.CynaraInitialize(false) != 0)
                    throw new IOException("Cynara initialization failed");

                smackLabel = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();
                clientSession = "";
            }
            ~PrivilegeUtil()
            {
                Cynara.CynaraFinish();
            }
            public bool IsAllowed(string privilegeName)
            {
                // Any result other than 2 counts as not allowed.
                if(Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName) != 2)
                {
                    return false;
                }
                return true;
            }
            /// <summary>
            /// Created once when PrivilegeUtil's statics initialize, then shared by every settings
            /// call.
            /// </summary>
            private static PrivilegeUtil privUtil = new PrivilegeUtil();
            public static bool IsAllowedStatic(string privilegeName)
            {
                return privUtil.IsAllowed(privilegeName);
            }
        };
        /// <summary>
        /// Maps each key to the delegate most recently registered for it, keeping that delegate
        /// alive for the native side.
        /// </summary>
        private static Dictionary<SystemSettingsKey, Interop.SystemSettings.system_settings_changed_cb> systemSettingsCallback = new Dictionary<SystemSettingsKey, Interop.SystemSettings.system_settings_changed_cb>();

        private static readonly object _locker = new object();
        private static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        public static int SetValueInt(SystemSettingsKey key, int value)
        {
            if(!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                throw new MethodAccessException(PlatformPrivilege);
            return Interop.SystemSettings.system_settings_set_value_int(key, value);
        }
        public static int GetValueInt(SystemSettingsKey key, out int value)
        {
            if(!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                throw new MethodAccessException(PlatformPrivilege);
            return Interop.SystemSettings.system_settings_get_value_int(key, out value);
        }
        public static int SetValueBool(SystemSettingsKey key, bool value)
        {
            if(!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                throw new MethodAccessException(PlatformPrivilege);
            return Interop.SystemSettings.system_settings_set_value_bool(key, value);
        }
        public static int GetValueBool(SystemSettingsKey key, out bool value)
        {
            if(!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                throw new MethodAccessException(PlatformPrivilege);
            return Interop.SystemSettings.system_settings_get_value_bool(key, out value);
        }
        public static int SetValueString(SystemSettingsKey key, string value)
        {
            if(!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                throw new MethodAccessException(PlatformPrivilege);
            return Interop.SystemSettings.system_settings_set_value_string(key, value);
        }
        public static int GetValueString(SystemSettingsKey key, out string value)
        {
            if(!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                throw new MethodAccessException(PlatformPrivilege);
            return Interop.SystemSettings.system_settings_get_value_string(key, out value);
        }

        public static int SetChangedCb(SystemSettingsKey key, Interop.SystemSettings.system_settings_changed_cb callback, IntPtr userData)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                throw new MethodAccessException(PlatformPrivilege);

            // The lock covers both the native registration and the dictionary update, so calls
            // for one key are serialized.
            lock (_locker)
            {
                // A null callback is passed to the native side as a zero pointer, and null is then
                // stored for the key.
                var cb_ptr = (callback == null)
                    ? IntPtr.Zero
                    : Marshal.GetFunctionPointerForDelegate(callback);

                var err = Interop.SystemSettings.system_settings_set_changed_cb(key, cb_ptr, userData);
                // A native error returns before the dictionary is touched, so the dictionary
                // reflects only successful registrations.
                if (err != 0)
                    return err;

                try
                {
                    // Indexer assignment replaces any delegate already stored for the key, so
                    // registering twice is allowed.
                    systemSettingsCallback[key] = callback;
                }
                catch (ArgumentException)
                {
                    return -1;
                }

                return err;
            }
        }

        public static int UnsetChangedCb(SystemSettingsKey key)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
                throw new MethodAccessException(PlatformPrivilege);
            var err = -1;

            lock (_locker)
            {
                // Throws a plain Exception if the key was never registered or has already been
                // removed.
                if (!systemSettingsCallback.ContainsKey(key))
                {
                    throw new Exception("cannot find registered callback");
                }

                err = Interop.SystemSettings.system_settings_unset_changed_cb(key);
                // The entry is removed even when the native unset reports an error, and that error
                // code is returned to the caller.
                systemSettingsCallback.Remove(key);
            }

            return err;
        }
    }
}
