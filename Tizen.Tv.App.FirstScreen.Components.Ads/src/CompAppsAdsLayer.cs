/*
 * Drives a layer that starts hidden and follows AdsManager events from construction until OnExit.
 * AppsAdsPreview data makes it visible and reloads its list, and AdsHide hides it again.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
	public sealed class CompAppsAdsLayer : Component
	{
		public CompAppsAdsLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			Visible = false;
			Elements = new Element[1];
			Elements [0] = new AppsAdsLayerElement(this);
			CurrentElement = Elements [0];
			m_control = new ComponentControl(this, new CompAppsAdsLayerList());
			// Unlike the tile, this layer subscribes in its constructor, so events can arrive as
			// soon as it exists.
			Singleton<AdsManager>.GetInstance().RegisterEventHandler(EAdsType.AppsAdsPreview, this.OnAdsDataChanged);
			Singleton<AdsManager>.GetInstance().RegisterEventHandler(EAdsType.AdsHide, this.OnAdsHide);
		}

		~CompAppsAdsLayer()
		{
		}

		public override void OnExit()
		{
			base.OnExit();
			// Removal uses the same method groups as registration, so the delegates match those
			// added.
			Singleton<AdsManager>.GetInstance().UnregisterEventHandler(EAdsType.AppsAdsPreview, this.OnAdsDataChanged);
			Singleton<AdsManager>.GetInstance().UnregisterEventHandler(EAdsType.AdsHide, this.OnAdsHide);
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompAppsAdsLayer (parent, instanceId);
		}

		private void OnAdsHide()
		{
			Logger.Debug ("OnAdsHide");
			Visible = false;
			UpdateElements ();
			UpdateItem ();
		}

		private void OnAdsDataChanged()
		{
			Logger.Debug ("OnAdsDataChanged");
			Visible = true;
			// The list is reloaded before UpdateAll refreshes the whole component.
			m_control.Load ();
			UpdateAll();
		}

		public static readonly string CLASS_ID = "s/ads.apps_layer";
	}
}
