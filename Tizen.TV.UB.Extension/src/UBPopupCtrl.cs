/*
 * A singleton that shows one popup at a time, either a message box or a PIN popup, on a shared
 * layer dimmed underneath, and reports the result to one callback the caller supplies. Show stores
 * the callback and parameter, closes any open popup with Hide(NEWPOPUP), and adds the layer and
 * dim. It then subscribes its own handler to the matching popup singleton and records curType.
 * Those singletons call onMsgBoxEvtCB or onPinPopupEvtCB, which turn the result into a
 * UBPopupEventParam, restore the saved focus, remove the dim and layer, and then call the
 * callback. Hide closes a popup from outside without calling the callback.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.UB.Extension
{
    public class UBPopupCtrl : IDisposable
    {
        public delegate void UBPopupCtrlEventHdl(object sender, UBPopupEventParam parameter);

        /// <summary>
        /// Static and shared, so callers that use Show replace one another's callback and
        /// parameter.
        /// </summary>
        public static readonly UBPopupCtrl Instance = new UBPopupCtrl();

        public UBPopupType CurType
        {
            get
            {
                return curType;
            }
        }

        /// <summary>
        /// NONE means no popup is open. Show uses it to decide whether to close the earlier popup,
        /// and Hide uses it to decide whether there is anything to do.
        /// </summary>
        private UBPopupType curType = UBPopupType.NONE;

        private object popupParam = null;

        /// <summary>
        /// A single layer reused for every popup. Show adds it each time, and Hide or a result
        /// handler removes it.
        /// </summary>
        private Tizen.NUI.BaseComponents.View popupLayer = new Tizen.NUI.BaseComponents.View();

        /// <summary>
        /// Focus goes back to this widget whenever a popup closes, whatever the reason.
        /// </summary>
        private Tizen.NUI.BaseComponents.View lastFocusWdt = null;

        /// <summary>
        /// BtnIndex is -1 when no button applies: every PIN result and a message-box return.
        /// </summary>
        public class UBPopupEventParam
        {
            public UBPopupType Type {  get; internal set; }

            public UBActionType ActType {  get; internal set; }

            public int BtnIndex {  get; internal set; }

            public Object ObjParam { get; internal set; }
        }

        private UBPopupCtrlEventHdl popupActionCallBack = null;

        /// <summary>
        /// Only BTN_TTSTEXT has an effect. A value that is not a string arrives as null through the
        /// as cast, and both popup singletons receive the same text.
        /// </summary>
        public void SetConfig(UBPopupConfType type, object value)
        {
            switch (type)
            {
                case UBPopupConfType.BTN_TTSTEXT:
                    string ttsText = value as string;
                    UBMessageBoxEx.Instance.SetBtnTtsText(ttsText);
                    UBPinPopupEx.Instance.SetBtnTtsText(ttsText);
                    break;
                default:
                    break;
            }
        }

        public bool Show(UBPopupType type, object param, Tizen.NUI.BaseComponents.View lastFocusWidget = null, UBPopupCtrlEventHdl ActionCB = null)
        {
            UBFLogger.Log("type = " + type + ", lastfocusWidget = " + lastFocusWidget);
           
            // Stored before the earlier popup is hidden, so the earlier caller's callback is
            // overwritten and Hide(NEWPOPUP) does not call it.
            popupActionCallBack = ActionCB;
            popupParam = param;
            // While a popup is open, lastFocusWdt is kept. For example, if widget A opens popup 1
            // and popup 1 opens popup 2 with B, closing popup 2 returns focus to A.
            if (curType != UBPopupType.NONE)
            {
                Hide(UBActionType.NEWPOPUP);
            }
            else
            {
                //record last focus
                lastFocusWdt = lastFocusWidget;
            }
            
            bool isOK = true;
            // add popup layer to window
            Window.Instance.GetDefaultLayer().Add(popupLayer);
            // add dim view
            UBFLogger.Log("show dim");
            UBDimView.Instance.RenderDim(popupLayer, null);
            UBDimView.Instance.ShowDim();
            UBFLogger.Log("show dim end");
            switch (type)
            {
                case UBPopupType.MSGBOX:
                    {
                        UBFLogger.Log("Show messagebox");
                        // Removing the handler before adding it keeps exactly one subscription
                        // across repeated Shows; removing a handler that is not attached does
                        // nothing in C#.
                        UBMessageBoxEx.Instance.UBMsgBoxEvent -= onMsgBoxEvtCB;
                        UBMessageBoxEx.Instance.UBMsgBoxEvent += onMsgBoxEvtCB;
                        try
                        {
                            SAFMessageBox.MessageBoxParam msgBoxParam = null;
                            if (param != null)
                            {
                                // A parameter of the wrong type becomes null through the as cast
                                // and is passed on as null.
                                msgBoxParam = (param as SAFMessageBox.MessageBoxParam);
                            }
                            else
                            {
                                UBFLogger.Log("param is null");
                            }
                            UBMessageBoxEx.Instance.Show(popupLayer, msgBoxParam);
                        }
                        catch (Exception e)
                        {
                            UBFLogger.Log("Show messagebox exception = " + e.Message);
                        }
                        break;
                    }
                case UBPopupType.PINPOPUP:
                    {
                        UBFLogger.Log("Show pinpopup");
                        try
                        {
                            // Bind event callback
                            UBFLogger.Log("first not bind callback");
                            UBPinPopupEx.Instance.UBPinpopupEvent -= onPinPopupEvtCB;
                            UBFLogger.Log("then bind callback");
                            UBPinPopupEx.Instance.UBPinpopupEvent += onPinPopupEvtCB;

                            SAFPinPopup.PinPopupParam pinPopupParam = null;
                            if (param != null)
                            {
                                // A null here makes UBPinPopupEx throw in createMsgBox; the
                                // exception is caught and logged below, but the dim and layer stay
                                // and curType is still set.
                                pinPopupParam = (param as SAFPinPopup.PinPopupParam);
                            }
                            else
                            {
                                UBFLogger.Log("param is null");
                            }
                            UBPinPopupEx.Instance.Show(popupLayer, pinPopupParam);
                        }
                        catch (Exception e)
                        {
                            UBFLogger.Log("Show messagebox exception = " + e.Message);
                        }
                        break;
                    }
                // TOAST adds only the dim and layer, with no popup content.
                case UBPopupType.TOAST:
                    {
                        break;
                    }
                default:
                    break;
            }
            // Set even when the popup failed to show; isOK is never changed, so Show always
            // returns true.
            curType = type;
            return isOK;
        }

        public bool Hide(UBActionType hideReason)
        {
            UBFLogger.Log("hideReason = " + hideReason);
            // Returns false when no popup is open, and does nothing else.
            if (curType == UBPopupType.NONE)
            {
                return false;
            }
            // Hide DIM
            UBDimView.Instance.HideDim();
            // Delete Popup alive
            switch (curType)
            {
                case UBPopupType.MSGBOX:
                    UBFLogger.Log("Will destory MessageBox");
                    // Destory also removes the popup singleton's subscribers, including this
                    // class's handler; Show subscribes it again.
                    UBMessageBoxEx.Instance.Destory();
                    break;
                case UBPopupType.PINPOPUP:
                    UBPinPopupEx.Instance.Destory();
                    break;
                case UBPopupType.TOAST:
                    break;
                default:
                    break;
            }
            // remove Popup layer
            UBFLogger.Log("Will remove popup layer from window");
            Window.Instance.Remove(popupLayer);

            curType = UBPopupType.NONE;
            // Restore to previous focus
            SAFFocusMgr.GetInstance().SetFocus(lastFocusWdt);
            return true;
        }

        public void Dispose()
        {
        }

        private void onPinPopupEvtCB(SAFPinPopup.PinResultEventType eventType, Tizen.NUI.BaseComponents.View.KeyEventArgs keyEv)
        {
            UBFLogger.Log("eventType = " + eventType);
            UBPopupEventParam parameter = new UBPopupEventParam();
            parameter.Type = UBPopupType.PINPOPUP;
            parameter.ObjParam = popupParam;
            parameter.BtnIndex = -1;
            // Each closing result maps to an action type and restores focus. PasswordFailed
            // instead returns early, and an unknown type reaches the callback with the default
            // ActType.
            if (eventType == SAFPinPopup.PinResultEventType.PasswordAccepted)
            {
                parameter.ActType = UBActionType.PSWDACCPT;
                SAFFocusMgr.GetInstance().SetFocus(lastFocusWdt);                
            }
            else if (eventType == SAFPinPopup.PinResultEventType.ClickCancel)
            {
                parameter.ActType = UBActionType.BTNCLICK;
                SAFFocusMgr.GetInstance().SetFocus(lastFocusWdt);
            }
            else if (eventType == SAFPinPopup.PinResultEventType.PasswordFailed)
            {
                // The PIN popup stays open after a wrong PIN, so curType, dim, layer and focus are
                // left as they are and the callback only reports the failure.
                parameter.ActType = UBActionType.PSWDFAILED;
                popupActionCallBack?.Invoke(this, parameter);
                return;
            }
            else if (eventType == SAFPinPopup.PinResultEventType.Return)
            {
                parameter.ActType = UBActionType.RETURN;
                SAFFocusMgr.GetInstance().SetFocus(lastFocusWdt);
            }
            else if (eventType == SAFPinPopup.PinResultEventType.TimeOut)
            {
                parameter.ActType = UBActionType.TIMEOUT;
                SAFFocusMgr.GetInstance().SetFocus(lastFocusWdt);
            }

            // The popup is marked closed, and its dim and layer removed, before the callback runs,
            // so a callback that calls Show does not trigger Hide on this popup.
            curType = UBPopupType.NONE;
            // Hide DIM
            UBDimView.Instance.HideDim();
            // remove Popup layer
            Window.Instance.Remove(popupLayer);
            popupActionCallBack?.Invoke(this, parameter);
        }

        private void onMsgBoxEvtCB(object sender, int btnIndex)
        {
            UBFLogger.Log(" index = " + btnIndex);
            // Cleared first, so a Show called from inside the callback does not run Hide on this
            // message box.
            curType = UBPopupType.NONE;
            UBPopupEventParam parameter = new UBPopupEventParam();
            parameter.Type = UBPopupType.MSGBOX;
            parameter.ObjParam = popupParam;
            // A non-negative index counts as a button click, for example 1 gives BTNCLICK with
            // BtnIndex 1. Any negative index is reported as RETURN with BtnIndex -1.
            if (btnIndex >= 0)
            {
                parameter.BtnIndex = btnIndex;
                parameter.ActType = UBActionType.BTNCLICK;
            }
            else
            {
                parameter.BtnIndex = -1;
                parameter.ActType = UBActionType.RETURN;
            }
            UBFLogger.Log("Messagebox hide, set focus to: " + lastFocusWdt);
            SAFFocusMgr.GetInstance().SetFocus(lastFocusWdt);
            UBFLogger.Log("will invoke callback of messagebox");
            // The dim and layer are removed before the callback, so a popup shown from inside
            // the callback keeps the layer.
            // Hide DIM
            UBDimView.Instance.HideDim();
            // remove Popup layer
            Window.Instance.Remove(popupLayer);
            popupActionCallBack?.Invoke(this, parameter);
        }
    }
}
