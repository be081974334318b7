/*
 * Recent-apps layer component. It has one non-focusable RecentLayerElement for its own UI and a
 * ComponentControl over CompAppsRecentLayerList for its children. It subscribes to
 * RecentDataUpdate on AppsRecentManager when constructed and unsubscribes in OnExit. Each update
 * reloads the children, which reads the recent IDs again through the list's GetItems.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public class CompAppsRecentLayer : Component
    {
        public static readonly string CLASS_ID = "s/apps.recent_layer";

        public CompAppsRecentLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Logger.Debug("Constructor");
            base.Elements = new Presentation.Element[1] { new RecentLayerElement(this) };
            base.CurrentElement = Elements[0];
            m_control = new ComponentControl(this, new CompAppsRecentLayerList());
            
            RegisterUpdateHandler();
        }

        ~CompAppsRecentLayer()
        {
            Logger.Debug("Destructor");
        }

        public override void OnExit()
        {
            base.OnExit();
            // The singleton manager holds the OnDataChanged delegate, and with it this layer,
            // until this unregistration runs.
            UnregisterUpdateHandler();
        }
        
        /// <summary>
        /// Factory registers this method as the allocator for CLASS_ID.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAppsRecentLayer(parent, instanceId);
        }

        private void RegisterUpdateHandler()
        {
            Singleton<AppsRecentManager>.GetInstance().RegisterEventHandler(EAppsType.RecentDataUpdate, OnDataChanged);
        }

        private void UnregisterUpdateHandler()
        {
            Singleton <AppsRecentManager>.GetInstance().UnRegisterEventHandler(EAppsType.RecentDataUpdate, OnDataChanged);
        }

        private void OnDataChanged()
        {
            Logger.Debug("OnDataChanged");
            // ReloadChild is called directly on the raising thread. The recommend layer instead
            // posts its reload through EventManager.
            ReloadChild();
        }
    }
}
