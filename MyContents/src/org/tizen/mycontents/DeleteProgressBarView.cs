/*
 * Shows a modal popup that deletes the items selected in a content view model and tracks their
 * progress, then returns to the previous view. RenderView builds the background and widgets, then
 * starts the deletion with onUpdateCsfSendData as the callback. That callback republishes each
 * update as "UpdateProgressBarInfo", which onUpdateProgressBarInfo routes to a one-item or a
 * multi-item handler based on itemCount. Those handlers share fields such as eventType, delAgent,
 * deleteFinished and the two timers with the key, button, power and device handlers. The
 * constructor subscribes five mediator events and DestroyView removes the same five, so each
 * instance must be destroyed to be unsubscribed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;


using ButtonClickEventArgs = Tizen.TV.NUI.ButtonClickEventArgs;
using LitJson;
using TextResource;
using TextResources;

namespace org.tizen.mycontents
{
    /// <summary>
    /// Lays out one popup with a per-file progress bar and, when more than one item is selected, a
    /// second bar and a done-of-total label. It drives both from event payloads keyed by
    /// "param_share_*" names.
    /// </summary>
    public class DeleteProgressBarView : IBaseView
    {

        /// <summary>
        /// Taken from the global instance in RenderView, and used only to reach the popup
        /// background view that becomes parentView.
        /// </summary>
        MainView mainView;
        View parentView;
        /// <summary>
        /// Root of every widget in the popup; it is added to parentView in createBg and removed
        /// from parentView in DestroyView.
        /// </summary>
        View bgView;
        /// <summary>
        /// Set from the navigation parameter in RenderView. Every cancel path calls StopSend,
        /// SetNavigation and DeSelectAllItems on it, so it must be non-null before any of those
        /// handlers runs.
        /// </summary>
        protected ContentViewModel contentViewModel;
        private SAFTextLabel title;
        private SAFTextLabel subTitle;
        private SAFTextLabel deleteContentNotic;
        private SAFTextLabel labelTotalText;
        private SAFTextLabel labelDoneOfTotal;
        private ProgressBar progressBar = null;
        private ProgressBar secondProgressBar = null;
        /// <summary>
        /// Whole-number percent from 0 to 100, computed from doneCount / totalCount. It feeds the
        /// second bar in the multi-item case and the single bar in the one-item case.
        /// </summary>
        private uint curValueCheck;
        private SAFButton cancelBtn;
        private SAFTextLabel labelDeleteFileName;
        private SAFTextLabel labelDeletePercent;
        private DelegateCommand cancelCmd;
        private int percent;
        private double doublePercent;
        private string fileName = "";
        private int totalFileSize;
        private int doneFileSize;
        private int totalCount = 0;
        private int doneCount = 0;
        /// <summary>
        /// Number of selected items read once in RenderView. It chooses the background height, the
        /// button position, which widgets are shown, which update handler runs and which spoken
        /// text is built; a value below 2 means the one-item layout.
        /// </summary>
        private int itemCount;
        /// <summary>
        /// Handle read from "param_share_handle" on each update and passed back to StopSend when
        /// the deletion is cancelled.
        /// </summary>
        private int delAgent;
        /// <summary>
        /// Last event type received; fiveSecondsTimer_Tick reads it to decide what to announce and
        /// whether to stop announcing.
        /// </summary>
        private int eventType;
        /// <summary>
        /// Set to true only by a "share file complete" event. While it is false, Back, Cancel,
        /// power and device handlers stop the running deletion before leaving.
        /// </summary>
        private bool deleteFinished = false;
        /// <summary>
        /// One-shot auto-close timer created on completion, or on failure with several items. Its
        /// tick goes back and refreshes the list.
        /// </summary>
        private Timer deleteViewTimer = null;
        /// <summary>
        /// Repeating five-second timer that re-reads the popup state aloud; stopTimer and the
        /// completion announcement release it.
        /// </summary>
        private Timer fiveSecondsTimer = null;
        private ImageView firstLayerBg;
        /// <summary>
        /// Makes the opening announcement in RenderView play only on the first render of this
        /// instance.
        /// </summary>
        bool firstEnter = true;
        private string voiceText = "";
        /// <summary>
        /// RGBA components returned by GetColor and read by index 0 to 3. colorTitle is used for
        /// title, subtitle and notice, and color for the smaller labels.
        /// </summary>
        private float[] colorTitle = new float[4];
        private float[] color = new float[4];
        private ImageView shadow;
        private string deleteCountText = "";
        /// <summary>
        /// Set by onProcessTerminate so that DestroyView skips the device-list refresh.
        /// </summary>
        private bool termianteProcess = false;
        /// <summary>
        /// Subscribes the five handlers that DestroyView later removes one for one; progress
        /// updates arrive only through the "UpdateProgressBarInfo" subscription.
        /// </summary>
        public DeleteProgressBarView()
        {
            Logger.E("[DeleteProgressBarView!]");
            EventMediator.On("UpdateProgressBarInfo", onUpdateProgressBarInfo);
            EventMediator.On("EventTypeHighcontrastChange", this.onHighcontrastChange);
            EventMediator.On("OnPowerChange", this.onPowerOff);
            EventMediator.On("OnDeviceChange", this.onDeviceChage);
            EventMediator.On("OnProcessTerminated", this.onProcessTerminate);
        }
        /// <summary>
        /// Handles updates when several items are selected. The first bar shows the current file's
        /// bytes, and the second bar plus labelDoneOfTotal show files done out of total. Every
        /// event first refreshes the counters, file name and count text, then branches on
        /// eventType.
        /// </summary>
        void updateDelTwoProgressBarInfo(int eventType, JsonData param)
        {
            Logger.E("updateDelTwoProgressBarInfo eventType: " + eventType);
            Logger.E("updateDelTwoProgressBarInfo param: " + param);
            // Both bars are created in createProgressBarPopup, so updates that arrive before
            // RenderView has built the widgets are dropped here.
            if (progressBar == null || secondProgressBar == null)
            {
                Logger.E("[updateDelTwoProgressBarInfo] progressBar or secondProgressBar is null");
                return;
            }
            if (param == null)
            {
                Logger.E("[updateDelTwoProgressBarInfo] param is null");
                return;
              
            }

            // These casts are not wrapped in a try here, so a missing or non-integer key throws
            // out of this method to the mediator's caller.
            totalCount = (int)param["param_share_total_file_count"];
            doneCount = (int)param["param_share_done_file_count"];
            fileName = (string)param["param_share_current_file_name"];
            delAgent = (int)param["param_share_handle"];

            // A zero total would make the ratio below undefined, so the event is ignored and the
            // labels keep their previous values.
            if (totalCount == 0)
            {
                Logger.E("[updateDelTwoProgressBarInfo!] totalCount = 0");
                return;
            }
            {
                if (subTitle != null)
                {
                    subTitle.Text = TextResources.Resources.COM_SID_DELETING_KR_PANEL;
                }
                if (deleteContentNotic != null)
                {
                    deleteContentNotic.Text = TextResources.Resources.TV_SID_TOGETER_NOT_REMOVE_STORAGE_WHILE_USE;
                }

                if (labelDeleteFileName != null)
                {
                    labelDeleteFileName.Text = fileName;
                }
                // The resource string is filled in two passes, {0} with the done count and then
                // {1} with the total. With 2 of 5 done, both placeholders become "2" and "5" and
                // the label shows the result.
                deleteCountText = TextResources.Resources.COM_TV_SID_MIX_OF.Replace("{0}", doneCount.ToString());
                Logger.E("[delete more than two]delete all file finished, deleteCountText: " + deleteCountText);
                labelDoneOfTotal.Text = deleteCountText.Replace("{1}", totalCount.ToString());
                Logger.E("[updateDelTwoProgressBarInfo]delete all file finished, labelDoneOfTotal.Text: " + labelDoneOfTotal.Text);
                // Multiplying by 1.0 forces floating-point division. With 1 of 4 done, 0.25 rounds
                // to 0.25, percent becomes 25 and curValueCheck becomes 25. Rounding to two places
                // keeps the later cast from dropping a near-whole value such as 0.2899999.
                doublePercent = doneCount / (totalCount * 1.0);
                doublePercent = Math.Round(doublePercent, 2);
                Logger.E("[updateDelTwoProgressBarInfo] doublePercent = " + doublePercent);
                percent = (int)(doublePercent * 100);
                Logger.E("[updateDelTwoProgressBarInfo] percent = " + percent);
                curValueCheck = (uint)percent;
                Logger.E("[updateDelTwoProgressBarInfo] curValueCheck = " + curValueCheck);

                // Completion: the subtitle switches to the success text, the notice is hidden, and
                // Cancel becomes OK so that OnButtonClicked takes its plain Back branch.
                if (eventType == (int)SealCsf.EventType.CSF_EVENT_TYPE_SHARE_FILE_COMPLETE)
                {
                    Logger.E("eventType = " + eventType + ", all file are deleted");
                    deleteFinished = true;
                    if (null != subTitle)
                    {
                        subTitle.Text = TextResources.Resources.TV_SID_DELETED_SUCCESSFULLY;
                        // Moves the subtitle 30 down on each completion event, from 87 to 117 the
                        // first time, while the notice at 131 is hidden.
                        subTitle.PositionY += 30;
                    }
                    if (deleteContentNotic != null)
                    {
                        deleteContentNotic.Hide();
                    }

                    if (cancelBtn != null)
                    {
                        cancelBtn.Text = TextResources.Resources.COM_SID_OK;
                        ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text); 
                        Logger.E("change cancelButton text with OK");
                    }

                    if (labelDeleteFileName != null && fileName != null)
                    {
                        labelDeleteFileName.Text = fileName;
                        Logger.E("[updateDelTwoProgressBarInfo] labelDeleteFileName = " + fileName);
                    }
                    if (progressBar != null)
                    {
                        // Everything is deleted, so the per-file bar is forced to full rather than
                        // left at the last byte ratio.
                        progressBar.CurrentValue = 100;
                    }
                    labelDeletePercent.Text = "100%";
                        
                    // When done equals total, curValueCheck is 100 here. For example, 5 of 5 gives
                    // 1.0, which becomes 100.
                    secondProgressBar.CurrentValue = curValueCheck;
                    deleteCountText = TextResources.Resources.COM_TV_SID_MIX_OF.Replace("{0}", doneCount.ToString());
                    Logger.E("[updateDelTwoProgressBarInfo]delete all file finished, deleteCountText: " + deleteCountText);
                    labelDoneOfTotal.Text = deleteCountText.Replace("{1}", totalCount.ToString());
                    Logger.E("[updateDelTwoProgressBarInfo]delete all file finished, labelDoneOfTotal.Text: " + labelDoneOfTotal.Text);
               
                    // Navigation reset is guarded so that a view-model failure cannot stop the
                    // auto-close timer below from being created.
                    try
                    {
                        contentViewModel.SetNavigation(0);
                    }
                    catch (Exception e) {
                        Logger.E("[updateDelTwoProgressBarInfo] error: " + e.Message);
                    }
            

                    // Created only when no timer exists, so repeated completion events do not
                    // stack timers. After 60000 ms its tick goes back and refreshes the list.
                    if (deleteViewTimer == null)
                    {
                        deleteViewTimer = new Timer(60000);
                        deleteViewTimer.Tick += deletePopupViewTimer_Tick;
                        deleteViewTimer.Start();
                    }
                }
                else if (eventType == (int)SealCsf.EventType.CSF_EVENT_SHARE_FILE_ALL_UPDATE)
                {
                    if (labelDeleteFileName != null)
                    {
                        labelDeleteFileName.Text = fileName;
                    }
                    if (labelDeletePercent != null)
                    {
                        labelDeletePercent.Text = "100%";
                    }
                    if (progressBar != null)
                    {
                        progressBar.CurrentValue = 100;
                    }
                    if (subTitle != null)
                    {
                        subTitle.Text = TextResources.Resources.COM_SID_DELETING_KR_PANEL;
                    }
                    if (deleteContentNotic != null)
                    {
                        deleteContentNotic.Text = TextResources.Resources.TV_SID_TOGETER_NOT_REMOVE_STORAGE_WHILE_USE;
                    }
                    Logger.E("[updateDelTwoProgressBarInfo] doneCount: " + doneCount + " totalCount: " + totalCount + " curValueCheck: " + curValueCheck);

                    secondProgressBar.CurrentValue = curValueCheck;
                    deleteCountText = TextResources.Resources.COM_TV_SID_MIX_OF.Replace("{0}", doneCount.ToString());
                    Logger.E("[updateDelTwoProgressBarInfo] deleteCountText: " + deleteCountText);
                    labelDoneOfTotal.Text = deleteCountText.Replace("{1}", totalCount.ToString());
                    Logger.E("[updateDelTwoProgressBarInfo] labelDoneOfTotal.Text: " + labelDoneOfTotal.Text);


                } else if (eventType == (int)SealCsf.EventType.CSF_EVENT_SHARE_FILE_UPDATE)
                {
                    Logger.E("CSF_EVENT_SHARE_FILE_UPDATE, param: " + param);
                    totalCount = (int)param["param_share_total_file_count"];
                    doneCount = (int)param["param_share_done_file_count"];
                    fileName = (string)param["param_share_current_file_name"];
                    delAgent = (int)param["param_share_handle"];
                    // Sizes are read as long, since a recording can pass 2 GB.
                    long fileSize = long.Parse(param["param_share_current_file_size"].ToString());
                    // A zero or negative size skips the division entirely, so the bar keeps its
                    // previous value.
                    if (fileSize > 0)
                    {
                        // The multiplication happens before the integer division, so the percent
                        // truncates. For example, 50 of 200 bytes gives 5000 / 200 = 25, and 1 of
                        // 3 gives 33.
                        uint filePercent = (uint)(long.Parse(param["param_share_success_file_size"].ToString()) * 100 / fileSize);
                        if (labelDeletePercent != null)
                        {
                            labelDeletePercent.Text = filePercent + "%";
                        }
                        progressBar.CurrentValue = filePercent;
                    }
                    Logger.E("[DeleteProgressBarView!] with which to update labelDeletePercent: " + labelDeletePercent);
                }
                else if (eventType == (int)SealCsf.EventType.CSF_EVNET_SHARE_FILE_FAIL)
                {
                    Logger.E("[updateDelOneProgressBarInfo] eventType  = " + eventType + "delete pvr data failed");
                    try
                    {
                        // The second argument is 0 on this path; onPowerOff and onHidePopup pass
                        // 1.
                        contentViewModel.StopSend(delAgent, 0);
                        contentViewModel.SetNavigation(0);
                        contentViewModel.DeSelectAllItems();

                        if (subTitle != null)
                        {
                            subTitle.Text = TextResources.Resources.COM_SID_DELETE_FAILED;
                            subTitle.PositionY += 30;
                        }

                        if (deleteContentNotic != null)
                        {
                            deleteContentNotic.Hide();
                        }

                        if (labelDeleteFileName != null)
                        {
                            labelDeleteFileName.Text = fileName;
                            Logger.E("[updateDelOneProgressBarInfo] labelDeleteFileName.Text： " + labelDeleteFileName.Text);
                        }
                        if (labelDoneOfTotal != null)
                        {
                            deleteCountText = TextResources.Resources.COM_TV_SID_MIX_OF.Replace("{0}", doneCount.ToString());
                            Logger.E("[DeleteProgressBarView]delete all file finished, deleteCountText: " + deleteCountText);
                            labelDoneOfTotal.Text = deleteCountText.Replace("{1}", totalCount.ToString());
                            Logger.E("[updateDelTwoProgressBarInfo]delete all file finished, labelDoneOfTotal.Text: " + labelDoneOfTotal.Text);
                            Logger.E("[updateDelTwoProgressBarInfo] labelDoneOfTotal.Text： " + labelDoneOfTotal.Text);
                        }

                        if (cancelBtn != null)
                        {
                            cancelBtn.Text = TextResources.Resources.COM_SID_OK;
                            ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
                            Logger.E("change cancelButton text with OK");
                        }
                        if (deleteViewTimer == null)
                        {
                            deleteViewTimer = new Timer(60000);
                            deleteViewTimer.Tick += deletePopupViewTimer_Tick;
                            deleteViewTimer.Start();
                        }
                    }
                    catch (Exception e) {
                        Logger.E("updateDelTwoProgressBarInfo error: " + e.Message);
                    }
                }
            }

        }
        /// <summary>
        /// Handles updates when fewer than two items are selected. The single bar shows the count
        /// ratio on "all update" and completion, and the byte ratio on per-file updates.
        /// </summary>
        void updateDelOneProgressBarInfo(int eventType, JsonData param)
        {
            Logger.E("[updateDelOneProgressBarInfo] param" + param);
            // Only the first bar is required here; the second bar and the count label stay hidden
            // in this layout.
            if (progressBar == null)
            {
                Logger.E("[updateDelOneProgressBarInfo] progressBar is null");
                return;
            }
            if (param == null)
            {
                Logger.E("[updateDelOneProgressBarInfo] error: param is null");
                return;
            }
            // Unlike the multi-item handler, a failed read is logged and the method carries on
            // with whatever values the fields held before.
            try
            {
                totalCount = (int)param["param_share_total_file_count"];
                doneCount = (int)param["param_share_done_file_count"];
                fileName = (string)param["param_share_current_file_name"];
                delAgent = (int)param["param_share_handle"];
                Logger.E("totalCount = " + totalCount);
            }
            catch (Exception e) 
            {
                Logger.E("Exception  error: " + e.Message);
            }
            Logger.E("[updateDelOneProgressBarInfo!] totalCount:" + totalCount  + "doneCount:" + doneCount  +"fileName:"+fileName);

            // Also returns when the read above failed before totalCount was assigned and the field
            // was still 0.
            if (totalCount == 0)
            {
                Logger.E("[updateDelOneProgressBarInfo!] totalCount = 0");
                return;
            }
            if (labelDeleteFileName != null)
            {
                labelDeleteFileName.Text = fileName;
            }
            // Same rounding as the multi-item handler; with one item, 0 of 1 gives 0 and 1 of 1
            // gives 100.
            doublePercent = doneCount / (totalCount * 1.0);
            doublePercent = Math.Round(doublePercent, 2);
            Logger.E("[updateDelOneProgressBarInfo] doublePercent = " + doublePercent);
            percent = (int)(doublePercent * 100);
            Logger.E("[updateDelOneProgressBarInfo] percent" + percent);
            curValueCheck = (uint)percent;

            Logger.E("[updateDelOneProgressBarInfo] curValueCheck = " + curValueCheck);

            // Completion with one item: the bar shows the count ratio, which is 100 when the
            // single item is done, and auto-close uses the shorter 8000 ms timer.
            if (eventType == (int)SealCsf.EventType.CSF_EVENT_TYPE_SHARE_FILE_COMPLETE)
            {
                Logger.E("all file delete eventType = " + eventType);
                deleteFinished = true;
                if (null != subTitle)
                {
                    subTitle.Text = TextResources.Resources.TV_SID_DELETED_SUCCESSFULLY;
                    subTitle.PositionY += 30;
                    Logger.E("[updateDelOneProgressBarInfo] update positionY ");
                }
                else
                {
                    Logger.E("[updateDelOneProgressBarInfo] subTitle = null ");
                }
                if (deleteContentNotic != null)
                {
                    deleteContentNotic.Hide();
                }

                // An empty or missing name blanks the label instead of leaving the previous file's
                // name.
                if (string.IsNullOrEmpty(fileName))
                {
                    labelDeleteFileName.Text = "";
                    Logger.E("[updateDelOneProgressBarInfo] fileName = null ");
                }
                else
                {
                    labelDeleteFileName.Text = fileName;
                    Logger.E("[updateDelOneProgressBarInfo] labelDeleteFileName = " + fileName);
                }

                progressBar.CurrentValue = curValueCheck;

                labelDeletePercent.Text = curValueCheck.ToString() + "%";

                Logger.E("[updateDelOneProgressBarInfo] labelDeletePercent.Text: " + labelDeletePercent.Text);

                if (cancelBtn != null)
                {
                    cancelBtn.Text = TextResources.Resources.COM_SID_OK;
                    ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
                    Logger.E("cancelBtn.Text = OK ");
                }

                try
                {
                    Logger.E("[updateDelOneProgressBarInfo]SetNavigation");
                    // The selection is cleared before the navigation reset here, the reverse of
                    // the multi-item completion order; both run inside the same try.
                    contentViewModel.DeSelectAllItems();
                    contentViewModel.SetNavigation(0);
                   
                }
                catch (Exception e)
                {
                    Logger.E("[updateDelOneProgressBarInfo] set navigation  error: " + e.Message);                 
                }
                if (deleteViewTimer == null)
                {
                        deleteViewTimer = new Timer(8000);
                        deleteViewTimer.Tick += deletePopupViewTimer_Tick;
                        deleteViewTimer.Start();
                }
            }
            else if (eventType == (int)SealCsf.EventType.CSF_EVENT_SHARE_FILE_ALL_UPDATE)
            {
                Logger.E("[updateDelOneProgressBarInfo] eventType  = " + eventType);

                if (subTitle != null)
                {
                    subTitle.Text = TextResources.Resources.COM_SID_DELETING_KR_PANEL;
                }

                if (deleteContentNotic != null)
                {
                    deleteContentNotic.Text = TextResources.Resources.TV_SID_TOGETER_NOT_REMOVE_STORAGE_WHILE_USE;
                }

                if (labelDeleteFileName != null)
                {
                    labelDeleteFileName.Text = fileName;
                }

                progressBar.CurrentValue = curValueCheck;
                labelDeletePercent.Text = curValueCheck.ToString()+ "%";
            }
            else if (eventType == (int)SealCsf.EventType.CSF_EVENT_SHARE_FILE_UPDATE)
            {
                Logger.E("[updateDelOneProgressBarInfo]update param = " + param);

                if (subTitle != null)
                {
                    subTitle.Text = TextResources.Resources.COM_SID_DELETING_KR_PANEL;
                }

                if (deleteContentNotic != null)
                {
                    deleteContentNotic.Text = TextResources.Resources.TV_SID_TOGETER_NOT_REMOVE_STORAGE_WHILE_USE;
                }

                // These sizes are cast straight to int here, while the multi-item handler parses
                // the same keys as long.
                totalFileSize = (int)param["param_share_current_file_size"];
                doneFileSize = (int)param["param_share_success_file_size"];
                Logger.E("[updateDelOneProgressBarInfo]doneFileSize = " + doneFileSize);
                Logger.E("[updateDelOneProgressBarInfo]totalFileSize = " + totalFileSize);

                // A local float that hides the doublePercent field. With 1 of 3 bytes done it is
                // about 0.333, so the label and the bar both show Floor(33.3) = 33.
                float doublePercent = doneFileSize / (float)(totalFileSize * 1.0);
                Logger.E("[updateDelOneProgressBarInfo]percent = " + doublePercent);
                Logger.E("[updateDelOneProgressBarInfo] done/total percent = " + doublePercent);

                fileName = (string)param["param_share_current_file_name"];
                if (labelDeleteFileName != null)
                {
                    labelDeleteFileName.Text = fileName;
                }
                if (labelDeletePercent != null)
                {
                    labelDeletePercent.Text = System.Math.Floor(doublePercent * 100).ToString() + "%";
                }
                if (progressBar != null)
                {
                    progressBar.CurrentValue = (uint)System.Math.Floor(doublePercent * 100);
                }
            }

            else if (eventType == (int)SealCsf.EventType.CSF_EVNET_SHARE_FILE_FAIL)
            {
                Logger.E("[updateDelOneProgressBarInfo] eventType  = " + eventType + "delete pvr data failed");
                try
                {
                    contentViewModel.StopSend(delAgent, 0);
                    contentViewModel.SetNavigation(0);
                    contentViewModel.DeSelectAllItems();

                    if (subTitle != null)
                    {
                        subTitle.Text = TextResources.Resources.COM_SID_DELETE_FAILED;
                        subTitle.PositionY += 30;
                    }

                    if (deleteContentNotic != null)
                    {
                        deleteContentNotic.Hide();
                    }

                    if (labelDeleteFileName != null)
                    {
                        labelDeleteFileName.Text = fileName;
                        Logger.E("[updateDelOneProgressBarInfo] labelDeleteFileName.Text： " + labelDeleteFileName.Text);
                    }

                    if (cancelBtn != null)
                    {
                        cancelBtn.Text = TextResources.Resources.COM_SID_OK;
                        ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
                        Logger.E("[updateDelOneProgressBarInfo]change cancelButton text with OK");
                    }
                }
                catch (Exception e) {
                    Logger.E("[updateDelOneProgressBarInfo]set stopSend & setNavigation  error: " + e.Message);
                }
            }
        }
        /// <summary>
        /// Entry point for every progress event. It stores the event type for the voice timer and
        /// routes by itemCount: below 2 goes to the one-item handler, and 2 or more goes to the
        /// multi-item handler.
        /// </summary>
        void onUpdateProgressBarInfo(object o)
        {
            // A payload that is not JsonData makes this cast throw; a null payload is logged and
            // ignored.
            JsonData par = (JsonData)o;
            if (par == null)
            {
                Logger.E("[onUpdateProgressBarInfo] param is null, return");
                return;
            }
            Logger.E("[onUpdateProgressBarInfo] param: " + par);
            eventType = (int)par["param_event"];
            Logger.E("[onUpdateProgressBarInfo] eventType = " + eventType);
            if (itemCount < 2)
            {
                Logger.E("[onUpdateProgressBarInfo] to delete one pvr file");
                updateDelOneProgressBarInfo(eventType, par);
            }
            else
            {
                Logger.E("[onUpdateProgressBarInfo] to delete more than one pvr file");
                updateDelTwoProgressBarInfo(eventType, par);
            }
        }
        /// <summary>
        /// Callback handed to DeleteItem in RenderView. It only republishes the payload, so updates
        /// reach onUpdateProgressBarInfo through the mediator subscription made in the constructor.
        /// </summary>
        void onUpdateCsfSendData(JsonData par)
        {
            Logger.E("[onUpdateCsfSendData] JsonData par" + par);
            EventMediator.Trigger("UpdateProgressBarInfo", par);
        }
 
        /// <summary>
        /// Builds the popup and starts the deletion. Colors must be chosen before the widgets are
        /// made because the labels copy them at construction. The background must exist before the
        /// popup widgets are added to it. The deletion is started last, so progress events find the
        /// bars already created.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[DeleteProgressBarView]RenderView");
            mainView = Global.GetInstance().MainViewInstance;

            // The popup's background is added under this view, and DestroyView removes it from the
            // same view.
            parentView = mainView.GetPopupBgView();
            if (Utility.GetInstance().Ishightcontrast)
            {
                color = Utility.GetInstance().GetColor("#ffffff", 255);
                colorTitle = Utility.GetInstance().GetColor("#ffffff", 255);
            }
            else
            {
                color = Utility.GetInstance().GetColor("#262626", 230);
                colorTitle = Utility.GetInstance().GetColor("#262626", 255);
            }

            // Cleared first so that a missing viewInfo leaves no model from an earlier render.
            contentViewModel = null;          
            if (viewInfo != null)
            {
                contentViewModel = (ContentViewModel)viewInfo.navigateViewInfo.Parameter;
                
                // The count is taken before DeleteItem starts, so it reflects the selection at the
                // moment the popup opened.
                itemCount = contentViewModel.GetSelectCount();
                Logger.E("[DeleteProgressBarView.cs]RenderView itemCount = " + itemCount);
                createBg(itemCount > 1);  //maybe more than one file is selected
                createProgressBarPopup();

                if(firstEnter)
                {
                    firstEnter = false;

                    if (title != null && subTitle!= null &&deleteContentNotic != null && cancelBtn != null)
                    {
                          // The spoken line joins the visible texts, a wait prompt and the button
                          // label with commas. It is built only when all four widgets exist;
                          // otherwise the empty default is played.
                          voiceText = title.Text + ", "
                                + subTitle.Text + ", "
                                + deleteContentNotic.Text + ", "
                                + TextResources.Resources.COM_SID_PLEASE_WAIT_UPPER + ", "
                                + cancelBtn.Text + ", "
                                + TextResources.Resources.TV_SID_BUTTON;
                    }

                    Logger.I("[DeleteProgressBarView] RenderView voiceText: " + voiceText);
                    Tts.Play(voiceText);
                }
                // Created only once per instance; it keeps reading the popup state every 5000 ms
                // until completion or stopTimer.
                if (fiveSecondsTimer == null)
                {
                    fiveSecondsTimer = new Timer(5000);
                    fiveSecondsTimer.Tick += fiveSecondsTimer_Tick;
                    fiveSecondsTimer.Start();
                }
                contentViewModel.DeleteItem(onUpdateCsfSendData);

                Logger.E("[DeleteProgressBarView] RenderView creat message box end");

            }
            else
            {
                Logger.E("viewInfo is null");
            }
        }
        /// <summary>
        /// Reapplies colors and background when high contrast toggles. High contrast shows the
        /// nine-patch background layer and hides the shadow, and normal mode does the reverse
        /// through opacity alone. Each label is null-checked, so this is harmless after remove.
        /// </summary>
        public void onHighcontrastChange(object o)
        {
            Logger.E("[DeleteProgressBarView]onHighcontrastChange");
            if (Utility.GetInstance().Ishightcontrast)
            {
                color = Utility.GetInstance().GetColor("#ffffff", 255);
                colorTitle = Utility.GetInstance().GetColor("#ffffff", 255);
                if (firstLayerBg != null && shadow != null)
                {
                    Logger.E("[DeleteProgressBarView!] onHighcontrastChange set firstLayerBg");
                    PropertyMap map = new PropertyMap();
                    map.Add(Visual.Property.Type, new PropertyValue((int)Visual.Type.NPatch));
                    string url = ResourceController.GetBrowserImagePath() + "bg/c_popup_title_highcontrast_bg_9patch.png";
                    map.Add(NpatchImageVisualProperty.URL, new PropertyValue(url));
                    firstLayerBg.Image = map;
                    firstLayerBg.Opacity = 1;
                    shadow.Opacity = 0;
                }
                if (title != null)
                {
                    title.TextColor = new Color(colorTitle[0], colorTitle[1], colorTitle[2], colorTitle[3]);
                }
                if (subTitle != null)
                {
                    subTitle.TextColor = new Color(colorTitle[0], colorTitle[1], colorTitle[2], colorTitle[3]);
                }
                if (deleteContentNotic != null)
                {
                    deleteContentNotic.TextColor = new Color(colorTitle[0], colorTitle[1], colorTitle[2], colorTitle[3]);
                }
                if (labelDeleteFileName != null)
                {
                    labelDeleteFileName.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (labelDeletePercent != null)
                {
                    labelDeletePercent.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (labelTotalText != null)
                {
                    labelTotalText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (labelDoneOfTotal != null)
                {
                    labelDoneOfTotal.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
            }
            else
            {
                color = Utility.GetInstance().GetColor("#262626", 230);
                colorTitle = Utility.GetInstance().GetColor("#262626", 255);
                if (firstLayerBg != null && shadow != null)
                {
                    Logger.E("[DeleteProgressBarView!] firstLayerBg false");
                    firstLayerBg.Opacity = 0;
                    shadow.Opacity = 1;
                }
                if (title != null)
                {
                    title.TextColor = new Color(colorTitle[0], colorTitle[1], colorTitle[2], colorTitle[3]);
                }
                if (subTitle != null)
                {
                    subTitle.TextColor = new Color(colorTitle[0], colorTitle[1], colorTitle[2], colorTitle[3]);
                }
                if (deleteContentNotic != null)
                {
                    deleteContentNotic.TextColor = new Color(colorTitle[0], colorTitle[1], colorTitle[2], colorTitle[3]);
                }
                if (labelDeleteFileName != null)
                {
                    labelDeleteFileName.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (labelDeletePercent != null)
                {
                    labelDeletePercent.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (labelTotalText != null)
                {
                    labelTotalText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (labelDoneOfTotal != null)
                {
                    labelDoneOfTotal.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }

            }
        }
        /// <summary>
        /// Auto-close after completion or failure. The timer is stopped, unhooked and disposed
        /// before going back, so returning true does not make it fire again.
        /// </summary>
        bool deletePopupViewTimer_Tick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[DeleteProgressBarView] timer Callback deletePopupViewTimer_Tick");
            if (deleteViewTimer != null)
            {
                deleteViewTimer.Stop();
                deleteViewTimer.Tick -= deletePopupViewTimer_Tick;
                deleteViewTimer.Dispose();
                deleteViewTimer = null;
                Logger.E("[deletePopupViewTimer_Tick] stop timer");
            }
            Router.GetInstance().Back();
            updateGridListItemsAfterDelete();
            return true;
        }
        /// <summary>
        /// Rebuilds and speaks the popup state every five seconds. The text depends on eventType
        /// and itemCount. When eventType matches none of the three handled types, for example an
        /// "all update" event, the previous voiceText is spoken again.
        /// </summary>
        bool fiveSecondsTimer_Tick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[DeleteProgressBarView] timer Callback fiveSecondsTimer_Tick");
            if (fiveSecondsTimer != null)
            {
                Logger.E("[fiveSecondsTimer_Tick] don't kill timer, eventType: " + eventType);
                try
                {
                    // Completion is announced once more and then the timer is released; update and
                    // failure keep repeating every five seconds.
                    if (eventType == (int)SealCsf.EventType.CSF_EVENT_TYPE_SHARE_FILE_COMPLETE)
                    {
                        if (itemCount > 1)
                        {
                            if (title != null && subTitle != null && labelDoneOfTotal != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", "
                                       + subTitle.Text + ", "
                                       + labelDoneOfTotal.Text + ", "
                                       + cancelBtn.Text + ", "
                                       + TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        else
                        {
                            if (title != null && subTitle != null && progressBar != null && cancelBtn != null)
                            {
                                // The one-item variant speaks the bar's value followed by the
                                // percent word, for example "100" then the percent text.
                                voiceText = title.Text + ", "
                                      + subTitle.Text + ", "
                                      + progressBar.CurrentValue.ToString() + ", "
                                      + TextResources.Resources.TV_SID_PERCENT + ", "
                                      + cancelBtn.Text + ", "
                                      + TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        Logger.I("[fiveSecondsTimer_Tick]delete all finished voiceText: " + voiceText);
                        if (fiveSecondsTimer != null)
                        {
                            fiveSecondsTimer.Stop();
                            fiveSecondsTimer.Tick -= fiveSecondsTimer_Tick;
                            fiveSecondsTimer.Dispose();
                            fiveSecondsTimer = null;
                            Logger.E("if delete finished, kill five seconds timer");
                        }
                    }
                    else if (eventType == (int)SealCsf.EventType.CSF_EVENT_SHARE_FILE_UPDATE)
                    {
                        if (itemCount > 1)
                        {
                            if (title != null && subTitle != null && deleteContentNotic != null && labelDoneOfTotal != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", "
                                        + subTitle.Text + ", "
                                        + deleteContentNotic.Text + ", "
                                        + labelDoneOfTotal.Text + ", "
                                        + TextResources.Resources.COM_SID_PLEASE_WAIT_UPPER + ", "
                                        + cancelBtn.Text + ", "
                                        + TextResources.Resources.TV_SID_BUTTON;
                            }

                        }
                        else
                        {
                            if (title != null && subTitle != null && deleteContentNotic != null && progressBar != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", "
                                       + subTitle.Text + ", "
                                       + deleteContentNotic.Text + ", "
                                       + progressBar.CurrentValue.ToString() + ", "
                                       + TextResources.Resources.TV_SID_PERCENT + ", "
                                      + TextResources.Resources.COM_SID_PLEASE_WAIT_UPPER + ", "
                                       + cancelBtn.Text + ", "
                                       + TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        Logger.I("[fiveSecondsTimer_Tick] delete update voiceText: " + voiceText);
                    }
                    else if (eventType == (int)SealCsf.EventType.CSF_EVNET_SHARE_FILE_FAIL)
                    {
                        if (itemCount > 1)
                        {
                            if (title != null && subTitle != null && labelDoneOfTotal != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", "
                                        + subTitle.Text + ", "
                                        + labelDoneOfTotal.Text + ", "
                                        + cancelBtn.Text + ", "
                                        + TextResources.Resources.TV_SID_BUTTON;
                            }

                        }
                        else
                        {
                            if (title != null && subTitle != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", "
                                   + subTitle.Text + ", "
                                   + cancelBtn.Text + ", "
                                   + TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        Logger.I("[fiveSecondsTimer_Tick] delete fail voiceText: " + voiceText);
                    }
                    // Speaking errors are logged and swallowed, and true keeps the timer running
                    // for the next tick.
                    Tts.Play(voiceText);
                }
                catch (Exception ex) {
                    Logger.E("Tts play voice text error: " + ex.Message);
                }

            }
            return true;
        }
        /// <summary>
        /// Creates the white background centered in a 1920 by 1080 area. It is 558 tall for several
        /// items and 478 for one. For one item, y is (1080 - 478) / 2 = 301.
        /// </summary>
        private void createBg(bool delMultiple)
        {
            Logger.E("[DeleteProgressBarView]  createBg");
            int y;
            if (delMultiple)
            {
                y = 558;
            }
            else
            {
                y = 478;
            }
            bgView = new View
            {
                Size2D = new Size2D(OSDDefines.DelBgSizeX, y),
                Position = new Position((1920 - OSDDefines.DelBgSizeX) / 2.0f, (1080 - y) / 2.0f, 0),
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                BackgroundColor = Color.White,
            };
            bgView.RaiseToTop();
            parentView.Add(bgView);
            // The shadow is drawn 80 below the background top. It is visible in normal mode and
            // hidden in high contrast.
            shadow = new ImageView
            {
                Size2D = new Size2D(OSDDefines.DelBgSizeX, y),
                Position = new Position(-0, 0 + 80, 0),
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                PositionUsesPivotPoint = false,
                ResourceUrl = ResourceController.GetBrowserImagePath() + "bg/c_listbasic_list_shadow_top.png",
            };
            bgView.Add(shadow);
            // 48 wider and taller, and shifted by -24, so the high-contrast frame extends 24
            // pixels past every edge of the background. It starts invisible.
            firstLayerBg = new ImageView
            {
                Size2D = new Size2D(OSDDefines.DelBgSizeX + 48, y + 48),
                Position = new Position(-24, -24, 0),
                Opacity = 0,
            };

            bgView.Add(firstLayerBg);

            if (Utility.GetInstance().Ishightcontrast)
            {
                PropertyMap map = new PropertyMap();
                map.Add(Visual.Property.Type, new PropertyValue((int)Visual.Type.NPatch));
                string url = ResourceController.GetBrowserImagePath() + "bg/c_popup_title_highcontrast_bg_9patch.png";
                map.Add(NpatchImageVisualProperty.URL, new PropertyValue(url));
                firstLayerBg.Image = map;
                shadow.Opacity = 0;
                firstLayerBg.Opacity = 1;
            }

            // Back-key handling is attached to the background, which createProgressBarPopup later
            // gives focus.
            bgView.KeyEvent += onKeyPressedEvent;

        }
        /// <summary>
        /// Adds the title, subtitle, notice, file-name and percent labels, both bars, the total
        /// labels and the button to bgView. It must run after createBg. Positions are mirrored when
        /// Global reports a reversed layout.
        /// </summary>
        private void createProgressBarPopup()
        {
            Logger.E("[DeleteProgressBarView]createProgressBarPopup");
            title = new SAFTextLabel
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(0, 0, 0),
                Size2D = new Size2D(OSDDefines.DelBgSizeX, 79),
                MultiLine = false,
                Text = TextResources.Resources.UID_DELETE,//Delete
                PointSize = 46f,
                FontFamily = "QuavilorOneUI_400 46px",
                TextColor = new Color(colorTitle[0], colorTitle[1], colorTitle[2], colorTitle[3]),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
            };
            bgView.Add(title);

            subTitle = new SAFTextLabel
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(0, 87, 0),
                Size2D = new Size2D(OSDDefines.DelBgSizeX, 44),
                MultiLine = false,
                Text = TextResources.Resources.COM_SID_DELETING_KR_PANEL,
                PointSize = 30f,
                FontFamily = "QuavilorOneUI_400 30px",
                TextColor = new Color(colorTitle[0], colorTitle[1], colorTitle[2], colorTitle[3]),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            bgView.Add(subTitle);

            // Sits at y 131 under the subtitle at 87. Completion and failure hide it.
            deleteContentNotic = new SAFTextLabel
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(0, 131, 0),
                Size2D = new Size2D(810, 44),
                MultiLine = true,
                Text = TextResources.Resources.TV_SID_TOGETER_NOT_REMOVE_STORAGE_WHILE_USE,
                PointSize = 30f,
                FontFamily = "QuavilorOneUI_400 30px",
                TextColor = new Color(colorTitle[0], colorTitle[1], colorTitle[2], colorTitle[3]),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            bgView.Add(deleteContentNotic);

            //progress bar file name
            labelDeleteFileName = new SAFTextLabel
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Size2D = new Size2D(OSDDefines.DelFileNameSizeX, 34),
                MultiLine = false,
                Text = "",
                PointSize = 24f,
                FontFamily = "QuavilorOneUI_400 24px",
                TextColor = new Color(color[0], color[1], color[2], color[3]),
                VerticalAlignment = VerticalAlignment.Center
            };
            // Mirroring rule: x becomes DelBgSizeX - width - x. The name's left edge lines up with
            // the left edge of a centered progress bar, and when reversed its right edge lines up
            // with the bar's right edge.
            if (Global.GetInstance().IsReversed)
            {
                labelDeleteFileName.Position = new Position((OSDDefines.DelBgSizeX - OSDDefines.DelFileNameSizeX - (OSDDefines.DelBgSizeX - OSDDefines.DelPrgbarSizeX) / 2), 215, 0);
                labelDeleteFileName.HorizontalAlignment = HorizontalAlignment.End;
            }
            else {
                labelDeleteFileName.Position = new Position(((OSDDefines.DelBgSizeX - OSDDefines.DelPrgbarSizeX) / 2), 215, 0);
                labelDeleteFileName.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            bgView.Add(labelDeleteFileName);

            // progress bar percent number
            labelDeletePercent = new SAFTextLabel
            {
                PositionUsesPivotPoint = true,
                Size2D = new Size2D(OSDDefines.DelPercentSizeX, 34),
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                PointSize = 24f,
                FontFamily = "QuavilorOneUI_400 24px",
                TextColor = new Color(color[0], color[1], color[2], color[3]),
                MultiLine = false,
                Text = "0%",
                VerticalAlignment = VerticalAlignment.Center
            };
            if (Global.GetInstance().IsReversed)
            {
                labelDeletePercent.Position = new Position(OSDDefines.DelBgSizeX - OSDDefines.DelPercentSizeX - OSDDefines.DelPercentPosX, 215, 0);
                labelDeletePercent.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                labelDeletePercent.Position = new Position(OSDDefines.DelPercentPosX,215, 0);
                labelDeletePercent.HorizontalAlignment = HorizontalAlignment.End;
            }
            bgView.Add(labelDeletePercent);
            //create progress bar      
            Logger.E("[createProgressBar] create first progressBar");
            progressBar = new ProgressBar("C_ProgressBar_White");
            progressBar.Size2D = new Size2D(OSDDefines.DelPrgbarSizeX, OSDDefines.DelPrgbarSizeY);
            progressBar.ParentOrigin = ParentOrigin.TopLeft;
            progressBar.PivotPoint = PivotPoint.TopLeft;
            if (Global.GetInstance().IsReversed)
            {
                progressBar.Position = new Position(OSDDefines.DelBgSizeX - OSDDefines.DelPrgbarSizeX - OSDDefines.DelPrgbarPosX, OSDDefines.DelPrgbarPosY, 0);
            }
            else {
                progressBar.Position = new Position(OSDDefines.DelPrgbarPosX, OSDDefines.DelPrgbarPosY, 0);
            }
            // Bar values are whole percents from 0 to 100, matching curValueCheck and the byte
            // percents set by the update handlers.
            progressBar.MaxValue = 100;
            progressBar.MinValue = 0;
            progressBar.CurrentValue = 0;
            bgView.Add(progressBar);

            labelTotalText = new SAFTextLabel
            {
                PositionUsesPivotPoint = true,
                Size2D = new Size2D(OSDDefines.DelTotalTextSizeX, OSDDefines.DelTotalTextSizeY),
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                PointSize = 24f,
                FontFamily = "QuavilorOneUI_400 24px",
                TextColor = new Color(color[0],color[1], color[2], color[3]),
                MultiLine = false,
                Text = TextResources.Resources.COM_TV_SID_TOTAL,
                VerticalAlignment = VerticalAlignment.Center
            };
            if (Global.GetInstance().IsReversed)
            {
                labelTotalText.Position = new Position(OSDDefines.DelBgSizeX - OSDDefines.DelTotalTextSizeX - OSDDefines.DelTotalTextPosX, OSDDefines.DelTotalTextPosY, 0);
                labelTotalText.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            else {
                labelTotalText.Position = new Position(OSDDefines.DelTotalTextPosX, OSDDefines.DelTotalTextPosY, 0);
                labelTotalText.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            // Created hidden; the itemCount check near the end of this method shows it only for
            // several items.
            labelTotalText.Hide();
            bgView.Add(labelTotalText);

            labelDoneOfTotal = new SAFTextLabel
            {
                PositionUsesPivotPoint = true,
                Size2D = new Size2D(OSDDefines.DelDoneOfTotalSizeX, OSDDefines.DelDoneOfTotalSizeY),
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                PointSize = 24f,
                FontFamily = "QuavilorOneUI_400 24px",
                TextColor = new Color(color[0],color[1], color[2], color[3]),
                MultiLine = false,
                Text = "",
                VerticalAlignment = VerticalAlignment.Center
            };
            if (Global.GetInstance().IsReversed)
            {
                labelDoneOfTotal.Position = new Position(OSDDefines.DelBgSizeX - OSDDefines.DelDoneOfTotalSizeX - OSDDefines.DelDoneOfTotalPosX, OSDDefines.DelDoneOfTotalPosY, 0);
                labelDoneOfTotal.HorizontalAlignment = HorizontalAlignment.End;
            }
            else {
                labelDoneOfTotal.Position = new Position(OSDDefines.DelDoneOfTotalPosX, OSDDefines.DelDoneOfTotalPosY, 0);
                labelDoneOfTotal.HorizontalAlignment = HorizontalAlignment.End;
            }
            labelDoneOfTotal.Hide();
            bgView.Add(labelDoneOfTotal);

                // second progressBar
                Logger.E("[createProgressBar] create first progressBar");
                // Second bar for the count ratio; it is created even for one item and kept hidden
                // there.
                secondProgressBar = new ProgressBar("C_ProgressBar_White");
                secondProgressBar.Size2D = new Size2D(OSDDefines.DelPrgbarSizeX, OSDDefines.DelPrgbarSizeY);
                secondProgressBar.ParentOrigin = ParentOrigin.TopLeft;
                secondProgressBar.PivotPoint = PivotPoint.TopLeft;
                if (Global.GetInstance().IsReversed)
                {
                    secondProgressBar.Position = new Position(OSDDefines.DelBgSizeX - OSDDefines.DelPrgbarSizeX - OSDDefines.DelPrgbar2PosX, OSDDefines.DelPrgbar2PosY, 0);
                }
                else {
                    secondProgressBar.Position = new Position(OSDDefines.DelPrgbar2PosX,OSDDefines.DelPrgbar2PosY, 0);
                }
                secondProgressBar.MaxValue = 100;
                secondProgressBar.MinValue = 0;
                secondProgressBar.CurrentValue = 0;
                secondProgressBar.Hide();
                bgView.Add(secondProgressBar);

            //create cancel button
            Logger.E("[DeleteProgressBarView] create cancel button");
            cancelBtn = new SAFButton("C_ButtonBasic_WhiteText")
            {
                PivotPoint = PivotPoint.Center,
                PositionUsesPivotPoint = false,
                Size2D = new Size2D(300, 80),
            };

            // The button sits 80 lower for several items, matching the 558 versus 478 background
            // heights.
            if (itemCount > 1)
            {
                cancelBtn.Position = new Position((OSDDefines.DelBgSizeX - 300) / 2, 409, 0);
            }
            else
            {
                cancelBtn.Position = new Position((OSDDefines.DelBgSizeX - 300) / 2, 329, 0);
            }
            cancelBtn.Name = "DeleteProgressCancel";
            // OnButtonClicked decides between cancel and close by comparing this text, so the OK
            // relabelling in the update handlers changes what a press does.
            cancelBtn.Text = TextResources.Resources.COM_SID_CANCEL;
            cancelBtn.Focusable = true;
            cancelCmd = new DelegateCommand(OnButtonClicked);
            cancelBtn.BindCommand(cancelCmd);
            Logger.E("[DeleteProgressBarView] end create cancel button");

            ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
            bgView.Add(cancelBtn);

            // Shows the count widgets only when two or more items are selected, matching the
            // routing in onUpdateProgressBarInfo.
            if (itemCount < 2)
            {
                labelTotalText.Hide();
                labelDoneOfTotal.Hide();
                secondProgressBar.Hide();
            }
            else {
                labelTotalText.Show();
                labelDoneOfTotal.Show();
                secondProgressBar.Show();
            }
            // Focus is first given to the background so its key handler gets Back, then moved to
            // the button through the SAF focus manager.
            bgView.Focusable = true;
            FocusManager.Instance.SetCurrentFocusView(bgView);

            curValueCheck = 25;
            SAFFocusMgr.GetInstance().SetFocus(cancelBtn);//set default focus to cancel button.
            setFocusRule();

        }

        /// <summary>
        /// All four directions lead back to the button, so arrow keys cannot move focus out of the
        /// popup.
        /// </summary>
        private void setFocusRule()
        {

            SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Right, cancelBtn, false);
            SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Left, cancelBtn, false);
            SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Up, cancelBtn, false);
            SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Down, cancelBtn, false);
        }

        /// <summary>
        /// Cancel stops the deletion only while it is unfinished; OK just goes back. After either
        /// branch, or when the text matches neither, the list refresh is triggered.
        /// </summary>
        private void OnButtonClicked(object sender, CommandEventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
            {
                Logger.E("[DeleteProgressBarView] OnButtonClicked, button is null, return");
                return;
            }
            Logger.E("[DeleteProgressBarView] OnButtonClicked, button.Text  =" + button.Text);
            if (button.Text == TextResources.Resources.COM_SID_CANCEL) //Cancel button
            {
                Logger.E("cancel button is clicked");
                if (!deleteFinished)
                {
                    contentViewModel.StopSend(delAgent, 0);
                    contentViewModel.SetNavigation(0);
                    contentViewModel.DeSelectAllItems();
                }
                Router.GetInstance().Back();
                Logger.E("[DeleteProgressBarView] OnButtonClicked, after cancel is clicked, route back");
            }
            else if (button.Text == TextResources.Resources.COM_SID_OK) // ok button
            {
                Logger.E("[DeleteProgressBarView] OnButtonClicked, OK button is clicked");
                Router.GetInstance().Back();
                Logger.E("[DeleteProgressBarView] OnButtonClicked, route back");
            }

            updateGridListItemsAfterDelete();

        }
        /// <summary>
        /// Publishes "DeleteUpdate" with no payload so that listeners can refresh their item lists;
        /// an exception is logged instead of thrown.
        /// </summary>
        private void updateGridListItemsAfterDelete()
        {
            Logger.E("[DeleteProgressBarView]updateGridListItemsAfterDelete");
            try
            {
                EventMediator.Trigger("DeleteUpdate", null);

            }
            catch (Exception e)
            {
                Logger.E("[DelelteProgressBarView] refresh,  error: " + e.Message);
            }
        }
        /// <summary>
        /// Acts only on key-down of "XF86Back". It stops the timers, cancels an unfinished
        /// deletion, goes back, refreshes the list and returns true to consume the key; other keys
        /// return false.
        /// </summary>
        private bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            Logger.E("[DelelteProgressBarView]onKeyPressedEvent");
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[DelelteProgressBarView@OonKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);
                if (e.Key.KeyPressedName == "XF86Back")
                {
                    Logger.E("OnKeyPressed exit infoview");
                    // stopTimer is reached only when the auto-close timer exists, and then it also
                    // releases the five-second timer.
                    if (deleteViewTimer != null)
                    {
                        stopTimer();
                    }
                    if (!deleteFinished)
                    {
                        contentViewModel.StopSend(delAgent, 0);
                        contentViewModel.SetNavigation(0);
                        contentViewModel.DeSelectAllItems();
                    }
                    Router.GetInstance().Back();
                    updateGridListItemsAfterDelete();  //refresh list after delete
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Stops, unhooks and disposes both timers and clears the fields, so a second call does
        /// nothing.
        /// </summary>
        private void stopTimer()
        {

            Logger.E("[DelelteProgressBarView]StopTimer");
            if (deleteViewTimer != null)
            {
                deleteViewTimer.Stop();
                deleteViewTimer.Tick -= deletePopupViewTimer_Tick;
                deleteViewTimer.Dispose();
                deleteViewTimer = null;
            }
            if (fiveSecondsTimer != null)
            {
                fiveSecondsTimer.Stop();
                fiveSecondsTimer.Tick -= fiveSecondsTimer_Tick;
                fiveSecondsTimer.Dispose();
                fiveSecondsTimer = null;
            }
        }
        /// <summary>
        /// Power change cancels an unfinished deletion with 1 as StopSend's second argument, then
        /// goes back.
        /// </summary>
        public void onPowerOff(object o)
        {
            Logger.E("DelelteProgressBarViewr  onPowerOff ");
            if (!deleteFinished)
            {
                Logger.E("Delete in progress, should cancel it. ");
                contentViewModel.StopSend(delAgent, 1);
                contentViewModel.SetNavigation(0);
                contentViewModel.DeSelectAllItems();
            }
            Router.GetInstance().Back();
        }

        /// <summary>
        /// Records termination before the device-change path runs, so DestroyView skips the device
        /// refresh.
        /// </summary>
        void onProcessTerminate(object o) 
        {
            Logger.E(" DeleteProgressBarView onProcessTerminate ");
            termianteProcess = true;
            onDeviceChage(o);  //back to last view
        }
        /// <summary>
        /// Cancels an unfinished deletion and goes back. An exception from Back is logged so that
        /// termination handling can continue.
        /// </summary>
        private void onDeviceChage(object o)
        {
            Logger.E("delete progress bar  onDeviceChage ");
            if (!deleteFinished)
            {
                Logger.E("deleting in progress, onDeviceChage should cancel it. ");
                contentViewModel.StopSend(delAgent, 0);
                contentViewModel.SetNavigation(0);
                contentViewModel.DeSelectAllItems();
            }
            try
            {
                Router.GetInstance().Back();
            }
            catch (Exception e) 
            {
                Logger.E("[DeleteProgressBarView]onDeviceChage route back error: " + e.Message);
            }
            Logger.E("[DeleteProgressBarView]onDeviceChage route back end ");
        }
        /// <summary>
        /// Hides and disposes the child widgets and nulls them. Any exception inside the try is
        /// logged, and bgView is still disposed afterwards.
        /// </summary>
        public void remove()
        {
            try
            {
                // These checks rely on the NUI view's implicit conversion to bool instead of a
                // null comparison.
                if (progressBar)
                {
                    Logger.E("[remove]dispose progressBar");
                    this.progressBar.Hide();
                    this.progressBar.Dispose();
                    this.progressBar = null;
                }
                if (secondProgressBar)
                {
                    Logger.E("[remove]dispose secondProgressBar");
                    this.secondProgressBar.Hide();
                    this.secondProgressBar.Dispose();
                    this.secondProgressBar = null;
                }
                this.labelDeleteFileName.Dispose();
                this.labelDeleteFileName = null;
                this.labelDeletePercent.Dispose();
                this.labelDeletePercent = null;
                this.labelDoneOfTotal.Dispose();
                this.labelDoneOfTotal = null;
                this.labelTotalText.Dispose();
                this.labelTotalText = null;
                if (cancelBtn)
                {
                    this.cancelBtn.Hide();
                    this.cancelBtn.Dispose();
                    this.cancelBtn = null;
                }
            }
            catch (Exception e) {
                Logger.E("[DeleteProgressBarView]remove error: " + e.Message);
            }
            if (this.bgView != null)
            {
                this.bgView.Dispose();
                this.bgView = null;
            }
            Logger.E("[DeleteProgressBarView] remove end");
        }
        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[DeleteProgressBarView] ShowView!");
        }
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[DeleteProgressBarView] HideView!");
        }
        /// <summary>
        /// Releases both timers, detaches and disposes the background, and removes the five
        /// constructor subscriptions. Unless the process is terminating, it then asks
        /// DeviceProvider for all devices again.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[DeleteProgressBarView] DestroyView!");
            stopTimer();
            if (bgView != null)
            {
                parentView.Remove(bgView);
                Logger.E("[DeleteProgressBarView] remove bgView!");
                bgView.Dispose();
            }
            EventMediator.Remove("UpdateProgressBarInfo", onUpdateProgressBarInfo);
            EventMediator.Remove("EventTypeHighcontrastChange", this.onHighcontrastChange);
            EventMediator.Remove("OnPowerChange", this.onPowerOff);
            EventMediator.Remove("OnDeviceChange", this.onDeviceChage);
            EventMediator.Remove("OnProcessTerminated", this.onProcessTerminate);
            Logger.E("[DeleteProgressBarView] DestroyView after delete, repeat get device list, for update device memory in headView");
            if (!termianteProcess)
            {
                Logger.E("[DeleteProgressBarView] DestroyView , it not terminate progress, update device list");
                DeviceProvider.GetInstance().GetAllDevice();
            }
            Logger.E("[DeleteProgressBarView] DestroyView end");
        }
        /// <summary>
        /// Only logs the changed property name.
        /// </summary>
        void Update(object sender, PropertyChangedEventArgs e)
        {
            Logger.E("[DeleteProgressBarView] @PropertyChanged's callback, Update, e.PropertyName = " + e.PropertyName);
        }
        public void ResumeView(ViewInfo viewInfo = null)
        {

        }
        public void PauseView(ViewInfo viewInfo = null)
        {

        }
        /// <summary>
        /// Hides the background without disposing it or changing the deletion state.
        /// </summary>
        public void Hide(ViewInfo viewInfo = null)
        {
            Logger.E("[DeleteProgressBarView]HideView");
            if (this.bgView != null)
            {
                this.bgView.Hide();
            }
        }
        /// <summary>
        /// Same cancel-and-back shape as onPowerOff, passing 1 to StopSend when the deletion is
        /// unfinished.
        /// </summary>
        private void onHidePopup(object o)
        {
            Logger.E("[DeleteProgressBarView]onHidePopup");
            if (!deleteFinished)
            {
                Logger.E("Delete in progress, should cancel it. ");
                contentViewModel.StopSend(delAgent, 1);
                contentViewModel.SetNavigation(0);
                contentViewModel.DeSelectAllItems();
            }
            Router.GetInstance().Back();
        }
    }
}
