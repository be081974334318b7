/*
 * A function-layer component for MBR sources. Its instance ID is parsed into a LiveTVParameter,
 * which drives a single FuncLayerElement and a ComponentControl backed by CacheFuncLayerMbr. For
 * the HDMI, HDMI1 and HDMI2 sources it subscribes to MbrManager state changes and reloads its
 * children on each one, and OnExit unsubscribes. SetID is the setup path, and the constructor runs
 * it.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
	public class CompFuncLayerMbr: Component, IMbrStateChangedListener
	{
		public const string CLASS_ID = "s/livetv.func_layer.mbr";

		/// <summary>
		/// Rebuilt by ParseInstanceID on every SetID, and handed to the new FuncLayerElement.
		/// </summary>
		internal LiveTVParameter Param = null;

		public CompFuncLayerMbr(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId) {
			SetID(InstanceID);
		}

		~CompFuncLayerMbr()
		{
			FSLogger.Debug("CompLiveTV Destructor " + ID);
		}

        public override void OnExit() {
			base.OnExit();
			Singleton<MbrManager>.GetInstance().UnregisterEventHandler(this);
		}

		public override void SetID(string instanceID)
		{
			base.SetID(instanceID);
			// The control is cleared before parsing and recreated only after Param and Elements
			// are in place, so the new cache starts from the parameter for the new ID.
			m_control = null;
			ParseInstanceID();
			Elements = new Element[] {new FuncLayerElement(this, Param)};
			CurrentElement = Elements[0];
			m_control = new ComponentControl(this, new CacheFuncLayerMbr(this));
			// HDMI, HDMI1 and HDMI2 register for events here, and OnMbrStateChanged reloads for
			// each of them.
			switch (Param.Source) {
				case ParamSource.HDMI:
				case ParamSource.HDMI1:
				case ParamSource.HDMI2:
					Singleton<MbrManager>.GetInstance().RegisterEventHandler(this);
					break;
			}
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


		public void OnMbrStateChanged(MbrStateChangedEventArgs eventArgs) {
			FSLogger.Debug($"[{InstanceID}] {eventArgs.EventType} {eventArgs.Source} {eventArgs.OldSource}");

			// Events that arrive for any other source are only logged.
			switch (Param.Source) {
				case ParamSource.HDMI:
				case ParamSource.HDMI1:
				case ParamSource.HDMI2:
					ReloadChild();
					break;
			}
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompFuncLayerMbr(parent, instanceId);
		}
	}
}
