/*
 * Root first-screen component, registered under CLASS_ID with version 1. Its ComponentControl uses
 * CompFirstScreenCache, so its children are the system layer and the app layer. OnShow and
 * OnPrepare only log and then defer to the base class.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class ComponentFirstScreen : Component
    {
        public static readonly string CLASS_ID = "s/firstscreen";

        public ComponentFirstScreen(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompFirstScreenCache());
        }
        /// <summary>
        /// Factory with the signature ComponentManager stores for this class id. It passes parent
        /// and instanceId straight to the constructor.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new ComponentFirstScreen(parent, instanceId);
        }

        public override void OnShow()
        {
            Logger.Debug("FirstScreen OnShow");
            base.OnShow();
        }
        public override void OnPrepare()
        {
            Logger.Debug("FirstScreen OnPrepare");
            base.OnPrepare();
        }
    }

}
