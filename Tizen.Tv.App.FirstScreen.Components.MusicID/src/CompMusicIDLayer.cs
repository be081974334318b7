/*
 * Top-level music-ID layer component; its children come from CompMusicIDLayerList through the
 * ComponentControl built in the constructor. Run subscribes FetchDone to both detection-finish
 * events of ShazamDataManager and registers for changes to the network gateway string and the
 * connection-state integer. OnExit undoes exactly those four registrations. OnChangeRegisted stops
 * a repeated Run from subscribing twice and stops OnExit from removing what was never added. Each
 * handled notification reloads the child list, then calls UpdateAll, so the icon/item set follows
 * the current detection state.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
	public sealed class CompMusicIDLayer : Component, IConfigStrListener, IConfigIntListener
	{
		public static readonly string CLASS_ID = "s/musicid.layer";
		/// <summary>
		/// Shared between Run and OnExit; true only while the event and config registrations are
		/// active.
		/// </summary>
		private bool OnChangeRegisted = false;

		public CompMusicIDLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			Logger.Error("IN");
			GenerateElements();
			// Created after GenerateElements so the layer already has its element when the control
			// is built.
			m_control = new ComponentControl((Component)this, new CompMusicIDLayerList());
		}

		~CompMusicIDLayer()
		{
			Logger.Error("~CompMusicIDLayer");
		}

		public override void Run(int syncCount = 0)
		{
			Logger.Error("Run");
			base.Run(syncCount);
			if (OnChangeRegisted == false)
			{
				Logger.Error("[MusicID] Register, vconf && event callback!!!!!!!");
				// Both events use one handler because either outcome only requires rebuilding the
				// children.
				ShazamDataManager.Instance.OnDetectFinish += FetchDone;
				ShazamDataManager.Instance.OnGetLastMusicFinish += FetchDone;

				ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.Str_Network_Gateway, this);
				ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.Int_Connection_State, this);
				OnChangeRegisted = true;
			}
		}


		public override void OnExit()
		{
			Logger.Error("OnExit");
			if (OnChangeRegisted == true)
			{
				ShazamDataManager.Instance.OnDetectFinish -= FetchDone;
				ShazamDataManager.Instance.OnGetLastMusicFinish -= FetchDone;

				ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.Str_Network_Gateway, this);
				ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.Int_Connection_State, this);
				OnChangeRegisted = false;
			}
			base.OnExit();
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			Logger.Error("Alloc");
			return new CompMusicIDLayer(parent, instanceId);
		}

		private void GenerateElements()
		{
			Logger.Error("GenerateElements");
			this.Elements = new Element[] { new MusicIDLayerElement(this) };
			this.CurrentElement = this.Elements[0];
		}

		public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
		{
			Logger.Error("str key changed.");
			// Any gateway change triggers a reload, whatever the new value.
			if (key == ConfigAdapter.EStrKey.Str_Network_Gateway)
			{
				// network changed. update ui.
				m_control.Load();
				UpdateAll();
			}
		}

		public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
		{
			Logger.Error("int key changed.");
			// 这里的网络改变会影响无数据状态出现.
			if (key == ConfigAdapter.EIntKey.Int_Connection_State && changedValue == 0 && ShazamDataManager.Instance.DetectState == ShazamDetectState.DetectedNoData)
			{
				Logger.Error("ShazamDetectState.DetectedNoData");
				ShazamDataManager.Instance.DetectState = ShazamDetectState.NotStart;
				m_control.Load();
				UpdateAll();
			}
		}

		/// <summary>
		/// The result string is ignored; the parameter only matches the event signature.
		/// </summary>
		public void FetchDone(string result)
		{
			Logger.Error("FetchDone.");
			m_control.Load();
			this.UpdateAll();
		}
	}
}
