/*
 * A process-wide registry of components waiting to create their sub-components, each stored with
 * the IDs to create. AddComponents queues a component once; duplicates are logged and still
 * reported as success. RunComponent removes the entry under the lock and then calls
 * RequestCreateSubComponents outside it, so each queued entry runs at most once. The enable flag
 * is written under the lock but read without it.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components
{
	public class ComponentThreadPool : Singleton<ComponentThreadPool>
	{
		private bool enable = false;
		/// <summary>
		/// Static, so the lock is shared by all instances, and AutoLock exposes it so callers can
		/// synchronize with the registry.
		/// </summary>
		private static readonly object autolock = new object();

		private class ParallelComponent
		{
			public Component comp;
			public string[] ids;
			public ParallelComponent(Component _comp, string[] _ids)
			{
				comp = _comp;
				ids = _ids;
			}
		}

		private Dictionary<Component, ParallelComponent> hash = new Dictionary<Component, ParallelComponent>();

		public ComponentThreadPool()
		{
		}

		public object AutoLock()
		{
			return autolock;
		}

		public void SetEnable(bool _enable)
		{
			lock (autolock)
			{
				Logger.Debug("SetEnable : " + _enable.ToString());
				enable = _enable;
			}
		}

		public bool Enable()
		{
			return enable;
		}

		/// <summary>
		/// Returns false only for a null component; the ids array is stored as given.
		/// </summary>
		public bool AddComponents(Component comp, string[] ids)
		{
			if (comp == null)
			{
				return false;
			}
			lock (autolock)
			{
				if (!hash.ContainsKey(comp))
				{
					ParallelComponent item = new ParallelComponent(comp, ids);
					hash.Add(comp, item);
				}
				else
				{
					Logger.Debug(string.Format("Comp:{0} is already existed in ThreadPool", comp.ID));
				}
				return true;
			}
		}

		/// <summary>
		/// Appends keys to the caller's list without clearing it, and the order follows dictionary
		/// enumeration.
		/// </summary>
		public bool GetComponents(List<Component> comps)
		{
			lock (autolock)
			{
				foreach (KeyValuePair<Component, ParallelComponent> entry in hash)
				{
					comps.Add(entry.Key);
				}
				return true;
			}
		}

		public bool RunComponent(Component comp, bool useThread)
		{
			bool ret = false;
			string[] ids = null;

			lock (autolock)
			{
				Logger.Debug("DEBUG BEGIN : " + comp.ID);
				if (hash.ContainsKey(comp))
				{
					ids = hash[comp].ids;
					hash.Remove(comp);
					ret = true;
				}
			}

			// Sub-component creation runs outside the lock, so a long creation does not block
			// other registry calls.
			if (ret == true)
			{
				comp.RequestCreateSubComponents(ids, useThread);
			}

			Logger.Debug("DEBUG END   : " + comp.ID + " ret:" + ret.ToString());
			return ret;
		}
	}
}
