/*
 * Shows or hides an advertisement layer in response to events from the advertise manager. It
 * starts hidden, with one element that is also the current one. A preview event makes it visible,
 * loads its list from position 0 and refreshes everything. Either hide event hides it again and
 * updates its elements and item. OnExit removes the handlers.
 */
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
	public sealed class CompUgAdvertiseLayer : Component
	{
		public CompUgAdvertiseLayer(Component parent, string instanceId)
			: base(parent, CLASS_ID, instanceId)
		{
			FSLogger.Debug("CompUgAdsLayer", ".ctor");

			Visible = false;
			Elements = new Element[] { new UgAdvertiseLayerElement(this) };
			CurrentElement = Elements[0];
			m_control = new ComponentControl(this, new CompUgAdvertiseLayerList());

			// Handlers are registered on a thread-pool task after a two-second pause, so events
			// raised before then are not received.
			Task.Run(() => {
				System.Threading.Thread.Sleep(2000);
				Singleton<AdvertiseManager>.GetInstance().RegisterEventHandler(AdvertiseType.UgAdsPreview, OnAdsDataChanged);
				Singleton<AdvertiseManager>.GetInstance().RegisterEventHandler(AdvertiseType.UgAdsHide, OnAdsHide);
				Singleton<AdvertiseManager>.GetInstance().RegisterEventHandler(AdvertiseType.AdsHide, OnAdsHide);
			});
		}
		~CompUgAdvertiseLayer()
		{
		}

		public override void OnExit()
		{
			base.OnExit();

			// Removes the same three type and handler pairs that the constructor registers.
			Singleton<AdvertiseManager>.GetInstance().UnregisterEventHandler(AdvertiseType.UgAdsPreview, OnAdsDataChanged);
			Singleton<AdvertiseManager>.GetInstance().UnregisterEventHandler(AdvertiseType.UgAdsHide, OnAdsHide);
			Singleton<AdvertiseManager>.GetInstance().UnregisterEventHandler(AdvertiseType.AdsHide, OnAdsHide);
		}

        public static Component Alloc(Component parent, string instanceId)
		{
			return new CompUgAdvertiseLayer(parent, instanceId);
		}

		/// <summary>
		/// Handles both the UgAdsHide and AdsHide event types.
		/// </summary>
		private void OnAdsHide()
		{
			FSLogger.Debug("OnAdsHide", "OnAdsHide");
			Visible = false;

			this.UpdateElements();

			this.UpdateItem();
		}

		private void OnAdsDataChanged()
		{
			FSLogger.Debug("OnAdsDataChanged", "OnAdsDataChanged");
			Visible = true;
			m_control.Load(0);

			this.UpdateAll();
		}


		/// <summary>
		/// Class id passed to the base constructor.
		/// </summary>
		public static readonly string CLASS_ID = "s/ads.ug_layer";
	}
}
