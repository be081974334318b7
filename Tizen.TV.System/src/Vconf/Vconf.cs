using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tizen.TV.System
{
    /// <summary>
    /// A copy of the native key node that a change callback receives (keynode_t): the key name,
    /// the value type and the value, whose int, bool and string views share one place.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VconfKeyNode
    {
        public IntPtr keyname;
        public int type;
        Value value;
        public IntPtr next;

        [StructLayout(LayoutKind.Explicit)]
        struct Value
        {
            [FieldOffset(0)] public int i;
            [FieldOffset(0)] public double d;
            [FieldOffset(0)] public IntPtr s;
        }

        public int intValue { get { return value.i; } }
        public int boolValue { get { return value.i; } }
        public IntPtr strValue { get { return value.s; } }
    }

    /// <summary>
    /// The device's key store (vconf). Getters and setters return 0 on success and a negative
    /// value on failure; GetString gives null when the key cannot be read.
    /// </summary>
    public static class Vconf
    {
        public delegate void VconfCallBack(IntPtr node, IntPtr userData);

        public enum ErrorCode
        {
            NONE = 0,
        }

        /// <summary>
        /// The delegates handed to the native side, per key. Native code keeps only a function
        /// pointer, so the delegate has to stay reachable until its key is ignored, and
        /// IgnoreKeyChanged must pass the very instance that was registered.
        /// </summary>
        static readonly Dictionary<string, List<VconfCallBack>> callbacks = new Dictionary<string, List<VconfCallBack>>();
        static readonly object locker = new object();

        public static int GetInt(string key, out int value)
        {
            return Interop.Vconf.GetInt(key, out value);
        }

        public static int GetBool(string key, out bool value)
        {
            return Interop.Vconf.GetBool(key, out value);
        }

        public static string GetString(string key)
        {
            return Interop.Vconf.GetString(key);
        }

        public static int SetInt(string key, int value)
        {
            return Interop.Vconf.SetInt(key, value);
        }

        public static int SetBool(string key, bool value)
        {
            return Interop.Vconf.SetBool(key, value);
        }

        public static int SetString(string key, string value)
        {
            return Interop.Vconf.SetString(key, value);
        }

        public static int NotifyKeyChanged(string key, VconfCallBack callback, IntPtr userData = default(IntPtr))
        {
            lock (locker)
            {
                int ret = Interop.Vconf.NotifyKeyChanged(key, callback, userData);
                if (ret == 0)
                {
                    if (!callbacks.TryGetValue(key, out List<VconfCallBack> list))
                    {
                        list = new List<VconfCallBack>();
                        callbacks[key] = list;
                    }
                    list.Add(callback);
                }
                return ret;
            }
        }

        /// <summary>
        /// A callback equal to a registered one (same method and target) stands for it, so a
        /// method group passed again finds the delegate given to NotifyKeyChanged.
        /// </summary>
        public static int IgnoreKeyChanged(string key, VconfCallBack callback)
        {
            lock (locker)
            {
                VconfCallBack registered = callback;
                callbacks.TryGetValue(key, out List<VconfCallBack> list);
                int index = list == null ? -1 : list.IndexOf(callback);
                if (index >= 0)
                {
                    registered = list[index];
                }
                int ret = Interop.Vconf.IgnoreKeyChanged(key, registered);
                if (ret == 0 && index >= 0)
                {
                    list.RemoveAt(index);
                }
                return ret;
            }
        }

        public static string KeynodeGetName(ref VconfKeyNode keynode)
        {
            return Marshal.PtrToStringAnsi(Interop.Vconf.KeynodeGetName(ref keynode));
        }

        public static int KeynodeGetInt(ref VconfKeyNode keynode)
        {
            return Interop.Vconf.KeynodeGetInt(ref keynode);
        }

        public static bool KeynodeGetBool(ref VconfKeyNode keynode)
        {
            return Interop.Vconf.KeynodeGetBool(ref keynode) != 0;
        }

        public static string KeynodeGetStr(ref VconfKeyNode keynode)
        {
            return Marshal.PtrToStringAnsi(Interop.Vconf.KeynodeGetStr(ref keynode));
        }
    }
}
