/*
 * Gives the rest of the program typed access to the Tizen vconf key-value store, plus change
 * notification on top of it. Three tables, built in parallel while the object is constructed, map
 * the BoolKey, IntKey and StrKey enums to vconf paths. The enum-keyed Get and Set methods look up
 * the path and call Vconf. The string-keyed overloads pass any path straight to Vconf. Listeners
 * are held as weak references in per-key lists, and the first registration for a key subscribes a
 * native callback. That callback turns the changed path back into a key and hands the value to
 * every live listener. The enum-keyed register and unregister methods and every notify method
 * coordinate through the autolock object supplied by the owner.
 */
namespace Tizen.TV.Service.CoBA.Common {
    using global::System;
    using global::System.Linq;
    using global::System.Runtime.InteropServices;
    using Tizen.TV.System;

    /// <summary>
    /// Every member assumes the three enum tables and the enum-keyed notifier maps are already
    /// filled. The constructor guarantees this by blocking until all three initializer tasks have
    /// signalled.
    /// </summary>
    internal sealed class CommonConfig {
        /// <summary>
        /// Maps each BoolKey to its vconf path. It stays null until the task started by
        /// InitializeBoolKey fills it. OnVconfCallBack reverses this map by scanning the values,
        /// because vconf reports changes by path, not by enum.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<FSConfigAdapter.BoolKey, string> commonBoolKey = null;
        /// <summary>
        /// Maps each IntKey to its vconf path. The mapping is not one-to-one in reverse:
        /// FirstScreenState and CSFS_VISIBLE share a path, so a reverse scan by path can match more
        /// than one key.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<FSConfigAdapter.IntKey, string> commonIntKey = null;
        /// <summary>
        /// Maps each StrKey to its vconf path. StartApk and AppRecentChanged share a path, and so
        /// do MenuLanguage and CONFIG_LOCALE_STR_KEY, so reverse lookups by path can match two
        /// keys.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<FSConfigAdapter.StrKey, string> commonStrKey = null;
        /// <summary>
        /// Listener list for each BoolKey. The initializer adds every key of commonBoolKey with a
        /// null list. Null means no vconf subscription exists for that key yet, and the first
        /// successful registration replaces it with a real list. Entries are weak references, so
        /// registering does not keep a listener alive. A collected listener simply stops receiving
        /// changes.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<FSConfigAdapter.BoolKey, global::System.Collections.Generic.List<WeakReference<IConfigBoolListener>>> boolKeyNotifier = new global::System.Collections.Generic.Dictionary<FSConfigAdapter.BoolKey, global::System.Collections.Generic.List<WeakReference<IConfigBoolListener>>>();
        /// <summary>
        /// Same scheme as boolKeyNotifier, for IntKey listeners. It is seeded with a null list for
        /// each IntKey that has a path.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<FSConfigAdapter.IntKey, global::System.Collections.Generic.List<WeakReference<IConfigIntListener>>> intKeyNotifier = new global::System.Collections.Generic.Dictionary<FSConfigAdapter.IntKey, global::System.Collections.Generic.List<WeakReference<IConfigIntListener>>>();
        /// <summary>
        /// Same scheme as boolKeyNotifier, for StrKey listeners. It is seeded with a null list for
        /// each StrKey that has a path.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<FSConfigAdapter.StrKey, global::System.Collections.Generic.List<WeakReference<IConfigStrListener>>> strKeyNotifier = new global::System.Collections.Generic.Dictionary<FSConfigAdapter.StrKey, global::System.Collections.Generic.List<WeakReference<IConfigStrListener>>>();
        /// <summary>
        /// Lock object handed in by the owner rather than created here, so the owner can share it
        /// with its own code. It guards adding and removing enum-keyed listeners and the copy each
        /// notify method takes before it calls handlers.
        /// </summary>
        private object autolock = null;
        /// <summary>
        /// Listener lists for raw vconf paths registered through the string-keyed methods. Unlike
        /// the enum maps, nothing is seeded here: an entry is created on the first registration for
        /// a path. A path with no entry has therefore never been registered through this object.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<WeakReference<IAdditionalConfigBoolListener>>> additionalBoolKeyNotifier = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<WeakReference<IAdditionalConfigBoolListener>>>();
        /// <summary>
        /// Listener lists for raw integer paths. Entries are created on first registration and
        /// delivered through OnAdditionalVconfCallBack.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<WeakReference<IAdditionalConfigIntListener>>> additionalIntKeyNotifier = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<WeakReference<IAdditionalConfigIntListener>>>();
        /// <summary>
        /// Listener lists for raw string paths. Entries are created on first registration and
        /// delivered through OnAdditionalVconfCallBack.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<WeakReference<IAdditionalConfigStrListener>>> additionalStrKeyNotifier = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<WeakReference<IAdditionalConfigStrListener>>>();

        /// <summary>
        /// Builds the three lookup tables on pool threads and blocks the calling thread until all
        /// three are done. No method can observe a null table once construction returns.
        /// </summary>
        public CommonConfig(object autolock) {
            this.autolock = autolock;

            // Initialize takes a lot of time, so it's multithreaded.
            global::System.Threading.Semaphore semaphore = new global::System.Threading.Semaphore(0, 5);
            // Each initializer returns as soon as its task is queued. The three tasks write
            // disjoint fields (their own table and their own notifier map), so they can run at the
            // same time without a lock.
            this.InitializeBoolKey(semaphore);
            this.InitializeIntKey(semaphore);
            this.InitializeStrKey(semaphore);

            // Wait for all to be completed.
            semaphore.WaitOne();
            // Releases can arrive in any order, for example str, then bool, then int. Each WaitOne
            // consumes one release, so the third wait returns only after all three tasks have
            // reached sem.Release.
            semaphore.WaitOne();
            semaphore.WaitOne();
        }

 

        /// <summary>
        /// get the value of boolKey.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetConfigBool(FSConfigAdapter.BoolKey key, out bool value) {
            // The out parameter is set to false first so it has a defined value when the key is
            // unknown and the method returns early.
            value = false;

            // Only keys added in InitializeBoolKey are accepted. An enum value with no path fails
            // here without any call into vconf.
            if (!this.commonBoolKey.ContainsKey(key)) {
                FSLogger.Debug("Can't find the commonBoolKey: " + key.ToString());
                return false;
            }

            // A non-zero vconf result counts as failure. Callers must test the returned bool: the
            // out value is only meaningful when true comes back.
            int error = Vconf.GetBool(this.commonBoolKey[key], out value);
            if (error != 0) {
                FSLogger.Debug("Vconf.GetBool error. ret: " + error + " /key: " + this.commonBoolKey[key].ToString());
                return false;
            }

            FSLogger.Debug("GetConfigBool key: " + this.commonBoolKey[key].ToString() + " / value: " + value.ToString());
            return true;
        }

        /// <summary>
        /// set the value of boolKey.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetConfigBool(FSConfigAdapter.BoolKey key, bool value) {
            // Rejects enum values that have no path before anything is written to vconf.
            if (!this.commonBoolKey.ContainsKey(key)) {
                FSLogger.Debug("Can't find the commonBoolKey: " + key.ToString());
                return false;
            }

            // The write goes straight to vconf. This method does not call listeners itself; they
            // hear of the change only if vconf reports it through OnVconfCallBack.
            int error = Vconf.SetBool(this.commonBoolKey[key], value);
            if (error != 0) {
                FSLogger.Debug("Vconf.SetBool error. ret: " + error + " /key: " + this.commonBoolKey[key].ToString());
                return false;
            }

            FSLogger.Debug("SetConfigBool key: " + this.commonBoolKey[key].ToString() + " / value: " + value.ToString());
            return true;
        }

        /// <summary>
        /// register event handler.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public bool RegisterConfigBoolChanged(FSConfigAdapter.BoolKey key, IConfigBoolListener handler) {
            FSLogger.Debug("RegisterConfigBoolChanged key: " + key.ToString());

            // Every BoolKey in commonBoolKey was seeded into this map, so this rejects only enum
            // values that have no path.
            if (!this.boolKeyNotifier.ContainsKey(key)) {
                FSLogger.Error("notifier does not contain key!!");
                return false;
            }

            // A null list means this key has no vconf subscription yet. The subscription is made
            // once per key, before the list exists. If it fails, the method returns false and
            // leaves the list null, so the next registration for this key tries again.
            if (this.boolKeyNotifier[key] == null) {
                FSLogger.Debug("Register External Package Handler");
                // OnVconfCallBack serves every subscribed path and resolves the path back to a key
                // by itself, so no per-key user data is passed.
                if (Vconf.NotifyKeyChanged(this.commonBoolKey[key], OnVconfCallBack, IntPtr.Zero) != 0) {
                    FSLogger.Debug("NotifyKeyChanged failed");
                    return false;
                } else {
                    this.boolKeyNotifier[key] = new global::System.Collections.Generic.List<WeakReference<IConfigBoolListener>>();
                }
            }

            // The add is locked so it cannot interleave with a notify method copying this list.
            // Registering the same handler twice adds two entries, and that handler is then called
            // twice per change.
            lock(autolock) {
                this.boolKeyNotifier[key].Add(new WeakReference<IConfigBoolListener>(handler));
            }

            return true;
        }

        /// <summary>
        /// unregister event handler.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public bool UnregisterConfigBoolChanged(FSConfigAdapter.BoolKey key, IConfigBoolListener handler) {
            FSLogger.Debug("UnregisterConfigBoolChanged key: " + key.ToString());

            if (this.boolKeyNotifier[key] == null) {
                FSLogger.Debug("boolKeyNotifier already null!!");
                return false;
            }

            if (!this.boolKeyNotifier.ContainsKey(key)) {
                FSLogger.Error("notifier does not contain key!!");
                return false;
            }

            
            // Removes every entry for which Ext.Get yields this handler, including duplicates from
            // repeated registration. It then prunes every entry for which Ext.Get yields null.
            // Both passes run under the lock, so a concurrent notification copy sees the list
            // either before or after the cleanup.
            lock(autolock) {
                this.boolKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
                this.boolKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);
            }

            if (this.boolKeyNotifier[key] == null) {
                FSLogger.Debug("UnregisterConfigBoolChanged External Package Handler");
                Vconf.IgnoreKeyChanged(this.commonBoolKey[key], OnVconfCallBack);
            }

            // Returns true even when the handler had no entry, as long as the key's list exists.
            return true;
        }


        /// <summary>
        /// get the value of intKey.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetConfigInt(FSConfigAdapter.IntKey key, out int value) {
            // Defaults to 0 so an unknown key leaves a defined value. Because 0 can also be a real
            // stored value, only the returned bool tells whether the read worked.
            value = 0;
            if (!this.commonIntKey.ContainsKey(key)) {
                FSLogger.Debug("Can't find the commonIntKey: " + key.ToString());
                return false;
            }

            // Any non-zero vconf status becomes a false return. The stored integer is only trusted
            // when the status is 0.
            int error = Vconf.GetInt(this.commonIntKey[key], out value);
            if (error != 0) {
                FSLogger.Debug("Vconf.GetInt error. ret: " + error + " /key: " + this.commonIntKey[key].ToString());
                return false;
            }

            FSLogger.Debug("GetConfigInt key: " + this.commonIntKey[key].ToString() + " / value: " + value.ToString());
            return true;
        }
        /// <summary>
        /// set the value of intKey.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetConfigInt(FSConfigAdapter.IntKey key, int value) {
            if (!this.commonIntKey.ContainsKey(key)) {
                FSLogger.Debug("Can't find the commonIntKey: " + key.ToString());
                return false;
            }

            // Writes the integer straight to vconf. Listeners registered for this key are not
            // called from here.
            int error = Vconf.SetInt(this.commonIntKey[key], value);
            if (error != 0) {
                FSLogger.Debug("Vconf.SetInt error. ret: " + error + " /key: " + this.commonIntKey[key].ToString());
                return false;
            }

            FSLogger.Debug("SetConfigInt key: " + this.commonIntKey[key].ToString() + " / value: " + value.ToString());
            return true;
        }

        /// <summary>
        /// register the event handler.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public bool RegisterConfigIntChanged(FSConfigAdapter.IntKey key, IConfigIntListener handler) {
            FSLogger.Debug("RegisterConfigIntChanged key: " + key.ToString());

            if (!this.intKeyNotifier.ContainsKey(key)) {
                FSLogger.Error("notifier does not contain key!!");
                return false;
            }

            // Unlike the boolean version, a failed subscription is only logged. The list is still
            // created and the handler still added. Since the list is then no longer null, later
            // registrations for this key do not attempt the subscription again.
            if (this.intKeyNotifier[key] == null) {
                FSLogger.Debug("Register External Package Handler");
                if (Vconf.NotifyKeyChanged(this.commonIntKey[key], OnVconfCallBack, IntPtr.Zero) != 0) {
                    FSLogger.Debug("NotifyKeyChanged failed");
                }
                this.intKeyNotifier[key] = new global::System.Collections.Generic.List<WeakReference<IConfigIntListener>>();
            }

            // Locked for the same reason as the boolean registration: a notify method may be
            // copying this list on the vconf callback thread.
            lock(autolock) {
                this.intKeyNotifier[key].Add(new WeakReference<IConfigIntListener>(handler));
            }

            return true;
        }

        /// <summary>
        /// unregister the event handler.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public bool UnregisterConfigIntChanged(FSConfigAdapter.IntKey key, IConfigIntListener handler) {
            FSLogger.Debug("UnregisterConfigIntChanged key: " + key.ToString());

            if (this.intKeyNotifier[key] == null) {
                FSLogger.Debug("intKeyNotifier already null!!");
                return false;
            }

            if (!this.intKeyNotifier.ContainsKey(key)) {
                FSLogger.Error("notifier does not contain key!!");
                return false;
            }


            // Drops all entries for this handler and then those whose listener has been collected,
            // under the same lock the notify methods use for their copy.
            lock(autolock) {
                this.intKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
                this.intKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);
            }

            if (this.intKeyNotifier[key] == null) {
                FSLogger.Debug("UnregisterConfigBoolChanged External Package Handler");
                Vconf.IgnoreKeyChanged(this.commonIntKey[key], OnVconfCallBack);
            }

            return true;
        }


        /// <summary>
        /// get the value of key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetConfigStr(FSConfigAdapter.StrKey key, out string value) {
            // Starts as the empty string. On an unknown key the method returns false and leaves
            // this value.
            value = "";
            if (!this.commonStrKey.ContainsKey(key)) {
                FSLogger.Debug("Can't find the commonStrKey: " + key.ToString());
                return false;
            }

            // No status code is read here. Once the key is known, the method returns true with
            // whatever Vconf.GetString gives back, and the log line below allows that to be null.
            value = Vconf.GetString(this.commonStrKey[key]);

            FSLogger.Debug("GetConfigStr key: " + this.commonStrKey[key].ToString() + " / value: " + value?.ToString());
            return true;
        }

        /// <summary>
        /// set the value of key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetConfigStr(FSConfigAdapter.StrKey key, string value) {
            if (!this.commonStrKey.ContainsKey(key)) {
                FSLogger.Debug("Can't find the commonStrKey: " + key.ToString());
                return false;
            }

            // Only a non-zero status from Vconf.SetString counts as failure. The failure log
            // includes the value that was being written.
            int error = Vconf.SetString(this.commonStrKey[key], value);
            if (error != 0) {
                FSLogger.Debug($"Vconf.SetString error. ret: {error} /key: {this.commonStrKey[key].ToString()}, value:{value}");
                return false;
            }

            FSLogger.Debug("SetConfigStr key: " + this.commonStrKey[key].ToString() + " / value: " + value.ToString());
            return true;
        }

        /// <summary>
        /// register the event handler.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public bool RegisterConfigStrChanged(FSConfigAdapter.StrKey key, IConfigStrListener handler) {
            FSLogger.Debug("RegisterConfigStrChanged key: " + key.ToString());

            if (!this.strKeyNotifier.ContainsKey(key)) {
                FSLogger.Error("notifier does not contain key!!");
                return false;
            }

            // A failed subscription is handled as in the integer version: it is logged, the list
            // is created anyway, and the handler is kept.
            if (this.strKeyNotifier[key] == null) {
                FSLogger.Debug("Register External Package Handler");
                if (Vconf.NotifyKeyChanged(this.commonStrKey[key], OnVconfCallBack, IntPtr.Zero) != 0) {
                    FSLogger.Debug("NotifyKeyChanged failed");
                }
                this.strKeyNotifier[key] = new global::System.Collections.Generic.List<WeakReference<IConfigStrListener>>();
            }

            // Adds a weak entry under the shared lock. A handler registered twice is notified
            // twice.
            lock(autolock) {
                this.strKeyNotifier[key].Add(new WeakReference<IConfigStrListener>(handler));
            }

            return true;
        }

        /// <summary>
        /// unregister the event handler.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public bool UnregisterConfigStrChanged(FSConfigAdapter.StrKey key, IConfigStrListener handler) {
            FSLogger.Debug("UnregisterConfigStrChanged key: " + key.ToString());

            if (this.strKeyNotifier[key] == null) {
                FSLogger.Debug("strKeyNotifier already null!!");
                return false;
            }

            if (!this.strKeyNotifier.ContainsKey(key)) {
                FSLogger.Error("notifier does not contain key!!");
                return false;
            }

            
            // Removes this handler's entries and any collected ones under the lock that
            // NotifyKeyChanged also takes.
            lock(autolock) {
                this.strKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
                this.strKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);
            }

            if (this.strKeyNotifier[key] == null) {
                FSLogger.Debug("UnregisterConfigBoolChanged External Package Handler");
                Vconf.IgnoreKeyChanged(this.commonStrKey[key], OnVconfCallBack);
            }

            return true;
        }

        /// <summary>
        /// Native change callback shared by every enum-keyed subscription. It reads the changed
        /// path from the vconf node, finds which table holds that path, and passes the raw value to
        /// the matching NotifyKeyChanged overload.
        /// </summary>
        public void OnVconfCallBack(IntPtr node, IntPtr userData) {
            FSLogger.Debug("OnVconfCallBack");
            // This runs as a callback from native code, so every exception is caught and logged
            // here instead of escaping. That includes an exception thrown by a listener, which
            // also stops delivery to the remaining listeners for that change.
            try {
                // node points to a native key node. Only its name and the one value field that
                // matches the branch taken below are read from it.
                VconfKeyNode keyNode = Marshal.PtrToStructure<VconfKeyNode>(node);
                string changedKey = Marshal.PtrToStringAnsi(keyNode.keyname);
                FSLogger.Debug("keyNode name: " + changedKey);

                // The lookup goes from path back to key, so the maps are scanned by value in the
                // order bool, int, then str. A path listed in more than one map is dispatched only
                // through the first map that holds it and has a store subscription for it. For
                // example, the path used for BoolKey.ValsalinVodRunning is also
                // IntKey.ValsalinVodRunning, and it is handled as a bool when subscribed there.
                // Likewise, the analog_country path is in both the int and str maps and is handled
                // as an int when subscribed there.
                if (this.commonBoolKey.Any(pair => pair.Value == changedKey && this.boolKeyNotifier[pair.Key] != null)) {
                    FSLogger.Debug("commonBoolKey.ContainsValue");
                    FSConfigAdapter.BoolKey matchKey = this.commonBoolKey.First(pair => pair.Value == changedKey).Key;
                    FSLogger.Debug("commonBoolKey.matchKey: " + matchKey.ToString());
                    // The node's boolValue is passed as an int. The BoolKey overload below turns
                    // it into true or false.
                    this.NotifyKeyChanged(matchKey, keyNode.boolValue);


                } else if (this.commonIntKey.Any(pair => pair.Value == changedKey && this.intKeyNotifier[pair.Key] != null)) {
                    FSLogger.Debug("commonIntKey.ContainsValue");
                    // When two IntKeys share a path, as FirstScreenState and CSFS_VISIBLE do,
                    // First returns whichever of the two the dictionary enumerates first.
                    FSConfigAdapter.IntKey matchKey = this.commonIntKey.First(pair => pair.Value == changedKey).Key;
                    FSLogger.Debug("commonIntKey.matchKey: " + matchKey.ToString());
                    // The integer value is taken unchanged from the node and passed to the IntKey
                    // overload.
                    this.NotifyKeyChanged(matchKey, keyNode.intValue);

                } else if (this.commonStrKey.ContainsValue(changedKey)) {
                    FSLogger.Debug("commonStrKey.ContainsValue");
                    // The string value is copied out of native memory as an ANSI string. For a
                    // path shared by two StrKeys, First returns whichever of the two the
                    // dictionary enumerates first.
                    FSConfigAdapter.StrKey matchKey = this.commonStrKey.First(pair => pair.Value == changedKey).Key;
                    FSLogger.Debug("commonStrKey.matchKey: " + matchKey.ToString());
                    this.NotifyKeyChanged(matchKey, Marshal.PtrToStringAnsi(keyNode.strValue));
                }
            } catch (Exception exception){
                FSLogger.Exception(exception);
            }
        }

        /// <summary>
        /// Delivers one boolean change to the listeners of changedKey. The whole delivery runs
        /// inside a CheckDeadlock scope labelled with the key and value, and each handler call runs
        /// inside a CheckTime scope labelled with the handler's type and module.
        /// </summary>
        private void NotifyKeyChanged(FSConfigAdapter.BoolKey changedKey, int changedValue) {
            using (var bugChecker = new CheckDeadlock($"NotifyKeyChanged: KEY:{changedKey},VALUE:{changedValue}")) {
                FSLogger.Debug("NotifyKeyChanged: changedValue " + changedValue.ToString());

                // Any non-zero raw value counts as true. For example, 1 and -1 both give true, and
                // only 0 gives false.
                bool boolValue = changedValue == 0 ? false : true;
                var targetHandlers = new global::System.Collections.Generic.List<IConfigBoolListener>();
                // The live listeners are copied under the lock and called only after it is
                // released. Calling handlers while enumerating the shared list would throw if a
                // handler registered or unregistered for this key. Holding the lock while handlers
                // run would block other threads for as long as they take.
                lock(autolock) {
                    foreach (WeakReference<IConfigBoolListener> weakRef in this.boolKeyNotifier[changedKey]) {
                        IConfigBoolListener handler = null;
                        // TryGetTarget leaves handler null when the listener has been collected.
                        // Such entries are skipped here and removed only by a later unregister on
                        // the same key.
                        weakRef.TryGetTarget(out handler);
                        if (handler != null) {
                            targetHandlers.Add(handler);
                        }
                    }
                }

                // Handlers run in registration order on the thread that delivered the vconf
                // callback. One that throws ends delivery to the rest, and the exception is logged
                // by OnVconfCallBack.
                foreach (IConfigBoolListener handler in targetHandlers) {
                    using (var timer = new CheckTime($"NotifyKeyChanged : {handler.GetType().Name}/ {handler.GetType().Module}")) {
                        handler.OnChange(changedKey, boolValue);
                    }
                }
            }
        }

        /// <summary>
        /// Same copy-then-call pattern as the boolean overload, except the raw integer is passed to
        /// handlers unchanged.
        /// </summary>
        private void NotifyKeyChanged(FSConfigAdapter.IntKey changedKey, int changedValue) {
            using (var bugChecker = new CheckDeadlock($"NotifyKeyChanged: KEY:{changedKey},VALUE:{changedValue}")) {
                FSLogger.Debug("NotifyKeyChanged: changedValue " + changedValue.ToString());

                var targetHandlers = new global::System.Collections.Generic.List<IConfigIntListener>();
                lock(autolock) {
                    foreach (WeakReference<IConfigIntListener> weakRef in this.intKeyNotifier[changedKey]) {
                        IConfigIntListener handler = null;
                        weakRef.TryGetTarget(out handler);
                        if (handler != null) {
                            targetHandlers.Add(handler);
                        }
                    }
                }

                foreach (IConfigIntListener handler in targetHandlers) {
                    using (var timer = new CheckTime($"NotifyKeyChanged : {handler.GetType().Name}/ {handler.GetType().Module}")) {
                        handler.OnChange(changedKey, changedValue);
                    }
                }
            }
        }

        /// <summary>
        /// Same copy-then-call pattern, passing the string decoded by OnVconfCallBack to each live
        /// StrKey listener.
        /// </summary>
        private void NotifyKeyChanged(FSConfigAdapter.StrKey changedKey, string changedValue) {
            using (var bugChecker = new CheckDeadlock($"NotifyKeyChanged: KEY:{changedKey},VALUE:{changedValue}")) {
                FSLogger.Debug("NotifyKeyChanged: changedValue " + changedValue.ToString());

                var targetHandlers = new global::System.Collections.Generic.List<IConfigStrListener>();
                lock(autolock) {
                    foreach (WeakReference<IConfigStrListener> weakRef in this.strKeyNotifier[changedKey]) {
                        IConfigStrListener handler = null;
                        weakRef.TryGetTarget(out handler);
                        if (handler != null) {
                            targetHandlers.Add(handler);
                        }
                    }
                }

                foreach (IConfigStrListener handler in targetHandlers) {
                    using (var timer = new CheckTime($"NotifyKeyChanged : {handler.GetType().Name}/ {handler.GetType().Module}")) {
                        handler.OnChange(changedKey, changedValue);
                    }
                }
            }
        }

        /// <summary>
        /// get the value of boolKey
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetConfigBool(string key, out bool value) {
            // The path goes straight to vconf with no table lookup, so any vconf path can be read.
            // Failure shows only as a false return when vconf reports a non-zero status.
            FSLogger.Debug("GetConfigBool key: " + key);
            value = false;
            int error = Vconf.GetBool(key, out value);
            if (error != 0) {
                FSLogger.Debug($"Vconf.GetBool error. ret: {error} /key: {key}");
                return false;
            }

            FSLogger.Debug($"GetConfigBool key: {key} / value: {value}");
            return true;
        }

        /// <summary>
        /// set the value of boolKey.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetConfigBool(string key, bool value) {
            FSLogger.Debug($"SetConfigBool key: {key} / value: {value}");
            // Writes any vconf path directly. This method does not call listeners; they are
            // reached only through OnAdditionalVconfCallBack.
            int error = Vconf.SetBool(key, value);
            if (error != 0) {
                FSLogger.Debug($"Vconf.SetBool error. ret: {error} /key: {key}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// register event handler.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public bool RegisterConfigBoolChanged(string key, IAdditionalConfigBoolListener handler) {
            FSLogger.Debug("RegisterConfigBoolChanged key: " + key);
            // The first registration for a path creates its entry with a null list, and the null
            // check below then subscribes it. If the subscription fails, the entry stays null and
            // the method returns false, so a later call for the same path retries.
            if (!this.additionalBoolKeyNotifier.ContainsKey(key)) {
                FSLogger.Debug("notifier does not contain key!!");
                this.additionalBoolKeyNotifier.Add(key, null);
            }

            if (this.additionalBoolKeyNotifier[key] == null) {
                FSLogger.Debug("Register External Package Handler");
                // Subscribes OnAdditionalVconfCallBack, which matches paths against these
                // string-keyed maps rather than the enum tables.
                if (Vconf.NotifyKeyChanged(key, OnAdditionalVconfCallBack, IntPtr.Zero) != 0) {
                    FSLogger.Debug("NotifyKeyChanged failed");
                    return false;
                } else {
                    this.additionalBoolKeyNotifier[key] = new global::System.Collections.Generic.List<WeakReference<IAdditionalConfigBoolListener>>();
                }
            }

            // Each call adds another weak entry. A handler registered twice for the same path is
            // called once per entry.
            this.additionalBoolKeyNotifier[key].Add(new WeakReference<IAdditionalConfigBoolListener>(handler));

            return true;
        }

        /// <summary>
        /// unregister event handler.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public bool UnregisterConfigBoolChanged(string key, IAdditionalConfigBoolListener handler) {
            FSLogger.Debug("UnregisterConfigBoolChanged key: " + key);

            // A path that was never registered has no entry here and is rejected before any list
            // is touched.
            if (!this.additionalBoolKeyNotifier.ContainsKey(key)) {
                FSLogger.Error("notifier does not contain key!!");
                return false;
            }

            if (this.additionalBoolKeyNotifier[key] == null) {
                FSLogger.Debug("additionalBoolKeyNotifier already null!!");
                return false;
            }

            // Removes every entry for which Ext.Get yields this handler, then every entry for
            // which it yields null.
            this.additionalBoolKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
            this.additionalBoolKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);

            if (this.additionalBoolKeyNotifier[key] == null) {
                FSLogger.Debug("UnregisterConfigBoolChanged External Package Handler");
                Vconf.IgnoreKeyChanged(key, OnAdditionalVconfCallBack);
            }

            return true;
        }


        /// <summary>
        /// get the value of intKey.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetConfigInt(string key, out int value) {
            FSLogger.Debug("GetConfigInt key: " + key);
            value = 0;

            // Reads any vconf path as an integer. The out value stays meaningful only when vconf
            // returns status 0.
            int error = Vconf.GetInt(key, out value);
            if (error != 0) {
                FSLogger.Debug($"Vconf.GetInt error. ret: {error} /key: {key}");
                return false;
            }

            FSLogger.Debug($"GetConfigInt key: {key} / value: {value}");
            return true;
        }

        /// <summary>
        /// set the value of intKey.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetConfigInt(string key, int value) {
            FSLogger.Debug($"SetConfigInt key: {key} / value: {value}");
            // Writes the integer to the given path directly. A non-zero status is logged and
            // reported as false.
            int error = Vconf.SetInt(key, value);
            if (error != 0) {
                FSLogger.Debug($"Vconf.SetInt error. ret: {error} /key: {key}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// register the event handler.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public bool RegisterConfigIntChanged(string key, IAdditionalConfigIntListener handler) {
            FSLogger.Debug("RegisterConfigIntChanged key: " + key.ToString());

            // The first use of a path creates an entry whose null list is filled in just below.
            if (!this.additionalIntKeyNotifier.ContainsKey(key)) {
                FSLogger.Debug("notifier does not contain key!!");
                this.additionalIntKeyNotifier.Add(key, null);
            }

            // A failed subscription is only logged. The list is created and the handler added
            // regardless, so later registrations for this path do not retry.
            if (this.additionalIntKeyNotifier[key] == null) {
                FSLogger.Debug("Register External Package Handler");
                if (Vconf.NotifyKeyChanged(key, OnAdditionalVconfCallBack, IntPtr.Zero) != 0) {
                    FSLogger.Debug("NotifyKeyChanged failed");
                }
                this.additionalIntKeyNotifier[key] = new global::System.Collections.Generic.List<WeakReference<IAdditionalConfigIntListener>>();
            }

            this.additionalIntKeyNotifier[key].Add(new WeakReference<IAdditionalConfigIntListener>(handler));

            return true;
        }

        /// <summary>
        /// unregister the event handler.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public bool UnregisterConfigIntChanged(string key, IAdditionalConfigIntListener handler) {
            FSLogger.Debug("UnregisterConfigIntChanged key: " + key);

            if (!this.additionalIntKeyNotifier.ContainsKey(key)) {
                FSLogger.Error("notifier does not contain key!!");
                return false;
            }

            if (this.additionalIntKeyNotifier[key] == null) {
                FSLogger.Debug("additionalIntKeyNotifier already null!!");
                return false;
            }

            // Removes this handler's entries for the path, then entries whose listener has been
            // collected.
            this.additionalIntKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
            this.additionalIntKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);

            if (this.additionalIntKeyNotifier[key] == null) {
                FSLogger.Debug("UnregisterConfigBoolChanged External Package Handler");
                Vconf.IgnoreKeyChanged(key, OnAdditionalVconfCallBack);
            }

            return true;
        }

        /// <summary>
        /// get the value of key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetConfigStr(string key, out string value) {
            // The empty-string default is overwritten at once by the vconf result.
            value = "";
            // No status is read, so the method returns true for any path. The result is whatever
            // Vconf.GetString returns.
            value = Vconf.GetString(key);

            FSLogger.Debug("GetConfigStr key: " + key + " / value: " + value);
            return true;
        }

        /// <summary>
        /// set the value of key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetConfigStr(string key, string value) {
            FSLogger.Debug("SetConfigStr key: " + key + " / value: " + value);

            // A non-zero status from Vconf.SetString is logged and turned into false.
            int error = Vconf.SetString(key, value);
            if (error != 0) {
                FSLogger.Debug($"Vconf.SetString error. ret: {error} /key: {key}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// register the event handler.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public bool RegisterConfigStrChanged(string key, IAdditionalConfigStrListener handler) {
            FSLogger.Debug("RegisterConfigStrChanged key: " + key);

            // The first use of a path adds an entry with a null list, which the next check
            // replaces after subscribing.
            if (!this.additionalStrKeyNotifier.ContainsKey(key)) {
                FSLogger.Debug("notifier does not contain key!!");
                this.additionalStrKeyNotifier.Add(key, null);
            }

            // As with the integer version, a failed subscription is logged and the list is still
            // created, so the handler is kept.
            if (this.additionalStrKeyNotifier[key] == null) {
                FSLogger.Debug("Register External Package Handler");
                if (Vconf.NotifyKeyChanged(key, OnAdditionalVconfCallBack, IntPtr.Zero) != 0) {
                    FSLogger.Debug("NotifyKeyChanged failed");
                }
                this.additionalStrKeyNotifier[key] = new global::System.Collections.Generic.List<WeakReference<IAdditionalConfigStrListener>>();
            }

            this.additionalStrKeyNotifier[key].Add(new WeakReference<IAdditionalConfigStrListener>(handler));

            return true;
        }

        /// <summary>
        /// unregister the event handler.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        public bool UnregisterConfigStrChanged(string key, IAdditionalConfigStrListener handler) {
            FSLogger.Debug("UnregisterConfigStrChanged key: " + key);

            if (!this.additionalStrKeyNotifier.ContainsKey(key)) {
                FSLogger.Error("notifier does not contain key!!");
                return false;
            }

            if (this.additionalStrKeyNotifier[key] == null) {
                FSLogger.Debug("additionalStrKeyNotifier already null!!");
                return false;
            }

            // Clears this handler's entries and any collected ones from the path's list.
            this.additionalStrKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
            this.additionalStrKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);

            if (this.additionalStrKeyNotifier[key] == null) {
                FSLogger.Debug("UnregisterConfigBoolChanged External Package Handler");
                Vconf.IgnoreKeyChanged(key, OnAdditionalVconfCallBack);
            }

            return true;
        }

        /// <summary>
        /// Native callback for paths registered through the string-keyed methods. The changed path
        /// is matched directly against the three maps of raw paths, boolean first, then integer,
        /// then string. For example, a path registered through both RegisterConfigBoolChanged and
        /// RegisterConfigIntChanged reaches only NotifyBoolKeyChanged.
        /// </summary>
        public void OnAdditionalVconfCallBack(IntPtr node, IntPtr userData) {
            FSLogger.Debug("OnAdditionalVconfCallBack");
            // Any exception, including one from a listener, is logged here rather than returned to
            // native code.
            try {
                VconfKeyNode keyNode = Marshal.PtrToStructure<VconfKeyNode>(node);
                string changedKey = Marshal.PtrToStringAnsi(keyNode.keyname);
                FSLogger.Debug("keyNode name: " + changedKey);

                if (this.additionalBoolKeyNotifier.ContainsKey(changedKey)) {
                    FSLogger.Debug("additionalBoolKeyNotifier.ContainsValue");
                    // Passes the node's boolValue as an int. NotifyBoolKeyChanged converts it,
                    // with 0 giving false.
                    this.NotifyBoolKeyChanged(changedKey, keyNode.boolValue);

                } else if (this.additionalIntKeyNotifier.ContainsKey(changedKey)) {
                    FSLogger.Debug("additionalIntKeyNotifier.ContainsValue");
                    this.NotifyIntKeyChanged(changedKey, keyNode.intValue);

                } else if (this.additionalStrKeyNotifier.ContainsKey(changedKey)) {
                    FSLogger.Debug("additionalStrKeyNotifier.ContainsValue");
                    // The string is copied from native memory as ANSI before being handed to the
                    // listeners.
                    this.NotifyStrKeyChanged(changedKey, Marshal.PtrToStringAnsi(keyNode.strValue));
                }
            } catch (Exception exception) {
                FSLogger.Exception(exception);
            }
        }

        /// <summary>
        /// String-keyed counterpart of the BoolKey overload. It uses the same zero-to-false
        /// conversion, copies the list under autolock and calls handlers after releasing it, and
        /// passes the path string to handlers in place of an enum key.
        /// </summary>
        private void NotifyBoolKeyChanged(string changedKey, int changedValue) {
            using (var bugChecker = new CheckDeadlock($"NotifyKeyChanged: KEY:{changedKey},VALUE:{changedValue}")) {
                FSLogger.Debug("NotifyKeyChanged: changedValue " + changedValue.ToString());

                bool boolValue = changedValue == 0 ? false : true;
                var targetHandlers = new global::System.Collections.Generic.List<IAdditionalConfigBoolListener>();
                // The copy is taken under the lock so a handler that unregisters does not change
                // the list while it is being enumerated.
                lock(autolock) {
                    foreach (WeakReference<IAdditionalConfigBoolListener> weakRef in this.additionalBoolKeyNotifier[changedKey]) {
                        IAdditionalConfigBoolListener handler = null;
                        weakRef.TryGetTarget(out handler);
                        if (handler != null) {
                            targetHandlers.Add(handler);
                        }
                    }
                }

                foreach (IAdditionalConfigBoolListener handler in targetHandlers) {
                    using (var timer = new CheckTime($"NotifyKeyChanged : {handler.GetType().Name}/ {handler.GetType().Module}")) {
                        handler.OnChange(changedKey, boolValue);
                    }
                }
            }
        }

        /// <summary>
        /// String-keyed integer delivery. It copies the live listeners under autolock and then
        /// calls each one, in registration order, with the unchanged value.
        /// </summary>
        private void NotifyIntKeyChanged(string changedKey, int changedValue) {
            using (var bugChecker = new CheckDeadlock($"NotifyKeyChanged: KEY:{changedKey},VALUE:{changedValue}")) {
                FSLogger.Debug($"NotifyKeyChanged: changedValue {changedValue}");

                var targetHandlers = new global::System.Collections.Generic.List<IAdditionalConfigIntListener>();
                lock(autolock) {
                    foreach (WeakReference<IAdditionalConfigIntListener> weakRef in this.additionalIntKeyNotifier[changedKey]) {
                        IAdditionalConfigIntListener handler = null;
                        weakRef.TryGetTarget(out handler);
                        if (handler != null) {
                            targetHandlers.Add(handler);
                        }
                    }
                }

                foreach (IAdditionalConfigIntListener handler in targetHandlers) {
                    using (var timer = new CheckTime($"NotifyKeyChanged : {handler.GetType().Name}/ {handler.GetType().Module}")) {
                        handler.OnChange(changedKey, changedValue);
                    }
                }
            }
        }

        /// <summary>
        /// String-keyed string delivery, following the same copy-then-call order as the other
        /// notify methods.
        /// </summary>
        private void NotifyStrKeyChanged(string changedKey, string changedValue) {
            using (var bugChecker = new CheckDeadlock("NotifyKeyChanged: KEY:" + changedKey + ",VALUE:" + changedValue)) {
                FSLogger.Debug("NotifyKeyChanged: changedValue " + changedValue.ToString());

                var targetHandlers = new global::System.Collections.Generic.List<IAdditionalConfigStrListener>();
                lock(autolock) {
                    foreach (WeakReference<IAdditionalConfigStrListener> weakRef in this.additionalStrKeyNotifier[changedKey]) {
                        IAdditionalConfigStrListener handler = null;
                        weakRef.TryGetTarget(out handler);
                        if (handler != null) {
                            targetHandlers.Add(handler);
                        }
                    }
                }

                foreach (IAdditionalConfigStrListener handler in targetHandlers) {
                    using (var timer = new CheckTime($"NotifyKeyChanged : {handler.GetType().Name}/ {handler.GetType().Module}")) {
                        handler.OnChange(changedKey, changedValue);
                    }
                }
            }
        }

        #region InitializeKey
        /// <summary>
        /// Queues a pool task that fills commonBoolKey and seeds boolKeyNotifier. The task then
        /// releases sem once, which the constructor's WaitOne calls count.
        /// </summary>
        private void InitializeBoolKey(global::System.Threading.Semaphore sem) {
            global::System.Threading.Tasks.Task.Run(() => {
                // The null test makes a repeated call do nothing except the release. In the
                // constructor, the only caller shown, the table is still null at this point.
                if (this.commonBoolKey == null) {
                    this.commonBoolKey = new global::System.Collections.Generic.Dictionary<FSConfigAdapter.BoolKey, string>();

                    // Each enum key may appear only once. Dictionary.Add throws on a repeated key,
                    // which would end the task before sem.Release and leave the constructor
                    // waiting. Paths, by contrast, may repeat.
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.PartnerRelease, "db/eden/partner_release");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.Tts, "db/setting/accessibility/tts");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.BrowserRecentUpdate, "memory/browser_service/is_browser_recent_updated");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.ChannelSearchActivate, "memory/channel-search/channel-search-activate");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.MemoryLack, "memory/preloading/lack_of_memory");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.BtSmartRcConnected, "memory/bluetooth/bt_smart_rc_connected");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.AppsPanelSupport, "memory/volt/support_apps_panel");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.ModifyChannelInfo, "memory/tv-viewer/modify_channel_info");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.ValsalinVodRunning, "memory/org.tizen.ug-mheg/running-valsalin-vod");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.AITechEnable, "db/aitech/enable");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.ChannelLock, "db/menu/broadcasting/channel_lock");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.RatingLock, "db/menu/broadcasting/program-rating-lock");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.AutoInitializeDone, "memory/eden/hotel/cloning/auto_initialize_done");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.HotelFactoryMode, "memory/ephotel/hotelmenu/hotelfactorymode");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.APP_MEMORY_PROFILING, "db/coba/app_memory_profiling");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.CONFIG_IS_BOOT_FOR_CP, "db/coba/config_is_boot_for_cp");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.CONFIG_APPS_FOREGROUND_FLAG, "memory/first_screen/comp_apps_running");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.IR_Blaster, "db/coba/ir_blaster");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.KEY_CA_SSM_SUPPORT, "db/coba/key_ca_ssm_support");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.hdmi_smart_control, "db/coba/hdmi_smart_control");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.TV_SUPPORT_NSFW, "db/coba/tv_support_nsfw");
                    this.commonBoolKey.Add(FSConfigAdapter.BoolKey.TV_SUPPORT_R18, "db/coba/tv_support_r18");

                    // Seeds a null list for every key that has a path. This makes
                    // RegisterConfigBoolChanged accept exactly these keys, and the null marks a
                    // key that has no vconf subscription yet.
                    foreach (global::System.Collections.Generic.KeyValuePair<FSConfigAdapter.BoolKey, string> pair in this.commonBoolKey) {
                        this.boolKeyNotifier.Add(pair.Key, null);
                    }
                }
                // Sits outside the null test so the constructor's matching WaitOne returns even
                // when the table was already built.
                sem.Release();
            });
        }

        /// <summary>
        /// Queues the task that fills commonIntKey and seeds intKeyNotifier, then signals sem. It
        /// runs alongside the boolean and string initializers.
        /// </summary>
        private void InitializeIntKey(global::System.Threading.Semaphore sem) {
            global::System.Threading.Tasks.Task.Run(() => {
                // In the constructor this is still null, so the table is always built on that
                // path.
                if (this.commonIntKey == null) {
                    this.commonIntKey = new global::System.Collections.Generic.Dictionary<FSConfigAdapter.IntKey, string>();

                    // Enum keys must stay unique here: a repeated key makes Add throw inside the
                    // task, so the release below never runs.
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.FirstScreenState, "memory/volt/firstscreen_state");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.OcmState, "memory/sysman/ocm");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.Hdmi4, "memory/sysman/hdmi4");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.Hdmi3, "memory/sysman/hdmi3");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.Hdmi2, "memory/sysman/hdmi2");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.Hdmi1, "memory/sysman/hdmi1");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.ScheduleManagerState, "memory/schedule-manager/visible_state");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SleepTimerSaveTime, "memory/menu/system/time/sleeptimer/savetime");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SmsrcStatus, "memory/menu/network/screenmirroring/smsrc_status");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SmStatus, "memory/menu/network/screenmirroring/sm_status");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.HotplugStatus, "memory/mbr/hotplug_auto_detection_status");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.FsWindowId, "memory/firstscreen/windowid");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.ExtSpkHandShaking, "memory/externalspeaker/handshaking");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.CoreAppStatus, "memory/coreapp_service/status");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.CurrentSbtLanguage, "memory/coreapp_service/current_subtitle_language");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.CurrentAudioLanguage, "memory/coreapp_service/current_audio_language");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.BrowserState, "memory/browser_service/browser_state");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.MultiRoomId, "memory/acm/multiroom-id");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.MultiRoomChange, "memory/acm/multiroom-change");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.Country, "db/system/country");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.AnalogCountry, "db/system/analog_country");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SsoActivate, "db/sso/activated");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.FirstScreenResetReady, "db/smarthub/reset/firstscreen_reset_ready");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.FirstScreenReset, "db/smarthub/reset/firstscreen");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SdkEmulator, "db/sdk/emulator");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.NetflixAccShow, "db/netflix/acc_show_status");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.NumOfVirtualService, "db/mw/number_of_virtualservices");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.HighContrast, "db/menu/system/accessibility/highcontrast");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.FocusZoom, "db/menu/system/accessibility/focuszoom");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.UseMode, "db/menu/support/use_mode");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SubtitleLanguage, "db/menu/subtitle/subtitlelanguage");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SubtitleMode, "db/menu/subtitle/subtitlemode");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SubtitleStatus, "db/menu/subtitle/subtitle");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SoundMirroring, "db/menu/sound/speakersettings/soundmirroring");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SmartHubAutoStart, "db/menu/smart_hub/ontvsetting/auto_start");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.DefaultDisclaimerAgree, "db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.PipSource, "db/menu/picture/pip/source");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.PipOnOff, "db/menu/picture/pip/onoff");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.Caption, "db/menu/caption/caption");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.AppBooting, "db/menu/app_booting");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.MbrPnpSource, "db/mbr/pnpsource");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.RevisedListNum, "db/homedatacontrol/revised_list_number");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.DisclaimerRevise, "db/homedatacontrol/disclaimer_revised");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.WizardAutoDetectStart, "db/eden/source/auto_detection_wizard_support");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.AppDrmInstaller, "db/drm/appdrm_installer");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.CisBlock, "db/comss/cisblock");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.NeedSetupWizard, "db/boot/need_setup_wizard");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.WebAppChanged, "memory/was/app_change");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.ValsalinVodRunning, "memory/org.tizen.ug-mheg/running-valsalin-vod");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.GuideShow, "memory/epg/guide_show");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.NotiCount, "db/notification/noti_count");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SmartHubResetEvent, "memory/volt/smarthub_reset_event");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.Sso, "memory/sso/view_status");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SsoLoginStatus, "memory/sso/login_status");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.AngelConsole, "db/angel_console/mode");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.PmState, "memory/pm/state");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SubscalerStatus, "memory/rsc_mng/subscaler_status");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.LastInputKeyCode, "memory/window_system/pressed_keycode");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.GameClassifierEnable, "db/gvc-service/issupport");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.MMCurrentPictureSize, "db/video-player-tv/picture_size");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.RatingLockDvb, "db/menu/broadcasting/program-rating-lock-dvb");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SupportAtmos, "memory/cec-service/receiver_atmos_support");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.IotThingStatus, "memory/iot/thing/thing_status");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.DeletePrivateInfo, "memory/eden/hotel/delete_private_info");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.CheckInStatus, "db/htv/customer_status");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.AlarmMode, "db/epmenu/system/Alarm/Mode");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.OntimerManual, "db/menu/system/time/ontimer1/manual");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.OntimerId, "db/menu/system/time/ontimer1/timer_id");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.ACT_AGREEMENT_UPDATE_CNT, "db/coba/act_agreement_update_cnt");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.APP_GROUPUI_TIZEN_VERSION, "db/coba/app_groupui_tizen_version");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.CONFIG_USER_AGREE_FOR_CP, "db/coba/config_user_agree_for_cp");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.CONFIG_VPP_MAX_RES_HPIXEL, "db/coba/config_vpp_max_res_hpixel");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.DISCLAIMER_REVIEW_NOTI_INT, "db/coba/disclaimer_review_noti_int");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.HIDDEN_FW_DOWNLOAD_ON, "db/coba/hidden_fw_download_on");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.INT_CA_HEAD_SUPPORT, "db/coba/int_ca_head_support");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.MSOCONFIG, "db/coba/msoconfig");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SMART_LAUNCHER_AGREEMENT, "db/coba/smart_launcher_agreement");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.TVSERVICE_IS_CHANNEL_SEARCH_RUNNING, "db/coba/tvservice_is_channel_search_running");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.TV_to_Mobile, "db/coba/tv_to_mobile");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.USB_DEVICE, "db/coba/usb_device");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.UninstallVisible, "db/coba/uninstall_visible");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.WinesType, "db/coba/wines_type");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.AI_TECH_SUPPORT, "db/coba/ai_tech_support");
                    // Shares its path with FirstScreenState. Both keys read and write the same
                    // stored value. OnVconfCallBack resolves a change on this path to whichever of
                    // the two the dictionary enumerates first.
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.CSFS_VISIBLE, "memory/volt/firstscreen_state");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.GameModeAutoSwitching, "db/coba/gamemodeautoswitching");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.HIDDEN_MODE, "db/coba/hidden_mode");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.INT_ACCESSIBILITY_SUBTITLES_ITEM, "db/coba/int_accessibility_subtitles_item");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.INT_ACCESSIBILITY_SUBTITLES_SELECTED_INDEX, "db/coba/int_accessibility_subtitles_selected_index");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.INT_SYSTEM_CORE_APP_IS_RUNNING, "db/coba/int_system_core_app_is_running");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.INT_SYSTEM_CORE_APP_SUBTITLE_CHANGED, "db/coba/int_system_core_app_subtitle_changed");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.KEY_MAX_PIP_NUM, "db/coba/key_max_pip_num");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.KEY_NATIONAL_LANG, "db/coba/key_national_lang");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.KEY_PANEL_RESOLUTION, "db/coba/key_panel_resolution");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.KEY_java_folder_nav_region, "db/coba/key_java_folder_nav_region");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.MCHBASE_PIP_ACTIVATE, "db/coba/mchbase_pip_activate");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.MCHEDEN_AUD_HPLINEOUT_SUBJACK_STATUS, "db/coba/mcheden_aud_hplineout_subjack_status");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.MM_PLAYER_VIDEO_ID, "db/coba/mm_player_video_id");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.MOTION_PLUS_RATE_MIN, "db/coba/motion_plus_rate_min");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.MasterAudioValue, "db/coba/masteraudiovalue");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.MultiRoomNumberOfSpeaker, "db/coba/multiroomnumberofspeaker");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.NetWorkSpeakerAvailable, "db/coba/networkspeakeravailable");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.PICTURE_SIZE, "db/coba/picture_size");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.PICTURE_SIZE_VIDEO, "db/coba/picture_size_video");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.PIPSTATUS, "db/coba/pipstatus");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.PictureModeCommon_AiPicture, "db/coba/picturemodecommon_aipicture");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SECCFGIP_SVC_STORE_MODE, "db/coba/seccfgip_svc_store_mode");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SYSTEM_MODESET, "db/coba/system_modeset");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SelectHostSpeaker, "db/coba/selecthostspeaker");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SoundBtAudioConnectionState, "db/coba/soundbtaudioconnectionstate");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.TISCommonConfigAudioChanged, "db/coba/tiscommonconfigaudiochanged");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.TISCommonConfigAudioUpdate, "db/coba/tiscommonconfigaudioupdate");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.TISCommonConfigPsiaudiolanguageIndex, "db/coba/tiscommonconfigpsiaudiolanguageindex");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.XmlGameClassifierEnable, "db/coba/xmlgameclassifierenable");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.VALSALIN_SUPPORT, "db/coba/valsalin_support");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.PARENTAL_CONTROL_VERSION, "db/coba/parental_control_version");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.RATING_AGE, "db/coba/rating_age");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.COLOR_THEME, "db/coba/color_theme");
                    this.commonIntKey.Add(FSConfigAdapter.IntKey.SetupTvSourceType, "db/coba/setup_tv_source_type");

                    // Gives every IntKey a null list so registration accepts it, with null marking
                    // a key that is not yet subscribed.
                    foreach (global::System.Collections.Generic.KeyValuePair<FSConfigAdapter.IntKey, string> pair in this.commonIntKey) {
                        this.intKeyNotifier.Add(pair.Key, null);
                    }
                }
                // Released whether or not the table was built, so the constructor's third wait is
                // satisfied.
                sem.Release();
            });
        }

        /// <summary>
        /// Queues the task that fills commonStrKey and seeds strKeyNotifier, then releases sem
        /// once.
        /// </summary>
        private void InitializeStrKey(global::System.Threading.Semaphore sem) {

            global::System.Threading.Tasks.Task.Run(() => {
                // Still null when called from the constructor, so the whole table is built there.
                if (this.commonStrKey == null) {
                    this.commonStrKey = new global::System.Collections.Generic.Dictionary<FSConfigAdapter.StrKey, string>();

                    this.commonStrKey.Add(FSConfigAdapter.StrKey.YoutubeUrl, "rtc/memory/FSWebApp/9Ur5IzDKqV.TizenYouTube_URL");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MostRecentFg, "memory/wrt/most_recent_foreground");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.LastServiceAppResume, "memory/volt/last_service_app_resume");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.WizardMode, "memory/wizard/wizard_mode");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.ReceiverDevice, "memory/volume-setting/receiver-device");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.BtDevice, "memory/volume-setting/bt-device");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.LastServiceAppBooting, "memory/volt/last_service_app_booting");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.LastService, "memory/volt/last_service");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.TvviewerStatus, "memory/tv-viewer/viewer_state");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.CurrentSource, "memory/eden/source/current_source");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.SourceType, "memory/tvs/sourcetype");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.AtokenState, "db/volt/rest/atoken_state");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MakeYourSmartHub, "db/volt/make_your_smarthub");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.AnalogCountry, "db/system/analog_country");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.Hdmi4DetectState, "db/source-service/detection_state_HDMI4");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.Hdmi3DetectState, "db/source-service/detection_state_HDMI3");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.Hdmi2DetectState, "db/source-service/detection_state_HDMI2");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.Hdmi1DetectState, "db/source-service/detection_state_HDMI1");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.OnTvSupport, "db/ontv/support_setting");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MsoConfig, "db/mw/mso_config");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.SelectedMvpd, "db/mvpd_list/selected_mvpd");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.LineupId, "db/mvpd_list/LineupID");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.IpControl, "db/mvpd_list/is_ipcontrol");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.SmarthubVersion, "db/volt/smarthub_version");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MenuLanguage, "db/menu_widget/language");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.SleepTimerTime, "db/menu/system/time/sleeptimer/time_t");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.OnTimerTime, "db/menu/system/time/ontimer1/external");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.PnpMsoName, "db/mbr/pnpmsoname");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.RevisedList, "db/homedatacontrol/revised_list");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.HdmiEditState, "db/eden/source/hdmi_edit_state");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.LauncherList, "db/eden/launcher/list");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.LastUsedLiveTv, "db/eden/last_used_livetv");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.ModelId, "db/comss/modelid");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.InfoLinkVersion, "db/comss/infolinkversion");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.Duid, "db/comss/duid");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.CountryCode, "db/comss/countrycode");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.Atoken, "db/comss/atoken");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.BrowserRecent, "db/browser_service/browser_recent");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.BrowserDeletedRecentInfo, "db/coba/browser/deleted_recent_info");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.AdMoniker, "db/adagent/ad-moniker");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.DevelopeIp, "db/sdk/develop/ip");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.SupportAutoDetect, "db/device-detector-service/spd_aksv_2");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.DisclaimerAgree, "db/homedatacontrol/disclaimeragrees");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.BtMessage, "memory/org.tizen.btapp/btapp_message");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.AppInstall, "memory/was/app_install");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.AppUnInstall, "memory/was/app_uninstall");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.StartApk, "memory/eden/apps/apps_recent_changed");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.FirstScreenType, "db/first_screen/type");
                    // Shares its path with StartApk. Reads and writes through either key hit the
                    // same stored value, and a change is resolved by OnVconfCallBack to only one
                    // of the two keys.
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.AppRecentChanged, "memory/eden/apps/apps_recent_changed");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.KindOfTVPlus, "db/mw/kind-of-tvplus");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MusicInfo, "db/music_service/info");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.SpeakerID, "db/voice_engine/speaker_ID");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.TvPlusCaller, "memory/applications/setservice_caller");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.FirstScreenStatus, "db/csfs/status");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.FirstScreenShareList, "db/eden/share/list");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.WallScreenState, "db/wallscreen/state");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.WallScreenSwitchMode, "db/wallscreen/switch_mode");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.WallScreenDim, "db/wallscreen/dim");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.TizenApiPath, "db/dotnet-tv/tizen_api_path");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MMPictureSizeList, "memory/video-player/supported_picture_size_list");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MMPictureSizeControl, "memory/video-player/picture_size_control");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MMPlayerStatus, "memory/video-player/player_status");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.PortlandStatus, "db/portland/status");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.IotSigninInfo, "memory/iot/thing/signin_info");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.EdenOnSelect, "memory/boot/dyboost/eden_onselect");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.EdenOnFocus, "memory/boot/dyboost/eden_onfocus");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.CloneResult, "db/eden/hotel/cloning/result");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.ThirdPartyInternetPreviousId, "db/first_screen/third_party_internet_previous_id");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.ACT_AGREEMENT_PP_LINK, "db/coba/act_agreement_pp_link");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.ACT_FEATURE_AGREEMENT_STR, "db/coba/act_feature_agreement_str");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.APPS_VERSION, "db/coba/apps_version");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.APP_PRELOADING, "db/coba/app_preloading");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.BACKUP_WIZARD_MODE, "db/coba/backup_wizard_mode");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.CFG_STR_HTTPREQUEST_RES_STATE, "db/coba/cfg_str_httprequest_res_state");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.COBA_SETUP_SKIPPED_STATUS, "db/coba/coba_setup_skipped_status");
                    // Shares its path with MenuLanguage. Both enum keys address one stored string,
                    // and a change for it is delivered under whichever of the two First finds.
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.CONFIG_LOCALE_STR_KEY, "db/menu_widget/language");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.FLAG_SELECTED_MULTI_LIVETV, "db/coba/flag_selected_multi_livetv");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.HgeServiceResults, "db/coba/hgeserviceresults");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.INIT_READONLY_RUNMODE, "db/coba/init_readonly_runmode");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.IPTV_BROWSER_APP_ID, "db/coba/iptv_browser_app_id");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MINICTRL_HDMI1, "db/coba/minictrl_hdmi1");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MINICTRL_HDMI2, "db/coba/minictrl_hdmi2");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MINICTRL_HDMI3, "db/coba/minictrl_hdmi3");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MINICTRL_HDMI4, "db/coba/minictrl_hdmi4");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.MSO, "db/coba/mso");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.PRO_SETTING, "db/coba/pro_setting");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.REMOTE_CONTROL, "db/coba/remote_control");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.RUNMODE, "db/coba/runmode");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.SYS_REGION_FORMAT, "db/menu_widget/regionformat");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.TV_EDEN_CONTAINER_INFO, "db/coba/tv_eden_container_info");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.TV_EDEN_DIFFERENCE_RECOMMENDED, "db/coba/tv_eden_difference_recommended");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.YOUTUBE_PREVIEW_META_PREFIX, "db/coba/youtube_preview_meta_prefix");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.csc_system_hdmi_autodetection, "db/coba/csc_system_hdmi_autodetection");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.tvs_change_channel_mode_req_from_kds, "db/coba/tvs_change_channel_mode_req_from_kds");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.AD3_TITLE, "db/coba/ad3_title");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.ADS_DEFAULT_TITLE_CATEGORY_LAUNCHER, "db/coba/ads_default_title_category_launcher");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.RESOURCE_START_POPUP_ADS_BUTTON_NAME, "db/coba/resource_start_popup_ads_button_name");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.HOMESCREEN_ACCELERATOR, "db/coba/homescreen_accelerator");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.WALL_STATE, "memory/coba/wall_state");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.WALL_STATE_REQUEST, "memory/coba/wall_state_request");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.ORDERED_CHANNELS, "db/coba/ordered_channels");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.AppLaunchTagKey, "db/coba/app_launch_tag");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.ConfigImageFolderCh, "db/coba/config_image_folder_ch");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.TP_COUNTRY_CODE_CURRENT, "db/coba/tp_country_code_current");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.SetupTvBrandName, "db/coba/setup_tv_brand_name");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.BluetoothDeviceInformationString, "db/coba/bluetoothdeviceinformationstring");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.CONTENTS_DATE0TIME, "db/coba/contents_date0time");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.CONTENTS_DATE1TIME, "db/coba/contents_date1time");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.DUDB_BT_DEVICE_STATE_TYPE, "db/coba/dudb_bt_device_state_type");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.KEY_AUTOPOWEROFFSTATUS, "db/coba/key_autopoweroffstatus");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.PICTURE_SIZE_VIDEO_INFO, "db/coba/picture_size_video_info");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.PICTURE_SIZE_VIDEO_PICTURESIZE, "db/coba/picture_size_video_picturesize");
                    this.commonStrKey.Add(FSConfigAdapter.StrKey.PICTURE_SIZE_VIDEO_STATUS, "db/coba/picture_size_video_status");


                    // Adds a null list for each StrKey so RegisterConfigStrChanged accepts it and
                    // subscribes it on first use.
                    foreach (global::System.Collections.Generic.KeyValuePair<FSConfigAdapter.StrKey, string> pair in this.commonStrKey) {
                        this.strKeyNotifier.Add(pair.Key, null);
                    }
                }
                // Runs after the optional build so the constructor's waits always receive this
                // task's release.
                sem.Release();
            });
        }
        #endregion
    }
}
