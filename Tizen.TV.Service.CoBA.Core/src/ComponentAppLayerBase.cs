/*
 * Base application-layer component whose operations are all virtual defaults for subclasses to
 * override: reload, the add, remove, rename, move and insert calls, the mobile-data query and the
 * tile count. Each either does nothing or returns false, 0 or null.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.Service.CoBA.BPI.BPIFactory;
namespace Tizen.TV.Service.CoBA.Core
{
	public class ComponentAppLayerBase : Component
	{
		/// <summary>
		/// Class id under which this layer component is known.
		/// </summary>
		public static readonly string CLASS_ID = "s/app.layer";

		public ComponentAppLayerBase(Component parent, string classId, string instanceId) : base(parent, classId, instanceId)
		{
		}

		public virtual void ReloadSmartHub(bool force = false)
		{
		}

		public virtual void GetEdenMobileAllData(ref List<IEdenMobile> list)
		{
			// Replaces the caller's list reference with null rather than filling it, so callers
			// must handle a null list.
			list = null;
		}

		public virtual bool AddComponent(string id, bool move, object userdata)
		{
			return false;
		}

		public virtual void RemoveComponent(string id)
		{
		}

		public virtual void RenameComponent(string oldname, string newname)
		{
		}

		public virtual void MoveComponent(int from, int to)
		{
		}

		public virtual int LauncherTileCount()
		{
			return 0;
		}

		public virtual Component InsertComponent(string previous, string id, bool move, object userdata)
		{
			return null;
		}
	}
}
