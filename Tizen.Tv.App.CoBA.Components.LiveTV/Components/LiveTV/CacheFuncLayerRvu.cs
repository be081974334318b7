/*
 * Builds the fixed child list for an RVU function layer: three component IDs of class
 * "s/livetv.func.rvu", one each for Home, EPG and Recording, each keyed by the owning layer's
 * source.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
	public class CacheFuncLayerRvu: ComponentCache
	{
		public CacheFuncLayerRvu(CompFuncLayerRvu component) : base(component)
		{
		}

		/// <summary>
		/// Returns false with null items when the owner is not a CompFuncLayerRvu. Otherwise it
		/// always returns true with exactly three IDs; for source HDMI1 the instance parts are
		/// "HDMI1.Home", "HDMI1.EPG" and "HDMI1.Recording".
		/// </summary>
		public override bool GetItems(out string[] items)
		{
			CompFuncLayerRvu c = m_component as CompFuncLayerRvu;
			if (c == null) {
				items = null;
				return false;
			}

			items = new string[] {
				Component.ComponentID("s/livetv.func.rvu", string.Format("{0}.{1}", c.Param.Source, ParamFunction.Home)),
				Component.ComponentID("s/livetv.func.rvu", string.Format("{0}.{1}", c.Param.Source, ParamFunction.EPG)),
				Component.ComponentID("s/livetv.func.rvu", string.Format("{0}.{1}", c.Param.Source, ParamFunction.Recording)),
			};

			FSLogger.Debug($"Children [{m_component.InstanceID}] [Count {items.Length}]");
			foreach (string child in items) {
				FSLogger.Debug("Child: " + child);
			}
			return true;
		}
	}
}
