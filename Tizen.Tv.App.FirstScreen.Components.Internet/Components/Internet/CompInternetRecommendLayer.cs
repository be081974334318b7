/*
 * Shows the recommendation layer of the browser tile as a component. The constructor creates one
 * element and a list-backed control, and it subscribes to InternetRecommendManager for
 * recommend-data changes until OnExit. Run asks the manager to update the Internet configuration
 * and logs any failure. When the manager reports a change, the handler reloads the control from
 * index 0 instead of calling ReloadChild.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Components.Internet.ResourceInternet;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public class CompInternetRecommendLayer : Component
    {
        public static readonly string CLASS_ID = "org.tizen.browser.recommend_layer";

        public CompInternetRecommendLayer(Component parent, string instanceId)
               : base(parent, CLASS_ID, instanceId)
        {
            // The using block disposes the CheckTime object when the block ends, and this holds
            // even if one of the steps inside throws.
            using (CheckTime ct = new CheckTime("CompInternetRecommendLayer:Constructor"))
            {
                Elements = new Element[] { new CompInternetRecommendLayerElement(this) };
                CurrentElement = Elements[0];
                m_control = new ComponentControl(this, new CompInternetRecommendLayerList());
                // The handler targets this instance, and OnExit removes an equal delegate.
                InternetRecommendManager.GetInstance().RegisterEventHandler(new InternetRecommendManager.ChangeRecommendDataHandler(OnRecommendDataChanged));
            }
        }

        ~CompInternetRecommendLayer() { }

        public override void OnExit()
        {
            base.OnExit();
            InternetRecommendManager.GetInstance().UnRegisterEventHandler(new InternetRecommendManager.ChangeRecommendDataHandler(OnRecommendDataChanged));
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompInternetRecommendLayer(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            try
            {
                // Exceptions from the configuration update are logged and not rethrown, so Run
                // still returns normally.
                InternetRecommendManager.GetInstance().UpdateInternetConfiguration();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        private void OnRecommendDataChanged()
        {
            Logger.Debug("OnRecommendDataChanged");
            // Reloads through the control starting at 0, not through ReloadChild as the other
            // Internet components do.
            m_control.Load(0);
        }
    }
}
