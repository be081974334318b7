/*
 * Shows a modal popup on a background view from PopupManager and fills it with "name : value"
 * labels from the "Paramters" list of PathRuleCallback.paramData, or with one fallback text when
 * that data is absent. ShowPopup stores its arguments and subscribes to high-contrast changes. It
 * then creates the background, the popup and the labels in that order, and moves focus to the
 * popup after remembering the view that had focus. A press on button 0 calls HidePopup, which
 * tears the popup down, removes the background and gives focus back. HidePopup removes the popup
 * from bgView, so it relies on ShowPopup having created both.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.NUI.Component;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;

namespace Tizen.TV.Service.CommonSearch
{
    class BixbyPopupView : PopupBaseView
    {
        private Popup popup;
        private View bgView;
        private SAFTextLabel strContent;
        private View lastFocusedView;
        private string msgType = "";
        private string title = "";
        private string content = "";
        private int btnCount = 0;
        private string btn1 = "";
        private string btn2 = "";

        public BixbyPopupView() {}

        public override void ShowPopup(string msgType, string title, string content, int btnCount, string btn1, string btn2)
        {
            SearchLogger.Log("begin");
            // While the popup is open, contrast changes reach ChangeHighConstract through this
            // subscription; the current value is applied once during label creation.
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_HIGH_CONTRAST, ChangeHighConstract);
            this.msgType = msgType;
            this.title = title;
            this.content = content;
            this.btnCount = btnCount;
            this.btn1 = btn1;
            this.btn2 = btn2;

            // The background has to exist first because CreateMsgPopup adds the popup to it.
            bgView = PopupManager.Instance.CreateBg();

            CreateMsgPopup();
            // Runs after CreateMsgPopup because every label is added to the popup.
            CreateContentTextLable();

            //set focus
            lastFocusedView = SAFFocusMgr.GetInstance().GetFocus();
            if(lastFocusedView != null)
            {
                SearchLogger.Log("-----last focus["+lastFocusedView.Name+"]");
            }
            SearchLogger.Log("set focus");
            // The focus captured just above, before this move, is what HidePopup restores; if
            // nothing had focus, HidePopup leaves focus where it is.
            SAFFocusMgr.GetInstance().SetFocus(popup);
        }

        private void CreateMsgPopup()
        {
            popup = new Popup("C_PopupBasic_WhiteBottom");
            popup.Focusable = true;
            popup.PositionUsesPivotPoint = true;
            popup.ParentOrigin = ParentOrigin.Center;
            popup.PivotPoint = PivotPoint.Center;
            popup.Size2D = new Size2D(1120, 700);
            popup.TitleText = title;
            // ButtonCount comes straight from btnCount, but the second button's text is only set
            // when btn2 is non-empty.
            popup.ButtonCount = btnCount;
            popup.FocusedButtonIndex = 0;
            popup.SetButtonText(0, btn1);
            popup.Name = "msgPopup";
            if(btn2 != null && btn2.Length > 0)
            {
                popup.SetButtonText(1, btn2);
            }
            popup.PopupEvent += PopupKeyEventHandler;
            bgView.Add(popup);
        }

        private void CreateContentTextLable()
        {
            if(PathRuleCallback.paramData != null && PathRuleCallback.paramData["Paramters"] != null)
            {
                // Each pass lays out one row of up to two parameters, so i advances by two: index
                // i goes in the left column at x 52 and i + 1 in the right column at x 562.
                for(int i=0;i < PathRuleCallback.paramData["Paramters"].Count; i+=2)
                {
                    SearchLogger.Log("i = " + i);
                    string str1 = (PathRuleCallback.paramData["Paramters"][i]["ParameterName"]).ToString() + " : " + (PathRuleCallback.paramData["Paramters"][i]["SlotValue"]).ToString();
                    SearchLogger.Log("str1 = " + str1);
                    SAFTextLabel textLabel1 = new SAFTextLabel();
                    textLabel1.VerticalAlignment =  VerticalAlignment.Center;
                    // Row y is 130 + i * 30, and i steps by two, so rows are 60 apart: i = 0 at
                    // 130, i = 2 at 190, i = 4 at 250, each label 50 high.
                    textLabel1.Position = new Position(52,130+i*30,0);
                    textLabel1.Size2D = new Size2D(500, 50);
                    textLabel1.Text = str1;
                    textLabel1.BackgroundColor = new Color(0.5019608f, 0.5019608f, 0.5019608f, 0.5f);
                    textLabel1.MultiLine = true;
                    textLabel1.PointSize = 30.0f;
                    popup.Add(textLabel1);
                    // With an odd count the last row has only a left label; five parameters give
                    // two full rows at 130 and 190 and one label at 250.
                    if(i+1 < PathRuleCallback.paramData["Paramters"].Count)
                    {
                        string str2 = (PathRuleCallback.paramData["Paramters"][i+1]["ParameterName"])+" : "+(PathRuleCallback.paramData["Paramters"][i+1]["SlotValue"]).ToString();
                        SearchLogger.Log("str2 = " + str2);
                        SAFTextLabel textLabel2 = new SAFTextLabel();
                        textLabel2.VerticalAlignment =  VerticalAlignment.Center;
                        textLabel2.Position = new Position(562,130+i*30,0);
                        textLabel2.Size2D = new Size2D(500, 50);
                        textLabel2.Text = str2;
                        textLabel2.BackgroundColor = new Color(0.5019608f, 0.5019608f, 0.5019608f, 0.5f);
                        textLabel2.MultiLine = true;
                        textLabel2.PointSize = 30.0f;
                        popup.Add(textLabel2);
                    }
                }
            }
            else
            {
                // Fallback when there is no parameter list: one label centred on the popup and
                // shifted 280 to the right.
                SAFTextLabel textLabel = new SAFTextLabel();
                textLabel.PositionUsesPivotPoint = true;
                textLabel.ParentOrigin = ParentOrigin.Center;
                textLabel.PivotPoint = PivotPoint.Center;
                textLabel.Position = new Position(280, 0, 0);
                textLabel.Size2D = new Size2D(800, 120);
                textLabel.MultiLine = true;
                textLabel.Text = "Not Bixby Search";
                textLabel.PointSize = 30;
                popup.Add(textLabel);
            }
            // Applies the high-contrast value current at build time; later changes arrive through
            // the event subscribed in ShowPopup.
            ChangeHighConstract(TVStatusGetter.Instance.GetHighContrast());
        }

        //Popup Button Event Listener
        private void PopupKeyEventHandler(object sender, Popup.PopupEventArgs e)
        {
            SearchLogger.Log("-----e.ButtonIndex["+e.ButtonIndex+"]");
            if((int)e.PopupEventType == 4)// EventType.buttonPressed = 4
            {
                // Only button 0 closes the popup; a press on any other button is logged and
                // ignored.
                if(e.ButtonIndex == 0)
                {
                    //Cancel
                    HidePopup();
                }
            }
        }

        /// <summary>
        /// Undoes ShowPopup in order: it detaches the button handler, then removes and disposes the
        /// popup, removes the background, restores the remembered focus and clears PopupManager's
        /// currentPopupType. The null checks skip popup teardown once it has been done.
        /// </summary>
        public override void HidePopup()
        {
            SearchLogger.Log("begin");
            if(strContent != null)
            {
                popup.Remove(strContent);
                strContent.Dispose();
                strContent = null;
            }
            if(popup != null)
            {
                popup.PopupEvent -= PopupKeyEventHandler;
                bgView.Remove(popup);
                popup.Dispose();
                popup = null;
            }
            PopupManager.Instance.RemoveBg();

            //set focus
            if(lastFocusedView != null)
            {
                SearchLogger.Log("lastFocusedView focus name: "+lastFocusedView.Name);
                SAFFocusMgr.GetInstance().SetFocus(lastFocusedView);
            }
            PopupManager.Instance.currentPopupType = "";
        }

        private void ChangeHighConstract(object o)
        {
            // The event argument must be a boxed int or the cast throws; 1 selects white text and
            // any other value black.
            int value = (int)o;
            SearchLogger.Log("value = " + value);
            if(value == 1)
            {
                if(strContent != null)
                {
                    strContent.TextColor = Color.White;
                }
            }
            else
            {
                if(strContent != null)
                {
                    strContent.TextColor = Color.Black;
                }
            }
        }
    }
}
