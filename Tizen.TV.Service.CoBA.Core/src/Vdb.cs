// CoBA's key-value store, built from FirstScreen's Vdb (022) in CoBA's namespace with the keys CoBA's callers use.
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Process-wide key-value store. Listeners are held weakly, so a registration never keeps its
    /// listener alive.
    /// </summary>
    public sealed class Vdb : Singleton<Vdb>
    {
        public enum IntegerKey
        {
            GuiLog = 0,
            TryMakeYourSmartHub = 1,
            TriggerSmartHubReset = 2,
            FocusMove = 3,
            ChangeAppLayer = 4,
            Idle = 5,
            CONTENTS_VIEW_STATUS = 6,
            TriggerUserMoving = 7,
            ADVERTISE_DISPLAY_TIME = 8
        }

        public enum StringKey
        {
            CallerAppId = 0,
            AppControlData = 1,
            AppControlReplyData = 2,
            BixbySetFocusCompID = 3,
            SETTING_USER_FOCUS = 4      // the setting tile a focus request named while the bar was hidden, taken on its next show
        }

        private Dictionary<StringKey, string> hashStr = new Dictionary<StringKey, string>();
        private Dictionary<IntegerKey, int> hashInt = new Dictionary<IntegerKey, int>();
        private Dictionary<string, object> hashCustom = new Dictionary<string, object>();
        private Dictionary<StringKey, List<WeakReference<IChangeValue>>> listStrHandler = new Dictionary<StringKey, List<WeakReference<IChangeValue>>>();
        private Dictionary<IntegerKey, List<WeakReference<IChangeValue>>> listIntHandler = new Dictionary<IntegerKey, List<WeakReference<IChangeValue>>>();
        private Dictionary<string, List<WeakReference<IChangeValue>>> listCustomHandler = new Dictionary<string, List<WeakReference<IChangeValue>>>();

        /// <summary>
        /// Listeners that have been collected are skipped but stay in the list until
        /// UnregisterListener removes them.
        /// </summary>
        private void NotifyHandler(IntegerKey key, int value)
        {
            if (!listIntHandler.ContainsKey(key))
            {
                return;
            }
        
            // A listener that registers or unregisters for the same key from inside OnChangeValue
            // changes this list while it is being iterated, and the foreach throws.
            foreach (WeakReference<IChangeValue> weakHandler in listIntHandler[key])
            {
                IChangeValue handler = null;
                weakHandler.TryGetTarget(out handler);

                if (handler != null)
                {
                    handler.OnChangeValue(key, value);
                }
            }
        }

        private void NotifyHandler(StringKey key, string value)
        {
            if (!listStrHandler.ContainsKey(key))
            {
                return;
            }
        
            foreach (WeakReference<IChangeValue> weakHandler in listStrHandler[key])
            {
                IChangeValue handler = null;
                weakHandler.TryGetTarget(out handler);

                if (handler != null)
                {
                    handler.OnChangeValue(key, value);
                }
            }
        }

        /// <summary>
        /// Clears only string values; integer and custom values and all listeners survive a hide.
        /// </summary>
        public void ResetOnHide()
        {
            FSLogger.Debug("ResetOnHide");

            foreach (KeyValuePair<StringKey, string> pair in hashStr)
            {
                FSLogger.Debug($"  Reset Key:[{pair.Key}] Data:[{pair.Value}]");
            }
        
            hashStr.Clear();
        }

        public void Set(IntegerKey key, int value)
        {
            FSLogger.Debug($"SET INT KEY:{key}, value:{value}");
            // Integer listeners run on the first set and after that only when the value actually
            // changes.
            if (!hashInt.ContainsKey(key))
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

        /// <summary>
        /// Unlike the integer overload, this one notifies on every call, even when the value is
        /// unchanged.
        /// </summary>
        public void Set(StringKey key, string value)
        {
            FSLogger.Debug($"SET STRING KEY:{key}, value:{value}");
            if (!hashStr.ContainsKey(key))
            {
                hashStr[key] = value;
                NotifyHandler(key, value);
            }
            else
            {
                hashStr[key] = value;
                NotifyHandler(key, value);
            }
        }

        public string Data(StringKey key)
        {
            if (hashStr.ContainsKey(key))
            {
                return hashStr[key];
            }
            // An empty string means the key was never set, so it cannot be told apart from an
            // empty value that was set.
            return ""; // can't find
        }

        public int Data(IntegerKey key)
        {
            if (hashInt.ContainsKey(key))
            {
                return hashInt[key];
            }
            // A missing key reads as 0, the same as a stored 0.
            return 0; // can't find
        }
        /// <summary>
        /// A null value is stored like any other.
        /// </summary>
        public void SetCustomKey(string key, object value)
        {
            FSLogger.Debug($"SET CUSTOM KEY:{key}, value:{value}");
            hashCustom[key] = value;
            if (listCustomHandler.ContainsKey(key))
            {
                foreach (WeakReference<IChangeValue> weakHandler in listCustomHandler[key].ToArray())
                {
                    if (weakHandler.TryGetTarget(out IChangeValue handler))
                    {
                        handler.OnChangeValue(key, value);
                    }
                }
            }
        }

        public void RegisterListener(string key, IChangeValue listener)
        {
            if (!listCustomHandler.ContainsKey(key))
            {
                listCustomHandler.Add(key, new List<WeakReference<IChangeValue>>());
            }
            listCustomHandler[key].Add(new WeakReference<IChangeValue>(listener));
        }

        public void UnregisterListener(string key, IChangeValue listener)
        {
            if (listCustomHandler.ContainsKey(key))
            {
                listCustomHandler[key].RemoveAll(item => !item.TryGetTarget(out IChangeValue target) || target == listener);
            }
        }

        public object DataCustomKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            else if (hashCustom.ContainsKey(key))
            {
                return hashCustom[key];
            }
            return null;
        }

        public void RegisterListener(IntegerKey key, IChangeValue listener)
        {
            if(!listIntHandler.ContainsKey(key))
            {
                listIntHandler.Add(key, new List<WeakReference<IChangeValue>>());
            }
            // The same listener can be added twice and will then be notified twice.
            listIntHandler[key].Add(new WeakReference<IChangeValue>(listener));
        }

        public void RegisterListener(StringKey key, IChangeValue listener)
        {
            if(!listStrHandler.ContainsKey(key))
            {
                listStrHandler.Add(key, new List<WeakReference<IChangeValue>>());
            }
            listStrHandler[key].Add(new WeakReference<IChangeValue>(listener));
        }

        public void UnregisterListener(IntegerKey key, IChangeValue listener)
        {
            // Throws KeyNotFoundException if nothing was ever registered for the key. Every copy
            // of the listener is removed.
            listIntHandler[key].RemoveAll(item => item.Get() == listener);
            // Also drops entries whose targets were collected, which NotifyHandler leaves in
            // place.
            listIntHandler[key].RemoveAll(item => item.Get() == null); // remove dangling
        }

        public void UnregisterListener(StringKey key, IChangeValue listener)
        {
            listStrHandler[key].RemoveAll(item => item.Get() == listener);
            listStrHandler[key].RemoveAll(item => item.Get() == null); // remove dangling
        }

    }
}
