using System;
using System.Collections.Generic;
using Tizen.TV.System.Manager;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Common.Manager {
	public class PowerManager {
		public interface IListener {
			/// <summary>
			/// Called only when the mapped state differs from the previous one.
			/// </summary>
			void OnPowerChange(State state);
		} // IListener

		public enum State { On, Standby, Off }

		/// <summary>
		/// A static member
		///
		/// Initially, when PowerManager() is called, This static variable is initialized.
		/// Each PowerManager instance increases the instance count; the shared instance
		/// is released when the last PowerManager is finalized.
		/// </summary>
		public PowerManager() {
			lock(autolock) {
				// The first instance creates the shared state; later instances reuse it.
				if(stCnt == 0) {
					st = new PowerManagerST();
				}
				stCnt++;
			}
		} // PowerManager

		/// <summary>
		/// Runs at finalization, so release timing depends on the garbage collector.
		/// </summary>
		~PowerManager() {
			lock(autolock) {
				stCnt--;
				if(stCnt == 0) {
					// After this, calls on any remaining reference to st fail until a new
					// PowerManager is made.
					st = null;
				}
			}
		} // ~PowerManager

		/// <summary>
		/// Sets a listener.
		///
		/// The listener is notified when the power state is changed.
		/// </summary>
		/// <param name="listener">A listner to set.</param>
		public void SetListener(IListener listener) {
			st.AddListener(listener);
		} // SetListener

		public void RemoveListener(IListener listener) {
			st.RemoveListener(listener);
		} // RemoveListener

		/// <summary>
		/// Sets the power state.
		/// </summary>
		/// <param name="state">A power state to set.</param>
		public void SetPowerState(State state) {
			// Sets the cached state without notifying listeners.
			st.SetPowerState(state);
		} // SetPowerState

		/// <summary>
		/// Gets the power state.
		/// </summary>
		/// <returns>A power state.</returns>
		public State PowerState() {
			return st.PowerState();
		} // PowerState

		private readonly static object autolock = new object();

		/// <summary>
		/// A member for singletone
		/// </summary>
		private static PowerManagerST st = null;
		private static int stCnt = 0;

		/// <summary>
		/// It implements singletone
		/// </summary>
		protected class PowerManagerST : IConfigIntListener {
			private State state = State.On;
			private List<IListener> listListener = new List<IListener>();

			public PowerManagerST() {
				// Registers for PmState changes for as long as this shared instance lives.
				ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.PmState, this);
			} // PowerManagerST

			~PowerManagerST() {
				ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.PmState, this);
				listListener.Clear();
			} // ~PowerManagerST

			public void OnChange(ConfigAdapter.EIntKey key, int changedValue) {
				switch (key) {
					case ConfigAdapter.EIntKey.PmState: {
						Logger.Error($"PmState {changedValue}");
						// The change value is only logged; the actual state is read later on the
						// event thread at low priority.
						EventManager.Send(InvokePowerStateEvent, new EventManager.Object(null, Array.Empty<object>()), EventManager.Priority.Low);
					}
					break;
			} // switch

			} // OnChange

			private void InvokePowerStateEvent(EventManager.Object obj) {
				State newstate = State.On;
				// START and NORMAL map to On, SUSPEND to Standby, and every other state to Off.
				PowerState devicedPowerState = Deviced.DevicePowerGetState();
				switch(devicedPowerState) {
					case global::Tizen.TV.System.Manager.PowerState.START:
					case global::Tizen.TV.System.Manager.PowerState.NORMAL:	{newstate = State.On;}break;
					case global::Tizen.TV.System.Manager.PowerState.SUSPEND:{newstate = State.Standby;}break;
					default: {newstate = State.Off;}break;
				} // switch

				Logger.Error($"devicedPowerState {devicedPowerState} => PowerManager {state} -> {newstate}");
				if (state == newstate) return;
				state = newstate;
				// Listeners are called in the order they were added.
				foreach (IListener listener in listListener) {
					Logger.Error($"listener:BEGIN:{listener.GetType().Name}");
					listener.OnPowerChange(state);
					Logger.Error($"listener:END:{listener.GetType().Name}");
				}
			} // InvokePowerStateEvent

			public void SetPowerState(State s) {
				state = s;
			} // SetPowerState

			public State PowerState() {
				return state;
			} // PowerState

			public void AddListener(IListener listener) {
				Logger.Debug("AddListener");
				listListener.Add(listener);
			} // AddListener

			public void RemoveListener(IListener listener) {
				Logger.Debug("RemoveListener");
				listListener.Remove(listener);
			} // RemoveListener
		} // PowerManagerST
	} // PowerManager


} // Common.Manager
