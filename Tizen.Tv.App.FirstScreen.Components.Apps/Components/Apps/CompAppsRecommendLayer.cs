/*
 * Recommended-apps layer component. It owns an AppListManager bound to itself, one non-focusable
 * element, and a ComponentControl over CompAppsRecommendLayerList. Three paths lead to
 * OnDataChanged: a RecommendDataUpdate event from AppsRecommendManager, a reset through
 * HandlerManager, and OnRemoveApp when the manager reports a change. OnDataChanged never reloads
 * directly; it posts a high-priority EventManager message, and that callback calls ReloadChild.
 * Both listeners are registered in the constructor and removed in OnExit.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using static Tizen.Tv.App.FirstScreen.Common.EventManager;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public class CompAppsRecommendLayer : Component, IChangeApp,IReset
    {
        public static readonly string CLASS_ID = "s/apps.recommend_layer";
        private AppListManager alm = null;

        public CompAppsRecommendLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Logger.Debug("Constructor");
            // The using block disposes ct after handler registration, so the CheckTime span covers
            // the whole setup.
            using (var ct = new CheckTime("CompAppsRecommendLayer:Constructor"))
            {
                alm = new AppListManager(this);
                base.Elements = new Presentation.Element[1] { new CompAppsRecommendLayerElement(this) };
                base.CurrentElement = Elements[0];
                m_control = new ComponentControl(this, new CompAppsRecommendLayerList());

                RegisterUpdateHandler();
            }
        }

        ~CompAppsRecommendLayer()
        {
            Logger.Debug("Destructor");
        }

        public override void OnExit()
        {
            base.OnExit();
            UnregisterUpdateHandler();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAppsRecommendLayer(parent, instanceId);
        }

        /// <summary>
        /// Adding or moving an app leaves this layer untouched.
        /// </summary>
        public void OnAddApp(string id)
        {
          
        }

        public void OnMoveApp(string id)
        {
          
        }

        public void OnRemoveApp(string id)
        {
      
            string classId, instanceId;
            // Only the instance part of the ID is used as the stored ID given to the manager; the
            // class part is only logged.
            SeperateComponentID(id, out classId, out instanceId);
            Logger.Debug($"classId:{classId} / instanceId:{instanceId}");
            bool hasChanged  = Singleton<AppsRecommendManager>.GetInstance().UpdateRecommendDataByStoredId(instanceId);
            // When UpdateRecommendDataByStoredId returns false, no reload is posted.
            if (hasChanged)
            {
                OnDataChanged();
            }
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            Logger.Debug("CompAppsRecommendLayer Run Start");
            try
            {
                // The return value is not used, and any exception is logged, so Run still
                // completes after base.Run.
                Singleton<AppsRecommendManager>.GetInstance().HasUpdateAppsConfiguration();
                    
            }
            catch (global::System.Exception e)
            {
                Logger.Exception(e);
            }
        }
        
        
        private void RegisterUpdateHandler()
        {
            Singleton<AppsRecommendManager>.GetInstance().RegisterEventHandler(EAppsType.RecommendDataUpdate, OnDataChanged);
            HandlerManager.GetInstance().AddResetListener(this);
        }

        private void UnregisterUpdateHandler()
        {
            Singleton<AppsRecommendManager>.GetInstance().UnRegisterEventHandler(EAppsType.RecommendDataUpdate, OnDataChanged);
            HandlerManager.GetInstance().RemoveResetListener(this);
        }
        
        /// <summary>
        /// Queued callback where this layer's ReloadChild actually runs; the object argument is not
        /// read.
        /// </summary>
        private void CbDataChangedForMainThread(Common.EventManager.Object obj)
        {
            ReloadChild();
        }

        private void OnDataChanged()
        {
            Logger.Debug("OnDataChanged");
            // The reload is queued with High priority and this layer as the event object, not run
            // in the caller's context.
            EventManager.Send(CbDataChangedForMainThread, new EventManager.Object(this), EventManager.Priority.High);

        }

        /// <summary>
        /// The reset list is not inspected; every reset triggers a full reload.
        /// </summary>
        public void OnReset(List<string> list)
        {
            Logger.Debug("");
            OnDataChanged();
        }
    }
}
