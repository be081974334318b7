/*
 * Base type for the popups PopupManager creates and drives: ShowPopup and HidePopup are empty
 * virtual methods that each popup view overrides.
 */
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;

namespace Tizen.TV.Service.CommonSearch
{
    internal class PopupBaseView
    {
        public PopupBaseView()
        {
        }

        public virtual void HidePopup()
        {
        }

        public virtual void ShowPopup(string msgType, string title, string content, int btnCount, string btn1, string btn2)
        {

        }
    }
}
