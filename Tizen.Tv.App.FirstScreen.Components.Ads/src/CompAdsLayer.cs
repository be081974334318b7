/*
 * Builds an ads layer with one element. The element shows the text of the AdsData that AdsManager
 * returns for this instance id, and the control list is keyed by the same id.
 */
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
	public sealed class CompAdsLayer : Component
	{
		public CompAdsLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			AdsData adsData = Singleton<AdsManager>.GetInstance().AdsDataById(instanceId);
			Elements = new Element[1];
			// If no ad matches the id, the element receives null text.
			Elements [0] = new AdsLayerElement (this, adsData?.adText);
			CurrentElement = Elements [0];
			m_control = new ComponentControl(this, new CompAdsLayerList(instanceId));
		}

		~CompAdsLayer()
		{
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompAdsLayer (parent, instanceId);
		}

		public static readonly string CLASS_ID = "s/ads.layer";
	}
}
