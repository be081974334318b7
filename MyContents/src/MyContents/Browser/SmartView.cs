/*
 * Hosts the three-way content tab (photos, videos, music) and turns tab selection into navigation.
 * A selection change starts or restarts a 500 ms timer, so rapid changes lead to a single
 * navigation. When the timer fires, a page-duration KPI record is sent for the type being left,
 * the start time of the new type is stamped, and the matching content view is opened through the
 * router. Mediator events for entering and leaving multi-selection, and for an empty content list,
 * rewire focus rules between the tab, the grid and the footer option button. RenderView must run
 * before the other methods, which use the tab it creates; DestroyView unregisters the events and
 * releases the tab and timer.
 */
using System;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using MyContents.Common;
using System.Collections.Generic;

namespace MyContents.Browser{
	public class SmartView:Tizen.NUI.BaseComponents.View{
		View parentView;
		Tab smartViewTab;
		Timer requestDataTimer;
		/// <summary>
		/// Suppresses speech for the first selection change after creation or after DestroyView.
		/// </summary>
		bool firstChange = true;
		/// <summary>
		/// True while multi-selection is active; it suppresses speech when the tab gains focus.
		/// </summary>
		bool editFlag = false;
		string currentType = "";
		/// <summary>
		/// Type chosen from the launch filter; the first navigation uses it instead of the current
		/// tab text.
		/// </summary>
		string firstLauchType = "";
		/// <summary>
		/// Type of the content view most recently navigated to; it becomes lastType on the next
		/// selection change.
		/// </summary>
		string contentType = "";
		/// <summary>
		/// Each type's start time is set when that view is opened and read back when it is left, to
		/// compute the logged duration.
		/// </summary>
		DateTime photoStartTime;
		string photoStartTimeStr = "";
		DateTime videoStartTime;
		string videoStartTimeStr = "";
		DateTime musicStartTime;
		string musicStartTimeStr = "";
		DateTime pageStartTime;
		string endTimeStr = "";
		string lastType = "";

		/// <summary>
		/// Registers the mediator handlers. The parent must be non-null before RenderView, which
		/// adds the tab to it.
		/// </summary>
		public SmartView (View parent = null)
		{
 			EventMediator.On("EnterMultiSelection", smartViewEnterEdit);
			EventMediator.On("ExitMultiSelection", smartViewExitEdit);
			EventMediator.On("SmartViewNoContent", noContentSetRule);
			parentView = parent;
		}

		public void smartViewEnterEdit(System.Object o)
		{
			Logger.E("[SmartView]smartViewEnterEdit");
			if (Global.GetInstance().MainViewInstance.GetContentView()!= null && Global.GetInstance().MainViewInstance.GetContentView().GetGridList() != null)
			{
				GridView gridviewList = Global.GetInstance().MainViewInstance.GetContentView().GetGridList().GetList();
				if(gridviewList != null)
				{
					// Removing the grid-to-tab and tab-to-grid links keeps focus inside the grid
					// while items are being selected.
					SAFFocusMgr.GetInstance().ClearNextItemRule(gridviewList,FocusDirection.Up);
				}
			}
			SAFFocusMgr.GetInstance().ClearNextItemRule(smartViewTab, FocusDirection.Down);
			editFlag = true;
			HideView();
		}

		public void smartViewExitEdit(System.Object o)
		{
			Logger.E("[SmartView]smartViewExitEdit");
			if (Global.GetInstance().MainViewInstance.GetContentView()!= null && Global.GetInstance().MainViewInstance.GetContentView().GetGridList() != null)
			{
				GridView gridviewList = Global.GetInstance().MainViewInstance.GetContentView().GetGridList().GetList();
				if(gridviewList != null)
				{
					// Restores the two-way vertical link between the grid and the tab that edit
					// mode cleared.
					SAFFocusMgr.GetInstance().SetNextItemRule(gridviewList,FocusDirection.Up,smartViewTab);
					SAFFocusMgr.GetInstance().SetNextItemRule(smartViewTab, FocusDirection.Down, gridviewList);
				}
			}
			editFlag = false;
			ShowView();
		}

		public void noContentSetRule(System.Object o)
		{
			Logger.E("[SmartView]noContentSetRule");
			// Existing rules on both ends are cleared before the tab and the footer option button
			// are linked up and down; focus then moves to the tab.
			SAFFocusMgr.GetInstance().ClearNextItemRule(Global.GetInstance().MainViewInstance.GetFootView().GetOptionButton());
			SAFFocusMgr.GetInstance().ClearNextItemRule(smartViewTab);
			SAFFocusMgr.GetInstance().SetNextItemRule(smartViewTab, FocusDirection.Down, Global.GetInstance().MainViewInstance.GetFootView().GetOptionButton());
			SAFFocusMgr.GetInstance().SetNextItemRule(Global.GetInstance().MainViewInstance.GetFootView().GetOptionButton(), FocusDirection.Up, smartViewTab);
			SAFFocusMgr.GetInstance().SetFocus(smartViewTab);
		}
		public void RenderView()
		{
			Logger.E("[SmartView]RenderView");
			createSmartViewTab();
			Global.GetInstance().SmartViewFirstEnterFlag = true;
			string filterType = LaunchParamters.GetInstance().FilterByType;
			Logger.E("Rend smartView filterByType: " +filterType);
			// Tab indexes follow the order in which createSmartViewTab adds items: 0 photos, 1
			// videos, 2 music. Any other filter value falls back to photos.
			if(filterType.Equals("CONTENT-VIDEO"))
			{
				currentType = TextResources.TextResources.Resources.COM_SID_VIDEOS;
				smartViewTab.FocusItemIndex = 1;
			}
			else if(filterType.Equals("CONTENT-MUSIC"))
			{
				currentType = TextResources.TextResources.Resources.COM_TV_SID_MUSIC;
				smartViewTab.FocusItemIndex = 2;
			}
			else
			{
				currentType = TextResources.TextResources.Resources.COM_SID_PHOTOS;
				smartViewTab.FocusItemIndex = 0;
			}
			firstLauchType = currentType;
		}

		void createSmartViewTab(){
			int count = 0;
			Logger.E("createSmartViewTab");
			smartViewTab = new Tab(Dock.Left, "C_Tab_White") {
					Position = new Tizen.NUI.Position(0, 120, 0),
					Size2D = new Size2D (1920, 80),
					HeaderContentPlacement = Dock.Left,
					HeaderContentRatioSize = 0.1f,
					HeaderSize = new Size2D(358, 80)
				};
			smartViewTab.Name = "SmartView_Tab";
			smartViewTab.TabItemSelectionChangedEvent += onTabSelectionChanged;
			smartViewTab.AutoChangeFocusedStateToSelectedState = true;
			smartViewTab.FocusGained += onTabFocusGained;
			smartViewTab.Focusable = true;
			smartViewTab.AddTabItem(count++, new Tab.TabItemData(TextResources.TextResources.Resources.COM_SID_PHOTOS, "", ""));
			smartViewTab.AddTabItem(count++, new Tab.TabItemData(TextResources.TextResources.Resources.COM_SID_VIDEOS, "", ""));
			smartViewTab.AddTabItem(count++, new Tab.TabItemData(TextResources.TextResources.Resources.COM_TV_SID_MUSIC, "", ""));
			smartViewTab.Show();
			parentView.Add(smartViewTab);
			Logger.E("Rend smartView tab id:  " +smartViewTab.ID);
		}

		private void onTabFocusGained(object sender, EventArgs e)
		{
			Logger.E("Smartview onTabFocusGained : " +e);
			Tab tab = sender as Tab;
			if(tab!= null)
			{
				Logger.E("onTabFocusGained  FocusItemIndex: "+ tab.FocusItemIndex);

			}
			if(editFlag == false)
			{
				Tts.Play(currentType);
			}

		}

		public Tab GetTab()
		{
			return smartViewTab;
		}
		void onTabSelectionChanged(object sender, Tab.TabItemSelectionChangeEventArgs e)
		{
			Logger.E("Tab_SelectionChangedEvent SmartViewFirstEnterFlag: "+ Global.GetInstance().SmartViewFirstEnterFlag);
			// lastType takes the type last navigated to, not the previously highlighted tab, so
			// several quick changes within the timer window log only the type actually shown.
			lastType = contentType;
			Logger.E("Tab_SelectionChangedEvent lastType= " + lastType);
			Tab.TabItemData tabItem = e.SelectedTabItem;
			currentType = tabItem.Text;
			Logger.E("Tab_SelectionChangedEvent currentType= " + currentType);
			Logger.I("Tab_SelectionChangedEvent firstChange: "+firstChange);
			if (firstChange == false)
			{
				Tts.Play(tabItem.Text);
			}
			firstChange = false;
			// Before the content layer is ready, no navigation is scheduled. Clearing the
			// first-enter flag means the next navigation replaces history and uses the selected
			// tab.
			if (Global.GetInstance().SealInitDone == false) {
				Logger.E("Tab_SelectionChangedEvent seal is not init, ignore this ");
				Global.GetInstance().SmartViewFirstEnterFlag = false;
				return;
			}
			// Debounce: a running timer only gets its interval reset, so navigation happens 500 ms
			// after the last change.
			if(requestDataTimer == null)
			{
				Logger.E("Tab_SelectionChangedEvent timer == null ");
				requestDataTimer = new Timer(0);
				requestDataTimer.Interval = 500;
				requestDataTimer.Tick += onTimerOutRequestData;
				requestDataTimer.Start();
			}
			else
			{
				Logger.E("Tab_SelectionChangedEvent timer update Interval ");
				requestDataTimer.Interval = 500;
			}
		}

		void sendSmartViewKPIlog()
		{
			Logger.I("[SmartView]requestData to send KPILogger infor ");
			// to create page and send KPILogger about ends
			string previousPage = LaunchParamters.GetInstance().CalledApp;
			Logger.I("SmartView previousPage = " + previousPage);
			int depth = Global.GetInstance().GetPathStackDepth();
			Logger.E("requestData depth: " + depth);
			Logger.I("[SmartView]requestData: pp: " + previousPage + ", depth: " + depth);
			DateTime pageEndTime = DateTime.Now.ToLocalTime();
			endTimeStr = pageEndTime.ToString();
			Logger.I("SmartView requestData pageEndTime = " + pageEndTime);
			Logger.I("SmartView requestData endTimeStr = " + endTimeStr);
			
			if (lastType.Equals(TextResources.TextResources.Resources.COM_SID_PHOTOS))
			{
				pageStartTime = photoStartTime;
			}
			else if (lastType.Equals(TextResources.TextResources.Resources.COM_SID_VIDEOS))
			{
				pageStartTime = videoStartTime;
			}
			else if (lastType.Equals(TextResources.TextResources.Resources.COM_TV_SID_MUSIC))
			{
				pageStartTime = musicStartTime;
			}
			// Duration is rounded up to whole seconds: 12.3 s gives sec 12, and since 12.3 > 12
			// the duration is 13, while exactly 12.0 s stays 12. If lastType matches no type,
			// pageStartTime keeps its previous value.
			double seconds = (pageEndTime - pageStartTime).TotalSeconds;
			int sec = (int)seconds;
			Logger.I("SmartView seconds = " + seconds + ", sec = " + sec);
			int duration = 0; 
			if (seconds > sec)
			{
				duration = sec + 1; // ceil(seconds);
			}
			else
			{
				duration = sec;
			}
			Logger.I("[SmartView] requestData duration = " + duration);
			KpiLogger.Instance.Send("B_CONTENT", "PG002", string.Concat("pp=", previousPage, "; depth=", depth, "; st=", pageStartTime.ToString(), "; et=", endTimeStr, "; du=", duration));
		}

		private bool onTimerOutRequestData(object obj, Timer.TickEventArgs e)
		{
			Logger.E("onTimerOutRequestData");

			Logger.I("requestData lastType: " + lastType  + ", currentType: " + currentType);

			EventMediator.Trigger("ClearInfor", null);

			// A KPI record for the page being left is sent only when a type was shown before and
			// the new one differs; this first branch only logs the skipped case.
			if (string.IsNullOrEmpty(lastType) && (currentType!=lastType))
			{
				Logger.I("[SmartView]requestData no need to send KPI infor");
			}
			// to create page and send KPILogger about ends
			if ((!string.IsNullOrEmpty(lastType)) && (currentType!=lastType))
			{
				sendSmartViewKPIlog();
			}

			// The timer is disposed before navigation, and returning false below also ends the
			// tick cycle.
			stopTimer();

			ViewInfo viewInfo = new ViewInfo();
			viewInfo.navigateViewInfo.IsDestroyView = true;
			viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
			// The first navigation after RenderView adds a history entry for the launch type;
			// later ones replace the current entry with the selected tab's view.
			if (Global.GetInstance().SmartViewFirstEnterFlag == true){
				Global.GetInstance().SmartViewFirstEnterFlag = false;
				viewInfo.navigateViewInfo.IsReplaceHistory = false;
				contentType = firstLauchType;
			}
			else
			{
				viewInfo.navigateViewInfo.IsReplaceHistory = true;
				contentType = currentType;
			}

			Logger.E("SmartView requestData contentType " + contentType);
			// The start time is stamped just before navigation, so the next KPI record for this
			// type measures from here.
			if(contentType.Equals(TextResources.TextResources.Resources.COM_SID_PHOTOS)) {
				photoStartTime = DateTime.Now.ToLocalTime();
				photoStartTimeStr = photoStartTime.ToString();
				Logger.I("[SmartView] requestData photoStartTime = " + photoStartTime);
				Logger.I("[SmartView] requestData photoStartTimeStr = " + photoStartTimeStr);
				Router.GetInstance().Navigate("PhotoContentView", viewInfo);
				Logger.E("SmartView requestData Photo");
			}else if(contentType.Equals(TextResources.TextResources.Resources.COM_SID_VIDEOS)) {
				videoStartTime = DateTime.Now.ToLocalTime();
				videoStartTimeStr = videoStartTime.ToString();
				Logger.I("[SmartView] requestData videoStartTime = " + videoStartTime);
				Logger.I("[SmartView] requestData videoStartTimeStr = " + videoStartTimeStr);
				Router.GetInstance().Navigate("VideoContentView", viewInfo);
			}else if(contentType.Equals(TextResources.TextResources.Resources.COM_TV_SID_MUSIC)){
				musicStartTime = DateTime.Now.ToLocalTime();
				musicStartTimeStr = musicStartTime.ToString();
				Logger.I("[SmartView] requestData musicStartTime = " + musicStartTime);
				Logger.I("[SmartView] requestData musicStartTimeStr = " + musicStartTimeStr);
				Router.GetInstance().Navigate("MusicContentView", viewInfo);
			}

			return false;
		}

		private void stopTimer(){
			// Unsubscribing and nulling the field lets the next selection change create a fresh
			// timer.
			if(requestDataTimer != null)
			{
				requestDataTimer.Stop();
				requestDataTimer.Tick -= onTimerOutRequestData;
				requestDataTimer.Dispose();
				requestDataTimer = null;
			}
		}

		public void ShowView()
		{
			Logger.E("[SmartView]showView!");
			smartViewTab.Show();
		}

		public void HideView()
		{
			Logger.E("[SmartView]hideView!");
			smartViewTab.Hide();
		}

		/// <summary>
		/// Resets firstChange so a re-rendered tab again skips speech for its first selection.
		/// </summary>
		public void DestroyView()
		{
			Logger.E("[SmartView]DestroyView!");
			EventMediator.Remove("EnterMultiSelection", smartViewEnterEdit);
			EventMediator.Remove("ExitMultiSelection", smartViewExitEdit);
			EventMediator.Remove("SmartViewNoContent", noContentSetRule);
			if (smartViewTab != null)
			{
				if (parentView != null)
				{
					parentView.Remove(smartViewTab);
				}
				smartViewTab.Dispose();
				smartViewTab = null;
			}
			firstChange = true;
			stopTimer();
		}
	}
}
