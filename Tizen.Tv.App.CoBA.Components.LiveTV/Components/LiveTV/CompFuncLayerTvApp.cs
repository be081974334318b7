/*
 * A function-layer component for TV-app sources that rebuilds its child layers when outside state
 * changes. SetID parses the instance ID and sets up the element and the control backed by
 * CacheFuncLayerTvApp, then subscribes according to the source: RF listens for source-list
 * changes, and TVPlus listens for install and uninstall of one fixed app ID. Both paths post
 * OnReloadLayers through FSEventManager, which restarts a timer created in Run, and OnTimer then
 * reloads the children, elements and item. OnExit drops both kinds of subscription.
 */
using System;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
	public class CompFuncLayerTvApp: Component, IConfigStrListener, ITimer
	{
		public const string CLASS_ID = "s/livetv.func_layer.tv_app";
		/// <summary>
		/// Delay handed to GetTimer. Because each event restarts the timer, a burst of events
		/// inside this window collapses into one reload.
		/// </summary>
		private static readonly uint TIMER_DELAY = 500u;

		public LiveTVParameter Param = null;
		/// <summary>
		/// Null until Run creates it. While it is null, OnReloadLayers does nothing, so reload
		/// requests made before Run, or after a failed creation, are dropped.
		/// </summary>
		private CSTimer timer = null;
		/// <summary>
		/// Kept so that OnExit can unregister the same delegate instance it registered.
		/// </summary>
		private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;

		public CompFuncLayerTvApp(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId) {
			SetID(InstanceID);
		}

		~CompFuncLayerTvApp()
		{
			FSLogger.Debug("CompLiveTV Destructor " + ID);
		}

		public override void OnExit()
		{
			base.OnExit();
			// Removes the RF and TVPlus subscriptions that SetID may have set up.
			SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
			delegateSourceListChangedEvent = null;
			FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.AppInstall, this);
			FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.AppUnInstall, this);
		}

        public override void SetID(string instanceID) {
			base.SetID(instanceID);
			m_control = null;
			ParseInstanceID();
			Elements = new Element[] {new FuncLayerElement(this, Param)};
			CurrentElement = Elements[0];
			m_control = new ComponentControl(this, new CacheFuncLayerTvApp(this));

			switch (Param.Source) {
				case ParamSource.RF:
					delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
					SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent);
					break;
				case ParamSource.TVPlus:
					FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.AppInstall, this);
					FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.AppUnInstall, this);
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

		public override void Run(int syncCount = 0)
		{
			base.Run(syncCount);
			FSLogger.Debug("Run Start");
			try {
				// If creation or SetHandler throws, the error is logged and Run returns; by then
				// base.Run has already finished.
				timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
				timer.SetHandler(this);
			} catch (Exception e) {
				FSLogger.Error("Can't create timer " + e.Message);
				return;
			}
		}

		private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
		{
			FSLogger.Debug($"[{InstanceID}][Event Received] {sender}");
			switch (Param.Source) {
				case ParamSource.RF:
					// The reload is posted through FSEventManager rather than run inside this
					// handler, and OnReloadLayers then debounces it through the timer.
					FSEventManager.Send(OnReloadLayers, new FSEventManager.Object(null));
					break;
			}
		}

		public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
		{
			switch (key) {
				case FSConfigAdapter.StrKey.AppInstall:
				case FSConfigAdapter.StrKey.AppUnInstall:
					// Only this one app ID triggers a reload; install or uninstall of any other
					// value is ignored.
					if ("3201608010239" == changedValue) {
						FSLogger.Info("3201608010239 app is installed or uninstalled");
						FSEventManager.Send(OnReloadLayers, new FSEventManager.Object(null));
					}
					break;
			}
		}

		private void OnReloadLayers(FSEventManager.Object obj)
		{
			if (timer != null) {
				// Stopping and then starting restarts the countdown, so three events arriving
				// inside one delay window produce a single reload, one delay after the last event.
				timer.Stop(true);
				timer.Start();
			}
		}

		public bool OnTimer() {
			// Children are reloaded first, then elements and item are refreshed from them, and
			// CheckTime times the whole sequence under this ID.
			using (new CheckTime("Reload child layers:" + ID)) {
				ReloadChild();
				UpdateElements();
				UpdateItem();
			}
			return false;
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompFuncLayerTvApp(parent, instanceId);
		}
	}
}
