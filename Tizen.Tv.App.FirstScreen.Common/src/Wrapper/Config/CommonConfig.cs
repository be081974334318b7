/*
 * Wraps the platform Vconf key-value store for three kinds of setting: yes/no, number and text.
 * Each setting is named by an enum value that the three Initialize methods map to a fixed store
 * path when the constructor runs. Get and Set calls turn the enum into its path and call Vconf;
 * they return false when the enum is unmapped or the store reports a nonzero code. Change
 * notification starts lazily: the first RegisterConfig*Changed call for a key subscribes
 * OnVconfCallBack with the store, and later registrations only add weak references.
 * OnVconfCallBack turns the changed path back into an enum and passes it to the matching
 * NotifyKeyChanged overload, which copies the live listeners under the shared autolock and calls
 * their OnChange outside it. An optional read cache, inactive while enableCache is false, caches a
 * key after repeated reads and keeps it current by registering this instance as one of that key's
 * listeners.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Tizen.Tv.App.FirstScreen.Common.Wrapper.Config
{
    /// <summary>
    /// Implements the three listener interfaces so it can subscribe itself to keys it caches. Its
    /// OnChange overloads only update the cache and log; they never pass the change on to other
    /// listeners.
    /// </summary>
    public sealed class CommonConfig : IConfigBoolListener, IConfigIntListener, IConfigStrListener
    {
        /// <summary>
        /// Switch for the read cache. While it is false, every Get reads the store, no read counter
        /// grows and Set leaves the caches alone, because each cache branch tests this flag first.
        /// </summary>
        private bool enableCache = false;

        /// <summary>
        /// Number of successful store reads of one key before that key is cached. With the value 5,
        /// reads one to four only count. The fifth read stores its result in the cache and
        /// subscribes this instance. From the sixth read on, the value comes from the cache.
        /// </summary>
        private static int USE_CACHE_COUNT = 5;

        /// <summary>
        /// Null until the matching Initialize method fills it during construction. An enum value
        /// missing from its map makes every Get, Set and Register call for it return false.
        /// </summary>
        private Dictionary<ConfigAdapter.EBoolKey, string> commonBoolKey = null;
        private Dictionary<ConfigAdapter.EIntKey, string> commonIntKey = null;
        private Dictionary<ConfigAdapter.EStrKey, string> commonStrKey = null;

        /// <summary>
        /// Per-key listener lists. At start-up every mapped enum value gets an entry holding null.
        /// Null means no store subscription exists yet for that path; a non-null list, even an
        /// empty one, means OnVconfCallBack is subscribed. Listeners are held through weak
        /// references, so registering does not keep a listener alive.
        /// </summary>
        private Dictionary<ConfigAdapter.EBoolKey, List<System.WeakReference<IConfigBoolListener>>> boolKeyNotifier = new Dictionary<ConfigAdapter.EBoolKey, List<System.WeakReference<IConfigBoolListener>>>();
        private Dictionary<ConfigAdapter.EIntKey, List<System.WeakReference<IConfigIntListener>>> intKeyNotifier = new Dictionary<ConfigAdapter.EIntKey, List<System.WeakReference<IConfigIntListener>>>();
        private Dictionary<ConfigAdapter.EStrKey, List<System.WeakReference<IConfigStrListener>>> strKeyNotifier = new Dictionary<ConfigAdapter.EStrKey, List<System.WeakReference<IConfigStrListener>>>();

        /// <summary>
        /// Cached values, filled only after a key passes USE_CACHE_COUNT reads. Entries are never
        /// removed, so a cached key is served from here for the life of the object. Set and
        /// OnChange keep the cached value current.
        /// </summary>
        private Dictionary<ConfigAdapter.EBoolKey, bool> commonBoolCache = new Dictionary<ConfigAdapter.EBoolKey, bool>();
        private Dictionary<ConfigAdapter.EIntKey, int> commonIntCache = new Dictionary<ConfigAdapter.EIntKey, int>();
        private Dictionary<ConfigAdapter.EStrKey, string> commonStrCache = new Dictionary<ConfigAdapter.EStrKey, string>();

        /// <summary>
        /// Successful-read counts per key, used only while caching is on. A key stops counting once
        /// it is cached, because cached reads return before they reach the counter.
        /// </summary>
        private Dictionary<ConfigAdapter.EBoolKey, int> commonBoolCounter = new Dictionary<ConfigAdapter.EBoolKey, int>();
        private Dictionary<ConfigAdapter.EIntKey, int> commonIntCounter = new Dictionary<ConfigAdapter.EIntKey, int>();
        private Dictionary<ConfigAdapter.EStrKey, int> commonStrCounter = new Dictionary<ConfigAdapter.EStrKey, int>();

        /// <summary>
        /// Lock object supplied by the owner and shared with it. NotifyKeyChanged locks it while
        /// copying listener lists. It must be non-null, since locking on a null reference throws
        /// ArgumentNullException.
        /// </summary>
        private object autolock = null;

        /// <summary>
        /// Builds the three path maps, and with them the null notifier entries, before any call can
        /// look up a key. No member outside the Initialize methods changes the maps afterwards.
        /// </summary>
        public CommonConfig(object autolock)
        {
            this.autolock = autolock;
            InitializeBoolKey();
            InitializeIntKey();
            InitializeStrKey();
        }

        /// <summary>
        /// Reads a yes/no setting and returns true with the value on success. The cache is checked
        /// first. Otherwise the enum is turned into its store path and read through Vconf, where a
        /// return of 0 means success.
        /// </summary>
        public bool GetConfigBool(ConfigAdapter.EBoolKey key, out bool value)
        {
            if (enableCache && commonBoolCache.ContainsKey(key))
            {
                value = commonBoolCache[key];
                Logger.Debug("GetConfigBool key: " + key.ToString() + " / commonBoolCache value: " + value.ToString());
                return true;
            }

            // Sets the out parameter before the early returns below, so an unmapped key yields
            // false both as the result and as the value.
            value = false;

            if (!commonBoolKey.ContainsKey(key))
            {
                Logger.Debug("Can't find the commonBoolKey: " + key.ToString());
                return false;
            }

            int ret = Tizen.TV.System.Vconf.GetBool(commonBoolKey[key], out value);
            // A nonzero Vconf code is logged with the path and returned as false. Nothing is
            // counted or cached for a failed read.
            if (ret != 0)
            {
                Logger.Debug("Vconf.GetBool error. ret: " + ret + " /key: " + commonBoolKey[key].ToString());
                return false;
            }

            // Caching step, reached only after a successful store read. The counter starts at 1 on
            // the first read and goes up by one on each later read. When it reaches
            // USE_CACHE_COUNT, the value is cached and this object registers itself, so later
            // store changes reach OnChange and keep the cached copy current.
            if (enableCache)
            {
                if (!commonBoolCounter.ContainsKey(key))
                {
                    commonBoolCounter.Add(key, 1);
                }
                else
                {
                    commonBoolCounter[key]++;
                }

                if (commonBoolCounter[key] >= USE_CACHE_COUNT)
                {
                    Logger.Debug("commonBoolCache.Add: " + key.ToString());
                    // Add cannot find an existing entry here, because a cached key returns at the
                    // top of the method before this point.
                    commonBoolCache.Add(key, value);
                    // Registering this object may also create the store subscription if no other
                    // listener has done so. The result is not checked, so the value stays cached
                    // even if that registration returns false.
                    RegisterConfigBoolChanged(key, this);
                }
            }

            Logger.Debug("GetConfigBool key: " + commonBoolKey[key].ToString() + " / value: " + value.ToString());
            return true;
        }

        /// <summary>
        /// Listener callback this object receives for cached yes/no keys; it only overwrites the
        /// cached value. NotifyKeyChanged also calls it directly before walking the listener list.
        /// So for a cached key it normally runs twice with the same value, once directly and once
        /// as a registered listener, and the second assignment changes nothing.
        /// </summary>
        public void OnChange(ConfigAdapter.EBoolKey key, bool changedValue)
        {
            Logger.Debug("key: " + key.ToString() + " /changedValue: " + changedValue.ToString());

            if(!commonBoolCache.ContainsKey(key)) {
                Logger.Error("commonBoolCache should contain key");
                return;
            }

            commonBoolCache[key] = changedValue;
        }

        /// <summary>
        /// Writes to the store first and changes the cache only after Vconf returns 0, so a failed
        /// write leaves the cached copy as it was. Set neither counts toward caching nor creates a
        /// cache entry.
        /// </summary>
        public bool SetConfigBool(ConfigAdapter.EBoolKey key, bool value)
        {
            if (!commonBoolKey.ContainsKey(key))
            {
                Logger.Debug("Can't find the commonBoolKey: " + key.ToString());
                return false;
            }

            int ret = Tizen.TV.System.Vconf.SetBool(commonBoolKey[key], value);
            if (ret != 0)
            {
                Logger.Debug("Vconf.SetBool error. ret: " + ret + " /key: " + commonBoolKey[key].ToString());
                return false;
            }

            // If the store reports this write back through OnVconfCallBack, NotifyKeyChanged finds
            // the cache already equal to the new value and returns without calling any listener.
            if (enableCache && commonBoolCache.ContainsKey(key))
            {
                commonBoolCache[key] = value;
            }

            Logger.Debug("SetConfigBool key: " + commonBoolKey[key].ToString() + " / value: " + value.ToString());
            return true;
        }

        /// <summary>
        /// Adds a weak reference to handler for key. The first registration for a key subscribes
        /// OnVconfCallBack with the store and then creates the list. If that subscription fails,
        /// false is returned and the entry stays null, so the next call tries again. Registering
        /// the same handler twice adds two entries, and that handler is then called twice per
        /// change.
        /// </summary>
        public bool RegisterConfigBoolChanged(ConfigAdapter.EBoolKey key, IConfigBoolListener handler)
        {
            Logger.Debug("RegisterConfigBoolChanged key: " + key.ToString());

            // A missing entry means the enum has no path in commonBoolKey, because
            // InitializeBoolKey adds exactly one notifier entry per mapped key.
            if (!boolKeyNotifier.ContainsKey(key))
            {
                Logger.Error("notifier does not contain key!!");
                return false;
            }

            if (boolKeyNotifier[key] == null)
            {
                Logger.Debug("Register External Package Handler");

                int ret = Tizen.TV.System.Vconf.NotifyKeyChanged(commonBoolKey[key], OnVconfCallBack, System.IntPtr.Zero);
                if (ret != 0)
                {
                    Logger.Debug("NotifyKeyChanged failed");
                    return false;
                }

                boolKeyNotifier[key] = new List<System.WeakReference<IConfigBoolListener>>();
            }

            boolKeyNotifier[key].Add(new System.WeakReference<IConfigBoolListener>(handler));

            return true;
        }

        /// <summary>
        /// Removes every entry whose Ext.Get result is handler, duplicates included, and then every
        /// entry whose Ext.Get result is null.
        /// </summary>
        public bool UnregisterConfigBoolChanged(ConfigAdapter.EBoolKey key, IConfigBoolListener handler)
        {
            Logger.Debug("UnregisterConfigBoolChanged key: " + key.ToString());

            if (boolKeyNotifier[key] == null)
            {
                Logger.Debug("boolKeyNotifier already null!!");
                return false;
            }

            if (!boolKeyNotifier.ContainsKey(key))
            {
                Logger.Error("notifier does not contain key!!");
                return false;
            }

            // The list stays in the notifier after removal, even when it ends up empty. A later
            // registration for this key reuses it and does not subscribe with the store again.
            boolKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
            // Entries are pruned only here; NotifyKeyChanged skips dead weak references but leaves
            // them in the list.
            boolKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);

            if (boolKeyNotifier[key] == null)
            {
                Logger.Debug("UnregisterConfigBoolChanged External Package Handler");
                Tizen.TV.System.Vconf.IgnoreKeyChanged(commonBoolKey[key], OnVconfCallBack);
            }

            return true;
        }

        /// <summary>
        /// Same flow as GetConfigBool for number settings: cache first, then the path lookup and
        /// Vconf.GetInt, then read counting while caching is on. An unmapped key yields false with
        /// value 0.
        /// </summary>
        public bool GetConfigInt(ConfigAdapter.EIntKey key, out int value)
        {
            if (enableCache && commonIntCache.ContainsKey(key))
            {
                value = commonIntCache[key];
                Logger.Debug("GetConfigInt key: " + key.ToString() + " / commonIntCache value: " + value.ToString());
                return true;
            }

            value = 0;

            if (!commonIntKey.ContainsKey(key))
            {
                Logger.Debug("Can't find the commonIntKey: " + key.ToString());
                return false;
            }

            int ret = Tizen.TV.System.Vconf.GetInt(commonIntKey[key], out value);
            if (ret != 0)
            {
                Logger.Debug("Vconf.GetInt error. ret: " + ret + " /key: " + commonIntKey[key].ToString());
                return false;
            }

            // Caching follows the yes/no path. For example, with caching on, the fifth successful
            // read of Country stores its value in commonIntCache and registers this object for
            // that key.
            if (enableCache)
            {
                if (!commonIntCounter.ContainsKey(key))
                {
                    commonIntCounter.Add(key, 1);
                }
                else
                {
                    commonIntCounter[key]++;
                }

                if (commonIntCounter[key] >= USE_CACHE_COUNT)
                {
                    Logger.Debug("commonIntCache.Add: " + key.ToString());
                    commonIntCache.Add(key, value);
                    RegisterConfigIntChanged(key, this);
                }
            }

            Logger.Debug("GetConfigInt key: " + commonIntKey[key].ToString() + " / value: " + value.ToString());
            return true;
        }

        /// <summary>
        /// Keeps a cached number in step with store changes. Like the yes/no overload, it logs and
        /// ignores keys that are not in the cache.
        /// </summary>
        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("key: " + key.ToString() + " /changedValue: " + changedValue.ToString());

            if (!commonIntCache.ContainsKey(key))
            {
                Logger.Error("commonIntCache should contain key");
                return;
            }

            commonIntCache[key] = changedValue;
        }

        /// <summary>
        /// Store write first, then a cache update only for keys that are already cached and only on
        /// a 0 return.
        /// </summary>
        public bool SetConfigInt(ConfigAdapter.EIntKey key, int value)
        {
            if (!commonIntKey.ContainsKey(key))
            {
                Logger.Debug("Can't find the commonIntKey: " + key.ToString());
                return false;
            }

            int ret = Tizen.TV.System.Vconf.SetInt(commonIntKey[key], value);
            if (ret != 0)
            {
                Logger.Debug("Vconf.SetInt error. ret: " + ret + " /key: " + commonIntKey[key].ToString());
                return false;
            }

            if (enableCache && commonIntCache.ContainsKey(key))
            {
                commonIntCache[key] = value;
            }

            Logger.Debug("SetConfigInt key: " + commonIntKey[key].ToString() + " / value: " + value.ToString());
            return true;
        }

        /// <summary>
        /// Unlike the yes/no version, a failed store subscription is only logged here. The list is
        /// still created and true is returned, so later registrations for this key skip the store
        /// call.
        /// </summary>
        public bool RegisterConfigIntChanged(ConfigAdapter.EIntKey key, IConfigIntListener handler)
        {
            Logger.Debug("RegisterConfigIntChanged key: " + key.ToString());

            if (!intKeyNotifier.ContainsKey(key))
            {
                Logger.Error("notifier does not contain key!!");
                return false;
            }

            if (intKeyNotifier[key] == null)
            {
                Logger.Debug("Register External Package Handler");

                int ret = Tizen.TV.System.Vconf.NotifyKeyChanged(commonIntKey[key], OnVconfCallBack, System.IntPtr.Zero);
                if (ret != 0)
                {
                    Logger.Debug("NotifyKeyChanged failed");
                }

                intKeyNotifier[key] = new List<System.WeakReference<IConfigIntListener>>();
            }

            intKeyNotifier[key].Add(new System.WeakReference<IConfigIntListener>(handler));

            return true;
        }

        /// <summary>
        /// Same removal rules as the yes/no version: every matching entry and every entry with a
        /// null Ext.Get result is dropped, and the list object stays in place.
        /// </summary>
        public bool UnregisterConfigIntChanged(ConfigAdapter.EIntKey key, IConfigIntListener handler)
        {
            Logger.Debug("UnregisterConfigIntChanged key: " + key.ToString());

            if (intKeyNotifier[key] == null)
            {
                Logger.Debug("intKeyNotifier already null!!");
                return false;
            }

            if (!intKeyNotifier.ContainsKey(key))
            {
                Logger.Error("notifier does not contain key!!");
                return false;
            }

            intKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
            intKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);

            if (intKeyNotifier[key] == null)
            {
                Logger.Debug("UnregisterConfigBoolChanged External Package Handler");
                Tizen.TV.System.Vconf.IgnoreKeyChanged(commonIntKey[key], OnVconfCallBack);
            }

            return true;
        }

        /// <summary>
        /// Text reads use Vconf.GetString, which returns the string itself rather than a status
        /// code. Once the key is mapped, this method returns true whatever the store returned.
        /// </summary>
        public bool GetConfigStr(ConfigAdapter.EStrKey key, out string value)
        {
            if (enableCache && commonStrCache.ContainsKey(key))
            {
                value = commonStrCache[key];
                Logger.Debug("GetConfigStr key: " + key.ToString() + " / commonStrCache value: " + value);
                return true;
            }

            // The out parameter is assigned before the mapping check, so it has a value on the
            // unmapped-key return.
            value = "";

            if (!commonStrKey.ContainsKey(key))
            {
                Logger.Debug("Can't find the commonStrKey: " + key.ToString());
                return false;
            }

            value = Tizen.TV.System.Vconf.GetString(commonStrKey[key]);

            // The read counts toward caching on every mapped-key read, since no status code can
            // mark the read as failed.
            if (enableCache)
            {
                if (!commonStrCounter.ContainsKey(key))
                {
                    commonStrCounter.Add(key, 1);
                }
                else
                {
                    commonStrCounter[key]++;
                }

                if (commonStrCounter[key] >= USE_CACHE_COUNT)
                {
                    Logger.Debug("commonIntCache.Add: " + key.ToString());
                    commonStrCache.Add(key, value);
                    RegisterConfigStrChanged(key, this);
                }
            }

            Logger.Debug("GetConfigStr key: " + commonStrKey[key].ToString() + " / value: " + value);
            return true;
        }

        /// <summary>
        /// Stores changed text for a cached key. The decision to skip unchanged text is made
        /// earlier, in NotifyKeyChanged.
        /// </summary>
        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            Logger.Debug("key: " + key.ToString() + " /changedValue: " + changedValue);

            if (!commonStrCache.ContainsKey(key))
            {
                Logger.Error("commonStrCache should contain key");
                return;
            }

            commonStrCache[key] = changedValue;
        }

        /// <summary>
        /// Writes text to the store and updates the cache only after a 0 return. The log line below
        /// runs only after a successful write.
        /// </summary>
        public bool SetConfigStr(ConfigAdapter.EStrKey key, string value)
        {
            if (!commonStrKey.ContainsKey(key))
            {
                Logger.Debug("Can't find the commonStrKey: " + key.ToString());
                return false;
            }

            int ret = Tizen.TV.System.Vconf.SetString(commonStrKey[key], value);
            if (ret != 0)
            {
                Logger.Debug("Vconf.SetString error. ret: " + ret + " /key: " + commonStrKey[key].ToString());
                return false;
            }

            if (enableCache && commonStrCache.ContainsKey(key))
            {
                commonStrCache[key] = value;
            }

            Logger.Debug("SetConfigStr key: " + commonStrKey[key].ToString() + " / value: " + value.ToString());
            return true;
        }

        /// <summary>
        /// Same lazy subscription as the number version: a failed store subscription is logged, but
        /// the list is still created and true is returned.
        /// </summary>
        public bool RegisterConfigStrChanged(ConfigAdapter.EStrKey key, IConfigStrListener handler)
        {
            Logger.Debug("RegisterConfigStrChanged key: " + key.ToString());

            if (!strKeyNotifier.ContainsKey(key))
            {
                Logger.Error("notifier does not contain key!!");
                return false;
            }

            if (strKeyNotifier[key] == null)
            {
                Logger.Debug("Register External Package Handler");

                int ret = Tizen.TV.System.Vconf.NotifyKeyChanged(commonStrKey[key], OnVconfCallBack, System.IntPtr.Zero);
                if (ret != 0)
                {
                    Logger.Debug("NotifyKeyChanged failed");
                }

                strKeyNotifier[key] = new List<System.WeakReference<IConfigStrListener>>();
            }

            strKeyNotifier[key].Add(new System.WeakReference<IConfigStrListener>(handler));

            return true;
        }

        /// <summary>
        /// Removes the handler's entries and then every entry with a null Ext.Get result. The list
        /// object is kept for later registrations.
        /// </summary>
        public bool UnregisterConfigStrChanged(ConfigAdapter.EStrKey key, IConfigStrListener handler)
        {
            Logger.Debug("UnregisterConfigStrChanged key: " + key.ToString());

            if (strKeyNotifier[key] == null)
            {
                Logger.Debug("strKeyNotifier already null!!");
                return false;
            }

            if (!strKeyNotifier.ContainsKey(key))
            {
                Logger.Error("notifier does not contain key!!");
                return false;
            }

            strKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
            strKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);

            if (strKeyNotifier[key] == null)
            {
                Logger.Debug("UnregisterConfigBoolChanged External Package Handler");
                Tizen.TV.System.Vconf.IgnoreKeyChanged(commonStrKey[key], OnVconfCallBack);
            }

            return true;
        }

        /// <summary>
        /// A single store callback serves all three families. The changed key's path is read from
        /// the native node and matched against the maps in the order yes/no, number, text. A path
        /// mapped in more than one family goes to the first family that holds it and has a store
        /// subscription for it. The valsalin-vod path is handled as yes/no when subscribed there,
        /// and the analog-country path as a number when subscribed there. A path in none of
        /// the maps is ignored.
        /// </summary>
        public void OnVconfCallBack(System.IntPtr node, System.IntPtr userData)
        {
            Logger.Debug("OnVconfCallBack");

            try
            {
                // Copies the native node into the VconfKeyNode structure. Its key name is an ANSI
                // C string, converted here so it can be compared with the path values in the maps.
                var keyNode = Marshal.PtrToStructure<Tizen.TV.System.VconfKeyNode>(node);
                var changedKey = Marshal.PtrToStringAnsi(keyNode.keyname);

                Logger.Debug("keyNode name: " + changedKey);

                if (commonBoolKey.Any(pair => pair.Value == changedKey && boolKeyNotifier[pair.Key] != null))
                {
                    Logger.Debug("commonBoolKey.ContainsValue");
                    // First takes the first pair with this path. Within the yes/no map each path
                    // occurs once, so this is the enum value whose listeners get the event.
                    var matchKey = commonBoolKey.First((KeyValuePair<ConfigAdapter.EBoolKey, string> pair) => pair.Value == changedKey).Key;
                    Logger.Debug("commonBoolKey.matchKey: " + matchKey.ToString());
                    // The raw yes/no value is passed as an int; the overload it reaches turns it
                    // into a bool.
                    NotifyKeyChanged(matchKey, keyNode.boolValue);
                }
                else if (commonIntKey.Any(pair => pair.Value == changedKey && intKeyNotifier[pair.Key] != null))
                {
                    Logger.Debug("commonIntKey.ContainsValue");
                    var matchKey = commonIntKey.First((KeyValuePair<ConfigAdapter.EIntKey, string> pair) => pair.Value == changedKey).Key;
                    Logger.Debug("commonIntKey.matchKey: " + matchKey.ToString());
                    // The number value is taken from intValue and passed on without conversion.
                    NotifyKeyChanged(matchKey, keyNode.intValue);
                }
                else if (commonStrKey.ContainsValue(changedKey))
                {
                    Logger.Debug("commonStrKey.ContainsValue");
                    var matchKey = commonStrKey.First((KeyValuePair<ConfigAdapter.EStrKey, string> pair) => pair.Value == changedKey).Key;
                    Logger.Debug("commonStrKey.matchKey: " + matchKey.ToString());
                    // strValue is a native char pointer, converted the same way as the key name.
                    NotifyKeyChanged(matchKey, Marshal.PtrToStringAnsi(keyNode.strValue));
                }
            }
            catch (System.Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Passes one yes/no change to the registered listeners. The whole body sits inside a
        /// CheckDeadlock scope labelled with the key and value, disposed on every exit, the early
        /// return included.
        /// </summary>
        private void NotifyKeyChanged(ConfigAdapter.EBoolKey changedKey, int changedValue)
        {
            using(new CheckDeadlock($"NotifyKeyChanged: KEY:{changedKey},VALUE:{changedValue}"))
            {
            Logger.Debug("NotifyKeyChanged: changedValue " + changedValue.ToString());

            // The store value is an int, and any nonzero value counts as true. So 0 gives false,
            // and 1 or 2 give true.
            bool value = (changedValue != 0);

            // For a cached key, an unchanged value stops the notification entirely; for example, a
            // cached true and an incoming 1 return here. A changed value updates the cache before
            // listeners run, so a listener that calls GetConfigBool during its callback already
            // sees the new value. Uncached keys skip this check, and every event is passed on.
            if (commonBoolCache.ContainsKey(changedKey))
            {
                if (commonBoolCache[changedKey] == value)
                {
                    Logger.Debug("value is not changed do not notify");
                    return;
                }
                OnChange(changedKey, value);
            }

            // Live listeners are copied under autolock and called after the lock is released.
            // Listener code therefore runs without the lock, and a listener that registers or
            // unregisters during its callback does not change the list being walked.
            var invokeList = new List<IConfigBoolListener>();
            lock (autolock)
            {
                foreach (var w in boolKeyNotifier[changedKey])
                {
                    IConfigBoolListener r = null;
                    w.TryGetTarget(out r);
                    if (r != null)
                        invokeList.Add(r);
                }
            }

            foreach (var i in invokeList)
            {
                // Each listener call is wrapped in a CheckTime scope labelled with the listener's
                // type name and module.
                using (new CheckTime($"NotifyKeyChanged : {i.GetType().Name}/ {i.GetType().Module}"))
                {
                    i.OnChange(changedKey, value);
                }
            }
            }
        }

        /// <summary>
        /// Number counterpart: it compares and passes on the raw int without conversion.
        /// </summary>
        private void NotifyKeyChanged(ConfigAdapter.EIntKey changedKey, int changedValue)
        {
            using(new CheckDeadlock($"NotifyKeyChanged: KEY:{changedKey},VALUE:{changedValue}"))
            {
            Logger.Debug("NotifyKeyChanged: changedValue " + changedValue.ToString());

            // For example, with 3 cached, an incoming 3 returns here. An incoming 4 sets the cache
            // to 4 and then notifies every live listener.
            if (commonIntCache.ContainsKey(changedKey))
            {
                if (commonIntCache[changedKey] == changedValue)
                {
                    Logger.Debug("value is not changed do not notify");
                    return;
                }
                OnChange(changedKey, changedValue);
            }

            // Same copy-then-call pattern as the yes/no overload, for the same reasons.
            var invokeList = new List<IConfigIntListener>();
            lock (autolock)
            {
                foreach (var w in intKeyNotifier[changedKey])
                {
                    IConfigIntListener r = null;
                    w.TryGetTarget(out r);
                    if (r != null)
                        invokeList.Add(r);
                }
            }

            foreach (var i in invokeList)
            {
                using (new CheckTime($"NotifyKeyChanged : {i.GetType().Name}/ {i.GetType().Module}"))
                {
                    i.OnChange(changedKey, changedValue);
                }
            }
            }
        }

        /// <summary>
        /// Text counterpart. The cache comparison uses string ==, which compares contents, so
        /// identical text read from a new native buffer still counts as unchanged.
        /// </summary>
        private void NotifyKeyChanged(ConfigAdapter.EStrKey changedKey, string changedValue)
        {
            using(new CheckDeadlock($"NotifyKeyChanged: KEY:{changedKey},VALUE:{changedValue}"))
            {
            Logger.Debug("NotifyKeyChanged: changedValue " + changedValue.ToString());

            if (commonStrCache.ContainsKey(changedKey))
            {
                if (commonStrCache[changedKey] == changedValue)
                {
                    Logger.Debug("value is not changed do not notify");
                    return;
                }
                OnChange(changedKey, changedValue);
            }

            var invokeList = new List<IConfigStrListener>();
            // Listeners are copied under autolock and called outside it, as in the other two
            // overloads.
            lock (autolock)
            {
                foreach (var w in strKeyNotifier[changedKey])
                {
                    IConfigStrListener r = null;
                    w.TryGetTarget(out r);
                    if (r != null)
                        invokeList.Add(r);
                }
            }

            foreach (var i in invokeList)
            {
                using (new CheckTime($"NotifyKeyChanged : {i.GetType().Name}/ {i.GetType().Module}"))
                {
                    i.OnChange(changedKey, changedValue);
                }
            }
            }
        }

        /// <summary>
        /// Fills the yes/no path map and gives each mapped key a null notifier entry. The null
        /// guard makes a second call do nothing; without it, the Add calls would throw on keys
        /// already present.
        /// </summary>
        private void InitializeBoolKey()
        {
            if (commonBoolKey != null)
                return;
            commonBoolKey = new Dictionary<ConfigAdapter.EBoolKey, string>();
            // Each enum value may appear only once in this list; a repeat would make
            // Dictionary.Add throw ArgumentException during construction.
            commonBoolKey.Add(ConfigAdapter.EBoolKey.PartnerRelease, "db/eden/partner_release");
            commonBoolKey.Add(ConfigAdapter.EBoolKey.Tts, "db/setting/accessibility/tts");
            commonBoolKey.Add(ConfigAdapter.EBoolKey.BrowserRecentUpdate, "memory/browser_service/is_browser_recent_updated");
            commonBoolKey.Add(ConfigAdapter.EBoolKey.ChannelSearchActivate, "memory/channel-search/channel-search-activate");
            commonBoolKey.Add(ConfigAdapter.EBoolKey.MemoryLack, "memory/preloading/lack_of_memory");
            commonBoolKey.Add(ConfigAdapter.EBoolKey.BtSmartRcConnected, "memory/bluetooth/bt_smart_rc_connected");
            commonBoolKey.Add(ConfigAdapter.EBoolKey.AppsPanelSupport, "memory/volt/support_apps_panel");
            commonBoolKey.Add(ConfigAdapter.EBoolKey.ModifyChannelInfo, "memory/tv-viewer/modify_channel_info");
            commonBoolKey.Add(ConfigAdapter.EBoolKey.ValsalinVodRunning, "memory/org.tizen.ug-mheg/running-valsalin-vod");
            commonBoolKey.Add(ConfigAdapter.EBoolKey.AutoInitializeDone, "memory/eden/hotel/cloning/auto_initialize_done");
            commonBoolKey.Add(ConfigAdapter.EBoolKey.CompAppsRunning, "memory/first_screen/comp_apps_running");

            // One null entry per mapped key lets Register tell an unmapped enum, which has no
            // entry, from a mapped key without a subscription, which has a null entry.
            foreach(var item in commonBoolKey)
            {
                boolKeyNotifier.Add(item.Key, null);
            }
        }

        /// <summary>
        /// Same scheme for number settings. Some paths here also appear in another family's map,
        /// and OnVconfCallBack settles such overlaps by checking the families in a fixed order.
        /// </summary>
        private void InitializeIntKey()
        {
            if (commonIntKey != null)
                return;
            commonIntKey = new Dictionary<ConfigAdapter.EIntKey, string>();

            commonIntKey.Add(ConfigAdapter.EIntKey.FirstScreenState, "memory/volt/firstscreen_state");
            commonIntKey.Add(ConfigAdapter.EIntKey.OcmState, "memory/sysman/ocm");
            commonIntKey.Add(ConfigAdapter.EIntKey.Hdmi4, "memory/sysman/hdmi4");
            commonIntKey.Add(ConfigAdapter.EIntKey.Hdmi3, "memory/sysman/hdmi3");
            commonIntKey.Add(ConfigAdapter.EIntKey.Hdmi2, "memory/sysman/hdmi2");
            commonIntKey.Add(ConfigAdapter.EIntKey.Hdmi1, "memory/sysman/hdmi1");
            commonIntKey.Add(ConfigAdapter.EIntKey.ScheduleManagerState, "memory/schedule-manager/visible_state");
            commonIntKey.Add(ConfigAdapter.EIntKey.SleepTimerSaveTime, "memory/menu/system/time/sleeptimer/savetime");
            commonIntKey.Add(ConfigAdapter.EIntKey.SmsrcStatus, "memory/menu/network/screenmirroring/smsrc_status");
            commonIntKey.Add(ConfigAdapter.EIntKey.SmStatus, "memory/menu/network/screenmirroring/sm_status");
            commonIntKey.Add(ConfigAdapter.EIntKey.HotplugStatus, "memory/mbr/hotplug_auto_detection_status");
            commonIntKey.Add(ConfigAdapter.EIntKey.FsWindowId, "memory/firstscreen/windowid");
            commonIntKey.Add(ConfigAdapter.EIntKey.ExtSpkHandShaking, "memory/externalspeaker/handshaking");
            commonIntKey.Add(ConfigAdapter.EIntKey.CoreAppStatus, "memory/coreapp_service/status");
            commonIntKey.Add(ConfigAdapter.EIntKey.CurrentSbtLanguage, "memory/coreapp_service/current_subtitle_language");
            commonIntKey.Add(ConfigAdapter.EIntKey.CurrentAudioLanguage, "memory/coreapp_service/current_audio_language");
            commonIntKey.Add(ConfigAdapter.EIntKey.BrowserState, "memory/browser_service/browser_state");
            commonIntKey.Add(ConfigAdapter.EIntKey.MultiRoomId, "memory/acm/multiroom-id");
            commonIntKey.Add(ConfigAdapter.EIntKey.MultiRoomChange, "memory/acm/multiroom-change");
            commonIntKey.Add(ConfigAdapter.EIntKey.Country, "db/system/country");
            commonIntKey.Add(ConfigAdapter.EIntKey.AnalogCountry, "db/system/analog_country");
            commonIntKey.Add(ConfigAdapter.EIntKey.SsoActivate, "db/sso/activated");
            commonIntKey.Add(ConfigAdapter.EIntKey.FirstScreenResetReady, "db/smarthub/reset/firstscreen_reset_ready");
            commonIntKey.Add(ConfigAdapter.EIntKey.FirstScreenReset, "db/smarthub/reset/firstscreen");
            commonIntKey.Add(ConfigAdapter.EIntKey.SdkEmulator, "db/sdk/emulator");
            commonIntKey.Add(ConfigAdapter.EIntKey.NetflixAccShow, "db/netflix/acc_show_status");
            commonIntKey.Add(ConfigAdapter.EIntKey.NumOfVirtualService, "db/mw/number_of_virtualservices");
            commonIntKey.Add(ConfigAdapter.EIntKey.HighContrast, "db/menu/system/accessibility/highcontrast");
            commonIntKey.Add(ConfigAdapter.EIntKey.FocusZoom, "db/menu/system/accessibility/focuszoom");
            commonIntKey.Add(ConfigAdapter.EIntKey.UseMode, "db/menu/support/use_mode");
            commonIntKey.Add(ConfigAdapter.EIntKey.SubtitleLanguage, "db/menu/subtitle/subtitlelanguage");
            commonIntKey.Add(ConfigAdapter.EIntKey.SubtitleMode, "db/menu/subtitle/subtitlemode");
            commonIntKey.Add(ConfigAdapter.EIntKey.SubtitleStatus, "db/menu/subtitle/subtitle");
            commonIntKey.Add(ConfigAdapter.EIntKey.SoundMirroring, "db/menu/sound/speakersettings/soundmirroring");
            commonIntKey.Add(ConfigAdapter.EIntKey.SmartHubAutoStart, "db/menu/smart_hub/ontvsetting/auto_start");
            commonIntKey.Add(ConfigAdapter.EIntKey.DefaultDisclaimerAgree, "db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree");
            commonIntKey.Add(ConfigAdapter.EIntKey.PipSource, "db/menu/picture/pip/source");
            commonIntKey.Add(ConfigAdapter.EIntKey.PipOnOff, "db/menu/picture/pip/onoff");
            commonIntKey.Add(ConfigAdapter.EIntKey.Caption, "db/menu/caption/caption");
            commonIntKey.Add(ConfigAdapter.EIntKey.AppBooting, "db/menu/app_booting");
            commonIntKey.Add(ConfigAdapter.EIntKey.MbrPnpSource, "db/mbr/pnpsource");
            commonIntKey.Add(ConfigAdapter.EIntKey.RevisedListNum, "db/homedatacontrol/revised_list_number");
            commonIntKey.Add(ConfigAdapter.EIntKey.DisclaimerRevise, "db/homedatacontrol/disclaimer_revised");
            commonIntKey.Add(ConfigAdapter.EIntKey.WizardAutoDetectStart, "db/eden/source/auto_detection_wizard_support");
            commonIntKey.Add(ConfigAdapter.EIntKey.AppDrmInstaller, "db/drm/appdrm_installer");
            commonIntKey.Add(ConfigAdapter.EIntKey.CisBlock, "db/comss/cisblock");
            commonIntKey.Add(ConfigAdapter.EIntKey.NeedSetupWizard, "db/boot/need_setup_wizard");
            commonIntKey.Add(ConfigAdapter.EIntKey.WebAppChanged, "memory/was/app_change");
            commonIntKey.Add(ConfigAdapter.EIntKey.ValsalinVodRunning, "memory/org.tizen.ug-mheg/running-valsalin-vod");
            commonIntKey.Add(ConfigAdapter.EIntKey.GuideShow, "memory/epg/guide_show");
            commonIntKey.Add(ConfigAdapter.EIntKey.NotiCount, "db/notification/noti_count");
            commonIntKey.Add(ConfigAdapter.EIntKey.AmbientAppStatus, "db/ambientapp/status");
            commonIntKey.Add(ConfigAdapter.EIntKey.SmartHubResetEvent, "memory/volt/smarthub_reset_event");
            commonIntKey.Add(ConfigAdapter.EIntKey.Sso, "memory/sso/view_status");
            commonIntKey.Add(ConfigAdapter.EIntKey.AngelConsole, "db/angel_console/mode");
            commonIntKey.Add(ConfigAdapter.EIntKey.PmState, "memory/pm/state");
            commonIntKey.Add(ConfigAdapter.EIntKey.DeletePrivateInfo, "memory/eden/hotel/delete_private_info");
            commonIntKey.Add(ConfigAdapter.EIntKey.CheckInStatus, "db/htv/customer_status");
            commonIntKey.Add(ConfigAdapter.EIntKey.AppLayerInit, "db/first_screen/app_layer_init");
            commonIntKey.Add(ConfigAdapter.EIntKey.UsbMounted, "memory/sysman/usbhost_status");
            commonIntKey.Add(ConfigAdapter.EIntKey.ScreenSaverOn, "db/first_screen/screensaver_on");
            commonIntKey.Add(ConfigAdapter.EIntKey.NoEnableAddToHome, "memory/cplsystem/source_device/no_enable_add_to_home_state");

            // Number keys start without a subscription, so the first RegisterConfigIntChanged call
            // for each key subscribes with the store.
            foreach (var item in commonIntKey)
            {
                intKeyNotifier.Add(item.Key, null);
            }
        }

        /// <summary>
        /// Same scheme for text settings; each string below is passed to Vconf unchanged as the
        /// store path.
        /// </summary>
        private void InitializeStrKey()
        {
            if (commonStrKey != null)
                return;
            commonStrKey = new Dictionary<ConfigAdapter.EStrKey, string>();

            commonStrKey.Add(ConfigAdapter.EStrKey.YoutubeUrl, "rtc/memory/WebApp/9Ur5IzDKqV.TizenYouTube_URL");
            commonStrKey.Add(ConfigAdapter.EStrKey.MostRecentFg, "memory/wrt/most_recent_foreground");
            commonStrKey.Add(ConfigAdapter.EStrKey.LastServiceAppResume, "memory/volt/last_service_app_resume");
            commonStrKey.Add(ConfigAdapter.EStrKey.WizardMode, "memory/wizard/wizard_mode");
            commonStrKey.Add(ConfigAdapter.EStrKey.ReceiverDevice, "memory/volume-setting/receiver-device");
            commonStrKey.Add(ConfigAdapter.EStrKey.BtDevice, "memory/volume-setting/bt-device");
            commonStrKey.Add(ConfigAdapter.EStrKey.LastServiceAppBooting, "memory/volt/last_service_app_booting");
            commonStrKey.Add(ConfigAdapter.EStrKey.LastService, "memory/volt/last_service");
            commonStrKey.Add(ConfigAdapter.EStrKey.TvviewerStatus, "memory/tv-viewer/viewer_state");
            commonStrKey.Add(ConfigAdapter.EStrKey.CurrentSource, "memory/eden/source/current_source");
            commonStrKey.Add(ConfigAdapter.EStrKey.SourceType, "memory/tvs/sourcetype");
            commonStrKey.Add(ConfigAdapter.EStrKey.AtokenState, "db/volt/rest/atoken_state");
            commonStrKey.Add(ConfigAdapter.EStrKey.MakeYourSmartHub, "db/volt/make_your_smarthub");
            commonStrKey.Add(ConfigAdapter.EStrKey.AnalogCountry, "db/system/analog_country");
            commonStrKey.Add(ConfigAdapter.EStrKey.Hdmi4DetectState, "db/source-service/detection_state_HDMI4");
            commonStrKey.Add(ConfigAdapter.EStrKey.Hdmi3DetectState, "db/source-service/detection_state_HDMI3");
            commonStrKey.Add(ConfigAdapter.EStrKey.Hdmi2DetectState, "db/source-service/detection_state_HDMI2");
            commonStrKey.Add(ConfigAdapter.EStrKey.Hdmi1DetectState, "db/source-service/detection_state_HDMI1");
            commonStrKey.Add(ConfigAdapter.EStrKey.OnTvSupport, "db/ontv/support_setting");
            commonStrKey.Add(ConfigAdapter.EStrKey.MsoConfig, "db/mw/mso_config");
            commonStrKey.Add(ConfigAdapter.EStrKey.SelectedMvpd, "db/mvpd_list/selected_mvpd");
            commonStrKey.Add(ConfigAdapter.EStrKey.LineupId, "db/mvpd_list/LineupID");
            commonStrKey.Add(ConfigAdapter.EStrKey.IpControl, "db/mvpd_list/is_ipcontrol");
            commonStrKey.Add(ConfigAdapter.EStrKey.MenuLanguage, "db/menu_widget/language");
            commonStrKey.Add(ConfigAdapter.EStrKey.SleepTimerTime, "db/menu/system/time/sleeptimer/time_t");
            commonStrKey.Add(ConfigAdapter.EStrKey.OnTimerTime, "db/menu/system/time/ontimer1/external");
            commonStrKey.Add(ConfigAdapter.EStrKey.PnpMsoName, "db/mbr/pnpmsoname");
            commonStrKey.Add(ConfigAdapter.EStrKey.RevisedList, "db/homedatacontrol/revised_list");
            commonStrKey.Add(ConfigAdapter.EStrKey.HdmiEditState, "db/eden/source/hdmi_edit_state");
            commonStrKey.Add(ConfigAdapter.EStrKey.LauncherList, "db/eden/launcher/list");
            commonStrKey.Add(ConfigAdapter.EStrKey.LastUsedLiveTv, "db/eden/last_used_livetv");
            commonStrKey.Add(ConfigAdapter.EStrKey.ModelId, "db/comss/modelid");
            commonStrKey.Add(ConfigAdapter.EStrKey.InfoLinkVersion, "db/comss/infolinkversion");
            commonStrKey.Add(ConfigAdapter.EStrKey.Duid, "db/comss/duid");
            commonStrKey.Add(ConfigAdapter.EStrKey.CountryCode, "db/comss/countrycode");
            commonStrKey.Add(ConfigAdapter.EStrKey.Atoken, "db/comss/atoken");
            commonStrKey.Add(ConfigAdapter.EStrKey.BrowserRecent, "db/browser_service/browser_recent");
            commonStrKey.Add(ConfigAdapter.EStrKey.AdMoniker, "db/adagent/ad-moniker");
            commonStrKey.Add(ConfigAdapter.EStrKey.DevelopeIp, "db/sdk/develop/ip");
            commonStrKey.Add(ConfigAdapter.EStrKey.SupportAutoDetect, "db/device-detector-service/spd_aksv_2");
            commonStrKey.Add(ConfigAdapter.EStrKey.DisclaimerAgree, "db/homedatacontrol/disclaimeragrees");
            commonStrKey.Add(ConfigAdapter.EStrKey.BtMessage, "memory/org.tizen.btapp/btapp_message");
            commonStrKey.Add(ConfigAdapter.EStrKey.AppInstall, "memory/was/app_install");
            commonStrKey.Add(ConfigAdapter.EStrKey.AppUnInstall, "memory/was/app_uninstall");
            commonStrKey.Add(ConfigAdapter.EStrKey.FirstScreenType, "db/first_screen/type");
            commonStrKey.Add(ConfigAdapter.EStrKey.AppRecentChanged, "memory/eden/apps/apps_recent_changed");
            commonStrKey.Add(ConfigAdapter.EStrKey.KindOfTVPlus, "db/mw/kind-of-tvplus");
            commonStrKey.Add(ConfigAdapter.EStrKey.MusicInfo, "db/music_service/info");
            commonStrKey.Add(ConfigAdapter.EStrKey.SpeakerID, "db/voice_engine/speaker_ID");
            commonStrKey.Add(ConfigAdapter.EStrKey.CloneResult, "db/eden/hotel/cloning/result");
            commonStrKey.Add(ConfigAdapter.EStrKey.ThirdPartyInternetPreviousId, "db/first_screen/third_party_internet_previous_id");
            commonStrKey.Add(ConfigAdapter.EStrKey.LogLaunch, "db/first_screen/log_launch");
            commonStrKey.Add(ConfigAdapter.EStrKey.MountPathName, "db/first_screen/mount_path_name");
            commonStrKey.Add(ConfigAdapter.EStrKey.WizardDone, "memory/wizard/wizard_done");
            commonStrKey.Add(ConfigAdapter.EStrKey.HomeGuideLastInputForRecents, "db/first_screen/homeguide_last_input_for_recents");
            commonStrKey.Add(ConfigAdapter.EStrKey.PreviewServerAddr, "db/first_screen/preview_server_addr");

            // Text keys get null entries too, so RegisterConfigStrChanged subscribes lazily like
            // the other families.
            foreach (var item in commonStrKey)
            {
                strKeyNotifier.Add(item.Key, null);
            }
        }
    }
}
