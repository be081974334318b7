/*
 * Component for the recommended-apps layer. A single non-focusable element supplies its UI JSON
 * from ResourceApps, and a ComponentControl built on CompAppsRecommendLayerList supplies its
 * children. Recommendation updates from AppsRecommendManager, resets from HandlerManager, and app
 * add or remove events that change the recommendation data all go through OnDataChanged.
 * OnDataChanged posts a callback that reloads the children. Handlers are registered through a
 * callback sent from the constructor and removed in OnExit.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
	public class CompAppsRecommendLayer : Component, IChangeApp, IReset
	{
		public static readonly string CLASS_ID = "s/apps.recommend_layer";

		private AppListManager alm = null;

		public CompAppsRecommendLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			FSLogger.Debug("Constructor");

			using (new CheckTime("CompAppsRecommendLayer:Constructor"))
			{
				alm = new AppListManager(this);
				Elements = new Element[] { new CompAppsRecommendLayerElement(this) };
				CurrentElement = Elements[0];

				m_control = new ComponentControl(this, new CompAppsRecommendLayerList());

				FSEventManager.Send<FSEventManager.Object>((o) => RegisterUpdateHandler());
			}
		}

		~CompAppsRecommendLayer()
		{
			FSLogger.Debug("Destructor");
		}

		public override void OnExit()
		{
			base.OnExit();

			// Pairs with RegisterUpdateHandler and undoes both registrations made there.
			UnregisterUpdateHandler();
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompAppsRecommendLayer(parent, instanceId);
		}

		public void OnAddApp(string id)
		{
			SeperateComponentID(id, out string classId, out string instanceId);
			FSLogger.Debug("classId:" + classId + " / instanceId:" + instanceId);

			// The add is reflected only when the manager reports that its recommendation data
			// changed for this store id; otherwise no reload is posted. OnRemoveApp uses the same
			// path.
			bool isChanged = Singleton<AppsRecommendManager>.GetInstance().UpdateRecommendDataByStoredId(instanceId);
			if (isChanged)
			{
				OnDataChanged();
			}
		}

		public void OnMoveApp(string id)
		{
		}

		public void OnRemoveApp(string id)
		{
			SeperateComponentID(id, out string classId, out string instanceId);
			FSLogger.Debug("classId:" + classId + " / instanceId:" + instanceId);

			bool isChanged = Singleton<AppsRecommendManager>.GetInstance().UpdateRecommendDataByStoredId(instanceId);
			if (isChanged)
			{
				OnDataChanged();
			}
		}

		public override void Run(int syncCount = 0)
		{
			base.Run(syncCount);
			FSLogger.Debug("CompAppsRecommendLayer Run Start");

			try
			{
				// The return value is not used, and any exception is logged, so Run does not throw
				// after base.Run.
				Singleton<AppsRecommendManager>.GetInstance().HasUpdateAppsConfiguration();
			}
			catch (Exception ex)
			{
				FSLogger.Exception(ex);
			}
		}

		private void RegisterUpdateHandler()
		{
			Singleton<AppsRecommendManager>.GetInstance().RegisterEventHandler(AppsType.RecommendDataUpdate, OnDataChanged);

			HandlerManager.GetInstance().AddResetListener(this);
		}

		private void UnregisterUpdateHandler()
		{
			Singleton<AppsRecommendManager>.GetInstance().UnRegisterEventHandler(AppsType.RecommendDataUpdate, OnDataChanged);

			HandlerManager.GetInstance().RemoveResetListener(this);
		}

		private void CbDataChangedForMainThread(FSEventManager.Object obj)
		{
			ReloadChild();
		}

		private void OnDataChanged()
		{
			FSLogger.Debug("OnDataChanged");

			// ReloadChild is not called directly; it runs from the callback sent through
			// FSEventManager, with this component as the event object.
			FSEventManager.Send(CbDataChangedForMainThread, new FSEventManager.Object(this));
		}

		public void OnReset(List<string> list)
		{
			FSLogger.Debug("");
			OnDataChanged();
		}
	}

	internal class CompAppsRecommendLayerElement : Element
	{
		public CompAppsRecommendLayerElement(Entity parent) : base(parent)
		{
			Focusable = false;
		}

		public override void Update()
		{
			UIJson = UIData();
		}

		string UIData()
		{
			return ResourceApps.Data(ResourceApps.UIType.RECOMMEND_LAYER);
		}
	}
}
