/*
 * Shows a modal message popup over a dimmed full-screen layer and routes its button presses by a
 * description string. RenderView reads a SubListInfo from the navigation parameter and picks the
 * parent view and text colour. It then calls createBG before CreateMsgBox, which needs both bgView
 * and osd to be set. A 60-second timer, the "HidePopup" event, the Back key and the button
 * handlers all close the popup through Router Back. DestroyView stops the timer, unsubscribes, and
 * disposes the label, popup and background in child-to-parent order.
 */
using Tizen.TV.Service;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using MyContents.Common;
using MyContents.Mainview;
using Tizen.NUI;
using Tizen.NUI.Constants;

namespace MyContents.Browser
{
    internal class CommonPopupView : IBaseView
    {
        private MainView                mainView;
        private View                    parentView;
        private View                    bgView;
        private SAFTextLabel            strContent = null;
        private Popup                   popupCtr = null;
        private Timer                   timer;
        private string                  msgTitle;
        private string                  msgContentText;
        private string                  btn1Text;
        private string                  btn2Text;
        private string                  btn3Text;
        private string                  msgStyle = "";
        /// <summary>
        /// Chooses which button handler KeyEventHandler runs; it is copied from osd in CreateMsgBox
        /// and compared by exact string, so an unmatched value means a click only speaks the button
        /// label.
        /// </summary>
        private string                  msgDescription = "";
        private string                  voiceText = "";
        /// <summary>
        /// RGBA components for the content text; RenderView replaces these four zeros with the dark
        /// or high-contrast colour before the label is built.
        /// </summary>
        private float[]                 color = new float[4];
        /// <summary>
        /// Navigation parameter set in RenderView; CreateMsgBox reads the button texts and
        /// description from it, so RenderView must run first.
        /// </summary>
        private SubListInfo             osd;

        /// <summary>
        /// The "HidePopup" subscription made here is removed only in DestroyView.
        /// </summary>
        public CommonPopupView()
        {
            Logger.E("[CommonPopupView] SendToUsbPopupView ");
            EventMediator.On("HidePopup", onHidePopup);
        }

        /// <summary>
        /// Creates the 1920x1080 translucent layer once and raises it above its siblings; later
        /// calls reuse it. parentView must already be set by RenderView.
        /// </summary>
        private void createBG()
        {
            Logger.E("[CommonPopupView] createBG");

            if (bgView == null)
            {
                bgView = new View();
                bgView.Size2D = new Size2D(1920, 1080);
                bgView.Position = new Position(0, 0, 0);
                bgView.ParentOrigin = ParentOrigin.TopLeft;
                bgView.PivotPoint = PivotPoint.TopLeft;
                bgView.BackgroundColor = new Color(0.0f, 0.1f, 0.1f, 0.4f);
                parentView.Add(bgView);
                bgView.RaiseToTop();
            }
        }

        //create a Ctr
        public void CreateMsgBox(string popupType, string popupTitle, string popupContent)
        {
            // Places the popup inside bgView at the fixed OSDDefines position and size, and sets
            // 1, 2 or 3 buttons from msgStyle with focus on the last one (index 0, 1 or 2). It
            // then adds the content label and speaks the result. An msgStyle other than the three
            // names leaves the button count unset. popupType is only logged, and the style comes
            // from the msgStyle field.
            Logger.E("[CommonPopupView] CreateMsgBox popupType = "+popupType);
            Logger.E("[CommonPopupView] CreateMsgBox popupTitle = "+popupTitle);
            Logger.E("[CommonPopupView] CreateMsgBox popupContent ="+popupContent);

            popupCtr = new Popup("C_PopupBasic_WhiteBottom");
            bgView.Add(popupCtr);

            popupCtr.Focusable = true;
            popupCtr.PositionUsesPivotPoint = true;
            popupCtr.ParentOrigin = ParentOrigin.TopLeft;
            popupCtr.PivotPoint = PivotPoint.TopLeft;
            popupCtr.Size2D = new Size2D((int)(OSDDefines.CommonPopupWidth), (int)(OSDDefines.CommonPopupHeight));
            popupCtr.Position =new Position(OSDDefines.CommonPopupPosX, OSDDefines.CommonPopupPosY, 0.0f);

            popupCtr.TitleText = popupTitle;
            popupCtr.EnlargeType = EnlargeType.All;
            msgDescription = osd.msgDescription;
            popupCtr.KeyEvent += onKeyPressedEvent;

            if (msgStyle.Equals("oneButton"))
            {
                Logger.E("[CommonPopupView] CreateMsgBox with oneButton");
                popupCtr.ButtonCount = 1;
                btn1Text = osd.btn1Text;
                popupCtr.SetButtonText(0, btn1Text);
                popupCtr.FocusedButtonIndex = 0;
            }
            else if (msgStyle.Equals("twoButton"))
            {
                Logger.E("[CommonPopupView] CreateMsgBox with twoButton");
                try
                {
                    popupCtr.ButtonCount = 2;
                    btn1Text = osd.btn1Text;
                    btn2Text = osd.btn2Text;
                    Logger.E("[CommonPopupView] CreateMsgBox with twoButton btn1Text = "+btn1Text+"，btn2Text = "+btn2Text);
                    popupCtr.SetButtonText(0, btn1Text);
                    popupCtr.SetButtonText(1, btn2Text);
                    popupCtr.FocusedButtonIndex = 1;
                }
                catch(Exception e)
                {
                    Logger.E("CreateMsgBox with twoButton error =  "+e.Message);
                }
            }
            else if (msgStyle.Equals("threeButton"))
            {
                popupCtr.ButtonCount = 3;
                btn1Text = osd.btn1Text;
                btn2Text = osd.btn2Text;
                btn3Text = osd.btn3Text;
                popupCtr.SetButtonText(0, btn1Text);
                popupCtr.SetButtonText(1, btn2Text);
                popupCtr.SetButtonText(2, btn3Text);
                popupCtr.FocusedButtonIndex = 2;
            }

            Logger.E("[CommonPopupView] CreateMsgBox add key event");
            popupCtr.PopupEvent += KeyEventHandler;
            popupCtr.FocusChangedEvent += FocusChangedHandler;
            bgView.Add(popupCtr);
            try
            {
                Logger.E("[CommonPopupView] create string content");
                strContent = new SAFTextLabel();
                strContent.PositionUsesPivotPoint = true;
                strContent.ParentOrigin = ParentOrigin.Center;
                strContent.PivotPoint = PivotPoint.Center;
                strContent.Position = new Position(0, 0, 0);
                strContent.Size2D = new Size2D((int)OSDDefines.ContentWidth, (int)OSDDefines.ContentHeight);
                strContent.MultiLine = true;
                strContent.Text = popupContent;
                strContent.PointSize = 30;
                strContent.FontFamily = "QuavilorOneUI_400 30px";
                strContent.TextColor = new Color(color[0], color[1], color[2], color[3]);
                strContent.VerticalAlignment = VerticalAlignment.Center;

                Logger.E(" strContent.LineCount :" + strContent.LineCount);
                // LineCount is read after the text, size and font are set, so a one-line message
                // is centred and longer text is aligned to the start.
                if (strContent.LineCount == 1)
                {
                    strContent.HorizontalAlignment = HorizontalAlignment.Center;
                }
                else
                {
                    strContent.HorizontalAlignment = HorizontalAlignment.Begin;
                }

                popupCtr.Add(strContent);
                popupCtr.RaiseToTop();
                // The popup takes focus before the spoken text is built; that text joins the
                // title, the content, the focused button's label and the button word with commas.
                SAFFocusMgr.GetInstance().SetFocus(popupCtr);
                Logger.E("[CommonPopupView] after popupCtrl");
                //echo widget name by voice
                voiceText = msgTitle + "," + msgContentText + "," + popupCtr.GetButtonText(popupCtr.FocusedButtonIndex) + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                Logger.E("voiceText: " + voiceText);
                Tts.Play(voiceText);
            }
            catch (Exception e)
            {
                Logger.E("[CommonPopupView] error[" + e.Message + "]");
            }
            // NUI focus is set in addition to SAF focus, and this line runs even when building the
            // label above throws.
            FocusManager.Instance.SetCurrentFocusView(popupCtr);
            Logger.End("[CommonPopupView] CreateMsgBox ");
        }

        /// <summary>
        /// Acts only on Back at key-down: it navigates back and returns true to consume the key.
        /// Key-up and every other key return false.
        /// </summary>
        private bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            Logger.E("[CommonPopupView@onKeyPressedEvent] e.KeyPressedName = "+e.Key.KeyPressedName);
            if (e.Key.KeyPressedName.Equals("XF86Back") && e.Key.State == Key.StateType.Down)
            {
                Logger.E("[CommonPopupView] onKeyPressedEvent exit popup");
                Router.GetInstance().Back();
                return true;
            }
            else
            {
                return false;
            }
        }

        //Popup 点击事件
        private void KeyEventHandler(object sender, Popup.PopupEventArgs e)
        {
            // Acts only on ButtonClicked. It speaks the clicked button, then runs the handler
            // whose description equals msgDescription. Each handler gets the raw button index, so
            // what an index means depends on the button order set in CreateMsgBox.
            Logger.E("[CommonPopupView.cs]KeyEventHandler e.ButtonIndex["+e.ButtonIndex + "]");
            Logger.E("[CommonPopupView.cs]KeyEventHandler msgDescription = "+msgDescription);
            if (e.PopupEventType == Popup.EventType.ButtonClicked)
            {
                voiceText = popupCtr.GetButtonText(e.ButtonIndex) + TextResources.TextResources.Resources.TV_SID_BUTTON;
                Logger.E("voiceText: " + voiceText);
                Tts.Play(voiceText);
                if (msgDescription.Equals("usbDeviceCount less then two"))
                {
                    btnClickedEventForLessUsbCount(e.ButtonIndex);
                }
                else if(msgDescription.Equals("filterBy not Record"))
                {
                    btnClickedEventForDeleteFilterByNotRecord(e.ButtonIndex);
                }
                else if (msgDescription.Equals("No content"))
                {
                    btnClickedEventForNoContent(e.ButtonIndex);
                }
                else if (msgDescription.Equals("filteyBy is not Record, sortBy with channel event"))
                {
                    btnClickedEventForSortView(e.ButtonIndex);
                }
                else if (msgDescription.Equals("Exit mycontent"))
                {
                    btnClickedEventForExitMyContent(e.ButtonIndex);
                }
                else if (msgDescription.Equals("play UHD item"))
                {
                    btnClickedEventForPlayUhdItem(e.ButtonIndex);
                }
                else if (msgDescription.Equals("Delete selected items?"))
                {
                    btnClickedEventForDeleteSelectItems(e.ButtonIndex);
                }
                else if (msgDescription.Equals("Delete selected items in longPressView?"))
                {
                    btnClickedEventForLongPress(e.ButtonIndex);
                }
                else if (msgDescription.Equals("Magic key for showing app version"))
                {
                    btnClickedEventForShowAppVersion(e.ButtonIndex);
                }
            }
        }

        /// <summary>
        /// Returns early on a null viewInfo without building anything. A null or empty
        /// msgContentText closes this route at once, so no popup is shown without content text.
        /// Otherwise it sets the colour, builds the background and popup, and starts the auto-close
        /// timer.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[CommonPopupView] RenderView");
            if (viewInfo == null)
            {
                Logger.E("[CommonPopupView] RenderView viewInfor is null, return");
                return;
            }

            osd                     = (SubListInfo)viewInfo.navigateViewInfo.Parameter;
            mainView                = ((MainView)viewInfo.navigateViewInfo.ParentView);
            parentView               = mainView.GetPopupBgView();

            // While any of the three music players is present, the root view is used as the parent
            // instead of the popup background view.
            if ((AppStatus.GetInstance().IsContentMusicPlayerExist ||AppStatus.GetInstance().IsMusicPlayerAppExist) || AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                parentView = mainView.GetRootView();
                Logger.E("[CommonPopupView] RenderView get root view for parent in musicplayer");
            }

            if (osd.msgContentText != null && osd.msgContentText != "")
            {
                Logger.E("[CommonPopupView] RenderView osd.msgContentText = " + osd.msgContentText);
                // Dark text #262626 is the default; white is used when high contrast is on.
                color = MyContentsUtility.GetInstance().GetColor("#262626", 255);
                if (MyContentsUtility.GetInstance().Ishightcontrast)
                {
                    color = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
                }

                createBG();

                msgTitle = osd.msgTitle;
                msgContentText = osd.msgContentText;
                msgStyle = osd.msgStyle;

                CreateMsgBox(msgStyle, msgTitle, msgContentText);
                // 60 * 1000 ms, so the popup closes itself after 60 seconds if nothing closes it
                // first.
                timer = new Timer(60 * 1000);
                timer.Tick += commonPopupViewTimer_Tick;
                timer.Start();
                Logger.E("[CommonPopupView] RenderView creat message box end");

            }
            else
            {
                Logger.E("RenderView error msgContentText = null");
                Router.GetInstance().Back();
            }
        }

        //timer callback function, For stopping this timer and deleting this MsgBox after 60 seconds
        private bool commonPopupViewTimer_Tick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[CommonPopupView] timer Callback PopupViewTimer_Tick");
            Logger.E("[CommonPopupView] stop timer");
            // The timer is stopped before Back, so when DestroyView calls StopTimer again the null
            // check makes that call do nothing.
            StopTimer();
            Router.GetInstance().Back();
            return true;
        }

        /// <summary>
        /// The null check and the reset to null make repeat calls from the tick handler and
        /// DestroyView no-ops.
        /// </summary>
        public void StopTimer()
        {
            Logger.E("[CommonPopupView]StopTimer");
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= commonPopupViewTimer_Tick;
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Only button 0 closes the popup; any other index is ignored.
        /// </summary>
        private void btnClickedEventForNoContent(int btnIndex)
        {
            Logger.E("[CommonPopupView] btnClickedEventForNoContent");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] OK button clicked");
                Router.GetInstance().Back();
            }
        }

        //sortView 点击事件
        private void btnClickedEventForSortView(int btnIndex)
        {
            Logger.E("[CommonPopupView] btnClickedEventForSortView");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] OK button clicked");
                Router.GetInstance().Back();
            }
        }

        /// <summary>
        /// Button 0 closes the popup first and then triggers ExitMycontentsProcess; button 1 only
        /// closes.
        /// </summary>
        private void btnClickedEventForExitMyContent(int btnIndex)
        {
            Logger.E("[CommonPopupView] btnClickedEventForExitMyContent");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] exit button clicked");
                Router.GetInstance().Back();
                Logger.E("[CommonPopupView] to exit myContent");
                EventMediator.Trigger("ExitMycontentsProcess", null);
            }
            else if (btnIndex == 1)
            {
                Logger.E("[CommonPopupView] button 2 cancel clicked");
                Router.GetInstance().Back();
            }
        }

        /// <summary>
        /// After closing, focus returns to the content grid unless the content music player is
        /// present; a missing content view or grid is only logged.
        /// </summary>
        private void btnClickedEventForPlayUhdItem(int btnIndex)
        {
            Logger.E("[CommonPopupView] btnClickedEventForPlayUhdItem");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] OK button clicked");
                Router.GetInstance().Back();
                if (!AppStatus.GetInstance().IsContentMusicPlayerExist)
                {
                    if (mainView.GetContentView() != null && mainView.GetContentView().GetGridList() != null)
                    {
                        Logger.E("[CommonPopupView] btnClickedEventForPlayUhdItem set focus on last focused item");
                        SAFFocusMgr.GetInstance().SetFocus(mainView.GetContentView().GetGridList().GetList());
                    }
                    else
                    {
                        Logger.E("[CommonPopupView]btnClickedEventForPlayUhdItem mainView.GetContentView() is null");
                    }
                }
            }
        }

        //multi-select操作，弹出压面的点击事件
        private void btnClickedEventForDeleteSelectItems(int btnIndex)
        {
            // Delete (0) closes the popup, triggers DeleteSelected and then ExitMultiSelection.
            // Cancel (1) closes it and still leaves multi-selection.
            Logger.E("[CommonPopupView] btnClickedEventForDeleteSelectItems");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] Delete button clicked");
                Router.GetInstance().Back();
                Logger.E("Delete button clicked");
                EventMediator.Trigger("DeleteSelected", null);
                Logger.E("[CommonPopupView]Trigger DELETE_SELECTED");
                Logger.E("[CommonPopupView]to trigger EXIT_MULTI_SELECTTION");
                EventMediator.Trigger("ExitMultiSelection", null);
            }
            else if (btnIndex == 1)
            {
                Logger.E("[CommonPopupView] button 2 cancel clicked");
                Router.GetInstance().Back();
                Logger.E("[CommonPopupView] to exit edit mode");
                EventMediator.Trigger("ExitMultiSelection", null);
            }
        }

        //记录进入编辑模式时，点击按钮弹出压面的点击事件
        private void btnClickedEventForLessUsbCount(int btnIndex)
        {
            Logger.E("[CommonPopupView] btnClickedEventForLessUsbCount");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] button 1 clicked");
                Router.GetInstance().Back();
            }
        }

        //过滤条件不是记录时，点击按钮弹出压面的点击事件
        private void btnClickedEventForDeleteFilterByNotRecord(int btnIndex)
        {
            // Button 0 closes the popup, hides the footer and folder path views, and triggers
            // FilterChange with 4. It then navigates to RecordContentView, replacing history and
            // destroying the current view, and reuses the same ViewInfo to open EditModeView as a
            // popup with focus on "Options" and the delete label as parameter.
            Logger.E("[CommonPopupView] btnClickedEventForDeleteFilterByNotRecord");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] button 0 is clicked");
                Router.GetInstance().Back();
                Global.GetInstance().MainViewInstance.GetFootView().HideView();
                Global.GetInstance().MainViewInstance.GetFolderPathView().HideView();
                EventMediator.Trigger("FilterChange", 4);
                ViewInfo viewInfo = new ViewInfo();
                viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                viewInfo.navigateViewInfo.IsReplaceHistory = true;
                viewInfo.navigateViewInfo.IsDestroyView = true;

                Router.GetInstance().Navigate("RecordContentView", viewInfo);
                Logger.E("[CommonPopupView] enter to edit mode");
                // The same ViewInfo object is changed after the first Navigate, so these values
                // apply only to the EditModeView call; IsDestroyView stays true for it.
                viewInfo.navigateViewInfo.IsReplaceHistory = false;
                viewInfo.currentViewInfo.focusWidgetID = "Options";
                viewInfo.navigateViewInfo.Parameter = TextResources.TextResources.Resources.COM_SID_DELETE;
                viewInfo.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
                Router.GetInstance().Navigate("EditModeView", viewInfo);
            }
            else if (btnIndex == 1)
            {
                Logger.E("[CommonPopupView] button 2 cancel clicked");
                Router.GetInstance().Back();
            }
        }

        private void FocusChangedHandler(object o, Popup.FocusChangedEventArgs args)
        {
            // ToIndex is the button gaining focus, so its label is spoken as focus moves.
            voiceText = popupCtr.GetButtonText(args.ToIndex) + " " +  TextResources.TextResources.Resources.TV_SID_BUTTON;
            Tts.Play(voiceText);
        }

        //long press 
        private void btnClickedEventForLongPress(int btnIndex)
        {
            // Delete (0) triggers LongPressDelete before DeleteSelected. Cancel (1) closes the
            // popup and returns focus to the grid, and only logs when the content view or grid is
            // missing.
            Logger.E("[CommonPopupView]btnClickedEventForLongPress");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView]delete button clicked");
                Router.GetInstance().Back();
                
                EventMediator.Trigger("LongPressDelete", null);
                Logger.E("[CommonPopupView] after trigger LONG_PRESS_DELETE");
                EventMediator.Trigger("DeleteSelected", null);
            }
            else if (btnIndex == 1)
            {
                Logger.E("[CommonPopupView]Cancel button clicked");
                Router.GetInstance().Back();
                if (mainView.GetContentView() != null && mainView.GetContentView().GetGridList() != null)
                {
                    SAFFocusMgr.GetInstance().SetFocus(mainView.GetContentView().GetGridList().GetList());
                }
                else
                {
                    Logger.E("[CommonPopupView]mainView.GetContentView() is null");
                }
            }
        }

        /// <summary>
        /// This function is magic key for showing application version. 
        /// Get button click event for short-cut to show about dialog
        /// </summary>
        /// <param name="btnIndex"> is int which means button index.</param>
        /// <returns> there is not return value.</returns>
        private void btnClickedEventForShowAppVersion(int btnIndex)
        {
            Logger.E("[CommonPopupView]btnClickedEventForShowAppVersion");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView]ok button clicked in app version popup");
                Router.GetInstance().Back();
            }
        }

        /// <summary>
        /// Tears down in child-to-parent order: timer, HidePopup subscription, label from popup,
        /// popup from bgView, then bgView from parentView. Each field is nulled after disposal.
        /// strContent is only created after popupCtr, so popupCtr is set whenever strContent is.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[CommonPopupView]DestroyView");
            StopTimer();

            EventMediator.Remove("HidePopup", onHidePopup);

            if (strContent != null)
            {
                popupCtr.Remove(strContent);
                strContent.Dispose();
                strContent = null;
                Logger.E("[CommonPopupView] dispose strContent");
            }
            if (popupCtr != null)
            {
                popupCtr.PopupEvent -= KeyEventHandler;
                bgView.Remove(popupCtr);
                popupCtr.Dispose();
                popupCtr = null;
                Logger.E("[CommonPopupView] dispose popupCtr");
            }
            if (bgView != null)
            {
                parentView.Remove(bgView);
                bgView.Dispose();
                bgView = null;
                Logger.E("[CommonPopupView] dispose bgView");
            }
        }

        /// <summary>
        /// Only the background layer is hidden; the popup and label are its children and are hidden
        /// with it.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[CommonPopupView]HideView");
            if (bgView != null)
            {
                bgView.Hide();
            }
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("[CommonPopupView]PauseView");
        }

        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("[CommonPopupView]ResumeView");
        }

        /// <summary>
        /// Shows the background layer again, with the popup and label inside it; nothing happens
        /// before createBG has run.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[CommonPopupView]ShowView");
            if (bgView != null)
            {
                bgView.Show();
                Logger.E("bgView.Show();");
            }
        }

        /// <summary>
        /// The event is ignored until the popup exists, so a HidePopup raised before CreateMsgBox
        /// does not navigate back.
        /// </summary>
        private void onHidePopup(object o)
        {
            Logger.E("[CommonPopupView]onHidePopup");
            if (popupCtr != null)
            {
                Router.GetInstance().Back();
            }
        }
    }//end of class
}//end of namespace
