/*
 * A function-layer component for RVU sources. SetID parses the instance ID into Param and installs
 * one FuncLayerElement and a ComponentControl backed by CacheFuncLayerRvu. It subscribes to no
 * events, so its children change only when SetID runs again.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
	public class CompFuncLayerRvu: Component
	{
		public const string CLASS_ID = "s/livetv.func_layer.rvu";

		/// <summary>
		/// Public so that CacheFuncLayerRvu can read the source when it builds child IDs.
		/// </summary>
		public LiveTVParameter Param = null;

		public CompFuncLayerRvu(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId) {
			SetID(InstanceID);
		}

		~CompFuncLayerRvu()
		{
			FSLogger.Debug("CompLiveTV Destructor " + ID);
		}

        public override void OnExit() {
			base.OnExit();
		}

		public override void SetID(string instanceID)
		{
			base.SetID(instanceID);
			m_control = null;
			ParseInstanceID();
			Elements = new Element[] {new FuncLayerElement(this, Param)};
			CurrentElement = Elements[0];
			// The cache is created last because its GetItems casts back to this component and
			// reads Param.
			m_control = new ComponentControl(this, new CacheFuncLayerRvu(this));
		}

		private void ParseInstanceID()
		{
			Param = new LiveTVParameter();
			LiveTVParameter.ResolveSourceValue(InstanceID, ref Param);
			DumpLiveTVParameter();
		}

		private void DumpLiveTVParameter()
		{
			FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
			FSLogger.Debug($"    - Source ({Param.Source}), HdmiPort ({Param.HdmiPort}/{Param.MbrIndex})");
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompFuncLayerRvu(parent, instanceId);
		}
	}
}
