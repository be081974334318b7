/*
 * Shows a popup list of content filters over a parent view and turns a chosen entry into
 * navigation to the matching content view. RenderView reads the last filter and sort indices from
 * the SubListInfo parameter. It then runs createBg, which builds a dimmed full-screen background
 * and the filter panel, and createList, which fills the SAFOptionList from the global filter texts
 * and gives it focus. createBg must run first, because createList adds the list to filterbgView
 * and relies on filterByLength. A selection goes through OnOptionListKeyPressed, which records the
 * filters in Global, triggers "FilterChange" and navigates; the Back key and the "HidePopup" event
 * close the popup through Router.Back.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using Tizen.TV.NUI.ListView;
namespace org.tizen.mycontents
{
    public class FilterByView : IBaseView
	{
		/// <summary>
		/// Number of filter entries, set in createBg; it sets both the panel height and how many
		/// items the list gets.
		/// </summary>
		int filterByLength = 0;
		/// <summary>
		/// Sort index copied from SubListInfo; a value of 2 makes a selection reset the footer sort
		/// unless the target is the record view.
		/// </summary>
		public int sortByLastIndex = 0;
		/// <summary>
		/// Filter index active when the popup opened; it preselects the list item and detects a
		/// reselection of the same filter.
		/// </summary>
		public int filterByLastIndex = 0;
		string voiceText = "";
		private View parentView;
		private View bgView;
		View filterbgView;
		SubListInfo osd;
		SAFOptionList optList;
		DelegateCommand optionListClickedCmd;
		/// <summary>
		/// Makes only the first focus announcement of this instance include the heading and the
		/// item count.
		/// </summary>
		bool firstEnter = true;
		string[] filterByText;

		public FilterByView()
		{
			Logger.E("[FilterByView!]");

			// The subscription is removed only in DestroyView, so an instance that is never
			// destroyed stays subscribed.
			EventMediator.On("HidePopup", onHidePopup);
		}

		public void RenderView(ViewInfo viewInfo = null)
		{
			Logger.E("[FilterByView!] RenderView");
			// With no viewInfo nothing is built, so later ShowView, HideView or DestroyView calls
			// would hit null fields.
			if(viewInfo != null)
			{
				osd = (SubListInfo)viewInfo.navigateViewInfo.Parameter;
				filterByLastIndex = osd.filterByLastIndex;
				sortByLastIndex = osd.sortByLastIndex;
				parentView = viewInfo.navigateViewInfo.ParentView;
				parentView.RaiseToTop();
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
			// Requires that RenderView has built the list and background.
			optList.Hide();
			bgView.Hide();
		}

		public void DestroyView(ViewInfo viewInfo = null)
		{
			Logger.E("[FilterByView] DestroyView!");

			EventMediator.Remove("HidePopup", onHidePopup);

			// Tears down from the innermost view outward: list from panel, panel from background,
			// background from parent. Afterwards the fields are null, so Hide or HideView would
			// throw.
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
			filterByText = Global.GetInstance().getFilterByText();
			Logger.E("[FilterByView] createBg filterByText = " + filterByText);
			// Calls getFilterByText a second time; the length comes from this second result, while
			// the entries come from the first.
			filterByLength = Global.GetInstance().getFilterByText().Length;
			Logger.E("[FilterByView] createBg filterByLength = " + filterByLength);
			// The background is reused if it already exists, but a new filter panel is created on
			// every call.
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

			// Horizontal offset is 350 pixels for device types 4 and 7, and 0 for every other
			// type.
			int sideMenu = 0;
			if(LaunchParamters.GetInstance().DeviceType == 1 || LaunchParamters.GetInstance().DeviceType == 2)
			{
				sideMenu = 0;
			}
			else if(LaunchParamters.GetInstance().DeviceType == 4 || LaunchParamters.GetInstance().DeviceType == 7)
			{
				sideMenu = 350;
			}

			filterbgView = new View();
			// Height is 80 per item plus 55 of padding; for example, 4 filters give 375.
			filterbgView.Size2D = new Size2D(360, 80 * filterByLength + 40 + 15);
			if (Global.GetInstance().IsReversed) {
				// y = 960 - 80n - 49 keeps the bottom edge fixed: with 4 filters y = 591 and the
				// bottom is 591 + 375 = 966 for any count. The reversed layout mirrors x from the
				// right edge, and device types 4 and 7 move it another 15 pixels outward.
				filterbgView.Position = new Position(OSDDefines.SCREEN_W - 360 - (746 + sideMenu + 2) - 15, 960 - 80 * filterByLength - 40 - 9, 0);
				if(LaunchParamters.GetInstance().DeviceType == 4 || LaunchParamters.GetInstance().DeviceType == 7)
				{
					filterbgView.Position = new Position(OSDDefines.SCREEN_W - 360 - (746 + sideMenu + 2) - 15 - 15, 960 - 80 * filterByLength - 40 - 9, 0);
				}
			}
			else {
				// Non-reversed x is 748 + sideMenu; on device types 4 and 7 that is 1098, then
				// 1113 after the extra 15.
				filterbgView.Position = new Position(746 + sideMenu + 2, 960 - 80 * filterByLength - 40 - 9, 0);
				if(LaunchParamters.GetInstance().DeviceType == 4 || LaunchParamters.GetInstance().DeviceType == 7)
				{
					filterbgView.Position = new Position(746 + sideMenu + 2 + 15, 960 - 80 * filterByLength - 40 - 9, 0);
				}
			}
			filterbgView.ParentOrigin = ParentOrigin.TopLeft;
			filterbgView.PivotPoint = PivotPoint.TopLeft;

			bgView.Add(filterbgView);
		}

		private void createList()
		{
			Logger.E("[FilterByView] createList ");
			optList = new SAFOptionList("C_ListOption_White");
			optList.Name = "OptionList";
			optList.Size2D = new Size2D(356, 80 * filterByLength + 40 + 15);
			optList.PivotPoint = PivotPoint.TopLeft;
			// In UHD mode the list is shifted 730 pixels inside the panel, to the left when the
			// layout is reversed.
			if (Global.GetInstance().UHDFlag)
			{
				if (Global.GetInstance().IsReversed) {
					optList.Position = new Position(-730, 0, 0);
				} else {
					optList.Position = new Position(730, 0, 0);
				}
			}
			else
			{
				optList.Position = new Position(0, 0, 0);
			}
			optList.ItemHeight = 80;
			filterbgView.Add(optList);

			// Items are added in array order, so a list index equals a filterByText index, which
			// the event and key handlers rely on.
			for (int i = 0; i < filterByLength; i++) {
				optList.AddData(filterByText[i], null, null);
				Logger.E("[FilterByView] filterByText[i] = "+ filterByText[i]);
			}

			optList.Show();
			optList.Focusable = true;
			optList.OptionListEvent += OnOptionListEvent;
		    // Both the focus and the selection are set, so the previously applied filter is
		    // highlighted.
		    optList.lastFocusIndex = filterByLastIndex;
			Logger.E("FilterBy createList focus index:" + filterByLastIndex);
			optList.SelectItemIndex = filterByLastIndex;
			optionListClickedCmd = new DelegateCommand();
			optionListClickedCmd.ExecuteAction = OnOptionListKeyPressed;
			optList.BindCommand(optionListClickedCmd);
			optList.KeyPressedEvent += onKeyPressedEvent;
			optList.EnlargeType = EnlargeType.SizeLarge;
		    optList.RaiseToTop();
			// Taking focus routes remote keys to this list's handlers.
			SAFFocusMgr.GetInstance().SetFocus(optList);
		}

		void OnOptionListEvent(object o, ListEventArgs e)
		{
			Logger.E("[FilterByView]OnOptionListEvent e.EventType = " + e.EventType);
			switch (e.EventType)
			{
				case ListEventType.CurrentFocus:
					Logger.E("[FilterByView]OnOptionListEvent focus changed from item " + e.param[0] + " to item " + e.param[1]);
					// param[1] is the newly focused index and is used directly into filterByText.
					voiceText = filterByText[e.param[1]];
					if(firstEnter)
					{
						// The first announcement joins the filter heading, the count, the items
						// word and the focused entry, separated by commas.
						voiceText = TextResources.TextResources.Resources.UID_FILTER + "," + filterByLength.ToString() + "," + TextResources.TextResources.Resources.COM_TV_SID_ITEMS  + "," + voiceText;
						firstEnter = false;
					}
					Logger.E("[FilterByView@OnOptionListEvent]voiceText" + voiceText);
					Tts.Play(voiceText);
					break;

				case ListEventType.ItemScrolledIn:
					Logger.E("[FilterByView] OnOptionListEvent ItemScrolledIn item " + e.param[0] + " is loaded+++++++++");
					break;

				case ListEventType.ItemScrolledOut:
					Logger.E("[FilterByView]ItemScrolledOut e.param[0]: " + e.param[0] + " is unloaded----------");
					break;
			}
		}

		private void onKeyPressedEvent(object sender, Key e)
		{
			Logger.E("[FilterByView.cs@OonKeyPressedEvent] e.KeyPressedName = " + e.KeyPressedName);
			// Only the Back key is handled here; any other key is ignored.
			if (e.KeyPressedName.Equals("XF86Back"))
			{
				Router.GetInstance().Back();
			}

		}

		private void OnOptionListKeyPressed(object source, CommandEventArgs e)
		{
			Logger.E("[FilterByView.cs@OnOptionListKeyPressed] clicked item = " + e.Parameter);
			SAFOptionList sender = source as SAFOptionList;
			if(sender == null) {
				Logger.E("[FilterByView]OnOptionListKeyPressed list is null, return");
				return;
			}
			// The index is taken from the list's focused item, not from the command parameter.
			int idx = sender.FocusItemIndex;
			string text = filterByText[idx];
			Logger.I("FilterByView list item click index: " + idx + "filterBy text: " + text);
			// Global is updated before the comparison below, so even a reselection rewrites both
			// filters.
			Global.GetInstance().PrevoiusFilter = filterByText[filterByLastIndex];
			Global.GetInstance().CurrentFilter = filterByText[idx];
			Logger.I("FilterByView Global.GetInstance().PrevoiusFilter:" + Global.GetInstance().PrevoiusFilter);
			Logger.I("FilterByView Global.GetInstance().CurrentFilter:" + Global.GetInstance().CurrentFilter);
			// Choosing the current filter again only closes the popup and announces it, with no
			// FilterChange and no navigation.
			if (filterByLastIndex == idx) {
				Logger.E("filter by Same index");
				Router.GetInstance().Back();
				voiceText = TextResources.TextResources.Resources.COM_SID_POPUP_WIDGET_SELECT_GUIDE.Replace("{0}", text+ ", " + TextResources.TextResources.Resources.COM_SID_FILTER_BY + ", " + text);
				Logger.E("[FilterByView.cs@OnOptionListKeyPressed] voiceText: " + voiceText + " & not request data, return");
				Tts.Play(voiceText);
				return;
			}

			// Listeners get the new index before the popup closes and navigation starts.
			EventMediator.Trigger("FilterChange", idx);
			if (idx >= 0) {
				ViewInfo viewInfo = new ViewInfo();
				viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
				// The target view replaces the current history entry, and the previous view is
				// destroyed.
				viewInfo.navigateViewInfo.IsReplaceHistory = true;
				viewInfo.navigateViewInfo.ViewType = ViewType.Normal;
				viewInfo.navigateViewInfo.IsDestroyView = true;

				// Closes this popup first, then navigates from the main view.
				Router.GetInstance().Back();
				string currentType = getViewType(idx);
				// When the sort index is 2 and the target is not the record view, the footer sort
				// goes back to index 0 and the button shows the first sort label.
				if (sortByLastIndex == 2) {
					if (currentType != "RecordContentView") {
						Logger.E("[FilterByView] sortByLastIndex != channel, viewType = " + currentType);
						Global.GetInstance().MainViewInstance.GetFootView().SortByLastIndex = 0;
						string[] text2 = Global.GetInstance().getSortText();
						if (Global.GetInstance().MainViewInstance.GetFootView().GetSortButton() != null)
						{
							Logger.E("[FilterByView]OnOptionListKeyPressed sortButton is not null");
							Global.GetInstance().MainViewInstance.GetFootView().GetSortButton().Text = TextResources.TextResources.Resources.TV_SID_SORT_BY + " : " + text2[0];
						}
						Router.GetInstance().Navigate(currentType, viewInfo);
					} else {
						Logger.E("enter to record content view ");
						Router.GetInstance().Navigate(currentType, viewInfo);
					}
				} else {
					Logger.E("[FilterByView] sortByLastIndex != channel, viewType = " + currentType);
					Router.GetInstance().Navigate(currentType, viewInfo);
				}
			}
			voiceText = TextResources.TextResources.Resources.COM_SID_POPUP_WIDGET_SELECT_GUIDE.Replace("{0}", text+ ", " + TextResources.TextResources.Resources.COM_SID_FILTER_BY + ", " + text);
			Logger.E("[FilterByView.cs@OnOptionListKeyPressed] voiceText: " + voiceText);
			Tts.Play(voiceText);
		}

		private string getViewType(int index)
		{
			Logger.I("[FilterByView] getViewType index: " + index);
			// Negative indices map to all content. Otherwise the entry text, not its position, is
			// matched against resource strings, and any unmatched entry also falls back to all
			// content.
			if (index < 0 || index > filterByLength) {
				return "AllContentView";
			}else if (filterByText[index] == TextResources.TextResources.Resources.COM_SID_VIDEOS) {
				return "VideoContentView";
			} else if (filterByText[index] == TextResources.TextResources.Resources.COM_SID_PHOTOS) {
				return "PhotoContentView";
			} else if (filterByText[index] == TextResources.TextResources.Resources.COM_TV_SID_MUSIC) {
				return "MusicContentView";
			} else if (filterByText[index] == TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT) {
				return "RecordContentView";
			} else {
				return "AllContentView";
			}
		}

		/// <summary>
		/// Resume and pause do nothing for this popup.
		/// </summary>
		public void ResumeView(ViewInfo viewInfo = null)
		{
		}

		public void PauseView(ViewInfo viewInfo = null)
		{
		}
		/**
		 * hide the subview.
		 */
		public void Hide(ViewInfo viewInfo = null)
		{
			// Hides the background and, with it, the panel and the list, without removing or
			// disposing them.
			bgView.Hide();
		}
		private void onHidePopup(object o)
		{
			Logger.E("[FilterByView]HidePopup");
			// A non-null list means the popup is built and not yet destroyed, so only then does
			// Back close it.
			if(optList != null)
			{
				Router.GetInstance().Back();
			}

		}
	}
}
