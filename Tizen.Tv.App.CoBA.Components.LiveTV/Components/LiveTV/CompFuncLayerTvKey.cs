/*
 * A function-layer component whose children depend on which functions the TV key app supports. The
 * constructor runs SetID and then registers with TVKeyManager. SetID parses the instance ID,
 * installs one FuncLayerElement and a control backed by CacheFuncLayerTvKey, and subscribes to
 * source-list changes. A source-list change, or the TV key status turning enabled, reloads the
 * children so the cache asks about support again, and OnExit removes both registrations.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
	public class CompFuncLayerTvKey: Component, ITVKeyStatusListener
	{
		public const string CLASS_ID = "s/livetv.func_layer.tv_key";

		public LiveTVParameter Param = null;
		private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;

		public CompFuncLayerTvKey(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId) {
			SetID(InstanceID);
			// The TVKeyManager registration lives in the constructor, not in SetID, so it happens
			// once per construction.
			Singleton<TVKeyManager>.GetInstance().RegisterEventHandler(this);
		}

		~CompFuncLayerTvKey() {
			FSLogger.Debug("CompLiveTV Destructor " + ID);
		}

		public override void OnExit() {
			base.OnExit();
			Singleton<TVKeyManager>.GetInstance().UnregisterEventHandler(this);
			SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
			delegateSourceListChangedEvent = null;
		}

		public override void SetID(string instanceID) {
			base.SetID(instanceID);
			m_control = null;
			ParseInstanceID();
			Elements = new Element[] { new FuncLayerElement(this, Param) };
			CurrentElement = Elements[0];
			m_control = new ComponentControl(this, new CacheFuncLayerTvKey(this));
			// The delegate is kept so that OnExit can unregister the same instance.
			delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
			SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent);
		}

		private void ParseInstanceID() {
			Param = new LiveTVParameter();
			LiveTVParameter.ResolveSourceValue(InstanceID, ref Param);
			DumpLiveTVParameter();
		}

		private void DumpLiveTVParameter() {
			FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
			// Logs only the source, while the sibling layers also log the HDMI port and MBR index.
			FSLogger.Debug($"    - Source ({Param.Source})");
		}

		public void OnTVKeyStatusChanged(bool isEnabled) {
			// A change to disabled does not reload, so the existing children stay in place.
			if (isEnabled) {
				FSLogger.Debug("Reload Child");
				ReloadChild();
			}
		}

		private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e) {
			FSLogger.Debug($"[{InstanceID}][Event Received] {sender}");
			// The reload runs directly in this handler, with no timer between the event and the
			// reload.
			ReloadChild();
		}

		public static Component Alloc(Component parent, string instanceId) {
			return new CompFuncLayerTvKey(parent, instanceId);
		}
	}
}
