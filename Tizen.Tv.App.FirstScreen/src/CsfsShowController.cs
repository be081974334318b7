/*
 * Decides when the first-screen window is shown or hidden, reacting to app control requests, power
 * state changes, a PNP_MODE config change and a platform ready event. Each app control goes
 * through CheckShowStatus, which weighs the entry point, the cold-boot and standby flags, config
 * values, ambient mode, running wizard apps and registered external handlers, and returns Show,
 * Hide or DelayedShow. DelayedShow starts a timer whose OnTimer callback re-runs the check without
 * an app control and shows the window once it yields Show. Every visibility change passes through
 * SetWindowVisible, which turns a show into a hide in ambient standby. The flags
 * isFirstAppControl, isStanbyMode, lastEntryPoint and lastAppControlTime are written by the
 * handlers and read by the check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.TV.System.Manager;

namespace Tizen.Tv.App.FirstScreen
{
	public class CsfsShowController : Singleton<CsfsShowController>, ITimer, Common.Manager.PowerManager.IListener, IConfigStrListener, OnBPIListener
	{
		/* delay time until firstscreen ready flag file is created. */
		private static readonly uint CSFS_READY_DELAY = 5000;

		/// <summary>
		/// Interval handed to GetTimer; RegisterDelayedShow restarts the timer with it.
		/// </summary>
		private static readonly uint TIMER_DELAY = 200;

		/// <summary>
		/// If PNP_MODE changes to "OFF" within this many milliseconds after the last app control, a
		/// delayed show is scheduled.
		/// </summary>
		private static readonly uint APPCONTROL_DELAY = 3000;

		/// <summary>
		/// Sleep before the forced show after entering standby; carried as the event object's
		/// userdata.
		/// </summary>
		private static readonly int STANDBY_SHOW_DELAY = 1000;

		BPIBase bpi;
		CSTimer timer = null;
		/// <summary>
		/// True until the first OnAppControlReceived finishes; CheckShowStatus reads it as cold
		/// boot.
		/// </summary>
		bool isFirstAppControl = true;
		/// <summary>
		/// Set on Standby and cleared on Running and after every app control; combined with the
		/// "booting" entry point it marks instant-on.
		/// </summary>
		bool isStanbyMode = false;
		/// <summary>
		/// Keeps the entry_point of the latest app control that carried one, so timer checks
		/// without an app control still see it.
		/// </summary>
		string lastEntryPoint = null;
		DateTime lastAppControlTime = DateTime.Now;
		/// <summary>
		/// Non-null while a standby show thread is pending, so a second standby before ForceToShow
		/// runs starts no extra thread.
		/// </summary>
		Thread thShowAfterThread = null;
		Common.Manager.PowerManager powerManager = null;
		/// <summary>
		/// Weak references let handlers be collected; dead entries are skipped by the check and
		/// pruned on unregister.
		/// </summary>
		List<WeakReference<CheckShowHandler>> listHandler = new List<WeakReference<CheckShowHandler>>();

		CsfsShowController()
		{
			bpi = BPI.GetInstance();
			bpi.RegisterEvent(this);
			timer = bpi.GetLibrary().GetTimer(TIMER_DELAY);
			timer.SetHandler(this);
			ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.PNP_MODE, this);
			powerManager = new Common.Manager.PowerManager();
			powerManager.SetListener(this);
		}

		/// <summary>
		/// Undoes each registration made in the constructor.
		/// </summary>
		~CsfsShowController()
		{
			powerManager.RemoveListener(this);
			powerManager = null;
			ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.PNP_MODE, this);
			timer = null;
			bpi.UnregisterEvent(this);
			bpi = null;
		}

		public void RegisterCheckShowHandler(CheckShowHandler handler)
		{
			// Duplicates are allowed; a single UnregisterCheckShowHandler call removes all of
			// them.
			listHandler.Add(new WeakReference<CheckShowHandler>(handler));
			Logger.Debug(string.Format("RegisterCheckShowHandler {0} Total : {1}", handler, listHandler.Count));
		}

		public void UnregisterCheckShowHandler(CheckShowHandler handler)
		{
			// Removes every entry for this handler, plus any entry whose target has already been
			// collected.
			listHandler.RemoveAll((item) =>
			{
				CheckShowHandler wr;
				item.TryGetTarget(out wr);
				if (wr == null || wr == handler) return true;
				return false;
			});
			Logger.Debug(string.Format("UnregisterCheckShowHandler {0} Total : {1}", handler, listHandler.Count));
		}

		#region IConfigStrListener Implementation

		public void OnChange(ConfigAdapter.EStrKey key , string changedValue)
		{
			switch (key)
			{
			case ConfigAdapter.EStrKey.PNP_MODE:
				OnPnpModeChanged(key, changedValue);
				break;
			default:
				// Only PNP_MODE is registered, so any other key is treated as an error.
				throw new Exception(string.Format("Unknown key:{0}", key));
			}
		}

		#endregion

		#region PowerManager Listener

		public void OnPowerChange(Common.Manager.PowerManager.State curState)
		{
			AmbientMode mode = Deviced.GetAmbientMode();
			Logger.Error("CurState : " + curState + " / AambientMode : " + mode);
			// Hides at once and returns before the switch, so isStanbyMode keeps its previous
			// value.
			if (mode == AmbientMode.Standby)
			{
				SetWindowVisible(false);
				return;
			}

			// States other than Standby and Running leave the flag unchanged.
			switch (curState)
			{
				case Common.Manager.PowerManager.State.Standby:
					isStanbyMode = true;
					ShowCSFSByStandbyMode();
					break;
				case Common.Manager.PowerManager.State.Running:
					isStanbyMode = false;
					break;
			}
		}

		private void ShowCSFSByStandbyMode()
		{
			if (!isStanbyMode) return;

			int autoStart;
			ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SMART_HUB_AUTO_START, out autoStart);

			int storeMode;
			ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.STORE_MODE_ONOFF, out storeMode);

			AmbientMode ambientMode = Deviced.GetAmbientMode();
			PowerWakeupReason wakeupReason = Deviced.DevicePowerGetWakeupReason();

			int tvToMobile;
			ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.PNP_TV_TO_MOBILE, out tvToMobile);

			Logger.Error("Try to show CSFS when power is stanby. SmartHubAutoStart = " + autoStart
			                         + ", AmbientMode = " + ambientMode + ", storeMode = " + storeMode
			                         + ", wakeupReason " + wakeupReason + " / " + (int)wakeupReason + ", isTVToMobile " + tvToMobile);
			// All five must hold: auto start 1, ambient Normal, store mode 0, wakeup reason not
			// Mobile and TV-to-mobile 0.
			if (autoStart == 1 && ambientMode == AmbientMode.Normal && storeMode == 0
		        && wakeupReason != PowerWakeupReason.Mobile && tvToMobile == 0)
			{
				Logger.Error("Show CSFS by StandbyMode");
				if (thShowAfterThread == null)
				{
					// The param pair { true, true } means visible and keepVisible; the thread
					// sleeps and then posts ForceToShow.
					thShowAfterThread = new Thread(new ParameterizedThreadStart((unused) =>
              {
						ShowAfterInterval(new Tizen.Tv.App.FirstScreen.Common.EventManager.Object(STANDBY_SHOW_DELAY, new object[] { true, true }));
              }));
					thShowAfterThread.Start();
				}
			}
			else
			{
				Logger.Error("Don't Show CSFS by StandbyMode");
			}
		}

		private void ShowAfterInterval(object param)
		{
			Tizen.Tv.App.FirstScreen.Common.EventManager.Object obj = (Tizen.Tv.App.FirstScreen.Common.EventManager.Object)param;
			// The userdata is a boxed int, here STANDBY_SHOW_DELAY.
			int delay = (int)obj.userdata;
			Thread.Sleep(delay);
			EventManager.Send(ForceToShow, obj);
		}

		private void ForceToShow(Tizen.Tv.App.FirstScreen.Common.EventManager.Object obj)
		{
			// Index 0 is the visible flag and index 1 the keepVisible flag.
			bool visible = (bool)((object[])obj.param)[0];
			bool keepVisible = (bool)((object[])obj.param)[1];
			Logger.Info("ForceToShow " + visible + ", " + keepVisible);
			SetWindowVisible(visible, keepVisible);
			// Cleared after the show so a later standby can start a new thread.
			thShowAfterThread = null;
		}

		#endregion

		#region OnBPIListener Implementation

		public void OnBPIEvent(BPIEvent e)
		{
			Logger.Debug(string.Format("[Event Received] {0}", e));
			switch (e)
			{
			case BPIEvent.FIRST_SCREEN_READY:
				TriggerFirstScreenReady();
				break;
			}
		}

		public void TriggerFirstScreenReady()
		{
			// Runs on its own thread so the 5000 ms wait does not block the event callback.
			Thread th = new Thread(new ParameterizedThreadStart((unused) =>
			{
				Thread.CurrentThread.Name = "TriggerFirstScreenReady";
				try
				{
					Logger.Info(string.Format("Wait for CSFS Ready {0}", CSFS_READY_DELAY));
					Thread.Sleep((int)CSFS_READY_DELAY);

					Logger.CheckTime("firstscreen_ready");
					// FileMode.Create creates or truncates the file; disposing the writer also
					// closes the stream, leaving an empty marker file.
					Stream stream = File.Open("/tmp/firstscreen_ready", System.IO.FileMode.Create);
					using (BinaryWriter writer = new BinaryWriter(stream)) {};
				}
				catch (Exception e)
				{
					// Failures are only logged and the marker is not written.
					Logger.Error("MESSAGE:" + e.Message);
				}
			}));
			th.Start();
		}

		// isFirstAppControl is only for guard of showing CSFS just after CSFS launch.
		public bool OnAppControlReceived(AppControlEventArgs e)
		{
			// Only Show makes this method return true.
			ShowStatus showStatus = CheckShowStatus(e);

			bool ret = false;
			switch (showStatus)
			{
				case ShowStatus.Show:
					SetWindowVisible(true);
					ret = true;
					break;
				case ShowStatus.Hide:
					SetWindowVisible(false);
					break;
				case ShowStatus.DelayedShow:
					RegisterDelayedShow();
					break;
			}
			// Reset after every app control whatever the outcome, so later timer checks are never
			// cold boot and instant-on needs a new standby.
			isFirstAppControl = false;
			isStanbyMode = false;
			lastAppControlTime = DateTime.Now;
			Logger.Info(string.Format("CSFS Show Status {0}, ret {1}", showStatus, ret));
			return ret;
		}

		public void RegisterDelayedShow()
		{
			Logger.Info(string.Format("Register timer: interval [{0} ms]", TIMER_DELAY));
			// Stopping first means a request arriving while the timer is pending restarts it.
			timer.Stop(true);
			timer.Start();
		}

		public bool OnTimer()
		{
			// Called without an app control, so the entry_point and icon_updated branches are
			// skipped.
			ShowStatus showStatus = CheckShowStatus();
			Logger.Debug(string.Format("CSFS Show Status {0}", showStatus));
			switch (showStatus)
			{
				case ShowStatus.Show:
					SetWindowVisible(true);
					return false;
				case ShowStatus.Hide:
				case ShowStatus.DelayedShow:
					return true;
			}

			return true;
		}

		#endregion

		private void SetWindowVisible(bool visible, bool keepVisible = false)
		{
			AmbientMode mode = Deviced.GetAmbientMode();
			// Only a show is overridden; hide requests pass through unchanged.
			if (mode == AmbientMode.Standby && visible == true)
			{
				Logger.Error("Force to set window visible to false, because of ambientMode == " + mode);
				visible = false;
				keepVisible = false;
			}
			bpi.SetWindowVisible(visible, keepVisible);
			Logger.Error(string.Format("SetWindowVisible {0}, {1}", visible, keepVisible));
		}
        
		private ShowStatus CheckShowStatus(AppControlEventArgs appControl = null)
		{
			using (CheckTime check = new CheckTime("CheckShowStatus"))
			{
				// Check conditions for immediate show / hide
				if (appControl != null)
				{
					// A null control map counts as having no keys.
					if (appControl.control?.ContainsKey("entry_point") ?? false)
					{
						lastEntryPoint = appControl.control["entry_point"];
					}

					// icon_updated "1" bypasses every other check: FIRST_SCREEN 1 gives Show, any
					// other value Hide.
					if ((appControl.control?.ContainsKey("icon_updated") ?? false)
						&& appControl.control["icon_updated"] == "1")
					{
						int firstScreenState;
						ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.FIRST_SCREEN, out firstScreenState);
						Logger.Error(string.Format("Show/Hide CSFS window by current status because of icon_updated and FirstScreenState {0}", firstScreenState));
						return firstScreenState == 1 ? ShowStatus.Show : ShowStatus.Hide;
					}
				}

				// Example: entry_point "booting" after a Standby change gives isInstantOn true;
				// without standby it is false.
				bool isLaunchByBootManager = (lastEntryPoint != null && lastEntryPoint == "booting");
				bool isColdboot = isFirstAppControl;
				bool isInstantOn = isLaunchByBootManager && isStanbyMode;
				Logger.Info(string.Format("isLaunchByBootManager {0}, isColdboot {1}, isInstantOn {2}",
										  isLaunchByBootManager, isColdboot, isInstantOn));

				int needCsfsWizard;
				ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NEED_FIRST_SCREEN_WIZARD, out needCsfsWizard);
				// The wizard gate applies only to cold boot.
				if (isColdboot && needCsfsWizard != 0)
				{
					Logger.Info("Don't show CSFS window because of needWizard");
					return ShowStatus.Hide;
				}

				int autoStart;
				ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SMART_HUB_AUTO_START, out autoStart);
				// Example: auto start 0 hides on cold boot or instant-on, while a later ordinary
				// app control may still show.
				if ((isColdboot || isInstantOn) && autoStart == 0)
				{
					Logger.Debug("Don't show CSFS window because of disabled autoStart");
					return ShowStatus.Hide;
				}

				AmbientMode mode;
				using(new CheckTime("Deviced.GetAmbientMode"))
				{
					mode = Deviced.GetAmbientMode();
				}
				if (mode != AmbientMode.Normal)
				{
					Logger.Debug(string.Format("Don't show CSFS window because of AmbientMode = {0}", mode));
					return ShowStatus.Hide;
				}

				// Running wizard apps are checked only after the first app control.
				if (!isColdboot)
				{
					if (CommonApp.IsRunning("org.tizen.wizard") || CommonApp.IsRunning("org.tizen.mbr-app"))
					{
						// wizardMode == OFF : Show CSFS even if wizard is running.
						string wizardMode;
						ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.PNP_MODE, out wizardMode);
						// Any value other than "OFF", including null, hides the window.
						if (wizardMode != "OFF")
						{
							Logger.Debug("Don't show CSFS window during wizard");
							return ShowStatus.Hide;
						}
						else
						{
							Logger.Debug("Set Delayed Show. (wizard is running and wizardMode == OFF)");
							return ShowStatus.DelayedShow;
						}
					}
				}

				Logger.Debug(string.Format("External module count {0}", listHandler.Count));
				// Check external module
				foreach(var external in listHandler)
				{
					CheckShowHandler handler;
					if (external.TryGetTarget(out handler))
					{
						Logger.Debug(string.Format("Check = {0}", handler));
						if (!handler.Invoke())
						{
							Logger.Debug(string.Format("Don't show CSFS window because of external handler = {0}", handler));
							return ShowStatus.Hide;
						}
					}
				}

				return ShowStatus.Show;
			}
		}

		private void OnPnpModeChanged(ConfigAdapter.EStrKey key, string changedValue)
		{
			Logger.Info(string.Format("changedValue: {0}, lastAppControlTime {1}", changedValue, lastAppControlTime));
			// Example: "OFF" arriving 2 s after the last app control schedules a delayed show; at
			// 4 s nothing happens.
			if (changedValue == "OFF" && (DateTime.Now - lastAppControlTime) < TimeSpan.FromMilliseconds(APPCONTROL_DELAY))
			{
				Logger.Debug(string.Format("Set Delayed Show. (wizardMode == OFF && lastAppcontrol received within {0} mili sec.)", APPCONTROL_DELAY));
				RegisterDelayedShow();
			}
		}

		private enum ShowStatus
		{
			Hide = 0,
			Show = 1,
			DelayedShow = 2,
		}
	}
}
