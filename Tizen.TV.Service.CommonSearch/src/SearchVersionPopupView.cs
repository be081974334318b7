/*
 * Builds the version popup on the shared dim layer that PopupManager provides and closes it again.
 * ShowPopup stores the arguments, gets the layer from CreateBg, builds the popup and then its
 * centred label, and moves focus to the popup after saving the view that had it. Button 0 leads to
 * HidePopup. HidePopup disposes the label and the popup, lets the manager drop the layer, returns
 * focus and clears the manager's current type so the same type can be shown again. A high-contrast
 * event and the current setting switch the label text between white and black.
 */
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// Shows the search version in a popup with a single button that closes it.
    /// </summary>
    internal class SearchVersionPopupView : PopupBaseView
    {
        private string msgType = "";
        private string title = "";
        private string content = "";
        private int btnCount = 0;
        private string btn1 = "";
        private string btn2 = "";

        private Tizen.TV.NUI.Popup popup = null;
        private View bgView = null;

        private SAFTextLabel strContent = null;
        private View lastFocusedView = null;

        public SearchVersionPopupView()
        {

        }

        public override void ShowPopup(string msgType, string title, string content, int btnCount, string btn1, string btn2)
        {
            SearchLogger.Log("begin");
            // ChangeHighConstract is registered before the label exists. Until
            // CreateContentTextLable runs, it returns early on a null strContent.
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_HIGH_CONTRAST, ChangeHighConstract);

            this.msgType = msgType;
            this.title = title;
            this.content = content;
            this.btnCount = btnCount;
            this.btn1 = btn1;
            this.btn2 = btn2;

            // The order matters: CreateMsgPopup adds the popup to bgView, and
            // CreateContentTextLable adds the label to popup. Both would fail on a null parent if
            // the order changed.
            bgView = PopupManager.Instance.CreateBg();
            CreateMsgPopup();
            CreateContentTextLable();

            // Focus is read before SetFocus moves it to the popup, so lastFocusedView holds the
            // view that was focused before the popup appeared. HidePopup hands focus back to that
            // view.
            lastFocusedView = SAFFocusMgr.GetInstance().GetFocus();
            if (lastFocusedView != null)
            {
                SearchLogger.Log("-----last focus[" + lastFocusedView.Name + "]");
            }

            SearchLogger.Log("set focus");
            SAFFocusMgr.GetInstance().SetFocus(popup);
        }

        private void CreateMsgPopup()
        {
            // A 1020x450 popup at (450,315) is centred on 1920x1080, because 450 = (1920-1020)/2
            // and 315 = (1080-450)/2.
            popup = new Tizen.TV.NUI.Popup("C_PopupBasic_WhiteBottom");

            popup.Focusable = true;
            popup.ParentOrigin = ParentOrigin.TopLeft;
            popup.Size2D = new Tizen.NUI.Size2D(1020, 450);
            popup.Position2D = new Tizen.NUI.Position2D(450, 315);
            popup.TitleText = title;
            popup.ButtonCount = btnCount;
            // Button 0 starts focused. That is the one button whose click closes this popup.
            popup.FocusedButtonIndex = 0;
            popup.SetButtonText(0, btn1);
            popup.Name = "msgPopup";

            // The second button text is set only when btn2 is non-empty.
            if (null != btn2 && btn2.Length > 0)
            {
                popup.SetButtonText(1, btn2);
            }

            popup.PopupEvent += PopupKeyEventHandler;

            bgView.Add(popup);
        }

        private void CreateContentTextLable()
        {
            strContent = new SAFTextLabel();
            // The label's pivot and parent origin are both centred and its position is zero, so
            // the 800x120 label sits in the middle of the 1020x450 popup.
            strContent.PositionUsesPivotPoint = true;
            strContent.ParentOrigin = ParentOrigin.Center;
            strContent.PivotPoint = PivotPoint.Center;
            strContent.Position = new Position(0.0f, 0.0f, 0);
            strContent.Size2D = new Tizen.NUI.Size2D(800, 120);
            strContent.MultiLine = true;
            strContent.Text = content;
            strContent.PointSize = 26;
            strContent.VerticalAlignment = VerticalAlignment.Center;
            strContent.HorizontalAlignment = HorizontalAlignment.Center;
            // This overrides the text set above from content, so the label always shows the
            // version string.
            strContent.Text = FunctionProvider.Instance.GetCommonSearchVer();
            popup.Add(strContent);
            // Colour is applied once the label exists, because ChangeHighConstract does nothing
            // while strContent is null.
            ChangeHighConstract(TVStatusGetter.Instance.GetHighContrast());
        }

        private void PopupKeyEventHandler(object sender, Tizen.TV.NUI.Popup.PopupEventArgs e)
        {
            SearchLogger.Log("-----e.ButtonIndex[" + e.ButtonIndex + "]");
            // Only ButtonClicked events are acted on; other popup events are ignored.
            if (Popup.EventType.ButtonClicked == e.PopupEventType)
            {
                // Only button 0 closes the popup. Other indices do nothing.
                if (0 == e.ButtonIndex)
                {
                    HidePopup();
                }
            }
        }

        public override void HidePopup()
        {
            SearchLogger.Log("begin");
            // The label is removed first because it is a child of popup, and popup is disposed
            // next.
            if (strContent != null)
            {
                popup.Remove(strContent);
                strContent.Dispose();
                strContent = null;
            }

            if (popup != null)
            {
                popup.PopupEvent -= PopupKeyEventHandler;
                bgView.Remove(popup);
                popup.Dispose();
                popup = null;
            }

            // RemoveBg also clears the manager's current popup and its created flag.
            PopupManager.Instance.RemoveBg();

            if (lastFocusedView != null)
            {
                SearchLogger.Log("lastFocusedView focus name: " + lastFocusedView.Name);
                SAFFocusMgr.GetInstance().SetFocus(lastFocusedView);
            }

            // The type is cleared last, after RemoveBg has reset the created flag. CreatePopup
            // compares against this value, so a later request for the same type is accepted again.
            PopupManager.Instance.currentPopupType = "";
        }
        private void ChangeHighConstract(object o)
        {
            // Unboxing needs an int inside the object, so a value of any other type throws
            // InvalidCastException.
            int value = (int)o;
            SearchLogger.Log("value = " + value);
            if (strContent == null)
            {
                return;
            }
            // Only the High value gives white text; every other value, including any unknown one,
            // gives black.
            if ((int)CommonDefine.TVStatus.HighContrast.High == value)
            {
                strContent.TextColor = Color.White;
            }
            else
            {
                strContent.TextColor = Color.Black;
            }
        }
    }
}
