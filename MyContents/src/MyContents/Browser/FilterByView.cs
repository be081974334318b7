/*
 * Shows a filter-choice popup: a translucent full-screen backdrop on a parent view, a panel sized
 * to the number of filter labels, and a focusable option list of those labels. RenderView reads
 * the last filter and sort indices from the SubListInfo parameter, then builds the backdrop and
 * panel before the list, because the list is added to the panel. Focus changes are spoken through
 * Tts. Choosing the already applied filter only closes the popup; choosing another triggers
 * "FilterChange", closes the popup and navigates to the content view matching the label. The Back
 * key and the "HidePopup" event both close through Router.Back.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Constants;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using static Tizen.TV.NUI.ListView;
using TextResources;
using MyContents.Common;

namespace MyContents.Browser
{
    public class FilterByView : IBaseView
    {
        private View parentView;
        private View bgView;
        private View filterbgView;
        private SubListInfo osd;
        private SAFOptionList optList;
        private DelegateCommand optionListClickedCmd;
        /// <summary>
        /// Filter labels from OptionText; filterByLength holds their count and drives panel height,
        /// list height and the fill loop.
        /// </summary>
        private string[] filterByText;
        private int filterByLength = 0;
        /// <summary>
        /// Copied from SubListInfo; the value 2 makes a change of filter reset the footer sort
        /// unless the target is RecordContentView.
        /// </summary>
        public int sortByLastIndex = 0;
        /// <summary>
        /// Index of the applied filter: preselects the list row and is compared with the clicked
        /// row to detect "same filter".
        /// </summary>
        public int filterByLastIndex = 0;
        private string voiceText = "";
        /// <summary>
        /// Cleared after the first focus announcement, so only that one is prefixed with the
        /// heading and item count.
        /// </summary>
        private bool firstEnter = true;
        public FilterByView()
        {
            Logger.E("[FilterByView!]");
            // Subscribed at construction, before RenderView runs; DestroyView removes the
            // subscription.
            EventMediator.On("HidePopup", new _EventHandler(onHidePopup));
        }

        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[FilterByView!] RenderView");
            // Without viewInfo nothing is built and no parameters are read.
            if (null != viewInfo)
            {
                osd = (SubListInfo)viewInfo.navigateViewInfo.Parameter;
                filterByLastIndex = osd.filterByLastIndex;
                sortByLastIndex = osd.sortByLastIndex;
                parentView = viewInfo.navigateViewInfo.ParentView;
                // Raising the parent keeps the popup drawn above its sibling views.
                parentView.RaiseToTop();
                // createBg must precede createList, since createList adds optList into
                // filterbgView.
                createBg();
                createList();
                ShowView(viewInfo);
            }
            else
            {
                Logger.E("[FilterByView] viewInfo is null");
            }
        }

        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[FilterByView] ShowView");
            bgView.Show();
        }

        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[FilterByView]HideView!");
            // Hides the list explicitly as well as the backdrop that contains it.
            optList.Hide();
            bgView.Hide();
        }

        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[FilterByView] DestroyView!");
            EventMediator.Remove("HidePopup", new _EventHandler(onHidePopup));
            // Tears down child to parent: list out of panel, panel out of backdrop, backdrop out
            // of parent, disposing and nulling each after it is detached.
            filterbgView.Remove(optList);
            optList.Dispose();
            optList = null;
            bgView.Remove(filterbgView);
            filterbgView.Dispose();
            filterbgView = null;
            parentView.Remove(bgView);
            bgView.Dispose();
            bgView = null;
        }

        private void createBg()
        {
            Logger.E("[FilterByView] createBg!");

            filterByText = OptionText.GetInstance().getFilterByText();
            Logger.E("[FilterByView] createBg filterByText = " + filterByText);
            // Second call to getFilterByText only to read the count; it is not stored.
            filterByLength = OptionText.GetInstance().getFilterByText().Length;
            Logger.E("[FilterByView] createBg filterByLength = " + filterByLength);
            // The backdrop is created only if none exists, but a new panel is created on every
            // call.
            if (bgView == null) {
                bgView = new View();
                bgView.Size2D = new Size2D(OSDDefines.SCREEN_W, 1080);
                bgView.Position = new Position(0, 0, 0);
                bgView.ParentOrigin = ParentOrigin.TopLeft;
                bgView.PivotPoint = PivotPoint.TopLeft;
                bgView.BackgroundColor = new Color(0.0f, 0.1f, 0.1f, 0.2f);
                parentView.Add(bgView);
                bgView.RaiseToTop();
            }

            // Horizontal shift by device type: USB and USB PVR get 0, DLNA and PTP get 350, any
            // other type stays 0.
            int deviceOffset = 0;

            if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR) {
                deviceOffset = 0;
            } else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP) {
                deviceOffset = 350;
            }

            filterbgView = new View();
            // Height is 80 per label plus 55; with 4 labels it is 375.
            filterbgView.Size2D = new Size2D(360, 80 * filterByLength + 40 + 15);
            if (Global.GetInstance().IsReversed)
            {
                // Mirrored layout measures X from the right screen edge; Y is 960 - 80n - 49, so
                // the bottom edge sits at 966 for any count and the panel grows upward (4 labels:
                // Y 591, bottom 591 + 375 = 966).
                filterbgView.Position = new Position(OSDDefines.SCREEN_W - 360 - (746 + deviceOffset + 2) - 15, 960 - 80 * filterByLength - 40 - 9, 0);
                if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP)
                {
                    // DLNA and PTP move a further 15 left; with offset 350 X becomes SCREEN_W -
                    // 1488.
                    filterbgView.Position = new Position(OSDDefines.SCREEN_W - 360 - (746 + deviceOffset + 2) - 15 - 15, 960 - 80 * filterByLength - 40 - 9, 0);
                }
            }
            else
            {
                // Normal layout places the panel right of X 748 plus the device offset; DLNA and
                // PTP add 15 more, giving 746 + 350 + 2 + 15 = 1113.
                filterbgView.Position = new Position(746 + deviceOffset + 2, 960 - 80 * filterByLength - 40 - 9, 0);
                if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP)
                {
                    filterbgView.Position = new Position(746 + deviceOffset + 2 + 15, 960 - 80 * filterByLength - 40 - 9, 0);
                }
            }
            filterbgView.ParentOrigin = ParentOrigin.TopLeft;
            filterbgView.PivotPoint = PivotPoint.TopLeft;
            bgView.Add(filterbgView);
        }

        private void createList()
        {
            Logger.E("[FilterByView] createList ");
            // The list is 4 pixels narrower than the panel and matches its height, so each
            // 80-pixel row lines up with the 80-per-label sizing.
            optList = new SAFOptionList("C_ListOption_White")
            {
                Name = "OptionList",
                Size2D = new Size2D(356, 80 * filterByLength + 40 + 15),
                PivotPoint = PivotPoint.TopLeft,
            };
            // In UHD mode the list is shifted 730 inside the panel, leftward when the layout is
            // reversed; otherwise it sits at the panel origin.
            if (Global.GetInstance().UHDFlag)
            {
                if (Global.GetInstance().IsReversed)
                {
                    optList.Position = new Position(-730, 0, 0);
                }
                else
                {
                    optList.Position = new Position(730, 0, 0);
                }
            }
            else
            {
                optList.Position = new Position(0, 0, 0);
            }
            optList.ItemHeight = 80;
            filterbgView.Add(optList);
            // One text-only row per label, in OptionText order, so row index equals label index.
            for (int i = 0; i < filterByLength; i++)
            {
                optList.AddData(filterByText[i], null, null);
                Logger.E("[FilterByView] filterByText[i] = " + filterByText[i]);
            }
            optList.Show();
            optList.Focusable = true;
            optList.OptionListEvent += OnOptionListEvent;
            // Focus and selection both start on the applied filter.
            optList.lastFocusIndex = filterByLastIndex;
            Logger.E("FilterBy createList focus index:" + filterByLastIndex);
            optList.SelectItemIndex = filterByLastIndex;

            // Item clicks run OnOptionListKeyPressed via the command; the Back key arrives
            // separately through KeyPressedEvent.
            optionListClickedCmd = new DelegateCommand();
            optionListClickedCmd.ExecuteAction = OnOptionListKeyPressed;
            optList.BindCommand(optionListClickedCmd);
            optList.KeyPressedEvent += onKeyPressedEvent;
            optList.EnlargeType = EnlargeType.All;
            optList.RaiseToTop();
            // Taking focus here routes remote-control keys to the list as soon as the popup
            // appears.
            SAFFocusMgr.GetInstance().SetFocus(optList);
        }

        private void OnOptionListEvent(object o, ListEventArgs e)
        {
            Logger.E("[FilterByView]OnOptionListEvent e.EventType = " + e.EventType);
            switch (e.EventType)
            {
                case ListEventType.ItemFocused:
                    Logger.E("[FilterByView]OnOptionListEvent focus changed from item " + e.param[0] + " to item " + e.param[1]);
                    // param[1] is the newly focused row, which indexes filterByText directly.
                    voiceText = filterByText[e.param[1]];

                        if (firstEnter)
                        {
                            // First announcement joins heading, count, items word and label with
                            // commas; with 4 labels: "<filter heading>,4,<items>,<label>".
                            voiceText = TextResources.TextResources.Resources.UID_FILTER + "," + filterByLength.ToString() + "," + TextResources.TextResources.Resources.COM_TV_SID_ITEMS + "," + voiceText;
                            firstEnter = false;
                        }
                        Logger.E("[FilterByView@OnOptionListEvent]voiceText" + voiceText);
                        Tts.Play(voiceText);
                    break;
                case ListEventType.ItemLoaded:
                    Logger.E("[FilterByView] OnOptionListEvent ItemScrolledIn item " + e.param[0] + " is loaded+++++++++");
                    break;
                case ListEventType.ItemUnloaded:
                    Logger.E("[FilterByView]ItemScrolledOut e.param[0]: " + e.param[0] + " is unloaded----------");
                    break;
            }
        }

        private void onKeyPressedEvent(object sender, Key e)
        {
            Logger.E("[FilterByView.cs@OonKeyPressedEvent] e.KeyPressedName = " + e.KeyPressedName);
            // Only the Back key is handled; other keys are left to the list.
            if (e.KeyPressedName.Equals("XF86Back"))
            {
                Router.GetInstance().Back();
            }
        }

        private void OnOptionListKeyPressed(object source, CommandEventArgs e)
        {
            Logger.E("[FilterByView.cs@OnOptionListKeyPressed] clicked item = " + e.Parameter);
            var list = source as SAFOptionList;
            if (list == null)
            {
                Logger.E("[FilterByView]OnOptionListKeyPressed list is null, return");
                return;
            }
            // Uses the list's focused row rather than the command parameter to pick the label.
            var focusItemIndex = list.FocusItemIndex;
            var filterByItemText = filterByText[focusItemIndex];
            Logger.I("FilterByView list item click index: " + focusItemIndex + "filterBy text: " + filterByItemText);
            // Previous and current filter globals are written before the same-index check, so they
            // are set even when nothing changes.
            Global.GetInstance().PrevoiusFilter = filterByText[filterByLastIndex];
            Global.GetInstance().CurrentFilter = filterByText[focusItemIndex];
            Logger.I("FilterByView Global.GetInstance().PrevoiusFilter:" + Global.GetInstance().PrevoiusFilter);
            Logger.I("FilterByView Global.GetInstance().CurrentFilter:" + Global.GetInstance().CurrentFilter);

                // Same filter chosen: close the popup and speak the confirmation, with no
                // FilterChange event and no navigation.
                if (filterByLastIndex == focusItemIndex) {
                    Logger.E("filter by Same index");
                    Router.GetInstance().Back();
                    voiceText = TextResources.TextResources.Resources.COM_SID_POPUP_WIDGET_SELECT_GUIDE.Replace("{0}", filterByItemText + ", " + TextResources.TextResources.Resources.COM_SID_FILTER_BY  +", " + filterByItemText);
                    Logger.E("[FilterByView.cs@OnOptionListKeyPressed] voiceText: " + voiceText+" & not request data, return");
                    Tts.Play(voiceText);
                }else{

                    // Listeners learn the new index before the popup closes and the new view is
                    // navigated to.
                    EventMediator.Trigger("FilterChange", focusItemIndex);

                    if (focusItemIndex >= 0)
                    {
                        ViewInfo viewInfo = new ViewInfo();

                        // The target view is parented to the main view, replaces the history entry
                        // and destroys the view it replaces.
                        viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance; 
                        viewInfo.navigateViewInfo.IsReplaceHistory = true; 
                        viewInfo.navigateViewInfo.IsDestroyView = true; 
                        // Back pops this popup first, so Navigate runs from the underlying view.
                        Router.GetInstance().Back();
                        String viewType = getViewType(focusItemIndex);

                        // When sortByLastIndex is 2, leaving for any view other than
                        // RecordContentView resets the footer sort index to 0 and relabels its
                        // button with the first sort text; the record view keeps the sort.
                        if (sortByLastIndex == 2) {
                            if (viewType != "RecordContentView"){
                                Logger.E("[FilterByView] sortByLastIndex != channel, viewType = " + viewType);
                                Global.GetInstance().MainViewInstance.GetFootView().SortByLastIndex = 0;

                                string[] sortByText = OptionText.GetInstance().getSortText();
                                if (Global.GetInstance().MainViewInstance.GetFootView().GetSortButton() != null) {
                                    Logger.E("[FilterByView]OnOptionListKeyPressed sortButton is not null");
                                    Global.GetInstance().MainViewInstance.GetFootView().GetSortButton().Text
                                    = TextResources.TextResources.Resources.TV_SID_SORT_BY + " : " + sortByText[0];
                                }
                                Router.GetInstance().Navigate(viewType, viewInfo);
                            }else{
                                Logger.E("enter to record content view ");
                                Router.GetInstance().Navigate(viewType, viewInfo);
                            }
                        }
                        else{
                            Logger.E("[FilterByView] sortByLastIndex != channel, viewType = " + viewType);
                            Router.GetInstance().Navigate(viewType, viewInfo);
                        }
                    }

                    // The guide text's "{0}" becomes "label, filter-by heading, label"; the same
                    // sentence is spoken in the same-filter branch.
                    voiceText = TextResources.TextResources.Resources.COM_SID_POPUP_WIDGET_SELECT_GUIDE.Replace("{0}", filterByItemText + ", " +TextResources.TextResources.Resources.COM_SID_FILTER_BY  +", " + filterByItemText);
                    Logger.E("[FilterByView.cs@OnOptionListKeyPressed] voiceText: " + voiceText);
                    Tts.Play(voiceText);
                }   
        }

        private string getViewType(int index)
        {
            Logger.I("[FilterByView] getViewType index: " + index);
            // Negative indices fall back to AllContentView; otherwise the label at the index is
            // compared with localized resource strings, so the view depends on the label text, not
            // its position.
            if (index < 0 || index > filterByLength)
            {
                return "AllContentView";
            }
            else if (filterByText[index] == TextResources.TextResources.Resources.COM_SID_VIDEOS)
            {
                return "VideoContentView";
            }
            else if (filterByText[index] == TextResources.TextResources.Resources.COM_SID_PHOTOS)
            {
                return "PhotoContentView";
            }
            else if (filterByText[index] == TextResources.TextResources.Resources.COM_TV_SID_MUSIC)
            {
                return "MusicContentView";
            }else if(filterByText[index] == TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT){
                return "RecordContentView";                
            }else{
                // Labels matching none of the known resources also open AllContentView.
                return "AllContentView";
            }
                
        }

        /// <summary>
        /// Resume and pause need no action for this popup.
        /// </summary>
        public void ResumeView(ViewInfo viewInfo = null)
        {
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
        }

        /// <summary>
        /// Unlike HideView, hides only the backdrop and leaves optList's own visibility untouched.
        /// </summary>
        public void Hide(ViewInfo viewInfo = null)
        {
            bgView.Hide();
        }

        private void onHidePopup(object o)
        {
            Logger.E("[FilterByView]HidePopup");
            // The event closes the popup only while the list exists, that is after createList and
            // before DestroyView.
            if (optList != null)
            {
                Router.GetInstance().Back();
            }
        }
    }
}
