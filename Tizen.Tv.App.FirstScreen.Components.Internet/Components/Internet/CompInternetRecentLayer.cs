/*
 * Shows the recent-items layer of the browser tile as a component with one element and a
 * list-backed control. From construction until OnExit it listens to InternetRecentManager and
 * reloads its children on each change. It uses the same handler pattern as CompInternet, without
 * launch, focus or preview logic.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Components.Internet.ResourceInternet;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public class CompInternetRecentLayer : Component
    {
        public static readonly string CLASS_ID = "org.tizen.browser.recent_layer";

        public CompInternetRecentLayer(Component parent, string instanceId)
               : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[] { new CompInternetRecentLayerElement(this) };
            CurrentElement = Elements[0];
            m_control = new ComponentControl(this, new CompInternetRecentLayerList());

            // This registration is paired with the unregistration in OnExit.
            RegisterUpdateHandler();
        }

        ~CompInternetRecentLayer() { }

        public override void OnExit()
        {
            base.OnExit();
            UnregisterUpdateHandler();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompInternetRecentLayer(parent, instanceId);
        }

        private void RegisterUpdateHandler()
        {
            InternetRecentManager.Instance.RegisterEventHandler(new InternetRecentManager.ChangeDataHandler(OnDataChanged));
        }

        private void UnregisterUpdateHandler()
        {
            // A fresh delegate to the same method on the same instance compares equal to the
            // registered one.
            InternetRecentManager.Instance.UnregisterEventHandler(new InternetRecentManager.ChangeDataHandler(OnDataChanged));
        }

        private void OnDataChanged()
        {
            Logger.Debug("OnDataChanged");
            // Each change notification causes a full reload of the layer's children.
            ReloadChild();
        }
    }
}
