/*
 * Shows a modal message popup for the MyContents TV app and closes it through the router.
 * RenderView reads a SubListInfo parameter, lays a dimmed full-screen backdrop on the main view's
 * popup layer, then CreateMsgBox builds a Popup with one to three buttons and a multiline label,
 * moves focus to it and speaks it through text-to-speech. A 60-second timer, the Back key and the
 * "HidePopup" event each close the popup with Router.Back. A button press is routed to a handler
 * chosen by exact match on the message description; the handler goes back and may trigger
 * EventMediator events or navigate further. DestroyView stops the timer and takes the views down
 * from the innermost outward.
 */
using System;

namespace org.tizen.mycontents
{
    using global::TextResources;
    using Tizen.NUI;
    using Tizen.NUI.BaseComponents;
    using Tizen.TV.NUI;
    using Tizen.TV.Service;
    using Tizen.TV.Service.SAF;

    /// <summary>
    /// RenderView must run before CreateMsgBox, because it sets osd, parentView and bgView, and
    /// CreateMsgBox reads all three.
    /// </summary>
    internal class CommonPopupView : IBaseView
    {
        /// <summary>
        /// Set from the navigation ParentView; the long-press cancel handler uses it to return
        /// focus to the content grid.
        /// </summary>
        private MainView mainView;

        /// <summary>
        /// Popup layer taken from the main view; bgView is added to it here and removed from it in
        /// DestroyView.
        /// </summary>
        private View parentView;

        /// <summary>
        /// Dimmed overlay that holds the popup; HideView and ShowView toggle it, so the popup hides
        /// and shows with it.
        /// </summary>
        private View bgView;

        private TextLabel strContent;

        private Popup popupCtr;

        /// <summary>
        /// Auto-close timer; it is null while not running, which lets StopTimer and the tick
        /// handler each release it only once.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Must be "oneButton", "twoButton" or "threeButton" to set buttons; any other value leaves
        /// the Popup's default button setup.
        /// </summary>
        private string msgStyle = "";

        /// <summary>
        /// Matched by exact, case-sensitive string equality in KeyEventHandler; the initial empty
        /// string matches no handler.
        /// </summary>
        private string msgDescription = "";

        private string voiceText = "";

        private SubListInfo osd = null;

        private string msgTitle;

        private string msgContentText;

        private string btn1Text;

        private string btn2Text;

        private string btn3Text;

        /// <summary>
        /// RGBA text color for the label, replaced in RenderView; until then every component is
        /// zero.
        /// </summary>
        private float[] color = new float[4];

        /// <summary>
        /// Subscribes to "HidePopup" as soon as the instance exists; DestroyView removes the
        /// subscription.
        /// </summary>
        public CommonPopupView()
        {
            Logger.E("[CommonPopupView] SendToUsbPopupView ");
            EventMediator.On("HidePopup", onHidePopup);
        }

        private void createBG()
        {
            Logger.E("[CommonPopupView] createBG");
            // The null check makes this idempotent: a second RenderView reuses the existing
            // backdrop instead of stacking another.
            if (bgView == null)
            {
                // Covers a 1920x1080 screen from the top-left corner with a dark tint at alpha
                // 0.4, so the content below stays visible but dimmed.
                bgView = new View()
                {
                    Size2D = new Size2D(1920, 1080),
                    Position = new Position(0, 0, 0),
                    ParentOrigin = ParentOrigin.TopLeft,
                    PivotPoint = PivotPoint.TopLeft,
                    BackgroundColor = new Color(0f, 0.1f, 0.1f, 0.4f),
                };
                parentView.Add(bgView);
                // Raising the overlay keeps it above any other children already on the popup
                // layer.
                bgView.RaiseToTop();
            }
        }

        /// <summary>
        /// Button labels come from osd rather than the parameters. bgView must already exist, since
        /// the popup is added to it; calling this before createBG fails at that Add.
        /// </summary>
        public void CreateMsgBox(string popupType, string popupTitle, string popupContent)
        {
            Logger.E("[CommonPopupView] CreateMsgBox popupType = " + popupType);
            Logger.E("[CommonPopupView] CreateMsgBox popupTitle = " + popupTitle);
            Logger.E("[CommonPopupView] CreateMsgBox popupContent =" + popupContent);
            popupCtr = new Popup("C_PopupBasic_WhiteBottom");

            bgView.Add(popupCtr);
            popupCtr.Focusable = true;
            popupCtr.PositionUsesPivotPoint = true;
            popupCtr.ParentOrigin = ParentOrigin.TopLeft;
            popupCtr.PivotPoint = PivotPoint.TopLeft;
            popupCtr.Size2D = new Size2D((int)OSDDefines.CommonPopupWidth, (int)OSDDefines.CommonPopupHeight);
            popupCtr.Position = new Position(OSDDefines.CommonPopupPosX, OSDDefines.CommonPopupPosY, 0);
            popupCtr.TitleText = popupTitle;
            popupCtr.EnlargeType = EnlargeType.SFR;

            // Copied here so KeyEventHandler can choose a button handler when a button is later
            // pressed.
            msgDescription = osd.msgDescription;

            // KeyEvent carries raw key presses; the Back key is handled there separately from
            // button selection.
            popupCtr.KeyEvent += onKeyPressedEvent;

            // Initial focus goes to the last button: index 0 for one button, 1 for two, 2 for
            // three.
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
                // Only this branch is guarded; a failure is logged and construction continues, so
                // the popup may show with its button labels unset.
                try
                {
                    popupCtr.ButtonCount = 2;
                    btn1Text = osd.btn1Text;
                    btn2Text = osd.btn2Text;
                    Logger.E("[CommonPopupView] CreateMsgBox with twoButton btn1Text = " + btn1Text + "，btn2Text = " + btn2Text);
                    popupCtr.SetButtonText(0, btn1Text);
                    popupCtr.SetButtonText(1, btn2Text);
                    popupCtr.FocusedButtonIndex = 1;
                }
                catch(Exception ex)
                {
                    Logger.E("CreateMsgBox with twoButton error =  "+ex.Message);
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
            // PopupEvent carries button selection; FocusChangedEvent speaks each newly focused
            // button.
            popupCtr.PopupEvent += KeyEventHandler;
            popupCtr.FocusChangedEvent += FocusChangedHandler;

            bgView.Add(popupCtr);

            try
            {
                Logger.E("[CommonPopupView] create string content");

                // Centered inside the popup and sized by the OSDDefines content constants.
                strContent = new SAFTextLabel();
                strContent.PositionUsesPivotPoint = true;
                strContent.ParentOrigin = ParentOrigin.Center;
                strContent.PivotPoint = PivotPoint.Center;
                strContent.Position = new Position(0, 0, 0);
                strContent.Size2D = new Size2D((int)(OSDDefines.ContentWidth), (int)(OSDDefines.ContentHeight));
                strContent.MultiLine = true;
                strContent.Text = popupContent;
                strContent.PointSize = 30f;
                strContent.FontFamily = "QuavilorOneUI_400 30px";
                // Uses the color chosen in RenderView: #262626 normally, #ffffff in high-contrast
                // mode.
                strContent.TextColor = new Color(color[0], color[1], color[2], color[3]);
                strContent.VerticalAlignment = VerticalAlignment.Center;
                
                Logger.E(" strContent.LineCount :" + strContent.LineCount);
                // LineCount is read after Text and Size2D are set, so it reflects the wrapped
                // content: one line is centered, and two or more lines align to the start edge.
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
                //set popup focus
                SAFFocusMgr.GetInstance().SetFocus(popupCtr);
                Logger.E("[CommonPopupView] after popupCtrl");  
                // Reads title, content, the focused button's text and the localized button word,
                // joined by commas. In a two-button popup the focus index is 1, so the second
                // button's text is read.
                voiceText = msgTitle + "," + msgContentText + "," + popupCtr.GetButtonText(popupCtr.FocusedButtonIndex) + "," + TextResources.Resources.TV_SID_BUTTON;
                Logger.E("voiceText: " + voiceText);
                Tts.Play(voiceText);

            }
            catch (Exception ex)
            {
                Logger.E("[CommonPopupView] error[" + ex.Message + "]");
            }

            // Kept outside the try, so focus still moves to the popup if label creation throws.
            FocusManager.Instance.SetCurrentFocusView(popupCtr);

            Logger.End("[CommonPopupView] CreateMsgBox ");
        }
        /// <summary>
        /// Acts only on the Back key's Down state and consumes it by returning true; key-up and
        /// every other key return false and pass on.
        /// </summary>
        private bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            Logger.E("[CommonPopupView@onKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);

            if (e.Key.KeyPressedName.Equals("XF86Back")
                && e.Key.State == Key.StateType.Down)
            {
                Logger.E("[CommonPopupView] onKeyPressedEvent exit popup");
                Router.GetInstance().Back();
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Acts only on StateChanged events. It speaks the selected button, then calls the handler
        /// whose description matches msgDescription exactly; an unmatched description gets speech
        /// only. Button indices start at 0.
        /// </summary>
        private void KeyEventHandler(object sender, Popup.PopupEventArgs e)
        {
            Logger.E($"[CommonPopupView.cs]KeyEventHandler e.ButtonIndex[{e.ButtonIndex}]");
            Logger.E("[CommonPopupView.cs]KeyEventHandler msgDescription = " + msgDescription);
            if (e.PopupEventType == Popup.EventType.StateChanged)
            {
                voiceText = popupCtr.GetButtonText(e.ButtonIndex) + TextResources.Resources.TV_SID_BUTTON;
                Logger.E("voiceText: " + voiceText);
                Tts.Play(voiceText);
                if (msgDescription.Equals("usbDeviceCount less then two"))
                {
                    btnClickedEventForLessUsbCount(e.ButtonIndex);
                }
                else if (msgDescription.Equals("filterBy not Record"))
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
        /// With a null viewInfo nothing is built. The parameter is cast to SubListInfo and the
        /// parent to MainView, so any other type throws here. A null or empty content text sends
        /// the router back at once without building any views.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[CommonPopupView] RenderView");
            if (viewInfo == null)
            {
                Logger.E("[CommonPopupView] RenderView viewInfor is null, return");
                return;
            }
            osd = (SubListInfo)viewInfo.navigateViewInfo.Parameter;
            mainView = (MainView)viewInfo.navigateViewInfo.ParentView;
            parentView = mainView.GetPopupBgView();

            if (osd.msgContentText != null && osd.msgContentText != "")
            {
                Logger.E($"[CommonPopupView] RenderView osd.msgContentText = {osd.msgContentText}");
                // Alpha 255 gives fully opaque text; the high-contrast check then replaces the
                // dark gray with white.
                color = Utility.GetInstance().GetColor("#262626", 255);
                if (Utility.GetInstance().Ishightcontrast)
                {
                    color = Utility.GetInstance().GetColor("#ffffff", 255);
                }

                // Must come before CreateMsgBox, which adds the popup to bgView.
                createBG();

                msgTitle = osd.msgTitle;
                msgContentText = osd.msgContentText;
                msgStyle = osd.msgStyle;
                CreateMsgBox(msgStyle, msgTitle, msgContentText);
                // 60000 ms is 60 seconds; on the first tick the popup closes by itself.
                timer = new Timer(60000u);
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
        /// <summary>
        /// Stops, unsubscribes and disposes the timer before going back, so it closes the popup
        /// once; the true return has no further effect because the timer is already stopped.
        /// </summary>
        private bool commonPopupViewTimer_Tick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[CommonPopupView] timer Callback PopupViewTimer_Tick");
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= commonPopupViewTimer_Tick;
                timer.Dispose();
                timer = null;
                Logger.E("[CommonPopupView] stop timer");
            }
            Router.GetInstance().Back();

            return true;
        }

        /// <summary>
        /// Safe to call repeatedly, since a null timer is skipped; DestroyView calls it first.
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
        /// Single-button notice: only index 0 acts, closing the popup.
        /// </summary>
        private void btnClickedEventForNoContent(int btnIndex)
        {
            Logger.E("[CommonPopupView] btnClickedEventForNoContent");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] OK button clicked");
                //pop up popup view
                Router.GetInstance().Back();
            }
        }

        /// <summary>
        /// Only index 0 acts, closing the popup; other indices do nothing.
        /// </summary>
        private void btnClickedEventForSortView(int btnIndex)
        {
            Logger.E("[CommonPopupView] btnClickedEventForSortView");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] OK button clicked");
                //pop up popup view
                Router.GetInstance().Back();
            }
        }

        /// <summary>
        /// Index 0 closes the popup before triggering "ExitMycontentsProcess"; index 1 only closes
        /// it.
        /// </summary>
        private void btnClickedEventForExitMyContent(int btnIndex)
        {
            Logger.E("[CommonPopupView] btnClickedEventForExitMyContent");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] exit button clicked");
                //pop up popup view
                Router.GetInstance().Back();
                Logger.E("[CommonPopupView] to exit myContent");
                EventMediator.Trigger("ExitMycontentsProcess");
            }
            else if (btnIndex == 1)
            {
                Logger.E("[CommonPopupView] button 2 cancel clicked");
                Router.GetInstance().Back();
            }
        }

        /// <summary>
        /// Only the first button acts; it closes the popup.
        /// </summary>
        private void btnClickedEventForPlayUhdItem(int btnIndex)
        {
            Logger.E("[CommonPopupView] btnClickedEventForPlayUhdItem");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] OK button clicked");
                //pop up popup view
                Router.GetInstance().Back();
            }
        }

        /// <summary>
        /// Index 0 closes the popup, triggers "DeleteSelected", then "ExitMultiSelection". Index 1
        /// closes it and triggers only "ExitMultiSelection", so multi-selection ends either way and
        /// items are deleted only on index 0.
        /// </summary>
        private void btnClickedEventForDeleteSelectItems(int btnIndex)
        {
            Logger.E("[CommonPopupView] btnClickedEventForDeleteSelectItems");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] Delete button clicked");
                //pop up popup view
                Router.GetInstance().Back();
                Logger.E("Delete button clicked");
                EventMediator.Trigger("DeleteSelected");
                Logger.E("[CommonPopupView]Trigger DELETE_SELECTED");
                Logger.E("[CommonPopupView]to trigger EXIT_MULTI_SELECTTION");
                EventMediator.Trigger("ExitMultiSelection");
            }
            else if (btnIndex == 1)
            {
                Logger.E("[CommonPopupView] button 2 cancel clicked");
                Router.GetInstance().Back();

                Logger.E("[CommonPopupView] to exit edit mode");
                EventMediator.Trigger("ExitMultiSelection");
            }
        }

        /// <summary>
        /// Only index 0 acts, closing the popup.
        /// </summary>
        private void btnClickedEventForLessUsbCount(int btnIndex)
        {
            Logger.E("[CommonPopupView] btnClickedEventForLessUsbCount");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] button 1 clicked");
                Router.GetInstance().Back();
            }
        }

        /*When current view is not recordcontent,if filter is not record,change filter
         * to record
         */
        private void btnClickedEventForDeleteFilterByNotRecord(int btnIndex)
        {
            // Index 0 closes the popup, hides the footer and folder path views, triggers
            // "FilterChange" with 4, goes back again, then navigates to RecordContentView and
            // EditModeView in that order. One ViewInfo serves both navigations, so the second
            // keeps the first's navigate settings and adds the delete parameter and "Options"
            // focus. Index 1 only closes the popup.
            Logger.E("[CommonPopupView] btnClickedEventForDeleteFilterByNotRecord");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView] button 0 is clicked");
                Router.GetInstance().Back();
                //hide foot view if exits
                Global.GetInstance().MainViewInstance.GetFootView().HideView();

                //hidden folder view if exits
                Global.GetInstance().MainViewInstance.GetFolderPathView().HideView();

                //change filter to record
                EventMediator.Trigger("FilterChange", 4);
                Router.GetInstance().Back();
                ViewInfo viewInfo = new ViewInfo();
                viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                viewInfo.navigateViewInfo.IsReplaceHistory = false;
                viewInfo.navigateViewInfo.ViewType = ViewType.SUB;
                viewInfo.navigateViewInfo.IsDestroyView = true;
                Router.GetInstance().Navigate("RecordContentView", viewInfo);
                Logger.E("[CommonPopupView] enter to edit mode");
                viewInfo.currentViewInfo.focusWidgetID = "Options";
                viewInfo.navigateViewInfo.Parameter = (object)TextResources.Resources.COM_SID_DELETE;
                Router.GetInstance().Navigate("EditModeView", viewInfo);
            }
            else if (btnIndex == 1)
            {
                Logger.E("[CommonPopupView] button 2 cancel clicked");
                //pop up popup view
                Router.GetInstance().Back();
            }
        }


        /// <summary>
        /// Unlike KeyEventHandler, this joins the button text and the button word with a space.
        /// </summary>
        private void FocusChangedHandler(object o, Popup.FocusChangedEventArgs args)
        {
            voiceText = popupCtr.GetButtonText(args.ToIndex) + " " + TextResources.Resources.TV_SID_BUTTON;
            Tts.Play(voiceText);

        }

        /// <summary>
        /// Index 0 closes the popup and triggers "LONG_PRESS_DELETE" then "DELETE_SELECTED". Index
        /// 1 closes it and returns focus to the grid list only when both the content view and its
        /// grid exist.
        /// </summary>
        private void btnClickedEventForLongPress(int btnIndex)
        {
            Logger.E("[CommonPopupView]btnClickedEventForLongPress");
            if (btnIndex == 0)
            {
                Logger.E("[CommonPopupView]delete button clicked");
                Router.GetInstance().Back();
                EventMediator.Trigger("LONG_PRESS_DELETE");
                EventMediator.Trigger("DELETE_SELECTED");
            }
            else if (btnIndex == 1)
            {
                Logger.E("[CommonPopupView]Cancel button clicked");
                Router.GetInstance().Back();
                if (mainView.GetContentView() != null && mainView.GetContentView().GetGridList() != null)
                {
                    // recover focus
                    SAFFocusMgr.GetInstance().SetFocus(mainView.GetContentView().GetGridList().GetList());
                }
                else
                {
                    Logger.E("[CommonPopupView]mainView.GetContentView() is null");
                }
            }
        }

        /// <summary>
        /// Only index 0 acts, closing the version popup.
        /// </summary>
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
        /// The timer is stopped first so its tick cannot call Back after teardown. Views are
        /// removed child-first: label from popup, popup from backdrop, backdrop from the popup
        /// layer. Each field is set to null so a repeat call skips the parts already gone.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[CommonPopupView]DestroyView");
            StopTimer();
            EventMediator.Remove("HidePopup", onHidePopup);
            if (strContent != null)
            {
                this.popupCtr.Remove(strContent);
                strContent.Dispose();
                strContent = null;
                Logger.E("[CommonPopupView] dispose strContent");
            }

            if (popupCtr != null)
            {
                popupCtr.PopupEvent -= KeyEventHandler;
                this.bgView.Remove(this.popupCtr);
                popupCtr.Dispose();
                popupCtr = null;
                Logger.E("[CommonPopupView] dispose popupCtr");
            }

            if (bgView != null)
            {
                this.parentView.Remove(this.bgView);
                bgView.Dispose();
                bgView = null;
                Logger.E("[CommonPopupView] dispose bgView");
            }
        }

        /// <summary>
        /// Hides the backdrop and the popup inside it; the auto-close timer keeps running.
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
        /// Shows the backdrop again if it still exists; nothing is rebuilt.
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
        /// Goes back only while a popup exists, so the event is ignored before CreateMsgBox or
        /// after DestroyView.
        /// </summary>
        private void onHidePopup(object o)
        {
            Logger.E("[CommonPopupView]onHidePopup");
            if (popupCtr != null)
            {
                Router.GetInstance().Back();
            }
        }

    }
}
