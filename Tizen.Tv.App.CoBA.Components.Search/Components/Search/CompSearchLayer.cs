/*
 * Builds the search layer, showing either an empty-state element or a recent-items element
 * depending on the current SearchManager data, and rebuilds whenever that data changes. The
 * constructor subscribes to SearchManager before building the elements, then wraps a
 * CompSearchLayerList in the control that supplies the child item IDs. While the empty element is
 * shown, network and Wi-Fi events are subscribed so the layer redraws on connectivity changes.
 * These subscriptions are dropped once data appears, or in OnExit.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.Network.Connection;
using Tizen.Network.WiFi;

namespace Tizen.Tv.App.CoBA.Components.Search
{
	public sealed class CompSearchLayer : Component
	{
		public static readonly string CLASS_ID = "s/search.layer";
		/// <summary>
		/// True while the seven connection and Wi-Fi handlers are attached, so repeated
		/// GenerateElements calls attach or detach them only once.
		/// </summary>
		private bool flagRegisterUpdateHandler = false;
		public CompSearchLayer(Component parent, string instanceId) 
			: base(parent, CLASS_ID, instanceId)
		{
			SearchManager.GetInstance().RegisterEventHandler(new SearchManager.ChangeSearchDataHandler(OnSearchDataChanged));
			GenerateElements();
			m_control = new ComponentControl(this, new CompSearchLayerList());
		}
		~CompSearchLayer()
		{
			FSLogger.Debug("CompSearchLayer Destructor");
		}
		public override void OnExit()
		{
			FSLogger.Debug("CompSearchLayer OnExit");
			base.OnExit();
			SearchManager.GetInstance().UnregisterEventHandler(new SearchManager.ChangeSearchDataHandler(OnSearchDataChanged));
			// The network events are static, so if they were left attached they would keep calling
			// this instance after exit.
			UnregisterUpdateHandler();
		}
		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompSearchLayer(parent, instanceId);
		}
		private void GenerateElements()
		{
			// If the list is null, null == 0 is false, so null data takes the non-empty branch
			// with SearchLayerElement.
			if (SearchManager.GetInstance().SearchDataList()?.Count == 0)
			{
				Elements = new Element[]
				{
				new SearchEmptyLayerElement(this)
				};
				RegisterUpdateHandler();
			}
			else
			{
				Elements = new Element[]
				{
				new SearchLayerElement(this)
				};
				UnregisterUpdateHandler();
			}
			// Each branch builds exactly one element, so index 0 is always valid.
			CurrentElement = Elements[0];
		}
		private void OnSearchDataChanged(SearchManager.EventType eventType)
		{
			FSLogger.Debug("OnSearchDataChanged eventType: " + eventType.ToString());
			// The elements are rebuilt first so that Load(0) and UpdateAll work on the element set
			// that matches the new data.
			GenerateElements();
			m_control.Load(0);
			UpdateAll();
		}
		private void RegisterUpdateHandler()
		{
			if (flagRegisterUpdateHandler)
			{
				return;
			}
			flagRegisterUpdateHandler = true;
			ConnectionManager.ConnectionTypeChanged += OnConnectionChangedCallback;
			ConnectionManager.EthernetCableStateChanged += OnConnectionChangedCallback;
			ConnectionManager.IPAddressChanged += OnConnectionChangedCallback;
			ConnectionManager.ProxyAddressChanged += OnConnectionChangedCallback;
			WiFiManager.ConnectionStateChanged += OnConnectionChangedCallback;
			WiFiManager.DeviceStateChanged += OnConnectionChangedCallback;
			WiFiManager.RssiLevelChanged += OnConnectionChangedCallback;
		}
		private void UnregisterUpdateHandler()
		{
			if (!flagRegisterUpdateHandler)
			{
				return;
			}
			flagRegisterUpdateHandler = false;
			ConnectionManager.ConnectionTypeChanged -= OnConnectionChangedCallback;
			ConnectionManager.EthernetCableStateChanged -= OnConnectionChangedCallback;
			ConnectionManager.IPAddressChanged -= OnConnectionChangedCallback;
			ConnectionManager.ProxyAddressChanged -= OnConnectionChangedCallback;
			WiFiManager.ConnectionStateChanged -= OnConnectionChangedCallback;
			WiFiManager.DeviceStateChanged -= OnConnectionChangedCallback;
			WiFiManager.RssiLevelChanged -= OnConnectionChangedCallback;
		}
		/// <summary>
		/// All seven network events share this handler; it ignores the sender and args and only
		/// redraws.
		/// </summary>
		private void OnConnectionChangedCallback(object sender, System.EventArgs e)
		{
			FSLogger.Debug("OnConnectionChangedCallback start");
			UpdateAll();
		}
	}
}
