/*
 * Menu item base that, when selected, runs the base behavior and then notifies the
 * ComponentObserver singleton with MenuSelected and itself; focus changes just defer to the base.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    public abstract class CommonMenuItem : MenuItem
    {
        public override void OnSelected()
        {
            base.OnSelected();
            Common.Singleton<ComponentObserver>.GetInstance().SetNotify(CompNotifyType.MenuSelected, this);
        }

        public override void OnFocused()
        {
            base.OnFocused();
        }

        public override void OnUnfocused()
        {
            base.OnUnfocused();
        }
    }
}
