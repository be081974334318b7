/*
 * Turns voice-assistant launch requests into a device choice and a content view. The request's
 * device type picks which device list is loaded from the DeviceProvider. Zero devices gives an
 * "invalid device" reply, one device is opened at once, and several devices are offered in a
 * chooser list whose selection comes back through chooserCallback. The fields devicetype,
 * viewType, when and deviceList keep their values between onLaunchViewRequest, onRunBixby and
 * chooserCallback, so a chooser selection always acts on the most recent request. The
 * firstEnterTtsPlay flag and Global's NlgPlayStop flag decide when the chooser's text-to-speech
 * plays; every path that closes the chooser sets both back to true.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;

namespace org.tizen.mycontents
{
    using Object = System.Object;

    internal class ChooserView
    {
        /// <summary>
        /// Host view for the chooser list. It is null until RenderView runs and is passed to
        /// ChooserCommon.Initialize in showChooserUI.
        /// </summary>
        private View chooserUIView;
        /// <summary>
        /// Device list loaded by the last onRunBixby call. Entries are cast to DeviceModel with
        /// 'as', so an entry of another type becomes null and gives no name, storage id or bus
        /// data.
        /// </summary>
        private List<Object> deviceList;
        /// <summary>
        /// Only stored and returned by the two accessors below; nothing else in this class reads
        /// it.
        /// </summary>
        private View LastchooserfocusedView;
        /// <summary>
        /// Set by RenderView and shown whenever a device is opened, so RenderView must run before a
        /// launch request reaches the single-device path or a chooser item is pressed.
        /// </summary>
        private View ParentView;
        /// <summary>
        /// Name of the view to open. The request sets it, a PTP device forces "PhotoContentView",
        /// and "FilterByView" is replaced by "AllContentView" before any navigation.
        /// </summary>
        private string viewType = "";
        private string devicetype = "";
        /// <summary>
        /// Raw "when" value from the request. When it is non-empty, the "When exists" NLG is sent
        /// once a device is opened.
        /// </summary>
        private string when = "";
        /// <summary>
        /// Chooser item index seen at the first focus changes. onFirstEnterTtsPlay reads it to name
        /// the device it announces.
        /// </summary>
        private int firstFocusIndex;
        /// <summary>
        /// True until the first chooser announcement is claimed. It is set back to true each time
        /// the chooser closes, so every new chooser session gets one announcement.
        /// </summary>
        private bool firstEnterTtsPlay = true;
        private string voiceText = "";
        /// <summary>
        /// Set when a new launch request closes a chooser that is still open. While it is true,
        /// showChooserUI does not trigger "GetLastFocus". Each chooser exit in chooserCallback
        /// clears it.
        /// </summary>
        private bool ChooserShown = false;

        /// <summary>
        /// Registers the launch-view and first-TTS handlers, so from construction on this instance
        /// reacts to those events.
        /// </summary>
        public ChooserView()
        {
            Logger.E("[" + "ChooserView" + "] " + "first enter");
             EventMediator.On("BixbyLaunchView", new _EventHandler(onLaunchViewRequest));
            EventMediator.On("FirstPlayTTSInChoose", new _EventHandler(onFirstEnterTtsPlay));
        }

        /// <summary>
        /// Stores the parent view and adds a transparent host view to the window's default layer.
        /// showChooserUI later uses that host view for the chooser list.
        /// </summary>
        public void RenderView(View parent)
        {
            ParentView = parent;
            chooserUIView = new View();
            chooserUIView.BackgroundColor = Color.Transparent;
            (Window.Instance.GetDefaultLayer() as Container).Add(chooserUIView);
        }
        
        public string getViewType()
        {
            return viewType;
        }

        public View getLastChooserFocus()
        {
            return LastchooserfocusedView;
        }

        public void setLastChooserFocus(View view)
        {
            LastchooserfocusedView = view;
        }
        
        /// <summary>
        /// Loads the device list for the stored devicetype and sets LaunchParamters.DeviceType:
        /// NAS, PC or DLNA give 4, PTP gives 7, and USB or HDD give 1. The match uses exact,
        /// case-sensitive string.Equals, so "usb" falls to the invalid branch. After that the
        /// device count decides the path: none, one (opened here), or several (chooser). The
        /// argument is never read.
        /// </summary>
        private void onRunBixby(Object o)
        {
            Logger.E(" " + "onRunBixby" + "!");
            if(devicetype.Equals("NAS") || devicetype.Equals("PC") || devicetype.Equals("DLNA"))
            {
                DeviceProvider.GetInstance().GetDLNADevice();
                deviceList = DeviceProvider.GetInstance().GetDlnaDeviceList();

                LaunchParamters.GetInstance().DeviceType = 4;
                
            } else if (devicetype.Equals("PTP")) {

                DeviceProvider.GetInstance().GetPTPDevice();
                deviceList = DeviceProvider.GetInstance().GetPtpDeviceList();

                LaunchParamters.GetInstance().DeviceType = 7;
                // PTP overrides the requested view and filter, so a PTP request always opens the
                // photo view with the image filter, whatever view type was asked for.
                viewType = "PhotoContentView";
                LaunchParamters.GetInstance().FilterByType = "CONTENT-IMAGE";

            }else if ( devicetype.Equals("USB") || devicetype.Equals("HDD"))
            {
                DeviceProvider.GetInstance().GetUSBDevice();
                deviceList = DeviceProvider.GetInstance().GetUsbDeviceList();

                LaunchParamters.GetInstance().DeviceType = 1;
            }
            else
            {
                // Any other device type sends the "Device_type not valid" NLG and answers the
                // voice command with StateResult.NONE before returning, so no window is shown.
                global::LitJson.JsonData bixbyData = new global::LitJson.JsonData();
                bixbyData["paramName"] = "Device_type";
                bixbyData["paramAttr"] = "Valid";
                bixbyData["paramAttrValue"] = "No";

                EventMediator.Trigger("BixbyProcessNLG", bixbyData);  
                Tizen.Uix.Bixby.PathRuleClient.SendCommand(new global::Tizen.Uix.Bixby.StateResponseCommand(global::Tizen.Uix.Bixby.StateResult.NONE));
                return;
            }

            // A null list ends the request with only a log line; no NLG or state response is sent
            // on this path.
            if(deviceList == null)
            {
                Logger.E("[" + "ChooserView" + "] " + "onLaunchViewRequest"+ "  deviceList is null, return" );
                return;
            }
            Logger.E("[" + "ChooserView" + "] " + "onLaunchViewRequest"+ "  deviceList count: " + deviceList.Count);
            // The window is shown before the count check, so it becomes visible even when zero
            // devices are found.
            NUIApplication.GetDefaultWindow().Show();
            // No devices: the same "Device_type not valid" reply as for an unknown type, but the
            // window stays shown.
            if (deviceList.Count == 0) //the number of usb device is 0
            {
                Logger.E(" " + "onLaunchViewRequest" + " usb device count = 0 ");
                global::LitJson.JsonData bixbyData = new global::LitJson.JsonData();
                bixbyData["paramName"] = "Device_type";
                bixbyData["paramAttr"] = "Valid";
                bixbyData["paramAttrValue"] = "No";

                EventMediator.Trigger("BixbyProcessNLG", bixbyData);  
                Tizen.Uix.Bixby.PathRuleClient.SendCommand(new global::Tizen.Uix.Bixby.StateResponseCommand(global::Tizen.Uix.Bixby.StateResult.NONE));

            }
            else if (deviceList.Count == 1)//the number of usb device is 1
            {
                // With one device, the storage id depends on DeviceType. For 7 (PTP) it stays
                // empty and the bus and address go to LaunchParamters. For 4 it is the device's
                // StorageId. Otherwise it is the MountPath, for example a USB disk mounted at
                // /opt/media/USBDriveA1 gives storageId "/opt/media/USBDriveA1".
                DeviceModel device = deviceList[0] as DeviceModel;
                string storageId = "" ;

                Logger.E(" " + "onLaunchViewRequest" + " usb device count =1 ");
                
                if(LaunchParamters.GetInstance().DeviceType == 7)
                {
                    if (device != null)
                    {
                       Logger.E(" "+ "onLaunchViewRequest" + " usb device PtpBus: " + device.Bus + " PtpAddress: " + device.Address);
                        LaunchParamters.GetInstance().PtpBus = device.Bus;
                        LaunchParamters.GetInstance().PtpAddress = device.Address;
                    }
                }
                else if(LaunchParamters.GetInstance().DeviceType == 4)
                {
                    if (device != null)
                    {
                        storageId = device.StorageId;

                    }
                }
                else
                {
                    if (device != null)
                    {
                        storageId = device.MountPath;

                    }                   
                }
                
                NUIApplication.GetDefaultWindow().Show();
                ParentView.Show();
                // update mainview
                MainView mainView = Global.GetInstance().MainViewInstance;
                // MainViewInstance may be null; in that case only the parent view is shown.
                if (mainView != null)
                {
                    mainView.ShowView(null);
                }
                //SEND NLG TO SERVER
                if (!string.IsNullOrEmpty(when))
                {
                    Logger.E(" " + "onLaunchViewRequest"+" show when nlg ");
                    global::LitJson.JsonData bixbyData = new global::LitJson.JsonData();
                    bixbyData["paramName"] = "When";
                    bixbyData["paramAttr"] = "Exist";
                    bixbyData["paramAttrValue"] = "Yes";

                    EventMediator.Trigger("BixbyProcessNLG", bixbyData);  
                }                 
                // if viewtype is FilterByView， NLG1，then show AllContentView 
                if (viewType.Equals("FilterByView"))
                {
                    global::LitJson.JsonData bixbyData = new global::LitJson.JsonData();
                    bixbyData["paramName"] = "Filter_by";
                    bixbyData["paramAttr"] = "Valid";
                    bixbyData["paramAttrValue"] = "No";

                    EventMediator.Trigger("BixbyProcessNLG", bixbyData);  
                    viewType = "AllContentView";
                }

                // The voice command is answered before the view changes below.
                Tizen.Uix.Bixby.PathRuleClient.SendCommand(new global::Tizen.Uix.Bixby.StateResponseCommand(global::Tizen.Uix.Bixby.StateResult.NONE));
                NUIApplication.GetDefaultWindow().SetTransparency(false);

                ////for mycontent is already running and showing allContentview and need to show other view
                if (LaunchParamters.GetInstance().MountPath == storageId)
                {
                    MyContentsStatusMachine.ChangeStatus(1);
                    AppStatus.GetInstance().IsContentBrowserExist = true;
                  
                    // Any music player is hidden or closed before the content view takes over.
                    hidePlayer();
                    Logger.E(" " + "onLaunchViewRequest" + " show view by viewtype!");
                    ViewInfo viewinfo = new ViewInfo();
                    viewinfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    viewinfo.navigateViewInfo.IsReplaceHistory = true;
                    viewinfo.navigateViewInfo.ViewType = ViewType.Root; 
                    viewinfo.navigateViewInfo.IsDestroyView = true; 
                    Router.GetInstance().Navigate(viewType, viewinfo);
                }
                else//when 1, start mycontent
                {
                    // New storage: it is recorded as the mount path and current path, preloading
                    // is cleared, and the main view is updated with 1 and shown. Listeners are
                    // then told through "DeviceChange" and "SetEdenSource", and the vconf status
                    // key is set to "on" last. The requested viewType is not navigated to on this
                    // path.
                    LaunchParamters.GetInstance().MountPath = storageId;
                    LaunchParamters.GetInstance().CalledApp = "org.tizen.usb-launcher-tv";
                    if (device != null)
                    {
                        LaunchParamters.GetInstance().DeviceName = device.DisplayName;
                    }
                    Global.GetInstance().CurrentPath = LaunchParamters.GetInstance().MountPath;
                    Global.GetInstance().Preloading = false;
                    MyContentsStatusMachine.ChangeStatus(1);
                    AppStatus.GetInstance().IsContentBrowserExist = true;
                    hidePlayer();
                    if (mainView != null)
                    {
                        mainView.Update(1);
                        //show view
                        mainView.ShowView(null);
                    }

                    MyContentsStatusMachine.ChangeStatus(1);
                    AppStatus.GetInstance().IsContentBrowserExist = true;

                    EventMediator.Trigger("DeviceChange", null);
                    EventMediator.Trigger("SetEdenSource", null);
                    global::Tizen.TV.System.Vconf.SetString("memory/mycontents/status", "on");
                }

            }
            else//the number of usb device is more than 1
            {
                  // Several devices: the chooser list is shown, and opening a device continues in
                  // chooserCallback when an item is pressed. The NLG reports that there is more
                  // than one device.
                  showChooserUI(deviceList);
                  global::LitJson.JsonData bixbyData = new global::LitJson.JsonData();
                  bixbyData["paramName"] = "NumofDevice";
                  bixbyData["paramAttr"] = "IsOne";
                  bixbyData["paramAttrValue"] = "No";

                  EventMediator.Trigger("BixbyProcessNLG", bixbyData);  
            }

        }

        /// <summary>
        /// Maps a view name to a content filter; for example, "MusicContentView" gives
        /// "CONTENT-MUSIC". Unknown names, including "FilterByView", get "CONTENT-FOLDER", the same
        /// as "AllContentView".
        /// </summary>
        private string changeFilterType(string viewType)
        {
            string filterByType = "CONTENT-FOLDER";
            if(viewType.Equals("AllContentView"))
            {
                filterByType = "CONTENT-FOLDER";
            }
            else if(viewType.Equals("PhotoContentView"))
            {
                filterByType = "CONTENT-IMAGE";
            }
            else if(viewType.Equals("MusicContentView"))
            {
                filterByType = "CONTENT-MUSIC";
            }
            else if(viewType.Equals("VideoContentView"))
            {
                filterByType = "CONTENT-VIDEO";
            }
            else if(viewType.Equals("RecordContentView"))
            {
                filterByType = "CONTENT-PVR";
            }

            return filterByType;
        }

        /// <summary>
        /// Maps a view name to its footer filter position: All 0, Video 1, Photo 2, Music 3, Record
        /// 4; unknown names give 0. chooserCallback compares this value with the footer's
        /// FilterByLastIndex. For example, "PhotoContentView" gives 2, and if the footer's last
        /// index is also 2, no navigation happens.
        /// </summary>
        private int getIndexByViewType(string viewType)
        {
            int index = 0;
            if(viewType.Equals("AllContentView"))
            {
                index = 0;
            }
            else if(viewType.Equals("VideoContentView"))
            {
                index = 1;
            }
            else if(viewType.Equals("PhotoContentView"))
            {
                index = 2;
            }
            else if(viewType.Equals("MusicContentView"))
            {
                index = 3;
            }
            else if(viewType.Equals("RecordContentView"))
            {
                index = 4;
            }
            Logger.E("getIndexByViewType: " + index);
            return index;
        }

        /// <summary>
        /// Entry point for a launch request. Any open chooser is closed first and the announcement
        /// flags are reset. Then devicetype, viewtype and when are read, and the filter is derived
        /// from the requested view. onRunBixby runs at once if SealInitDone is set; otherwise it is
        /// registered on the "BixbyRunBixby" event and runs later.
        /// </summary>
        private void onLaunchViewRequest(Object o)
        {
            Logger.E("[" + "ChooserView" + "] " + "onLaunchViewRequest" + " ");
            if(AppStatus.GetInstance().IsChooserUIExist)
            {
                Logger.E("[" + "ChooserView" + "] " + "onLaunchViewRequest" + " chooser exist!");
                ChooserShown = true;
                Tizen.TV.Chooser.Common.ChooserCommon.ExitChooser();
                AppStatus.GetInstance().IsChooserUIExist = false;
                firstEnterTtsPlay = true;
                Global.GetInstance().NlgPlayStop = true;
                Logger.E("[ChooseView] onLaunchViewRequest reset firstEnterTts when exit choose view");
            }

            // If the data is not JsonData, the request stops here, after any open chooser has
            // already been closed.
            global::LitJson.JsonData myContentsData = o as global::LitJson.JsonData;
            if(myContentsData == null)
            {
                Logger.E("[" + "ChooserView" + "] " + "onLaunchViewRequest" + " data is null, return");
                return;
            }
            devicetype = myContentsData["devicetype"].ToString();
            viewType = myContentsData["viewtype"].ToString();
            when = myContentsData["when"].ToString();
            // The filter is set before the device type is checked; onRunBixby replaces it with the
            // image filter for PTP.
            LaunchParamters.GetInstance().FilterByType = changeFilterType(viewType);
            Logger.E("[ChooserView] onLaunchViewRequest FilterByType: " + LaunchParamters.GetInstance().FilterByType);
            // An empty device type gets the same "not valid" NLG and NONE state response as an
            // unknown one.
            if(!string.IsNullOrEmpty(devicetype))
            {
                if (Global.GetInstance().SealInitDone)
                {
                    
                    Logger.E("[ChooserView] onLaunchViewRequet seal have SealInit Done! ");
                    onRunBixby(0);
                }
                else
                {
                    Logger.E("[ChooserView] onLaunchViewRequet seal have SealInit  not Done! ");
                    EventMediator.On("BixbyRunBixby", new _EventHandler(onRunBixby));
                }
            }
            else//devicetype = null
            {
                Logger.E("[ChooserView] onLaunchViewRequest  devicetype is null!");
                global::LitJson.JsonData bixbyData = new global::LitJson.JsonData();
                bixbyData["paramName"] = "Device_type";
                bixbyData["paramAttr"] = "Valid";
                bixbyData["paramAttrValue"] = "No";

                EventMediator.Trigger("BixbyProcessNLG", bixbyData);  
                Tizen.Uix.Bixby.PathRuleClient.SendCommand(new global::Tizen.Uix.Bixby.StateResponseCommand(global::Tizen.Uix.Bixby.StateResult.NONE));
            }


        }

        /// <summary>
        /// Plays the chooser's opening announcement at most once per chooser session.
        /// firstEnterTtsPlay is cleared before the NlgPlayStop check, so an early return there
        /// still uses up this session's chance. The text is the list label, the device count, the
        /// items label and the name of the device at firstFocusIndex. For example, with three
        /// devices and "USB A" at that index it reads list label + ", 3, " + items label + ", USB
        /// A".
        /// </summary>
        private void onFirstEnterTtsPlay(Object o)
        {
            Logger.E("[ChooserView] onFirstEnterTtsPlay ");
            global::LitJson.JsonData myContentsData = o as global::LitJson.JsonData;
            if(!firstEnterTtsPlay)
            {
                Logger.E("[ChooserView] onFirstEnterTtsPlay, not first enter tts play, return");
                return;
            }
            Logger.E("[ChooserView] onFirstEnterTtsPlay to set firstEnterTtsPlay from true to false");
            firstEnterTtsPlay = false;
            if(!Global.GetInstance().NlgPlayStop)
            {
                Logger.E("[ChooserView] onFirstEnterTtsPlay NlgPlayStop is false, return");
                return;
            }
            Logger.E("[ChooserView] onFirstEnterTtsPlay firstFocusIndex: " + firstFocusIndex);

            DeviceModel device = deviceList[firstFocusIndex] as DeviceModel;
            if (device != null)
            {
                voiceText = TextResources.TextResources.Resources.SID_LIST + ", " + deviceList.Count.ToString()
                                            + ", "
                                            + TextResources.TextResources.Resources.COM_TV_SID_ITEMS
                                            + ", "
                                            + device.DisplayName;
                Logger.E("[ChooserView] onFirstEnterTtsPlay voiceText: " + voiceText);
                Tts.Play(voiceText);
            }
            else
            {
                Logger.E("[ChooserView] onFirstEnterTtsPlay device is null, error");
            }
        }
        
        /// <summary>
        /// Opens the chooser in a fixed order: initialize it with the host view and callback, show
        /// it, then set the data. Only after all three succeed is IsChooserUIExist set. An
        /// exception is logged and leaves that flag unchanged.
        /// </summary>
        private void showChooserUI(List<Object> deviceList)
        {
            Logger.E("showChooserUI");
            try
            {
                // "GetLastFocus" is not triggered when this chooser replaces one closed by a new
                // request, or when the status machine reports 2.
                if (!ChooserShown && MyContentsStatusMachine.GetCurrentStatus() != 2)
                {
                     EventMediator.Trigger("GetLastFocus", null);
                }
                Tizen.TV.Chooser.Common.ChooserCommon.Initialize("TVMyContent", chooserUIView, chooserCallback);
                Tizen.TV.Chooser.Common.ChooserCommon.ShowChooser();
                Logger.E(" Set data to ChooserUI ");
                
                global::LitJson.JsonData jsonData = getDeviceListJson(deviceList);
           
                Tizen.TV.Chooser.Common.ChooserCommon.SetData(jsonData);
                AppStatus.GetInstance().IsChooserUIExist = true;

            }
            catch (Exception e)
            {
                Logger.E("showChooserUI exception: " + e.Message);
            }
       
        }

        
        /// <summary>
        /// Builds the chooser payload: one group at groupIndex 0 whose items array holds one entry
        /// per device. Each entry's index equals the device's position in deviceList, and
        /// chooserCallback uses the returned itemIndex to look it up there. For example, two
        /// devices give contentsNum 2 and items with index 0 and 1. SetJsonType(Array) makes both
        /// "data" and "items" arrays even when they hold nothing.
        /// </summary>
        private global::LitJson.JsonData getDeviceListJson(List<Object> deviceList)
        {
            Logger.E("[ChooserView]getDeviceListJson");
            global::LitJson.JsonData deviceListJson = new global::LitJson.JsonData();
            deviceListJson["parent"] = "com.quavilor.tv.mycontents";
            deviceListJson["groupCnt"] = 1;
            deviceListJson["moreResult"] = "";
            deviceListJson["type"] = "app";
            deviceListJson["data"] = new global::LitJson.JsonData();
            deviceListJson["data"].SetJsonType(global::LitJson.JsonType.Array);
            global::LitJson.JsonData contentListJson = new global::LitJson.JsonData();
            contentListJson["groupIndex"] = 0;
            contentListJson["contentsNum"] = deviceList.Count;
            contentListJson["type"] = "app";
            contentListJson["items"] = new global::LitJson.JsonData();
            contentListJson["items"].SetJsonType(global::LitJson.JsonType.Array);
            deviceListJson["data"].Add(contentListJson);

            for (int i = 0; i < deviceList.Count; i++)
            {
                DeviceModel device = deviceList[i] as DeviceModel;
                global::LitJson.JsonData contentJson = new global::LitJson.JsonData();
                contentJson["index"] = i;
                if (device != null)
                {
                    contentJson["text1"] = device.DisplayName;
                }
                contentJson["text2"] = "";
                contentJson["text3"] = "";
                contentJson["text4"] = "";
                contentJson["icon"] = "http://cdn.example/store/contents/device_icon.png";
                contentJson["screenshot"] = "";
                contentJson["progress"] = "0";
                contentListJson["items"].Add(contentJson);
            }
            Logger.E(" getDeviceListJson list:" + deviceListJson);
            return deviceListJson;
        }

        /// <summary>
        /// Handles chooser events. For a pressed item it sends the NLG and state response, takes
        /// deviceList[itemIndex], and opens it the same way as the single-device case in
        /// onRunBixby. It then closes the chooser and resets the announcement flags. Back and
        /// timeout close the chooser, edge moves report an invalid focus direction, and focus
        /// changes drive the spoken device names.
        /// </summary>
        private void chooserCallback(Tizen.TV.Chooser.Common.CommonDefines.ChooerCallbackType type, int groupIndex = 0, int itemIndex = -1)
        {
            Logger.E("chooserCallback type :" + type);
            Logger.E("chooserCallback groupIndex :" + groupIndex);
            Logger.E("chooserCallback itemIndex :" + itemIndex);

            switch (type)
            {
                case Tizen.TV.Chooser.Common.CommonDefines.ChooerCallbackType.TYPE_ITEM_PRESSED:
                    Logger.E(" " + "onLaunchViewRequest" + " usb device count !=1 ");
                    if (!string.IsNullOrEmpty(when))
                    {
                        Logger.E(" " + "onLaunchViewRequest" + " show when nlg ");
                        global::LitJson.JsonData bixbyData = new global::LitJson.JsonData();
                        bixbyData["paramName"] = "When";
                        bixbyData["paramAttr"] = "Exist";
                        bixbyData["paramAttrValue"] = "Yes";

                        EventMediator.Trigger("BixbyProcessNLG", bixbyData);  
                    }
                    //if viewtype is filterbyview,nlg2,then show allcontentview transparency
                    if (viewType.Equals("FilterByView"))
                    {
                        global::LitJson.JsonData bixbyData = new global::LitJson.JsonData();
                        bixbyData["paramName"] = "Filter_by";
                        bixbyData["paramAttr"] = "Valid";
                        bixbyData["paramAttrValue"] = "No";

                        EventMediator.Trigger("BixbyProcessNLG", bixbyData);  
                        viewType = "AllContentView";
                        // The filter is changed together with viewType, so the folder filter
                        // matches the fallback view.
                        LaunchParamters.GetInstance().FilterByType = "CONTENT-FOLDER";
                        
                    }
                    Tizen.Uix.Bixby.PathRuleClient.SendCommand(new global::Tizen.Uix.Bixby.StateResponseCommand(global::Tizen.Uix.Bixby.StateResult.NONE));
                
                    // With no device list, the press only closes the chooser below.
                    if (deviceList != null)
                    {
                        NUIApplication.GetDefaultWindow().SetTransparency(false);
                        DeviceModel device = deviceList[itemIndex] as DeviceModel;
                        string storageId = "" ;

                        if(LaunchParamters.GetInstance().DeviceType == 7)
                        {
                            if (device != null)
                            {
                                Logger.E("[ChooseView] onLaunchViewRequest ptp device PtpBus: " + device.Bus + " PtpAddress: " + device.Address);
                                LaunchParamters.GetInstance().PtpBus = device.Bus;
                                LaunchParamters.GetInstance().PtpAddress = device.Address;
                            }
                        }
                        else if(LaunchParamters.GetInstance().DeviceType == 4)
                        {
                            if (device != null)
                            {
                                Logger.E("[ChooseView] onLaunchViewRequest device is not null");
                                storageId = device.StorageId;
                                Logger.E(" " + "onLaunchViewRequest" + " usb device device.StorageId: " + device.StorageId);
                            }
                        }
                        else
                        {
                            if (device != null)
                            {
                                Logger.E("[ChooseView] onLaunchViewRequest device is not null, get MountPath");
                                storageId = device.MountPath;
                                
                            }                   
                        }

                        // Same storage as the one open now: the chooser is closed here, and the
                        // view changes only if the requested filter position differs from the
                        // footer's last one.
                        if (LaunchParamters.GetInstance().MountPath == storageId)
                        {
                            MyContentsStatusMachine.ChangeStatus(1);
                            AppStatus.GetInstance().IsContentBrowserExist = true;

                            Tizen.TV.Chooser.Common.ChooserCommon.ExitChooser();
                            ChooserShown = false;
                            AppStatus.GetInstance().IsChooserUIExist = false;
                            hidePlayer();
                            if(Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex  == getIndexByViewType(viewType))
                            {
                                Logger.E("chooserCallback same device, show root view! ");
                            }
                            else
                            {
                                Logger.E(" chooserCallback same device, show view by viewtype!");
                                Tizen.TV.Service.SAF.ViewInfo viewinfo = new Tizen.TV.Service.SAF.ViewInfo();
                                viewinfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                                viewinfo.navigateViewInfo.IsReplaceHistory = true;
                                viewinfo.navigateViewInfo.ViewType = Tizen.TV.Service.SAF.ViewType.Root; 
                                viewinfo.navigateViewInfo.IsDestroyView = true; 
                                Router.GetInstance().Navigate(viewType, viewinfo);
                            }
                            // The parent view is shown and the saved focus restored through
                            // "SetLastFocus" after the chooser closes.
                            ParentView.Show();
                            EventMediator.Trigger("SetLastFocus", null);  
                            firstEnterTtsPlay = true;
                            Global.GetInstance().NlgPlayStop = true;
                            Logger.E("[ChooseView] in item press case, reset firstEnterTts when exit choose view");
                            // This break skips the shared close-down after the if block, because
                            // this branch has already closed the chooser and reset the flags.
                            break;
                        }
                        else//when 1, start mycontent
                        {
                            LaunchParamters.GetInstance().MountPath = storageId;
                            LaunchParamters.GetInstance().CalledApp = "org.tizen.usb-launcher-tv";
                            if (device != null)
                            {
                                Logger.E("[ChooseView] onLaunchViewRequest device is not null, get DisplayName");
                                LaunchParamters.GetInstance().DeviceName = device.DisplayName;
                            }
                            Global.GetInstance().CurrentPath = LaunchParamters.GetInstance().MountPath;
                            Global.GetInstance().Preloading = false;
                            NUIApplication.GetDefaultWindow().Show();
                            ParentView.Show();

                            // If SealInitDone is not set, the launch parameters are stored and the
                            // views shown, but the status change, player hiding and device-change
                            // events are skipped.
                            if(Global.GetInstance().SealInitDone)
                            {
                                MyContentsStatusMachine.ChangeStatus(1);
                                AppStatus.GetInstance().IsContentBrowserExist = true;
                
                                hidePlayer();
                                // update mainview
                                MainView mainView = Global.GetInstance().MainViewInstance;
                                if (mainView != null)
                                {
                                    mainView.ShowView(null);
                                }

                                MyContentsStatusMachine.ChangeStatus(1);
                                AppStatus.GetInstance().IsContentBrowserExist = true;

                                EventMediator.Trigger("DeviceChange", null);
                                EventMediator.Trigger("SetEdenSource", null);
                                Tizen.TV.System.Vconf.SetString("memory/mycontents/status", "on");
                            }
                            else
                            {
                                Logger.E("Global.GetInstance().SealInitDone = false");
                            }
                        }
                    }
                    // Shared close-down for the other item-press paths: the announcement flags are
                    // reset and the chooser is exited.
                    firstEnterTtsPlay = true;
                    Global.GetInstance().NlgPlayStop = true;
                    Logger.E("[ChooseView] reset firstEnterTts when exit choose view");
                    Tizen.TV.Chooser.Common.ChooserCommon.ExitChooser();  
                    ChooserShown = false;
                    AppStatus.GetInstance().IsChooserUIExist = false;

                    break;
                case Tizen.TV.Chooser.Common.CommonDefines.ChooerCallbackType.TYPE_TIMEOUT:
                case Tizen.TV.Chooser.Common.CommonDefines.ChooerCallbackType.TYPE_BACK_PRESSED:
                    // On back or timeout, focus is returned to the content browser or music player
                    // if one is open; if none is, the process is asked to exit. Either way the
                    // voice command is answered and the chooser closed.
                    if (AppStatus.GetInstance().IsContentBrowserExist || AppStatus.GetInstance().IsMusicPlayerAppExist || AppStatus.GetInstance().IsDMRMusicPlayerExist)
                    {
                        Logger.E("mycontent UI have shown!");
                        EventMediator.Trigger("SetLastFocus", null);
                    }
                    else
                    {
                        Logger.E("mycontent UI not shown!");
                        EventMediator.Trigger("ExitMycontentsProcess", null);
                    }
                    Tizen.Uix.Bixby.PathRuleClient.SendCommand(new global::Tizen.Uix.Bixby.StateResponseCommand(global::Tizen.Uix.Bixby.StateResult.NONE));
                    Tizen.TV.Chooser.Common.ChooserCommon.ExitChooser();      
                    ChooserShown = false;
                    AppStatus.GetInstance().IsChooserUIExist = false;
                    firstEnterTtsPlay = true;
                   Global.GetInstance().NlgPlayStop = true;
                    Logger.E("[ChooseView] reset firstEnterTts when exit choose view in Type_Timeout case");
                    break;
                // Focus moving past the first or last item sends "FocusDirection not valid" and
                // answers the voice command.
                case Tizen.TV.Chooser.Common.CommonDefines.ChooerCallbackType.TYPE_ITEM_MOVED_NEXT_OUT:
                case Tizen.TV.Chooser.Common.CommonDefines.ChooerCallbackType.TYPE_ITEM_MOVED_PREV_OUT:
                    Logger.E(" no more item");
                    {
                        global::LitJson.JsonData bixbyData = new global::LitJson.JsonData();
                        bixbyData["paramName"] = "FocusDirection";
                        bixbyData["paramAttr"] = "Valid";
                        bixbyData["paramAttrValue"] = "No";

                        EventMediator.Trigger("BixbyProcessNLG", bixbyData);  
                    }                
                    Tizen.Uix.Bixby.PathRuleClient.SendCommand(new global::Tizen.Uix.Bixby.StateResponseCommand(global::Tizen.Uix.Bixby.StateResult.NONE));
                    break;
                case Tizen.TV.Chooser.Common.CommonDefines.ChooerCallbackType.TYPE_MOVE_PAGE_SHOW_SUCCESS:
                    Logger.E("Move page success, SendCommand SUCCESS");
                    Tizen.Uix.Bixby.PathRuleClient.SendCommand(new global::Tizen.Uix.Bixby.StateResponseCommand(global::Tizen.Uix.Bixby.StateResult.NONE));
                    break;
                // There are three cases. If NlgPlayStop is false, only the focused index is
                // recorded. If no announcement has been made yet, the index is recorded and
                // NlgPlayStop is set to false. Only after the opening announcement is the focused
                // device's name spoken, and NlgPlayStop then goes back to true.
                case Tizen.TV.Chooser.Common.CommonDefines.ChooerCallbackType.Type_List_FocusChange:
                   
                    Logger.E("ChooserView Type_List_FocusChange");
                    if(!Global.GetInstance().NlgPlayStop)
                    {
                        firstFocusIndex = itemIndex;
                        Logger.E("ChooserView Type_List_FocusChange NLG Play not stop, enter to first play, firstFocusIndex = " + firstFocusIndex);
                        return;
                    }
                    if(firstEnterTtsPlay)
                    {
                        Logger.E("ChooserView Type_List_FocusChange");
                        firstFocusIndex = itemIndex;
                        Logger.E("ChooserView Type_List_FocusChange firstFocusIndex: " + firstFocusIndex);
                        Global.GetInstance().NlgPlayStop = false;
                        Logger.E("[ChooserView] set nlgPlayStop from true to false");
                        return;
                    }
                     Logger.E("ChooserView Type_List_FocusChange to play tts");

                    try
                    {
                        // An itemIndex outside the list, or a missing list, raises an exception
                        // that is caught and logged, so nothing is spoken.
                        DeviceModel device = deviceList[itemIndex] as DeviceModel;
                        if (device != null)
                        {
                            voiceText = device.DisplayName;
                            Logger.E("ChooserView Type_List_FocusChange, voiceText: " + voiceText);
                            Tts.Play(voiceText);
                            Global.GetInstance().NlgPlayStop = true;
                        }
                    }
                    catch(Exception e)
                    {
                        Logger.E("ChooserView Type_List_FocusChange error: " + e.Message);
                    }
                        break;
            }

        }

        /// <summary>
        /// The two checks are independent, so both the music-player exit and the DMR player hide
        /// can be triggered in one call.
        /// </summary>
        private void hidePlayer()
        {
            if (AppStatus.GetInstance().IsContentMusicPlayerExit || AppStatus.GetInstance().IsMusicPlayerAppExist)
            {
                EventMediator.Trigger("ExitMusicplayer", null);
            }
            if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                EventMediator.Trigger("DmrPlayerHide", null);
            }
        }
    }
}
