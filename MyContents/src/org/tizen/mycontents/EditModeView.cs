/*
 * Runs the multi-select edit mode of a media content browser. It has a Select All / Deselect All
 * toggle, an operation button that plays, deletes or sends the selection to USB depending on the
 * edit type passed in, a Cancel button, a guidance row with the edit type and selected count, and
 * an info line for items that cannot be selected. RenderView reads the edit type and current
 * filter, attaches to the MainView, builds the controls and raises "EnterMultiSelection". After
 * that the view is driven by EventMediator events subscribed in the constructor and removed in
 * DestroyView. Clicks share one handler that dispatches on the button Name, and spoken
 * announcements are built from button text and counters kept in fields.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using LitJson;

namespace org.tizen.mycontents
{
    public class EditModeView:IBaseView
    {
        View parentView;
        View buttonView;
        View guidanceView;
        View InforAreaView;
        TextLabel ContentText;
        /// <summary>
        /// True means the next press of the select button selects everything. onUpdateSelectedNum
        /// and OnButtonClicked keep it in step with the button label, so the label shows Select All
        /// exactly when this flag is true.
        /// </summary>
        bool selectAllFlag = true;
        /// <summary>
        /// Selection counters. They are refreshed from the JSON payloads of "EditUpdateSelectedNum"
        /// and "EditDataReady"; selectCount and size are also forwarded to the send-to-USB popup.
        /// </summary>
        int selectCount = 0;
        long size = 0;
        int itemCount = 0;
        int upperFolderCount = 0;
        int totalCount = 0;
        int folderCount = 0;
        string voiceText = "";
        /// <summary>
        /// Stays true until onEditDataReady runs or the Cancel button gains focus once. While true,
        /// the Cancel focus announcement also speaks the edit type and the no-content message.
        /// </summary>
        bool firstEnter = true;
        /// <summary>
        /// Chosen from the current filter. With the All filter it holds the plain no-content text;
        /// any other filter gets the text that suggests a different filter.
        /// </summary>
        string noContent = "";
        /// <summary>
        /// Reused buffer for the four colour components returned by Utility.GetColor before they
        /// are passed to a Color.
        /// </summary>
        float[] color = new float[4];
        string editInfor = "";

        MainView mainView;
        /// <summary>
        /// Raw edit type string taken from the navigation parameter and compared against resource
        /// texts. typeText is the label shown for it in the guidance row.
        /// </summary>
        string editType;
        SAFButton selectButton;
        SAFButton oprationBtn;
        SAFButton cancelBtn;
        string typeText;
        TextLabel editTypeTextLabel;
        TextLabel selectedCountTxtLbl;
        /// <summary>
        /// The commands are kept in fields next to the buttons they are bound to. All three forward
        /// to OnButtonClicked.
        /// </summary>
        private DelegateCommand selectCmd;
        private DelegateCommand operationCmd;
        private DelegateCommand cancelCmd;
        private int deviceType;
        /// <summary>
        /// filterIndex selects an entry of filterByText, and the resulting filter string decides
        /// which no-content message is used.
        /// </summary>
        private int filterIndex;
        private string[] filterByText;
        private string filter;
        /// <summary>
        /// Template for the selected-count label. Its "{0}" placeholder is replaced by the current
        /// count, starting at "0" in createGuide.
        /// </summary>
        private string initSelectCountText;
        public EditModeView()
        {
            
            Logger.E("[EditModeView!]");
            // Each On call here is paired with a Remove in DestroyView that uses the same event
            // name and handler. Adding a subscription therefore needs a matching removal there.
            EventMediator.On("EditUpdateSelectedNum", onUpdateSelectedNum);
            EventMediator.On("EditSetButtonEnable",onSetButtonEnbleb);
            EventMediator.On("EditSetButtonDisable",onSetButtonDisable);
            EventMediator.On("EditUpdateGuideMsg",onUpdatGuideMsg);
            EventMediator.On("ClearGuideInfor",onClearGuideInfro);
            EventMediator.On("EventTypeHighcontrastChange", onHighcontrastChange);
            EventMediator.On("ExitEdit",onExit);
            EventMediator.On("EditDataReady",onEditDataReady);
            initSelectCountText = TextResources.TextResources.Resources.COM_SID_MIX_SELECTED_ITEMS_KR_ACTIVNESS; 
        }

         /// <summary>
         /// Recolours the info text when high contrast changes: white in high contrast, dark gray
         /// otherwise. It does nothing until createGuide has created ContentText, and after
         /// DestroyView has cleared it.
         /// </summary>
         public void onHighcontrastChange(object o)
         {
             if(this.ContentText != null)
             {
                 if(Utility.GetInstance().Ishightcontrast)
                 {
                     color = Utility.GetInstance().GetColor("#ffffff",255);
                     this.ContentText.TextColor = new Color(color[0],color[1],color[2],color[3]);
                 }
                 else
                 {
                     color = Utility.GetInstance().GetColor("#262626",230);
                     this.ContentText.TextColor = new Color(color[0],color[1],color[2],color[3]);
                 }
             }
         }

         /// <summary>
         /// Empties the info line, removing any cannot-be-selected message set by onUpdatGuideMsg.
         /// </summary>
         private void onClearGuideInfro(object o)
         {
             Logger.E("[EditModeView!]OnClearGuideInfro");
             if (this.ContentText != null)
             {
                 Logger.E("ContentText.Text = "+ContentText.Text);
                 this.ContentText.Text ="";
             }
         }
        
        /// <summary>
        /// These getters return null before createButton has run and after DestroyView has cleared
        /// the fields.
        /// </summary>
        public SAFButton GetSelecButton()
        {
            Logger.E("[GetSelecButton!]" + selectButton);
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
       /// Every value is parsed from its JSON text form. There is no try block here, so a missing
       /// key or a non-numeric value throws out of this handler, whereas onEditDataReady catches
       /// the same errors.
       /// </summary>
       private void onUpdateSelectedNum(object o)
        {
            JsonData data = (JsonData) o;
            Logger.E("[EditModeView!] onUpdateSelectedNum data:"+data);
            
            selectCount = Int32.Parse(data["selectItemCount"].ToString());
            size = Int64.Parse(data["selectTotalSize"].ToString());
            itemCount = Int32.Parse(data["totalItemCount"].ToString());
            upperFolderCount = Int32.Parse(data["upfolderCount"].ToString());

            // The operation button is usable only while at least one item is selected. A count of
            // 0 disables it again.
            setOprationEnable((selectCount > 0));
            if (selectedCountTxtLbl != null)
            {
                if (!String.IsNullOrEmpty(initSelectCountText))
                {
                    // For example, with a count of 3 every "{0}" in the template becomes "3". An
                    // empty template leaves the label unchanged.
                    selectedCountTxtLbl.Text = initSelectCountText.Replace("{0}", selectCount.ToString());
                }
            }
            Logger.E("[EditModeView]onUpdateSelectedNum selectedCountTxtLbl.Text = " + selectedCountTxtLbl.Text);
            Logger.E("[EditModeView]onUpdateSelectedNum selectCount = " + selectCount + ", itemCount = " + itemCount + ", upperFolderCount = " + upperFolderCount);

            // Any selection update re-enables the select button, even if an earlier
            // "EditSetButtonDisable" turned it off.
            if (!selectButton.StateEnable)
            {
                Logger.E("[onUpdateSelectedNum]SelectAll button is disabled, set it enable");
                selectButton.StateEnable = true;
            }
            // With 5 of 5 items selected the label becomes Deselect All and the flag false, so the
            // next press clears everything; with 4 of 5 it shows Select All. When both counts are
            // 0 they are equal, so an empty list also shows Deselect All.
            if (selectCount == itemCount)
            {
                Logger.E("selected itemCount = total itemCount");

                selectButton.Text =TextResources.TextResources.Resources.COM_SID_DESELECT_ALL;
                ControlVoiceText.SetVoiceText(selectButton,selectButton.Text);
                selectAllFlag = false;
                Logger.E("[EditModeView]onUpdateSelectedNum selectButton.Text:" + selectButton.Text);
            }
            else
            {
                Logger.E("selected itemCount !!!= total itemCount");
                selectButton.Text = TextResources.TextResources.Resources.COM_SID_SELECT_ALL;
                ControlVoiceText.SetVoiceText(selectButton,selectButton.Text);
                selectAllFlag = true;
                Logger.E("[EditModeView]onUpdateSelectedNum selectButton.Text:" + selectButton.Text);
            }
        }

        /// <summary>
        /// Runs when the list has loaded its data. It clears firstEnter before parsing, so a later
        /// Cancel focus gives only the short announcement.
        /// </summary>
        private void onEditDataReady(object o)
        {
            JsonData data = (JsonData)o;
            Logger.E("[EditModeView!] onEditDataReady data:" + data);
            if (data == null)
            {
                Logger.E("[EditModeView!] onEditDataReady data is null, return");
                return;
            }
            firstEnter = false;
            // If parsing fails, fields parsed before the failing key keep their new values and the
            // rest keep their previous ones. The branches below then run on that mix.
            try
            {
                selectCount = Int32.Parse(data["selectItemCount"].ToString());
                size = Int64.Parse(data["selectTotalSize"].ToString());
                itemCount = Int32.Parse(data["totalItemCount"].ToString());
                upperFolderCount = Int32.Parse(data["upfolderCount"].ToString());
                totalCount = Int32.Parse(data["totalCount"].ToString());
                folderCount = Int32.Parse(data["folderCount"].ToString());
            }catch(Exception e)
            {
                Logger.E("[EditModeView!] onEditDataReady get data error: "+e.Message);
            }
            Logger.E("[EditModeView]onEditDataReady selectCount = " + selectCount + ", itemCount = " + itemCount + ", upperFolderCount = " + upperFolderCount + ", totalCount = " + totalCount + ", folderCount = " + folderCount);
            Logger.I("[onEditDataReady] filter : " + filter);
            // filter was set in RenderView from the foot view's current filter. Comparing it with
            // the All text picks the no-content wording.
            if (filter.Equals(TextResources.TextResources.Resources.COM_SID_ALL)) // filter all
            {
                noContent = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_FOUND;
            }
            else
            {
                noContent = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_SELECT_DIFFERENT_FILTER;
            }

            // Three layouts leave nothing to select: a root with one entry and no upper folder, a
            // subfolder whose only entry is the upper folder, and an empty root. Each moves focus
            // to Cancel and speaks the edit type, a content summary and the Cancel button. Any
            // other combination leaves focus where RenderView put it.
            if (totalCount == 1 && upperFolderCount == 0)
            {
                Logger.E("EditModeView onEditDataReady set focus on cancel button in root");
                 SAFFocusMgr.GetInstance().SetFocus(cancelBtn);
                 if (editTypeTextLabel != null)
                 {
                     Logger.E("onEditDataReady  editTypeTextLabel.Text: " + editTypeTextLabel.Text);
                     // For a single item in the root this gives the edit type, the count 1 and the
                     // item word, separated by commas.
                     editInfor = editTypeTextLabel.Text + ", " + totalCount.ToString() + ", " + TextResources.TextResources.Resources.COM_ITEM;
                 }
                Logger.I("onEditDataReady in root only one item, editInfor: " + editInfor);
                voiceText = editInfor + "," + cancelBtn.Text + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                Logger.I("onEditDataReady  in root only one item, voiceText: " + voiceText);
                Tts.Play(voiceText);
            }               
            else if (totalCount == 1 && itemCount == 0 && upperFolderCount == 1)
            {
                Logger.E("EditModeView onEditDataReady set focus on cancel button in subfolder");
                 SAFFocusMgr.GetInstance().SetFocus(cancelBtn);
                 if (editTypeTextLabel != null)
                 {
                     Logger.E("onEditDataReady in subFolder editTypeTextLabel.Text: " + editTypeTextLabel.Text);
                     // If editTypeTextLabel is null, editInfor keeps whatever it held before and
                     // that older text is spoken.
                     editInfor = editTypeTextLabel.Text + ", " + noContent + ", ";
                 }
                Logger.I("onEditDataReady in subfolder editInfor: " + editInfor);
                voiceText = editInfor + "," + cancelBtn.Text + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                Logger.I("onEditDataReady in subfolder voiceText: " + voiceText);
                Tts.Play(voiceText);
            }  
            else if (totalCount == 0 && itemCount == 0 && upperFolderCount == 0)
            {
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
        /// The payload is expected to be one of the three button Name strings. Any other string, or
        /// a non-string that the as cast turns into null, changes no button; only the log line
        /// runs.
        /// </summary>
        private void onSetButtonEnbleb(object o)
        {
            string buttonName = o as string;
            if (buttonName == "EditModeView_SelectAll")
            {
                setSelectAllEnable(true);
            }
            else if (buttonName == "EditModeView_Operation")
            {
                setOprationEnable(true);
            }
            else if (buttonName == "EditModeView_Cancel")
            {
                setCancelEnable(true);
            }
            Logger.E("[EditModeView] onSetButtonEnbleb buttonName = " + buttonName);
        }

        /// <summary>
        /// Mirror of onSetButtonEnbleb: it uses the same Name strings and the same fall-through for
        /// unknown payloads.
        /// </summary>
        private void onSetButtonDisable(object o)
        {
            string buttonName = o as string;
            Logger.E("EditModeView.cs onSetButtonDisable buttonName = " + buttonName);
            if (buttonName == "EditModeView_SelectAll")
            {
                setSelectAllEnable(false);
            }
            else if (buttonName == "EditModeView_Operation")
            {
                setOprationEnable(false);
            }
            else if (buttonName == "EditModeView_Cancel")
            {
                setCancelEnable(false);
            }
        }

        /// <summary>
        /// Maps a state string and the current edit type to info text. "DIM" gives the
        /// cannot-be-selected text for all three edit types, "RECORDING" only for delete and send,
        /// and "REC" only for send. Every other state, or an edit type matching none of the three,
        /// clears the line.
        /// </summary>
        public void onUpdatGuideMsg(object o)
        {
            string type = o.ToString();
            string infor = "";
            Logger.E("[EditModeView] onUpdatGuideMsg  type = " + type);
            if (editType == TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT)
            {
                Logger.E("EditModeView editType = " + editType);
                if(type.Equals("DIM"))
                {
                    infor =  TextResources.TextResources.Resources.TV_SID_CONTENT_CANNOT_SELECTED;
                }
                else
                {
                    infor = "";
                }
            }
            else if (editType.Equals(TextResources.TextResources.Resources.COM_SID_DELETE)) 
            {
                Logger.E("EditModeView editType = " + editType);
                if(type.Equals("DIM"))
                {
                    infor = TextResources.TextResources.Resources.TV_SID_CONTENT_CANNOT_SELECTED;
                }
                else if( type.Equals("RECORDING"))
                {
                    infor = TextResources.TextResources.Resources.TV_SID_CONTENT_CANNOT_SELECTED;
                }
                else
                {
                    infor = "";
                }
            }
            else if (editType.Equals(TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE)) 
            {
                Logger.E("EditModeView.cs editType = " + editType);
                if(type.Equals("DIM"))
                {
                    infor = TextResources.TextResources.Resources.TV_SID_CONTENT_CANNOT_SELECTED;
                }
                else if( type.Equals("RECORDING") || type.Equals("REC"))
                {
                    infor = TextResources.TextResources.Resources.TV_SID_CONTENT_CANNOT_SELECTED;
                }
                else
                {
                    infor = "";
                }
            }
			// Only high contrast recolours the text here, to white. In normal mode the colour set
			// by createGuide or onHighcontrastChange stays.
			if(this.ContentText != null)
		    {
				this.ContentText.Text = infor;
				if(Utility.GetInstance().Ishightcontrast)
                {
					color = Utility.GetInstance().GetColor("#ffffff",230);
                    this.ContentText.TextColor = new Color(color[0],color[1],color[2],color[3]);
                }
 			}
        }

        /// <summary>
        /// Order matters. editType and filter must be set before createButton, which picks the
        /// operation label from editType. mainView must be resolved before createButton and
        /// createGuide, which read its content view and background view. createButton errors are
        /// caught and logged, but createGuide errors are not.
        /// </summary>
        public void RenderView(ViewInfo viewInfo= null) 
        {
            Logger.E("[EditModeView] RenderView");
            int type = 0;

            if (viewInfo != null)
            {
                deviceType = LaunchParamters.GetInstance().DeviceType;
                Logger.I("[EditModeView] RenderView deviceType: "+deviceType);
                // This device type only writes a log line; no other step in this method depends on
                // it.
                if (deviceType == 7)
                {
                    Logger.I("[EditModeView] RenderView PTP modes");
                }
                filterIndex = Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex;
                Logger.I("[EditModeView] RenderView filterIndex: " + filterIndex);
                filterByText = Global.GetInstance().getFilterByText();
                Logger.I("[EditModeView] RenderView filterByText: " + filterByText);
                // The filter string is looked up with the foot view's last filter index.
                // onEditDataReady and button_FocusGained later compare it with the All text.
                filter = filterByText[filterIndex];
                //Play/Send/Delete
                editType = (string)viewInfo.navigateViewInfo.Parameter;
                // The type code passed with "EnterMultiSelection" is 0 for play, 1 for send and 2
                // for delete. An unrecognised editType is labelled and coded as play, but the raw
                // value is kept in editType.
                if (editType == TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT)
                {
                    typeText = TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
                    type = 0;
                }
                else if (editType == TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE)
                {
                    typeText = TextResources.TextResources.Resources.COM_SID_SEND;
                    type = 1;
                }
                else if (editType == TextResources.TextResources.Resources.COM_SID_DELETE)
                {
                    typeText = TextResources.TextResources.Resources.COM_SID_DELETE;
                    type = 2;
                }
                else
                {
                    typeText = TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
                    type = 0;
                }

                mainView = viewInfo.navigateViewInfo.ParentView as MainView;
                if (mainView == null)
                {
                    Logger.E("[EditModeView] RenderView mainView is null, return");
                    return;
                }
                // Registers this instance on the MainView, then uses the main view's background
                // view as the parent of every container created below.
                mainView.EditModeView = this;
                parentView = mainView.GetBgView();
                
                try
                {
                    createButton();
                }catch(Exception e)
                {
                    Logger.E("[EditModeView] createButton error: "+e.Message);
                }
                createGuide();
                EventMediator.Trigger("EnterMultiSelection", type);
                //set focus in list
                if (mainView.GetContentView() != null && mainView.GetContentView().GetGridList() != null
                    && mainView.GetContentView().GetGridList().GetList() != null)
                {
                    // The current focus index is read only for the log. Focus is then reset to
                    // group 0, item 0 and the list itself takes focus.
                    int x = 0;
                    int y = 0;
                    mainView.GetContentView().GetGridList().GetList().GetFocusItemIndex(out x,out y);
                    Logger.E("EditModeView RenderView set focus on list, groupIdex: "+x+", itemIdex: "+y);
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
    
        void createBg()
        {
        }

        /// <summary>
        /// Builds the 78-pixel-high guidance strip at y 120 and the info area. When IsReversed is
        /// set, each x is mirrored as width of parent minus own width minus offset. For example, a
        /// 1920 screen, a 400 label and a 100 offset give x = 1420.
        /// </summary>
        void createGuide()
        {
            guidanceView = new View();
            guidanceView.Size2D = new Size2D(OSDDefines.SCREEN_W, 78);
            guidanceView.Position = new Position(0, 120, 0);
            guidanceView.ParentOrigin = ParentOrigin.TopLeft;
            guidanceView.PivotPoint = PivotPoint.TopLeft;

            parentView.Add(guidanceView);

            editTypeTextLabel = new TextLabel();
            editTypeTextLabel.ParentOrigin = ParentOrigin.TopLeft;
            editTypeTextLabel.PivotPoint = PivotPoint.TopLeft;
            editTypeTextLabel.Text = typeText;
            if (Global.GetInstance().IsReversed == true)
            {
                // The reversed position keeps the label's right edge the same distance from the
                // screen's right edge as its left edge has from the left in normal layout.
                editTypeTextLabel.Position = new Position(OSDDefines.SCREEN_W - OSDDefines.EditTypeSizeX - OSDDefines.EditTypePosX, OSDDefines.EditTypePosY, 0);
            }
            else
            {
                editTypeTextLabel.Position = new Position(OSDDefines.EditTypePosX, OSDDefines.EditTypePosY, 0);
            }
            editTypeTextLabel.Size2D = new Size2D(OSDDefines.EditTypeSizeX, OSDDefines.EditTypeSizeY);
            editTypeTextLabel.PointSize = 30;
            editTypeTextLabel.TextColor = Color.White;
            editTypeTextLabel.FontFamily = "QuavilorOneUI_400 30px";
            editTypeTextLabel.VerticalAlignment = VerticalAlignment.Center;
            guidanceView.Add(editTypeTextLabel);

            selectedCountTxtLbl = new TextLabel();
            selectedCountTxtLbl.ParentOrigin = ParentOrigin.TopLeft;
            selectedCountTxtLbl.PivotPoint = PivotPoint.TopLeft;
            if (!String.IsNullOrEmpty(initSelectCountText))
            {
                // The count starts at 0. onUpdateSelectedNum rewrites it from the same template on
                // every selection update.
                selectedCountTxtLbl.Text = initSelectCountText.Replace("{0}", "0");
            }
            if (Global.GetInstance().IsReversed == true)
            {
                selectedCountTxtLbl.Position = new Position(OSDDefines.SCREEN_W - OSDDefines.EditTypeSizeX - OSDDefines.EditSelectCountPosX, OSDDefines.EditTypePosY, 0);
                selectedCountTxtLbl.HorizontalAlignment = HorizontalAlignment.End;
            }
            else
            {
                selectedCountTxtLbl.Position = new Position(OSDDefines.EditSelectCountPosX, OSDDefines.EditTypePosY, 0);
                selectedCountTxtLbl.HorizontalAlignment = HorizontalAlignment.End;
            }
            selectedCountTxtLbl.Size2D = new Size2D(OSDDefines.EditTypeSizeX, OSDDefines.EditTypeSizeY);
            selectedCountTxtLbl.PointSize = 30;
            selectedCountTxtLbl.TextColor = Color.White;
            selectedCountTxtLbl.FontFamily = "QuavilorOneUI_400 30px";
            selectedCountTxtLbl.VerticalAlignment = VerticalAlignment.Center;
            guidanceView.Add(selectedCountTxtLbl);

            InforAreaView = new View();
            InforAreaView.Size2D = new Size2D(OSDDefines.EditInforSizeX, OSDDefines.EditInforSizeY);
            if (Global.GetInstance().IsReversed == true)
            {
                InforAreaView.Position = new Position(OSDDefines.SCREEN_W - OSDDefines.EditInforSizeX - OSDDefines.EditInforPosX, OSDDefines.EditInforPosY, 0);
            }
            else
            {
                InforAreaView.Position = new Position(OSDDefines.EditInforPosX, OSDDefines.EditInforPosY, 0);
            }
            InforAreaView.ParentOrigin = ParentOrigin.TopLeft;
            InforAreaView.PivotPoint = PivotPoint.TopLeft;

            parentView.Add(InforAreaView);

            ContentText = new TextLabel();
            ContentText.ParentOrigin = ParentOrigin.TopLeft;
            ContentText.PivotPoint = PivotPoint.TopLeft;
            
            if (Global.GetInstance().IsReversed == true)
            {
                // Unlike the other controls, ContentText is mirrored within InforAreaView, using
                // the info area's width rather than the screen width.
                ContentText.Position = new Position(OSDDefines.EditInforSizeX - OSDDefines.EditInforContentSizeX - OSDDefines.EditInforContentPosX, OSDDefines.EditInforContentPosY,0);
                ContentText.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                ContentText.Position = new Position(OSDDefines.EditInforContentPosX, OSDDefines.EditInforContentPosY,0);
                ContentText.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            ContentText.Size2D = new Size2D(OSDDefines.EditInforContentSizeX,OSDDefines.EditInforContentSizeY);
            ContentText.PointSize = 30;
            ContentText.FontFamily = "QuavilorOneUI_400 30px";
            float[] clr = new float[4];
            // Starts in dark gray whatever the contrast mode. onHighcontrastChange and
            // onUpdatGuideMsg switch it to white when high contrast is on.
            clr = Utility.GetInstance().GetColor("#262626",255);
            ContentText.TextColor = new Color(clr[0],clr[1],clr[2],clr[3]);
            ContentText.VerticalAlignment = VerticalAlignment.Center;
            ContentText.Text = "";
            InforAreaView.Add(ContentText);
            Logger.E("[EditModeView]ContentText!");

        }

        /// <summary>
        /// Attached to buttonView. Only a Back key press in the Down state navigates back and
        /// consumes the event; every other key returns false so it can be handled elsewhere.
        /// </summary>
        private bool onKeyEvent(object sender, View.KeyEventArgs e)
        {
            //Back
            Logger.E("Edit mode view  onKeyEvent  key name:"+e.Key.KeyPressedName);
            Logger.E("Edit mode view  onKeyEvent  key name:"+e.Key.State);

            if ((e.Key.State == Key.StateType.Down)&& (e.Key.KeyPressedName.Equals("XF86Back")))
            {
                Router.GetInstance().Back();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles "ExitEdit" by going back through the router, the same navigation used by Cancel
        /// and by the Back key.
        /// </summary>
        private void onExit(object o)
        {
            Router.GetInstance().Back();
        }

        /// <summary>
        /// Creates three 322x80 buttons at x 0, 337 and 674, which leaves a 15-pixel gap between
        /// them. In reversed layout each x is measured from buttonView's right edge instead, for
        /// example EditBtnViewSizeX - 322 - 337 for the operation button. The Name values set here
        /// are the strings that event payloads, focusWidgetID and the click handler match against.
        /// </summary>
        void createButton()
        {
            Logger.E("Edit mode view createButton");
            buttonView = new View();
            buttonView.Size2D = new Size2D(OSDDefines.EditBtnViewSizeX, OSDDefines.EditBtnViewSizeY);
            if (Global.GetInstance().IsReversed == true)
            {
                buttonView.Position = new Position(OSDDefines.SCREEN_W - OSDDefines.EditBtnViewSizeX - OSDDefines.EditBtnViewPosX, OSDDefines.EditBtnViewPosY, 0);
            }
            else
            {
                buttonView.Position = new Position(OSDDefines.EditBtnViewPosX, OSDDefines.EditBtnViewPosY, 0);
            }
            buttonView.ParentOrigin = ParentOrigin.TopLeft;
            buttonView.PivotPoint = PivotPoint.TopLeft;
            buttonView.KeyEvent += onKeyEvent;
            parentView.Add(buttonView);

            selectButton = new SAFButton("C_ButtonBasic_WhiteText");
            if (Global.GetInstance().IsReversed == true)
            {
                selectButton.Position = new Position(OSDDefines.EditBtnViewSizeX - 322, 20, 0);
            }
            else
            {
                selectButton.Position = new Position(0, 20, 0);
            }
            selectButton.PivotPoint = PivotPoint.Center;
            selectButton.PositionUsesPivotPoint = false;
            selectButton.Size2D = new Size2D(322, 80);
            selectButton.Text = TextResources.TextResources.Resources.COM_SID_SELECT_ALL;
            ControlVoiceText.SetVoiceText(selectButton,selectButton.Text);
            selectButton.Name = "EditModeView_SelectAll";
            selectButton.Focusable = true;
            selectCmd = new DelegateCommand(OnButtonClicked);
            selectButton.BindCommand(selectCmd);
            selectButton.FocusGained += button_FocusGained;
            selectButton.EnlargeType = EnlargeType.ScaleUp;
            buttonView.Add(selectButton);

            // COM_SID_PLAY is the default, so an edit type matching none of the branches still
            // gets the play label.
            string buttonText = TextResources.TextResources.Resources.COM_SID_PLAY;

            if (editType == TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT)
            {
                buttonText = TextResources.TextResources.Resources.COM_SID_PLAY;
            }
            else if (editType == TextResources.TextResources.Resources.COM_SID_DELETE)
            {
                buttonText = TextResources.TextResources.Resources.COM_SID_DELETE;
            }
            else if (editType == TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE)
            {
                buttonText = TextResources.TextResources.Resources.COM_SID_SEND;
            }

            oprationBtn = new SAFButton("C_ButtonBasic_WhiteText");
            oprationBtn.Text = buttonText;
            if (Global.GetInstance().IsReversed == true)
            {
                oprationBtn.Position = new Position(OSDDefines.EditBtnViewSizeX - 322 - 337, 20, 0);
            }
            else
            {
                oprationBtn.Position = new Position(337, 20, 0);
            }
            oprationBtn.PivotPoint = PivotPoint.Center;
            oprationBtn.PositionUsesPivotPoint = false;
            oprationBtn.Size2D = new Size2D(322, 80);
            oprationBtn.Name = "EditModeView_Operation";
            oprationBtn.Focusable = true;
            operationCmd = new DelegateCommand(OnButtonClicked);
            oprationBtn.BindCommand(operationCmd);
            oprationBtn.FocusGained += button_FocusGained;
            oprationBtn.EnlargeType = EnlargeType.ScaleUp;
            buttonView.Add(oprationBtn);
            // Starts disabled because nothing is selected yet. onUpdateSelectedNum enables it once
            // the count is above 0.
            oprationBtn.StateEnable = false;

            cancelBtn = new SAFButton("C_ButtonBasic_WhiteText");
            cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            if (Global.GetInstance().IsReversed == true)
            {
                cancelBtn.Position = new Position(OSDDefines.EditBtnViewSizeX - 322 - 674, 20, 0);
            }
            else
            {
                cancelBtn.Position = new Position(674, 20, 0);
            }
            cancelBtn.PivotPoint = PivotPoint.Center;
            cancelBtn.PositionUsesPivotPoint = false;
            cancelBtn.Size2D = new Size2D(322, 80);
            cancelBtn.Name = "EditModeView_Cancel";
            cancelBtn.Focusable = true;
            cancelCmd = new DelegateCommand(OnButtonClicked);
            cancelBtn.BindCommand(cancelCmd);
            cancelBtn.FocusGained += button_FocusGained;
            cancelBtn.EnlargeType = EnlargeType.ScaleUp;
            buttonView.Add(cancelBtn);

            Logger.E("Edit mode view to Set focus");
            // In normal layout, Right moves Select → Operation → Cancel and Left moves back. The
            // reversed rules mirror this, so Left walks from Select toward Cancel.
            if (Global.GetInstance().IsReversed == true)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(selectButton, View.FocusDirection.Left, oprationBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(oprationBtn, View.FocusDirection.Left, cancelBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(oprationBtn, View.FocusDirection.Right, selectButton);

                SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Right, oprationBtn);
            }
            else
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(selectButton, View.FocusDirection.Right, oprationBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(oprationBtn, View.FocusDirection.Left, selectButton);
                SAFFocusMgr.GetInstance().SetNextItemRule(oprationBtn, View.FocusDirection.Right, cancelBtn);

                SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Left, oprationBtn);
            }

            // Up from any of the buttons returns to the grid list, and Down from the list lands on
            // the select button. These rules are only set when the content view, grid list and
            // list all exist.
            if (mainView.GetContentView() != null && mainView.GetContentView().GetGridList() != null
                    && mainView.GetContentView().GetGridList().GetList() != null)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(selectButton, View.FocusDirection.Up, mainView.GetContentView().GetGridList().GetList());
                SAFFocusMgr.GetInstance().SetNextItemRule(oprationBtn, View.FocusDirection.Up, mainView.GetContentView().GetGridList().GetList());
                SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Up, mainView.GetContentView().GetGridList().GetList());
                SAFFocusMgr.GetInstance().SetNextItemRule(mainView.GetContentView().GetGridList().GetList(), View.FocusDirection.Down, selectButton);
            }
        }

        /// <summary>
        /// Brings the focused button above its siblings and speaks its label followed by the button
        /// word. If the sender is not a Button the method returns silently. For an unknown Name,
        /// voiceText keeps its previous value and that text is spoken again.
        /// </summary>
        void button_FocusGained(object sender, System.EventArgs e)
        {
            Button bt = sender as Button;
            if (bt == null)
            {
                Logger.E("[EditModeView]button_FocusGained button is null, return");
                return;
            }
            Logger.E("[EditModeView]button_FocusGained button = " + bt.Text);
            if (bt.Name.Equals("EditModeView_SelectAll"))
            {
                selectButton.RaiseToTop();
                voiceText = bt.Text+","+ TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            else if (bt.Name.Equals("EditModeView_Operation"))
            {
                oprationBtn.RaiseToTop();
                voiceText = bt.Text+","+ TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            else if (bt.Name.Equals("EditModeView_Cancel"))
            {
                cancelBtn.RaiseToTop();
                // This long announcement only happens if Cancel gains focus before onEditDataReady
                // has cleared firstEnter. Afterwards Cancel is announced like the other buttons.
                if (firstEnter == true)
                {
                    firstEnter = false;
                    Logger.E("[EditModeView]button_FocusGained filterIndex " + filterIndex);
                    Logger.E("[EditModeView]button_FocusGained filter " + filter);
                    if (filter.Equals(TextResources.TextResources.Resources.COM_SID_ALL))// filter all
                    {
                        noContent = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_FOUND;
                    }
                    else
                    {
                        noContent = TextResources.TextResources.Resources.TV_SID_NO_CONTENT_SELECT_DIFFERENT_FILTER;
                    }
                    // Built from typeText rather than the on-screen label, so it matches what
                    // RenderView chose for the edit type.
                    editInfor = typeText + ", " + noContent + ", ";
                    voiceText = editInfor + "," + bt.Text + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                    Logger.I("[EditModeView]button_FocusGained voiceText: " + voiceText);
                }
                else
                {
                    voiceText = bt.Text+","+ TextResources.TextResources.Resources.TV_SID_BUTTON;
                    Logger.I("[EditModeView] not first focus in button, voiceText: " + voiceText);
                }

            }
            Logger.I("[EditModeView] button_FocusGained voiceText: " + voiceText);
            Tts.Play(voiceText);
        }

        /// <summary>
        /// Broadcasts "SelectAll" with true to select every item or false to clear them. The list
        /// is expected to answer with "EditUpdateSelectedNum", which re-syncs the label and flag.
        /// </summary>
        void selectAllItem(bool flag)
        {
            Logger.E("[EditModeView] trigger select all:" + flag.ToString());
            EventMediator.Trigger("SelectAll", flag);
        }

        /// <summary>
        /// Opens the shared two-button confirmation popup with Delete and Cancel. MainView is its
        /// parent, and the view is destroyed on close.
        /// </summary>
        void popupDeleteInfo()
        {
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.currentViewInfo.focusWidgetID = "Options";
            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfo.navigateViewInfo.ViewType = ViewType.NAVIGATION;
            viewInfo.navigateViewInfo.IsDestroyView = true;
            SubListInfo subinfo = new SubListInfo();
            subinfo.msgStyle = "twoButton";
            subinfo.msgTitle = TextResources.TextResources.Resources.COM_SID_DELETE;
            subinfo.msgContentText = TextResources.TextResources.Resources.TV_SID_DELETE_SELECTED_ITEMS_QUES;
            subinfo.msgDescription = "Delete selected items?";
            subinfo.btn1Text = TextResources.TextResources.Resources.COM_SID_DELETE;
            subinfo.btn2Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            viewInfo.navigateViewInfo.Parameter = subinfo;
            Router.GetInstance().Navigate("CommonPopupView", viewInfo);
        }

        /// <summary>
        /// Each branch checks the button's StateEnable first, so commands from a disabled button
        /// are ignored. The select branch flips the label and flag before the list reports the new
        /// count; onUpdateSelectedNum may later set them again.
        /// </summary>
        private void OnButtonClicked(object sender, CommandEventArgs e)
        {
            Button bt = sender as Button;
            if (bt == null)
            {
                Logger.E("[EditModeView] OnButtonClicked, button is null, return");
                return;
            }
            Logger.E("[EditModeView] OnButtonClicked, button.Name =" + bt.Name);
            if (bt.Name == "EditModeView_SelectAll")
            {
                if (!selectButton.StateEnable)
                {
                    Logger.E("[EditModeView] SelectAll button is disabled, return");
                    return;
                }
                if (selectAllFlag)  //! selectedAll
                {
                    selectAllFlag = false;
                    selectButton.Text = TextResources.TextResources.Resources.COM_SID_DESELECT_ALL;
                    ControlVoiceText.SetVoiceText(selectButton,selectButton.Text);
                    selectAllItem(true);
                }
                else
                {
                    selectAllFlag = true;
                    selectButton.Text = TextResources.TextResources.Resources.COM_SID_SELECT_ALL;
                    ControlVoiceText.SetVoiceText(selectButton,selectButton.Text);
                    selectAllItem(false);
                }
            }
            else if (bt.Name == "EditModeView_Operation")
            {
                if (!oprationBtn.StateEnable)
                {
                    Logger.E(" Opration button is disabled, return");
                    return;
                }
                // Play and delete leave edit mode through Back before triggering playback or
                // showing the delete confirmation. Send stays in edit mode and opens a popup over
                // it.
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
                    viewInfo.navigateViewInfo.ViewType = ViewType.POPUP;
                    viewInfo.navigateViewInfo.IsDestroyView = true;
                    // This focusWidgetID is what ResumeView checks to put focus back on the
                    // operation button when the send popup closes.
                    viewInfo.currentViewInfo.focusWidgetID = "EditModeView_Operation";

                    JsonData data = new JsonData();
                    // The popup receives the selected count and total byte size from the last
                    // selection update.
                    data["selectItemcount"] = selectCount;
                    data["selectTotalSize"] = size;
                    viewInfo.navigateViewInfo.Parameter = data;
                    Router.GetInstance().Navigate("SendToUsbPopup", viewInfo);
    
                }
            }
            else if (bt.Name == "EditModeView_Cancel")
            {
                if (!cancelBtn.StateEnable)
                {
                    Logger.E(" cancelBtn button is disabled, return");
                    return;
                }
                // Restores the foot bar and folder path before leaving. DestroyView repeats the
                // same two calls during teardown.
                Global.GetInstance().MainViewInstance.GetFootView().ShowView(null);
                Global.GetInstance().MainViewInstance.GetFolderPathView().ShowView();
                Router.GetInstance().Back();
            }
        }


        /// <summary>
        /// Requires RenderView to have created the three containers. Called before that, or after
        /// DestroyView, it dereferences null fields.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[EditModeView ShowView!]");
            buttonView.Show();
            guidanceView.Show();
            InforAreaView.Show();
        }

        /// <summary>
        /// The button itself is used as the condition through its boolean conversion, so the state
        /// change is skipped when the button has not been created.
        /// </summary>
        private void setSelectAllEnable(bool enble)
        {
            bool isValid;
            isValid = selectButton ? true : false;
            if (isValid==true)
            {
                selectButton.StateEnable = enble;
            }
        }

         private void setOprationEnable(bool enble)
        {
            bool isValid;
            isValid = oprationBtn ? true : false;
            if (isValid==true)
            {
                oprationBtn.StateEnable = enble;
            }
        }

         private void setCancelEnable(bool enble)
        {
            bool isValid;
            isValid = cancelBtn ? true : false;
            if (isValid==true)
            {
                cancelBtn.StateEnable = enble;
            }
        }

        /// <summary>
        /// Hides the button row and guidance strip. The info area keeps its visibility.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[EditModeView ]HideView!");
            buttonView.Hide();
            guidanceView.Hide();
        }

        /// <summary>
        /// Unsubscribes every event first, so no handler touches the controls disposed below.
        /// Children are removed and disposed before their containers. The whole teardown is in one
        /// try block, so an exception skips every later step, including "ExitMultiSelection", which
        /// pairs with "EnterMultiSelection" from RenderView.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[EditModeView ]DestroyView!");
            EventMediator.Remove("EditUpdateSelectedNum",onUpdateSelectedNum);
            EventMediator.Remove("EditSetButtonEnable",onSetButtonEnbleb);
            EventMediator.Remove("EditSetButtonDisable",onSetButtonDisable);
            EventMediator.Remove("EditUpdateGuideMsg",onUpdatGuideMsg);
            EventMediator.Remove("ClearGuideInfor",onClearGuideInfro);
            EventMediator.Remove("EventTypeHighcontrastChange", onHighcontrastChange);
            EventMediator.Remove("ExitEdit",onExit);
            EventMediator.Remove("EditDataReady",onEditDataReady);

            try
            {
                Logger.E("[EditModeView!] destroy process");
                this.ContentText.Hide();
                InforAreaView.Remove(this.ContentText);
                this.ContentText.Dispose();
                this.ContentText = null;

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
                Global.GetInstance().MainViewInstance.GetFootView().ShowView(null);
                Global.GetInstance().MainViewInstance.GetFolderPathView().ShowView();
                EventMediator.Trigger("ExitMultiSelection", null);

            }
            catch(Exception e)
            {
                Logger.E("[EditModeView]DestroyView Exception error: "+e.Message);
            }
        }

        /// <summary>
        /// Only logs the name of the changed property.
        /// </summary>
        private void Update(object sender, PropertyChangedEventArgs e)
        {
            Logger.E("[EditModeView] Update, e.PropertyName = " + e.PropertyName);

        }

        /// <summary>
        /// Restores focus from the widget id the closing view reports: the operation button after
        /// the send popup, or the grid through a "SetFocus" event. A null viewInfo is treated as an
        /// empty id.
        /// </summary>
        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("[EditModeView]ResumeView");
            string retWidget = "";
            if (viewInfo != null)
            {
                retWidget = viewInfo.currentViewInfo.focusWidgetID;
            }
            if (retWidget.Equals("EditModeView_Operation"))
            {
                SAFFocusMgr.GetInstance().SetFocus(oprationBtn);
            }
            if (retWidget.Equals("ContentGridList"))
            {
                EventMediator.Trigger("SetFocus","ContentGridList");
            }
            if (retWidget.Equals(""))
            {
                Logger.E("Focusid is null");
            }
        }

        /// <summary>
        /// Pausing needs no work; controls and subscriptions stay in place until DestroyView.
        /// </summary>
        public void PauseView(ViewInfo viewInfo = null)
        {
        }

        /// <summary>
        /// Separate from HideView and does nothing.
        /// </summary>
        public void Hide(ViewInfo viewInfo = null) { }
    }
}
