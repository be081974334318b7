/*
 * Keeps a process-wide store of string and integer values under fixed enum keys, plus untyped
 * objects under free string keys, and tells registered listeners when a typed value changes.
 * Callers write through Set, which stores the value and calls NotifyHandler only when the key is
 * new or the value differs. NotifyHandler then walks the listeners registered for that key. Reads
 * through Data fall back to a default when a key was never set. Listeners are held by
 * WeakReference, so registering does not keep them alive, and dead entries are pruned only when
 * UnregisterListener runs for that key.
 */
using System;
using System.Collections.Generic;



namespace Tizen.Tv.App.FirstScreen.Common
{
    internal static class Ext
    {
        /// <summary>
        /// Returns the referenced object, or null once it has been collected; UnregisterListener
        /// relies on that null to drop dead entries.
        /// </summary>
        public static T Get<T>(this System.WeakReference<T> reference) where T : class
        {
            T ret = default(T);

            if (reference.TryGetTarget(out ret))
            {
                return ret;
            }

            return default(T);
        }
    }
    
    /// <summary>
    /// Callback contract for Vdb listeners; a listener registered under both key kinds receives
    /// each change through the matching overload.
    /// </summary>
    public interface IChangeValue
    {
        void OnChangeValue(Vdb.StringKey key, string value);
        void OnChangeValue(Vdb.IntegerKey key, int value);
    }

    public sealed class Vdb : Util.Singleton<Vdb>
    {
        public enum IntegerKey
        {
            GuiLog = 0,
            TryMakeYourSmartHub,
            TriggerSmartHubReset,
        }

        public enum StringKey
        {
            CallerAppId = 0,
            AppControlData,
            AppControlReplyData,
            BixbySetFocusCompID,
        }

        /// <summary>
        /// Stored values for each key kind; of these, only hashStr is cleared by ResetOnHide.
        /// </summary>
        private Dictionary<StringKey, string> hashStr = new Dictionary<StringKey, string>();
        private Dictionary<IntegerKey, int> hashInt = new Dictionary<IntegerKey, int>();
        private Dictionary<string, object> hashCustom = new Dictionary<string, object>();

        /// <summary>
        /// Listener lists for each key; the same listener may appear more than once and is then
        /// called once per entry.
        /// </summary>
        private Dictionary<StringKey, List<System.WeakReference<IChangeValue>>> listStrHandler = new Dictionary<StringKey, List<System.WeakReference<IChangeValue>>>();
        private Dictionary<IntegerKey, List<System.WeakReference<IChangeValue>>> listIntHandler = new Dictionary<IntegerKey, List<System.WeakReference<IChangeValue>>>();

        // 個数は少なそうなので、NotifyHandlerをgeneric関数にしない。
        #region NotifyHandler

        private void NotifyHandler(IntegerKey key, int value)
        {
            if (false == listIntHandler.ContainsKey(key))
            {
                return;
            }

            // Iterating a ToArray copy lets a callback register or unregister listeners for this
            // key without breaking the enumeration.
            foreach (var s in listIntHandler[key].ToArray())
            {
                IChangeValue t = default(IChangeValue);
                // A collected listener leaves t null and is skipped here rather than removed.
                s.TryGetTarget(out t);

                if (null != t)
                {
                    t.OnChangeValue(key, value);
                }
            }
        }

        private void NotifyHandler(StringKey key, string value)
        {
            if (false == listStrHandler.ContainsKey(key))
            {
                return;
            }

            foreach (var s in listStrHandler[key].ToArray())
            {
                IChangeValue t = default(IChangeValue);
                s.TryGetTarget(out t);

                if (null != t)
                {
                    t.OnChangeValue(key, value);
                }
            }
        }
        #endregion
        public void ResetOnHide()
        {
            Logger.Debug("ResetOnHide");

            // OnHIdeでDestroyedさせた時にMinimized時前の動作を維持させるために。
            foreach (var pair in this.hashStr)
            {
                Logger.Debug(string.Format("  Reset Key:[{0}] Data:[{1}]", pair.Key, pair.Value));
            }

            // Only string values are cleared. Integer and custom values and all listeners stay,
            // and no listener is told about the removal.
            this.hashStr.Clear();
        }

        public void Set(IntegerKey key, int value)
        {
            Logger.Debug(string.Format("SET INT KEY:{0}, value:{1}", key, value));

            // A new key always notifies, even with the default value. For example, a first
            // Set(GuiLog, 0) notifies, but a second Set(GuiLog, 0) does not.
            if (false == hashInt.ContainsKey(key))
            {
                hashInt[key] = value;
                NotifyHandler(key, value);
            }
            else
            {
                if (hashInt[key] != value)
                {
                    hashInt[key] = value;
                    NotifyHandler(key, value);
                }
            }
        }

        public void Set(StringKey key, string value)
        {
            Logger.Debug(string.Format("SET STRING KEY:{0}, value:{1}", key, value));

            if (false == hashStr.ContainsKey(key))
            {
                hashStr[key] = value;
                NotifyHandler(key, value);
            }
            else
            {
                // The string != operator compares contents, so setting an equal string built
                // elsewhere does not notify.
                if (hashStr[key] != value)
                {
                    hashStr[key] = value;
                    NotifyHandler(key, value);
                }
            }
        }

        public string Data(StringKey key)
        {
            if (hashStr.ContainsKey(key))
            {
                return hashStr[key];
            }

            // Absent keys read as string.Empty rather than null; after ResetOnHide, every string
            // key reads this way.
            return string.Empty;
        }

        public int Data(IntegerKey key)
        {
            if (hashInt.ContainsKey(key))
            {
                return hashInt[key];
            }

            // Absent keys read as 0, the same as a stored 0.
            return 0;
        }

        public void SetCustomKey(string key, object value)
        {
            Logger.Debug(string.Format("SET CUSTOM KEY:{0}, value:{1}", key, value));

            // Overwrites any earlier value; custom keys have no listeners and trigger no
            // notification.
            this.hashCustom[key] = value;
        }

        public object DataCustomKey(string key)
        {
            // A null or empty key reads as null without touching the dictionary.
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            if (hashCustom.ContainsKey(key))
            {
                return hashCustom[key];
            }

            return null;
        }

        public void RegisterListener(IntegerKey key, IChangeValue listener)
        {
            if (false == listIntHandler.ContainsKey(key))
            {
                listIntHandler.Add(key, new List<WeakReference<IChangeValue>>());
            }

            // There is no duplicate check, so registering the same listener twice adds two
            // entries.
            listIntHandler[key].Add(new WeakReference<IChangeValue>(listener));
        }

        public void RegisterListener(StringKey key, IChangeValue listener)
        {
            if (false == listStrHandler.ContainsKey(key))
            {
                listStrHandler.Add(key, new List<WeakReference<IChangeValue>>());
            }

            listStrHandler[key].Add(new WeakReference<IChangeValue>(listener));
        }

        public void UnregisterListener(IntegerKey key, IChangeValue listener)
        {
            if (false == listIntHandler.ContainsKey(key))
            {
                return;
            }

            // First removes every entry for this listener, duplicates included, then prunes
            // entries whose target was collected; the key's list remains even when empty.
            listIntHandler[key].RemoveAll((System.WeakReference<IChangeValue> item) => item.Get() == listener);
            listIntHandler[key].RemoveAll((System.WeakReference<IChangeValue> item) => item.Get() == null);
        }

        public void UnregisterListener(StringKey key, IChangeValue listener)
        {
            if (false == listStrHandler.ContainsKey(key))
            {
                return;
            }

            // Same two-pass removal as the integer overload.
            listStrHandler[key].RemoveAll((System.WeakReference<IChangeValue> item) => item.Get() == listener);
            listStrHandler[key].RemoveAll((System.WeakReference<IChangeValue> item) => item.Get() == null);
        }
    }
}
