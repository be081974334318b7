/*
 * Shows a TV popup for editing an input source: a device-type list on the left, and a name field
 * and icon preview on the right. Show parses the JSON user data, builds the single static instance
 * and registers it as a widget. The popup and its ReversableView children are wired to shared
 * state: the committed list index, the confirmed name and two edit flags. On the OK button these
 * are packed into a JSON reply for the callback. Hide and OnHide unregister the widget and release
 * every view and handler in Dispose, which also clears the static instance.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System;
using EventType = Tizen.TV.NUI.Popup.EventType;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    public class EditSourcePopupView : ExternalWidget
    {
        /// <summary>
        /// Layout metrics in pixels; the child views derive their offsets from these, so changing
        /// one moves everything stacked below it.
        /// </summary>
        private static readonly int POPUP_WIDTH = 1360;
        private static readonly int POPUP_HEIGHT = 730;
        private static readonly int TITLE_HEIGHT = 90;
        private static readonly int LEFT_CONTENTS_X = 40;
        private static readonly int LEFT_CONTENTS_WIDTH = 819;
        private static readonly int RIGHT_CONTENTS_X = 880;
        private static readonly int SUBTITLE_HEIGHT = 54;
        private static readonly int INPUTFIELD_HEIGHT = 60;
        private static readonly int PADDING_SIZE = 40;

        public delegate void ButtonSelectHandler(string jsonStr);

        /// <summary>
        /// The one live popup; it is set by Show and reset to null by Dispose, so a later Show
        /// builds a fresh view.
        /// </summary>
        private static EditSourcePopupView instance = null;
        private ServiceManager.ReplyCallback okButtonHandler;
        private Popup popup = null;
        private Layer popupLayer = null;
        private ReversableView<TextLabel> leftSubTitle = null;
        private ReversableView<TextLabel> rightSubTitle = null;
        private ReversableView<InputField> nameInputfield = null;
        private ReversableView<ImageView> bgIcon = null;
        private ReversableView<ImageView> deviceIcon = null;
        private ReversableView<ListView> deviceList = null;
        private ReversableView<ScrollBar> listScrollBar = null;
        private EditSourceUserData editSourceUserData;

        /// <summary>
        /// Index of the committed (checked) row in the list; row 0 is the source itself and rows
        /// 1..n are the entries of deviceDataList.
        /// </summary>
        private int curSelectedIndex = 0;
        /// <summary>
        /// Last confirmed source name; the input field is restored to it on Cancel, and it is sent
        /// as sourceName when non-empty.
        /// </summary>
        private string curDeviceName = "";
        /// <summary>
        /// True until the first TTS read of the list, which also announces the title, subtitle and
        /// item count.
        /// </summary>
        private bool firstRead = true;
        /// <summary>
        /// The edit flags decide whether the OK button calls the reply callback and whether index 0
        /// is sent as -1.
        /// </summary>
        private bool isSourceNameEdited = false;
        private bool isDeviceTypeEdited = false;

        /// <summary>
        /// The order matters: CreatePopup must run first because every content view is added to
        /// popup, and SetMoveFocusPolicy needs both the list and the input field to exist.
        /// </summary>
        private EditSourcePopupView(EditSourceUserData editSourceUserData, ServiceManager.ReplyCallback okButtonHandler)
        {
            this.editSourceUserData = editSourceUserData;
            this.okButtonHandler = okButtonHandler;
            CreatePopup();
            CreateContents();
            SetMoveFocusPolicy();
            // Initial focus goes to the device list, so the first TTS read is the long list
            // announcement.
            FocusManager.Instance.SetCurrentFocusView(deviceList.Value);
            BPIFactory.GetInstance().VisibleChange(true, true, DimType.Black, true);
        }

        /// <summary>
        /// Expects JSON with editSourceInfo, fixedInfo and deviceDataList keys; if any key is
        /// absent, the indexer returns null and ToString throws before any view is created.
        /// </summary>
        public static void Show(string editSourceUserData, ServiceManager.ReplyCallback okButtonHandler)
        {
            FSLogger.Debug($"EditSourceUserData : {editSourceUserData}");
            EditSourceUserData parser = new EditSourceUserData();

            // Accessibility flags are stored in static TextLabelExtension settings before the
            // views are built, and are only changed when the Vconf read returns 0.
            int isHighContrast;
            if (Vconf.GetInt("db/menu/system/accessibility/highcontrast", out isHighContrast) == 0)
            {
                TextLabelExtension.HIGHCONTRAST_ON = isHighContrast != 0;
            }

            int isEnlarge;
            if (Vconf.GetInt("db/menu/system/accessibility/focuszoom", out isEnlarge) == 0)
            {
                TextLabelExtension.ENLARGE_ON = isEnlarge != 0;
            }

            //Json Parse
            var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(editSourceUserData);
            parser.editSourceInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<EditSourceInfo>(jsonObj["editSourceInfo"].ToString());
            parser.fixedInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<FixedInfo>(jsonObj["fixedInfo"].ToString());
            parser.deviceDataList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DeviceData>>(jsonObj["deviceDataList"].ToString());

            if (editSourceUserData == null)
            {
                FSLogger.Debug("parse editSourceInfo json failed");
                return;
            }

            // The constructor builds and focuses the UI; registering afterwards hands the finished
            // instance to the BPI widget manager.
            instance = new EditSourcePopupView(parser, okButtonHandler);
            BPIFactory.GetInstance().RegisterWidget(instance);
        }

        /// <summary>
        /// Unregisters before disposing; the null-conditional call means a repeated Hide after
        /// Dispose has cleared instance does not dispose twice.
        /// </summary>
        public static void Hide()
        {
            BPIFactory.GetInstance().UnregisterWidget(instance);
            instance?.Dispose();
        }

        /// <summary>
        /// Creates a dedicated layer so the popup draws above the existing window content, then
        /// places and styles the popup.
        /// </summary>
        private void CreatePopup()
        {
            popupLayer = new Layer();
            Window.Instance.AddLayer(popupLayer);

            popup = new Popup("C_PopupBasic_WhiteBottom")
            {
                Focusable = true,
                PositionUsesPivotPoint = true
            };

            if (FSSystemProperty.IsTheWall)
            {
                // On this display type the popup is centered on the parent and then shifted 354.5
                // px to the right.
                popup.ParentOrigin = ParentOrigin.Center;
                popup.PivotPoint = PivotPoint.Center;
                popup.Position = new Position(354.5f, 0, 0);
            }
            else
            {
                popup.ParentOrigin = ParentOrigin.TopLeft;
                popup.PivotPoint = PivotPoint.TopLeft;
                // Centers using the window size from Vdb: for a 1920x1080 window, ((1920-1360)/2,
                // (1080-730)/2) gives (280, 175).
                popup.Position = new Position(((int) Singleton<Vdb>.GetInstance().DataCustomKey("window_width") - POPUP_WIDTH) / 2f, ((int) Singleton<Vdb>.GetInstance().DataCustomKey("window_height") - POPUP_HEIGHT) / 2f);
            }

            popup.TitleText = editSourceUserData.fixedInfo.popupTitle;
            popup.Size2D = new Size2D(POPUP_WIDTH, POPUP_HEIGHT);
            // There is a single button (index 0) labelled with the fixed OK text;
            // FocusChangedEventHandler and PopupEventHandler rely on this index.
            popup.ButtonCount = 1;
            popup.SetButtonText(0, editSourceUserData.fixedInfo.ok);
            popupLayer.Add(popup);

            popup.PopupEvent += PopupEventHandler;
            popup.FocusChangedEvent += FocusChangedEventHandler;
            popup.KeyEvent += KeyPressedHandlerForPopup;
        }

        /// <summary>
        /// Left column: the subtitle at y=130 and the list at y=190. Right column at x=880: the
        /// subtitle, the name field at y=190, and the icon preview below them.
        /// </summary>
        private void CreateContents()
        {
            leftSubTitle = AddSubTitleLabel(editSourceUserData.fixedInfo.deviceIcon, LEFT_CONTENTS_X);
            rightSubTitle = AddSubTitleLabel(editSourceUserData.fixedInfo.editName, RIGHT_CONTENTS_X);
            nameInputfield = AddInutField(editSourceUserData.editSourceInfo.sourceName, RIGHT_CONTENTS_X);
            bgIcon = AddBgIcon(editSourceUserData.fixedInfo.bgImage);
            deviceIcon = AddDeviceIcon(editSourceUserData.editSourceInfo.sourceData.iconPath);
            deviceList = AddDeviceListView(LEFT_CONTENTS_X);
            listScrollBar = AddListScrollBar();
            // The scroll bar is never added to the popup directly; attaching it to the list is
            // what places it.
            deviceList.Value.AttachScrollBar(listScrollBar.Value);
        }

        /// <summary>
        /// Returns a fixed 500x54 single-line label placed just below the 90 px title plus 40 px
        /// padding, so y is 130.
        /// </summary>
        private ReversableView<TextLabel> AddSubTitleLabel(string text, int positionX)
        {
            ReversableView<TextLabel> subTitle = new ReversableView<TextLabel>(new TextLabel(text))
            {
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(positionX, TITLE_HEIGHT + PADDING_SIZE),
                EnableAutoReverse = true
            };
            subTitle.Value.SizeHeight = SUBTITLE_HEIGHT;
            subTitle.Value.SizeWidth = 500;
            subTitle.Value.Text = text;
            subTitle.Value.MultiLine = false;
            subTitle.Value.VerticalAlignment = VerticalAlignment.Center;
            subTitle.Value.BindStyle("R_BLACKTEXT_BODY1");
            popup.Add(subTitle.Value);
            return subTitle;
        }

        /// <summary>
        /// Places the field 6 px under the subtitle (130+54+6 = 190) and seeds curDeviceName with
        /// the initial source name.
        /// </summary>
        private ReversableView<InputField> AddInutField(string text, int positionX)
        {
            ReversableView<InputField> inputfield = new ReversableView<InputField>(new InputField("C_InputField_White"))
            {
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(positionX, TITLE_HEIGHT + PADDING_SIZE + SUBTITLE_HEIGHT + 6),
                EnableAutoReverse = true
            };
            inputfield.Value.Size2D = new Size2D(385, INPUTFIELD_HEIGHT);
            inputfield.Value.Text = text;
            inputfield.Value.Focusable = true;
            inputfield.Value.TextVerticalAlignment = VerticalAlignment.Center;
            inputfield.Value.AutoCapitalType = InputField.AutoCapitalTypes.None;
            // Turning off the automatic Focused-to-Selected change means the keyboard opens only
            // when the field enters Selected; see StateChangedEventHandlerForInputField.
            inputfield.Value.AutoChangeFocusedStateToSelectedState = false;
            // The 30-character cap matches the entrylimit value that TextChangedEventHandler sends
            // to the input panel.
            inputfield.Value.MaximumLengthOfText = 30;
            inputfield.Value.StateChangedEvent += StateChangedEventHandlerForInputField;
            inputfield.Value.InputPanelInputEvent += InputPanelInputEventHandler;
            inputfield.Value.TextChangedEvent += TextChangedEventHandler;
            curDeviceName = text;
            popup.Add(inputfield.Value);
            return inputfield;
        }

        /// <summary>
        /// A 160x160 frame at (992, 345): x is 880+112, and y is 190+60+95, so it sits below the
        /// name field.
        /// </summary>
        private ReversableView<ImageView> AddBgIcon(string imagePath)
        {
            ReversableView<ImageView> bgicon = new ReversableView<ImageView>(new ImageView(imagePath))
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(RIGHT_CONTENTS_X + 112, TITLE_HEIGHT + PADDING_SIZE + SUBTITLE_HEIGHT + 6 + INPUTFIELD_HEIGHT + 95),
                EnableAutoReverse = true
            };
            bgicon.Value.Size2D = new Size2D(160, 160);
            popup.Add(bgicon.Value);
            return bgicon;
        }

        /// <summary>
        /// The 130x130 icon is offset 15 px inside the 160 px frame (15+130+15 = 160), which
        /// centers it; it is rebuilt each time the preview changes.
        /// </summary>
        private ReversableView<ImageView> AddDeviceIcon(string imagePath)
        {
            ReversableView<ImageView> deviceIcon = new ReversableView<ImageView>(new ImageView(imagePath))
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(RIGHT_CONTENTS_X + 112 + 15, TITLE_HEIGHT + PADDING_SIZE + SUBTITLE_HEIGHT + 6 + INPUTFIELD_HEIGHT + 95 + 15),
                EnableAutoReverse = true
            };
            deviceIcon.Value.Size2D = new Size2D(130, 130);

            popup.Add(deviceIcon.Value);
            return deviceIcon;
        }

        /// <summary>
        /// Builds a 400 px tall list whose row 0 is the source's own data; the rows after it come
        /// from deviceDataList.
        /// </summary>
        private ReversableView<ListView> AddDeviceListView(int positionX)
        {
            ReversableView<ListView> listView = new ReversableView<ListView>(new ListView("C_ListBasic_White"))
            {
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(positionX, TITLE_HEIGHT + PADDING_SIZE + SUBTITLE_HEIGHT + 6),
                EnableAutoReverse = true
            };
            listView.Value.Size2D = new Size2D(LEFT_CONTENTS_WIDTH, 400);
            listView.Value.Focusable = true;
            listView.Value.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.04f);
            List<object> dataList = new List<object>();

            // The indexes written here are what PopupEventHandler later sends back as index, so
            // they must match the row positions.
            editSourceUserData.editSourceInfo.sourceData.index = 0;
            dataList.Add(new DeviceListItemData(editSourceUserData.editSourceInfo.sourceData));

            for (int i = 0; i < editSourceUserData.deviceDataList.Count; i++)
            {
                var deviceData = editSourceUserData.deviceDataList[i];
                deviceData.index = i + 1;
                dataList.Add(new DeviceListItemData(deviceData));

                // Preselects the device whose enumType equals the source's deviceType; if several
                // match, the last one wins, and if none match the selection stays at row 0.
                // Example: a match on the second list entry gives curSelectedIndex = 2.
                if (editSourceUserData.editSourceInfo.deviceType == deviceData.enumType)
                {
                    curSelectedIndex = i + 1;
                }
            }
            ListBridge dataSource = new DeviceListBridge(dataList);
            listView.Value.SetBridge(dataSource);
            listView.Value.FocusItemIndex = curSelectedIndex;

            // The preselected row is marked Selected and redrawn; a non-DeviceListItemData row
            // aborts construction with an exception.
            DeviceListItemData curData = listView.Value.GetBridge().GetData(curSelectedIndex) as DeviceListItemData;
            if (curData == null)
            {
                throw new Exception("Cannot get valid DeviceListItemData");
            }
            curData.Selected = true;
            listView.Value.UpdateItem(curSelectedIndex);

            listView.Value.KeyEvent += KeyEventHandlerForListVeiw;
            listView.Value.ListEvent += ListEventHandler;
            popup.Add(listView.Value);

            return listView;
        }

        private ReversableView<ScrollBar> AddListScrollBar()
        {
            // Anchored to the top-right of its parent; it is 2 px wide and 400 px tall, matching
            // the list height, with a 40 px thumb.
            ReversableView<ScrollBar> scrollBar = new ReversableView<ScrollBar>(new ScrollBar("C_ScrollBar_WhiteV"))
            {
                ParentOrigin = ParentOrigin.TopRight,
                PivotPoint = PivotPoint.TopRight,
                PositionUsesPivotPoint = true,
                EnableAutoReverse = true
            };
            scrollBar.Value.Size2D = new Size2D(2, 400);
            scrollBar.Value.ThumbSize = new Size(2, 40, 0.0f);
            return scrollBar;
        }

        /// <summary>
        /// Builds the reply from the committed row (curSelectedIndex), not the focused one, and
        /// sends it only on a button click that followed an edit.
        /// </summary>
        private void PopupEventHandler(object source, Popup.PopupEventArgs e)
        {
            Newtonsoft.Json.Linq.JObject jsonObject = new Newtonsoft.Json.Linq.JObject();
            DeviceListItemData curData = deviceList.Value.GetBridge().GetData(curSelectedIndex) as DeviceListItemData;

            if(curData == null)
            {
                throw new Exception("Cannot get valid DeviceListItemData");
            }
            if (editSourceUserData.editSourceInfo.deviceType == curData.GetDeviceData().enumType.ToString())
            {
                FSLogger.Debug($"");
            }
            int sendIndex = curData.GetDeviceData().index;
            // When only the device type changed and the committed row is the source's own row 0,
            // index is sent as -1 instead of 0.
            if(isSourceNameEdited == false && isDeviceTypeEdited == true)
            {
                if(sendIndex == 0)
                {
                    sendIndex = -1;
                }
            }

            jsonObject.Add("deviceType", curData.GetDeviceData().enumType);
            jsonObject.Add("index", sendIndex);
            // An empty confirmed name falls back to the selected device's own name, so the reply
            // always carries a sourceName.
            if(!string.IsNullOrEmpty(curDeviceName))
            {
                jsonObject.Add("sourceName", curDeviceName);
            }
            else
            {
                jsonObject.Add("sourceName", curData.GetDeviceData().name);
            }

            switch (e.PopupEventType)
            {
                case EventType.ButtonKeyUp:
                    break;

                case EventType.ButtonClicked:
                    // A click always hides the popup; the callback runs only if a name or device
                    // edit happened, so pressing OK with no changes sends nothing.
                    BPIFactory.GetInstance().VisibleChange(false, true);
                    if(isSourceNameEdited || isDeviceTypeEdited)
                    {
                        okButtonHandler?.Invoke(jsonObject.ToString());
                    }
                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// When focus moves onto button 0, the icon preview reverts from the focused row to the
        /// committed row, because ItemFocused shows the focused row.
        /// </summary>
        private void FocusChangedEventHandler(object source, Popup.FocusChangedEventArgs e)
        {
            if (e.ToIndex == 0)
            {
                // The icon view is removed and disposed, then recreated with the new image path
                // rather than updated in place.
                popup.Remove(deviceIcon.Value);
                deviceIcon.Dispose();

                DeviceListItemData curData = deviceList.Value.GetBridge().GetData(curSelectedIndex) as DeviceListItemData;
                if(curData == null)
                {
                    FSLogger.Error(new Exception($"deviceList.Value.GetBridge().GetData({curSelectedIndex}) is not DeviceListItemData type"));
                    return;
                }
                deviceIcon = AddDeviceIcon(curData.GetDeviceData().iconPath);
                PlayTts();
            }
        }

        /// <summary>
        /// Handles key-down on the popup. Back hides it and consumes the key (returns true); the
        /// other keys return false so default handling continues.
        /// </summary>
        private bool KeyPressedHandlerForPopup(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                if (e.Key.KeyPressedName == "XF86Back")
                {
                    BPIFactory.GetInstance().VisibleChange(false, true);
                    return true;
                }

                // Up from the button returns focus to the device list.
                if (e.Key.KeyPressedName == "Up")
                {
                    if (FocusManager.Instance.GetCurrentFocusView() == popup)
                    {
                        FocusManager.Instance.SetCurrentFocusView(deviceList.Value);
                    }
                    return false;
                }

                // Moving toward the name field uses Left in right-to-left layouts and Right
                // otherwise, mirroring SetMoveFocusPolicy.
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    if (e.Key.KeyPressedName == "Left")
                    {
                        if (FocusManager.Instance.GetCurrentFocusView() == popup)
                        {
                            FocusManager.Instance.SetCurrentFocusView(nameInputfield.Value);
                        }
                        return false;
                    }
                }
                else
                {
                    if (e.Key.KeyPressedName == "Right")
                    {
                        if (FocusManager.Instance.GetCurrentFocusView() == popup)
                        {
                            FocusManager.Instance.SetCurrentFocusView(nameInputfield.Value);
                        }
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Focus on the name field also resets the icon preview to the committed row and reads the
        /// field aloud; Selected opens the on-screen keyboard.
        /// </summary>
        private void StateChangedEventHandlerForInputField(object source, InputField.StateChangedEventArgs e)
        {
            if (e.CurrentState == InputField.States.Focused)
            {
                popup.Remove(deviceIcon.Value);
                deviceIcon.Dispose();

                DeviceListItemData curData = deviceList.Value.GetBridge().GetData(curSelectedIndex) as DeviceListItemData;
                if(curData == null)
                {
                    FSLogger.Error(new Exception($"deviceList.Value.GetBridge().GetData({curSelectedIndex}) is not DeviceListItemData type"));
                    return;
                }
                deviceIcon = AddDeviceIcon(curData.GetDeviceData().iconPath);
                PlayTts();
            }
            else if (e.CurrentState == InputField.States.Selected)
            {
                nameInputfield.Value.ShowInputPanel();
            }
        }

        /// <summary>
        /// Enter on the input panel confirms the typed name and marks it edited; Cancel restores
        /// the last confirmed name. In both cases focus stays on the field.
        /// </summary>
        private void InputPanelInputEventHandler(object source, InputField.InputPanelInputEventArgs e)
        {
            if (e.MetaKey == InputField.InputPanelMetaKey.Enter)     //Ok clicked
            {
                isSourceNameEdited = true;
                nameInputfield.Value.HideInputPanel();
                curDeviceName = nameInputfield.Value.Text;
                FocusManager.Instance.SetCurrentFocusView(nameInputfield.Value);
            }
            else if (e.MetaKey == InputField.InputPanelMetaKey.Cancel)    //cancel clicked
            {
                nameInputfield.Value.HideInputPanel();
                nameInputfield.Value.Text = curDeviceName;
                FocusManager.Instance.SetCurrentFocusView(nameInputfield.Value);
            }
        }

        private void TextChangedEventHandler(object source, InputField.TextChangedEventArgs e)
        {
            // Tells the input panel the 30-character limit and the current length, e.g.
            // "entrylimit = 30 & entrycharlen =12" for a 12-character name.
            nameInputfield.Value.SendSpecificDataToInputPanel("entrylimit = 30" + " & " + "entrycharlen =" + nameInputfield.Value.Text.Length.ToString());

            PlayTts();
        }

        /// <summary>
        /// Up and Down move focus within the list. Down on the last row jumps to the popup's button
        /// instead: with 4 items, FocusItemIndex 3 sends focus to popup.
        /// </summary>
        private bool KeyEventHandlerForListVeiw(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                if (e.Key.KeyPressedName == "Up")
                {
                    deviceList.Value.MoveFocus(Direction.Up);
                    return false;
                }

                if (e.Key.KeyPressedName == "Down")
                {
                    if (deviceList.Value.FocusItemIndex == deviceList.Value.NumOfItem - 1)
                    {
                        FocusManager.Instance.SetCurrentFocusView(popup);
                        return false;
                    }
                    deviceList.Value.MoveFocus(Direction.Down);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// ItemSelected commits the focused row. ItemFocused only previews that row's icon and
        /// reads it via TTS.
        /// </summary>
        private void ListEventHandler(object source, ListView.ListEventArgs e)
        {
            if (e.EventType == ListView.ListEventType.ItemSelected)
            {
                isDeviceTypeEdited = true;
                // Choosing a device clears the name-edited flag, so a name typed earlier is
                // replaced by the device's name and the reply counts as a device-type edit.
                isSourceNameEdited = false;

                DeviceListItemData curFocusData = deviceList.Value.GetBridge().GetData(curSelectedIndex) as DeviceListItemData;
                if(curFocusData == null)
                {
                    FSLogger.Error(new Exception($"deviceList.Value.GetBridge().GetData({curSelectedIndex}) is not DeviceListItemData type"));
                    return;
                }
                // The old row is unmarked and redrawn before the new one is marked, so only one
                // row shows as selected.
                curFocusData.Selected = false;
                deviceList.Value.UpdateItem(curSelectedIndex);

                curFocusData = deviceList.Value.GetBridge().GetData(deviceList.Value.FocusItemIndex) as DeviceListItemData;
                if (curFocusData == null)
                {
                    FSLogger.Error(new Exception($"deviceList.Value.GetBridge().GetData({deviceList.Value.FocusItemIndex}) is not DeviceListItemData type"));
                    return;
                }
                curFocusData.Selected = true;
                deviceList.Value.UpdateItem(deviceList.Value.FocusItemIndex);
                // Copies the device name into the field and curDeviceName, so OK sends this name
                // unless it is edited afterwards.
                nameInputfield.Value.Text = curFocusData.GetDeviceData().name;
                curDeviceName = nameInputfield.Value.Text;
                curSelectedIndex = deviceList.Value.FocusItemIndex;
            }
            else if (e.EventType == ListView.ListEventType.ItemFocused)
            {
                DeviceListItemData curData = deviceList.Value.GetBridge().GetData(deviceList.Value.FocusItemIndex) as DeviceListItemData;
                if(curData == null)
                {
                    throw new Exception("curData is null");
                }
                popup.Remove(deviceIcon.Value);
                deviceIcon.Dispose();
                deviceIcon = AddDeviceIcon(curData.GetDeviceData().iconPath);
                PlayTts();
            }
        }

        /// <summary>
        /// The list and the name field are linked left and right, mirrored for right-to-left UI;
        /// Down from the field goes to the button.
        /// </summary>
        private void SetMoveFocusPolicy()
        {
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                deviceList.Value.LeftFocusableView = nameInputfield.Value;
                nameInputfield.Value.RightFocusableView = deviceList.Value;
            }
            else
            {
                deviceList.Value.RightFocusableView = nameInputfield.Value;
                nameInputfield.Value.LeftFocusableView = deviceList.Value;
            }
            nameInputfield.Value.DownFocusableView = popup;
        }

        /// <summary>
        /// Builds speech text from whichever view currently has focus, and does nothing while TTS
        /// is disabled.
        /// </summary>
        private void PlayTts()
        {
            if(TtsWrapper.GetInstance().FlagEnable() == false)
            {
                return;
            }
            string ttsString = "";
            View currentFocusView = FocusManager.Instance.GetCurrentFocusView();
            if (currentFocusView == deviceList.Value)
            {
                if(firstRead == true)
                {
                    // The first read includes the title, the subtitle and the item count
                    // (formatted into mixItems), then the focused row's name. Later reads say only
                    // the row name.
                    ttsString = $"{editSourceUserData.fixedInfo.popupTitle}," + $"{editSourceUserData.fixedInfo.deviceIcon}," + string.Format(editSourceUserData.fixedInfo.mixItems, deviceList.Value.NumOfItem.ToString()) + "," + $"{deviceList.Value.GetBridge().GetItemView(deviceList.Value.FocusItemIndex).Name}" + ".";
                    firstRead = false;
                }
                else
                {
                    ttsString = $"{deviceList.Value.GetBridge().GetItemView(deviceList.Value.FocusItemIndex).Name}" + ".";
                }
            }
            else if (currentFocusView == nameInputfield.Value)
            {
                ttsString = $"{editSourceUserData.fixedInfo.editName}," + $"{nameInputfield.Value.Text}" + ".";
            }
            else if (currentFocusView == popup)
            {
                ttsString = $"{editSourceUserData.fixedInfo.ok}," + "button.";
            }
            else
            {
                // Any other focus, such as the scroll bar or the popup contents, reads just the
                // current name text.
                ttsString = $"{nameInputfield.Value.Text}" + ".";
            }
            TtsWrapper.GetInstance().Play(ttsString);
        }

        /// <summary>
        /// Detaches handlers, removes each child from the popup and disposes it, nulling each field
        /// so repeated teardown skips released views. The layer is removed last, after the popup.
        /// </summary>
        private void Dispose()
        {
            if (leftSubTitle != null)
            {
                popup.Remove(leftSubTitle.Value);
                leftSubTitle.Dispose();
                leftSubTitle = null;
            }

            if (rightSubTitle != null)
            {
                popup.Remove(rightSubTitle.Value);
                rightSubTitle.Dispose();
                rightSubTitle = null;
            }

            if (nameInputfield != null)
            {
                nameInputfield.Value.StateChangedEvent -= StateChangedEventHandlerForInputField;
                nameInputfield.Value.InputPanelInputEvent -= InputPanelInputEventHandler;
                nameInputfield.Value.TextChangedEvent -= TextChangedEventHandler;
                popup.Remove(nameInputfield.Value);
                nameInputfield.Dispose();
                nameInputfield = null;
            }

            if (bgIcon != null)
            {
                popup.Remove(bgIcon.Value);
                bgIcon.Dispose();
                bgIcon = null;
            }

            if (deviceIcon != null)
            {
                popup.Remove(deviceIcon.Value);
                deviceIcon.Dispose();
                deviceIcon = null;
            }

            if (deviceList != null)
            {
                popup.Remove(deviceList.Value);
                deviceList.Value.KeyEvent -= KeyEventHandlerForListVeiw;
                deviceList.Value.ListEvent -= ListEventHandler;
                deviceList.Dispose();
                deviceList = null;
            }

            // NUI handles convert to bool, so this and the layer check skip teardown when the
            // handle is absent.
            if (popup)
            {
                popup.PopupEvent -= PopupEventHandler;
                popup.FocusChangedEvent -= FocusChangedEventHandler;
                popup.KeyEvent -= KeyPressedHandlerForPopup;
                popup.Unparent();
                popup.Dispose();
                popup = null;
            }

            if (popupLayer)
            {
                Window.Instance.RemoveLayer(popupLayer);
                popupLayer.Dispose();
                popupLayer = null;
            }
            // Clearing the static instance lets the next Show create a new popup.
            instance = null;
        }

        public void OnShow()
        {
            FSLogger.Debug("");
        }

        /// <summary>
        /// When the widget system hides this widget, the whole popup is torn down through Hide.
        /// </summary>
        public void OnHide()
        {
            FSLogger.Debug("");
            Hide();
        }
    }
}
