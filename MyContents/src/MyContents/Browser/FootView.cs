/*
 * Builds and drives the browser footer: an information area that shows a title plus up to three
 * detail strings separated by "|" marks, and a row of up to three dropdown buttons (filter, sort,
 * options) whose presence depends on the device type. The constructor subscribes to EventMediator
 * events and binds update to a FootViewModel. RenderView then creates the labels and buttons under
 * MainView's background view, and UpdateButton later adds, shows or disposes buttons when the
 * device changes. Filter and sort choices are kept as indexes into OptionText's lists; the
 * FilterChange and SortChange events write them, and the popups the buttons open receive them.
 * Focus moves between buttons through SAFFocusMgr rules, mirrored when Global reports a reversed
 * layout, and an Up key on the button row moves focus to the nearest visible grid item.
 */
using System;
using System.Collections.Generic;
using MyContents.Common;
using MyContents.Mainview;
using TextResources;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

using Tizen.TV.Service.SAF;
using LitJson;

namespace MyContents.Browser
{
	public class FootView : View
	{

        /// <summary>
        /// Holds the non-empty detail strings of the current FootModel in display order; update
        /// clears and refills it, and its count decides how many detail labels and separators are
        /// filled.
        /// </summary>
        List<object> Itemlist = new List<object>();
        List<object> Itemlistmusic = new List<object>();

        /// <summary>
        /// MainView's background view. inforAreaView and buttonView are added to it rather than to
        /// this view, so it must be set by the constructor before RenderView runs.
        /// </summary>
        private View parentView;
        /// <summary>
        /// Container for the footer buttons; its key events go to onKeyEvent.
        /// </summary>
        private View buttonView;
        private View inforAreaView;
        /// <summary>
        /// Any of the three buttons can be null: which ones exist depends on the device type and on
        /// UpdateButton having created or disposed them.
        /// </summary>
        private DropdownButton filterBtn;
        private DropdownButton sortBtn;
        private DropdownButton optionBtn;

        /// <summary>
        /// Created only when a MainView is given. It supplies UsbDeviceCount, ContentCount and
        /// ContentType to the options popup and receives ContentType from the FilterByLastIndex
        /// setter.
        /// </summary>
        private FootViewModel footViewmodel;
        private SAFTextLabel titleText;
        /// <summary>
        /// Three detail labels in display order, created by createInformation and filled by update.
        /// </summary>
        private SAFTextLabel[] informationTextWdg;
        /// <summary>
        /// Two labels that show "|" between consecutive detail labels.
        /// </summary>
        private SAFTextLabel[] informationLine;
        /// <summary>
        /// Single label used for incomplete-recording reasons in place of the detail row.
        /// </summary>
        private SAFTextLabel informationText;

        /// <summary>
        /// Index into OptionText.getFilterByText() of the current filter. The setter also copies
        /// the value to footViewmodel.ContentType when the model exists, so every assignment
        /// (UpdateButton resets, onFilterChange) keeps the model in step.
        /// </summary>
        public int FilterByLastIndex
        {
            get
            {
                return filterByLastIndex;
            }
            set
            {
                filterByLastIndex = value;
                if (footViewmodel != null)
                {
                    footViewmodel.ContentType = value;
                }
            }
        }
        private int filterByLastIndex = 0;
        /// <summary>
        /// Index into OptionText.getSortText(). Unlike FilterByLastIndex it is a plain field, so
        /// nothing else follows when it changes; other code also writes it through GetFootView().
        /// </summary>
        public int SortByLastIndex = 0;

        public string UpdateText = " ";
        /// <summary>
        /// Scratch RGBA buffer reused by every colour change; each GetColor call replaces it and
        /// its four entries go straight into a Color.
        /// </summary>
        private float[] color = new float[4];
        private string voiceText = "";
        /// <summary>
        /// Label text picked by the last voice selection; as a field it keeps its value between
        /// commands.
        /// </summary>
        private string selectText = "";
        private MainView mainView;

        /// <summary>
        /// Takes the MainView as a plain View. Subscriptions and the view model are set up only
        /// when a parent is given; without one, parentView stays null and RenderView has nothing to
        /// attach to.
        /// </summary>
        public FootView( View parent = null)
		{
			MyContents.Common.Logger.E("[FootView!]" + parent);
            // Explicit cast: a null parent yields null, while a non-null View that is not a
            // MainView throws InvalidCastException here.
            mainView = (MainView)parent;
            if ( mainView !=null )
            {
                parentView = mainView.GetBgView();
                // Every handler added here is removed by name in DestroyView; the two lists must
                // stay in step or a handler would outlive the disposed view.
                EventMediator.On("SetFocus", onSetFocus);
                EventMediator.On("SortChange", onSortChange);
                EventMediator.On("FilterChange", onFilterChange);
                EventMediator.On("ClearInfor", onClearInformation);
                EventMediator.On("RootNoContent", onRootNoContent);
                EventMediator.On("FilterNoContent", onFilterNoContent);
                EventMediator.On("EventTypeHighcontrastChange", onHighcontrastChange);
                EventMediator.On("EnterUhd", onEnterUhdSetRule);
                EventMediator.On("ExitUhd", onExitUhdSetRule);
                EventMediator.On("FilterSortChangeVoiceCmd", onVoiceCmdBtnSelection);
                // BindCmd hands update to the model as its callback, so FootModel data reaches the
                // information labels through update.
                footViewmodel = new FootViewModel();
                footViewmodel.BindCmd(update);
            }
            else
            {
                MyContents.Common.Logger.E("[FootView!]parentview is null");
		    }
		}

        /// <summary>
        /// Recolours the title, detail labels and separators for the high-contrast setting: white
        /// at full opacity when on, #262626 at 0.9 opacity when off. Detail labels whose Text is
        /// exactly empty and separators at Opacity 0 are left alone; cleared labels hold a single
        /// space, so they are still recoloured.
        /// </summary>
        private void onHighcontrastChange(object o)
        {
            // Both arrays exist only after createInformation, so an event arriving before
            // RenderView is ignored.
            if (informationTextWdg == null || informationLine == null)
            {
                MyContents.Common.Logger.E("[FootView] onHighcontrastChange informationTextWdg or informationLine is null, return");
                return;
            }
            //High Contrast
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                color = MyContentsUtility.GetInstance().GetColor("#FFFFFF", 255);
                titleText.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                // Loop bounds 3 and 2 match the array sizes created in createInformation.
                for (int i = 0; i < 3; i++)
                {
                    if (informationTextWdg[i] != null)
                    {
                        MyContents.Common.Logger.E("[FootView] onHighcontrastChange informationTextWdg[" + i + "] is not null");
                        if (informationTextWdg[i].Text != "" && informationTextWdg != null)
                        {
                            informationTextWdg[i].TextColor = new Color(color[0], color[1], color[2], color[3]);
                            informationTextWdg[i].Opacity = 1;
                        }
                    }
                }
                for (int i = 0; i < 2; i++)
                {
                    if (informationLine[i] != null)
                    {
                        MyContents.Common.Logger.E("[FootView] informationLine[" + i + "] is not null");
                        if (informationLine[i].Opacity != 0 && informationLine != null)
                        {
                            informationLine[i].Opacity = 1;
                            informationLine[i].TextColor = new Color(color[0], color[1], color[2], color[3]);
                        }
                    }
                }
            }
            else
            {
                // Normal mode restores the colour and 0.9 opacity that createInformation applied
                // at creation.
                color = MyContentsUtility.GetInstance().GetColor("#262626", 255);
                titleText.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                for (int i = 0; i < 2; i++)
                {
                    if (informationLine[i] != null)
                    {
                        MyContents.Common.Logger.E("[FootView]onHighcontrastChange informationLine[" + i + "] is not null");
                        if (informationLine[i].Opacity != 0 && informationLine != null)
                        {
                            informationLine[i].Opacity = 0.9f;
                            informationLine[i].TextColor = new Color(color[0], color[1], color[2], color[3]);
                        }
                    }
                }
                for (int i = 0; i < 3; i++)
                {
                    if (informationTextWdg[i] != null)
                    {
                        MyContents.Common.Logger.E("[FootView]onHighcontrastChange informationTextWdg[" + i + "] is not null");
                        if (informationTextWdg[i].Text != "" && informationTextWdg != null)
                        {
                            informationTextWdg[i].TextColor = new Color(color[0], color[1], color[2], color[3]);
                            informationTextWdg[i].Opacity = 0.9f;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Points both Left and Right of filterBtn back to itself; onExitUhdSetRule later restores
        /// the filter–sort–option chain.
        /// </summary>
        private void onEnterUhdSetRule(object o)
        {
            SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, filterBtn, false);
            SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, filterBtn, false);
        }

        /// <summary>
        /// Rebuilds the three-button chain used for USB-like devices, and does nothing unless all
        /// three buttons exist. In reversed layout the row runs right to left, so Left goes filter
        /// → sort → option and Right goes back.
        /// </summary>
        private void onExitUhdSetRule(object o)
        {
            if (filterBtn == null || sortBtn == null || optionBtn == null)
            {
                return;
            }
            if (Global.GetInstance().IsReversed)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, sortBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, optionBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, filterBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, sortBtn, false);
            }
            else
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, sortBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, filterBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, optionBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, sortBtn, false);
            }
        }

        /// <summary>
        /// When the root has no content, filter and sort are hidden rather than disposed, so
        /// UpdateButton can Show them again later. The option button's Left and Right both lead
        /// back to itself and it takes focus.
        /// </summary>
        private void onRootNoContent( object o)
        {
            MyContents.Common.Logger.E("[FootView]onRootNoContent");

            if (filterBtn != null)
            {
                filterBtn.Hide();
            }
            if (sortBtn != null)
            {
                sortBtn.Hide();
            }
            SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, FocusDirection.Left, optionBtn, false);
            SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, FocusDirection.Right, optionBtn, false);
            SAFFocusMgr.GetInstance().SetFocus(optionBtn);
        }

        /// <summary>
        /// Hides and disposes any Button passed in; other objects are ignored. Setting the local to
        /// null does not touch the caller's field, so each caller nulls its own field afterwards.
        /// </summary>
        void disposeButton(object sender)
        {
            Tizen.TV.NUI.Button button = sender as Tizen.TV.NUI.Button;
            if (button != null)
            {
                MyContents.Common.Logger.E("[FootView] disposeButton, button is not null, button.name = " + button.Name);
                // release old button object first
                button.Hide();
                button.Dispose();
                button = null;
            }
        }

        /// <summary>
        /// Returns focus to the filter button, if it exists, when a filter choice yields no
        /// content.
        /// </summary>
        private void onFilterNoContent( object o)
        {
            MyContents.Common.Logger.E("[FootView]onFilterNoContent");

            if (filterBtn != null)
            {
                SAFFocusMgr.GetInstance().SetFocus(filterBtn);
            }
        }

        /// <summary>
        /// Brings the button row in line with a device type; buttonView must already exist from
        /// RenderView. resetFlag true keeps the saved indexes and rebuilds labels from them, while
        /// false starts new buttons at index 0 with the SID_ALL_ABBR_FULLTRANSALTION and
        /// COM_SID_TITLE labels. Each branch shows or creates the buttons the type uses, disposes
        /// the others, creates the option button on reset when missing, and reapplies focus rules.
        /// </summary>
        public void UpdateButton( int deviceType, bool resetFlag)
		{
            MyContents.Common.Logger.E("[FootView] UpdateButton deviceType:" + deviceType);
            MyContents.Common.Logger.E("[FootView] UpdateButton deviceType resetFlag: "+ resetFlag);

            // Stream all list
            if (deviceType == (int)MyContents.Common.DeviceType.DeviceStreamAll ||
                deviceType == (int)MyContents.Common.DeviceType.DeviceUsb ||
                deviceType == (int)MyContents.Common.DeviceType.DeviceMultipleUsb)
            {
                // An existing filter button may have been hidden by onRootNoContent, so it is
                // shown first; without reset its text stays as the last FilterChange left it.
                if (filterBtn != null)
                {
                    filterBtn.Show();
                    if (resetFlag)
                    {
                        filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + OptionText.GetInstance().getFilterByText()[FilterByLastIndex];
                        ControlVoiceText.SetVoiceText(filterBtn, TextResources.TextResources.Resources.COM_SID_FILTER_BY);
                    }
                    // The three 350-wide slots sit at X 0, 365 and 730 (15 pixels apart); reversed
                    // layout puts filter in the rightmost slot.
                    if (Global.GetInstance().IsReversed)
                    {
                        MyContents.Common.Logger.E("FootView filterBtn is reversed: true");
                        filterBtn.Position = new Position((float)(730), 20);
                    }
                    else
                    {
                        filterBtn.Position = new Position((float)(0), 20);
                    }
                    MyContents.Common.Logger.E("[FootView@UpdateButton]  filterBy with = " + filterBtn.Text);
                    // because it has filterView when device is changed, so update again 
                    if (resetFlag)
                    {
                        MyContents.Common.Logger.I("[FootView@ResetButton] USB update contentType, if the filterBy index is changed");
                        // Re-raising FilterChange with the saved index runs onFilterChange, which
                        // rewrites the label and reassigns FilterByLastIndex so
                        // footViewmodel.ContentType follows it.
                        EventMediator.Trigger("FilterChange", FilterByLastIndex);
                    }
                }
                else
                {
                    // No filter button yet, for example after a device type that disposed it, so a
                    // new one is created with the same style and size as in createUSBButton.
                    filterBtn = new Tizen.TV.NUI.DropdownButton("C_ButtonDropdown_WhiteUp");
                    if (resetFlag)
                    {
                        filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + OptionText.GetInstance().getFilterByText()[FilterByLastIndex];
                    }
                    else
                    {
                        filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION;
                    }
                    ControlVoiceText.SetVoiceText(filterBtn, TextResources.TextResources.Resources.COM_SID_FILTER_BY);
                    if (Global.GetInstance().IsReversed)
                    {
                        filterBtn.Position = new Position((float)(730), 20);
                    }
                    else
                    {
                        filterBtn.Position = new Position((float)(0), 20);
                    }
                    setBtnParameter(filterBtn, 350, 80, "FilterBy");
                    // Without reset the new button starts at index 0; with reset the saved index
                    // is kept for the FilterChange raised below.
                    if (!resetFlag)
                    {
                        FilterByLastIndex = 0;
                    }
                    MyContents.Common.Logger.I("[FootView@UpdateButton] USB, update contentType");
                    // onFilterChange writes filterBtn.Text from FilterByLastIndex, so the label
                    // chosen above is replaced by the one for that index; filterBtn is already
                    // assigned, which that handler needs.
                    EventMediator.Trigger("FilterChange", FilterByLastIndex);
                    buttonView.Add(filterBtn);
                }
                // change sort button
                if (sortBtn != null)
                {
                    sortBtn.Show();
                    if (resetFlag)
                    {
                        // On reset the sort label is rebuilt from SortByLastIndex and the button
                        // placed in the middle slot at X 365 in either layout.
                        sortBtn.Text = TextResources.TextResources.Resources.TV_SID_SORT_BY + " : " + OptionText.GetInstance().getSortText()[SortByLastIndex];
                        sortBtn.Position = new Position((float)(365), 20);
                        ControlVoiceText.SetVoiceText(sortBtn, TextResources.TextResources.Resources.TV_SID_SORT_BY);
                    }
                    MyContents.Common.Logger.E("[FootView@UpdateButton] SortByLastIndex = " + SortByLastIndex);
                    MyContents.Common.Logger.E("[FootView@UpdateButton] change sortBy with = " + sortBtn.Text);
                }
                else
                {
                    MyContents.Common.Logger.E("UpdateButton sortButton is null]");
                    // A new sort button goes in the middle slot. Without reset SortByLastIndex
                    // returns to 0 to match its COM_SID_TITLE label; no SortChange is raised, so
                    // only this field changes.
                    sortBtn = new Tizen.TV.NUI.DropdownButton("C_ButtonDropdown_WhiteUp");
                    if (resetFlag)
                    {
                        sortBtn.Text = TextResources.TextResources.Resources.TV_SID_SORT_BY + " : " + OptionText.GetInstance().getSortText()[SortByLastIndex];
                    }
                    else
                    {
                        sortBtn.Text = TextResources.TextResources.Resources.TV_SID_SORT_BY + " : " + TextResources.TextResources.Resources.COM_SID_TITLE;
                    }
                    ControlVoiceText.SetVoiceText(sortBtn, TextResources.TextResources.Resources.TV_SID_SORT_BY);
                    sortBtn.Position = new Position((float)(365), 20);
                    setBtnParameter(sortBtn, 350, 80, "SortBy");
                    MyContents.Common.Logger.E("[FootView@UpdateButton] before reset, SortByLastIndex = " + SortByLastIndex);
                    // set it as defalt. becuase sort button is not created 
                    if (!resetFlag)
                    {
                        SortByLastIndex = 0;
                    }
                    MyContents.Common.Logger.E("[FootView@UpdateButton]SortByLastIndex = " + SortByLastIndex);

                    buttonView.Add(sortBtn);
                }

                // The option button is created here only on reset; without reset a missing option
                // button stays missing.
                if (resetFlag)
                {
                    // Setting option button after sort button of USB
                    if (optionBtn == null)
                    {
                        createOptionButton();
                    }
                }
                // Focus rules run after the buttons are settled, since they link the current
                // filterBtn, sortBtn and optionBtn objects.
                setFocusRule(deviceType);
                MyContents.Common.Logger.End("[FootView@UpdateButton]");
            }
            // Stream channel list
            else if (deviceType == (int)MyContents.Common.DeviceType.DeviceStreamChannelList)
            {
                // The stream channel list uses filter and option only: filter sits in the middle
                // slot at X 365, and any sort button is disposed with SortByLastIndex reset to 0.
                if (filterBtn != null)
                {
                    filterBtn.Show();
                    if (resetFlag)
                    {
                        filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + OptionText.GetInstance().getFilterByText()[FilterByLastIndex];
                        ControlVoiceText.SetVoiceText(filterBtn, TextResources.TextResources.Resources.COM_SID_FILTER_BY);
                    }
                    filterBtn.Position = new Position((float)(365), 20);
                    if (resetFlag)
                    {
                        MyContents.Common.Logger.I("[FootView] ResetButton DLNA update contentType, if the filterBy index is changed");
                        EventMediator.Trigger("FilterChange", FilterByLastIndex);
                    }
                }
                else
                {
                    filterBtn = new Tizen.TV.NUI.DropdownButton("C_ButtonDropdown_WhiteUp");
                    if (resetFlag)
                    {
                        filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + OptionText.GetInstance().getFilterByText()[FilterByLastIndex];
                    }
                    else
                    {
                        filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION;
                    }
                    ControlVoiceText.SetVoiceText(filterBtn, TextResources.TextResources.Resources.COM_SID_FILTER_BY);
                    filterBtn.Position = new Position((float)(365), 20);
                    setBtnParameter(filterBtn, 350, 80, "FilterBy");
                    buttonView.Add(filterBtn);
                    if (!resetFlag)
                    {
                        FilterByLastIndex = 0;
                    }
                    MyContents.Common.Logger.I("[FootView@UpdateButton] DLNA update contentType, if the filterBy index is changed");
                    EventMediator.Trigger("FilterChange", FilterByLastIndex);
                }

                if (sortBtn != null)
                {
                    disposeButton(sortBtn);
                    sortBtn = null;
                    SortByLastIndex = 0;
                }
                if (resetFlag)
                {
                    // Setting option button after sort button of USB
                    if (optionBtn == null)
                    {
                        createOptionButton();
                    }
                }
                setFocusRule(deviceType);
                MyContents.Common.Logger.E("[FootView@UpdateButton]will change filterBy with = " + filterBtn.Text);
            }
            else if (deviceType == (int)MyContents.Common.DeviceType.DeviceArtik ||
                     deviceType == (int)MyContents.Common.DeviceType.DeviceUpnp)
            {
                // These types keep only the option button; filter and sort are disposed and their
                // indexes return to 0 after setFocusRule has run.
                if (resetFlag)
                {
                    // Setting option button after sort button of USB
                    if (optionBtn == null)
                    {
                        createOptionButton();
                    }
                }
                setFocusRule(deviceType);
                //set button hide
                if (filterBtn != null)
                {
                    disposeButton(filterBtn);
                    filterBtn = null;
                    FilterByLastIndex = 0;
                }
                if (sortBtn != null)
                {
                    disposeButton(sortBtn);
                    sortBtn = null;
                    SortByLastIndex = 0;
                }
            }
            else if (deviceType == (int)MyContents.Common.DeviceType.DevicePtp)
            {
                // For PTP, IsGear360 on the launch PTP address and bus decides the layout: when it
                // passes, filter and option are kept and sort is removed; otherwise only the
                // option button remains.
                if (DeviceProvider.GetInstance().IsGear360(LaunchParamters.GetInstance().PtpAddress, LaunchParamters.GetInstance().PtpBus))
                {
                    if (filterBtn != null)
                    {
                        filterBtn.Show();
                        if (resetFlag)
                        {
                            filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + OptionText.GetInstance().getFilterByText()[FilterByLastIndex];
                            ControlVoiceText.SetVoiceText(filterBtn, TextResources.TextResources.Resources.COM_SID_FILTER_BY);
                        }
                        filterBtn.Position = new Position((float)(365), 20);
                        if (resetFlag)
                        {
                            MyContents.Common.Logger.I("[FootView] PTP update contentType, if the filterBy index is changed");
                            EventMediator.Trigger("FilterChange", FilterByLastIndex);
                        }
                    }
                    else
                    {
                        filterBtn = new Tizen.TV.NUI.DropdownButton("C_ButtonDropdown_WhiteUp");
                        if (resetFlag)
                        {
                            filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + OptionText.GetInstance().getFilterByText()[FilterByLastIndex];
                        }
                        else
                        {
                            filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION;
                        }
                        ControlVoiceText.SetVoiceText(filterBtn, TextResources.TextResources.Resources.COM_SID_FILTER_BY);
                        filterBtn.Position = new Position((float)(365), 20);

                        setBtnParameter(filterBtn, 350, 80, "FilterBy");
                        buttonView.Add(filterBtn);

                        MyContents.Common.Logger.I("[FootView@UpdateButton] PTP update contentType, if the filterBy index is changed");
                        // As in the USB path, this FilterChange rewrites the new button's label
                        // from FilterByLastIndex.
                        EventMediator.Trigger("FilterChange", FilterByLastIndex);
                    }
                    if (resetFlag)
                    {
                        // Setting option button after sort button of USB
                        if (optionBtn == null)
                        {
                            createOptionButton();
                        }
                    }
                    setFocusRule(deviceType);

                    if (sortBtn != null)
                    {
                        disposeButton(sortBtn);
                        sortBtn = null;
                        SortByLastIndex = 0;
                    }
                }
                else
                {
                    if (filterBtn != null)
                    {
                        disposeButton(filterBtn);
                        filterBtn = null;
                    }
                    // With no filter button the filter index is set to 2; through the property
                    // setter footViewmodel.ContentType also becomes 2.
                    FilterByLastIndex = 2;
                    if (sortBtn != null)
                    {
                        disposeButton(sortBtn);
                        sortBtn = null;
                        SortByLastIndex = 0;
                    }
                    if (resetFlag)
                    {
                        // Setting option button after sort button of USB
                        if (optionBtn == null)
                        {
                            createOptionButton();
                        }
                    }
                    setFocusRule(deviceType);
                }
            }
        }

        /// <summary>
        /// Blanks every information label. Detail labels and the title get a single space and
        /// informationText an empty string; separators lose their "|" text but keep their opacity.
        /// </summary>
        private void onClearInformation( object o)
		{
            informationTextWdg[0].Text = " ";
            informationTextWdg[1].Text = " ";
            informationTextWdg[2].Text = " ";
            informationLine[0].Text = " ";
            informationLine[1].Text = " ";
            informationText.Text = "";
            titleText.Text = " ";
        }

        /// <summary>
        /// Fills the information area from a FootModel. It clears all labels through ClearInfor and
        /// sets the title, then shows a transcoding line, an incomplete-recording reason, or up to
        /// three detail strings laid out in a row with "|" separators. Other item types show only
        /// the title.
        /// </summary>
        private void update(FootModel footModel)
		{
            MyContents.Common.Logger.E("[FootView] Update ");
            // release old object first, if not release old object, it may focus on old object
            EventMediator.Trigger("ClearInfor", null);
            // Itemlist is rebuilt on each call, so its count equals the number of non-empty detail
            // strings in this model.
            Itemlistmusic.Clear();
            Itemlist.Clear();

            int itemType = footModel.ItemType;
            titleText.Text = footModel.Title;
            // Transcoding uses detail label 0 alone at full widget width, at the left gap or
            // mirrored from the right edge; no separators are drawn.
            if (itemType == RecordViewType.TranscordingView)
            {
                informationTextWdg[0].Text = footModel.inforText1;
                informationTextWdg[0].SizeWidth = OSDDefines.InforTextWidgetWidth;

                if (Global.GetInstance().IsReversed)
                {
                   informationTextWdg[0].Position = new Position((OSDDefines.InforAreaWidth- OSDDefines.InforTextWidgetWidth- OSDDefines.InforLeftGap), 65, 0);
                }
                else
                {
                    informationTextWdg[0].Position = new Position(OSDDefines.InforLeftGap, 65, 0);
                }
            }
            if (itemType == ContentItemType.eItemVideo || itemType == ContentItemType.eItemPhoto || 
                itemType == ContentItemType.eItemMusic || itemType == ContentItemType.eItemPvr ||
                itemType == RecordViewType.RecordChannelView || itemType == RecordViewType.RecordScheduledView ||
                itemType == RecordViewType.RecordTasksView || itemType == RecordViewType.RecordTasksIncompleteView)
            {
                // Incomplete recordings with one of three known reasons show a single localized
                // message in informationText; other reasons fall through to the normal detail row.
                if (itemType == RecordViewType.RecordTasksIncompleteView && 
                    (footModel.IncompleteReason.Equals(IncompleteReasonEnum.InsufficientMemory) || 
                    footModel.IncompleteReason.Equals(IncompleteReasonEnum.WeakNoSignal) ||
                    footModel.IncompleteReason.Equals(IncompleteReasonEnum.LackOfAvailableScrambleResource)) )
                {
                    MyContents.Common.Logger.E("[FootView]IncompleteReason = " + footModel.IncompleteReason);
                    if (footModel.IncompleteReason == IncompleteReasonEnum.InsufficientMemory)
                    {
                        informationText.Text = TextResources.TextResources.Resources.TV_SID_RECORDING_IMCOMPLETE_INSUFFICIENT_MEMORY;
                    }
                    else if(footModel.IncompleteReason == IncompleteReasonEnum.WeakNoSignal)
                    {
                        informationText.Text = TextResources.TextResources.Resources.TV_SID_RECORDING_IMCOMPLETE_WEAK_NO_SIGNAL;
                    }
                    else if (footModel.IncompleteReason == IncompleteReasonEnum.LackOfAvailableScrambleResource)
                    {
                        informationText.Text = TextResources.TextResources.Resources.TV_SID_RECORDING_IMCOMPLETE_SCRAMBLED_CHANNELS;
                    }
                    // informationText is sized to its natural width, capped at 700: an 820-wide
                    // message becomes 700 wide, a 410-wide one stays 410.
                    float textWidth = informationText.NaturalSize2D.Width;
                    MyContents.Common.Logger.I("FootView Update  width = " + textWidth);
                    if (textWidth > 700)
                    {
                        textWidth = 700;
                    }
                    informationText.SizeWidth = textWidth;

                    MyContents.Common.Logger.E("FootView Update  informationText.GetNaturalSize().Width = " + informationText.NaturalSize2D.Width);

                    // In reversed layout the label is right-aligned inside the area, X =
                    // InforAreaWidth − width − InforLeftGap, using the width just set.
                    if (Global.GetInstance().IsReversed)
                    {
                        informationText.PositionX = OSDDefines.InforAreaWidth - informationText.SizeWidth - OSDDefines.InforLeftGap;
                    }
                }
                else
                {
                    // Null or empty strings are skipped, so the rest pack into consecutive slots:
                    // with only inforText1 and inforText3 set, they fill labels 0 and 1 with one
                    // separator.
                    if (!string.IsNullOrEmpty(footModel.inforText1))
                    {
                        Itemlist.Add(footModel.inforText1);
                    }
                    if (!string.IsNullOrEmpty(footModel.inforText2))
                    {
                        Itemlist.Add(footModel.inforText2);
                    }
                    if (!string.IsNullOrEmpty(footModel.inforText3))
                    {
                        Itemlist.Add(footModel.inforText3);
                    }

                    // Each pass sizes label i to min(natural width, InforTextWidgetWidth) and, for
                    // i > 0, places separator i−1 after label i−1 and label i after that
                    // separator. Label 0 keeps the position from createInformation except in
                    // reversed layout.
                    for (int i = 0; i < Itemlist.Count; i++)
                    {
                        informationTextWdg[i].Text = (string)Itemlist[i];
                        MyContents.Common.Logger.I(" FootView Update  informationTextWdg[0].Text = " + i + " " + informationTextWdg[i].Text);
                        float textWidth = informationTextWdg[i].NaturalSize2D.Width;

                        MyContents.Common.Logger.E( " FootView Update width = " + textWidth);

                        if ( textWidth > OSDDefines.InforTextWidgetWidth)
                        {
                            textWidth = OSDDefines.InforTextWidgetWidth;
                        }
                        informationTextWdg[i].SizeWidth = textWidth;

                        MyContents.Common.Logger.I(" FootView Update informationTextWdg[0].GetNaturalSize().Width = "
                             + 0 + " " + informationTextWdg[0].NaturalSize2D.Width);

                        // Reversed layout right-aligns label 0 with a fixed 80 offset from the
                        // right edge of the area.
                        if (Global.GetInstance().IsReversed && i == 0)
                        {
                            informationTextWdg[i].PositionX = OSDDefines.InforAreaWidth - informationTextWdg[i].SizeWidth - 80;
                        }

                        // Separator X comes from the previous label. Normal example: label 0 at X
                        // 60 with natural width 200 puts the separator at 260 + InforLineWidth and
                        // label 1 at 260 + 2 × InforLineWidth. If the previous text was wider than
                        // InforTextWidgetWidth, the capped width is used and the separator sits 2
                        // pixels inside its right edge.
                        if (i > 0)
                        {
                            //litte line
                            if (informationTextWdg[i - 1].NaturalSize2D.Width > OSDDefines.InforTextWidgetWidth)
                            {
                                textWidth = OSDDefines.InforTextWidgetWidth;
                                if (Global.GetInstance().IsReversed)
                                {
                                    informationLine[(i - 1)].PositionX = informationTextWdg[i - 1].PositionX - OSDDefines.InforLineWidth + 2;
                                }
                                else
                                {
                                    informationLine[(i - 1)].PositionX = textWidth + informationTextWdg[(i - 1)].PositionX - 2;
                                }
                                
                            }
                            else
                            {
                                textWidth = informationTextWdg[i - 1].NaturalSize2D.Width;
                                if (Global.GetInstance().IsReversed)
                                {
                                    informationLine[(i - 1)].PositionX = informationTextWdg[i - 1].PositionX - 2 * OSDDefines.InforLineWidth;
                                }
                                else
                                {
                                    informationLine[(i - 1)].PositionX = textWidth + informationTextWdg[(i - 1)].PositionX + OSDDefines.InforLineWidth;
                                }
                                
                            }
                            // Separators and later labels share Y 65 with label 0, keeping the row
                            // on one line; the "|" text is what makes a separator visible again
                            // after ClearInfor.
                            informationLine[(i - 1)].PositionY = 65;
                            informationLine[(i - 1)].Text = "|";
                            MyContents.Common.Logger.I(" FootView Update  informationTextWdg[i - 1] = " + (i - 1) + " " + informationTextWdg[(i - 1)]);

                            MyContents.Common.Logger.I(" FootView Update  informationLine[i - 1].PositionX = " + informationLine[(i - 1)].PositionX);

                            // Reversed layout runs right to left: the separator sits left of the
                            // previous label (its X − 2 × InforLineWidth, or − InforLineWidth + 2
                            // after an overflowing text), and the next label ends one line width
                            // before it, so its X also subtracts its own width.
                            if (Global.GetInstance().IsReversed)
                            {
                                informationTextWdg[i].PositionX = informationLine[(i - 1)].PositionX - OSDDefines.InforLineWidth - informationTextWdg[i].SizeWidth;
                            }
                            else
                            {
                                informationTextWdg[i].PositionX = informationLine[(i - 1)].PositionX + OSDDefines.InforLineWidth;
                            }
                            informationTextWdg[i].PositionY = 65;

                            if (textWidth > OSDDefines.InforTextWidgetWidth)
                            {
                                textWidth = OSDDefines.InforTextWidgetWidth;
                            }

                            MyContents.Common.Logger.I(" FootView Update  informationTextWdg[i].PositionX = " + i + " " + informationTextWdg[i].PositionX);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles SetFocus; the payload must be a string holding a name given in setBtnParameter,
        /// or ContentGridList for the content grid. An empty name is only logged and matches no
        /// branch.
        /// </summary>
        private void onSetFocus(object o)
		{
            MyContents.Common.Logger.E("[FootView]OnsetForcus");
            String btnName = (String)o;
            if (btnName.Equals(""))
            {
                MyContents.Common.Logger.E("There is no button");
            }
            if ( btnName.Equals("FilterBy") )
            {
                SAFFocusMgr.GetInstance().SetFocus(filterBtn);
            }
            else if (btnName.Equals("SortBy"))
            {
                SAFFocusMgr.GetInstance().SetFocus(sortBtn);
            }
            else if (btnName.Equals("Options"))
            {
                SAFFocusMgr.GetInstance().SetFocus(optionBtn);
            }
            else if (btnName.Equals("ContentGridList"))
            {
                // When the content view or its grid list is missing, for example no data after a
                // filter change, focus falls back to the option button, but only if it exists and
                // is visible.
                if ( mainView.GetContentView()!=null && mainView.GetContentView().GetGridList() !=null)
                {
                    SAFFocusMgr.GetInstance().SetFocus(mainView.GetContentView().GetGridList().GetList());
                }
                else
                {
                    // when filter by change to others, the content is NoData
                    MyContents.Common.Logger.E("[FootView] mainView.GetContentView() is null");
                    if (optionBtn != null && optionBtn.Visibility)
                    {
                        MyContents.Common.Logger.I("when no content in different filter selection in root, Set focus on option button");
                        SAFFocusMgr.GetInstance().SetFocus(optionBtn);
                    }
                }
            }
        }
        /// <summary>
        /// The FilterChange payload is an index into getFilterByText(). filterBtn must exist, since
        /// its text is written unconditionally; storing through FilterByLastIndex makes
        /// footViewmodel.ContentType follow.
        /// </summary>
        private void onFilterChange(object o)
        {
            var index = (int)o;
            MyContents.Common.Logger.E("[FootView] onFilterChange index: " + index);
            var filterTextArr = OptionText.GetInstance().getFilterByText();
            filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + filterTextArr[index];
            ControlVoiceText.SetVoiceText(filterBtn, TextResources.TextResources.Resources.COM_SID_FILTER_BY);
            FilterByLastIndex = index;
        }

        /// <summary>
        /// The SortChange payload is an index into getSortText(); sortBtn must exist. Only the
        /// label, voice text and SortByLastIndex change.
        /// </summary>
        private void onSortChange(object o)
        {
            var index = (int)o;
            MyContents.Common.Logger.E("[FootView] onSortChange index: " + index);
            var sortTextArr = OptionText.GetInstance().getSortText();
            sortBtn.Text = TextResources.TextResources.Resources.TV_SID_SORT_BY + " : " + sortTextArr[index];
            ControlVoiceText.SetVoiceText(sortBtn, TextResources.TextResources.Resources.TV_SID_SORT_BY);
            SortByLastIndex = index;
        }

        /// <summary>
        /// Returns null when the current device type has no filter button.
        /// </summary>
        public DropdownButton GetFilterButton()
		{
			return filterBtn;
		}

		/// <summary>
		/// Returns null when the current device type has no sort button.
		/// </summary>
		public DropdownButton GetSortButton()
		{
			return sortBtn;
		}

		public DropdownButton GetOptionButton()
		{
			return optionBtn;
		}


		/// <summary>
		/// Builds the information area and then the button row for the given device type.
		/// parentView must already be set, and update, ShowView, HideView and UpdateButton all rely
		/// on the views created here.
		/// </summary>
		public void RenderView( int deviceType )
		{
            MyContents.Common.Logger.E("[FootView RenderView!]");
            createInformation();
            createBt( deviceType );
        }

        /// <summary>
        /// Shows both child views and this view itself.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            buttonView.Show();
            inforAreaView.Show();
            Show();
        }
        /// <summary>
        /// Hides the button row and information area but leaves this view's own visibility
        /// unchanged.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
			MyContents.Common.Logger.E("[FootView]HideView!");
            buttonView.Hide();
            inforAreaView.Hide();

        }

        /// <summary>
        /// Unsubscribes every handler added in the constructor, then disposes this view; buttonView
        /// and inforAreaView hang under parentView rather than under this view.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            MyContents.Common.Logger.E("[FootView]DestroyView!");
            EventMediator.Remove("SetFocus", onSetFocus);
            EventMediator.Remove("SortChange", onSortChange);
            EventMediator.Remove("FilterChange", onFilterChange);
            EventMediator.Remove("ClearInfor", onClearInformation);
            EventMediator.Remove("RootNoContent", onRootNoContent);
            EventMediator.Remove("FilterNoContent", onFilterNoContent);
            EventMediator.Remove("EventTypeHighcontrastChange", onHighcontrastChange);
            EventMediator.Remove("EnterUhd", onEnterUhdSetRule);
            EventMediator.Remove("ExitUhd", onExitUhdSetRule);
            EventMediator.Remove("FilterSortChangeVoiceCmd", onVoiceCmdBtnSelection);
            Dispose();
        }

        /// <summary>
        /// Creates a 170-high area at Y 940, at the left edge or, when reversed, the right edge of
        /// the screen. It holds the title, informationText, three detail labels and two separators.
        /// Each label first gets #262626 and is switched to white at full opacity when high
        /// contrast is already on, matching onHighcontrastChange.
        /// </summary>
        private void createInformation()
        {
            MyContents.Common.StreamLineLog.Start(18u, MyContents.Common.Interop.Streamline.AnnotateColor.Red, "FootView.createInformation");
            MyContents.Common.Logger.E("[FootView]createInformation!");
            //create information area view for track time
            inforAreaView = new View();
            inforAreaView.Size2D = new Size2D(OSDDefines.InforAreaWidth, 170);
            if (Global.GetInstance().IsReversed)
            {
                inforAreaView.Position = new Position(OSDDefines.SCREEN_W - OSDDefines.InforAreaWidth, 940, 0);
            }
            else
            {
                inforAreaView.Position = new Position(0, 940, 0);
            }
            inforAreaView.ParentOrigin = ParentOrigin.TopLeft;
            inforAreaView.PivotPoint = PivotPoint.TopLeft;
            parentView.Add(inforAreaView);

            //title
            titleText = new SAFTextLabel();
            // The title sits at Y 20, offset by InforLeftGap from the left or mirrored from the
            // right; the detail labels below use Y 65.
            titleText.ParentOrigin = ParentOrigin.TopLeft;
            titleText.PivotPoint = PivotPoint.TopLeft;
            titleText.Size2D = new Size2D(OSDDefines.InforAreaTitleWidth, OSDDefines.InforAreaTitleHeight);
            if (Global.GetInstance().IsReversed)
            {
                titleText.Position = new Position(OSDDefines.InforAreaWidth - OSDDefines.InforAreaTitleWidth - OSDDefines.InforLeftGap, 20, 0);
            }
            else
            {
                titleText.Position = new Position(OSDDefines.InforLeftGap, 20, 0);
            }
            titleText.PointSize = 30;
            color = MyContentsUtility.GetInstance().GetColor("#262626", 255);
            titleText.FontFamily = "QuavilorOneUI_600 30px";
            titleText.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
            titleText.VerticalAlignment = VerticalAlignment.Center;
            inforAreaView.Add(titleText);
            MyContents.Common.Logger.E("[FootView]titleText!");
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                color = MyContentsUtility.GetInstance().GetColor("#FFFFFF", 255);
                titleText.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
            }
            //informInfo first
            informationTextWdg = new SAFTextLabel[3];
            MyContents.Common.Logger.E("[FootView]informationText");
            // informationText occupies the same slot as detail label 0 and carries only
            // incomplete-recording messages from update.
            informationText = new SAFTextLabel();
            informationText.EnableMarkup = true;
            informationText.ParentOrigin = ParentOrigin.TopLeft;
            informationText.PivotPoint = PivotPoint.TopLeft;
            if (Global.GetInstance().IsReversed)
            {
                informationText.Position = new Position(OSDDefines.InforAreaWidth - OSDDefines.InforTextWidgetWidth - OSDDefines.InforLeftGap, 65, 0);
            }
            else
            {
                informationText.Position = new Position(OSDDefines.InforLeftGap, 65, 0);
            }
            informationText.Size2D = new Size2D(OSDDefines.InforTextWidgetWidth, 34);
            informationText.VerticalAlignment = VerticalAlignment.Center;
            informationText.FontFamily = "QuavilorOneUI_400 24px";
            informationText.PointSize = 24;
            informationText.Text = " ";
            color = MyContentsUtility.GetInstance().GetColor("#262626", 230);
            informationText.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
            informationText.Opacity = 0.9f;
            inforAreaView.Add(informationText);
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                color = MyContentsUtility.GetInstance().GetColor("#FFFFFF", 255);
                informationText.TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                informationText.Opacity = 1.0f;
            }

            MyContents.Common.Logger.E("[FootView]informationTextWdg!");
            for (int i = 0; i < 3; i++)
            {
                informationTextWdg[i] = new SAFTextLabel();
                MyContents.Common.Logger.E("[FootView]informationTextWdg!" + i);
                informationTextWdg[i].EnableMarkup = true;
                informationTextWdg[i].ParentOrigin = ParentOrigin.TopLeft;
                informationTextWdg[i].PivotPoint = PivotPoint.TopLeft;
                // Only label 0 gets a starting position; labels 1 and 2 keep the default until
                // update places them after a separator.
                if (i == 0)
                {
                    if (Global.GetInstance().IsReversed)
                    {
                        informationTextWdg[i].Position = new Position(OSDDefines.InforAreaWidth - OSDDefines.InforTextWidgetWidth - OSDDefines.InforLeftGap, 65, 0);
                    }
                    else
                    {
                        informationTextWdg[i].Position = new Position(OSDDefines.InforLeftGap, 65, 0);
                    }
                }
                informationTextWdg[i].Size2D = new Size2D(OSDDefines.InforTextWidgetWidth, 34);
                informationTextWdg[i].VerticalAlignment = VerticalAlignment.Center;
                informationTextWdg[i].FontFamily = "QuavilorOneUI_400 24px";
                informationTextWdg[i].PointSize = 24;
                informationTextWdg[i].Text = " ";
                color = MyContentsUtility.GetInstance().GetColor("#262626", 230);
                informationTextWdg[i].TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                informationTextWdg[i].Opacity = 0.9f;
                inforAreaView.Add(informationTextWdg[i]);
                if (MyContentsUtility.GetInstance().Ishightcontrast)
                {
                    color = MyContentsUtility.GetInstance().GetColor("#FFFFFF", 255);
                    informationTextWdg[i].TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                    informationTextWdg[i].Opacity = 1.0f;
                }
            }

            MyContents.Common.Logger.E("[FootView]informationLine!");
            // Two separators cover the gaps between at most three detail labels; they start as a
            // single space and get "|" from update.
            informationLine = new SAFTextLabel[2];
            for (int i = 0; i < 2; i++)
            {
                informationLine[i] = new SAFTextLabel();
                informationLine[i].ParentOrigin = ParentOrigin.TopLeft;
                informationLine[i].PivotPoint = PivotPoint.TopLeft;
                informationLine[i].VerticalAlignment = VerticalAlignment.Center;
                informationLine[i].FontFamily = "QuavilorOneUI_400";
                informationLine[i].PointSize = 20;
                informationLine[i].Size2D = new Size2D(12, 34);
                informationLine[i].Text = " ";
                color = MyContentsUtility.GetInstance().GetColor("#262626", 230);
                informationLine[i].TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                informationLine[i].Opacity = 0.9f;
                inforAreaView.Add(informationLine[i]);
                if (MyContentsUtility.GetInstance().Ishightcontrast)
                {
                    informationLine[i].Opacity = 1.0f;
                    color = MyContentsUtility.GetInstance().GetColor("#FFFFFF", 255);
                    informationLine[i].TextColor = new Tizen.NUI.Color(color[0], color[1], color[2], color[3]);
                }
            }
            MyContents.Common.StreamLineLog.End(18u);
        }
        /// <summary>
        /// Shared setup for footer buttons. PositionUsesPivotPoint false makes Position the
        /// top-left corner, so the 0/365/730 slot values are left edges. The Name set here is the
        /// key matched by onSetFocus, button_FocusGained, findFocusPosAndSetFocus and
        /// onButtonClicked. Handlers are added on every call, and each call site passes a newly
        /// created button.
        /// </summary>
        void setBtnParameter( object o, int btnwid, int btnheight, string btnname)
        {
            Tizen.TV.NUI.Button btn = o as Tizen.TV.NUI.Button;
            if( btn !=null )
            {
                btn.PivotPoint = PivotPoint.Center;
                btn.PositionUsesPivotPoint = false;
                btn.Size2D = new Size2D( btnwid, btnheight );
                btn.Name = btnname;
                btn.Focusable = true;
                btn.ClickedEvent += onButtonClicked;
                btn.FocusGained += button_FocusGained;
            }
        }

		/// <summary>
		/// Creates filter, sort and option buttons for USB, multiple-USB and stream-all devices.
		/// Reversed layout moves filter to X 730 while sort stays at 365, and createOptionButton
		/// then uses X 0, so the row order is mirrored.
		/// </summary>
		void createUSBButton()
        {
            MyContents.Common.StreamLineLog.Start(19u, MyContents.Common.Interop.Streamline.AnnotateColor.Red, "AppFrameWork.createUSBButton");
            MyContents.Common.Logger.E("[FootView CreateUSBButton!]");
            // create filterButton
            filterBtn = new Tizen.TV.NUI.DropdownButton("C_ButtonDropdown_WhiteUp");
            filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION;
            ControlVoiceText.SetVoiceText(filterBtn, TextResources.TextResources.Resources.COM_SID_FILTER_BY);

            MyContents.Common.Logger.E("[FootView]filterBtn.PositionY: " + filterBtn.PositionY);
            MyContents.Common.Logger.E("[FootView]filterBtn.PositionX: " + filterBtn.PositionX);

            if (Global.GetInstance().IsReversed)
            {
                filterBtn.Position = new Position((float)(730), 20);
            }
            else
            {
                filterBtn.Position = new Position((float)(0), 20);
            }
            setBtnParameter(filterBtn, 350, 80, "FilterBy");
            filterBtn.ParentOrigin = ParentOrigin.TopLeft;
            filterBtn.PivotPoint = PivotPoint.TopLeft;
            filterBtn.EnlargeType = Tizen.TV.NUI.EnlargeType.All;
            buttonView.Add(filterBtn);

            // create sortByBtn
            sortBtn = new Tizen.TV.NUI.DropdownButton("C_ButtonDropdown_WhiteUp");
            // Both layout branches place sort in the middle slot at X 365.
            sortBtn.Text = TextResources.TextResources.Resources.TV_SID_SORT_BY + " : " + TextResources.TextResources.Resources.COM_SID_TITLE;
            ControlVoiceText.SetVoiceText(sortBtn, TextResources.TextResources.Resources.TV_SID_SORT_BY);
            if (Global.GetInstance().IsReversed)
            {
                MyContents.Common.Logger.E("[FootView] sortBtn is reversed: true");
                sortBtn.Position = new Position((float)(365), 20);
            }
            else
            {
                sortBtn.Position = new Position((float)(365), 20);
            }
            sortBtn.ParentOrigin = ParentOrigin.TopLeft;
            sortBtn.PivotPoint = PivotPoint.TopLeft;
            setBtnParameter(sortBtn, 350, 80, "SortBy");
            sortBtn.EnlargeType = Tizen.TV.NUI.EnlargeType.All;
            buttonView.Add(sortBtn);

            // crate optionBtn
            createOptionButton();

            MyContents.Common.Logger.E("[FootView CreateUSBButton! end]");
            MyContents.Common.StreamLineLog.End(19u);
        }

        /// <summary>
        /// Creates filter and option buttons for the stream channel list. Reversed positions come
        /// from BtnViewWidth: filter at BtnViewWidth − 715 and option at BtnViewWidth − 1080,
        /// mirroring slots 365 and 730 for 350-wide buttons.
        /// </summary>
        private void createDLNAButton()
        {
            MyContents.Common.Logger.E("[FootView] CreateUSBButton!");
            // create filterButton
            filterBtn = new Tizen.TV.NUI.DropdownButton("C_ButtonDropdown_WhiteUp");
            filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION;
            ControlVoiceText.SetVoiceText(filterBtn, TextResources.TextResources.Resources.COM_SID_FILTER_BY);

            if (Global.GetInstance().IsReversed)
            {
                filterBtn.Position = new Position((float)(OSDDefines.BtnViewWidth - 350 - 365), 20);
            }
            else
            {
                filterBtn.Position = new Position((float)(365), 20);
            }
 
            setBtnParameter(filterBtn, 350, 80, "FilterBy");
            buttonView.Add(filterBtn);

            optionBtn = new Tizen.TV.NUI.DropdownButton("C_ButtonDropdown_WhiteUp");
            optionBtn.Text = TextResources.TextResources.Resources.COM_SID_OPTIONS;
            ControlVoiceText.SetVoiceText(optionBtn, TextResources.TextResources.Resources.COM_SID_OPTIONS);
            if (Global.GetInstance().IsReversed)
            {
                optionBtn.Position = new Position((float)(OSDDefines.BtnViewWidth - 350 - 730), 20);
            }
            else
            {
                optionBtn.Position = new Position((float)(730), 20);
            }
            setBtnParameter(optionBtn, 350, 80, "Options");
            buttonView.Add(optionBtn);
        }

        /// <summary>
        /// Option button only, for DeviceArtik and DeviceUpnp; like the PTP option button it gets a
        /// black background at alpha 0.1 and uses its own text as voice text.
        /// </summary>
        private void createSmartViewButton()
        {
            MyContents.Common.Logger.E("[FootView] createSmartViewButton");
            optionBtn = new Tizen.TV.NUI.DropdownButton("C_ButtonDropdown_WhiteUp");
            optionBtn.Text = TextResources.TextResources.Resources.COM_SID_OPTIONS;
            if (Global.GetInstance().IsReversed)
            {
                optionBtn.Position = new Position((float)(OSDDefines.BtnViewWidth- 350 - 730), 20);
            }
            else
            {
                optionBtn.Position = new Position((float)(730), 20);
            }
            setBtnParameter(optionBtn, 350, 80, "Options");
            optionBtn.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.1f);
            
            ControlVoiceText.SetVoiceText(optionBtn, optionBtn.Text ); // voice text "Option"
            buttonView.Add(optionBtn);
        }

        /// <summary>
        /// PTP devices get a filter button only when the IsGear360 check passes; the option button
        /// is created in every case at X 730 in either layout.
        /// </summary>
        private void createPTPButton()
        {
            MyContents.Common.Logger.E("[FootView] createPTPButton");
            if (DeviceProvider.GetInstance().IsGear360( LaunchParamters.GetInstance().PtpAddress, LaunchParamters.GetInstance().PtpBus))
            {
                filterBtn = new Tizen.TV.NUI.DropdownButton("C_ButtonDropdown_WhiteUp");
                filterBtn.Text = TextResources.TextResources.Resources.COM_SID_FILTER_BY + " : " + TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION;
                if (Global.GetInstance().IsReversed)
                {
                    filterBtn.Position = new Position((float)(OSDDefines.BtnViewWidth - 350 - 365), 20);
                }
                else
                {
                    filterBtn.Position = new Position((float)(365), 20);
                }
                setBtnParameter(filterBtn, 350, 80, "FilterBy");
                ControlVoiceText.SetVoiceText(filterBtn, TextResources.TextResources.Resources.COM_SID_FILTER_BY);
                buttonView.Add(filterBtn);
            }

            optionBtn = new Tizen.TV.NUI.DropdownButton("C_ButtonDropdown_WhiteUp");
            optionBtn.Text = TextResources.TextResources.Resources.COM_SID_OPTIONS;
            optionBtn.Position = new Position((float)(730), 20);
            setBtnParameter(optionBtn, 350, 80, "Options");
            optionBtn.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.1f);
            ControlVoiceText.SetVoiceText(optionBtn, optionBtn.Text); // voice text "Option"
            buttonView.Add(optionBtn);
        }

        /// <summary>
        /// Links neighbouring buttons for Left/Right focus movement by device type and layout
        /// direction. The links follow the slot order produced by the create methods; a rule that
        /// points a button at itself makes that direction lead back to the same button.
        /// </summary>
        private void setFocusRule(int deviceType)
        {
            MyContents.Common.Logger.E("[FootView]setFocusRule deviceType = " + deviceType);
            // Filter, sort and option in one row: normal layout links Right filter → sort → option
            // and Left back; reversed swaps the directions because the row is mirrored.
            if (deviceType == (int)MyContents.Common.DeviceType.DeviceUsb || deviceType == (int)MyContents.Common.DeviceType.DeviceStreamAll || deviceType == (int)MyContents.Common.DeviceType.DeviceMultipleUsb)
            {
                if (Global.GetInstance().IsReversed)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, sortBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, optionBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, filterBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, sortBtn, false);
                }
                else
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, sortBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, filterBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, optionBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, sortBtn, false);
                }
            }
            else if (deviceType == (int)MyContents.Common.DeviceType.DeviceStreamChannelList)
            {
                // Only filter and option, linked to each other and mirrored in reversed layout.
                if (Global.GetInstance().IsReversed)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, optionBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, filterBtn, false);
                }
                else
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, optionBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, filterBtn, false);
                }
            }
            else if (deviceType == (int)MyContents.Common.DeviceType.DeviceArtik ||
                     deviceType == (int)MyContents.Common.DeviceType.DeviceUpnp)
            {
                // Each remaining button loops back to itself; the null checks matter because
                // UpdateButton disposes filter and sort for these types.
                if (optionBtn != null)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, optionBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, optionBtn, false);
                }
                if (filterBtn != null)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, filterBtn, false);
                }
                if (sortBtn != null)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, sortBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, sortBtn, false);
                }
            }
            else if (deviceType == (int)MyContents.Common.DeviceType.DevicePtp)
            {
                // When the IsGear360 check passes, filter and option are linked as for the channel
                // list, and a leftover sort button loops to itself.
                if (DeviceProvider.GetInstance().IsGear360(LaunchParamters.GetInstance().PtpAddress, LaunchParamters.GetInstance().PtpBus))
                {
                    if (filterBtn != null)
                    {
                        if (Global.GetInstance().IsReversed)
                        {
                            SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, optionBtn, false);
                            SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, filterBtn, false);
                        }
                        else
                        {
                            SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, optionBtn, false);
                            SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, filterBtn, false);
                        }
                    }
                    if (sortBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, sortBtn, false);
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, sortBtn, false);
                    }
                }
                else
                {
                    // Otherwise the option button's outer side (left in normal layout, right in
                    // reversed) leads back to itself, and any leftover buttons loop similarly.
                    if (optionBtn != null)
                    {
                        if (Global.GetInstance().IsReversed)
                        {
                            SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, optionBtn, false);
                        }
                        else
                        {
                            SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, optionBtn, false);
                        }
                    }
                    if (filterBtn != null)
                    {
                        if (Global.GetInstance().IsReversed)
                        {
                            SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, filterBtn, false);
                        }
                        else
                        {
                            SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, filterBtn, false);
                        }
                    }
                    if (sortBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, sortBtn, false);
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, sortBtn, false);
                    }
                }
            }
            else
            {
                // Any other device type gets the full three-button chain, with each rule applied
                // only when its source button exists.
                MyContents.Common.Logger.E("[FootView]setFocusRule devicetype is not defined");
                if (Global.GetInstance().IsReversed)
                {
                    if (filterBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, sortBtn, false);
                    }
                    if (sortBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, optionBtn, false);
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, filterBtn, false);
                    }
                    if (optionBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, sortBtn, false);
                    }
                }
                else
                {
                    if (filterBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, sortBtn, false);
                    }
                    if (sortBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, filterBtn, false);
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, optionBtn, false);
                    }
                    if (optionBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, sortBtn, false);
                    }
                }
            }
        }



        /// <summary>
        /// Creates the button row container and the buttons for the device type. Device types
        /// outside the switch get an empty row, though setFocusRule still runs its default branch.
        /// </summary>
        private void createBt( int deviceType)
        {
            //create information button
            buttonView = new View();
            buttonView.Size2D = new Size2D(OSDDefines.BtnViewWidth, OSDDefines.BtnViewHeight);
            // Reversed X is SCREEN_W − BtnViewWidth − BtnViewPosX + 100 at Y 940; normal layout
            // uses BtnViewPosX and BtnViewPosY directly.
            if (Global.GetInstance().IsReversed)
            {
                MyContents.Common.Logger.E("[FootView] createBt reversed: true");
                buttonView.Position = new Position(OSDDefines.SCREEN_W - OSDDefines.BtnViewWidth - OSDDefines.BtnViewPosX + 100, 940, 0);
            }
            else
            {
                buttonView.Position = new Position(OSDDefines.BtnViewPosX, OSDDefines.BtnViewPosY, 0);
            }
            buttonView.ParentOrigin = ParentOrigin.TopLeft;
            buttonView.PivotPoint = ParentOrigin.TopLeft;
            // Key events from the row go to onKeyEvent for Back and Up handling.
            buttonView.KeyEvent += onKeyEvent;
            parentView.Add(buttonView);

            switch ( deviceType)
            {
                case (int)MyContents.Common.DeviceType.DeviceUsb:
                case (int)MyContents.Common.DeviceType.DeviceStreamAll:
                case (int)MyContents.Common.DeviceType.DeviceMultipleUsb:
                    createUSBButton();
                    break;
                case (int)MyContents.Common.DeviceType.DeviceStreamChannelList:
                    createDLNAButton();
                    break;
                case (int)MyContents.Common.DeviceType.DeviceArtik:
                case (int)MyContents.Common.DeviceType.DeviceUpnp:
                    createSmartViewButton();
                    break;
                case (int)MyContents.Common.DeviceType.DevicePtp:
                    createPTPButton();
                    break;
            }

            MyContents.Common.Logger.E("[FootView] setFocusRule 1");
            // Rules are applied once after creation; UpdateButton and onExitUhdSetRule reapply
            // them when the buttons change.
            setFocusRule(deviceType);
            MyContents.Common.Logger.E("[FootView] setFocusRule 2");
        }

        /// <summary>
        /// Creates the option button in the third slot at X 730, or the first slot at X 0 when
        /// reversed, keeping it at the far end from filter.
        /// </summary>
        private void createOptionButton()
        {
            optionBtn = new Tizen.TV.NUI.DropdownButton("C_ButtonDropdown_WhiteUp");
            optionBtn.Text = TextResources.TextResources.Resources.COM_SID_OPTIONS;
            ControlVoiceText.SetVoiceText(optionBtn, TextResources.TextResources.Resources.COM_SID_OPTIONS);
            if (Global.GetInstance().IsReversed)
            {
                MyContents.Common.Logger.E("FootView optionBtn is reversed: true");
                optionBtn.Position = new Position((float)(0), 20);
            }
            else
            {
                optionBtn.Position = new Position((float)(730), 20);
            }
            setBtnParameter(optionBtn, 350, 80, "Options");
            optionBtn.EnlargeType = Tizen.TV.NUI.EnlargeType.All;
            buttonView.Add(optionBtn);
        }

        /**
         * enable tts when button focus gained.
         */
        private void button_FocusGained(object sender, EventArgs e)
        {
            // Senders that are not Buttons are ignored.
            Tizen.TV.NUI.Button button = sender as Tizen.TV.NUI.Button;
            if (button == null)
            {
                MyContents.Common.Logger.E("[FootView]button_FocusGained button is null, return");
                return;
            }
            MyContents.Common.Logger.E("[FootView]button_FocusGained button Text= " + button.Text);
            MyContents.Common.Logger.E("[FootView]button_FocusGained button Name= " + button.Name);
            if (String.IsNullOrEmpty(button.Name) )
            {
                MyContents.Common.Logger.E("There is no button");
            }
            else
            {
                // RaiseToTop brings the focused button above its sibling buttons in buttonView.
                if (button.Name.Equals("FilterBy"))
                {
                    filterBtn.RaiseToTop();
                }
                else if (button.Name.Equals("SortBy"))
                {
                    sortBtn.RaiseToTop();
                }
                else if (button.Name.Equals("Options"))
                {
                    optionBtn.RaiseToTop();
                }
                // The spoken text is the full label, such as the filter prefix plus the current
                // choice, and is also kept in voiceText.
                voiceText = button.Text;
                MyContents.Common.Tts.Play(voiceText);
            }
        }

        /// <summary>
        /// Handles Up from the button row: among the grid items on screen, finds the one whose
        /// horizontal centre is closest to the focused button's centre and moves grid focus there.
        /// Returns false when the content view, grid list or grid is missing, when no item
        /// qualifies, when a reversed-layout item view is not loaded, or when an exception occurs.
        /// </summary>
        private bool  findFocusPosAndSetFocus( )
        {
            MyContents.Common.Logger.E("[FootView] findFocusPosAndSetFocus");
            try
            {
                if (mainView.GetContentView() == null || mainView.GetContentView().GetGridList() == null )
                {
                    MyContents.Common.Logger.E("[FootView] findFocusPosAndSetFocus gridList is null");
                    return false;
                }
                Tizen.TV.NUI.GridView grid = mainView.GetContentView().GetGridList().GetList();
                if (grid == null)
                {
                    MyContents.Common.Logger.E("[FootView] findFocusPosAndSetFocus gridView is null");
                    return false;
                }

                MyContents.Common.Logger.E("[FootView] to find the nearest item and set focus on it");

                // find visibale item of multi-group
                int startGroupIndex, startItemIndex, endGroupIndex, endItemIndex;
                // GetOnscreenRange returns the first and last visible (group, item) pairs; the
                // loops below only inspect that range.
                grid.GetOnscreenRange(out startGroupIndex, out startItemIndex, out endGroupIndex, out endItemIndex);

                // find the item whose distance with button's center position in curent screen is the mimimum

                var buttonName = SAFFocusMgr.GetInstance().GetFocus().Name;
                // The focused view's Name picks which button's screen X is used; if focus is on
                // none of the three, the reference stays at 0.
                var buttonCenterScreenX = 0.0f;
                MyContents.Common.Logger.E("[FootView] findFocusPosAndSetFocus buttonName: " + buttonName);
                if (buttonName.Equals("FilterBy"))
                {
                    buttonCenterScreenX = filterBtn.ScreenPosition.X;
                }
                else if (buttonName.Equals("SortBy"))
                {
                    buttonCenterScreenX = sortBtn.ScreenPosition.X;
                }
                else if (buttonName.Equals("Options"))
                {
                    buttonCenterScreenX = optionBtn.ScreenPosition.X;
                }

                bool isLineBegin = false;  // is begin 1st item of 1st line in horizontal item?
                int nearestItemIndex = -1;
                int nearestGroudIndex = -1;  // for multi-group content or genres list
                // Larger than any distance possible on a 1920-wide screen, so the first candidate
                // always replaces it.
                double nearestDistance = 3000;
                // Items are treated as 218 wide with their centre at X + 109, and the button's
                // centre as its X plus 1920 × 0.15625 / 2 = 150.
                int screenWidth = 1920; //gridItemWidth
                int[] groupBorderIndex = mainView.GetContentView().GetGridList().GetgridGroupBorder();
                int curGroupItemCount = 0;  // for multi-group content or genres list
                int itemIndex = 0;
                double itemCenterScreenX = 0;
                double distance = 0;
                MyContents.Common.Logger.E("[FootView] findFocusPosAndSetFocus startGroupIndex: " + startGroupIndex);

                // must align sort by next even index item, is only for title in horizontal packed grid view                 
               if (OptionText.GetInstance().getSortText()[mainView.GetFootView().SortByLastIndex] == TextResources.TextResources.Resources.COM_SID_TITLE)
               {
                   MyContents.Common.Logger.E("[FootView] findFocusPosAndSetFocus sort by title");
                    // Title sort scans group 0 only, from startItemIndex to endItemIndex.
                    for(itemIndex = startItemIndex; itemIndex < endItemIndex + 1; itemIndex++)
                    {
                        // isLineBegin turns on at the first odd index above 0; before that even
                        // indexes are still candidates, afterwards every even index is skipped.
                        // Example: range 0..5 inspects 1, 3 and 5 (0 is skipped below); range 4..9
                        // inspects 4, 5, 7 and 9.
                        if (isLineBegin == false)
                        {
                            if (itemIndex > 0 && itemIndex % 2 == 1) //   line begin, odd index item
                            {
                                isLineBegin = true;
                            }
                        }

                        if (isLineBegin == true && itemIndex % 2 == 0)  // not Must align sort by next even index item
                        {
                            continue;
                        }
                        if (itemIndex == 0 && endItemIndex > 0)    // index 0 is empty in tizen.nui 3.0
                        {
                            continue;
                        }
                        MyContents.Common.Logger.E("[FootView] findFocusPosAndSetFocus groupIndex: 0, itemIndex:" + itemIndex);
                        
                        // Reversed layout reads X from the loaded item view; if that view is not
                        // loaded the whole search returns false rather than skipping the item.
                        if (Global.GetInstance().IsReversed)
                        {
                            ImageItem loadedItemView = (ImageItem)grid.GetLoadedItemView(0, itemIndex);
                            
                            if (loadedItemView == null || loadedItemView.ScreenPosition == null)
                            {
                                return false;
                            }
                            itemCenterScreenX = (int)loadedItemView.ScreenPosition.X;
                        }
                        else
                        {
                            itemCenterScreenX = grid.GetItemScreenPosition(0, itemIndex).X;
                        }

                        // Items cut off at either screen edge are not candidates: X must be at
                        // least 0 and X + 218 at most 1920.
                        if ((itemCenterScreenX + 218) > screenWidth || itemCenterScreenX < 0)
                        {
                            continue;
                        }
                        
                        // Absolute distance between centres. Example: button X 700 gives reference
                        // 850; an item at 600 (centre 709) scores 141, one at 818 (centre 927)
                        // scores 77 and wins.
                        distance = itemCenterScreenX + 109 < buttonCenterScreenX + screenWidth * 0.15625 / 2 ?
                            (buttonCenterScreenX + screenWidth * 0.15625 / 2) - (itemCenterScreenX + 109) : (itemCenterScreenX + 109) - (buttonCenterScreenX + screenWidth * 0.15625 / 2);
                        MyContents.Common.Logger.E("[FootView] findFocusPosAndSetFocus distance:" + distance);
                        // A strictly closer item wins; on an exact tie an odd index replaces the
                        // earlier pick.
                        if (distance < nearestDistance || (distance == nearestDistance && itemIndex % 2 == 1))
                        {
                            nearestDistance = distance;
                            nearestItemIndex = itemIndex;
                            nearestGroudIndex = 0;
                        }
                    }
                    // Any index found lies within startItemIndex..endItemIndex, so this bound
                    // always admits it in the final check.
                    curGroupItemCount = endItemIndex + 1;
               }
               else
               {
                    MyContents.Common.Logger.E("[FootView] findFocusPosAndSetFocus sort by not title");
                    // Other sorts can show several groups; the loop variable holds a group index
                    // and startIndex walks that group's items. The first group starts at
                    // startItemIndex, the last stops at endItemIndex, groups between cover their
                    // full item count, and isLineBegin carries over from one group to the next.
                    for (itemIndex = startGroupIndex; itemIndex < endGroupIndex + 1; itemIndex++)  // each group
                    {
                        // for multi-group content or genres list
                        int startIndex = 0;
                        curGroupItemCount = grid.GetItemCount(itemIndex);
                        if (itemIndex == startGroupIndex)
                        {
                            startIndex = startItemIndex;
                        }
                        if (itemIndex == endGroupIndex)
                        {
                            curGroupItemCount = endItemIndex + 1;
                        }
                        MyContents.Common.Logger.E("[FootView] data case findFocusPosAndSetFocus curGroupItemCount:" + curGroupItemCount);
                        while (startIndex < curGroupItemCount)
                        {
                            MyContents.Common.Logger.E("[FootView] sortBy not title findFocusPosAndSetFocus groupIndex:" + itemIndex + ", itemIndex:" + startIndex);
                            if (isLineBegin == false)
                            {
                                if (startIndex > 0 && startIndex % 2 == 1)  //1, 3, 5.. is  line begin, odd index item
                                {
                                    isLineBegin = true;
                                }
                            }

                            if (isLineBegin == true && startIndex % 2 == 0)  // not Must align sort by next even index item
                            {
                                startIndex++;
                                continue;
                            }
                            
                            if (Global.GetInstance().IsReversed)
                            {
                                ImageItem loadedItemView = (ImageItem)grid.GetLoadedItemView(itemIndex, startIndex);
                                
                                if (loadedItemView == null || loadedItemView.ScreenPosition == null)
                                {
                                    return false;
                                }
                                itemCenterScreenX = (int)loadedItemView.ScreenPosition.X;
                            }
                            else
                            {
                                itemCenterScreenX = grid.GetItemScreenPosition(itemIndex, startIndex).X;
                            }

                            if ((itemCenterScreenX + 218) > screenWidth || itemCenterScreenX < 0)
                            {
                                startIndex++;
                                continue;
                            }
                            distance = itemCenterScreenX + 109 < buttonCenterScreenX + screenWidth * 0.15625 / 2 ?
                                (buttonCenterScreenX + screenWidth * 0.15625 / 2) - (itemCenterScreenX + 109) : (itemCenterScreenX + 109) - (buttonCenterScreenX + screenWidth * 0.15625 / 2);
                            MyContents.Common.Logger.E("[FootView] setFocusIndexOfGridlist distance:" + distance);
                            if (distance < nearestDistance || (distance == nearestDistance && startIndex % 2 == 1))
                            {
                                nearestDistance = distance;
                                nearestItemIndex = startIndex;
                                nearestGroudIndex = itemIndex;
                            }
                            startIndex++;
                        }
                    }
                    // The final check's bound is the chosen group's item count; for group 0 it is
                    // set just above the chosen index so that check passes.
                    curGroupItemCount = grid.GetItemCount(nearestGroudIndex);
                    if (nearestGroudIndex == 0)
                    {
                        curGroupItemCount = nearestItemIndex + 1;
                    }
                }

                MyContents.Common.Logger.E("[FootView] findFocusPosAndSetFocus focusGroupIndex:" + nearestGroudIndex + ", focusItemIndex:" + nearestItemIndex);

                // Both indexes are still −1 when nothing qualified, which leads to a false result.
                if (nearestGroudIndex > -1 && nearestItemIndex > -1 && nearestItemIndex < curGroupItemCount)
                {
                    MyContents.Common.Logger.E("[FootView] findFocusPosAndSetFocus setFocusItemIndex: " + nearestItemIndex + ", focusGroupIndex: " + nearestGroudIndex);
                    // SetFoucsItemIndex takes the item index first and the group index second.
                    grid.SetFoucsItemIndex(nearestItemIndex, nearestGroudIndex);
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any exception during the search is logged and turns into a false result.
                MyContents.Common.Logger.E("[FootView] findFocusPosAndSetFocus error:" + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Back on key down raises FootviewReturn and consumes the key. Up on key down tries to
        /// move focus into the grid, and both outcomes return false, so the key is not marked as
        /// handled here. Other keys and key-up events also return false.
        /// </summary>
        private bool onKeyEvent(object sender, View.KeyEventArgs e)
        {
            MyContents.Common.Logger.E("[FootView] onKeyEvent  key name:" + e.Key.KeyPressedName);
            MyContents.Common.Logger.E("[FootView] onKeyEvent  key state:" + e.Key.State);
            if (e.Key.State == Key.StateType.Down &&  "XF86Back" == e.Key.KeyPressedName)
            {
                EventMediator.Trigger("FootviewReturn");
                return true;
            }
            else if (e.Key.State == Key.StateType.Down && "Up" == e.Key.KeyPressedName)
            {
                MyContents.Common.Logger.E("[FootView] setFocusIndexOfGridlist <<<");
                if (findFocusPosAndSetFocus())
                {
                    MyContents.Common.Logger.E("[FootView] set focus successful");
                }
                else
                {
                    MyContents.Common.Logger.E("[FootView] not find the index");
                    return false;
                }
            }
            return false;
        }

        private void Update(object sender, PropertyChangedEventArgs e)
		{
        }

        /// <summary>
        /// Opens the popup for the clicked footer button and sends a KPI event. The KPI send runs
        /// for every Button click, with empty event and interaction ids when the name matches none
        /// of the three.
        /// </summary>
        void onButtonClicked(object sender, Tizen.TV.NUI.Button.ClickEventArgs e)
		{
            Tizen.TV.NUI.Button button = sender as Tizen.TV.NUI.Button;
            if (button == null)
            {
                MyContents.Common.Logger.E("[FootView] onButtonClicked, button is null, return");
                return;
            }
            string eventname = "";
            string interactionId = "";

            MyContents.Common.Logger.E("[FootView] onButtonClicked, button.Name =" + button.Name);
            if (button.Name.Equals("FilterBy"))
            {
                eventname = "OPEN_FILTER_OPTION";
                interactionId = "EV003";
                enterFilterByView();
            }
			else if (button.Name.Equals("SortBy"))
            {
                eventname = "OPEN_SORT_OPTION";
                interactionId = "EV005";
                enterSortByView();
            }
            else if (button.Name.Equals("Options"))
            {
                eventname = "OPEN_OPTION";
                interactionId = "EV007";
				// The options popup gets its parameters as JSON: USB device count, both saved
				// indexes, and content count and content view type from the view model.
				ViewInfo viewInfo = new ViewInfo();
                viewInfo.currentViewInfo.focusWidgetID = "Options";
                viewInfo.navigateViewInfo.ParentView = mainView.GetPopupBgView();
                viewInfo.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
                viewInfo.navigateViewInfo.IsDestroyView = true;
                int Count = footViewmodel.UsbDeviceCount;
                JsonData json = new JsonData();
                json["usbCount"] = Count;
                json["filterByLastIndex"] = FilterByLastIndex;
                json["sortByLastIndex"] = SortByLastIndex;
                json["contentcount"] = footViewmodel.ContentCount;
                json["contentViewType"] = footViewmodel.ContentType;
                viewInfo.navigateViewInfo.Parameter = json;
				Router.GetInstance().Navigate("OptionView", viewInfo);
            }
            // The device type string comes from the launch parameters, not from the type passed to
            // RenderView or UpdateButton.
            string deviceTypeStr = Global.GetInstance().getDeviceTypeString(LaunchParamters.GetInstance().DeviceType);
			MyContents.Common.Logger.I("[FootView] onButtonClicked deviceType: " + deviceTypeStr);
            // send deivce type to kpi
            string kpiExtraInfo = "depth=" + Global.GetInstance().GetPathStackDepth() + "; " + "dv=" + deviceTypeStr;// depth=4; dv=USB
            KpiLogger.Instance.Send(eventname, interactionId, kpiExtraInfo);
        }

        /// <summary>
        /// Opens FilterByView as a popup over MainView's popup background, passing
        /// FilterByLastIndex as focusIndex together with both saved indexes.
        /// </summary>
        private void enterFilterByView()
        {
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.currentViewInfo.focusWidgetID = "FilterBy";
            viewInfo.navigateViewInfo.ParentView = mainView.GetPopupBgView();
            viewInfo.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
            viewInfo.navigateViewInfo.IsDestroyView = true;
            SubListInfo info = new SubListInfo();
            info.focusIndex = FilterByLastIndex;
            info.filterByLastIndex = FilterByLastIndex;
            info.sortByLastIndex = SortByLastIndex;
            viewInfo.navigateViewInfo.Parameter = info;
            Router.GetInstance().Navigate("FilterByView", viewInfo);
        }

        /// <summary>
        /// Same as enterFilterByView but for SortView, with SortByLastIndex as focusIndex.
        /// </summary>
        private void enterSortByView()
        {
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.currentViewInfo.focusWidgetID = "SortBy";
            viewInfo.navigateViewInfo.ParentView = mainView.GetPopupBgView();
            viewInfo.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
            viewInfo.navigateViewInfo.IsDestroyView = true;
            SubListInfo info = new SubListInfo();
            info.focusIndex = SortByLastIndex;
            info.filterByLastIndex = FilterByLastIndex;
            info.sortByLastIndex = SortByLastIndex;
            viewInfo.navigateViewInfo.Parameter = info;
            Router.GetInstance().Navigate("SortView", viewInfo);
        }

        /// <summary>
        /// Voice commands that open a popup: open popups are hidden first through HidePopup, then
        /// the filter, sort or options popup opens. cmd must be non-null.
        /// </summary>
        private void voiceControlBtnCmd(string cmd)
        {
            MyContents.Common.Logger.E("[FootView] voiceControlBtnCmd, cmd =" + cmd);
            EventMediator.Trigger("HidePopup");
            MyContents.Common.Logger.E("Hide all popup");
            if (cmd.Equals(TextResources.TextResources.Resources.UID_FILTER))
            {
                MyContents.Common.Logger.E("[FootView] voiceControlBtnCmd, to create filter by view, cmd: " + cmd);
                enterFilterByView();
            }
            else if (cmd.Equals(TextResources.TextResources.Resources.COM_SID_SORT))
            {
                MyContents.Common.Logger.E("[FootView] voiceControlBtnCmd, to create sort by view, cmd: " + cmd);
                enterSortByView();
            }
            else if (cmd.Equals(TextResources.TextResources.Resources.UID_OPTIONS))
            {
                MyContents.Common.Logger.E("[FootView] voiceControlBtnCmd, to create option view, cmd: " + cmd);
                ViewInfo viewInfo = new ViewInfo();
                viewInfo.currentViewInfo.focusWidgetID = "Options";
                viewInfo.navigateViewInfo.ParentView = mainView.GetPopupBgView();
                viewInfo.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
                viewInfo.navigateViewInfo.IsDestroyView = true;
                int Count = footViewmodel.UsbDeviceCount;
                JsonData json = new JsonData();
                json["usbCount"] = Count;
                // Unlike the click path, the voice path also sends the option button's screen
                // rectangle (x, y, w, h, truncated to int), so optionBtn must exist.
                json["x"] = (int)optionBtn.ScreenPosition.X;
                json["y"] = (int)optionBtn.ScreenPosition.Y;
                json["w"] = (int)optionBtn.SizeWidth;
                json["h"] = (int)optionBtn.SizeHeight;
                json["filterByLastIndex"] = FilterByLastIndex;
                json["sortByLastIndex"] = SortByLastIndex;
                json["contentcount"] = footViewmodel.ContentCount;
                json["contentViewType"] = footViewmodel.ContentType;
                viewInfo.navigateViewInfo.Parameter = json;
                Router.GetInstance().Navigate("OptionView", viewInfo);
            }
        }

        /// <summary>
        /// Entry point for FilterSortChangeVoiceCmd with a resource string payload. Plain filter,
        /// sort or options commands open the matching popup. Specific choices are turned into label
        /// text and passed to the filter or sort handler, but only when that button exists and is
        /// visible.
        /// </summary>
        private void onVoiceCmdBtnSelection(object o)
        {
            string type = (string)o;
            // Starts true, so a type matching none of the branches below takes the filter path
            // with whatever selectText already holds.
            bool isFlilterFlag = true;
            MyContents.Common.Logger.E("[FootView]onVoiceCmdBtnSelection type = " + type);
            if (type.Equals(TextResources.TextResources.Resources.UID_FILTER) || type.Equals(TextResources.TextResources.Resources.COM_SID_SORT) || type.Equals(TextResources.TextResources.Resources.UID_OPTIONS))
            {
                selectText = type;
                voiceControlBtnCmd( selectText );
                return;
            }
            // Voice ids become resource label text, which the handlers pass to getFilterIndex or
            // getSortIndex and compare with the current labels.
            if (type.Equals(TextResources.TextResources.Resources.UID_FILTER_BY_ALL))
            {
                selectText = TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION;
                isFlilterFlag = true;
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_FILTER_BY_VIDEOS))
            {
                selectText = TextResources.TextResources.Resources.COM_SID_VIDEOS;
                isFlilterFlag = true;
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_FILTER_BY_MUSIC))
            {
                selectText = TextResources.TextResources.Resources.COM_TV_SID_MUSIC;
                isFlilterFlag = true;
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_FILTER_BY_PHOTOS))
            {
                selectText = TextResources.TextResources.Resources.COM_SID_PHOTOS;
                isFlilterFlag = true;
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_FILTER_BY_RECORDED_TV))
            {
                selectText = TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT;
                isFlilterFlag = true;
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_SORT_BY_TITLE))
            {
                selectText = TextResources.TextResources.Resources.COM_SID_TITLE;
                isFlilterFlag = false;
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_SORT_BY_DATE))
            {
                selectText = TextResources.TextResources.Resources.COM_SID_DATE;
                isFlilterFlag = false;
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_SORT_BY_CHANNEL))
            {
                selectText = TextResources.TextResources.Resources.COM_SID_CHANNEL;
                isFlilterFlag = false;
            }
            MyContents.Common.Logger.E("[FootView]onVoiceCmdBtnSelection selectText: " + selectText );
            MyContents.Common.Logger.E("[FootView]onVoiceCmdBtnSelection filterflag: " +  isFlilterFlag);
            if (isFlilterFlag)
            {
                // handle voice for filter button
                MyContents.Common.Logger.E("[FootView]onVoiceCmdBtnSelection for filter button");
                if ( null == filterBtn )
                {
                    MyContents.Common.Logger.E("filter button is null, not need a response");
                    return;
                }

                // A hidden filter button, as after onRootNoContent, also blocks voice filter
                // changes.
                if ( !filterBtn.Visibility )
                {
                    MyContents.Common.Logger.E("filter button is hide, not need a response");
                    return;
                }

                onVoiceControlFilerChange(selectText);
            }
            else
            {
                // handle voice for sort button
                MyContents.Common.Logger.E("[FootView]onVoiceCmdBtnSelection voice cmd for sort button");
                if ( null == sortBtn )
                {
                    MyContents.Common.Logger.E("sort button is null, not need a response");
                    return;
                }

                if ( !sortBtn.Visibility )
                {
                    MyContents.Common.Logger.E("sort button is hide, not need a response");
                    return;
                }
                onVoiceControlSortChange(selectText);
            }
        }

        /// <summary>
        /// Applies a filter chosen by voice. The label picks both the route name and, through
        /// getFilterIndex, the index. A negative index returns before any popup is hidden; choosing
        /// the active filter returns after HidePopup with nothing else changed.
        /// </summary>
        private void onVoiceControlFilerChange(object o)
        {
            var type = (string)o;
            if (String.IsNullOrEmpty(type))
            {
                MyContents.Common.Logger.E("[FootView]onVoiceControlFilerChange type is null, return");
                return;
            }
            int selectIndex = -1;
            // The route name stays AllContentView for labels not listed below.
            string filterType = "AllContentView";
            MyContents.Common.Logger.E("[FootView]onVoiceControlFilerChange type = " + type);
            if (type.Equals(TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION))
            {
                filterType = "AllContentView";
            }
            else if (type.Equals(TextResources.TextResources.Resources.COM_SID_VIDEOS))
            {
                filterType = "VideoContentView";
            }
            else if (type.Equals(TextResources.TextResources.Resources.COM_SID_PHOTOS))
            {
                filterType = "PhotoContentView";
            }
            else if (type.Equals(TextResources.TextResources.Resources.COM_TV_SID_MUSIC))
            {
                filterType = "MusicContentView";
            }
            else if (type.Equals(TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT))
            {
                filterType = "RecordContentView";
            }
            selectIndex = OptionText.GetInstance().getFilterIndex(type);
            MyContents.Common.Logger.E("[FootView]onVoiceControlFilerChange selectIndex = " + selectIndex);
            if (selectIndex < 0)
            {
                MyContents.Common.Logger.E("[FootView] onVoiceControlFilerChange selectIndex < 0, return " );
                return;
            }
            EventMediator.Trigger("HidePopup");
            MyContents.Common.Logger.E("[FootView] onVoiceControlFilerChange Hide all popup, such as option view");
            // The active filter is compared by label text, not by index.
            string lastFilter = OptionText.GetInstance().getFilterByText()[FilterByLastIndex];
            MyContents.Common.Logger.E("[FootView]onVoiceControlFilerChange lastFilter: " + lastFilter);

            if (lastFilter.Equals(type))
            {
                MyContents.Common.Logger.E("[onVoiceControlFilerChange] filter by Same index");
            }
            else
            {
                // FilterChange runs onFilterChange, updating the button label and
                // FilterByLastIndex before the navigation below.
                EventMediator.Trigger("FilterChange", selectIndex);
                if (selectIndex >= 0)
                {
                    // update content view
                    ViewInfo viewInfo = new ViewInfo();
                    viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    // The new filter view replaces the current history entry, with
                    // MainViewInstance as parent.
                    viewInfo.navigateViewInfo.IsReplaceHistory = true;
                    viewInfo.navigateViewInfo.IsDestroyView = true;

                    // Channel sort is kept only with the COM_RECORDED_KR_CONTENT filter; with any
                    // other filter the sort index drops to 0 and the sort label is rewritten
                    // directly, without raising SortChange.
                    string sortString = OptionText.GetInstance().getSortText()[SortByLastIndex];
                    //if sortby is channel, filter by should be recordContentView. 
                    if (sortString.Equals(TextResources.TextResources.Resources.COM_SID_CHANNEL))
                    {
                        if (!type.Equals(TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT))
                        {
                            MyContents.Common.Logger.E("[FootView]onVoiceControlFilerChange FilterByLastIndex != 4 ");
                            Global.GetInstance().MainViewInstance.GetFootView().SortByLastIndex = 0;
                            var sortTextArrUpdateSort = OptionText.GetInstance().getSortText();
                            if (Global.GetInstance().MainViewInstance.GetFootView().GetSortButton() != null)
                            {
                                Global.GetInstance().MainViewInstance.GetFootView().GetSortButton().Text = TextResources.TextResources.Resources.TV_SID_SORT_BY + " : " + sortTextArrUpdateSort[0];
                            }
                        }
                        else
                        {
                            MyContents.Common.Logger.E("enter to record content view ");
                        }
                    }
                    else
                    {
                        MyContents.Common.Logger.E("sortByLastIndex != channel");
                    }

                    // Navigation uses the route picked at the top, including the AllContentView
                    // default.
                    Router.GetInstance().Navigate(filterType, viewInfo);
                }
            }
        }

        /// <summary>
        /// Applies a sort chosen by voice. A negative index returns before HidePopup, and the
        /// active index returns after it with no other change. Channel sort with a filter other
        /// than COM_RECORDED_KR_CONTENT only shows an information popup and leaves the sort
        /// unchanged.
        /// </summary>
        private void onVoiceControlSortChange(object o)
        {
            var type = (string)o;
            if (String.IsNullOrEmpty(type))
            {
                MyContents.Common.Logger.E("[FootView]onVoiceControlSortChange type is null, return");
                return;
            }
            int selectIndex = -1;
            MyContents.Common.Logger.E("onVoiceControlSortChange type = " + type);
            selectIndex = OptionText.GetInstance().getSortIndex(type);
            MyContents.Common.Logger.E("[FootView] onVoiceControlSortChange selectIndex = " + selectIndex);
            if (selectIndex < 0)
            {
                MyContents.Common.Logger.E("[FootView] onVoiceControlSortChange non effective selectIndex");
                return;
            }

            EventMediator.Trigger("HidePopup");
            MyContents.Common.Logger.E("[FootView] Hide all popup, such as sortBy view");

            if (SortByLastIndex == selectIndex)
            {
                MyContents.Common.Logger.E("[FootView] Sort View, same index");
            }
            else
            {
                string filterString = OptionText.GetInstance().getFilterByText()[FilterByLastIndex];
                MyContents.Common.Logger.E("[FootView] onVoiceControlSortChange filterString: " + filterString);

                if (!filterString.Equals(TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT))
                {
                    MyContents.Common.Logger.E("[FootView] onVoiceControlSortChange filterByLastIndex: , selectIndex:" + selectIndex);
                    // The information popup is a one-button message over MainViewInstance with
                    // focusWidgetID SortBy.
                    if (type.Equals(TextResources.TextResources.Resources.COM_SID_CHANNEL))
                    {
                        MyContents.Common.Logger.E("sort type == channel, show popup info");
                        ViewInfo viewInfoPop = new ViewInfo();
                        viewInfoPop.currentViewInfo.focusWidgetID = "SortBy";
                        viewInfoPop.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                        viewInfoPop.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
                        viewInfoPop.navigateViewInfo.IsDestroyView = true;

                        SubListInfo subListInfoPop = new SubListInfo();
                        subListInfoPop.msgStyle = "oneButton";
                        subListInfoPop.msgTitle = TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P;
                        subListInfoPop.msgContentText = TextResources.TextResources.Resources.TV_SID_SORT_BY_CH_NAME_FILTER_CAHNGE_FILTER_;
                        subListInfoPop.msgDescription = "filteyBy is not Record, sortBy with channel event";
                        subListInfoPop.btn1Text = TextResources.TextResources.Resources.COM_SID_OK;
                        viewInfoPop.navigateViewInfo.Parameter = subListInfoPop;
                        Router.GetInstance().Navigate("CommonPopupView", viewInfoPop);
                    }
                    else
                    {
                        MyContents.Common.Logger.E("focusIndex != channel && filterByLastIndex = ");
                    }
                }
                else
                {
                    MyContents.Common.Logger.E("[FootView]onVoiceControlSortChange filter =  record ");
                }

                // Decides whether SortChange is raised: with the recorded filter any sort, channel
                // included, is applied; otherwise every sort but channel is.
                if (!filterString.Equals(TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT))
                {
                    if (!type.Equals(TextResources.TextResources.Resources.COM_SID_CHANNEL))
                    {
					    // setChangeSortFlag
					    if(Global.GetInstance().MainViewInstance.GetContentView() != null){
						    // The content view's change-type flag is set, when a content view
						    // exists, before SortChange runs onSortChange, which updates the label
						    // and SortByLastIndex.
						    Global.GetInstance().MainViewInstance.GetContentView().setChangeTypeFlag(true);
					    }
                        EventMediator.Trigger("SortChange", selectIndex);
                    }
					else
					{
						MyContents.Common.Logger.E("enter to sortBy channel, not need sort change");
					}
				}
                else
                {
					if(Global.GetInstance().MainViewInstance.GetContentView() != null){
						Global.GetInstance().MainViewInstance.GetContentView().setChangeTypeFlag(true);
					}
                    EventMediator.Trigger("SortChange", selectIndex);
                }
                MyContents.Common.Logger.E("[FootView] end onVoiceControlSortChange ");
            }
        }
    }
}
