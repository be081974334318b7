/*
 * Runs the multi-selection edit overlay drawn on top of the main view: a row of select-all,
 * operation and cancel buttons, a guidance strip showing the edit type and the selected count, and
 * an info area for a per-item guide message. The constructor subscribes eight handlers to
 * EventMediator events, through which other views push selection counts, button enable states,
 * guide messages and the initial data summary. DestroyView removes those same eight subscriptions.
 * RenderView must run first: it reads the edit type from the navigation parameter, creates the
 * buttons and then the guidance views, and triggers EnterMultiSelection. The Show, Hide and
 * Destroy methods and most handlers then use the controls it created. Button presses are
 * dispatched by control Name to select-all toggling, play, delete or send-to-USB flows, or leaving
 * the view through the Router.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using TextResources;
using MyContents.Common;
using MyContents.Mainview;
using Tizen.NUI.Binding;
using LitJson;

namespace MyContents.Browser
{
    /// <summary>
    /// View object routed to by the Router for edit mode. It keeps the counts last reported through
    /// events, so the button labels, spoken text and enable states can be rebuilt from them.
    /// </summary>
    public class EditModeView : IBaseView
    {
        /// <summary>
        /// Main view background obtained in RenderView. The button row, guidance strip and info
        /// area are all added to it and removed from it again in DestroyView.
        /// </summary>
        Tizen.NUI.BaseComponents.View parentView = null;
        /// <summary>
        /// Container for the three buttons. The Back-key handler is attached to it.
        /// </summary>
        Tizen.NUI.BaseComponents.View buttonView = null;
        /// <summary>
        /// Strip holding the edit-type label and the selected-count label. It is placed 120 px from
        /// the top of the parent.
        /// </summary>
        Tizen.NUI.BaseComponents.View guidanceView = null;

        /// <summary>
        /// Box that holds ContentText, the guide message shown for an item that cannot be selected.
        /// </summary>
        Tizen.NUI.BaseComponents.View InforAreaView = null;
        /// <summary>
        /// Guide-message label. It stays null until createGuide runs and is set back to null in
        /// DestroyView, which is why every handler that touches it checks for null first.
        /// </summary>
        SAFTextLabel ContentText = null;
        MainView mainView = null;
        /// <summary>
        /// Navigation parameter string. It is compared with the play-selected, delete and
        /// send-to-USB resource texts to choose the operation label, the guide messages and what
        /// the operation button does.
        /// </summary>
        string editType = "";
        /// <summary>
        /// True means the next select-all press selects everything; false means it deselects.
        /// OnButtonClicked flips it, and onUpdateSelectedNum recomputes it from the reported
        /// counts.
        /// </summary>
        bool selectAllFlag = true;
        SAFButton selectButton;
        SAFButton oprationBtn;
        SAFButton cancelBtn;
        /// <summary>
        /// Selected item count and their total size from the latest event. Both are forwarded to
        /// the send-to-USB popup.
        /// </summary>
        int selectCount = 0;
        long size = 0;
        /// <summary>
        /// Total items and upper-folder entries reported by the list. onEditDataReady uses the pair
        /// to tell an empty root from an empty subfolder.
        /// </summary>
        int itemCount = 0;
        int upperFolderCount = 0;
        /// <summary>
        /// Label text for the current mode, set in RenderView. Send mode shows the shorter send
        /// text rather than the full editType string.
        /// </summary>
        string typeText = "";
        SAFTextLabel editTypeTextLabel;
        SAFTextLabel selectedCountTxtLbl;
        /// <summary>
        /// Commands bound to the three buttons. All of them call OnButtonClicked, which tells the
        /// buttons apart by Name.
        /// </summary>
        DelegateCommand selectCmd;
        DelegateCommand operationCmd;
        DelegateCommand cancelCmd;
        /// <summary>
        /// Count of all list entries, upper folder included, from EditDataReady; folderCount
        /// arrives with it.
        /// </summary>
        int totalCount = 0;
        int folderCount = 0;
        int deviceType = -1;
        /// <summary>
        /// Index into filterByText, taken from the foot view's last filter choice; filter holds the
        /// text at that index.
        /// </summary>
        int filterIndex = 0;
        String[] filterByText;
        String filter;
        /// <summary>
        /// Recordings among the items. They are subtracted from the total in delete mode when
        /// deciding whether everything is selected.
        /// </summary>
        int recordingCount = 0;
        /// <summary>
        /// Text last passed to Tts.Play.
        /// </summary>
        string voiceText = "";
        /// <summary>
        /// Stays true until EditDataReady arrives or the cancel button first gains focus. While it
        /// is true, the first cancel focus announces the no-content message.
        /// </summary>
        bool firstEnter = true;
        /// <summary>
        /// Spoken no-content message. It is chosen by whether the current filter is the "all"
        /// filter.
        /// </summary>
        string noContent = "";
        /// <summary>
        /// Localized template whose "{0}" is replaced with the selected count, for example "{0}"
        /// becomes "3" after three items are picked.
        /// </summary>
        string initSelectCountText;
        /// <summary>
        /// RGBA components returned by GetColor and fed directly into a Tizen.NUI.Color.
        /// </summary>
        float[] color = new float[4];
        /// <summary>
        /// Spoken prefix made of the edit-type label plus either the item count or the no-content
        /// message.
        /// </summary>
        string editInfor = "";

        /// <summary>
        /// Registers all event handlers before any control exists. Handlers that can arrive early
        /// (guide message, clear, high contrast) null-check ContentText, but onUpdateSelectedNum
        /// uses selectButton without a check.
        /// </summary>
        public EditModeView()
        {
            Logger.E("[EditModeView!]");
            EventMediator.On("EditUpdateSelectedNum", new _EventHandler(onUpdateSelectedNum));
            EventMediator.On("EditSetButtonEnable", new _EventHandler(onSetButtonEnable));
            EventMediator.On("EditSetButtonDisable", new _EventHandler(onSetButtonDisable));
            EventMediator.On("EditUpdateGuideMsg", new _EventHandler(onUpdatGuideMsg));
            EventMediator.On("ClearGuideInfor", new _EventHandler(onClearGuideInfro));
            EventMediator.On("EventTypeHighcontrastChange", new _EventHandler(onHighcontrastChange));
            EventMediator.On("ExitEdit", new _EventHandler(onExit));
            EventMediator.On("EditDataReady", new _EventHandler(onEditDataReady));

            // The template is loaded once here. createGuide and onUpdateSelectedNum only fill in
            // the number.
            initSelectCountText = TextResources.TextResources.Resources.COM_SID_MIX_SELECTED_ITEMS_KR_ACTIVNESS;
        }
        /// <summary>
        /// Recolours the guide message on a contrast switch: white at alpha 255 in high contrast,
        /// otherwise #262626 at alpha 230. Nothing happens before createGuide or after DestroyView,
        /// because ContentText is then null.
        /// </summary>
        public void onHighcontrastChange(object o)
        {
            if (ContentText != null)
            {
                if (MyContentsUtility.GetInstance().Ishightcontrast)
                {
                    color = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
                    ContentText.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                }
                else
                {
                    color = MyContentsUtility.GetInstance().GetColor("#262626", 230);
                    ContentText.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                }
            }

        }


        /// <summary>
        /// Empties the guide message; the info area itself stays visible.
        /// </summary>
        private void onClearGuideInfro(object o)
        {
            Logger.E("[EditModeView!]OnClearGuideInfro");
            if (ContentText != null) {
                Logger.E("ContentText.Text = " + ContentText.Text);
                ContentText.Text = "";
            }
        }

        /// <summary>
        /// Accessors for other views that need the button controls, for example to set focus on
        /// them. They return null before createButton has run and after DestroyView.
        /// </summary>
        public SAFButton GetSelecButton()
        {
            Logger.E("[GetSelecButton!]"+selectButton);

            return selectButton;
        }

        public SAFButton GetoprationBtn()
        {
            return oprationBtn;
        }

        public SAFButton GetCancelBtn()
        {
            return cancelBtn;
        }


        /// <summary>
        /// Handles EditUpdateSelectedNum, whose payload must be a JsonData carrying the five count
        /// keys. There is no try block here, so a missing or non-numeric field makes the parse
        /// throw out of the handler before anything below runs.
        /// </summary>
        private void onUpdateSelectedNum(object o)
        {

            JsonData data = (JsonData)o;
            Logger.E("[EditModeView!] onUpdateSelectedNum data:" + data);
            selectCount = int.Parse(data["selectItemCount"].ToString());
            size = long.Parse(data["selectTotalSize"].ToString());
            itemCount = int.Parse(data["totalItemCount"].ToString());
            upperFolderCount = int.Parse(data["upfolderCount"].ToString());
            recordingCount = int.Parse(data["recordingCount"].ToString());
            // The operation button is enabled exactly when at least one item is selected, so zero
            // selections always disables it.
            setOprationEnable(selectCount > 0 ? true : false);

            // Refreshes the count label from the template. An empty template leaves the previous
            // text in place.
            if (selectedCountTxtLbl != null)
            {
                if (!string.IsNullOrEmpty(initSelectCountText))
                {
                    selectedCountTxtLbl.Text = initSelectCountText.Replace("{0}", selectCount.ToString());
                }
                Logger.E("[EditModeView]onUpdateSelectedNum selectedCountTxtLbl.Text = " + selectedCountTxtLbl.Text);
            }
            Logger.E("[EditModeView]onUpdateSelectedNum selectCount = " + selectCount + ", itemCount = " + itemCount + ", upperFolderCount = " + upperFolderCount + ", recordingCount = " + recordingCount);
            // Any count update re-enables select-all. selectButton must already exist here, which
            // only holds after createButton.
            if (!selectButton.StateEnable)
            {
                Logger.E("[onUpdateSelectedNum]SelectAll button is disabled, set it enable");
                selectButton.StateEnable = true;
            }

            // In delete mode recordings cannot be selected, so "everything selected" is judged
            // against the remaining items. For example, 10 items with 2 recordings and 8 selected
            // counts as all selected.
            int checkTotalCount = 0;
            if (editType.Equals(TextResources.TextResources.Resources.COM_SID_DELETE))
            {
                checkTotalCount = itemCount - recordingCount;
            }
            else
            {
                checkTotalCount = itemCount;
            }

            Logger.E("[EditModeView]onUpdateSelectedNum checkTotalCount = " + checkTotalCount);

            // With all selected the button offers Deselect All and the flag becomes false.
            // Otherwise, as with 7 of 8 selected, it offers Select All and the flag becomes true.
            // This overrides the guess made in OnButtonClicked.
            if (selectCount == checkTotalCount)
            {
                Logger.E("selected itemCount = total itemCount");
                selectButton.Text = TextResources.TextResources.Resources.COM_SID_DESELECT_ALL;
                ControlVoiceText.SetVoiceText(selectButton, selectButton.Text);
                selectAllFlag = false;
                Logger.E("[EditModeView]onUpdateSelectedNum selectButton.Text:" + selectButton.Text);
            }
            else
            {
                Logger.E("selected itemCount !!!= total itemCount");
                selectButton.Text = TextResources.TextResources.Resources.COM_SID_SELECT_ALL;
                ControlVoiceText.SetVoiceText(selectButton, selectButton.Text);
                selectAllFlag = true;
                Logger.E("[EditModeView]onUpdateSelectedNum selectButton.Text:" + selectButton.Text);
            }
        }



        /// <summary>
        /// Handles EditDataReady, the first summary of the list after entering edit mode. When the
        /// list has nothing selectable, it moves focus to cancel and speaks a summary.
        /// </summary>
        private void onEditDataReady(object o)
        {
            JsonData data = (JsonData)o;
            Logger.E("[EditModeView!] onEditDataReady data:" + data);
            // A null payload is ignored and firstEnter stays true.
            if (data == null)
            {
                Logger.E("[EditModeView!] onEditDataReady data is null, return");
                return;
            }
            // Cleared before parsing, so a later first focus on cancel no longer speaks its own
            // no-content text.
            firstEnter = false;

            // All six fields are parsed in one try block. If one fails, the fields before it hold
            // new values and the ones after keep their previous values.
            try
            {
                selectCount = int.Parse(data["selectItemCount"].ToString());
                size = long.Parse(data["selectTotalSize"].ToString());
                itemCount = int.Parse(data["totalItemCount"].ToString());
                upperFolderCount = int.Parse(data["upfolderCount"].ToString());
                totalCount = int.Parse(data["totalCount"].ToString());
                folderCount = int.Parse(data["folderCount"].ToString());
            }
            catch (Exception e)
            {
                Logger.E("[EditModeView!] onEditDataReady get data error: " + e.Message);
            }

            Logger.E("[EditModeView]onEditDataReady selectCount = " + selectCount + ", itemCount = " + itemCount + ", upperFolderCount = " + upperFolderCount + ", totalCount = " + totalCount + ", folderCount = " + folderCount);
            Logger.I("[onEditDataReady] filter : " + filter);
            // filter was set in RenderView. Without a rendered view it is null and this call
            // throws.
            if (filter.Equals(TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION))
            {
                noContent = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_FOUND;
            }
            else
            {
                noContent = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_SELECT_DIFFERENT_FILTER;
            }
            // Exactly one entry and no upper folder means the root holds a single item. The speech
            // is, for example, "<type>, 1, <item>,<Cancel>,<button>".
            if (totalCount == 1 && upperFolderCount == 0)
            {
                Logger.E("EditModeView onEditDataReady set focus on cancel button in root");
                SAFFocusMgr.GetInstance().SetFocus(cancelBtn);
                if (editTypeTextLabel != null)
                {
                    Logger.E("onEditDataReady  editTypeTextLabel.Text: " + editTypeTextLabel.Text);
                    editInfor = editTypeTextLabel.Text + ", " + totalCount + ", " + TextResources.TextResources.Resources.COM_ITEM;
                }

                Logger.I("onEditDataReady in root only one item, editInfor: " + editInfor);
                voiceText = editInfor + "," + cancelBtn.Text + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                Logger.I("onEditDataReady  in root only one item, voiceText: " + voiceText);
                Tts.Play(voiceText);
            }
            else if (totalCount == 1 && itemCount == 0 && upperFolderCount == 1)
            {
                // One entry that is the upper folder and no items means an empty subfolder. The
                // no-content message is spoken in place of a count.
                Logger.E("EditModeView onEditDataReady set focus on cancel button in subfolder");
                SAFFocusMgr.GetInstance().SetFocus(cancelBtn);
                if (editTypeTextLabel != null)
                {
                    Logger.E("onEditDataReady in subFolder editTypeTextLabel.Text: " + editTypeTextLabel.Text);
                    editInfor = editTypeTextLabel.Text + ", " + noContent + ", ";
                }
                Logger.I("onEditDataReady in subfolder editInfor: " + editInfor);
                voiceText = editInfor + "," + cancelBtn.Text + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                Logger.I("onEditDataReady in subfolder voiceText: " + voiceText);
                Tts.Play(voiceText);
            }
            else if (totalCount == 0 && itemCount == 0 && upperFolderCount == 0)
            {
                // Nothing at all in the root. Any other combination of counts leaves focus where
                // RenderView put it and speaks nothing.
                SAFFocusMgr.GetInstance().SetFocus(cancelBtn);
                if (editTypeTextLabel != null)
                {
                    Logger.E("onEditDataReady in root editTypeTextLabel.Text: " + editTypeTextLabel.Text);
                    editInfor = editTypeTextLabel.Text + ", " + noContent + ", ";
                }
                Logger.I("onEditDataReady in root editInfor: " + editInfor);
                voiceText = editInfor + "," + cancelBtn.Text + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                Logger.I("onEditDataReady in root voiceText: " + voiceText);
                Tts.Play(voiceText);
            }
        }

        /// <summary>
        /// The payload is a button Name as assigned in createButton. Any other string, or a
        /// non-string payload (which becomes null through "as"), matches no branch and is only
        /// logged.
        /// </summary>
        private void onSetButtonEnable(object o)
        {
            string data = o as string;
            if (data == "EditModeView_SelectAll")
            {
                setSelectAllEnable(true);
            }
            else if (data == "EditModeView_Operation")
            {
                setOprationEnable(true);
            }
            else if (data == "EditModeView_Cancel")
            {
                setCancelEnable(true);
            }

            Logger.E("[EditModeView] onSetButtonEnable buttonName = " + data);
        }


        /// <summary>
        /// Mirror of onSetButtonEnable using the same three Names.
        /// </summary>
        private void onSetButtonDisable(object o)
        {
            string data = o as string;
            Logger.E("EditModeView.cs onSetButtonDisable buttonName = " + data);
            if (data == "EditModeView_SelectAll")
            {
                setSelectAllEnable(false);
            }
            else if (data == "EditModeView_Operation")
            {
                setOprationEnable(false);
            }
            else if (data == "EditModeView_Cancel")
            {
                setCancelEnable(false);
            }
        }

        /// <summary>
        /// Chooses the guide text for the focused item's state. The payload is turned into a string
        /// with ToString, so a null payload throws here.
        /// </summary>
        public void onUpdatGuideMsg(object o)
        {
            string type = o.ToString();
            string contentText = "";

            Logger.E("[EditModeView] onUpdatGuideMsg  type = " + type);

            // Play mode shows the cannot-select text only for "DIM". Delete also reacts to
            // "RECORDING", and send reacts to "RECORDING" or "REC". Any other edit type or state
            // clears the message.
            if (editType == TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT)
            {
                Logger.E("EditModeView editType = " + editType);

                if (type.Equals("DIM"))
                {
                    contentText = TextResources.TextResources.Resources.TV_SID_CONTENT_CANNOT_SELECTED;
                }
                else
                {
                    contentText = "";
                }
            }
            else if (editType.Equals(TextResources.TextResources.Resources.COM_SID_DELETE))
            {
                Logger.E("EditModeView editType = " + editType);
                if (type.Equals("DIM"))
                {
                    contentText = TextResources.TextResources.Resources.TV_SID_CONTENT_CANNOT_SELECTED;
                }

                else if (type.Equals("RECORDING"))
                {
                    contentText = TextResources.TextResources.Resources.TV_SID_CONTENT_CANNOT_SELECTED;
                }
                else
                {
                    contentText = "";
                }
            }
            else if (editType.Equals(TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE))
            {
                Logger.E("EditModeView.cs editType = " + editType);
                if (type.Equals("DIM"))
                {
                    contentText = TextResources.TextResources.Resources.TV_SID_CONTENT_CANNOT_SELECTED;
                }
                else if (type.Equals("RECORDING") || type.Equals("REC"))
                {
                    contentText = TextResources.TextResources.Resources.TV_SID_CONTENT_CANNOT_SELECTED;
                }
                else
                {
                    contentText = "";
                }
            }

            // The label switches to two lines of twice the base height only when the measured text
            // is wider than the label. A short message goes back to a single line of the base
            // height.
            if (ContentText != null)
            {
                int textWidth = MyContentsUtility.GetInstance().GetTextWidth(contentText, (int)ContentText.PointSize);
                if (textWidth > ContentText.SizeWidth)
                {
                    ContentText.SizeHeight = 2 * OSDDefines.EditInforContentSizeY;
                    ContentText.MultiLine = true;
                }
                else
                {
                    ContentText.SizeHeight = OSDDefines.EditInforContentSizeY;
                    ContentText.MultiLine = false;
                }
                ContentText.Text = contentText;

                // High contrast forces white at alpha 230. In normal contrast the colour last set
                // by createGuide or onHighcontrastChange is kept.
                if (MyContentsUtility.GetInstance().Ishightcontrast)
                {
                    color = MyContentsUtility.GetInstance().GetColor("#ffffff", 230);
                    ContentText.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                }
            }
        }

        /// <summary>
        /// Builds the whole overlay. It needs a viewInfo whose navigateViewInfo carries the
        /// edit-type string as Parameter and a MainView as ParentView; without a viewInfo it only
        /// logs.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[EditModeView] RenderView");

            // Mode number sent with EnterMultiSelection: 0 play, 1 send, 2 delete.
            int editModeType = 0;
            if (viewInfo != null)
            {
                deviceType = LaunchParamters.GetInstance().DeviceType;
                Logger.I("[EditModeView] RenderView deviceType: " + deviceType);
                if (deviceType == 7)
                {
                    Logger.I("[EditModeView] RenderView PTP modes");
                }
                // Reads the foot view's filter index. An index outside filterByText throws when
                // filter is read.
                filterIndex = MyContents.Common.Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex;
                Logger.I("[EditModeView] RenderView filterIndex: " + filterIndex);
                filterByText = OptionText.GetInstance().getFilterByText();
                Logger.I("[EditModeView] RenderView filterByText: " + filterByText);
                filter = filterByText[filterIndex];
                editType = (string)viewInfo.navigateViewInfo.Parameter;
                // An unrecognised edit type is treated as play. It gets the play label and mode 0,
                // and createButton gives the operation button the play text by default.
                if (editType == TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT)
                {
                    typeText = TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
                    editModeType = 0;
                }
                else if (editType == TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE)
                {
                    typeText = TextResources.TextResources.Resources.COM_SID_SEND;
                    editModeType = 1;
                }
                else if (editType == TextResources.TextResources.Resources.COM_SID_DELETE)
                {
                    typeText = TextResources.TextResources.Resources.COM_SID_DELETE;
                    editModeType = 2;
                }
                else
                {
                    typeText = TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
                    editModeType = 0;
                }
                // If the parent is not a MainView, the method returns before any control is
                // created. Later calls to ShowView, HideView or DestroyView then meet null views.
                mainView = viewInfo.navigateViewInfo.ParentView as MainView;
                if (mainView == null)
                {
                    Logger.E("[EditModeView] RenderView mainView is null, return");
                    return;
                }
                // Registers this instance on the main view before the controls are built.
                mainView.EditModeView = this;
                parentView = mainView.GetBgView();
                // Buttons are created before the guidance views. A failure while creating them is
                // logged and the guidance views are still built.
                try
                {
                    createButton();
                }
                catch (Exception e)
                {
                    Logger.E("[EditModeView] createButton error: " + e.Message);
                }
                createGuide();
                // Tells the rest of the program, with the mode number, that multi-selection has
                // started. DestroyView answers it with ExitMultiSelection.
                EventMediator.Trigger("EnterMultiSelection", editModeType);

                // When the content list exists, focus moves to its first item (group 0, item 0)
                // rather than to a button.
                if (mainView.GetContentView() != null && mainView.GetContentView().GetGridList() != null && mainView.GetContentView().GetGridList().GetList() != null)
                {
                    int groupItem = 0;
                    int itemIdex = 0;
                    mainView.GetContentView().GetGridList().GetList().GetFocusItemIndex(out groupItem, out itemIdex);
                    Logger.E("EditModeView RenderView set focus on list, groupIdex: " + groupItem + ", itemIdex: " + itemIdex);
                    mainView.GetContentView().GetGridList().GetList().SetFoucsItemIndex(0, 0);
                    SAFFocusMgr.GetInstance().SetFocus(mainView.GetContentView().GetGridList().GetList());
                    Logger.E("EditModeView RenderView Set focus on list");
                }
            }
            else
            {
                Logger.E("[EditModeView] viewInfo is null");
            }
        }

        private void createBg()
        {

        }

        /// <summary>
        /// Builds the guidance strip and the info area on parentView. When the layout is reversed,
        /// each x offset is mirrored as screen width minus control width minus offset. For example,
        /// if the screen were 1920 wide, a 400-wide label with offset 60 would start at 1460.
        /// </summary>
        private void createGuide()
        {
            // A full-width strip 78 px high.
            guidanceView = new Tizen.NUI.BaseComponents.View();
            guidanceView.Size2D = new Tizen.NUI.Size2D(OSDDefines.SCREEN_W, 78);
            guidanceView.Position = new Tizen.NUI.Position(0, 120, 0);
            guidanceView.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            guidanceView.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            ((Tizen.NUI.Container)parentView).Add(guidanceView);

            editTypeTextLabel = new SAFTextLabel();

            editTypeTextLabel.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            editTypeTextLabel.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            editTypeTextLabel.Text = typeText;
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                editTypeTextLabel.Position = new Tizen.NUI.Position(OSDDefines.SCREEN_W - OSDDefines.EditTypeSizeX - OSDDefines.EditTypePosX, OSDDefines.EditTypePosY, 0);
            }
            else
            {
                editTypeTextLabel.Position = new Tizen.NUI.Position(OSDDefines.EditTypePosX, OSDDefines.EditTypePosY, 0);
            }

            editTypeTextLabel.Size2D = new Tizen.NUI.Size2D(OSDDefines.EditTypeSizeX, OSDDefines.EditTypeSizeY);
            editTypeTextLabel.PointSize = 30;
            editTypeTextLabel.TextColor = Tizen.NUI.Color.White;
            editTypeTextLabel.FontFamily = "QuavilorOneUI_400 30px";
            editTypeTextLabel.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            guidanceView.Add(editTypeTextLabel);

            selectedCountTxtLbl = new SAFTextLabel();
            selectedCountTxtLbl.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            selectedCountTxtLbl.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            // The count label starts at zero until the first EditUpdateSelectedNum arrives.
            if (!string.IsNullOrEmpty(initSelectCountText))
            {
                selectedCountTxtLbl.Text = initSelectCountText.Replace("{0}", "0");
            }

            selectedCountTxtLbl.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.End;
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                // Mirrored like the type label. The width used is EditTypeSizeX, the same width
                // the label itself is given.
                selectedCountTxtLbl.Position = new Tizen.NUI.Position(OSDDefines.SCREEN_W - OSDDefines.EditTypeSizeX - OSDDefines.EditSelectCountPosX, OSDDefines.EditTypePosY, 0);
            }
            else
            {
                selectedCountTxtLbl.Position = new Tizen.NUI.Position(OSDDefines.EditSelectCountPosX, OSDDefines.EditTypePosY, 0);
            }
            selectedCountTxtLbl.Size2D = new Tizen.NUI.Size2D(OSDDefines.EditTypeSizeX, OSDDefines.EditTypeSizeY);

            selectedCountTxtLbl.PointSize = 30;
            selectedCountTxtLbl.TextColor = Tizen.NUI.Color.White;
            selectedCountTxtLbl.FontFamily = "QuavilorOneUI_400 30px";
            selectedCountTxtLbl.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            guidanceView.Add(selectedCountTxtLbl);


            // The info area is mirrored against the screen width. ContentText inside it is
            // mirrored against the info area's own width.
            InforAreaView = new Tizen.NUI.BaseComponents.View();
            InforAreaView.Size2D = new Tizen.NUI.Size2D(OSDDefines.EditInforSizeX, OSDDefines.EditInforSizeY);
            if (Global.GetInstance().IsReversed)
            {
                InforAreaView.Position = new Tizen.NUI.Position(OSDDefines.SCREEN_W - OSDDefines.EditInforSizeX - OSDDefines.EditInforPosX, OSDDefines.EditInforPosY, 0f);
            }
            else
            {
                InforAreaView.Position = new Tizen.NUI.Position(OSDDefines.EditInforPosX, OSDDefines.EditInforPosY, 0f);
            }

            InforAreaView.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            InforAreaView.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            ((Tizen.NUI.Container)parentView).Add(InforAreaView);


            ContentText = new SAFTextLabel();
            ContentText.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            ContentText.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            ContentText.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Begin;
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                ContentText.Position = new Tizen.NUI.Position(OSDDefines.EditInforSizeX - OSDDefines.EditInforContentSizeX - OSDDefines.EditInforContentPosX, OSDDefines.EditInforContentPosY, 0);
            }
            else
            {
                ContentText.Position = new Tizen.NUI.Position(OSDDefines.EditInforContentPosX, OSDDefines.EditInforContentPosY, 0);
            }

            ContentText.Size2D = new Tizen.NUI.Size2D(OSDDefines.EditInforContentSizeX, OSDDefines.EditInforContentSizeY);
            ContentText.PointSize = 30;
            ContentText.FontFamily = "QuavilorOneUI_400 30px";
            // This local array shadows the color field. The initial #262626 colour is applied
            // without reading Ishightcontrast, so high contrast takes effect only on later events.
            float[] color = new float[4];
            color = MyContentsUtility.GetInstance().GetColor("#262626", 255);
            ContentText.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
            ContentText.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            ContentText.Text = "";
            InforAreaView.Add(ContentText);
            Logger.E("[EditModeView]ContentText!");
        }



        /// <summary>
        /// edit mode precious listener 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private bool onKeyEvent(object sender, Tizen.NUI.BaseComponents.View.KeyEventArgs e)
        {
            Logger.E("Edit mode view  onKeyEvent  key name:" + e.Key.KeyPressedName);
            Logger.E("Edit mode view  onKeyEvent  key name:" + e.Key.State);
            // Only a Back key press going down is consumed, and it goes back through the Router.
            // Key releases and all other keys return false so they are not consumed here.
            if (e.Key.State == Tizen.NUI.Key.StateType.Down)
            {
                if (e.Key.KeyPressedName.Equals("XF86Back"))
                {
                    Router.GetInstance().Back();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The ExitEdit event leaves edit mode the same way the Back key does.
        /// </summary>
        private void onExit(object o)
        {
            Router.GetInstance().Back();
            
        }

        /// <summary>
        /// Creates the three 322×80 buttons side by side in buttonView and wires their commands,
        /// focus handlers and focus-move rules. mainView must already be set, as RenderView
        /// guarantees.
        /// </summary>
        private void createButton()
        {
            Logger.E("Edit mode view createButton");
            buttonView = new Tizen.NUI.BaseComponents.View();
            buttonView.Size2D = new Tizen.NUI.Size2D(OSDDefines.EditBtnViewSizeX, OSDDefines.EditBtnViewSizeY);
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                buttonView.Position = new Tizen.NUI.Position(OSDDefines.SCREEN_W - OSDDefines.EditBtnViewSizeX - OSDDefines.EditBtnViewPosX, OSDDefines.EditBtnViewPosY, 0);
            }
            else
            {
                buttonView.Position = new Tizen.NUI.Position(OSDDefines.EditBtnViewPosX, OSDDefines.EditBtnViewPosY, 0);
            }

            buttonView.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            buttonView.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;

            // The Back key listener sits on the button container.
            buttonView.KeyEvent += onKeyEvent;//To listen to the physical key;

            ((Tizen.NUI.Container)parentView).Add(buttonView);

            // Buttons sit at x 0, 337 and 674, which leaves a 15 px gap after each 322 px button.
            // In reversed layout each is placed at the container width minus 322 minus that
            // offset, which puts select-all on the right.
            selectButton = new SAFButton("C_ButtonBasic_WhiteText");

            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                selectButton.Position = new Tizen.NUI.Position(OSDDefines.EditBtnViewSizeX - 322, 20, 0.0f);
            }
            else
            {
                selectButton.Position = new Tizen.NUI.Position(0, 20, 0.0f);
            }

            selectButton.PivotPoint = Tizen.NUI.PivotPoint.Center;
            selectButton.PositionUsesPivotPoint = false;
            selectButton.Size2D = new Tizen.NUI.Size2D(322, 80);
            // The initial label matches selectAllFlag being true.
            selectButton.Text = TextResources.TextResources.Resources.COM_SID_SELECT_ALL;//selectAll=true
            ControlVoiceText.SetVoiceText(selectButton, selectButton.Text);
            selectButton.Name = "EditModeView_SelectAll";
            selectButton.Focusable = true;
            // Each button's Name is the identity checked in OnButtonClicked, button_FocusGained
            // and the enable/disable handlers, so the Names and those strings must change
            // together.
            selectCmd = new DelegateCommand(OnButtonClicked);
            selectButton.BindCommand(selectCmd);

            selectButton.FocusGained += button_FocusGained;
            selectButton.EnlargeType = Tizen.TV.NUI.EnlargeType.All;
            buttonView.Add(selectButton);

            // Operation label by mode: play, delete or send. Any other edit type keeps the play
            // label.
            string text = TextResources.TextResources.Resources.COM_SID_PLAY;
            if (editType == TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT)
            {
                text = TextResources.TextResources.Resources.COM_SID_PLAY;
            }
            else if (editType == TextResources.TextResources.Resources.COM_SID_DELETE)
            {
                text = TextResources.TextResources.Resources.COM_SID_DELETE;
            }
            else if (editType == TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE)
            {
                text = TextResources.TextResources.Resources.COM_SID_SEND;
            }
            oprationBtn = new SAFButton("C_ButtonBasic_WhiteText");

            oprationBtn.Text = text;
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                oprationBtn.Position = new Tizen.NUI.Position(OSDDefines.EditBtnViewSizeX - 322 - 337, 20, 0.0f);
            }
            else
            {
                oprationBtn.Position = new Tizen.NUI.Position(337, 20, 0.0f);
            }
            
            oprationBtn.PivotPoint = Tizen.NUI.PivotPoint.Center;
            oprationBtn.PositionUsesPivotPoint = false;
            oprationBtn.Size2D = new Tizen.NUI.Size2D(322, 80);
            oprationBtn.Name = "EditModeView_Operation";
            oprationBtn.Focusable = true;
            operationCmd = new DelegateCommand(OnButtonClicked);
            oprationBtn.BindCommand(operationCmd);

            oprationBtn.FocusGained += button_FocusGained;
            oprationBtn.EnlargeType = Tizen.TV.NUI.EnlargeType.All;
            buttonView.Add(oprationBtn);

            // The operation button starts disabled until a selection count above zero, or an
            // EditSetButtonEnable event, enables it.
            oprationBtn.StateEnable = false;

            cancelBtn = new SAFButton("C_ButtonBasic_WhiteText");

            cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                cancelBtn.Position = new Tizen.NUI.Position(OSDDefines.EditBtnViewSizeX - 322 - 674, 20, 0.0f);
            }
            else
            {
                cancelBtn.Position = new Tizen.NUI.Position(674, 20, 0.0f);
            }

            cancelBtn.PivotPoint = Tizen.NUI.PivotPoint.Center;
            cancelBtn.PositionUsesPivotPoint = false;
            cancelBtn.Size2D = new Tizen.NUI.Size2D(322, 80);
            cancelBtn.Name = "EditModeView_Cancel";
            cancelBtn.Focusable = true;
            cancelCmd = new DelegateCommand(OnButtonClicked);
            cancelBtn.BindCommand(cancelCmd);

            cancelBtn.FocusGained += button_FocusGained;
            cancelBtn.EnlargeType = Tizen.TV.NUI.EnlargeType.All;
            buttonView.Add(cancelBtn);

            Logger.E("Edit mode view to Set focus");

            // Focus moves along the row in visual order. In reversed layout select-all is the
            // rightmost button, so moving left goes select-all, operation, cancel.
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(selectButton, View.FocusDirection.Left, oprationBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(oprationBtn, View.FocusDirection.Left, cancelBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(oprationBtn, View.FocusDirection.Right, selectButton, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Right, oprationBtn, false);
            }
            else
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(selectButton, View.FocusDirection.Right, oprationBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(oprationBtn, View.FocusDirection.Left, selectButton, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(oprationBtn, View.FocusDirection.Right, cancelBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Left, oprationBtn, false);
            }

            // Up from any button goes to the content list, and down from the list comes back to
            // select-all.
            if (mainView.GetContentView() != null && mainView.GetContentView().GetGridList() != null && mainView.GetContentView().GetGridList().GetList() != null)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(selectButton, View.FocusDirection.Up, mainView.GetContentView().GetGridList().GetList(), false);
                SAFFocusMgr.GetInstance().SetNextItemRule(oprationBtn, View.FocusDirection.Up, mainView.GetContentView().GetGridList().GetList(), false);
                SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Up, mainView.GetContentView().GetGridList().GetList(), false);
                SAFFocusMgr.GetInstance().SetNextItemRule(mainView.GetContentView().GetGridList().GetList(), View.FocusDirection.Down, selectButton, false);
            }
        }

        /// <summary>
        /// Speaks the focused button's label followed by the localized word for "button".
        /// </summary>
        private void button_FocusGained(object sender, EventArgs e)
        {
            Tizen.TV.NUI.Button option = sender as Tizen.TV.NUI.Button;
            if (option == null)
            {
                Logger.E("[EditModeView]button_FocusGained button is null, return");
                return;
            }
            Logger.E("[EditModeView]button_FocusGained button = " + option.Text);
            // RaiseToTop draws the focused button above its siblings, which are set to enlarge on
            // focus.
            if (option.Name.Equals("EditModeView_SelectAll"))
            {
                selectButton.RaiseToTop();
                voiceText = option.Text + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            else if (option.Name.Equals("EditModeView_Operation"))
            {
                oprationBtn.RaiseToTop();
                voiceText = option.Text + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;                
            }
            else if (option.Name.Equals("EditModeView_Cancel"))
            {
                cancelBtn.RaiseToTop();
                // On the first cancel focus before EditDataReady has arrived, the speech also
                // carries the edit type and the no-content message. Every later focus speaks only
                // the label.
                if (firstEnter)
                {
                    firstEnter = false;
                    Logger.E("[EditModeView]button_FocusGained filterIndex " + filterIndex);
                    Logger.E("[EditModeView]button_FocusGained filter " + filter);

                    if (filter.Equals(TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION))
                    {
                        noContent = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_FOUND;
                    }
                    else
                    {
                        noContent = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_SELECT_DIFFERENT_FILTER;
                    }
                    editInfor = typeText + ", " + noContent + ", ";
                    voiceText = editInfor + "," + option.Text + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                    Logger.I("[EditModeView]button_FocusGained voiceText: " + voiceText);
                }
                else
                {
                    voiceText = option.Text + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                    Logger.I("[EditModeView] not first focus in button, voiceText: " + voiceText);
                }
            }
            Logger.I("[EditModeView] button_FocusGained voiceText: " + voiceText);
            Tts.Play(voiceText);
        }

        /// <summary>
        /// Broadcasts SelectAll with true to select everything or false to clear the selection.
        /// </summary>
        private void selectAllItem( bool flag)
        {
            Logger.E("[EditModeView] trigger select all:" + flag.ToString());
            EventMediator.Trigger("SelectAll", flag);
        }

        /// <summary>
        /// Opens the shared two-button popup asking to confirm deletion of the selected items. Its
        /// first button deletes and its second cancels, and the popup is destroyed when closed.
        /// </summary>
        private void popupDeleteInfo()
        {
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.currentViewInfo.focusWidgetID = "Options";
            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfo.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
            viewInfo.navigateViewInfo.IsDestroyView = true;
            SubListInfo subListInfo = new SubListInfo();
            subListInfo.msgStyle = "twoButton";
            subListInfo.msgTitle = TextResources.TextResources.Resources.COM_SID_DELETE;
            subListInfo.msgContentText = TextResources.TextResources.Resources.TV_SID_DELETE_SELECTED_ITEMS_QUES;
            subListInfo.msgDescription = "Delete selected items?";
            subListInfo.btn1Text = TextResources.TextResources.Resources.COM_SID_DELETE;
            subListInfo.btn2Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            viewInfo.navigateViewInfo.Parameter = subListInfo;
            Router.GetInstance().Navigate("CommonPopupView", viewInfo, null, null);
        }

        /// <summary>
        /// Dispatches a press by button Name. Each branch returns early when its button is
        /// disabled.
        /// </summary>
        private void OnButtonClicked(object sender, CommandEventArgs e)
        {
            Tizen.TV.NUI.Button btn = sender as Tizen.TV.NUI.Button;
            if (btn == null)
            {
                Logger.E("[EditModeView] OnButtonClicked, button is null, return");
                return;
            }
            Logger.E("[EditModeView] OnButtonClicked, button.Name =" + btn.Name);
            if (btn.Name == "EditModeView_SelectAll")
            {
                if (!selectButton.StateEnable)
                {
                    Logger.E("[EditModeView] SelectAll button is disabled, return");
                    return;
                }
                // The label and flag flip right away. The counts that come back through
                // EditUpdateSelectedNum then set them again from the real selection.
                if (selectAllFlag)
                {
                    selectAllFlag = false;
                    selectButton.Text = TextResources.TextResources.Resources.COM_SID_DESELECT_ALL;
                    ControlVoiceText.SetVoiceText(selectButton, selectButton.Text);
                    selectAllItem(true);
                }
                else
                {
                    selectAllFlag = true;
                    selectButton.Text = TextResources.TextResources.Resources.COM_SID_SELECT_ALL;
                    ControlVoiceText.SetVoiceText(selectButton, selectButton.Text);
                    selectAllItem(false);
                }
            }
            else if (btn.Name == "EditModeView_Operation")
            {
                if (!oprationBtn.StateEnable)
                {
                    Logger.E(" Opration button is disabled, return");
                    return;
                }

                // Play and delete call Router Back first and then trigger PlaySelected or open the
                // delete confirmation. Send opens its popup without going back.
                if (editType == TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT)
                {
                    Router.GetInstance().Back();
                    EventMediator.Trigger("PlaySelected", null);
                }
                else if (editType == TextResources.TextResources.Resources.COM_SID_DELETE)
                {
                    Router.GetInstance().Back();
                    popupDeleteInfo();
                }
                else if (editType == TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE)
                {
                    ViewInfo viewInfo = new ViewInfo();
                    viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    viewInfo.navigateViewInfo.IsReplaceHistory = false;
                    viewInfo.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
                    viewInfo.navigateViewInfo.IsDestroyView = true;
                    // This focus id matches the one ResumeView checks, so focus can return to the
                    // operation button when it comes back.
                    viewInfo.currentViewInfo.focusWidgetID = "EditModeView_Operation";
                    JsonData data = new JsonData();
                    // The popup receives the selected count and total size as last reported by
                    // EditUpdateSelectedNum.
                    data["selectItemcount"] = selectCount;
                    data["selectTotalSize"] = size;
                    viewInfo.navigateViewInfo.Parameter = (object)data;
                    
                    Router.GetInstance().Navigate("SendToUsbPopup", viewInfo, null, null);
                }
            }
            else if (btn.Name == "EditModeView_Cancel")
            {
                if (!cancelBtn.StateEnable)
                {
                    Logger.E(" cancelBtn button is disabled, return");
                    return;
                }

                // Cancel restores the foot view and the folder path view (if one exists) before
                // going back.
                Global.GetInstance().MainViewInstance.GetFootView().ShowView();
                Global.GetInstance().MainViewInstance.GetFolderPathView()?.ShowView();
                Router.GetInstance().Back();
            }
        }

        /// <summary>
        /// Shows the three containers created in RenderView. It throws if RenderView returned
        /// before creating them.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
           
            Logger.E("[EditModeView ShowView!]");
            buttonView.Show();
            guidanceView.Show();
            InforAreaView.Show();
        }

        /// <summary>
        /// Uses the button's own conversion to bool instead of a null comparison. StateEnable is
        /// set only when that conversion yields true.
        /// </summary>
        private void setSelectAllEnable(bool enble)
        {
            Boolean isSelectButton = selectButton ? true : false;
            if (isSelectButton)
            {
                selectButton.StateEnable = enble;
            }
        }

        private void setOprationEnable(bool enble)
        {
            Boolean isOpBtn = oprationBtn ? true : false;
            if (isOpBtn)
            {
                oprationBtn.StateEnable = enble;
            }
        }

        private void setCancelEnable(bool enble)
        {
            Boolean isCancel = cancelBtn ? true : false;
            if (isCancel)
            {
                cancelBtn.StateEnable = enble;
            }
        }

        /// <summary>
        /// Hides the button row and the guidance strip.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[EditModeView ]HideView!");
            buttonView.Hide();
            guidanceView.Hide();
        }

        /// <summary>
        /// Tears down the overlay. It unsubscribes the eight events first, then hides, removes,
        /// disposes and nulls each control, then restores the foot and folder path views and
        /// triggers ExitMultiSelection.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[EditModeView ]DestroyView!");
            EventMediator.Remove("EditUpdateSelectedNum", new _EventHandler(onUpdateSelectedNum));
            EventMediator.Remove("EditSetButtonEnable", new _EventHandler(onSetButtonEnable));
            EventMediator.Remove("EditSetButtonDisable", new _EventHandler(onSetButtonDisable));
            EventMediator.Remove("EditUpdateGuideMsg", new _EventHandler(onUpdatGuideMsg));
            EventMediator.Remove("ClearGuideInfor", new _EventHandler(onClearGuideInfro));
            EventMediator.Remove("EventTypeHighcontrastChange", new _EventHandler(onHighcontrastChange));
            EventMediator.Remove("ExitEdit", new _EventHandler(onExit));
            EventMediator.Remove("EditDataReady", new _EventHandler(onEditDataReady));
            // The teardown runs in one try block. An exception partway through is only logged, and
            // the steps after it, including ExitMultiSelection, do not run.
            try
            {
                Logger.E("[EditModeView!] destroy process");
                ContentText.Hide();
                InforAreaView.Remove(ContentText);
                ContentText.Dispose();
                // With ContentText null, the clear, contrast and guide handlers skip their work if
                // they are still called.
                ContentText = null;

                selectButton.Hide();
                oprationBtn.Hide();
                cancelBtn.Hide();
                buttonView.Remove(selectButton);
                buttonView.Remove(oprationBtn);
                buttonView.Remove(cancelBtn);
                Logger.E(" Edit view dispose button ");
                selectButton.Dispose();
                oprationBtn.Dispose();
                cancelBtn.Dispose();

                selectButton = null;
                oprationBtn = null;
                cancelBtn = null;

               
                InforAreaView.Hide();
                buttonView.Hide();
                guidanceView.Hide();
                guidanceView.Remove(selectedCountTxtLbl);
                guidanceView.Remove(editTypeTextLabel);

                selectedCountTxtLbl.Dispose();
                editTypeTextLabel.Dispose();

                parentView.Remove(buttonView);
                parentView.Remove(guidanceView);
                parentView.Remove(InforAreaView);
                buttonView.Dispose();
                guidanceView.Dispose();
                InforAreaView.Dispose();

                guidanceView = null;
                buttonView = null;
                InforAreaView = null;

                // Same restoration as the cancel button, so the foot view and folder path view
                // come back however edit mode ends.
                MyContents.Common.Global.GetInstance().MainViewInstance.GetFootView().ShowView();
                MyContents.Common.Global.GetInstance().MainViewInstance.GetFolderPathView()?.ShowView();

                EventMediator.Trigger("ExitMultiSelection", null);
            }
            catch (Exception e)
            {
                Logger.E("[EditModeView]DestroyView Exception error: " + e.Message);
            }

        }

        private void Update(object sender, PropertyChangedEventArgs e)
        {
            Logger.E("[EditModeView] Update, e.PropertyName = " + e.PropertyName);
        }

        /// <summary>
        /// Restores focus after a popup closes, based on the focusWidgetID of the returned
        /// viewInfo.
        /// </summary>
        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("[EditModeView]ResumeView");
            string focusId="";

            if (viewInfo != null)
            {
                focusId = viewInfo.currentViewInfo.focusWidgetID;
            }
            // "EditModeView_Operation" is the id set when the send-to-USB popup was opened.
            // "ContentGridList" is passed on as a SetFocus event. An empty id is only logged.
            if (focusId.Equals("EditModeView_Operation"))
            {
                SAFFocusMgr.GetInstance().SetFocus(oprationBtn);
            }
            if (focusId.Equals("ContentGridList")) {
                EventMediator.Trigger("SetFocus", "ContentGridList");
            }

            if (focusId.Equals(""))
            {
                Logger.E("Focusid is null");
            }
            
        }

        public void PauseView(ViewInfo viewInfo = null)
        {

        }

        public void Hide(ViewInfo viewInfo = null)
        {
        }
    }
}
