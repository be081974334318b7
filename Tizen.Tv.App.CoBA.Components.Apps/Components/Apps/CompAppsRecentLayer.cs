/*
 * Recent-apps row component holding one non-focusable element, with children from
 * CompAppsRecentLayerList. It subscribes to RecentDataUpdate in the constructor and unsubscribes
 * in OnExit. Data-change notifications are re-posted through FSEventManager, and the queued
 * callback reloads the children. OnAddApp hides an added app that is known to the recent manager
 * and triggers that same reload. Removing and moving apps are ignored.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public class CompAppsRecentLayer : Component, IChangeApp
    {
        public static readonly string CLASS_ID = "s/apps.recent_layer";
        private AppListManager alm = null;

        public CompAppsRecentLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug("Constructor");

            alm = new AppListManager(this);

            Elements = new Element[] { new RecentLayerElement(this) };

            CurrentElement = Elements[0];

            m_control = new ComponentControl(this, new CompAppsRecentLayerList());
            // Unlike CompApps, subscription happens directly in the constructor. It must be paired
            // with the UnregisterUpdateHandler call in OnExit.
            RegisterUpdateHandler();
        }

        ~CompAppsRecentLayer()
        {
            FSLogger.Debug("Destructor");
        }

        public override void OnExit()
        {
            base.OnExit();
            UnregisterUpdateHandler();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAppsRecentLayer(parent, instanceId);
        }

        private void RegisterUpdateHandler()
        {
            AppsRecentManager.GetInstance().RegisterEventHandler(AppsType.RecentDataUpdate, OnDataChanged);
        }

        private void UnregisterUpdateHandler()
        {
            AppsRecentManager.GetInstance().UnRegisterEventHandler(AppsType.RecentDataUpdate, OnDataChanged);
        }

        private void CbDataChangedForMainThread(Tizen.TV.Service.CoBA.Common.FSEventManager.Object obj)
        {
            ReloadChild();
        }

        /// <summary>
        /// Change notifications never call ReloadChild directly. They queue
        /// CbDataChangedForMainThread with this component as the event object, and the reload
        /// happens when that event is dispatched.
        /// </summary>
        private void OnDataChanged()
        {
            FSLogger.Debug("OnDataChanged");
            FSEventManager.Send(CbDataChangedForMainThread, new Tizen.TV.Service.CoBA.Common.FSEventManager.Object(this, null));
        }

        /// <summary>
        /// The component ID is split and only instanceId is used for the lookup. Unknown apps are
        /// ignored. A known app has its visibility set to false and a reload is queued.
        /// </summary>
        public void OnAddApp(string id)
        {
            Component.SeperateComponentID(id, out string classId, out string instanceId);

            FSLogger.Debug($"classId:{classId} / instanceId:{instanceId}");
            var app = AppsRecentManager.GetInstance().AppsDataById(instanceId);
            if (app != null)
            {
                FSLogger.Debug($"Update");
                AppsRecentManager.GetInstance().ChangeVisibility(instanceId, false);
                OnDataChanged();
            }
        }

        public void OnRemoveApp(string id)
        {
            //Do Nothing
        }

        public void OnMoveApp(string id) 
        {
            //Do Nothing
        }
    }
}
