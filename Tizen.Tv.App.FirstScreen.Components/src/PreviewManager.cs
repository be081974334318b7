/*
 * Wraps one shared PreviewManagerST behind a reference-counted facade. Each PreviewManager
 * construction raises a static count, and the first one creates the shared instance and calls
 * Create. Each finalization lowers the count, and the last one calls Destroy and drops the shared
 * instance. Instance methods take the shared instance's singletonLock and forward to the
 * same-named member, so calls made through any PreviewManager object run one at a time. The static
 * Clear and EnableSync act on PreviewManagerST directly, without the lock and without needing a
 * live wrapper.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /*
     * PreviewManager class is designed for implementing below approaches
     * Reference
     * Singleton
     */
    public class PreviewManager
    {
        /// <summary>
        /// Calls the static PreviewManagerST.Clear without taking singletonLock, so it can run
        /// whether or not any wrapper exists.
        /// </summary>
        public static void Clear()
        {
            Logger.Debug($"Clear");
            PreviewManagerST.Clear();
        }

        public static void EnableSync()
        {
            Logger.Debug($"EnableSync");
            // Sets a static flag on PreviewManagerST rather than on the shared instance, so it can
            // be set before the first constructor runs.
            PreviewManagerST.ContentDBSync = true;
        }

        public void Set(string id, string values, bool save)
        {
            Logger.Debug($"id:{id}, values:{values}");
            // singletonLock belongs to the shared instance, so every wrapper object contends for
            // this same lock.
            lock (singleton.singletonLock)
            {
                // Keeps this wrapper reachable up to this point inside the lock; because the
                // finalizer also needs singletonLock, Destroy cannot run until the forwarded call
                // returns and the lock is released.
                GC.KeepAlive(this);
                singleton.Set(id, values, save) ;
            }
        }

        public bool Get(string id, string key, ref string value)
        {
            Logger.Debug($"id:{id}, key:{key}");
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                // value is passed by ref, so the caller's variable goes straight through to the
                // shared instance's Get.
                return singleton.Get(id, key, ref value);
            }
        }

        /// <summary>
        /// save defaults to false here, unlike the other Set overload, where the caller must
        /// choose.
        /// </summary>
        public void Set(string id, string key, string value, bool save = false)
        {
            Logger.Debug($"id:{id}, key:{key}, value:{value}");
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                singleton.Set(id, key, value, save);
            }
        }

        public void Save()
        {
            Logger.Debug($"Save");
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                singleton.Save();
            }
        }

        public String Data(string id)
        {
            Logger.Debug($"Data:{id}");
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                return singleton.Data(id);
            }
        }

        public bool SetChilds(string id, List<string> childs, bool save)
        {
            Logger.Debug($"SetChlids:{id}");
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                return singleton.SetChilds(id, childs, save) ;
            }
        }

        public string[] Childs(string id)
        {
            Logger.Debug($"Childs:{id}");
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                return singleton.Childs(id);
            }
        }

        public void Remove(string id, bool save)
        {
            Logger.Debug($"Remove:{id}");
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                singleton.Remove(id, save);
            }
        }

        public void Update(string id)
        {
            Logger.Debug($"API Update{id}");
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                singleton.Update(id);
            }
        }

        public void RegisterContentStatusListener(IContentStatusListener handler, string monitor)
        {
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                Logger.Debug($"API RegisterContentStatusListener");
                singleton.RegisterContentStatusListener(handler, monitor);
            }
        }

        public void UnregisterContentStatusListener(IContentStatusListener handler, string monitor)
        {
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                Logger.Debug($"API UnregisterContentStatusListener");
                singleton.UnregisterContentStatusListener(handler, monitor);
            }
        }

        public void Notify(string id)
        {
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                singleton.Notify(id);
            }
        }
        
        public void PrintTree()
        {
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                singleton.PrintTree();
            }
        }

        public List<string> Keys()
        {
            lock (singleton.singletonLock)
            {
                GC.KeepAlive(this);
                return singleton.Keys();
            }
        }

        public PreviewManager()
        {
            // autolock guards referenceCount and creation. For example, with two constructor
            // calls, the first sees 0 and creates the instance, and the second sees 1 and reuses
            // it.
            lock (autolock)
            {
                if (referenceCount == 0)
                {
                    singleton = new PreviewManagerST();
                    singleton.Create();
                }

                referenceCount++;
                Logger.Debug($"PreviewManager Constructor Ref:{referenceCount}");
            }
        }

        /// <summary>
        /// Runs on the finalizer thread when the garbage collector chooses, so the shared instance
        /// lives until the last wrapper is collected, not until it goes out of scope.
        /// </summary>
        ~PreviewManager()
        {
            lock (autolock)
            {
                referenceCount--;
                Logger.Debug($"PreviewManager Destructor Ref:{referenceCount}");

                if (referenceCount == 0)
                {
                    // Takes singletonLock while holding autolock, so Destroy waits for any
                    // forwarded call still in progress.
                    lock (singleton.singletonLock)
                    {
                        singleton.Destroy();
                        singleton = null;
                    }
                }
            }
        }

        private static PreviewManagerST singleton = null;
        /// <summary>
        /// Counts the PreviewManager objects constructed and not yet finalized, and it only changes
        /// under autolock.
        /// </summary>
        private static int referenceCount = 0;
        private static readonly Object autolock = new Object();
    }
}
