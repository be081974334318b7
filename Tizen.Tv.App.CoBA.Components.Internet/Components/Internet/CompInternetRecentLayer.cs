/*
 * Shows recent browser entries as a child component with one element and a list control. The
 * constructor subscribes OnDataChanged to InternetRecentManager, and each change event reloads the
 * children. OnExit runs the base exit first and then removes the handler.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public class CompInternetRecentLayer : Component
    {
        public static readonly string CLASS_ID = "org.tizen.browser.recent_layer";

        public CompInternetRecentLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            using (new CheckTime("CompInternetRecentLayer:Constructor"))
            {
                Elements = new Element[] { new CompInternetRecentLayerElement(this) };
                CurrentElement = Elements[0];
                m_control = new ComponentControl(this, new CompInternetRecentLayerList());
                // Subscribed during construction so changes made after creation, such as a
                // reset_cache request clearing the data, trigger a reload.
                RegisterUpdateHandler();
            }
        }

        ~CompInternetRecentLayer()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            // Without this call the manager would still call OnDataChanged after exit and reload a
            // component that has gone.
            UnregisterUpdateHandler();
        }

        public static new Component Alloc(Component parent, string instanceId)
        {
            return new CompInternetRecentLayer(parent, instanceId);
        }

        private void RegisterUpdateHandler()
        {
            InternetRecentManager.Instance.RegisterEventHandler(OnDataChanged);
        }

        private void UnregisterUpdateHandler()
        {
            InternetRecentManager.Instance.UnRegisterEventHandler(OnDataChanged);
        }


        private void OnDataChanged()
        {
            FSLogger.Debug("OnDataChanged");
            // Rebuilds the child content from the manager's current data.
            ReloadChild();
        }
    }
}
