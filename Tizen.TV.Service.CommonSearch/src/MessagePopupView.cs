/*
 * Shows a message popup with a title, a content label and one or two buttons, and reads it out
 * through voice guidance. ShowPopup stores its arguments, subscribes to high-contrast changes,
 * then builds the background, the popup and the content label in that order. Moving focus and the
 * first voice guide wait for a handler on EventService's ASyncEvent. Button presses are dispatched
 * on msgType: two types open a settings app or exit the search, and any other type just closes the
 * popup. HidePopup detaches both popup handlers, disposes the views, restores focus and resets the
 * counter FocusChangedHandler uses to stay silent on the first focus change.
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
using LitJson;
using SearchTextResources;

namespace Tizen.TV.Service.CommonSearch
{
    class MessagePopupView : PopupBaseView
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
        private int buttonFocusedCount = -1;

        public MessagePopupView() {}

        public override void ShowPopup(string msgType, string title, string content, int btnCount, string btn1, string btn2)
        {
            SearchLogger.Log("begin");
            // While the popup is shown, contrast changes recolour strContent through this
            // subscription.
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_HIGH_CONTRAST, ChangeHighConstract);
            this.msgType = msgType;
            this.title = title;
            this.content = content;
            this.btnCount = btnCount;
            this.btn1 = btn1;
            this.btn2 = btn2;

            // The background must exist before CreateMsgPopup, which adds the popup to it. The
            // popup must exist before CreateContentTextLable, which adds the label to it.
            bgView = PopupManager.Instance.CreateBg();

            CreateMsgPopup();
            CreateContentTextLable();

            //set focus and voiceguide after animation
            EventService.Instance.ASyncEvent += (object e, EventArgs o) => {
                SearchLogger.Log("Use ASyncEvent to set focus");
                lastFocusedView = SAFFocusMgr.GetInstance().GetFocus();
                if(lastFocusedView != null)
                {
                    SearchLogger.Log("-----last focus["+lastFocusedView.Name+"]");
                }
                SAFFocusMgr.GetInstance().SetFocus(popup);
                string voiceText = title + ", " + content + ", " + btn1 + ", " + TextResources.Resources.COM_TV_SID_BUTTON;
                FunctionProvider.Instance.VoiceGuide(voiceText, false);
            };
        }

        private void CreateMsgPopup()
        {
            popup = new Popup("C_PopupBasic_WhiteBottom");
            popup.Focusable = true;
            popup.ParentOrigin = ParentOrigin.TopLeft;
            popup.Size2D = new Size2D(1020, 450);
            // Placed at a fixed offset from the parent's top-left corner instead of being centred
            // through a pivot point.
            popup.Position2D = new Position2D(450, 315);
            popup.TitleText = title;
            popup.ButtonCount = btnCount;

            //BeaconBox Popup has a polish animation. To prevent a focus shift when animation has occurred,
            //Focus handling will be done after the animation is finished.

            popup.FocusedButtonIndex = 0;

            popup.SetButtonText(0, btn1);
            popup.Name = "msgPopup";
            // The second button's text is set only for a non-empty btn2; ButtonCount still follows
            // btnCount.
            if(btn2 != null && btn2.Length > 0)
            {
                popup.SetButtonText(1, btn2);
            }
            popup.PopupEvent += PopupKeyEventHandler;
            popup.FocusChangedEvent += FocusChangedHandler;
            bgView.Add(popup);
        }

        private void CreateContentTextLable()
        {
            // Kept in strContent so ChangeHighConstract can recolour it and HidePopup can dispose
            // it.
            strContent = new SAFTextLabel();
            strContent.PositionUsesPivotPoint = true;
            strContent.ParentOrigin = ParentOrigin.Center;
            strContent.PivotPoint = PivotPoint.Center;
            strContent.Position = new Position(0, 0, 0);
            strContent.Size2D = new Size2D(800, 120);
            strContent.MultiLine = true;
            strContent.Text = content;
            strContent.PointSize = 26;
            strContent.VerticalAlignment = VerticalAlignment.Center;
            strContent.HorizontalAlignment = HorizontalAlignment.Begin;
            popup.Add(strContent);
            // Applies the contrast value current at build time; later changes come through the
            // event subscription.
            ChangeHighConstract(TVStatusGetter.Instance.GetHighContrast());
        }

        private void FocusChangedHandler(object o, Popup.FocusChangedEventArgs args)
        {
            // The counter starts at -1, so the first focus change raises it to 0 and reads
            // nothing, since the ASyncEvent handler already reads btn1. From the second change on,
            // the focused button's text and the button resource text are read out.
            buttonFocusedCount += 1;
            SearchLogger.Log("buttonFocusedCount = " + buttonFocusedCount);
            if(buttonFocusedCount > 0)
            {
                string voiceText = popup.GetButtonText(popup.FocusedButtonIndex)+ ", " + TextResources.Resources.COM_TV_SID_BUTTON;
                FunctionProvider.Instance.VoiceGuide(voiceText, false);
            }
        }

        //Popup Button Event Listener
        private void PopupKeyEventHandler(object sender, Popup.PopupEventArgs e)
        {
            SearchLogger.Log("-----e.ButtonIndex["+e.ButtonIndex+"]");
            if((int)e.PopupEventType == 4)// EventType.buttonPressed = 4
            {
                if(e.ButtonIndex == 0)
                {
                    SearchLogger.Log("-----button 1 clicked");
                    //OK

                    if(msgType == "ask_check_network_setting")
                    {
                        //close popup first
                        HidePopup();

                        //launch Network Settings app
                        SearchLogger.Log("-----launch network setting");
                        SealAul.LaunchAppEx("org.tizen.NetworkSetting-Tizen", null);
                    }
                    else if(msgType == "check_pnp_setting")
                    {
                        //close popup first
                        HidePopup();

                        //launch Smart HUB setting app
                        SearchLogger.Log("-----launch wizard");
                        // The wizard receives the path of its settings config as uri, and this
                        // app's name from TVStatusGetter as launcher.
                        JsonData data = new JsonData();
                        data["uri"] = "/usr/apps/org.tizen.wizard/config/wizard-smarthub-setting.json";
                        data["launcher"] = TVStatusGetter.Instance.GetSearchAllAppName();
                        SealAul.LaunchAppEx("org.tizen.wizard", data);
                    }
                    else
                    {
                        SearchLogger.Log("-----exit pop up");
                        HidePopup();
                    }
                }
                else if(e.ButtonIndex == 1)
                {
                    // Button 1 acts only for the two settings message types; for any other type
                    // the press is ignored and the popup stays open.
                    if(msgType == "ask_check_network_setting" || msgType == "check_pnp_setting")
                    {
                        //close popup first
                        HidePopup();

                        //close app
                        SearchLogger.Log("-----button 2 clicked , Exit app");
                        // The popup is hidden before the exit event is raised, and the event
                        // carries no payload.
                        EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH, null);
                    }
                }
            }
        }

        public override void HidePopup()
        {
            SearchLogger.Log("begin");
            // Reset so the first focus change after the next ShowPopup is again silent.
            buttonFocusedCount = -1;
            if(strContent != null)
            {
                // This step dereferences popup, so it has to come before popup is disposed and set
                // to null below.
                popup.Remove(strContent);
                strContent.Dispose();
                strContent = null;
            }
            if(popup != null)
            {
                popup.PopupEvent -= PopupKeyEventHandler;
                // Both handlers attached in CreateMsgPopup are detached before the popup is
                // disposed.
                popup.FocusChangedEvent -= FocusChangedHandler;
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
            // The cast throws unless the argument is a boxed int.
            int value = (int)o;
            SearchLogger.Log("value = " + value);
            // The label is null after HidePopup, so a contrast event that arrives then stops here.
            // Otherwise 1 gives white text and any other value black.
            if(strContent == null)
            {
                return;
            }
            if(value == 1)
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
