/*
 * Wraps one shared PreviewManagerST behind a reference-counted facade. The first PreviewManager
 * constructed creates and initializes the store, and the finalizer that brings the count to zero
 * destroys it. Every instance method takes the store's singletonLock and passes its call on
 * unchanged, so calls from different threads are serialized on the one store. The static Clear,
 * EnableSync and DisableSync go straight to static members of PreviewManagerST without taking that
 * lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	public sealed class PreviewManager
	{
		public PreviewManager()
		{
            lock (autolock)
            {
                ++referenceCount;

                if (referenceCount == 1)
                {
                    singleton = new PreviewManagerST();
                    singleton.Create();
                    // This thread already holds autolock and the lock is reentrant, so GetInstance
                    // can construct a nested PreviewManager here without deadlock. That nested
                    // constructor sees a count of 2 and skips creating the store.
                    GetInstance();
                }
                FSLogger.Debug("PreviewManager Constructor Ref:" + referenceCount);
            }
        }

		/// <summary>
		/// Runs on the finalizer thread when the garbage collector reclaims an instance, so the
		/// store is torn down at an unpredictable time after the last reference is dropped.
		/// </summary>
		~PreviewManager()
		{
			lock(autolock) 
			{
                --referenceCount;
                FSLogger.Debug("PreviewManager Destructor Ref:" + referenceCount);

                if (referenceCount == 0)
				{
					singleton.Destroy();
					singleton = null;
				}
			}
		}

		public static PreviewManager GetInstance () {
			if (instance == null) {
				instance = new PreviewManager ();
			}
			return instance;
		}

		public static void Clear()
        {
            FSLogger.Debug("Clear");
            PreviewManagerST.Clear();
		}

		public static void EnableSync()
		{
			FSLogger.Debug("EnableSync");
			// Sets a static flag on PreviewManagerST without taking singletonLock.
			PreviewManagerST.ContentDBSync = true;
		}

		public static void DisableSync()
		{
			FSLogger.Debug("DisableSync");
			PreviewManagerST.ContentDBSync = false;
		}

		public void Set(string id, string values, bool save)
		{
			FSLogger.Debug("id:"+id+", values:"+values);
			// Once the count has reached zero, singleton is null, so this and every other
			// forwarding method throws a NullReferenceException when it evaluates the lock target.
			lock (singleton.singletonLock) {
				singleton.Set(id, values, save);
			}
		}
		public bool Get(string id, String key, ref string value)
		{
			lock (singleton.singletonLock) {
				return singleton.Get(id, key, ref value);
			}
		}

		/// <summary>
		/// When save is omitted it defaults to false.
		/// </summary>
		public void Set(string id, string key, string value, bool save = false)
		{
			FSLogger.Debug("id:"+id+", key:"+key+", value:"+value);
			lock (singleton.singletonLock) {
				singleton.Set(id, key, value, save);
			}
		}

		public void Save()
		{
			FSLogger.Debug("Save");
			lock (singleton.singletonLock) {
				singleton.Save();
			}
		}

		public string Data(string id)
		{
			FSLogger.Debug("Data:"+id);
			lock (singleton.singletonLock) {
				return singleton.Data(id);
			}
		}

		public bool SetChilds(string id, List<string> childs, bool save)
		{
			FSLogger.Debug("SetChlids:"+id);
			lock (singleton.singletonLock) {
				return singleton.SetChilds(id, childs, save);
			}
		}

		public string[] Childs(string id)
		{
			FSLogger.Debug("Childs:"+id);
			lock (singleton.singletonLock) {
				return singleton.Childs(id);
			}
		}

		public void Remove(string id, bool save)
		{
			FSLogger.Debug("Remove:"+id);
			lock (singleton.singletonLock) {
				singleton.Remove(id, save);
			}
		}

		public void Update(string id)
		{
            FSLogger.Debug("API Update" + id);
            lock (singleton.singletonLock)
            {
                singleton.Update(id);
            }
        }

		public void RegisterContentStatusListener(IContentStatusListener handler, string monitor)
		{
			lock (singleton.singletonLock) {
				singleton.RegisterContentStatusListener(handler, monitor);
			}
		}

		public void UnregisterContentStatusListener(IContentStatusListener handler, string monitor)
		{
			lock (singleton.singletonLock) {
				singleton.UnregisterContentStatusListener(handler, monitor);
			}
		}

		public void Notify (string id)
		{
			lock (singleton.singletonLock) {
				singleton.Notify(id);
			}
		}

		public void PrintTree()
		{
			lock (singleton.singletonLock) {
				singleton.PrintTree();
			}
		}

		public List<string> Keys()
		{
			lock (singleton.singletonLock) {
				return singleton.Keys();
			}
		}

		public void Finish()
		{
			lock (singleton.singletonLock) {
				singleton.Finish();
			}
		}

		/// <summary>
		/// Non-null only from the first construction until the count returns to zero.
		/// </summary>
		private static PreviewManagerST singleton = null;
		/// <summary>
		/// Counts PreviewManager objects that have not yet been finalized. It is changed only under
		/// autolock.
		/// </summary>
		private static int referenceCount = 0;
		private static readonly object autolock = new Object();
		/// <summary>
		/// Holding this reference keeps one instance reachable, so the count cannot fall to zero
		/// while it is set.
		/// </summary>
		private static PreviewManager instance = null;
	}
}
