/*
 * Drives a hidden-at-start ad tile that follows BPI Show, Hide and COLD_BOOT events once Run
 * registers it with BPI. A Hide closes any ads and registers three AdsManager callbacks one time
 * only, and only after that can a Show request ad data. The launcher callback takes the first
 * launcher ad, rebuilds the tile's one element, shows it and reports an impression. The hide
 * callback hides the tile, and the preview callback reloads the control's list. Selecting the tile
 * launches the stored ad unless a popup is shown, and OnExit removes the callbacks and drops the
 * ad.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
	public sealed class CompAds : Component, OnBPIListener
	{
		public CompAds(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			Visible = false;
			// The adsData field initializer runs before this body, so the first element is built
			// with an empty AdsData rather than null.
			GenerateElements();
			m_control = new ComponentControl(this, new CompAdsList(this));
		}

		public void OnBPIEvent(BPIEvent e)
		{
			switch (e)
			{
				case BPIEvent.Show:
					Logger.Debug("GUI Show");
					// This fails until the first Hide has registered the handlers, so a show
					// before any hide keeps the tile hidden.
					if (!ReqeustAdsData())
					{
						Logger.Debug("ReqeustAdsData failed make visible as false");
						Visible = false;
					}
					break;
				// A cold boot only redraws a hidden tile; a tile already shown is left as it is.
				case BPIEvent.COLD_BOOT:
					if (!this.Visible) {
						this.UpdateElements();
						this.UpdateItem();
					}
					break;
				case BPIEvent.Hide:
					Logger.Debug("GUI Hide");
					// Closing also registers the handlers, so a later Show can request data.
					// The handlers are added only once because of the requestAds guard, and
					// repeated calls only refresh availability.
					CloseAdsData();
					RegisterEventHandler();
					break;
			}
		}

		public override void Run(int syncCount = 0) {
			base.Run(syncCount);
			// BPI events can only reach OnBPIEvent after this registration.
			BPI.GetInstance().RegisterEvent (this);
		}

		~CompAds()
		{
		}

		public override void OnExit()
		{
			base.OnExit();
			// Each removal passes the same method and target used in RegisterEventHandler, so the
			// delegates compare equal and match the ones added.
			Singleton<AdsManager>.GetInstance().UnregisterEventHandler(EAdsType.AdsPreview, this.OnAdsPreviewDataChanged);
			Singleton<AdsManager>.GetInstance().UnregisterEventHandler(EAdsType.AdsLauncher, this.OnAdsLauncherDataChanged);
			Singleton<AdsManager>.GetInstance().UnregisterEventHandler(EAdsType.AdsHide, this.OnAdsHide);
			// With adsData null, a later OnSelected logs and sends KPI but launches nothing.
			adsData = null;
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompAds (parent, instanceId);
		}

		private void RegisterEventHandler()
		{
			Logger.Debug("RegisterEventHandler");
			Singleton<AdsManager>.GetInstance().UpdateAdsAvailable();
			if (!requestAds)
			{
				Singleton<AdsManager>.GetInstance().RegisterEventHandler(EAdsType.AdsLauncher, this.OnAdsLauncherDataChanged);
				Singleton<AdsManager>.GetInstance().RegisterEventHandler(EAdsType.AdsPreview, this.OnAdsPreviewDataChanged);
				Singleton<AdsManager>.GetInstance().RegisterEventHandler(EAdsType.AdsHide, this.OnAdsHide);
				requestAds = true;
			}
		}

		private void CloseAdsData()
		{
			// Because Hide calls RegisterEventHandler again right after this, availability is
			// updated twice on each Hide.
			RegisterEventHandler();
			Singleton<AdsManager>.GetInstance().CloseAds();
		}

		private bool ReqeustAdsData()
		{
			// requestAds is set only in RegisterEventHandler and never cleared in this class.
			if (requestAds)
			{
				return Singleton<AdsManager>.GetInstance().RequestAdsData();
			}
			return false;
		}

		public override void OnSelected(Element element)
		{
			Logger.Debug("adsData.instanceId: " + adsData?.instanceId);
			base.OnSelected(element);

			// When a popup is shown, selection stops here, before the KPI report and the launch.
			if (Valsalin.ShowPopup())
			{
				return;
			}

			KPIManager.SendSelect(this);
			if (adsData != null)
			{
				Singleton<AdsManager>.GetInstance().LaunchAds (adsData);
			}
		}

		public override string ContentInfo()
		{
			return "ad";
		}

		public override string ContentType()
		{
			return "ad";
		}

		private void OnAdsHide()
		{
			Logger.Error("OnAdsHide");
			Visible = false;
			UpdateElements();
			UpdateItem();
		}

		private void OnAdsLauncherDataChanged()
		{
			Logger.Error("OnAdsLauncherDataChanged");
			// Visible is set before the element is rebuilt, so the updates below draw the tile as
			// shown.
			Visible = true;
			var adsDataList = Singleton<AdsManager>.GetInstance().AdsDataListByType(EAdsType.AdsLauncher);
			// If the list is null, adsData becomes null and the new element gets null.
			adsData = adsDataList?[0];
			GenerateElements();
			UpdateElements();
			UpdateItem();
			Singleton<AdsManager>.GetInstance().ImpressionAds(adsData);
		}

		private void OnAdsPreviewDataChanged()
		{
			Logger.Error("OnAdsPreviewDataChanged");
			// The list was built with this component, and it is reloaded through the control.
			m_control.Load();
		}

		private void GenerateElements()
		{
			// The tile always holds exactly one element, and it is replaced on each call.
			Elements = new Element[1];
			Elements [0] = new AdsLauncherElement (this, adsData);
			CurrentElement = Elements[0];
		}

		private AdsData adsData = new AdsData();
		private bool requestAds = false;

		public override string VoiceName()
		{
			ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.VoiceSession_FirstScreen_Ads, out string str);
			return str;
		}

		/// <summary>
		/// Passed to the base constructor as this component's class id.
		/// </summary>
		public static readonly string CLASS_ID = "s/ads";
	}
}
