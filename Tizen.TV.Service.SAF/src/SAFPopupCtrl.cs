/*
 * Shows one popup at a time, either a message box or a PIN popup, on a single layer with a dim
 * behind it, and reports the result through one caller-supplied callback. Show stores the
 * callback, parameter and focus target, hides any popup already showing, adds the layer to the
 * window, renders the dim, and hands off to the matching popup singleton. The popup's event
 * returns through onMsgBoxEvtCB or onPinPopupEvtCB, which remove the dim and layer, restore focus,
 * clear curType, and forward a SAFPopupEventParam. Hide does the same teardown from the caller's
 * side and destroys the popup without invoking the callback.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
namespace Tizen.TV.Service.SAF
{
    public class SAFPopupCtrl : IDisposable
    {
        #region Event

        /// <summary>
        /// Filled in only by the event handlers. BtnIndex is -1 unless a message box button was
        /// pressed.
        /// </summary>
        public class SAFPopupEventParam
        {
            public PopupType Type
            {
                get;
                internal set;
            }

            public ActionType ActType
            {
                get;
                internal set;
            }
            public int BtnIndex
            {
                get;
                internal set;
            }

            public object ObjParam
            {
                get;
                internal set;
            }
        }

        public delegate void SAFPopupCtrlEventHdl(object sender, SAFPopupEventParam parameter);
        #endregion
        /// <summary>
        /// NONE means no popup is showing. Show and Hide branch on it.
        /// </summary>
        private PopupType curType = PopupType.NONE;
        /// <summary>
        /// Handed back unchanged as ObjParam in the result.
        /// </summary>
        private object popupParam = null;
        /// <summary>
        /// The same layer is reused for every popup. It is added on each Show and removed on Hide
        /// or on a popup result.
        /// </summary>
        private View popupLayer = new View();
        /// <summary>
        /// Set only when no popup was already showing, so replacing a popup keeps the focus target
        /// from before the first one.
        /// </summary>
        private View lastFocusWdt = null;

        private SAFPopupCtrlEventHdl popupActionCallBack = null;

        /// <summary>
        /// A shared instance. The constructor is public, so another instance would keep its own
        /// state but drive the same popup singletons.
        /// </summary>
        public static readonly SAFPopupCtrl Instance = new SAFPopupCtrl();
        public PopupType CurType
        {
            get
            {
                return curType;
            }
        }

        public SAFPopupCtrl()
        {
        }

        /// <summary>
        /// Only BTN_TTSTEXT is handled, and it pushes the same text to both popup singletons. A
        /// value that is not a string arrives as null through "as".
        /// </summary>
        public void SetConfig(PopupConfType type, object value)
        {
            switch (type)
            {
                case PopupConfType.BTN_TTSTEXT:
                    {
                        string text = value as string;
                        SAFPinPopupEx.Instance.SetBtnTtsText(text);
                        SAFMessageBoxEx.Instance.SetBtnTtsText(text);
                        break;
                    }
                default: break;
            }
        }

        public bool Show(PopupType type, object param, View lastFocusWidget = null, SAFPopupCtrlEventHdl ActionCB = null)
        {
            SAFLogger.Log("type = " + type + ", lastfocusWidget = "+lastFocusWidget);
            // The new callback and parameter replace the old ones before the old popup is hidden.
            // Hide invokes no callback, so the previous caller gets no result.
            popupActionCallBack = ActionCB;
            popupParam = param;
            // Example: Show(MSGBOX, a, w1) then Show(PINPOPUP, b, w2) hides the message box and
            // keeps w1 as the focus target, ignoring w2.
            if (curType != PopupType.NONE)
            {
                Hide(ActionType.NEWPOPUP);
            }
            else
            {
                lastFocusWdt = lastFocusWidget;
            }

            bool isShowSucceed = true;

            // The layer goes on the window first because the dim is rendered into it.
            Window.Instance.GetDefaultLayer().Add(popupLayer);

            // show dim
            SAFLogger.Log("show dim");
            SAFDimView.Instance.RenderDim(popupLayer, null);
            SAFDimView.Instance.ShowDim();
            SAFLogger.Log("show dim end");

            switch (type)
            {
                case PopupType.MSGBOX:
                    {
                        SAFLogger.Log("Show messagebox");
                        // The handler from an earlier MSGBOX Show is detached before it is attached
                        // again, so only one subscription stays.
                        SAFMessageBoxEx.Instance.SAFMsgBoxEvent -= new SAFMessageBoxEx.SAFMsgBoxEventHdl(onMsgBoxEvtCB);
                        SAFMessageBoxEx.Instance.SAFMsgBoxEvent += new SAFMessageBoxEx.SAFMsgBoxEventHdl(onMsgBoxEvtCB);
                        try
                        {
                            SAFMessageBox.MessageBoxParam msgParm = null;
                            // A parameter of another type becomes null through "as", just like a
                            // null parameter, and that null is passed to the message box.
                            if (param != null)
                            {
                                msgParm = param as SAFMessageBox.MessageBoxParam;
                            }
                            else
                            {
                                SAFLogger.Log("param is null");
                            }                               
                            SAFMessageBoxEx.Instance.Show(popupLayer, msgParm);
                        }
                        catch (Exception e)
                        {
                            SAFLogger.Log("Show messagebox exception = " + e.Message);
                        }
                    }
                    break;
                case PopupType.PINPOPUP:
                    {
                        SAFLogger.Log("Show pinpopup");
                        SAFPinPopupEx.Instance.SAFPinpopupEvent -= new SAFPinPopupEx.SAFPinpopupEventHdl(onPinPopupEvtCB);
                        SAFPinPopupEx.Instance.SAFPinpopupEvent += new SAFPinPopupEx.SAFPinpopupEventHdl(onPinPopupEvtCB);
                        try
                        {
                            SAFPinPopup.PinPopupParam pinParam = null;
                            if (param != null)
                            {
                                pinParam = param as SAFPinPopup.PinPopupParam;
                            }
                            else
                            {
                                SAFLogger.Log("param is null");
                            }                           
                            SAFPinPopupEx.Instance.Show(popupLayer, pinParam);
                        }
                        catch (Exception e)
                        {
                            SAFLogger.Log("Show messagebox exception = " + e.Message);
                        }
                    }
                    break;
                // A toast gets only the layer and dim, with no content and no result handler here.
                case PopupType.TOAST:
                    break;
            }

            // curType is set after the switch, even when the popup's Show threw and was only
            // logged.
            curType = type;
            return isShowSucceed;          
        }

        /// <summary>
        /// Returns false and does nothing when no popup is showing. hideReason is only logged.
        /// </summary>
        public bool Hide(ActionType hideReason)
        {
            SAFLogger.Log("hideReason = " + hideReason);
            if (curType == PopupType.NONE)
            {
                return false;
            }

            SAFDimView.Instance.HideDim();
            switch (curType)
            {
                case PopupType.MSGBOX:
                    {
                        SAFLogger.Log("Will destory MessageBox");
                        SAFMessageBoxEx.Instance.Destory();
                        break;
                    }
                case PopupType.PINPOPUP:
                    {
                        SAFPinPopupEx.Instance.Destory();
                        break;
                    }
                case PopupType.TOAST:
                    break;
            }
            SAFLogger.Log("Will remove popup layer from window");
            Window.Instance.Remove(popupLayer);
            curType = PopupType.NONE;
            SAFFocusMgr.GetInstance().SetFocus(lastFocusWdt);
            return true;
        }

        /// <summary>
        /// Maps a PIN popup result to an ActionType. PasswordFailed reports the failure but leaves
        /// the popup, dim, layer and curType in place, so it stays on screen. Every other result
        /// restores focus, tears down and reports. An event type not listed here keeps ActType at
        /// its default value but is still torn down and reported.
        /// </summary>
        private void onPinPopupEvtCB(SAFPinPopup.PinResultEventType eventType, View.KeyEventArgs keyEv)
        {
            SAFLogger.Log("eventType = " + eventType);
            SAFPopupEventParam param = new SAFPopupEventParam();
            param.Type = PopupType.PINPOPUP;   
            param.ObjParam = popupParam;
            param.BtnIndex = -1;
            if (eventType == SAFPinPopup.PinResultEventType.PasswordAccepted)
            {
                param.ActType = ActionType.PSWDACCPT;
                SAFFocusMgr.GetInstance().SetFocus(lastFocusWdt);
            }
            else if (eventType == SAFPinPopup.PinResultEventType.ClickCancel)
            {
                param.ActType = ActionType.BTNCLICK;
                SAFFocusMgr.GetInstance().SetFocus(lastFocusWdt);
            }
            else
            {
                if (eventType == SAFPinPopup.PinResultEventType.PasswordFailed)
                {
                    param.ActType = ActionType.PSWDFAILED;
                    popupActionCallBack?.Invoke(this, param);
                    return;
                }
                else if (eventType == SAFPinPopup.PinResultEventType.Return)
                {
                    param.ActType = ActionType.RETURN;
                    SAFFocusMgr.GetInstance().SetFocus(lastFocusWdt);
                }
                else if (eventType == SAFPinPopup.PinResultEventType.TimeOut)
                {
                    param.ActType = ActionType.TIMEOUT;
                    SAFFocusMgr.GetInstance().SetFocus(lastFocusWdt);
                }
            }
            // curType is cleared before the callback, so a Show made from inside the callback does
            // not try to hide this popup. The dim and layer are removed before the callback too.
            curType = PopupType.NONE;
            SAFDimView.Instance.HideDim();
            Window.Instance.Remove(popupLayer);
            popupActionCallBack?.Invoke(this, param);
        }

        /// <summary>
        /// A non-negative index is a button click: index 1 gives BTNCLICK with BtnIndex 1, while -1
        /// gives RETURN with BtnIndex -1.
        /// </summary>
        private void onMsgBoxEvtCB(object sender, int btnIndex)
        {
            SAFLogger.Log(" index = "+btnIndex);
            // Cleared before the callback, for the same reason as in the PIN handler.
            curType = PopupType.NONE;
            SAFPopupEventParam param = new SAFPopupEventParam();
            param.Type = PopupType.MSGBOX;
            param.ObjParam = popupParam;
            if (btnIndex >= 0)
            {
                param.BtnIndex = btnIndex;
                param.ActType = ActionType.BTNCLICK;
            }
            else
            {
                param.BtnIndex = -1;
                param.ActType = ActionType.RETURN;
            }
            SAFLogger.Log("Messagebox hide, set focus to: "+ lastFocusWdt);           
            // Focus is restored and the dim and layer removed without calling Destory on the
            // message box, which Hide does.
            SAFFocusMgr.GetInstance().SetFocus(lastFocusWdt);
            SAFDimView.Instance.HideDim();
            Window.Instance.Remove(popupLayer);
            SAFLogger.Log("will invoke callback of messagebox");
            popupActionCallBack?.Invoke(this, param);
            
        }

        /// <summary>
        /// Releases nothing. The layer and event subscriptions are untouched.
        /// </summary>
        public void Dispose()
        {
            
        }
    }
}
