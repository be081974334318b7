/*
 * Builds and drives the bottom strip of the content browser: an information area (a title, up to
 * three detail labels joined by "|" separator labels, and one long-message label) and a row of
 * dropdown buttons for filter, sort and options. Which buttons exist depends on the device type
 * given to RenderView and later to UpdateButton, and setFocusRule then sets left/right focus links
 * among them, mirrored when Global.IsReversed is set. The constructor subscribes ten EventMediator
 * handlers and binds update to a FootViewModel; those handlers touch labels and buttons that
 * RenderView creates, so RenderView has to run before they fire, and DestroyView removes the same
 * ten handlers. Button clicks and voice commands open popups or pages through Router, carrying the
 * current FilterByLastIndex and SortByLastIndex, and an Up key on the buttons moves focus to the
 * nearest visible grid item.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using TextResources.TextResources;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using LitJson;

namespace org.tizen.mycontents
{
	/// <summary>
	/// A NUI View whose two containers, the information area and the button row, are added to the
	/// MainView background view rather than to the FootView itself, so showing and hiding are done
	/// on those containers directly.
	/// </summary>
	public class FootView : View
    {
        /// <summary>
        /// Background view taken from MainView in the constructor; createInformation and createBt
        /// both add their containers to it, so it must be set before RenderView runs.
        /// </summary>
        private View parentView = null;
        /// <summary>
        /// Container for the dropdown buttons, created in createBt; every button factory and
        /// UpdateButton add buttons to it, and its KeyEvent handler is where Back and Up are
        /// handled.
        /// </summary>
        private View buttonView = null;
        /// <summary>
        /// Container for the title and information labels, created in createInformation and placed
        /// at y 940 on parentView.
        /// </summary>
        private View inforAreaView = null;
        /// <summary>
        /// Each button is null whenever the current device type does not use it: UpdateButton
        /// hides, disposes and nulls filter and sort when switching to a type without them, which
        /// is why the focus, voice and rule code tests them before use.
        /// </summary>
        private DropdownButton filterBtn = null;
        private DropdownButton sortBtn = null;
        private DropdownButton optionBtn = null;
        /// <summary>
        /// Created only when a MainView is given; it calls update with each new FootModel and
        /// supplies UsbDeviceCount, ContentCount and ContentType for the options popup parameters.
        /// </summary>
        private FootViewModel footViewmodel = null;
        private TextLabel titleText = null;
        /// <summary>
        /// Three detail labels, created in createInformation; update fills them left to right
        /// (right to left when reversed) with the non-empty detail strings and places labels 1 and
        /// 2 after separators.
        /// </summary>
        private TextLabel[] informationTextWdg = null;
        /// <summary>
        /// Two separator labels; entry i sits between detail labels i and i+1 and only gets the "|"
        /// text when detail label i+1 is filled by update.
        /// </summary>
        private TextLabel[] informationLine = null;
        /// <summary>
        /// Single message label used instead of the detail labels when update shows a
        /// recording-incomplete reason; its width is capped at 700.
        /// </summary>
        private TextLabel informationText = null;
        /// <summary>
        /// Cast from the constructor parameter; a null parent stays null and leaves the view
        /// without event handlers or a view model.
        /// </summary>
        private MainView mainView = null;

        /// <summary>
        /// Scratch list rebuilt on every update with the non-empty detail strings in their original
        /// order; its count decides how many detail labels and separators are filled.
        /// </summary>
        List<object> Itemlist = new List<object>();
        /// <summary>
        /// Cleared at the start of every update together with Itemlist.
        /// </summary>
        List<object> Itemlistmusic = new List<object>();
        /// <summary>
        /// Backing field for FilterByLastIndex; writing the field directly would skip the view
        /// model sync done by the property setter.
        /// </summary>
        private int filterByLastIndex = 0;
        /// <summary>
        /// Index into Global.getFilterByText() of the selected filter. Setting it also copies the
        /// value into the view model's ContentType, so the options popup, which reads ContentType,
        /// sees the same value as the filter button.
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
        /// <summary>
        /// Index into Global.getSortText() of the selected sort; set by onSortChange and reset to 0
        /// whenever the sort button is disposed or recreated without reset.
        /// </summary>
        public int SortByLastIndex = 0;
        public string UpdateText = " ";

        /// <summary>
        /// RGBA buffer for colors; each GetColor call replaces the whole array, and its four
        /// entries are then used to build a NUI Color.
        /// </summary>
        private float[] color = new float[4];
        /// <summary>
        /// Text of the last focused button, spoken through Tts in button_FocusGained.
        /// </summary>
        private string voiceText = "";
        /// <summary>
        /// Last label or command chosen by a voice command; an unrecognized command leaves the
        /// previous value in place.
        /// </summary>
        private string selectText = "";

        /// <summary>
        /// Receives the MainView typed as a plain View. With a MainView, it subscribes ten
        /// EventMediator handlers and creates the view model; with null, nothing is subscribed and
        /// footViewmodel stays null, so later Options clicks and model updates have nothing to work
        /// with.
        /// </summary>
        public FootView(View parent = null)
        {
            Logger.E("[FootView!]" + parent);
            mainView = (MainView)parent;

            if (this.mainView != null)
            {
                // The background view is where both containers are attached later by RenderView.
                this.parentView = this.mainView.GetBgView();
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

                footViewmodel = new FootViewModel();
                // Information-area refreshes arrive through this delegate from the view model
                // rather than through EventMediator.
                footViewmodel.BindCmd(new FootViewModel.UpdateInforAera(this.update));

            }
            else
            {
                this.parentView = null;
                Logger.E("[FootView!]parentview is null");
            }
        }

        /// <summary>
        /// Recolors the information area for the current high-contrast state: white at full opacity
        /// when it is on, #262626 at opacity 0.9 when it is off. Only detail labels whose text is
        /// not the empty string and separators whose opacity is not 0 are changed; the title is
        /// always recolored.
        /// </summary>
        private void onHighcontrastChange(object o)
        {
            // Labels are created by createInformation; before it runs there is nothing to recolor,
            // so the event is ignored.
            if (informationTextWdg == null || informationLine == null)
            {
                Logger.E("[FootView] onHighcontrastChange informationTextWdg or informationLine is null, return");
                return;
            }

            if (Utility.GetInstance().Ishightcontrast == true)
            {
                color = Utility.GetInstance().GetColor("#FFFFFF", 255);

                titleText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                for (int i = 0; i < 3; i++)
                {
                    if (informationTextWdg[i] != null)
                    {
                        Logger.E("[FootView] onHighcontrastChange informationTextWdg[" + i + "] is not null");
                        // onClearInformation sets detail labels to a single space, not the empty
                        // string, so cleared labels still pass this test and get recolored.
                        if (informationTextWdg[i].Text != ""
                            && informationTextWdg != null)
                        {
                            informationTextWdg[i].TextColor = new Color(color[0], color[1], color[2], color[3]);
                            informationTextWdg[i].Opacity = 1.0f;
                        }
                    }
                }

                for (int i = 0; i < 2; i++)
                {
                    if (informationLine[i] != null)
                    {
                        Logger.E("[FootView] informationLine[" + i + "] is not null");
                        // A separator with opacity exactly 0 is left untouched; createInformation
                        // and this handler only ever set 0.9 or 1.0.
                        if (informationLine[i].Opacity != 0.0f
                            && informationLine != null)
                        {
                            informationLine[i].Opacity = 1.0f;
                            informationLine[i].TextColor = new Color(color[0], color[1], color[2], color[3]);
                        }
                    }
                }

            }
            else
            {
                // Normal mode uses #262626 with alpha 255 here, while createInformation builds
                // detail labels and separators with alpha 230; after a toggle back, those labels
                // carry alpha 255 and opacity 0.9.
                color = Utility.GetInstance().GetColor("#262626", 255);

                titleText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                for (int i = 0; i < 2; i++)
                {
                    if (informationLine[i] != null)
                    {
                        Logger.E("[FootView]onHighcontrastChange informationLine["+i+"] is not null");
                        if (informationLine[i].Opacity != 0.0f
                            && informationLine != null)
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
                        Logger.E("[FootView]onHighcontrastChange informationTextWdg[" + i + "] is not null");
                        if (informationTextWdg[i].Text != ""
                            && informationTextWdg != null)
                        {
                            informationTextWdg[i].TextColor = new Color(color[0], color[1], color[2], color[3]);
                            informationTextWdg[i].Opacity = 0.9f;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Links filterBtn left and right to itself, so horizontal navigation cannot leave the
        /// filter button while this mode is active; onExitUhdSetRule restores the neighbour links.
        /// </summary>
        private void onEnterUhdSetRule(object o)
        {
            SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, filterBtn);
            SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, filterBtn);
        }

        /// <summary>
        /// Restores the filter - sort - options chain, the same links setFocusRule sets for USB
        /// types; it does nothing unless all three buttons exist.
        /// </summary>
        private void onExitUhdSetRule(object o)
        {
            if (filterBtn == null || sortBtn == null || optionBtn == null)
            {
                return;
            }
            // Reversed layout puts filter on the right and options on the left, so Left moves
            // filter to sort to options and Right walks back.
            if (Global.GetInstance().IsReversed == true)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, sortBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, optionBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, filterBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, sortBtn);
            }
            else
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, sortBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, filterBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, optionBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, sortBtn);
            }
        }


        /// <summary>
        /// Hides filter and sort without disposing them, so UpdateButton's Show calls can bring
        /// them back; options gets self-links in both directions and takes focus, making it the
        /// only reachable button.
        /// </summary>
        private void onRootNoContent(object o)
        {
            Logger.E("[FootView]onRootNoContent");
            if (filterBtn != null)
            {
                filterBtn.Hide();
            }

            if (sortBtn != null)
            {
                sortBtn.Hide();
            }
            SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, optionBtn);
            SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, optionBtn);
            SAFFocusMgr.GetInstance().SetFocus(optionBtn);
        }

        /// <summary>
        /// Puts focus on the filter button when the chosen filter yields no content, so another
        /// filter can be picked.
        /// </summary>
        private void onFilterNoContent(object o)
        {
            Logger.E("[FootView]onFilterNoContent");
            if (filterBtn != null)
            {
                SAFFocusMgr.GetInstance().SetFocus(filterBtn);
            }
        }

        /// <summary>
        /// Reconciles the button row with a device type without rebuilding buttonView: existing
        /// buttons are shown and repositioned, missing ones are created and added, and buttons the
        /// type does not use are hidden, disposed, nulled and their index reset to 0. resetFlag
        /// true relabels from the saved indices and re-announces the filter; false starts new
        /// filter and sort buttons from All and Title. setFocusRule runs in each branch with the
        /// same type; any other device type changes nothing.
        /// </summary>
        public void UpdateButton(int deviceType, bool resetFlag)
        {
            Logger.E("[FootView] UpdateButton deviceType:" + deviceType);
            Logger.E("[FootView] UpdateButton deviceType resetFlag: " + resetFlag);

            // USB types get all three buttons: filter, sort and options.
            if (deviceType == Global.USBDEVICE
                || deviceType == Global.USBIMAGEDEVICE
                || deviceType == Global.USBVIDEODEVICE)
            {
                if (filterBtn != null)
                {
                    filterBtn.Show();
                    if (resetFlag == true)
                    {
                        // Without reset, an existing filter button keeps whatever label the last
                        // FilterChange gave it.
                        filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + Global.GetInstance().getFilterByText()[FilterByLastIndex];
                        ControlVoiceText.SetVoiceText(filterBtn, Resources.COM_SID_FILTER_BY);
                    }
                    if (Global.GetInstance().IsReversed == true)
                    {
                        Logger.E("FootView filterBtn is reversed: true");
                        // Reversed USB layout swaps the ends: filter at x 730 and options at 0
                        // (see createOptionButton), sort in the middle at 365. Buttons are 350
                        // wide, so the gaps are 365 - 350 = 15 and 730 - 715 = 15.
                        filterBtn.Position = new Position(730, 20);

                    }
                    else
                    {
                        filterBtn.Position = new Position(0, 20);
                    }
                    Logger.E("[FootView@UpdateButton]  filterBy with = " + filterBtn.Text);
                    if (resetFlag == true)
                    {
                        Logger.I("[FootView@ResetButton] USB update contentType, if the filterBy index is changed");
                        // Re-announcing the restored index lets onFilterChange relabel the button
                        // and store the index again through the property.
                        EventMediator.Trigger("FilterChange", FilterByLastIndex);
                    }
                }
                else
                {
                    // First USB use of the filter button in this view: built with the same size,
                    // name and handlers as in createUSBButton.
                    filterBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");
                    if (resetFlag == true)
                    {
                        filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + Global.GetInstance().getFilterByText()[FilterByLastIndex];
                    }
                    else
                    {
                        filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + Resources.COM_SID_ALL;
                    }
                    ControlVoiceText.SetVoiceText(filterBtn, Resources.COM_SID_FILTER_BY);
                    if (Global.GetInstance().IsReversed == true)
                    {
                        filterBtn.Position = new Position(730, 20);
                    }
                    else
                    {
                        filterBtn.Position = new Position(0, 20);
                    }

                    filterBtn.PivotPoint = PivotPoint.Center;
                    filterBtn.PositionUsesPivotPoint = false;
                    filterBtn.Size2D = new Size2D(350, 80);
                    filterBtn.Name = "FilterBy";
                    filterBtn.Focusable = true;
                    filterBtn.ClickedEvent += onButtonClicked;   
                    filterBtn.FocusGained += button_FocusGained;
                    if (resetFlag == false)
                    {
                        // A non-reset switch starts from filter index 0; going through the
                        // property keeps the view model's ContentType in step.
                        FilterByLastIndex = 0;
                    }
                    Logger.I("[FootView@UpdateButton] USB, update contentType");
                    // Triggered for both reset and non-reset creation, carrying whichever index
                    // was just settled on.
                    EventMediator.Trigger("FilterChange", FilterByLastIndex);

                    buttonView.Add(filterBtn);
                }

                // Unlike the filter, an existing sort button is repositioned to 365 only on reset.
                if (sortBtn != null)
                {
                    sortBtn.Show();
                    if (resetFlag == true)
                    {
                        sortBtn.Text = Resources.TV_SID_SORT_BY + " : " + Global.GetInstance().getSortText()[SortByLastIndex];
                        sortBtn.Position = new Position(365, 20);
                        ControlVoiceText.SetVoiceText(sortBtn, Resources.TV_SID_SORT_BY);
                    }
                    Logger.E("[FootView@UpdateButton] SortByLastIndex = " + SortByLastIndex);
                    Logger.E("[FootView@UpdateButton] change sortBy with = " + sortBtn.Text);

                }
                else
                {
                    Logger.E("UpdateButton sortButton is null]");
                    sortBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");
                    if (resetFlag == true)
                    {
                        sortBtn.Text = Resources.TV_SID_SORT_BY + " : " + Global.GetInstance().getSortText()[SortByLastIndex];
                    }
                    else
                    {
                        // New sort button without reset is labelled with the title entry and its
                        // index is zeroed below.
                        sortBtn.Text = Resources.TV_SID_SORT_BY + " : " + Resources.COM_SID_TITLE;
                    }
                    ControlVoiceText.SetVoiceText(sortBtn, Resources.TV_SID_SORT_BY);
                    sortBtn.Position = new Position(365, 20);
                    sortBtn.PivotPoint = PivotPoint.Center;
                    sortBtn.PositionUsesPivotPoint = false;
                    sortBtn.Size2D = new Size2D(350, 80);
                    sortBtn.Name = "SortBy";
                    sortBtn.Focusable = true;
                    sortBtn.ClickedEvent += onButtonClicked;
                    sortBtn.FocusGained += button_FocusGained;
                    Logger.E("[FootView@UpdateButton] before reset, SortByLastIndex = " + SortByLastIndex);
                    if (resetFlag == false)
                    {
                        SortByLastIndex = 0;
                    }
                    Logger.E("[FootView@UpdateButton]SortByLastIndex = " + SortByLastIndex);

                    buttonView.Add(sortBtn);
                }

                // Options is created here only on reset; a non-reset call relies on the options
                // button that createBt built still existing.
                if (resetFlag == true)
                {
                    if (optionBtn == null)
                    {
                        createOptionButton();
                    }
                }

                // Focus links are set after all buttons for the type exist, because the USB branch
                // of setFocusRule links them without null checks.
                setFocusRule(deviceType);
                Logger.End("[FootView@UpdateButton]");
 
            }
            else if (deviceType == Global.DLNADEVICE)
            {
                // DLNA keeps filter and options only; filter moves to the middle slot at x 365 in
                // both layouts.
                if (filterBtn != null)
                {
                    filterBtn.Show();
                    if (resetFlag == true)
                    {
                        filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + Global.GetInstance().getFilterByText()[FilterByLastIndex];
                        ControlVoiceText.SetVoiceText(filterBtn, Resources.COM_SID_FILTER_BY);
                    }
                    filterBtn.Position = new Position(365, 20);
                    if (resetFlag == true)
                    {
                        Logger.I("[FootView] ResetButton DLNA update contentType, if the filterBy index is changed");
                        EventMediator.Trigger("FilterChange", FilterByLastIndex);
                    }
                }
                else
                {
                    filterBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");
                    if (resetFlag == true)
                    {
                        filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + Global.GetInstance().getFilterByText()[FilterByLastIndex];
                    }
                    else
                    {
                        filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + Resources.COM_SID_ALL;
                    }
                    ControlVoiceText.SetVoiceText(filterBtn, Resources.COM_SID_FILTER_BY);
                    filterBtn.Position = new Position(365, 20);
                    filterBtn.PivotPoint = PivotPoint.Center;
                    filterBtn.PositionUsesPivotPoint = false;
                    filterBtn.Size2D = new Size2D(350, 80);
                    filterBtn.Name = "FilterBy";
                    filterBtn.Focusable = true;
                    filterBtn.ClickedEvent += onButtonClicked;
                    filterBtn.FocusGained += button_FocusGained;

                    buttonView.Add(filterBtn);
                    if (resetFlag == false)
                    {
                        FilterByLastIndex = 0;
                    }
                    Logger.I("[FootView@UpdateButton] DLNA update contentType, if the filterBy index is changed");
                    EventMediator.Trigger("FilterChange", FilterByLastIndex);
                }

                // Sort is not offered for DLNA; disposing it and zeroing SortByLastIndex means a
                // later USB switch rebuilds it, labelled from Title unless reset.
                if (sortBtn != null)
                {
                    sortBtn.Hide();
                    sortBtn.Dispose();
                    sortBtn = null;
                    SortByLastIndex = 0;
                }

                if (resetFlag == true)
                {
                    if (optionBtn == null)
                    {
                        createOptionButton();
                    }
                }

                setFocusRule(deviceType);

                Logger.E("[FootView@UpdateButton]will change filterBy with = "+filterBtn.Text);
            }
            else if (deviceType == Global.ALLSHAREDEVICE
                     || deviceType == Global.INTERFACEDEVICE)
            {
                // Only options remains for these types.
                if (resetFlag == true)
                {
                    if (optionBtn == null)
                    {
                        createOptionButton();
                    }
                }

                // setFocusRule runs before filter and sort are disposed, so it still sees them and
                // gives them self-links just before they go.
                setFocusRule(deviceType);

                if (filterBtn != null)
                {
                    filterBtn.Hide();
                    filterBtn.Dispose();
                    filterBtn = null;
                    // Reset through the property, so the view model's ContentType also returns to
                    // 0.
                    FilterByLastIndex = 0;
                }

                if (sortBtn != null)
                {
                    sortBtn.Hide();
                    sortBtn.Dispose();
                    sortBtn = null;
                    SortByLastIndex = 0;
                }
            }
            else if (deviceType == Global.PTPDEVICE)
            {
                // The DeviceProvider check on the PTP address and bus from LaunchParamters picks
                // between filter plus options and options alone.
                if (DeviceProvider.GetInstance().IsGear360(LaunchParamters.GetInstance().PtpAddress,
                                                           LaunchParamters.GetInstance().PtpBus))
                {
                    if (filterBtn != null)
                    {
                        filterBtn.Show();
                        if (resetFlag == true)
                        {
                            filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + Global.GetInstance().getFilterByText()[FilterByLastIndex];
                            ControlVoiceText.SetVoiceText(filterBtn, Resources.COM_SID_FILTER_BY);
                        }
                        filterBtn.Position = new Position(365, 20);
                        // As with USB and DLNA, a reset re-announces the saved filter index.
                        if (resetFlag == true)
                        {
                            Logger.I("[FootView] PTP update contentType, if the filterBy index is changed");
                            EventMediator.Trigger("FilterChange", FilterByLastIndex);
                        }
                    }
                    else
                    {
                        filterBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");
                        if (resetFlag == true)
                        {
                            filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + Global.GetInstance().getFilterByText()[FilterByLastIndex];
                        }
                        else
                        {
                            filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + Resources.COM_SID_ALL;
                        }
                        ControlVoiceText.SetVoiceText(filterBtn, Resources.COM_SID_FILTER_BY);
                        filterBtn.Position = new Position(365, 20);
                        filterBtn.PivotPoint = PivotPoint.Center;
                        filterBtn.PositionUsesPivotPoint = false;
                        filterBtn.Size2D = new Size2D(350, 80);
                        filterBtn.Name = "FilterBy";
                        filterBtn.Focusable = true;
                        filterBtn.ClickedEvent += onButtonClicked;
                        filterBtn.FocusGained += button_FocusGained;

                        buttonView.Add(filterBtn);
                        Logger.I("[FootView@UpdateButton] PTP update contentType, if the filterBy index is changed");
                        // Unlike the USB and DLNA branches, FilterByLastIndex is not zeroed for a
                        // non-reset creation, so the announced index is whatever was stored
                        // before.
                        EventMediator.Trigger("FilterChange", FilterByLastIndex);
                    }

                    if (resetFlag == true)
                    {
                        if (optionBtn == null)
                        {
                            createOptionButton();
                        }
                    }

                    // Links are set while sort may still exist, so an existing sort button gets
                    // self-links before being disposed below.
                    setFocusRule(deviceType);

                    if (sortBtn != null)
                    {
                        sortBtn.Hide();
                        sortBtn.Dispose();
                        sortBtn = null;
                        SortByLastIndex = 0;
                    }

                }
                else
                {
                    if (filterBtn != null)
                    {
                        filterBtn.Hide();
                        filterBtn.Dispose();
                        filterBtn = null;
                    }

                    // With no filter button the index is fixed at 2 through the property, so the
                    // view model's ContentType becomes 2 as well.
                    FilterByLastIndex = 2;

                    if (sortBtn != null)
                    {
                        sortBtn.Hide();
                        sortBtn.Dispose();
                        sortBtn = null;
                        SortByLastIndex = 0;
                    }
                    if (resetFlag == true)
                    {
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
        /// Blanks every information label: detail labels, separators and title get a single space,
        /// informationText gets the empty string. The space still passes onHighcontrastChange's
        /// non-empty test, so cleared labels keep being recolored.
        /// </summary>
        private void onClearInformation(object o)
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
        /// Called by FootViewModel with a FootModel. It clears the area through ClearInfor, sets
        /// the title, then lays out by ItemType: 8 shows inforText1 alone in a 200-wide first
        /// label; 0 to 4, 6 and 7 show either a recording-incomplete message (type 3 with one of
        /// three reasons) or up to three detail strings joined by separators. Any other ItemType
        /// leaves only the title.
        /// </summary>
        private void update(FootModel footModel)
        {

            Logger.E("[FootView] Update ");

            // Triggers the ClearInfor handler this view subscribed in the constructor, so old text
            // and separators are blanked before new text is placed.
            EventMediator.Trigger("ClearInfor", null);
            {
                Itemlistmusic.Clear();
                Itemlist.Clear();

                int itemtype = footModel.ItemType;
                titleText.Text = footModel.Title;



                // Type 8 is placed separately and is not in the list below, so it never gets
                // separators or a second label.
                if (itemtype == 8)
                {
                    informationTextWdg[0].Text = footModel.inforText1;
                    informationTextWdg[0].SizeWidth = 200;
                    if (Global.GetInstance().IsReversed == true)
                    {
                        // Reversed X is INFO_AREA_SIZEX - INFO_TEXT_WDG_SIZEX - 80 with end
                        // alignment; the normal layout starts 80 in with begin alignment.
                        informationTextWdg[0].Position = new Position(OSDDefines.INFO_AREA_SIZEX - OSDDefines.INFO_TEXT_WDG_SIZEX - 80, 65);
                        informationTextWdg[0].HorizontalAlignment = HorizontalAlignment.End;
                    }
                    else
                    {
                        informationTextWdg[0].Position = new Position(80, 65);
                        informationTextWdg[0].HorizontalAlignment = HorizontalAlignment.Begin;
                    }
                }

                if (itemtype == 1
                    || itemtype == 7
                    || itemtype == 6
                    || itemtype == 4
                    || itemtype == 0
                    || itemtype == 2
                    || itemtype == 3)
                {

                    // The message path is taken only for type 3 with InsufficientMemory,
                    // WeakNoSignal or LackOfAvailableScrambleResource; type 3 with any other
                    // reason falls to the detail-string path.
                    if ((itemtype == 3
                         && (footModel.IncompleteReason.Equals(IncompleteReasonEnum.InsufficientMemory)
                         || footModel.IncompleteReason.Equals(IncompleteReasonEnum.WeakNoSignal)
                         || footModel.IncompleteReason.Equals(IncompleteReasonEnum.LackOfAvailableScrambleResource))))
                    {
                        Logger.E("[FootView]IncompleteReason = " + footModel.IncompleteReason.ToString());
                        if (footModel.IncompleteReason == IncompleteReasonEnum.InsufficientMemory)
                        {
                            informationText.Text = Resources.TV_SID_RECORDING_IMCOMPLETE_INSUFFICIENT_MEMORY;
                        }
                        else if (footModel.IncompleteReason == IncompleteReasonEnum.WeakNoSignal)
                        {
                            informationText.Text = Resources.TV_SID_RECORDING_IMCOMPLETE_WEAK_NO_SIGNAL;
                        }
                        else if (footModel.IncompleteReason == IncompleteReasonEnum.LackOfAvailableScrambleResource)
                        {
                            informationText.Text = Resources.TV_SID_RECORDING_IMCOMPLETE_SCRAMBLED_CHANNELS;
                        }

                        // The message label is sized to its natural text width capped at 700: a
                        // message 820 wide becomes 700, one 500 wide stays 500.
                        float width = informationText.NaturalSize2D.Width;
                        Logger.I("FootView Update  width = " + width);
                        if (width > 700)
                        {
                            width = 700;
                        }
                        informationText.SizeWidth = width;
                        Logger.E("FootView Update  informationText.GetNaturalSize().Width = " + informationText.NaturalSize2D.Width);
                        if (Global.GetInstance().IsReversed == true)
                        {
                            // Reversed: the X is INFO_AREA_SIZEX minus the capped width minus 80,
                            // so the label's right edge sits 80 in from the area's right edge.
                            informationText.PositionX = OSDDefines.INFO_AREA_SIZEX - informationText.SizeWidth - 80;
                        }
                    }
                    else
                    {
                        // Null or empty strings are skipped, so the remaining ones are packed into
                        // the first labels: with inforText1 empty, inforText2 goes into label 0
                        // and inforText3 into label 1.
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

                        // For each packed string: set the text, size the label to its natural
                        // width with a cap, then for i above 0 place separator i-1 after label i-1
                        // and label i after that separator. Label 0 keeps the position set in
                        // createInformation unless reversed.
                        for (int i = 0; i < Itemlist.Count; i++)
                        {
                            informationTextWdg[i].Text = (string)Itemlist[i];
                            Logger.I(" FootView Update  informationTextWdg[0].Text = " + i +" "+ informationTextWdg[i].Text);

                            float width = informationTextWdg[i].NaturalSize2D.Width;

                            Logger.E(" FootView Update width = " + width);

                            // A natural width over 230 becomes 220; 230 and below are kept, so 260
                            // gives 220 and 225 stays 225.
                            if (width > 230)
                            {
                                width = 220;
                            }
                            informationTextWdg[i].SizeWidth = width;

                            Logger.I(" FootView Update informationTextWdg[0].GetNaturalSize().Width = "+ 0+" "+informationTextWdg[0].NaturalSize2D.Width);
                            if (Global.GetInstance().IsReversed == true)
                            {
                                // Only the first label is anchored from the right edge; later
                                // labels hang off the separator before them.
                                if (i == 0)
                                {
                                    informationTextWdg[i].PositionX = OSDDefines.INFO_AREA_SIZEX - informationTextWdg[i].SizeWidth - 80;
                                }
                            }

                            if (i > 0)
                            {
                                {
                                    // Placement re-reads label i-1's natural width rather than its
                                    // stored size. Over 230 means that label was capped at 220, so
                                    // the separator goes to X + 220 - 2. Otherwise it goes to X +
                                    // natural width + 12: label 0 at X 80 with natural width 150
                                    // puts separator 0 at 242 and label 1 at 254.
                                    if (informationTextWdg[i - 1].NaturalSize2D.Width > 230)
                                    {
                                        width = 220;
                                        if (Global.GetInstance().IsReversed == true)
                                        {
                                            // Reversed: the separator sits at label i-1's X minus
                                            // 10 when that label was capped, or minus 24
                                            // otherwise, and is end-aligned.
                                            informationLine[i - 1].PositionX = informationTextWdg[i-1].PositionX - 12 + 2;
                                            informationLine[i - 1].HorizontalAlignment = HorizontalAlignment.End;
                                        }
                                        else
                                        {
                                            informationLine[i - 1].PositionX = width + informationTextWdg[i - 1].PositionX - 2;
                                            informationLine[i - 1].HorizontalAlignment = HorizontalAlignment.Begin;
                                        }
                                    }
                                    else
                                    {
                                        width = informationTextWdg[i-1].NaturalSize2D.Width;
                                        if (Global.GetInstance().IsReversed == true)
                                        {
                                            informationLine[i - 1].PositionX = informationTextWdg[i - 1].PositionX - 12 -12;
                                            informationLine[i - 1].HorizontalAlignment = HorizontalAlignment.End;
                                        }
                                        else
                                        {
                                            informationLine[i - 1].PositionX = width + informationTextWdg[i - 1].PositionX + 12;
                                            informationLine[i - 1].HorizontalAlignment = HorizontalAlignment.Begin;
                                        }
                                    }

                                }




                                // Only separators between filled labels get "|"; with two strings,
                                // separator 1 keeps the single space left by ClearInfor.
                                informationLine[i - 1].PositionY = 65;
                                informationLine[i - 1].Text = "|";

                                Logger.I(" FootView Update  informationTextWdg[i - 1] = "+(i-1)+" "+ informationTextWdg[i - 1]);
                                Logger.I(" FootView Update  informationLine[i - 1].PositionX = " + informationLine[i - 1].PositionX);

                                if (Global.GetInstance().IsReversed == true)
                                {
                                    informationTextWdg[i].HorizontalAlignment = HorizontalAlignment.End;
                                    // Reversed: label i ends 12 left of the separator, so its X is
                                    // the separator X - 12 - its own capped width.
                                    informationTextWdg[i].PositionX = informationLine[i-1].PositionX - 12  - informationTextWdg[i].SizeWidth;
                                }
                                else
                                {
                                    // Normal layout: label i starts 12 to the right of the
                                    // separator's X.
                                    informationTextWdg[i].PositionX = informationLine[i - 1].PositionX + 12;
                                    informationTextWdg[i].HorizontalAlignment = HorizontalAlignment.Begin;
                                }
                                
                                informationTextWdg[i].PositionY = 65;

                                if (width > 230)
                                {
                                    width = 230;
                                }

                                Logger.I(" FootView Update  informationTextWdg[i].PositionX = " + i +" "+ informationTextWdg[i].PositionX);
                            }

                        }
                    }
                }

            }
        }
        /// <summary>
        /// Routes a focus request named by widget; the button names match the Name values given to
        /// the buttons, and "ContentGridList" targets the content grid. An empty name is only
        /// logged and matches no branch, so focus is left as it is.
        /// </summary>
        private void onSetFocus(object o)
        {
            Logger.E("[FootView]OnsetForcus");
            string widgetName = (string)o;

            //if a popup close when setting focus on a btn
            if (widgetName.Equals(""))
            {
                Logger.E("There is no button");
            }

            if (widgetName.Equals("FilterBy"))
            {
                SAFFocusMgr.GetInstance().SetFocus(filterBtn);
            }
            else if (widgetName.Equals("SortBy"))
            {
                SAFFocusMgr.GetInstance().SetFocus(sortBtn);
            }
            else if (widgetName.Equals("Options"))
            {
                SAFFocusMgr.GetInstance().SetFocus(optionBtn);
            }
            else if (widgetName.Equals("ContentGridList"))
            {
                // When the content view or its grid list is missing, focus falls back to the
                // options button, but only when it exists and is visible.
                if (mainView.GetContentView() != null && mainView.GetContentView().GetGridList() != null)
                {
                    SAFFocusMgr.GetInstance().SetFocus(mainView.GetContentView().GetGridList().GetList());
                }
                else
                {
                    Logger.E("[FootView] mainView.GetContentView() is null");
                    if (optionBtn != null && optionBtn.Visibility == true)
                    {
                        Logger.I("when no content in different filter selection in root, Set focus on option button");
                        SAFFocusMgr.GetInstance().SetFocus(optionBtn);
                    }
                }
            }
        }

        /// <summary>
        /// Relabels the filter button from the filter text table and stores the index through the
        /// property, which also updates the view model. The payload has to be a boxed int inside
        /// the table's bounds.
        /// </summary>
        private void onFilterChange(object o)
        {
            int index = (int)o;
            Logger.E("[FootView] onFilterChange index: " + index);
            String[] filterStrings = Global.GetInstance().getFilterByText();
            filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + filterStrings[index];
            ControlVoiceText.SetVoiceText(filterBtn, Resources.COM_SID_FILTER_BY);
            FilterByLastIndex = index;
        }

        /// <summary>
        /// Relabels the sort button from the sort text table and stores the index in
        /// SortByLastIndex; the payload has to be a boxed int inside the table's bounds.
        /// </summary>
        private void onSortChange(object o)
        {
            int index = (int)o;
            Logger.E("[FootView] onSortChange index: " + index);
            String[] sortStrings = Global.GetInstance().getSortText();
            sortBtn.Text = Resources.TV_SID_SORT_BY + " : " + sortStrings[index];
            ControlVoiceText.SetVoiceText(sortBtn, Resources.TV_SID_SORT_BY);
            SortByLastIndex = index;
        }

        /// <summary>
        /// These getters return null for buttons the current device type does not use.
        /// </summary>
        public DropdownButton GetFilterButton()
        {
            return filterBtn;
        }

        public DropdownButton GetSortButton()
        {
            return sortBtn;
        }

        public DropdownButton GetOptionButton()
        {
            return optionBtn;
        }

        /// <summary>
        /// Builds the information area first and the button row second; both attach to parentView,
        /// so the constructor must have received a MainView.
        /// </summary>
        public void RenderView(int deviceType)
        {
            Logger.E("[FootView RenderView!]");

            createInformation();

            createBt(deviceType);
        }

        /// <summary>
        /// Shows both containers and the FootView itself.
        /// </summary>
        public new void ShowView(ViewInfo viewInfo = null)
        {
            buttonView.Show();
            inforAreaView.Show();
            Show();
        }

        /// <summary>
        /// Hides the two containers; the FootView itself is left visible, unlike in ShowView.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[FootView]HideView!");
            buttonView.Hide();
            inforAreaView.Hide();
        }

        /// <summary>
        /// Removes the ten handlers the constructor registered, then disposes the FootView; the two
        /// containers are children of parentView, not of this view.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[FootView]DestroyView!");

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
        /// Builds the information area at y 940 on parentView: a 650-wide title at y 20, and at y
        /// 65 the message label, three detail labels and two 12-wide separators, all blank at
        /// first. Only detail label 0 gets a position here; the others and the separators are
        /// placed by update. Each label gets normal colors and is switched to white at full opacity
        /// when high contrast is already on.
        /// </summary>
        private void createInformation()
        {
            // Start and End with the same id, 18, bracket this method for tracing.
            StreamLineLog.Start(18u, Interop.Streamline.AnnotateColor.Red, "FootView.createInformation");
            Logger.E("[FootView]createInformation!");

            inforAreaView = new View();
            inforAreaView.Size2D = new Size2D(OSDDefines.INFO_AREA_SIZEX, 170);
            if (Global.GetInstance().IsReversed == true)
            {
                // Reversed: the area's X is SCREEN_W - INFO_AREA_SIZEX, so it sits flush against
                // the right edge of the screen.
                inforAreaView.Position = new Position(OSDDefines.SCREEN_W - OSDDefines.INFO_AREA_SIZEX, 940, 0);
            }
            else
            {
                inforAreaView.Position = new Position(0, 940, 0);
            }

            inforAreaView.ParentOrigin = ParentOrigin.TopLeft;
            inforAreaView.PivotPoint = PivotPoint.TopLeft;
            parentView.Add(inforAreaView);

            titleText = new TextLabel();
            titleText.ParentOrigin = ParentOrigin.TopLeft;
            titleText.PivotPoint = PivotPoint.TopLeft;
            titleText.Size2D = new Size2D(650, 44);

            if (Global.GetInstance().IsReversed == true)
            {
                // Reversed: the title's X is INFO_AREA_SIZEX - INFO_AREA_TITLE_SIZEX - 80 with end
                // alignment; normally it starts 80 in.
                titleText.Position = new Position(OSDDefines.INFO_AREA_SIZEX - OSDDefines.INFO_AREA_TITLE_SIZEX - 80, 20);
                titleText.HorizontalAlignment = HorizontalAlignment.End;
            }
            else
            {
                titleText.Position = new Position(80, 20);
                titleText.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            titleText.PointSize = 30;
            color = Utility.GetInstance().GetColor("#262626", 255);
            titleText.FontFamily = "QuavilorOneUI_600 30px";
            titleText.TextColor = new Color(color[0], color[1], color[2], color[3]);
            titleText.VerticalAlignment = VerticalAlignment.Center;
            inforAreaView.Add(titleText);
            Logger.E("[FootView]titleText!");

            // The high-contrast color is applied after the normal one, so the state at creation
            // time wins; later toggles go through onHighcontrastChange.
            if (Utility.GetInstance().Ishightcontrast == true)
            {
                color = Utility.GetInstance().GetColor("#FFFFFF", 255);
                titleText.TextColor = new Color(color[0], color[1], color[2], color[3]);
            }

            informationTextWdg = new TextLabel[3];
            Logger.E("[FootView]informationText");
            informationText = new TextLabel();
            informationText.ParentOrigin = ParentOrigin.TopLeft;
            informationText.PivotPoint = PivotPoint.TopLeft;
            informationText.EnableMarkup = true;

            if (Global.GetInstance().IsReversed == true)
            {
                informationText.Position = new Position(OSDDefines.INFO_AREA_SIZEX - OSDDefines.INFO_TEXT_WDG_SIZEX  - 80, 65);
                informationText.HorizontalAlignment = HorizontalAlignment.End;
            }
            else
            {
                informationText.Position = new Position(80, 65);
                informationText.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            informationText.Size2D = new Size2D(OSDDefines.INFO_TEXT_WDG_SIZEX, 34);
            informationText.VerticalAlignment = VerticalAlignment.Center;
            informationText.FontFamily = "QuavilorOneUI_400 24px";
            informationText.PointSize = 24;
            informationText.Text = " ";
            color = Utility.GetInstance().GetColor("#262626", 230);
            informationText.TextColor = new Color(color[0], color[1], color[2], color[3]);
            informationText.Opacity = 0.9f;
            inforAreaView.Add(informationText);

            if (Utility.GetInstance().Ishightcontrast == true)
            {
                color = Utility.GetInstance().GetColor("#FFFFFF", 255);
                informationText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                informationText.Opacity = 1.0f;
            }


            Logger.E("[FootView]informationTextWdg!");

            for (int i = 0; i < 3; i++)
            {

                informationTextWdg[i] = new TextLabel();
                Logger.E("[FootView]informationTextWdg!"+i);

                informationTextWdg[i].EnableMarkup = true;
                informationTextWdg[i].ParentOrigin = ParentOrigin.TopLeft;
                informationTextWdg[i].PivotPoint = PivotPoint.TopLeft;
                // Only label 0 gets an initial position; labels 1 and 2 stay at their default
                // position until update places them.
                if (i == 0)
                {
                    if (Global.GetInstance().IsReversed == true)
                    {
                        informationTextWdg[i].Position = new Position(OSDDefines.INFO_AREA_SIZEX - OSDDefines.INFO_TEXT_WDG_SIZEX - 80, 65);
                        informationTextWdg[i].HorizontalAlignment = HorizontalAlignment.End;
                    }
                    else
                    {
                        informationTextWdg[i].Position = new Position(80, 65);
                        informationTextWdg[i].HorizontalAlignment = HorizontalAlignment.Begin;
                    }
                }

                informationTextWdg[i].Size2D = new Size2D(OSDDefines.INFO_TEXT_WDG_SIZEX, 34);
                informationTextWdg[i].VerticalAlignment = VerticalAlignment.Center;
                informationTextWdg[i].FontFamily = "QuavilorOneUI_400 24px";
                informationTextWdg[i].PointSize = 24;
                informationTextWdg[i].Text = " ";
                color = Utility.GetInstance().GetColor("#262626", 230);
                informationTextWdg[i].TextColor = new Color(color[0], color[1], color[2], color[3]);
                informationTextWdg[i].Opacity = 0.9f;
                inforAreaView.Add(informationTextWdg[i]);

                if (Utility.GetInstance().Ishightcontrast == true)
                {
                    color = Utility.GetInstance().GetColor("#FFFFFF", 255);
                    informationTextWdg[i].TextColor = new Color(color[0], color[1], color[2], color[3]);
                    informationTextWdg[i].Opacity = 1.0f;
                }
            }

            Logger.E("[FootView]informationLine!");
            // The separators are 12 wide, the same 12 that update uses as the gap on each side of
            // a separator.
            informationLine = new TextLabel[2];

            for (int i = 0; i < 2; i++)
            {
                informationLine[i] = new TextLabel();
                informationLine[i].ParentOrigin = ParentOrigin.TopLeft;
                informationLine[i].PivotPoint = PivotPoint.TopLeft;
                informationLine[i].VerticalAlignment = VerticalAlignment.Center;
                informationLine[i].FontFamily = "QuavilorOneUI_400";
                informationLine[i].PointSize = 20;
                informationLine[i].Size2D = new Size2D(12, 34);
                informationLine[i].Text = " ";
                color = Utility.GetInstance().GetColor("#262626", 230);
                informationLine[i].TextColor = new Color(color[0], color[1], color[2], color[3]);
                informationLine[i].Opacity = 0.9f;
                inforAreaView.Add(informationLine[i]);

                if (Utility.GetInstance().Ishightcontrast == true)
                {
                    informationLine[i].Opacity = 1.0f;
                    color = Utility.GetInstance().GetColor("#FFFFFF", 255);
                    informationLine[i].TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
            }
            StreamLineLog.End(18u);
        }

        /// <summary>
        /// Creates all three USB buttons in slots at x 0, 365 and 730, with filter and options
        /// swapping ends when reversed; filter starts as All and sort as Title. All three get the
        /// Small enlarge type.
        /// </summary>
        private void createUSBButton()
        {
            StreamLineLog.Start(19u, Interop.Streamline.AnnotateColor.Red, "AppFrameWork.createUSBButton");
            Logger.E("[FootView CreateUSBButton!]");
            filterBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");

            filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + Resources.COM_SID_ALL;
            ControlVoiceText.SetVoiceText(filterBtn, Resources.COM_SID_FILTER_BY);

            // These logs run before the size and position are set below.
            Logger.E("[FootView]filterBtn.PositionY: " + filterBtn.PositionY);
            Logger.E("[FootView]filterBtn.PositionX: " + filterBtn.PositionX);
            filterBtn.Size2D = new Size2D(350, 80);
            if (Global.GetInstance().IsReversed == true)
            {
                filterBtn.Position = new Position(730, 20);
            }
            else
            {
                filterBtn.Position = new Position(0, 20);
            }
            // The pivot is set to TopLeft and then overwritten with Center; with
            // PositionUsesPivotPoint false the Position still gives the top-left corner.
            filterBtn.ParentOrigin = ParentOrigin.TopLeft;
            filterBtn.PivotPoint = PivotPoint.TopLeft;
            filterBtn.PivotPoint = PivotPoint.Center;
            filterBtn.PositionUsesPivotPoint = false;

            filterBtn.Name = "FilterBy";
            filterBtn.Focusable = true;
            filterBtn.ClickedEvent += onButtonClicked;
            filterBtn.FocusGained += button_FocusGained;
            filterBtn.EnlargeType = EnlargeType.Small;
            buttonView.Add(filterBtn);

            sortBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");

            sortBtn.Text = Resources.TV_SID_SORT_BY + " : " + Resources.COM_SID_TITLE;
            ControlVoiceText.SetVoiceText(sortBtn, Resources.TV_SID_SORT_BY);
            // Both branches put sort at 365, the middle slot, so reversal does not move it.
            if (Global.GetInstance().IsReversed == true)
            {
                Logger.E("[FootView] sortBtn is reversed: true");
                sortBtn.Position = new Position(365, 20);
            }
            else
            {
                sortBtn.Position = new Position(365, 20);
            }
            sortBtn.ParentOrigin = ParentOrigin.TopLeft;
            sortBtn.PivotPoint = PivotPoint.TopLeft;
            sortBtn.PivotPoint = PivotPoint.Center;
            sortBtn.PositionUsesPivotPoint = false;
            sortBtn.Size2D = new Size2D(350, 80);
            sortBtn.Name = "SortBy";
            sortBtn.Focusable = true;
            sortBtn.ClickedEvent += onButtonClicked;
            sortBtn.FocusGained += button_FocusGained;
            sortBtn.EnlargeType = EnlargeType.Small;
            buttonView.Add(sortBtn);

            optionBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");

            optionBtn.Text = Resources.COM_SID_OPTIONS;
            ControlVoiceText.SetVoiceText(optionBtn, Resources.COM_SID_OPTIONS);
            if (Global.GetInstance().IsReversed == true)
            {
                Logger.E("FootView optionBtn is reversed: true");
                optionBtn.Position = new Position(0, 20);
            }
            else
            {
                optionBtn.Position = new Position(730, 20);
            }
            optionBtn.PivotPoint = PivotPoint.Center;
            optionBtn.PositionUsesPivotPoint = false;
            optionBtn.Size2D = new Size2D(350, 80);
            optionBtn.Name = "Options";
            optionBtn.Focusable = true;
            optionBtn.ClickedEvent += onButtonClicked;
            optionBtn.FocusGained += button_FocusGained;
            optionBtn.EnlargeType = EnlargeType.Small;
            buttonView.Add(optionBtn);

            Logger.E("[FootView CreateUSBButton! end]");
            StreamLineLog.End(19u);
        }

        /// <summary>
        /// Creates filter and options for DLNA. Normal X values are 365 and 730; reversed X is
        /// BtnViewWidth - 350 - x, so each button's right edge ends x from the row's right end.
        /// </summary>
        private void createDLNAButton()
        {
            Logger.E("[FootView] CreateUSBButton!");

            filterBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");

            filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + Resources.COM_SID_ALL;
            ControlVoiceText.SetVoiceText(filterBtn, Resources.COM_SID_FILTER_BY);
            if (Global.GetInstance().IsReversed == true)
            {
                filterBtn.Position = new Position(OSDDefines.BtnViewWidth - 350 - 365, 20);
            }
            else
            {
                filterBtn.Position = new Position(365, 20);
            }

            filterBtn.PivotPoint = PivotPoint.Center;
            filterBtn.PositionUsesPivotPoint = false;
            filterBtn.Size2D = new Size2D(350, 80);
            filterBtn.Name = "FilterBy";
            filterBtn.Focusable = true;
            filterBtn.ClickedEvent += onButtonClicked;
            filterBtn.FocusGained += button_FocusGained;
            buttonView.Add(filterBtn);

            optionBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");

            optionBtn.Text = Resources.COM_SID_OPTIONS;
            ControlVoiceText.SetVoiceText(optionBtn, Resources.COM_SID_OPTIONS);
            if (Global.GetInstance().IsReversed == true)
            {
                optionBtn.Position = new Position(OSDDefines.BtnViewWidth - 350 - 730, 20);
            }
            else
            {
                optionBtn.Position = new Position(730, 20);
            }
            optionBtn.PivotPoint = PivotPoint.Center;
            optionBtn.PositionUsesPivotPoint = false;
            optionBtn.Size2D = new Size2D(350, 80);
            optionBtn.Name = "Options";
            optionBtn.Focusable = true;
            optionBtn.ClickedEvent += onButtonClicked;
            optionBtn.FocusGained += button_FocusGained;
            buttonView.Add(optionBtn);
        }

        /// <summary>
        /// Creates only the options button, with a black background at alpha 0.1; its voice text is
        /// taken from the button's own text after that text is set.
        /// </summary>
        private void createSmartViewButton()
        {
            Logger.E("[FootView] createSmartViewButton");
            optionBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");

            optionBtn.Text = Resources.COM_SID_OPTIONS;
            if (Global.GetInstance().IsReversed == true)
            {
                optionBtn.Position = new Position(OSDDefines.BtnViewWidth - 350 - 730, 20);
            }
            else
            {
                optionBtn.Position = new Position(730, 20);
            }
            optionBtn.PivotPoint = PivotPoint.Center;
            optionBtn.PositionUsesPivotPoint = false;
            optionBtn.Size2D = new Size2D(350, 80);
            optionBtn.BackgroundColor = new Color(0, 0, 0, 0.1f);
            optionBtn.Name = "Options";
            optionBtn.Focusable = true;
            optionBtn.ClickedEvent += onButtonClicked;
            optionBtn.FocusGained += button_FocusGained;

            ControlVoiceText.SetVoiceText(optionBtn, optionBtn.Text);

            buttonView.Add(optionBtn);

        }

        /// <summary>
        /// Adds the filter button only when the DeviceProvider check on the PTP address and bus
        /// passes; options is always created, at x 730 in both layouts.
        /// </summary>
        private void createPTPButton()
        {
            Logger.E("[FootView] createPTPButton");

            if (DeviceProvider.GetInstance().IsGear360(LaunchParamters.GetInstance().PtpAddress,
                                                      LaunchParamters.GetInstance().PtpBus))
            {
                filterBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");

                filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + Resources.COM_SID_ALL;
                if (Global.GetInstance().IsReversed == true)
                {
                    filterBtn.Position = new Position(OSDDefines.BtnViewWidth - 350 - 365, 20);
                }
                else
                {
                    filterBtn.Position = new Position(365, 20);
                }
                filterBtn.PivotPoint = PivotPoint.Center;
                filterBtn.PositionUsesPivotPoint = false;
                filterBtn.Size2D = new Size2D(350, 80);
                filterBtn.Name = "FilterBy";
                filterBtn.Focusable = true;
                filterBtn.ClickedEvent += onButtonClicked;
                filterBtn.FocusGained += button_FocusGained;
                ControlVoiceText.SetVoiceText(filterBtn, Resources.COM_SID_FILTER_BY);
                buttonView.Add(filterBtn);
            }

            optionBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");

            optionBtn.Text = Resources.COM_SID_OPTIONS;
            optionBtn.Position = new Position(730, 20);

            optionBtn.PivotPoint = PivotPoint.Center;
            optionBtn.PositionUsesPivotPoint = false;
            optionBtn.Size2D = new Size2D(350, 80);
            optionBtn.BackgroundColor = new Color(0, 0, 0, 0.1f);
            optionBtn.Name = "Options";
            optionBtn.Focusable = true;
            optionBtn.ClickedEvent += onButtonClicked;
            optionBtn.FocusGained += button_FocusGained;
            ControlVoiceText.SetVoiceText(optionBtn, optionBtn.Text);
            buttonView.Add(optionBtn);

        }

        /// <summary>
        /// Sets explicit left/right focus links through SAFFocusMgr for a device type. Linked pairs
        /// follow the on-screen order, so reversal swaps which direction leads where; buttons that
        /// should not move sideways get self-links, and the outer ends of the row get no rule.
        /// Unknown types use the three-button chain with a null check on each button.
        /// </summary>
        private void setFocusRule(int deviceType)
        {
            Logger.E("[FootView]setFocusRule deviceType = " + deviceType);

            if (deviceType == Global.USBDEVICE
                || deviceType == Global.USBIMAGEDEVICE
                || deviceType == Global.USBVIDEODEVICE)
            {
                // Reversed USB order on screen is options, sort, filter, so Left goes filter to
                // sort to options and Right goes back.
                if (Global.GetInstance().IsReversed == true)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, sortBtn);

                    SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, optionBtn);
                    SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, filterBtn);

                    SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, sortBtn);
                }
                else
                {

                    SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, sortBtn);

                    SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, filterBtn);
                    SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, optionBtn);

                    SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, sortBtn);
                }
            }
            else if (deviceType == Global.DLNADEVICE)
            {
                // DLNA links only filter and options, in on-screen order.
                if (Global.GetInstance().IsReversed == true)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, optionBtn);

                    SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, filterBtn);
                }
                else
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, optionBtn);

                    SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, filterBtn);
                }
            }
            else if (deviceType == Global.ALLSHAREDEVICE
                     || deviceType == Global.INTERFACEDEVICE)
            {
                // Each remaining button is linked to itself; filter gets only a Right self-link.
                if (optionBtn != null)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, optionBtn);
                    SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, optionBtn);
                }

                if (filterBtn != null)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, filterBtn);
                }
                if (sortBtn != null)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, sortBtn);
                    SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, sortBtn);
                }
            }
            else if (deviceType == Global.PTPDEVICE)
            {
                if (DeviceProvider.GetInstance().IsGear360(LaunchParamters.GetInstance().PtpAddress,
                                                          LaunchParamters.GetInstance().PtpBus))
                {
                    if (filterBtn != null)
                    {
                        if (Global.GetInstance().IsReversed == true)
                        {
                            SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, optionBtn);

                            SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, filterBtn);
                        }
                        else
                        {

                            SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, optionBtn);

                            SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, filterBtn);
                        }
                    }

                    if (sortBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, sortBtn);
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, sortBtn);
                    }
                }
                else
                {
                    // Without the filter-capable PTP layout, options gets a self-link on one side
                    // only: Right when reversed, Left otherwise.
                    if (optionBtn != null)
                    {
                        if (Global.GetInstance().IsReversed == true)
                        {
                            SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, optionBtn);
                        }
                        else
                        {
                            SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, optionBtn);
                        }
                    }

                    if (filterBtn != null)
                    {
                        if (Global.GetInstance().IsReversed == true)
                        {
                            SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, filterBtn);
                        }
                        else
                        {
                            SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, filterBtn);
                        }
                    }

                    if (sortBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, sortBtn);
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, sortBtn);
                    }
                }
            }
            else
            {
                Logger.E("[FootView]setFocusRule devicetype is not defined");
                if(Global.GetInstance().IsReversed == true)
                {
                    if (filterBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Left, sortBtn);
                    }

                    if (sortBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, optionBtn);
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, filterBtn);
                    }

                    if (optionBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Right, sortBtn);
                    }
                }
                else
                {
                    if (filterBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(filterBtn, View.FocusDirection.Right, sortBtn);
                    }

                    if (sortBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Left, filterBtn);
                        SAFFocusMgr.GetInstance().SetNextItemRule(sortBtn, View.FocusDirection.Right, optionBtn);
                    }

                    if (optionBtn != null)
                    {
                        SAFFocusMgr.GetInstance().SetNextItemRule(optionBtn, View.FocusDirection.Left, sortBtn);
                    }
                }

            }
        }

        /// <summary>
        /// Creates the button container and attaches it before any button factory runs, since each
        /// factory adds to buttonView. Reversed X is SCREEN_W - BtnViewWidth - BtnViewPosX + 100
        /// with Y fixed at 940, while the normal layout uses BtnViewPosX and BtnViewPosY. Unknown
        /// device types get an empty row and setFocusRule's default branch.
        /// </summary>
        private void createBt(int deviceType)
        {
            buttonView = new View();

            buttonView.Size2D = new Size2D(OSDDefines.BtnViewWidth, OSDDefines.BtnViewHeight);
            if (Global.GetInstance().IsReversed == true)
            {
                Logger.E("[FootView] createBt reversed: true");
                buttonView.Position = new Position(OSDDefines.SCREEN_W - OSDDefines.BtnViewWidth- OSDDefines.BtnViewPosX+100, 940);

            }
            else
            {
                buttonView.Position = new Position(OSDDefines.BtnViewPosX, OSDDefines.BtnViewPosY);
            }
            buttonView.ParentOrigin = ParentOrigin.TopLeft;
            buttonView.PivotPoint = ParentOrigin.TopLeft;
            // Key events handled here come through buttonView, the parent of all buttons.
            buttonView.KeyEvent += onKeyEvent;
            parentView.Add(buttonView);

            switch (deviceType)
            {
                case Global.USBDEVICE:
                case Global.USBIMAGEDEVICE:
                case Global.USBVIDEODEVICE:
                    createUSBButton();
                    break;
                case Global.DLNADEVICE:
                    createDLNAButton();
                    break;
                case Global.ALLSHAREDEVICE:
                case Global.INTERFACEDEVICE:
                    createSmartViewButton();
                    break;
                case Global.PTPDEVICE:
                    createPTPButton();
                    break;
            }

            Logger.E("[FootView] setFocusRule 1");
            setFocusRule(deviceType);
            Logger.E("[FootView] setFocusRule 2");
        }

        /// <summary>
        /// Creates the options button the way createUSBButton does, at x 730, or 0 when reversed;
        /// UpdateButton calls it when switching to a type whose options button does not exist yet.
        /// </summary>
        private void createOptionButton()
        {
            optionBtn = new DropdownButton("C_ButtonDropdown_WhiteUp");

            optionBtn.Text = Resources.COM_SID_OPTIONS;
            ControlVoiceText.SetVoiceText(optionBtn, Resources.COM_SID_OPTIONS);
            if (Global.GetInstance().IsReversed == true)
            {
                Logger.E("FootView optionBtn is reversed: true");
                optionBtn.Position = new Position(0, 20);
            }
            else
            {
                optionBtn.Position = new Position(730, 20);
            }
            optionBtn.PivotPoint = PivotPoint.Center;
            optionBtn.PositionUsesPivotPoint = false;
            optionBtn.Size2D = new Size2D(350, 80);
            optionBtn.Name = "Options";
            optionBtn.Focusable = true;
            optionBtn.ClickedEvent += onButtonClicked;
            optionBtn.FocusGained += button_FocusGained;
            optionBtn.EnlargeType = EnlargeType.Small;
            buttonView.Add(optionBtn);
        }

        /// <summary>
        /// On focus, raises the named button to the top among its siblings and speaks its text with
        /// Tts. A sender that is not a Button, or a button without a name, returns before anything
        /// is spoken.
        /// </summary>
        private void button_FocusGained(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button == null)
            {
                Logger.E("[FootView]button_FocusGained button is null, return");
                return;
            }
            Logger.E("[FootView]button_FocusGained button Text= " + button.Text);
            Logger.E("[FootView]button_FocusGained button Name= " + button.Name);
            if (string.IsNullOrEmpty(button.Name))
            {
                Logger.E("There is no button");
                return;
            }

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

            voiceText = button.Text;
            Tts.Play(voiceText);
        }

        /// <summary>
        /// Moves focus from the focused button to the visible grid item whose horizontal midpoint
        /// is nearest to a point 150 right of the button's screen X (1920 * 0.15625 / 2 = 150).
        /// Returns true only when a candidate was found and passed to SetFoucsItemIndex; a missing
        /// grid list or view, no candidate, or any exception gives false.
        /// </summary>
        private bool findFocusPosAndSetFocus()
        {
            Logger.E("[FootView] findFocusPosAndSetFocus");

            try
            {
                if (mainView.GetContentView().GetGridList() == null)
                {
                    Logger.E("[FootView] findFocusPosAndSetFocus gridList is null");
                    return false;
                }

                GridView gridView = mainView.GetContentView().GetGridList().GetList();
                if (gridView == null)
                {
                    Logger.E("[FootView] findFocusPosAndSetFocus gridView is null");
                    return false;
                }

                Logger.E("[FootView] to find the nearest item and set focus on it");

                int startGroupIndex, startItemIndex, endGroupIndex, endItemIndex;
                // Gives the first and last visible group and item indices; only items in that
                // range are considered.
                gridView.GetOnscreenRange(out startGroupIndex, out startItemIndex, out endGroupIndex, out endItemIndex);

                var buttonName = SAFFocusMgr.GetInstance().GetFocus().Name;
                var buttonScreenPosition = 0.0f;
                Logger.E("[FootView] findFocusPosAndSetFocus buttonName: " + buttonName);
                // A focused view whose name is none of the three buttons leaves
                // buttonScreenPosition at 0.
                if (buttonName.Equals("FilterBy"))
                {
                    buttonScreenPosition = filterBtn.ScreenPosition.X;
                }
                else if (buttonName.Equals("SortBy"))
                {
                    buttonScreenPosition = sortBtn.ScreenPosition.X;
                }
                else if (buttonName.Equals("Options"))
                {
                    buttonScreenPosition = optionBtn.ScreenPosition.X;
                }

                // Once an odd index above 0 has been seen, even indices are skipped. Starting at
                // 2: 2 is considered, 3 sets the flag and is considered, 4 is skipped, 5 is
                // considered.
                bool breachedFocusableBorder = false;
                int focusItemIndex = -1;
                int focusGroupIndex = -1;
                // Starting at 3000 means a candidate 3000 or more away is never picked.
                double minDistance = 3000;

                var screenWidth = 1920;
                int[] gridGroupBorder = mainView.GetContentView().GetGridList().GetgridGroupBorder();
                int curGroupItemCount = 0;
                int itemIndex = 0;
                double itemScreenPosition = 0.0;
                double distance = 0.0;

                Logger.E("[FootView] findFocusPosAndSetFocus startGroupIndex: " + startGroupIndex);

                // When the current sort text is the title entry, only group 0 is scanned, from
                // startItemIndex to endItemIndex; other sorts walk every visible group.
                if ((Global.GetInstance().getSortText())[mainView.GetFootView().SortByLastIndex] == Resources.COM_SID_TITLE)
                {
                    Logger.E("[FootView] findFocusPosAndSetFocus sort by title");
                    itemIndex = startItemIndex;
                    while (itemIndex < endItemIndex + 1)
                    {
                        if (!breachedFocusableBorder && itemIndex > 0 && itemIndex % 2 == 1)
                        {
                            breachedFocusableBorder = true;
                        }
                        if (breachedFocusableBorder && itemIndex % 2 == 0)
                        {
                            itemIndex++;
                            continue;
                        }

                        // Index 0 is a candidate only when it is the last visible item.
                        if (itemIndex == 0 && endItemIndex > 0)
                        {
                            itemIndex++;
                            continue;
                        }

                        Logger.E("[FootView] findFocusPosAndSetFocus groupIndex: 0, itemIndex:" + itemIndex);
                        // Reversed: the X comes from the loaded item view cast to ImageItem and
                        // truncated to int; otherwise the grid reports the item's screen position.
                        if (Global.GetInstance().IsReversed == true)
                        {
                            ImageItem item = gridView.GetLoadedItemView(0, itemIndex) as ImageItem;
                            itemScreenPosition = (int)item.ScreenPosition.X;
                        }
                        else
                        {
                            itemScreenPosition = gridView.GetItemScreenPosition(0, itemIndex).X;
                        }

                        // Items whose span x to x + 218 leaves the 0..1920 screen are not
                        // candidates: x 1750 gives 1968 and is skipped.
                        if (itemScreenPosition + 218 > screenWidth || itemScreenPosition < 0)
                        {
                            itemIndex++;
                            continue;
                        }
                        // Absolute distance between the item midpoint x + 109 and the button
                        // point: item at 400 and button at 200 give 509 against 350, a distance of
                        // 159.
                        distance = itemScreenPosition + 109 < buttonScreenPosition + screenWidth * 0.15625 / 2 ?
                                        buttonScreenPosition + screenWidth * 0.15625 / 2 - (itemScreenPosition + 109) :
                                        itemScreenPosition + 109 - (buttonScreenPosition + screenWidth * 0.15625 / 2);

                        Logger.E("[FootView] findFocusPosAndSetFocus distance:" + distance);
                        // On a tie, only an odd index replaces the current choice.
                        if (distance < minDistance || (distance == minDistance && itemIndex % 2 == 1))
                        {
                            minDistance = distance;
                            focusItemIndex = itemIndex;
                            focusGroupIndex = 0;
                        }

                        itemIndex++;
                    }
                    // In the title-sorted case the bound for the final check is the last visible
                    // item index plus one.
                    curGroupItemCount = endItemIndex + 1;
                }
                else
                {
                    Logger.E("[FootView] findFocusPosAndSetFocus sort by not title");
                    // breachedFocusableBorder is not reset between groups, so once it is set, even
                    // indices are skipped in every later group too.
                    for (int groupIndex = startGroupIndex; groupIndex < endGroupIndex + 1; groupIndex++)
                    {
                        itemIndex = 0;
                        curGroupItemCount = gridView.GetItemCount(groupIndex);
                        // The first group starts at startItemIndex, and the last group stops at
                        // endItemIndex, so partly visible groups are cut to their visible items.
                        if (groupIndex == startGroupIndex)
                        {
                            itemIndex = startItemIndex;
                        }
                        if (groupIndex == endGroupIndex)
                        {
                            curGroupItemCount = endItemIndex + 1;
                        }

                        Logger.E("[FootView] data case findFocusPosAndSetFocus curGroupItemCount:" + curGroupItemCount);

                        while (itemIndex < curGroupItemCount)
                        {
                            Logger.E("[FootView] sortBy not title findFocusPosAndSetFocus groupIndex:" + groupIndex + ", itemIndex:" + itemIndex);
                            if (!breachedFocusableBorder && itemIndex > 0 && itemIndex % 2 == 1)
                            {
                                breachedFocusableBorder = true;
                            }
                            if (breachedFocusableBorder && itemIndex % 2 == 0)
                            {
                                itemIndex++;
                                continue;
                            }

                            if (Global.GetInstance().IsReversed == true)
                            {
                                ImageItem item = gridView.GetLoadedItemView(groupIndex, itemIndex) as ImageItem;
                                itemScreenPosition = (int)item.ScreenPosition.X;
                            }
                            else
                            {
                                itemScreenPosition = gridView.GetItemScreenPosition(groupIndex, itemIndex).X;
                            }

                            if (itemScreenPosition + 218 > screenWidth || itemScreenPosition < 0)
                            {
                                itemIndex++;
                                continue;
                            }
                            distance = itemScreenPosition + 109 < buttonScreenPosition + screenWidth * 0.15625 / 2 ?
                                        buttonScreenPosition + screenWidth * 0.15625 / 2 - (itemScreenPosition + 109) :
                                        itemScreenPosition + 109 - (buttonScreenPosition + screenWidth * 0.15625 / 2);
                            Logger.E("[FootView] setFocusIndexOfGridlist distance:" + distance);

                            if (distance < minDistance || (distance == minDistance && itemIndex % 2 == 1))
                            {
                                minDistance = distance;
                                focusItemIndex = itemIndex;
                                focusGroupIndex = groupIndex;
                            }

                            itemIndex++;
                        }
                    }
                    // Bound for the final check: the chosen group's item count, or focusItemIndex
                    // + 1 when that group is 0, which admits the chosen index.
                    curGroupItemCount = gridView.GetItemCount(focusGroupIndex);
                    if (focusGroupIndex == 0)
                    {
                        curGroupItemCount = focusItemIndex + 1;
                    }

                }

                Logger.E("[FootView] findFocusPosAndSetFocus focusGroupIndex:" + focusGroupIndex
                            + ", focusItemIndex:" + focusItemIndex);
                // Both indices must have been set by a candidate and the item must lie inside the
                // bound.
                if (focusGroupIndex > -1 && focusItemIndex > -1
                    && focusItemIndex < curGroupItemCount)
                {
                    Logger.E("[FootView] findFocusPosAndSetFocus setFocusItemIndex: " + focusItemIndex
                             + ", focusGroupIndex: " + focusGroupIndex);

                    gridView.SetFoucsItemIndex(focusItemIndex, focusGroupIndex);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.E("[FootView] findFocusPosAndSetFocus error:" + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// A Back press triggers FootviewReturn and consumes the key. An Up press tries to move
        /// focus into the grid, but the method returns false in both outcomes, so the key is not
        /// consumed. Key releases and other keys are not handled.
        /// </summary>
        private bool onKeyEvent(object sender, View.KeyEventArgs e)
        {
            Logger.E("[FootView] onKeyEvent  key name:" + e.Key.KeyPressedName);
            Logger.E("[FootView] onKeyEvent  key state:" + e.Key.State);

            if (e.Key.State == Key.StateType.Down && "XF86Back" == e.Key.KeyPressedName)
            {
                EventMediator.Trigger("FootviewReturn", null);
                return true;
            }

            if (e.Key.State == Key.StateType.Down && "Up" == e.Key.KeyPressedName)
            {
                Logger.E("[FootView] setFocusIndexOfGridlist <<<");

                if (findFocusPosAndSetFocus() == true)
                {
                    Logger.E("[FootView] set focus successful");
                }
                else
                {
                    Logger.E("[FootView] not find the index");
                    return false;
                }
            }

            return false;
        }

        private void Update(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Opens the popup for the clicked button through Router, parented to MainView's popup
        /// background, with focusWidgetID set to the button name and the popup destroyed when
        /// closed. Afterwards a KPI log is sent with the path stack depth and device type string;
        /// an unknown button name sends it with empty name and id.
        /// </summary>
        private void onButtonClicked(object sender, DropdownButton.ClickEventArgs e)
        {
            var button = sender as Button;
            if (button == null)
            {
                Logger.E("[FootView] onButtonClicked, button is null, return");
                return;
            }

            string kpiLoggerName = "", kpiLoggerId = "";
            Logger.E("[FootView] onButtonClicked, button.Name =" + button.Name);
            if (button.Name.Equals("FilterBy"))
            {
                kpiLoggerName = "OPEN_FILTER_OPTION";
                kpiLoggerId = "EV003";

                ViewInfo viewInfo = new ViewInfo();
                viewInfo.currentViewInfo.focusWidgetID = "FilterBy";
                viewInfo.navigateViewInfo.ParentView = mainView.GetPopupBgView();
                viewInfo.navigateViewInfo.ViewType = ViewType.Popup;
                viewInfo.navigateViewInfo.IsDestroyView = true;

                // Filter and sort popups receive a SubListInfo whose focusIndex is that list's own
                // saved index, plus both saved indices.
                SubListInfo subInfo = default(SubListInfo);
                subInfo.focusIndex = FilterByLastIndex;
                subInfo.filterByLastIndex = FilterByLastIndex;
                subInfo.sortByLastIndex = SortByLastIndex;
                viewInfo.navigateViewInfo.Parameter = subInfo;
                Router.GetInstance().Navigate("FilterByView", viewInfo);
            }
            else if (button.Name.Equals("SortBy"))
            {
                kpiLoggerName = "OPEN_SORT_OPTION";
                kpiLoggerId = "EV005";

                ViewInfo viewInfo = new ViewInfo();
                viewInfo.currentViewInfo.focusWidgetID = "SortBy";
                viewInfo.navigateViewInfo.ParentView = mainView.GetPopupBgView();
                viewInfo.navigateViewInfo.ViewType = ViewType.Popup;
                viewInfo.navigateViewInfo.IsDestroyView = true;

                SubListInfo subInfo = default(SubListInfo);
                subInfo.focusIndex = SortByLastIndex;
                subInfo.filterByLastIndex = FilterByLastIndex;
                subInfo.sortByLastIndex = SortByLastIndex;
                viewInfo.navigateViewInfo.Parameter = subInfo;
                Router.GetInstance().Navigate("SortView", viewInfo);
            }
            else if (button.Name.Equals("Options"))
            {
                kpiLoggerName = "OPEN_OPTION";
                kpiLoggerId = "EV007";

                ViewInfo viewInfo = new ViewInfo();
                viewInfo.currentViewInfo.focusWidgetID = "Options";
                viewInfo.navigateViewInfo.ParentView = mainView.GetPopupBgView();
                viewInfo.navigateViewInfo.ViewType = ViewType.Popup;
                viewInfo.navigateViewInfo.IsDestroyView = true;

                // Options receives JSON instead: USB device count, both saved indices, content
                // count and the view model's ContentType, which FilterByLastIndex keeps equal to
                // the filter index.
                int usbCount = footViewmodel.UsbDeviceCount;
                JsonData parentData = new JsonData();
                parentData["usbCount"] = usbCount;
                parentData["filterByLastIndex"] = FilterByLastIndex;
                parentData["sortByLastIndex"] = SortByLastIndex;
                parentData["contentcount"] = footViewmodel.ContentCount;
                parentData["contentViewType"] = footViewmodel.ContentType;
                viewInfo.navigateViewInfo.Parameter = parentData;
                Router.GetInstance().Navigate("OptionView", viewInfo);
            }

            String deviceType = Global.GetInstance().getDeviceTypeString(LaunchParamters.GetInstance().DeviceType);
            Logger.I("[FootView] onButtonClicked deviceType: " + deviceType);
            string mylogText = "depth=" + Global.GetInstance().GetPathStackDepth() + "; dv=" + deviceType;
            KpiLogger.Instance.Send(kpiLoggerName, kpiLoggerId, mylogText);
        }

        /// <summary>
        /// Relabels the filter button, and for the USB and USB image types also the sort button,
        /// from the saved indices. Device types are read from LaunchParamters; the all-share,
        /// interface and PTP types return at once, and the USB video and DLNA types relabel only
        /// the filter.
        /// </summary>
        public void BixbyUpdateBtnText()
        {
            if (LaunchParamters.GetInstance().DeviceType == Global.ALLSHAREDEVICE
                || LaunchParamters.GetInstance().DeviceType == Global.INTERFACEDEVICE
                || LaunchParamters.GetInstance().DeviceType == Global.PTPDEVICE)
            {
                return;
            }

            var filterStrings = Global.GetInstance().getFilterByText();
            Logger.E("[FootView] BixbyUpdateBtnText, FilterByLastIndex =" + FilterByLastIndex);
            filterBtn.Text = Resources.COM_SID_FILTER_BY + " : " + filterStrings[FilterByLastIndex];
            ControlVoiceText.SetVoiceText(filterBtn, Resources.COM_SID_FILTER_BY);
            if (LaunchParamters.GetInstance().DeviceType == Global.USBDEVICE
                || LaunchParamters.GetInstance().DeviceType == Global.USBIMAGEDEVICE)
            {
                var sortStrings = Global.GetInstance().getSortText();
                Logger.E("[FootView] BixbyUpdateBtnText, SortByLastIndex =" + SortByLastIndex);
                sortBtn.Text = Resources.TV_SID_SORT_BY + " : " + sortStrings[SortByLastIndex];
                ControlVoiceText.SetVoiceText(sortBtn, Resources.TV_SID_SORT_BY);
            }
        }

        /// <summary>
        /// Opens the filter, sort or options popup for a voice command after hiding all popups.
        /// Navigation matches onButtonClicked, except that no KPI log is sent and the options JSON
        /// also carries the options button's screen x, y, w and h; an unrecognized command opens
        /// nothing.
        /// </summary>
        private void voiceControlBtnCmd(string cmd)
        {
            Logger.E("[FootView] voiceControlBtnCmd, cmd =" + cmd);

            EventMediator.Trigger("HidePopup", null);//Hide all popup
            Logger.E("Hide all popup");

            if (cmd.Equals(Resources.UID_FILTER))
            {
                Logger.E("[FootView] voiceControlBtnCmd, to create filter by view, cmd: " + cmd);

                ViewInfo viewInfo = new ViewInfo();
                viewInfo.currentViewInfo.focusWidgetID = "FilterBy";
                viewInfo.navigateViewInfo.ParentView = mainView.GetPopupBgView();
                viewInfo.navigateViewInfo.ViewType = ViewType.Popup;
                viewInfo.navigateViewInfo.IsDestroyView = true;

                SubListInfo subInfo = default(SubListInfo);
                subInfo.focusIndex = FilterByLastIndex;
                subInfo.filterByLastIndex = FilterByLastIndex;
                subInfo.sortByLastIndex = SortByLastIndex;
                viewInfo.navigateViewInfo.Parameter = subInfo;
                Router.GetInstance().Navigate("FilterByView", viewInfo);
            }
            else if (cmd.Equals(Resources.UID_SORT))
            {
                Logger.E("[FootView] voiceControlBtnCmd, to create sort by view, cmd: " + cmd);
                ViewInfo viewInfo = new ViewInfo();
                viewInfo.currentViewInfo.focusWidgetID = "SortBy";
                viewInfo.navigateViewInfo.ParentView = mainView.GetPopupBgView();
                viewInfo.navigateViewInfo.ViewType = ViewType.Popup;
                viewInfo.navigateViewInfo.IsDestroyView = true;

                SubListInfo subInfo = default(SubListInfo);
                subInfo.focusIndex = SortByLastIndex;
                subInfo.filterByLastIndex = FilterByLastIndex;
                subInfo.sortByLastIndex = SortByLastIndex;
                viewInfo.navigateViewInfo.Parameter = subInfo;
                Router.GetInstance().Navigate("SortView", viewInfo);
            }
            else if (cmd.Equals(Resources.UID_OPTIONS))
            {
                Logger.E("[FootView] voiceControlBtnCmd, to create option view, cmd: " + cmd);
                ViewInfo viewInfo = new ViewInfo();
                viewInfo.currentViewInfo.focusWidgetID = "Options";
                viewInfo.navigateViewInfo.ParentView = mainView.GetPopupBgView();
                viewInfo.navigateViewInfo.ViewType = ViewType.Popup;
                viewInfo.navigateViewInfo.IsDestroyView = true;

                int usbCount = footViewmodel.UsbDeviceCount;
                JsonData parentData = new JsonData();
                parentData["usbCount"] = usbCount;
                parentData["x"] = (int)optionBtn.ScreenPosition.X;
                parentData["y"] = (int)optionBtn.ScreenPosition.Y;
                parentData["w"] = (int)optionBtn.ScreenPosition.Width;
                parentData["h"] = (int)optionBtn.ScreenPosition.Height;
                parentData["filterByLastIndex"] = FilterByLastIndex;
                parentData["sortByLastIndex"] = SortByLastIndex;
                parentData["contentcount"] = footViewmodel.ContentCount;
                parentData["contentViewType"] = footViewmodel.ContentType;
                viewInfo.navigateViewInfo.Parameter = parentData;
                Router.GetInstance().Navigate("OptionView", viewInfo);
            }
        }

        /// <summary>
        /// Maps a voice command id either to a popup command, handed straight to
        /// voiceControlBtnCmd, or to a localized filter or sort label. A label is applied only when
        /// the matching button exists and is visible. Popup commands leave cmdState at its default,
        /// so the branch below only logs; an unknown id keeps the previous selectText and does
        /// nothing.
        /// </summary>
        private void onVoiceCmdBtnSelection(object o)
        {
            String cmdType = (String)o;
            String cmdState = "no cmd for filter or sort Btn";

            Logger.E("[FootView]onVoiceCmdBtnSelection type = " + cmdType);
            if (cmdType.Equals(Resources.UID_FILTER) || cmdType.Equals(Resources.UID_SORT) || cmdType.Equals(Resources.UID_OPTIONS))
            {
                selectText = cmdType;
                voiceControlBtnCmd(selectText);
            }
            else if (cmdType.Equals(Resources.UID_FILTER_BY_ALL))
            {
                selectText = Resources.COM_SID_ALL;
                cmdState = "voice cmd for filter btn";
            }
            else if (cmdType.Equals(Resources.UID_FILTER_BY_VIDEOS))
            {
                selectText = Resources.COM_SID_VIDEOS;
                cmdState = "voice cmd for filter btn";
            }
            else if (cmdType.Equals(Resources.UID_FILTER_BY_MUSIC))
            {
                selectText = Resources.COM_TV_SID_MUSIC;
                cmdState = "voice cmd for filter btn";
            }
            else if (cmdType.Equals(Resources.UID_FILTER_BY_PHOTOS))
            {
                selectText = Resources.COM_SID_PHOTOS;
                cmdState = "voice cmd for filter btn";
            }
            else if (cmdType.Equals(Resources.UID_FILTER_BY_RECORDED_TV))
            {
                selectText = Resources.COM_RECORDED_KR_CONTENT;
                cmdState = "voice cmd for filter btn";
            }
            else if (cmdType.Equals(Resources.UID_SORT_BY_TITLE))
            {
                selectText = Resources.COM_SID_TITLE;
                cmdState = "voice cmd for sort btn";
            }
            else if (cmdType.Equals(Resources.UID_SORT_BY_DATE))
            {
                selectText = Resources.COM_SID_DATE;
                cmdState = "voice cmd for sort btn";
            }
            else if (cmdType.Equals(Resources.UID_SORT_BY_CHANNEL))
            {
                // Channel sort uses Resources.UID_M_M_CHANNEL as its label, the same value the
                // voice filter and sort handlers compare sort texts against.
                selectText = Resources.UID_M_M_CHANNEL;
                cmdState = "voice cmd for sort btn";
            }
            

            Logger.E("[FootView]onVoiceCmdBtnSelection selectText: " + selectText);
            Logger.E("[FootView]onVoiceCmdBtnSelection cmdState: " + cmdState);
            // cmdState decides which button must be present and visible before the label is
            // applied.
            if (cmdState.Equals("voice cmd for filter btn"))
            {
                Logger.E("[FootView]onVoiceCmdBtnSelection for filter button");
                if (null == filterBtn)
                {
                    Logger.E("filter button is null, not need a response");
                }
                else
                {
                    if (filterBtn.Visibility == false)
                    {
                        Logger.E("filter button is hide, not need a response");
                    }
                    else
                    {
                        onVoiceControlFilerChange(selectText);
                    }
                }
            }
            else if (cmdState.Equals("voice cmd for sort btn"))
            {
                Logger.E("[FootView]onVoiceCmdBtnSelection voice cmd for sort button");
                if (null == sortBtn)
                {
                    Logger.E("sort button is null, not need a response");
                }
                else
                {
                    if (sortBtn.Visibility == false)
                    {
                        Logger.E("sort button is hide, not need a response");
                    }
                    else
                    {
                        onVoiceControlSortChange(selectText);
                    }
                }
            }
            else
            {
                Logger.E("onVoiceCmdBtnSelection cmdState is null");
            }

        }

        /// <summary>
        /// Turns a filter label into a filter index and a content page name, then navigates to that
        /// page replacing history. It stops when the label is empty, unknown to getFilterIndex, or
        /// equal to the current filter text. Labels other than the five known ones keep
        /// AllContentView as the page.
        /// </summary>
        private void onVoiceControlFilerChange(object o)
        {
            String text = (String)o;
            if (String.IsNullOrEmpty(text))
            {
                Logger.E("[FootView]onVoiceControlFilerChange type is null, return");
                return;
            }

            int index = -1;
            String getPageType = "AllContentView";
            Logger.E("[FootView]onVoiceControlFilerChange type = " + text);

            if (text.Equals(Resources.COM_SID_ALL))
            {
                getPageType = "AllContentView";
            }
            else if (text.Equals(Resources.COM_SID_VIDEOS))
            {
                getPageType = "VideoContentView";
            }
            else if (text.Equals(Resources.COM_SID_PHOTOS))
            {
                getPageType = "PhotoContentView";
            }
            else if (text.Equals(Resources.COM_TV_SID_MUSIC))
            {
                getPageType = "MusicContentView";
            }
            else if (text.Equals(Resources.COM_RECORDED_KR_CONTENT))
            {
                getPageType = "RecordContentView";
            }


            index = Global.GetInstance().getFilterIndex(text);
            Logger.E("[FootView]onVoiceControlFilerChange selectIndex = " + index);
            if (index < 0)
            {
                Logger.E("[FootView] onVoiceControlFilerChange selectIndex < 0, return ");
                return;
            }

            // Popups are hidden after the index check but before the same-filter check, so
            // repeating the current filter still closes open popups.
            EventMediator.Trigger("HidePopup", null);//Hide all popup
            Logger.E("[FootView] onVoiceControlFilerChange Hide all popup, such as option view");

            String lastFilterString = Global.GetInstance().getFilterByText()[FilterByLastIndex];
            Logger.E("[FootView]onVoiceControlFilerChange lastFilter: " + lastFilterString);
            if (lastFilterString.Equals(text))
            {
                Logger.E("[onVoiceControlFilerChange] filter by Same index");
                return;
            }

            // FilterChange is announced before navigation, so the button label and
            // FilterByLastIndex change before the page is replaced.
            EventMediator.Trigger("FilterChange", index);
            if (index < 0)
            {
                Logger.E("index = "+index+" , return");
                return;
            }

            ViewInfo viewInfo = new ViewInfo();
            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfo.navigateViewInfo.IsReplaceHistory = true;
            viewInfo.navigateViewInfo.ViewType = Tizen.TV.Service.SAF.ViewType.Page;
            viewInfo.navigateViewInfo.IsDestroyView = true;

            // When channel sort is active and the new filter is not recorded content, the sort is
            // reset to index 0 on MainView's footer; only the field and label change, without a
            // SortChange event.
            String sortString = Global.GetInstance().getSortText()[SortByLastIndex];
            if (sortString.Equals(Resources.UID_M_M_CHANNEL))
            {
                if (!text.Equals(Resources.COM_RECORDED_KR_CONTENT))
                {
                    Logger.E("[FootView]onVoiceControlFilerChange FilterByLastIndex != 4 ");

                        Global.GetInstance().MainViewInstance.GetFootView().SortByLastIndex = 0;
                        var sortStrings = Global.GetInstance().getSortText();

                        if (Global.GetInstance().MainViewInstance.GetFootView().GetSortButton() != null)
                        {
                            Global.GetInstance().MainViewInstance.GetFootView().GetSortButton().Text = Resources.TV_SID_SORT_BY + " : " + sortStrings[0];
                        }
                }
                else
                {
                    Logger.E("enter to record content view ");
                }
            }
            else
            {
                Logger.E("sortByLastIndex != channel");
            }

            Router.GetInstance().Navigate(getPageType, viewInfo);
        }

        /// <summary>
        /// Turns a sort label into an index and applies it with SortChange after hiding popups; it
        /// stops on empty text, an unknown label, or the index already selected. Channel sort is
        /// applied only when the current filter is recorded content; otherwise an information popup
        /// page is opened and no SortChange is sent. Before each SortChange the content view's
        /// change-type flag is set.
        /// </summary>
        private void onVoiceControlSortChange(object o)
        {
            String text = (String)o;
            if (String.IsNullOrEmpty(text))
            {
                Logger.E("[FootView]onVoiceControlSortChange type is null, return");
                return;
            }
            
            Logger.E("onVoiceControlSortChange type = " + text);

            int index = Global.GetInstance().getSortIndex(text);
            Logger.E("[FootView] onVoiceControlSortChange selectIndex = " + index);
            if (index < 0)
            {
                Logger.E("[FootView] onVoiceControlSortChange non effective selectIndex");
                return;
            }

            EventMediator.Trigger("HidePopup", null);//Hide all popup

            Logger.E("[FootView] Hide all popup, such as sortBy view");

            if (SortByLastIndex == index)
            {
                Logger.E("[FootView] Sort View, same index");
                return;
            }

            String filterString = Global.GetInstance().getFilterByText()[FilterByLastIndex];

            Logger.E("[FootView] onVoiceControlSortChange filterString: " + filterString);
            if (!filterString.Equals(Resources.COM_RECORDED_KR_CONTENT))
            {
                Logger.E("[FootView] onVoiceControlSortChange filterByLastIndex: , selectIndex:" + index);
                if ((text.Equals(Resources.UID_M_M_CHANNEL)))
                {
                    Logger.E("sort type == channel, show popup info");
                    ViewInfo viewInfo = new ViewInfo();
                    viewInfo.currentViewInfo.focusWidgetID = "SortBy";
                    viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    viewInfo.navigateViewInfo.ViewType = Tizen.TV.Service.SAF.ViewType.Page;
                    viewInfo.navigateViewInfo.IsDestroyView = true;
                    // One-button information message with an OK button, opened as a page on
                    // MainView with the sort button as the focus target.
                    SubListInfo subInfo = default(SubListInfo);
                    subInfo.msgStyle = "oneButton";
                    subInfo.msgTitle = Resources.COM_TEXT_INFORMATION_P;
                    subInfo.msgContentText = Resources.TV_SID_SORT_BY_CH_NAME_FILTER_CAHNGE_FILTER_;
                    subInfo.msgDescription = "filteyBy is not Record, sortBy with channel event";
                    subInfo.btn1Text = Resources.COM_SID_OK;
                    viewInfo.navigateViewInfo.Parameter = subInfo;
                    Router.GetInstance().Navigate("CommonPopupView", viewInfo);
                }
                else
                {
                    Logger.E("focusIndex != channel && filterByLastIndex = ");
                }
            }
            else
            {
                Logger.E("[FootView]onVoiceControlSortChange filter =  record ");
            }

            // Covers every filter other than recorded content when the sort is not channel; the
            // else branch covers recorded content with any sort.
            if (!filterString.Equals(Resources.COM_RECORDED_KR_CONTENT) && !text.Equals(Resources.UID_M_M_CHANNEL))
            {
                Global.GetInstance().MainViewInstance.GetContentView().setChangeTypeFlag(true);
                EventMediator.Trigger("SortChange", index);

            }
            else if (filterString.Equals(Resources.COM_RECORDED_KR_CONTENT))
            {
                Global.GetInstance().MainViewInstance.GetContentView().setChangeTypeFlag(true);
                EventMediator.Trigger("SortChange", index);
            }
            Logger.E("[FootView] end onVoiceControlSortChange ");
        }
    }
}
