/*
 * Moves key focus to a control and to an item inside it after a touch, through a single instance
 * created when the type is initialised. SetFocus does nothing when the control's
 * StateFocusableOnTouchMode is off. Otherwise it may turn on selection in the currently focused
 * LinearView, then focuses the control, or its focusable parent view when the control itself is
 * not focusable. Last, it passes index1 and index2 to the matching container type to pick the
 * inner item.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;


namespace Tizen.TV.NUI
{
    internal sealed class TouchFocusManager
    {
        private static readonly TouchFocusManager instance = new TouchFocusManager();
        public static TouchFocusManager Instance
        {
            get { return instance; }
        }

        public void SetFocus(Control control, int index1 = 0, int index2 = 0)
        {
            if (!control.StateFocusableOnTouchMode)
            {
                TNLog.I($"[Name : {control.Name} : StateFocusableOnTouchMode = {control.StateFocusableOnTouchMode}");
                return;
            }

            // This check runs before focus moves, so StateSelectEnable is set on the LinearView
            // that held focus before this touch.
            if (FocusManager.Instance.GetCurrentFocusView() is LinearView && control.StateLinearViewSelect)
            {
                (FocusManager.Instance.GetCurrentFocusView() as LinearView).StateSelectEnable = true;
            }

            if (control.Focusable == false)
            {
                // If the parent is not a focusable View, focus stays where it was, but the item
                // selection below still runs.
                if ((control.GetParent() as View) is View parent)
                {
                    if(parent.Focusable)
                        FocusManager.Instance.SetCurrentFocusView(parent);
                }
            }
            else
            {
                FocusManager.Instance.SetCurrentFocusView(control);
            }

            if (control is LinearView lv)
            {
                // Only LinearView checks the indices first. Invalid ones are logged and focus
                // stays at the container level.
                if (lv.IsItemIndexValid(index1, index2))
                {
                    lv.SetFocusTo(index1, index2, true);
                }
                else
                {
                    TNLog.E($"{index1} and {index2} are invalid");
                }
            }
            else if (control is ListView lvw)
            {
                // ListView, BannerView and Popup use only index1, and index2 is ignored for them.
                lvw.FocusItemIndex = index1;
            }
            else if (control is GridView gv)
            {
                gv.SetFoucsItemIndex(index1, index2);
            }
            else if (control is BannerView bv)
            {
                bv.FocusItemIndex = index1;
            }
            else if (control is Banner b)
            {
                // Banner takes the indices as index2 then index1, the reverse of the order
                // GridView uses. A control of any type not listed here only receives focus.
                b.SetFoucsItemIndex(index2, index1);
            }
            else if (control is Popup p)
            {
                p.FocusedButtonIndex = index1;
            }
        }
    }
}
