/*
 * Shows browser recommendations as a child component with one element and a list control. The
 * constructor subscribes OnDataChanged to InternetRecommendManager, each change reloads the
 * children, and OnExit removes the handler after the base exit. Run also asks the manager to
 * update its configuration.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public class CompInternetRecommendLayer : Component
    {
        public static readonly string CLASS_ID = "org.tizen.browser.recommend_layer";

        public CompInternetRecommendLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            using (new CheckTime("CompInternetRecommendLayer:Constructor"))
            {
                Elements = new Element[] { new CompInternetRecommendLayerElement(this) };
                CurrentElement = Elements[0];
                m_control = new ComponentControl(this, new CompInternetRecommendLayerList());
                // Stays registered until this layer's own OnExit, whatever resets the manager
                // receives meanwhile.
                RegisterUpdateHandler();
            }
        }

        ~CompInternetRecommendLayer()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            UnregisterUpdateHandler();
        }

        private void RegisterUpdateHandler()
        {
            InternetRecommendManager.GetInstance().RegisterEventHandler(OnDataChanged);
        }

        private void UnregisterUpdateHandler()
        {
            InternetRecommendManager.GetInstance().UnRegisterEventHandler(OnDataChanged);
        }

        public static new Component Alloc(Component parent, string instanceId)
        {
            return new CompInternetRecommendLayer(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            // The base run goes first, and the configuration update comes after it.
            base.Run(syncCount);
            // A failure while updating configuration is only logged, so Run still returns normally
            // to its caller.
            try
            {
                InternetRecommendManager.GetInstance().UpdateInternetConfiguration();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        private void OnDataChanged()
        {
            FSLogger.Debug("OnDataChanged");
            ReloadChild();
        }
    }
}
