/*
 * Shows a modal popup that tracks deletion of the items selected in a ContentViewModel, with
 * progress bars, labels and a Cancel/OK button. RenderView builds the layout and then calls
 * DeleteItem with a callback. That callback re-raises each progress payload as
 * "UpdateProgressBarInfo", and onUpdateProgressBarInfo routes it by selection count to a one-bar
 * or a two-bar updater. Both updaters write the same count, name and handle fields and the same
 * controls. When deletion finishes or fails, the button label switches to OK and a timer closes
 * the popup through the router. A separate five-second timer reads the latest event type and
 * speaks the current state aloud.
 */
using System;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using TextResources;
using LitJson;
using Tizen.Multimedia.Remoting;
using MyContents.Common;
using MyContents.Mainview;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Binding;

namespace MyContents.Browser
{
    /// <summary>
    /// Popup view driven through the IBaseView lifecycle. It subscribes to mediator events when it
    /// is constructed and unsubscribes in DestroyView, so every instance must reach DestroyView to
    /// stop receiving events.
    /// </summary>
    public class DeleteProgressBarView : IBaseView
    {
        private MainView mainView;
        private View parentView;
        /// <summary>
        /// Full-screen dim layer, 1920x1080, attached to the main view's popup background. bgView
        /// is its child, so removing this layer takes the whole popup off screen. It is created
        /// only while null.
        /// </summary>
        private View dimBgView = null;
        private View bgView;
        protected ContentViewModel contentViewModel;
        private string fileName = "";
        private int totalCount = 0;
        /// <summary>
        /// Set only by an ALL_FILE_FINISHED event. While it is false, stopSendAndReturn asks the
        /// model to stop the delete before it navigates back.
        /// </summary>
        private int doneCount = 0;
        private bool deleteFinished = false;
        private SAFTextLabel title;
        private SAFTextLabel subTitle;

        private SAFTextLabel deleteContentNotic;
        private SAFTextLabel labelTotalText;
        private SAFTextLabel labelDoneOfTotal;
        private ProgressBar progressBar;
        private ProgressBar secondProgressBar;
        /// <summary>
        /// Overall progress in whole percent, taken from doneCount/totalCount. Each update
        /// recomputes it before using it.
        /// </summary>
        private uint curValueCheck;
        private SAFButton cancelBtn;
        private DelegateCommand cancelCmd;
        private int percent;
        private double doublePercent;
        private int totalFileSize;
        private int doneFileSize;
        private SAFTextLabel labelDeleteFileName;
        private SAFTextLabel labelDeletePercent;
        /// <summary>
        /// One-shot close timer, started only once deletion ends: 60 s in the two-bar layout, 8 s
        /// in the one-bar layout, and on failure in the two-bar layout. Its tick disposes it before
        /// it navigates back.
        /// </summary>
        private Timer deleteViewTimer = null;
        /// <summary>
        /// Repeating speech timer started in RenderView. It stops itself only after an
        /// ALL_FILE_FINISHED event; in every other case it keeps running until stopTimer.
        /// </summary>
        private Timer fiveSecondsTimer = null;
        /// <summary>
        /// Number of selected items read in RenderView. It picks the layout (more than one item
        /// shows the second bar and the count labels) and the updater that handles events.
        /// </summary>
        private int itemCount;
        /// <summary>
        /// Handle taken from param_share_handle on each update. stopSend passes it back to the
        /// model, so a cancel before the first update passes the default 0.
        /// </summary>
        private int delAgent;
        /// <summary>
        /// Makes sure the initial spoken summary in RenderView plays only on the first render of
        /// this instance.
        /// </summary>
        private bool firstEnter = true;
        private string voiceText = "";
        /// <summary>
        /// RGBA for the title, subtitle and notice labels. It is refilled on each high-contrast
        /// change and read by setTextLableAttribute when the colour key is "colorTitle".
        /// </summary>
        private float[] colorTitle = new float[4];
        /// <summary>
        /// RGBA for the file name, percent and count labels. It is the colour picked for any
        /// non-empty colour key other than "colorTitle".
        /// </summary>
        private float[] color = new float[4];
        /// <summary>
        /// Last "param_event" value received. fiveSecondsTimer_Tick reads it to decide what to
        /// speak.
        /// </summary>
        private int eventType;
        private string deleteCountText = "";
        /// <summary>
        /// Nine-patch frame shown only in high-contrast mode. It swaps opacity with shadow, so
        /// exactly one of the two is visible after createBg or a contrast change.
        /// </summary>
        private ImageView firstLayerBg;
        private PropertyMap firstLayerMap;
        private ImageView shadow;
        /// <summary>
        /// Set by onProcessTerminate so that DestroyView skips the device-list refresh while the
        /// process is ending.
        /// </summary>
        private bool termianteProcess = false;

        /// <summary>
        /// Registers the five handlers at construction, before RenderView runs. An
        /// "UpdateProgressBarInfo" event that arrives before the controls exist is dropped by the
        /// null checks in the updaters.
        /// </summary>
        public DeleteProgressBarView()
        {
            Logger.E("[DeleteProgressBarView!]");
            EventMediator.On("UpdateProgressBarInfo", new _EventHandler(onUpdateProgressBarInfo));
            EventMediator.On("EventTypeHighcontrastChange", new _EventHandler(onHighcontrastChange));
            EventMediator.On("OnPowerChange", new _EventHandler(onPowerOff));
            EventMediator.On("OnDeviceChange", new _EventHandler(onDeviceChage));
            EventMediator.On("OnProcessTerminated", new _EventHandler(onProcessTerminate));
        }

        /// <summary>
        /// Asks the model to stop the delete identified by delAgent with the given suspend value.
        /// It then calls SetNavigation(0) and deselects all items, so the browser returns with an
        /// empty selection.
        /// </summary>
        private void stopSend(int SuspendValue)
        {
            Logger.E("[DeleteProgressBarView] stopSend delAgent = " + delAgent + ", SuspendValue =" + SuspendValue);
            contentViewModel.StopSend(delAgent, SuspendValue);
            contentViewModel.SetNavigation(0);
            contentViewModel.DeSelectAllItems();
        }

        /// <summary>
        /// Shared exit path for Cancel, the Back key, power, device and process events. It stops
        /// the delete only if it has not already finished, then goes back one route.
        /// </summary>
        private void stopSendAndReturn(int SuspendValue)
        {

            Logger.E("[DeleteProgressBarView] stopSendAndReturn, should cancel sending.");
        

            // After ALL_FILE_FINISHED there is nothing left to stop, so only navigation happens.
            if (!deleteFinished)
            {
                Logger.E("[DeleteProgressBarView] to cancel sending ");
                stopSend(SuspendValue);
            }

            // Back() is wrapped so a routing failure is only logged and does not escape from a key
            // or event handler.
            try
            {
                Router.GetInstance().Back();
            }

            catch (Exception e)
            {
                Logger.E("[DeleteProgressBarView]stopSendAndReturn route back error: " + e.Message);
            }
        }
        /// <summary>
        /// del pvr many files, main ui 
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="param"></param>
        private void updateDelTwoProgressBarInfo(int eventType, JsonData param)
        {

            // Handles the layout with more than one selected item. The first bar shows the current
            // file's progress, and the second bar plus labelDoneOfTotal show files done out of
            // total. The common fields are read before the switch on eventType, so every branch
            // sees the latest counts, name and handle.
            Logger.E("[updateDelTwoProgressBarInfo]  eventType: " + eventType);
            Logger.E("[updateDelTwoProgressBarInfo]  param: " + param);
            // Both bars must exist; events that arrive before createProgressBarPopup, or after
            // remove() has nulled the bars, are ignored.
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
            // JsonData casts need these keys to be present with compatible types; this method does
            // not catch a missing or mistyped key.
            totalCount = (int)param["param_share_total_file_count"];
            doneCount = (int)param["param_share_done_file_count"];
            fileName = (string)param["param_share_current_file_name"];
            delAgent = (int)param["param_share_handle"];
            // Returning here keeps the division below from ever running with a zero total.
            if(totalCount == 0)
            {
                Logger.E("[updateDelTwoProgressBarInfo!] totalCount = 0");
                return;
            }
            // Pads non-negative counts to at least two digits, e.g. 5 becomes "05" while 12 stays
            // "12". A negative count is left as it is.
            string doneCountStr = doneCount.ToString();
            if (doneCount >= 0)
            {
                if (doneCountStr.Length < 2)
                {
                    doneCountStr = "0" + doneCountStr;
                }
            }
            // Same two-digit padding for the total, e.g. total 3 gives "03", so the label reads
            // the same way for both numbers.
            string totalCountStr = totalCount.ToString();
            if (totalCountStr.Length < 2)
            {
                totalCountStr = "0" + totalCountStr;
            }
            // Fills the localized "done of total" template by replacing the {0} and {1}
            // placeholders. If the resource is empty, the label gets that empty text.
            deleteCountText = TextResources.TextResources.Resources.COM_TV_SID_MIX_OF;
            Logger.E("[updateDelTwoProgressBarInfo]  deleteCountText :" + deleteCountText);
            if (!string.IsNullOrEmpty(deleteCountText))
            {
                deleteCountText = deleteCountText.Replace("{0}", doneCountStr);
                Logger.E("[onUpdateTwoProgressBarInfo] deleteCountText 1 :" + deleteCountText);
                deleteCountText = deleteCountText.Replace("{1}", totalCountStr);
                Logger.E("[onUpdateTwoProgressBarInfo] deleteCountText 2 :" + deleteCountText);
            }
            if (labelDoneOfTotal != null)
            {
                labelDoneOfTotal.Text = deleteCountText;
                Logger.E("[updateDelTwoProgressBarInfo], labelDoneOfTotal.Text: " + labelDoneOfTotal.Text);
            }
            if (labelDeleteFileName != null)
            {
                labelDeleteFileName.Text = fileName;
            }
            // Overall fraction rounded to two places and then scaled. For example, 1 of 3 gives
            // 0.333…, which rounds to 0.33, so percent is 33; 2 of 3 gives 0.67, so 67.
            doublePercent = doneCount / (totalCount * 1.0);
            doublePercent = Math.Round(doublePercent, 2);
            Logger.E("[updateDelTwoProgressBarInfo] doublePercent = " + doublePercent);
            percent = (int)(doublePercent * 100);
            Logger.E("[updateDelTwoProgressBarInfo] percent = " + percent);
            curValueCheck = (uint)percent;
            Logger.E("[updateDelTwoProgressBarInfo] curValueCheck = " + curValueCheck);
            // Completion: marks the delete finished so later exits skip stopSend, swaps the
            // subtitle for the success text, hides the storage notice and turns Cancel into OK.
            if (eventType == CSFEventType.CSF_EVENT_SHARE_ALL_FILE_FINISHED)
            {
                Logger.E("[updateDelTwoProgressBarInfo] all file are deleted");
                deleteFinished = true;
                if (subTitle != null)
                {
                    subTitle.Text = TextResources.TextResources.Resources.TV_SID_DELETED_SUCCESSFULLY;
                    // Moves the subtitle down by 50 after the notice below it is hidden.
                    subTitle.PositionY += 50;
                    Logger.E("[updateDelTwoProgressBarInfo] all file finished, subTitle.Text = " + subTitle.Text);
                }
                if (deleteContentNotic != null)
                {
                    deleteContentNotic.Hide();
                }
                if (cancelBtn != null)
                {
                    cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_OK;
                    ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
                    Logger.E("change cancelButton text with OK");
                }
                if (labelDeleteFileName != null && fileName != null)
                {
                    labelDeleteFileName.Text = fileName;
                    Logger.E("[updateDelTwoProgressBarInfo] labelDeleteFileName = " + fileName);
                }
                // The current file bar is forced to 100 and the overall bar takes the computed
                // percent; with doneCount equal to totalCount that is also 100.
                progressBar.CurrentValue = 100;
                labelDeletePercent.Text = "100%";
                secondProgressBar.CurrentValue = curValueCheck;
                try
                {
                    contentViewModel.SetNavigation(0);
                }
                catch (Exception e)
                {
                    Logger.E("[updateDelTwoProgressBarInfo] error: " + e.Message);
                }
                // Starts the 60 s auto-close only once, even if the finished event repeats.
                if (deleteViewTimer == null)
                {
                    deleteViewTimer = new Timer((uint)(60 * 1000));
                    deleteViewTimer.Tick += deletePopupViewTimer_Tick;
                    deleteViewTimer.Start();
                }

            }
            else if (eventType == CSFEventType.CSF_EVENT_SHARE_ONE_FILE_FINISHED)
            {
                // A single file has ended, so the file bar is filled to 100% while the overall bar
                // advances. For example, 2 of 4 done sets the second bar to 50.
                Logger.E("[updateDelTwoProgressBarInfo] one is deleted");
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
                Logger.E("[updateDelTwoProgressBarInfo] doneCount: " + doneCount + " totalCount: " + totalCount + " curValueCheck: " + curValueCheck);
                // Only the overall bar is refreshed here; labelDoneOfTotal was already updated
                // above for every event type.
                secondProgressBar.CurrentValue = curValueCheck;
            }
            else if (eventType == CSFEventType.CSF_EVENT_SHARE_FILE_UPDATE)
            {
                Logger.E("CSF_EVENT_SHARE_FILE_UPDATE, param: " + param);
                totalCount = (int)param["param_share_total_file_count"];
                doneCount = (int)param["param_share_done_file_count"];
                fileName = (string)param["param_share_current_file_name"];
                delAgent = (int)param["param_share_handle"];
                // The first bar and its label show the current file's progress, as in the one-file
                // layout; sizes are read as long, since a recording can pass 2 GB.
                long fileSize = long.Parse(param["param_share_current_file_size"].ToString());
                // Per-file byte progress. A zero or negative size skips the update and avoids a
                // division by zero. For example, 750 of 1,000 bytes gives 75, shown as "75%".
                if (fileSize > 0)
                {
                    // Multiplying before dividing keeps whole-percent accuracy in integer
                    // arithmetic, and long holds sizes multiplied by 100 well past the int range.
                    uint filePercent = (uint)(long.Parse(param["param_share_success_file_size"].ToString()) * 100 / fileSize);
                    if (labelDeletePercent != null)
                    {
                        labelDeletePercent.Text = filePercent + "%";
                    }
                    progressBar.CurrentValue = filePercent;
                }
                Logger.E("[DeleteProgressBarView!] with which to update labelDeletePercent: " + labelDeletePercent);
            }
            else if (eventType == CSFEventType.CSF_EVENT_SHARE_FAIL)
            {
                Logger.E("[updateDelOneProgressBarInfo] eventType  = " + eventType + "delete pvr data failed");
                try
                {
                    // On failure, the delete is stopped first and the popup then switches to the
                    // failed text with an OK button. deleteFinished stays false, so a later Back
                    // key or device event calls stopSend again.
                    stopSend(0);
                    if (subTitle != null)
                    {
                        subTitle.Text = TextResources.TextResources.Resources.COM_SID_DELETE_FAILED;
                        // The failed text moves down 30 instead of the success case's 50.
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
                        if (labelDoneOfTotal.Text != null)
                        {
                            Logger.E("[updateDelTwoProgressBarInfo]delete all file finished, labelDoneOfTotal.Text: " + labelDoneOfTotal.Text);
                        }
                    }
                    if (cancelBtn != null)
                    {
                        cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_OK;
                        ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
                        Logger.E("change cancelButton text with OK");
                    }
                    // In the two-bar layout a failure also starts the 60 s auto-close; the one-bar
                    // failure branch does not start a close timer.
                    if (deleteViewTimer == null)
                    {
                        deleteViewTimer = new Timer((uint)(60 * 1000));
                        deleteViewTimer.Tick += deletePopupViewTimer_Tick;
                        deleteViewTimer.Start();
                    }
                }
                catch (Exception e)
                {
                    Logger.E("updateDelTwoProgressBarInfo error: " + e.Message);
                }
            }

        }

        /// <summary>
        /// del pvr one file of main ui
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="param"></param>
        private void updateDelOneProgressBarInfo(int eventType, JsonData param)
        {

            // Handles the layout with a single selected item, where the one bar is used both for
            // byte progress during FILE_UPDATE and for the count ratio on finish events.
            Logger.E("[updateDelOneProgressBarInfo] param" + param);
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
            // Unlike the two-bar path, a bad or missing key here is caught. The fields then keep
            // their previous values, and the totalCount check below decides whether to continue.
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
            Logger.E("[updateDelOneProgressBarInfo!] totalCount:" + totalCount + "doneCount:" + doneCount + "fileName:" + fileName);

            // The zero check also covers the case where the read above failed before any earlier
            // update had set totalCount.
            if (totalCount == 0)
            {
                Logger.E("[updateDelOneProgressBarInfo!] totalCount = 0");
                return;
            }
            if (labelDeleteFileName != null)
            {
                labelDeleteFileName.Text = fileName;
            }
            // Same rounding as the two-bar path. With one item, 0 of 1 gives 0 and 1 of 1 gives
            // 100.
            doublePercent = doneCount / (totalCount * 1.0);
            doublePercent = Math.Round(doublePercent, 2);
            Logger.E("[updateDelOneProgressBarInfo] doublePercent = " + doublePercent);
            percent = (int)(doublePercent * 100);
            Logger.E("[updateDelOneProgressBarInfo] percent" + percent);
            curValueCheck = (uint)percent;
            Logger.E("[updateDelOneProgressBarInfo] curValueCheck = " + curValueCheck);
            if (eventType == CSFEventType.CSF_EVENT_SHARE_ALL_FILE_FINISHED)
            {
                Logger.E("[updateDelOneProgressBarInfo] all file delete eventType = " + eventType);
                // Success path for the single item: same subtitle, notice and button changes as
                // the two-bar case, but it also deselects items here before resetting navigation.
                deleteFinished = true;
                if (null != subTitle)
                {
                    subTitle.Text = TextResources.TextResources.Resources.TV_SID_DELETED_SUCCESSFULLY;
                    subTitle.PositionY += 50;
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
                if (labelDeleteFileName != null)
                {
                    // An empty or null name clears the label, so the label never receives null
                    // text.
                    if (string.IsNullOrEmpty(fileName))
                    {
                        labelDeleteFileName.Text = "";
                        Logger.E("[updateDelOneProgressBarInfo] fileName = null ");
                    }
                    else
                    {
                        labelDeleteFileName.Text = fileName;
                    }
                    Logger.E("[updateDelOneProgressBarInfo] labelDeleteFileName = " + labelDeleteFileName.Text);
                }
                // The bar and label take the count percent, 100 when the single file is done.
                progressBar.CurrentValue = curValueCheck;
                labelDeletePercent.Text = curValueCheck.ToString() + "%";
                Logger.E("[updateDelOneProgressBarInfo] labelDeletePercent.Text: " + labelDeletePercent.Text);
                if (cancelBtn != null)
                {
                    cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_OK;
                    ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
                    Logger.E("cancelBtn.Text = OK ");
                }
                // Model calls are wrapped so a failure here does not stop the close timer below
                // from starting.
                try
                {
                    Logger.E("[updateDelOneProgressBarInfo]SetNavigation");
                    contentViewModel.DeSelectAllItems();
                    contentViewModel.SetNavigation(0);
                }
                catch (Exception e)
                {
                    Logger.E("[updateDelOneProgressBarInfo] set navigation  error: " + e.Message);
                }

                if (deleteViewTimer == null)
                {
                    // A single item closes after 8 s instead of 60 s. The timer is created only
                    // while none is pending.
                    deleteViewTimer = new Timer((uint)(8 * 1000));
                    deleteViewTimer.Tick += deletePopupViewTimer_Tick;
                    deleteViewTimer.Start();
                }

            }
            else if (eventType == CSFEventType.CSF_EVENT_SHARE_ONE_FILE_FINISHED)
            {
                Logger.E("[updateDelOneProgressBarInfo] eventType  = " + eventType);
                if (labelDeleteFileName != null)
                {
                    labelDeleteFileName.Text = fileName;
                }
                // Shows the count percent, which for a single item is 100 once its file is
                // finished.
                progressBar.CurrentValue = curValueCheck;
                labelDeletePercent.Text = curValueCheck.ToString() + "%";
            }
            else if (eventType == CSFEventType.CSF_EVENT_SHARE_FILE_UPDATE)
            {
                Logger.E("[updateDelOneProgressBarInfo]update param = " + param);

                // Byte counts for the current file drive the bar while it is being deleted; the
                // name is refreshed from the same payload.
                totalFileSize = (int)param["param_share_current_file_size"];
                doneFileSize = (int)param["param_share_success_file_size"];
                Logger.E("[updateDelOneProgressBarInfo]doneFileSize = " + doneFileSize);
                Logger.E("[updateDelOneProgressBarInfo]totalFileSize = " + totalFileSize);
                // Float ratio, floored to a whole percent for display. For example, 1,999 of 4,000
                // bytes gives 0.49975, and floor(49.975) is 49, so "49%".
                float percent = (float)(doneFileSize) / (totalFileSize * 1.0f);
                Logger.E("[updateDelOneProgressBarInfo]percent = " + percent);
                Logger.E("[updateDelOneProgressBarInfo] done/total percent = " + percent);

                fileName = (string)param["param_share_current_file_name"];

                if (labelDeleteFileName != null)
                {
                    labelDeleteFileName.Text = fileName;
                }
                if (labelDeletePercent != null)
                {
                    labelDeletePercent.Text = Math.Floor(percent * 100).ToString() + "%";
                }
                if (progressBar != null)
                {
                    progressBar.CurrentValue = (uint)Math.Floor(percent * 100);
                }

            }
            else if (eventType == CSFEventType.CSF_EVENT_SHARE_FAIL)
            {

                Logger.E("[updateDelOneProgressBarInfo] eventType  = " + eventType + "delete pvr data failed");
                try
                {
                    // Stops the delete and shows the failed state with OK. No close timer is
                    // started on this path, so the popup stays until OK or Back.
                    stopSend(0);  
                    if (subTitle != null)
                    {
                        subTitle.Text = TextResources.TextResources.Resources.COM_SID_DELETE_FAILED;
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
                        cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_OK;
                        ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
                        Logger.E("[updateDelOneProgressBarInfo]change cancelButton text with OK");
                    }
                }
                catch (Exception e)
                {
                    Logger.E("[updateDelOneProgressBarInfo]set stopSend & setNavigation  error: " + e.Message);
                }
            }
        }
        /// <summary>
        /// Entry point for every progress payload raised by onUpdateCsfSendData. It stores the
        /// event type for the speech timer and then routes by selection count: 0 or 1 selected goes
        /// to the one-bar updater, 2 or more to the two-bar updater.
        /// </summary>
        private void onUpdateProgressBarInfo(object o)
        {
            JsonData param = (JsonData)o;
            if (param == null)
            {
                Logger.E("[onUpdateProgressBarInfo] param is null, return");
                return;
            }
            Logger.E("[onUpdateProgressBarInfo] param: " + param);
            eventType = (int)param["param_event"];
            Logger.E("[onUpdateProgressBarInfo] eventType = " + eventType);
            // Must agree with createBg and createProgressBarPopup, which use the same itemCount to
            // decide whether the second bar exists on screen.
            if (itemCount < 2)//only del one file
            {
                Logger.E("[onUpdateProgressBarInfo] to delete one pvr file");
                updateDelOneProgressBarInfo(eventType, param);
            }
            else
            {
                Logger.E("[onUpdateProgressBarInfo] to delete more than one pvr file");
                updateDelTwoProgressBarInfo(eventType, param);
            }
        }

        /// <summary>
        /// Callback handed to DeleteItem. It forwards each payload unchanged through the event
        /// mediator to onUpdateProgressBarInfo.
        /// </summary>
        private void onUpdateCsfSendData(JsonData par)
        {

            Logger.E("[onUpdateCsfSendData] JsonData par" + par);
            EventMediator.Trigger("UpdateProgressBarInfo", par);
        }

        /// <summary>
        /// Builds and starts everything, in this order: colours, reading the model from viewInfo,
        /// background, controls, spoken intro, speech timer, and finally DeleteItem. Starting the
        /// delete last means progress events find the controls already built. With a null viewInfo,
        /// nothing is built and no delete starts.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {

            Logger.E("[DeleteProgressBarView]RenderView");
            mainView = Global.GetInstance().MainViewInstance;
            parentView = mainView.GetPopupBgView();
            // Colours are chosen before any label is created, because setTextLableAttribute copies
            // them when it builds each label.
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {

                color = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
                colorTitle = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
            }
            else
            {

                color = MyContentsUtility.GetInstance().GetColor("#262626", 230);
                colorTitle = MyContentsUtility.GetInstance().GetColor("#262626", 255);
            }
            // The parameter must be a ContentViewModel; the cast throws on any other type.
            contentViewModel = null;
            if (viewInfo != null)
            {

                contentViewModel = (ContentViewModel)viewInfo.navigateViewInfo.Parameter;
                itemCount = contentViewModel.GetSelectCount();
                Logger.E("[DeleteProgressBarView.cs]RenderView itemCount = " + itemCount);

                // Background first: createProgressBarPopup adds every control to bgView, which
                // createBg creates.
                createBg(itemCount > 1);
                createProgressBarPopup();
                // Speaks the title, subtitle, notice, wait text and button name once. The null
                // checks leave voiceText empty if any control is missing.
                if (firstEnter)
                {
                    firstEnter = false;
                    if (title != null && subTitle != null && deleteContentNotic != null && cancelBtn != null)
                    {
                        voiceText = title.Text + ", " + subTitle.Text + ", " + deleteContentNotic.Text + ", " + TextResources.TextResources.Resources.COM_SID_PLEASE_WAIT_UPPER + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                    }
                    Logger.I("[DeleteProgressBarView] RenderView voiceText: " + voiceText);
                    Tts.Play(voiceText);
                }
                // Created only while null, so a repeated RenderView does not stack extra speech
                // timers.
                if (fiveSecondsTimer == null)
                {
                    fiveSecondsTimer = new Timer((uint)(5000));
                    fiveSecondsTimer.Tick += fiveSecondsTimer_Tick;
                    fiveSecondsTimer.Start();
                }
                // Starts the deletion; progress comes back through onUpdateCsfSendData.
                contentViewModel.DeleteItem(onUpdateCsfSendData);
                Logger.E("[DeleteProgressBarView] RenderView creat message box end");
            }
            else
            {
                Logger.E("viewInfo is null");
            }
        }
        /// <summary>
        /// Reapplies colours when the contrast mode changes: it recomputes both colour arrays,
        /// toggles frame and shadow, then recolours every label that still exists.
        /// </summary>
        public void onHighcontrastChange(object o)
        {

            Logger.E("[DeleteProgressBarView]onHighcontrastChange");
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {

                color = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
                colorTitle = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);

                // A new nine-patch map is built and shown, and the shadow is hidden, matching what
                // createBg does at start in high-contrast mode.
                if (firstLayerBg != null && shadow != null)
                {
                    Logger.E("[DeleteProgressBarView!] onHighcontrastChange set firstLayerBg");
                    string httstr = ResourceController.GetBrowserImagePath() + "bg/c_popup_title_highcontrast_bg_9patch.png";
                    firstLayerMap = new PropertyMap();
                    MyContentsUtility.GetInstance().SetPropertyMap(firstLayerMap, "NPatch", " ", httstr);
                    firstLayerBg.Image = firstLayerMap;
                    firstLayerBg.Opacity = 1;
                    shadow.Opacity = 0;
                }

            }
            else
            {

                // Normal mode uses #262626 at alpha 230 for body text and 255 for titles; the
                // frame is hidden and the shadow shown again.
                color = MyContentsUtility.GetInstance().GetColor("#262626", 230);
                colorTitle = MyContentsUtility.GetInstance().GetColor("#262626", 255);
                if (firstLayerBg != null && shadow != null)
                {
                    Logger.E("[DeleteProgressBarView!] firstLayerBg false");
                    firstLayerBg.Opacity = 0;
                    shadow.Opacity = 1;
                }

            }
            // Title, subtitle and notice use colorTitle; the remaining labels below use color,
            // matching the keys passed at creation.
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

        /// <summary>
        /// One-shot close: the timer is disposed first, so returning true does not repeat it. The
        /// popup then navigates back and tells the list to refresh through "DeleteUpdate".
        /// </summary>
        private bool deletePopupViewTimer_Tick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[DeleteProgressBarView] timer Callback deletePopupViewTimer_Tick");
            stopDeleteTimer();
            Router.GetInstance().Back();
            updateGridListItemsAfterDelete();
            return true;
        }
        /// <summary>
        /// Every 5 s, rebuilds voiceText from the controls for the last event type and layout, then
        /// speaks it. For an event type not matched below, the previous voiceText is spoken again.
        /// </summary>
        private bool fiveSecondsTimer_Tick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[DeleteProgressBarView] timer Callback fiveSecondsTimer_Tick");

            if (fiveSecondsTimer != null)
            {
                Logger.E("[fiveSecondsTimer_Tick] don't kill timer, eventType: " + eventType);
                try
                {
                    // After completion the summary includes the count label (multiple items) or
                    // the bar value and the percent word (single item). The timer is then stopped,
                    // so this summary is spoken only once.
                    if (eventType == CSFEventType.CSF_EVENT_SHARE_ALL_FILE_FINISHED)
                    {
                        if (itemCount > 1)
                        {
                            if (title != null && subTitle != null && labelDoneOfTotal != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", " + subTitle.Text + ", " + labelDoneOfTotal.Text + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        else
                        {
                            if (title != null && subTitle != null && progressBar != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", " + subTitle.Text + ", " + progressBar.CurrentValue.ToString() + ", " + TextResources.TextResources.Resources.TV_SID_PERCENT + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }

                        Logger.I("[fiveSecondsTimer_Tick]delete all finished voiceText: " + voiceText);
                        stopfiveSecondsTimer();
                        Logger.E("if delete finished, kill five seconds timer");
                    }

                    else if (eventType == CSFEventType.CSF_EVENT_SHARE_FILE_UPDATE)
                    {
                        if (itemCount > 1)
                        {
                            if (title != null && subTitle != null && deleteContentNotic != null && labelDoneOfTotal != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", " + subTitle.Text + ", " + deleteContentNotic.Text + ", " + labelDoneOfTotal.Text + ", " + TextResources.TextResources.Resources.COM_SID_PLEASE_WAIT_UPPER + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        else
                        {
                            if (title != null && subTitle != null && deleteContentNotic != null && progressBar != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", " + subTitle.Text + ", " + deleteContentNotic.Text + ", " + progressBar.CurrentValue.ToString() + ", " + TextResources.TextResources.Resources.TV_SID_PERCENT + ", " + TextResources.TextResources.Resources.COM_SID_PLEASE_WAIT_UPPER + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        Logger.I("[fiveSecondsTimer_Tick] delete update voiceText: " + voiceText);
                    }

                    else if (eventType == CSFEventType.CSF_EVENT_SHARE_FAIL)
                    { 
                        // The failure summary drops the progress value for a single item. Because
                        // the timer is not stopped here, it repeats until the view is destroyed or
                        // Back is pressed.
                        if (itemCount > 1)
                        {
                            if (title != null && subTitle != null && labelDoneOfTotal != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", " + subTitle.Text + ", " + labelDoneOfTotal.Text + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        else
                        {
                            if (title != null && subTitle != null  && cancelBtn != null)
                            {
                                voiceText = title.Text + ", " + subTitle.Text + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        Logger.I("[fiveSecondsTimer_Tick] delete fail voiceText: " + voiceText);
                    }
                    // Any exception from building or speaking the text is only logged, and the
                    // tick still returns true so the timer keeps running.
                    Tts.Play(voiceText);
                }
                catch (Exception e1)
                {
                    Logger.E("Tts play voice text error: " + e1.Message);
                }
            }
            return true;
        }
        /// <summary>
        /// Builds the dim layer and the centered white panel with its shadow and high-contrast
        /// frame. The panel is 558 tall for several items and 478 for one, so its top sits at
        /// (1080-558)/2 = 261 or (1080-478)/2 = 301. It also hooks the Back key handler to the
        /// panel.
        /// </summary>
        private void createBg(bool delMultiple)
        {
            Logger.E("[DeleteProgressBarView]  createBg");
            int popSizeHeight = 0;
            if (delMultiple)
            {
                popSizeHeight = 558;
            }
            else
            {
                popSizeHeight = 478;
            }
            // The dim layer is reused if it already exists, but a new panel is created on each
            // call.
            if (dimBgView == null)
            {
                dimBgView = new View();
                dimBgView.Size2D = new Size2D(1920, 1080);
                dimBgView.Position = new Position(0.0f, 0.0f, 0.0f);
                dimBgView.ParentOrigin = ParentOrigin.TopLeft;
                dimBgView.PivotPoint = PivotPoint.TopLeft;
                dimBgView.BackgroundColor = new Color(0, 0.1f, 0.1f, 0.4f);
                parentView.Add(dimBgView);
                dimBgView.RaiseToTop();
            }
            bgView = new View();
            bgView.Size2D = new Size2D(OSDDefines.DelBgSizeX, popSizeHeight);
            // Horizontally centered using the same arithmetic as the vertical case, on a 1920 wide
            // screen.
            bgView.Position = new Position((1920 - OSDDefines.DelBgSizeX) / 2f, (1080 - popSizeHeight) / 2f, 0);
            bgView.ParentOrigin = ParentOrigin.TopLeft;
            bgView.PivotPoint = PivotPoint.TopLeft;
            bgView.BackgroundColor = Color.White;
            bgView.RaiseToTop();
            dimBgView.Add(bgView);

            shadow = new ImageView();
            shadow.Size2D = new Size2D(OSDDefines.DelBgSizeX, popSizeHeight);
            // The shadow starts 80 below the panel's top and covers the panel's full size.
            shadow.Position = new Position(0, 80, 0);
            shadow.ParentOrigin = ParentOrigin.TopLeft;
            shadow.PivotPoint = PivotPoint.TopLeft;
            shadow.PositionUsesPivotPoint = false;
            shadow.ResourceUrl = ResourceController.GetBrowserImagePath() + "bg/c_listbasic_list_shadow_top.png";
            bgView.Add(shadow);


            // The frame is 48 larger in each dimension and offset by -24, so it extends 24 beyond
            // every edge of the panel. It starts transparent.
            firstLayerBg = new ImageView();
            firstLayerBg.Size2D = new Size2D(OSDDefines.DelBgSizeX + 48, popSizeHeight + 48);
            firstLayerBg.Position = new Position(-24, -24, 0);
            firstLayerBg.Opacity = 0;
            bgView.Add(firstLayerBg);

            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {

                firstLayerMap = new PropertyMap();
                string httstr = ResourceController.GetBrowserImagePath() + "bg/c_popup_title_highcontrast_bg_9patch.png";
                MyContentsUtility.GetInstance().SetPropertyMap(firstLayerMap, "NPatch", " ", httstr);
                firstLayerBg.Image = firstLayerMap;
                shadow.Opacity = 0;
                firstLayerBg.Opacity = 1;
            }
            // Key events arrive here because createProgressBarPopup makes bgView focusable and
            // gives it focus.
            bgView.KeyEvent += onKeyPressedEvent;
        }
        /// <summary>
        /// Applies shared placement, size, font and alignment to a label and adds it to bgView,
        /// which must already exist. A non-label argument is ignored. The colour key "colorTitle"
        /// picks the title colour, any other non-empty key picks the body colour, and an empty key
        /// keeps the default.
        /// </summary>
        private void setTextLableAttribute(
              object o,
              int itemWidth,
              int itemHeight,
              float posX,
              float posY,
              string itemText,
              string itemName,
              float pointSize,
             string fontfamily,
              bool multiline,
              string itemColor,
              VerticalAlignment vertAline,
              HorizontalAlignment horAline)
        {
            Logger.E("[DeleteProgressBarView] setTextLableAttribute");
            SAFTextLabel item = o as SAFTextLabel;
            if (item == null)
            {
                Logger.E("setTextLableAttribute item is null, return");
                return;
            }
            item.PositionUsesPivotPoint = true;
            item.ParentOrigin = ParentOrigin.TopLeft;
            item.PivotPoint = PivotPoint.TopLeft;
            item.Position = new Position(posX, posY, 0.0f);
            item.Size2D = new Size2D(itemWidth, itemHeight);
            item.MultiLine = multiline;
            item.Text = itemText;
            item.PointSize = pointSize;
            item.FontFamily = fontfamily;
            if (!string.IsNullOrEmpty(itemColor))
            {

                if (itemColor.Equals("colorTitle"))
                    item.TextColor = new Color(colorTitle[0], colorTitle[1], colorTitle[2], colorTitle[3]);
                else
                    item.TextColor = new Color(color[0], color[1], color[2], color[3]);

            }
            item.VerticalAlignment = vertAline;
            item.HorizontalAlignment = horAline;
            bgView.Add(item);
        }
        /// <summary>
        /// Creates every control top to bottom. Each row's Y builds on the previous one: the file
        /// name row sits below the notice's actual height, the first bar sits below that row, then
        /// the count row, then the second bar, and the button is placed after whichever bar is the
        /// last visible one. In right-to-left mode each X is mirrored as panel width minus control
        /// width minus left offset.
        /// </summary>
        private void createProgressBarPopup()
        {

            Logger.E("[DeleteProgressBarView]createProgressBarPopup");
            title = new SAFTextLabel();
            setTextLableAttribute(title, OSDDefines.DelBgSizeX, OSDDefines.DelTitleHeight, 0, 0, TextResources.TextResources.Resources.COM_SID_DELETE, "title", 46, "QuavilorOneUI_400 46px", false, "colorTitle", VerticalAlignment.Center, HorizontalAlignment.Center);
            subTitle = new SAFTextLabel();
            setTextLableAttribute(subTitle, OSDDefines.DelSubTitleWidth, OSDDefines.DelSubTitleHeight, OSDDefines.DelSubTitleLeftGap, OSDDefines.DelSubTitlePosY, TextResources.TextResources.Resources.COM_SID_DELETING_KR_PANEL, "subTitle", 30, "QuavilorOneUI_400 30px", false, "colorTitle", VerticalAlignment.Center, HorizontalAlignment.Center);
            deleteContentNotic = new SAFTextLabel();

            // The notice gets double height when its measured text is wider than the label;
            // otherwise it gets one line's height.
            var deleteContentNoticeHeight = 0;
            var deleteContentNoticWith = MyContentsUtility.GetInstance().GetTextWidth(TextResources.TextResources.Resources.TV_SID_TOGETER_NOT_REMOVE_STORAGE_WHILE_USE, (int)deleteContentNotic.PointSize);
            if (deleteContentNoticWith > deleteContentNotic.SizeWidth)
                deleteContentNoticeHeight = 2 * OSDDefines.DelContentNoticeHeight;
            else
                deleteContentNoticeHeight = OSDDefines.DelContentNoticeHeight;

            setTextLableAttribute(deleteContentNotic, OSDDefines.DelSubTitleWidth, deleteContentNoticeHeight, OSDDefines.DelSubTitleLeftGap, OSDDefines.DelContentNoticePosY, TextResources.TextResources.Resources.TV_SID_TOGETER_NOT_REMOVE_STORAGE_WHILE_USE, "deleteContent", 30, "QuavilorOneUI_400 30px", true, "colorTitle", VerticalAlignment.Center, HorizontalAlignment.Center);
            // A single line is centered; wrapped text is left-aligned so the lines start evenly.
            if(deleteContentNotic.LineCount == 1)
            {
                deleteContentNotic.HorizontalAlignment = HorizontalAlignment.Center;
            }
            else
            {
                deleteContentNotic.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            Logger.E("---jdoe-- [DeleteProgressBarView]createProgressBarPopup deleteContentNotic.LineCount = " + deleteContentNotic.LineCount);
            labelDeleteFileName = new SAFTextLabel();
            // Shifting by the notice height moves the name, percent and bar rows down when the
            // notice wraps to two lines.
            setTextLableAttribute(labelDeleteFileName, OSDDefines.DelFileNameWidth, OSDDefines.DelFileNameHeight, OSDDefines.DelSubTitleLeftGap, OSDDefines.DeleteFileNamePosY + deleteContentNotic.SizeHeight, "", "filename", 24, "QuavilorOneUI_400 24px", false, "color", VerticalAlignment.Center, HorizontalAlignment.Begin);
            if (Global.GetInstance().IsReversed)
            {
                labelDeleteFileName.Position = new Position(OSDDefines.DelBgSizeX - OSDDefines.DelFileNameWidth - (OSDDefines.DelBgSizeX - OSDDefines.DelPrgbarWidth) / 2, OSDDefines.DeleteFileNamePosY + deleteContentNotic.SizeHeight, 0);
            }
            else
            {
                labelDeleteFileName.Position = new Position(OSDDefines.DelSubTitleLeftGap, OSDDefines.DeleteFileNamePosY + deleteContentNotic.SizeHeight, 0);
            }
            labelDeletePercent = new SAFTextLabel();
            setTextLableAttribute(labelDeletePercent, OSDDefines.DelPercentWidth, OSDDefines.DelPercentHeight, OSDDefines.DelSubTitleLeftGap, OSDDefines.DeleteFileNamePosY + deleteContentNotic.SizeHeight, "0%", "percent", 24, "QuavilorOneUI_400 24px", false, "color", VerticalAlignment.Center, HorizontalAlignment.End);
            if (Global.GetInstance().IsReversed)
            {
                labelDeletePercent.Position = new Position(OSDDefines.DelBgSizeX - OSDDefines.DelPercentWidth - OSDDefines.DelPercentPosX, OSDDefines.DeleteFileNamePosY + deleteContentNotic.SizeHeight, 0);

            }
            else
            {

                labelDeletePercent.Position = new Position(OSDDefines.DelPercentPosX, OSDDefines.DeleteFileNamePosY + deleteContentNotic.SizeHeight, 0);
            }
            Logger.E("[createProgressBar] create first progressBar");
            progressBar = new ProgressBar("C_ProgressBar_White");
            progressBar.Size2D = new Size2D(OSDDefines.DelPrgbarWidth, OSDDefines.DelPrgbarHeight);
            progressBar.ParentOrigin = ParentOrigin.TopLeft;
            progressBar.PivotPoint = PivotPoint.TopLeft;
            // First bar Y is the name row plus the percent label height plus the gap above the
            // bar. Every row below is measured from this value.
            int posY = (int)(OSDDefines.DeleteFileNamePosY + deleteContentNotic.SizeHeight + OSDDefines.DelPercentHeight + OSDDefines.DelPrgbarUpGap);
            if (Global.GetInstance().IsReversed)
            {
                progressBar.Position = new Position(OSDDefines.DelBgSizeX - OSDDefines.DelPrgbarWidth - OSDDefines.DelPrgbarPosX, posY, 0);
            }
            else
            {
                progressBar.Position = new Position(OSDDefines.DelPrgbarPosX, posY, 0);
            }
            // Both bars use a 0–100 range, so the updaters write whole percents directly.
            progressBar.MaxValue = 100;
            progressBar.MinValue = 0;
            progressBar.CurrentValue = 0;
            bgView.Add(progressBar);
            labelTotalText = new SAFTextLabel();
            setTextLableAttribute(labelTotalText, OSDDefines.DelTotalTextWidth, OSDDefines.DelTotalTextHeight, OSDDefines.DelSubTitleLeftGap, posY + OSDDefines.DelPrgbarHeight + OSDDefines.DelPrgbarDownGap, TextResources.TextResources.Resources.COM_TV_SID_TOTAL, "total", 24, "QuavilorOneUI_400 24px", false, "color", VerticalAlignment.Center, HorizontalAlignment.Begin);
            if (Global.GetInstance().IsReversed)
            {
                labelTotalText.Position = new Position(OSDDefines.DelBgSizeX - OSDDefines.DelTotalTextWidth - OSDDefines.DelPrgbarPosX, posY + OSDDefines.DelPrgbarHeight + OSDDefines.DelPrgbarDownGap, 0);
            }
            else
            {
                labelTotalText.Position = new Position(OSDDefines.DelPrgbarPosX, posY + OSDDefines.DelPrgbarHeight + OSDDefines.DelPrgbarDownGap, 0);
            }
            // Count labels start hidden and are shown below only in the layout with several items.
            labelTotalText.Hide();
            labelDoneOfTotal = new SAFTextLabel();
            setTextLableAttribute(labelDoneOfTotal, OSDDefines.DelDoneOfTotalWidth, OSDDefines.DelDoneOfTotalHeight, OSDDefines.DelDoneOfTotalPosX, posY + OSDDefines.DelPrgbarHeight + OSDDefines.DelPrgbarDownGap, "", "total", 24, "QuavilorOneUI_400 24px", false, "color", VerticalAlignment.Center, HorizontalAlignment.End);
            if (Global.GetInstance().IsReversed)
            {
                labelDoneOfTotal.Position = new Position(OSDDefines.DelBgSizeX - OSDDefines.DelDoneOfTotalWidth - OSDDefines.DelDoneOfTotalPosX, posY + OSDDefines.DelPrgbarHeight + OSDDefines.DelPrgbarDownGap, 0);
            }
            else
            {
                labelDoneOfTotal.Position = new Position(OSDDefines.DelDoneOfTotalPosX, posY + OSDDefines.DelPrgbarHeight + OSDDefines.DelPrgbarDownGap, 0);
            }
            labelDoneOfTotal.Hide();
            Logger.E("[createProgressBar] create first progressBar");
            secondProgressBar = new ProgressBar("C_ProgressBar_White");
            secondProgressBar.Size2D = new Size2D(OSDDefines.DelPrgbarWidth, OSDDefines.DelPrgbarHeight);
            secondProgressBar.ParentOrigin = ParentOrigin.TopLeft;
            secondProgressBar.PivotPoint = PivotPoint.TopLeft;
            // Second bar Y stacks below the first bar, its bottom gap, the count row and another
            // top gap.
            float posY2 = posY + OSDDefines.DelPrgbarHeight + OSDDefines.DelPrgbarDownGap + OSDDefines.DelTotalTextHeight + OSDDefines.DelPrgbarUpGap;
            if (Global.GetInstance().IsReversed)
            {
                secondProgressBar.Position = new Position(OSDDefines.DelBgSizeX - OSDDefines.DelPrgbarWidth - OSDDefines.DelPrgbarPosX, posY2, 0);
            }
            else
            {
                secondProgressBar.Position = new Position(OSDDefines.DelPrgbarPosX, posY2, 0);
            }
            secondProgressBar.MaxValue = 100;
            secondProgressBar.MinValue = 0;
            secondProgressBar.CurrentValue = 0;
            secondProgressBar.Hide();
            bgView.Add(secondProgressBar);

            Logger.E("[DeleteProgressBarView] create cancel button");

            // Button Y is half the space left under the last visible bar (after subtracting the
            // bar and button heights), added to that bar's Y, plus 3. The bar used depends on
            // itemCount, the same choice as the layout.
            cancelBtn = new SAFButton("C_ButtonBasic_WhiteText");
            float btnPosY = 0;
            if (itemCount > 1)
            {
                btnPosY = (bgView.SizeHeight - secondProgressBar.PositionY - OSDDefines.DelPrgbarHeight - OSDDefines.DelBtnHeight) / 2 + secondProgressBar.PositionY + 3;
            }
            else
            {
                btnPosY = (bgView.SizeHeight - progressBar.PositionY - OSDDefines.DelPrgbarHeight - OSDDefines.DelBtnHeight) / 2 + progressBar.PositionY + 3;
            }

            cancelBtn.Position = new Position((OSDDefines.DelBgSizeX - OSDDefines.DelBtnWidth) / 2, btnPosY, 0);
            cancelBtn.PivotPoint = PivotPoint.Center;
            cancelBtn.PositionUsesPivotPoint = false;
            cancelBtn.Size2D = new Size2D(OSDDefines.DelBtnWidth, OSDDefines.DelBtnHeight);
            cancelBtn.Name = "DeleteProgressCancel";
            cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            cancelBtn.Focusable = true;

            /*----for button click-----------------*/
            cancelCmd = new DelegateCommand(OnButtonClicked);
            // Clicks go through the bound command to OnButtonClicked, which acts on the current
            // button text.
            cancelBtn.BindCommand(cancelCmd);

            Logger.E("[DeleteProgressBarView] end create cancel button");
            ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
            bgView.Add(cancelBtn);
            // Final visibility of the second bar and count labels, chosen by the same itemCount
            // threshold as the updaters.
            if (itemCount < 2)
            {
                labelTotalText.Hide();
                labelDoneOfTotal.Hide();
                secondProgressBar.Hide();
            }
            else
            {
                labelTotalText.Show();
                labelDoneOfTotal.Show();
                secondProgressBar.Show();
            }
            // The panel takes key focus so onKeyPressedEvent receives Back, while the SAF focus
            // manager highlights the button.
            bgView.Focusable = true;
            FocusManager.Instance.SetCurrentFocusView(bgView);
            // Placeholder value; the first progress update replaces it before it is read.
            curValueCheck = 25;
            SAFFocusMgr.GetInstance().SetFocus(cancelBtn);
            setFocusRule();
        }
        /// <summary>
        /// Points every direction of the button back to itself, so arrow keys cannot move focus off
        /// the popup.
        /// </summary>
        private void setFocusRule()
        {
            //Just one idem in view, and it can just move in itself.
            SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Down, cancelBtn, false);
            SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Up, cancelBtn, false);
            SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Right, cancelBtn, false);
            SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Left, cancelBtn, false);
        }
        /// <summary>
        /// The button label acts as the state: Cancel before the end stops the delete and goes
        /// back, and OK after success or failure only goes back. In every case the list is told to
        /// refresh afterwards.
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

            // Matches against the localized resource, so the text set on the button and the text
            // compared here must come from the same resources.
            if (button.Text == TextResources.TextResources.Resources.COM_SID_CANCEL)
            {
                Logger.E("cancel button is clicked");
                stopSendAndReturn(0);
                Logger.E("[DeleteProgressBarView] OnButtonClicked, after cancel is clicked, route back");
            }
            else if ((button.Text == TextResources.TextResources.Resources.COM_SID_OK))
            {
                // No stopSend on OK: after success nothing is running, and after failure stopSend
                // has already been called.
                Logger.E("[DeleteProgressBarView] OnButtonClicked, OK button is clicked");
                Router.GetInstance().Back();
                Logger.E("[DeleteProgressBarView] OnButtonClicked, route back");
            }
            // Runs even when the text matches neither label, so a click always triggers a list
            // refresh.
            updateGridListItemsAfterDelete();
        }

        /// <summary>
        /// Raises "DeleteUpdate" with no payload so other views can reload the list. A failure in a
        /// handler is logged and does not propagate.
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
        /// Handles only the Back key on key-down. It stops any pending timers, leaves the same way
        /// Cancel does, and refreshes the list. Returning true consumes the key; other keys fall
        /// through.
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

                    // stopTimer runs only when a close timer exists, so during an active delete
                    // the speech timer is left to DestroyView.
                    if (deleteViewTimer != null)
                    {
                        stopTimer();
                    }
                    stopSendAndReturn(0);
                    updateGridListItemsAfterDelete();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Unhooks and disposes the close timer and nulls it, so its creation checks can start a
        /// new one and a repeated call does nothing.
        /// </summary>
        private void stopDeleteTimer()
        {
            if (deleteViewTimer != null)
            {
                deleteViewTimer.Stop();
                deleteViewTimer.Tick -= deletePopupViewTimer_Tick;
                deleteViewTimer.Dispose();
                deleteViewTimer = null;
            }

        }
        /// <summary>
        /// Same teardown for the speech timer; nulling it also makes the null check inside its tick
        /// fail.
        /// </summary>
        private void stopfiveSecondsTimer()
        {
            if (fiveSecondsTimer != null)
            {
                fiveSecondsTimer.Stop();
                fiveSecondsTimer.Tick -= fiveSecondsTimer_Tick;
                fiveSecondsTimer.Dispose();
                fiveSecondsTimer = null;
            }
        }
        /// <summary>
        /// Stops both timers; DestroyView calls it first so no tick runs against disposed controls.
        /// </summary>
        private void stopTimer()
        {
            Logger.E("[DelelteProgressBarView]StopTimer");
            stopDeleteTimer();
            stopfiveSecondsTimer();
        }

        /// <summary>
        /// Power change leaves with suspend value 1, while the device and process handlers use 0.
        /// </summary>
        public void onPowerOff(object o)
        {
            Logger.E("DelelteProgressBarViewr  onPowerOff ");
            stopSendAndReturn(1);
        }

        /// <summary>
        /// Records the termination before the shared device-change exit, so the later DestroyView
        /// skips GetAllDevice.
        /// </summary>
        private void onProcessTerminate(object o)
        {
            Logger.E(" DeleteProgressBarView onProcessTerminate ");
            termianteProcess = true;
            onDeviceChage(o);
        }

        /// <summary>
        /// A device change cancels any running delete and closes the popup.
        /// </summary>
        private void onDeviceChage(object o)
        {
            Logger.E("delete progress bar  onDeviceChage, to cancel sending");
            stopSendAndReturn(0);
            Logger.E("[DeleteProgressBarView]onDeviceChage route back end ");
        }
        /// <summary>
        /// Hides and disposes the controls and nulls their fields. Any exception is logged inside
        /// the try, so bgView is still disposed after the catch. Once it runs, both updaters return
        /// early because the bars are null.
        /// </summary>
        public void remove()
        {
            try
            {
                if (progressBar != null)
                {
                    Logger.E("[remove]dispose progressBar");
                    progressBar.Hide();
                    progressBar.Dispose();
                    progressBar = null;
                }
                if (secondProgressBar != null)
                {
                    Logger.E("[remove]dispose secondProgressBar");
                    secondProgressBar.Hide();
                    secondProgressBar.Dispose();
                    secondProgressBar = null;
                }
                labelDeleteFileName.Dispose();
                labelDeleteFileName = null;
                labelDeletePercent.Dispose();
                labelDeletePercent = null;
                labelDoneOfTotal.Dispose();
                labelDoneOfTotal = null;
                labelTotalText.Dispose();
                labelTotalText = null;
                if (cancelBtn != null)
                {
                    cancelBtn.Hide();
                    cancelBtn.Dispose();
                    cancelBtn = null;
                }
            }
            catch (Exception e)
            {
                Logger.E("[DeleteProgressBarView]remove error: " + e.Message);
            }

            if (bgView != null)
            {
                bgView.Dispose();
                bgView = null;
            }
            Logger.E("[DeleteProgressBarView] remove end");
        }
        /// <summary>
        /// Only logs; the popup is built in RenderView.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {

            Logger.E("[DeleteProgressBarView] ShowView!");
        }

        public void HideView(ViewInfo viewInfo = null)
        {

            Logger.E("[DeleteProgressBarView] HideView!");

        }

        /// <summary>
        /// Teardown in dependency order: timers first, then the frame map and frame, then the panel
        /// from the dim layer, then the dim layer from the parent. It then unregisters the five
        /// events and refreshes the device list unless the process is terminating.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {

            Logger.E("[DeleteProgressBarView] DestroyView!");
            stopTimer();
            try
            {
                // The map is disposed separately from the frame image view that uses it.
                if (firstLayerMap != null)
                {
                    firstLayerMap.Dispose();
                    firstLayerMap = null;
                }
                if (bgView != null)
                {
                    if (firstLayerBg != null)
                    {
                        bgView.Remove(firstLayerBg);
                        firstLayerBg.Dispose();
                        firstLayerBg = null;
                    }
                    bgView.Hide();
                    // The panel is detached from the dim layer before disposal, and the dim layer
                    // from the parent after it.
                    dimBgView.Remove(bgView);
                    Logger.E("[DeleteProgressBarView] remove bgView!");
                    bgView.Dispose();
                }
                if (dimBgView != null)
                {

                    dimBgView.Hide();
                    parentView.Remove(dimBgView);
                    dimBgView.Dispose();
                }
            }
            catch (Exception e)
            {
                Logger.E("[DeleteProgressBarView] remove dimBgView error: " + e.Message);
            }
            // Each removal builds a new delegate for the same instance method, matching the ones
            // registered in the constructor.
            EventMediator.Remove("UpdateProgressBarInfo", new _EventHandler(onUpdateProgressBarInfo));
            EventMediator.Remove("EventTypeHighcontrastChange", new _EventHandler(onHighcontrastChange));
            EventMediator.Remove("OnPowerChange", new _EventHandler(onPowerOff));
            EventMediator.Remove("OnDeviceChange", new _EventHandler(onDeviceChage));
            EventMediator.Remove("OnProcessTerminated", new _EventHandler(onProcessTerminate));
            Logger.E("[DeleteProgressBarView] DestroyView after delete, repeat get device list, for update device memory in headView");
            // Re-reading the devices lets other views show storage space after the deletion; it is
            // skipped during termination.
            if (!termianteProcess)
            {
                Logger.E("[DeleteProgressBarView] DestroyView , it not terminate progress, update device list");
                DeviceProvider.GetInstance().GetAllDevice();
            }
            Logger.E("[DeleteProgressBarView] DestroyView end");
        }

        /// <summary>
        /// Property change callback; it only logs the property name.
        /// </summary>
        private void Update(object sender, PropertyChangedEventArgs e)
        {

            Logger.E("[DeleteProgressBarView] @PropertyChanged's callback, Update, e.PropertyName = " + e.PropertyName);
        }


        /// <summary>
        /// Resume and pause have no effect on the popup or its timers.
        /// </summary>
        public void ResumeView(ViewInfo viewInfo = null)
        {
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
        }

        /// <summary>
        /// Hides only the panel; the dim layer and timers keep their state.
        /// </summary>
        public void Hide(ViewInfo viewInfo = null)
        {
            Logger.E("[DeleteProgressBarView]HideView");
            if (bgView != null)
            {
                bgView.Hide();
            }
        }
        /// <summary>
        /// Closes with suspend value 1, the same value the power handler passes, stopping the
        /// delete first if it is still running.
        /// </summary>
        private void onHidePopup(object o)
        {
            Logger.E("[DeleteProgressBarView]onHidePopup, to cancel sending");
            stopSendAndReturn(1);

        }
    }
}
