/*
 * Builds a three-item tab bar (photos, videos, music) inside a parent view and turns tab selection
 * into navigation to the matching content view. A selection change records the tab text and, once
 * Global.SealInitDone is set, starts a 500 ms timer. Changes made while that timer is pending
 * reuse it. When it fires, it navigates to the chosen type and sends a KPI log with the time spent
 * on the type shown before. EventMediator events hide the tab and unlink its focus rules during
 * multi-selection, restore them afterwards, and route focus to the footer option button when there
 * is no content. RenderView must run before the tab is used, and DestroyView removes the
 * subscriptions made in the constructor.
 */
using System;
using Tizen.Applications;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;

namespace org.tizen.mycontents
{
    public class SmartView : View
    {
        private View parentView = null;
        private Tab smartViewTab = null;
        /// <summary>
        /// Pending navigation timer; null when no request is waiting.
        /// </summary>
        private Timer requestDataTimer = null;
        /// <summary>
        /// True until the first tab selection change, which is not spoken; reset by DestroyView.
        /// </summary>
        private bool firstChange = true;
        /// <summary>
        /// True during multi-selection, which mutes focus announcements.
        /// </summary>
        private bool editFlag = false;
        /// <summary>
        /// Text of the selected tab, compared against resource strings to choose the content view.
        /// </summary>
        private string currentType = "";
        private string firstLauchType = "";
        /// <summary>
        /// Type last navigated to; copied into lastType on the next selection change.
        /// </summary>
        private string contentType = "";
        /// <summary>
        /// Navigation time for each type, used as the start of that type's KPI duration.
        /// </summary>
        private DateTime photoStartTime;
        private DateTime videoStartTime;
        private DateTime musicStartTime;
        private string photoStartTimeStr = "";
        private string videoStartTimeStr = "";
        private string musicStartTimeStr = "";
        private string endTimeStr = "";
        private DateTime pageStartTime;
        /// <summary>
        /// Type shown before the latest selection. It stays empty until one navigation has
        /// happened, which suppresses the first KPI log.
        /// </summary>
        private string lastType = "";

        /// <summary>
        /// The parent must be non-null by the time RenderView runs, since the tab is added to it.
        /// </summary>
        public SmartView(View parent = null)
        {
            EventMediator.On("EnterMultiSelection", this.smartViewEnterEdit);
            EventMediator.On("ExitMultiSelection", this.smartViewExitEdit);
            EventMediator.On("SmartViewNoContent", this.noContentSetRule);

            this.parentView = parent;
        }

        /// <summary>
        /// Drops the focus links between the grid list and the tab in both directions, then hides
        /// the tab.
        /// </summary>
        public void smartViewEnterEdit(object o) {
            Logger.E("[SmartView]smartViewEnterEdit");
            if(Global.GetInstance().MainViewInstance.GetContentView().GetGridList()!=null)
            {
                GridView gridList = Global.GetInstance().MainViewInstance.GetContentView().GetGridList().GetList();
                if (gridList != null)
                {
                    SAFFocusMgr.GetInstance().ClearNextItemRule(gridList, View.FocusDirection.Up);
                }
            }

            SAFFocusMgr.GetInstance().ClearNextItemRule(this.smartViewTab, View.FocusDirection.Down);
            editFlag = true;

            HideView();
        }

        /// <summary>
        /// Restores both grid–tab links only when the grid list exists; the tab is shown and
        /// editFlag is cleared in every case.
        /// </summary>
        public void smartViewExitEdit(object o) {
            Logger.E("[SmartView]smartViewExitEdit");
            if(Global.GetInstance().MainViewInstance.GetContentView().GetGridList()!=null)
            {
                 GridView gridList = Global.GetInstance().MainViewInstance.GetContentView().GetGridList().GetList();
                if (gridList != null)
                {
                     SAFFocusMgr.GetInstance().SetNextItemRule(gridList, View.FocusDirection.Up, this.smartViewTab, false);
                     SAFFocusMgr.GetInstance().SetNextItemRule(this.smartViewTab, View.FocusDirection.Down, gridList, false);
                }
            }

            editFlag = false;

            ShowView();
        }

        /// <summary>
        /// Replaces all focus rules of the option button and the tab with one pair: tab Down goes
        /// to the button, and button Left goes back to the tab. It then focuses the tab.
        /// </summary>
        public void noContentSetRule(object o) {
            Logger.E("[SmartView]noContentSetRule");
            SAFFocusMgr.GetInstance().ClearNextItemRule(Global.GetInstance().MainViewInstance.GetFootView().GetOptionButton());
            SAFFocusMgr.GetInstance().ClearNextItemRule(smartViewTab);
            SAFFocusMgr.GetInstance().SetNextItemRule(smartViewTab, View.FocusDirection.Down, Global.GetInstance().MainViewInstance.GetFootView().GetOptionButton(), false);
            SAFFocusMgr.GetInstance().SetNextItemRule(Global.GetInstance().MainViewInstance.GetFootView().GetOptionButton(), View.FocusDirection.Left, smartViewTab, false);
            SAFFocusMgr.GetInstance().SetFocus(smartViewTab);
        }

        // Construct the UI layout of Smart view -- Tab view
        public void RenderView() {
            Logger.E("[SmartView]RenderView");
            this.createSmartViewTab();
            // Marks the next navigation as the first, so it keeps the history entry instead of
            // replacing it.
            Global.GetInstance().SmartViewFirstEnterFlag = true;
            // The launch filter chooses the first tab: CONTENT-VIDEO gives index 1, CONTENT-MUSIC
            // index 2, and anything else photos at 0, matching the AddTabItem order.
            string filterByType = LaunchParamters.GetInstance().FilterByType;
            Logger.E("Rend smartView filterByType: "+filterByType);

            if (filterByType.Equals("CONTENT-VIDEO")){
                currentType = TextResources.TextResources.Resources.COM_SID_VIDEOS;
                smartViewTab.FocusItemIndex = 1;
            }else if(filterByType.Equals("CONTENT-MUSIC")){
                currentType = TextResources.TextResources.Resources.COM_TV_SID_MUSIC;
                smartViewTab.FocusItemIndex = 2;
            }else{
                currentType = TextResources.TextResources.Resources.COM_SID_PHOTOS;
                smartViewTab.FocusItemIndex = 0;
            }
            // Kept for the first timer tick, which navigates to this type rather than to
            // currentType.
            firstLauchType = currentType;
        }

        void createSmartViewTab() {
			var itemIndex = 0;
            Logger.E("createSmartViewTab");
			this.smartViewTab = new Tab(Dock.Left, "C_Tab_White")
            {
                Position = new Position(0, 120, 0),
                Size2D = new Size2D(1920, 80),
                HeaderContentPlacement = Dock.Left,
                HeaderContentRatioSize = 0.1f,
                HeaderSize = new Size2D(358, 80)
            };

			this.smartViewTab.Name = "SmartView_Tab";
			this.smartViewTab.TabItemSelectionChangedEvent += this.onTabSelectionChanged;
			this.smartViewTab.AutoChangeFocusedStateToSelectedState = true;
			this.smartViewTab.FocusGained += this.onTabFocusGained;
			this.smartViewTab.Focusable = true;
			// Indices 0 to 2 follow this order, and RenderView's FocusItemIndex values depend on
			// it.
			this.smartViewTab.AddTabItem(itemIndex++, new Tab.TabItemData(TextResources.TextResources.Resources.COM_SID_PHOTOS, "", ""));
			this.smartViewTab.AddTabItem(itemIndex++, new Tab.TabItemData(TextResources.TextResources.Resources.COM_SID_VIDEOS, "", ""));
			this.smartViewTab.AddTabItem(itemIndex++, new Tab.TabItemData(TextResources.TextResources.Resources.COM_TV_SID_MUSIC, "", ""));
			this.smartViewTab.Show();
			this.parentView.Add(smartViewTab);
            Logger.E("Rend smartView tab id:  "+this.smartViewTab.ID);
        }

        void onTabFocusGained(object sender, EventArgs e)
        {
            Logger.E("Smartview onTabFocusGained : "+e);
            Tab tab = sender as Tab;
            Logger.E("onTabFocusGained  FocusItemIndex: "+tab.FocusItemIndex);
            // Focus announcements are muted while multi-selection is active.
            if(!editFlag){
                Tts.Play(currentType);
            }
        }

        public Tab GetTab() {
            return this.smartViewTab;
        }

        void onTabSelectionChanged(object sender, Tab.TabItemSelectionChangeEventArgs e)
        {
		    Logger.E("Tab_SelectionChangedEvent SmartViewFirstEnterFlag: " + Global.GetInstance().SmartViewFirstEnterFlag);
            // contentType still holds the type last navigated to, so that type becomes the page
            // whose time is logged.
            lastType = contentType;
            Logger.E("Tab_SelectionChangedEvent lastType= "+lastType);

            Tab.TabItemData data = e.SelectedTabItem;
            this.currentType = data.Text;
            Logger.E("Tab_SelectionChangedEvent currentType= "+this.currentType);

            Logger.I("Tab_SelectionChangedEvent firstChange: "+ firstChange);
            // The first selection event after creation or DestroyView is not spoken.
            if(!firstChange){
                Tts.Play(data.Text);
            }
            firstChange = false;
            // Before SealInitDone, no navigation is scheduled and the first-enter flag is cleared.
            // The next navigation therefore uses currentType and replaces history.
            if(!Global.GetInstance().SealInitDone){
                Logger.E("Tab_SelectionChangedEvent seal is not init, ignore this ");
                Global.GetInstance().SmartViewFirstEnterFlag = false;
                return;
            }else{
                // Only one timer exists at a time; a further change during the wait reuses it
                // instead of scheduling a second navigation.
                if(this.requestDataTimer == null){
                    Logger.E("Tab_SelectionChangedEvent timer == null ");
                    // set time out for requestData
                    this.requestDataTimer = new Timer(0);
                    this.requestDataTimer.Interval = 500;  // 0.5 seconds
                    this.requestDataTimer.Tick += this.onTimerOutRequestData;
                    this.requestDataTimer.Start();
                }else{
                    Logger.E("Tab_SelectionChangedEvent timer update Interval ");
                    this.requestDataTimer.Interval = 500;  // 0.5 seconds
                }
            }

        }

        /// <summary>
        /// Logs how long the previous type was shown: the start time is chosen by lastType, and the
        /// end time is now.
        /// </summary>
        private void sendSmartViewKPIlog()
        {
            Logger.I("[SmartView]requestData to send KPILogger infor ");
            string pp = LaunchParamters.GetInstance().CalledApp;
            Logger.I("SmartView previousPage = "+pp);
            int depth = Global.GetInstance().GetPathStackDepth();
            Logger.E("requestData depth: "+depth);
            Logger.I("[SmartView]requestData: pp: "+pp+", depth: "+depth);

            DateTime nowTime= DateTime.Now.ToLocalTime();
            endTimeStr = nowTime.ToString();
            Logger.I("SmartView requestData pageEndTime = "+nowTime);
            Logger.I("SmartView requestData endTimeStr = "+endTimeStr);
        
            if(lastType.Equals(TextResources.TextResources.Resources.COM_SID_PHOTOS))
            {
                pageStartTime = photoStartTime;
            }else if(lastType.Equals(TextResources.TextResources.Resources.COM_SID_VIDEOS))
            {
                pageStartTime = videoStartTime;
            }else if(lastType.Equals(TextResources.TextResources.Resources.COM_TV_SID_MUSIC))
            {
                pageStartTime = musicStartTime;
            }
            // If lastType matches no known type, pageStartTime keeps whatever value it last had.
            double seconds = (nowTime - pageStartTime).TotalSeconds;
            int sec = (int)seconds;
            Logger.I("SmartView seconds = "+seconds+", sec = "+sec);
            int duration = 0;
            // Rounds partial seconds up: 3.2 s gives sec 3 and duration 4, while exactly 3.0 s
            // gives 3.
            if(seconds > sec){
                duration = sec + 1;
            }else{
                duration = sec;
            }

            Logger.I("[SmartView] requestData duration = "+duration);

            string renderType = "B_CONTENT";
            string actID = "PG002";

            string actDetail = "pp="+pp+"; depth="+depth+"; st="+pageStartTime.ToString()+"; et="+endTimeStr+"; du="+duration;
            KpiLogger.Instance.Send(renderType, actID, actDetail);
        }

        /// <summary>
        /// Returns false so the timer does not repeat. The timer is also stopped, unhooked and
        /// disposed, so the next selection change creates a fresh one.
        /// </summary>
        private bool onTimerOutRequestData(object obj, Timer.TickEventArgs e)
        {
            Logger.E("onTimerOutRequestData");
            Logger.I("requestData lastType: "+lastType+", currentType: "+currentType);
            EventMediator.Trigger("ClearInfor", null);

            // No log on the first navigation (lastType empty), and none when the type did not
            // change.
            if(String.IsNullOrEmpty(lastType) && currentType != lastType)
            {
               Logger.I("[SmartView]requestData no need to send KPI infor");
            }else if(!(String.IsNullOrEmpty(lastType)) && currentType != lastType)
            {
               sendSmartViewKPIlog();
            }
            

            if(this.requestDataTimer!= null)
            {
                this.requestDataTimer.Stop();
                this.requestDataTimer.Tick -= this.onTimerOutRequestData;
                this.requestDataTimer.Dispose();
                this.requestDataTimer = null;
            }

            ViewInfo info = new ViewInfo();
            
            info.navigateViewInfo.ViewType = ViewType.GridView;
            info.navigateViewInfo.IsDestroyView = true;
            info.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            
            // The first tick after RenderView navigates to the launch type and keeps history.
            // Later ticks go to the selected tab and replace the history entry.
            if (Global.GetInstance().SmartViewFirstEnterFlag) {
                Global.GetInstance().SmartViewFirstEnterFlag = false;
                info.navigateViewInfo.IsReplaceHistory = false;

                contentType = this.firstLauchType;
            }else{
                info.navigateViewInfo.IsReplaceHistory = true;

                contentType = this.currentType;
            }
            Logger.E("SmartView requestData contentType "+contentType);
            
            // The start time is recorded just before navigating, so the next KPI log measures from
            // here.
            if(contentType.Equals(TextResources.TextResources.Resources.COM_SID_PHOTOS))
            {
                photoStartTime =  DateTime.Now.ToLocalTime();
                photoStartTimeStr = photoStartTime.ToString();
                Logger.I("[SmartView] requestData photoStartTime = "+photoStartTime);
                Logger.I("[SmartView] requestData photoStartTimeStr = "+photoStartTimeStr);

                Router.GetInstance().Navigate("PhotoContentView", info, null, null);
                Logger.E("SmartView requestData Photo");
            }else if(contentType.Equals(TextResources.TextResources.Resources.COM_SID_VIDEOS))
            {
                videoStartTime =  DateTime.Now.ToLocalTime();
                videoStartTimeStr = videoStartTime.ToString();
                Logger.I("[SmartView] requestData videoStartTime = "+videoStartTime);
                Logger.I("[SmartView] requestData videoStartTimeStr = "+videoStartTimeStr);

                Router.GetInstance().Navigate("VideoContentView", info, null, null);
            }else if(contentType.Equals(TextResources.TextResources.Resources.COM_TV_SID_MUSIC))
            {
                musicStartTime =  DateTime.Now.ToLocalTime();
                musicStartTimeStr = musicStartTime.ToString();
                Logger.I("[SmartView] requestData musicStartTime = "+musicStartTime);
                Logger.I("[SmartView] requestData musicStartTimeStr = "+musicStartTimeStr);

                Router.GetInstance().Navigate("MusicContentView", info, null, null);
            }

            return false;
        }

        public void ShowView() {
			Logger.E("[SmartView]showView!");
			this.smartViewTab.Show();
        }

        public void HideView() {
			Logger.E("[SmartView]hideView!");
			this.smartViewTab.Hide();
        }

        /// <summary>
        /// Unsubscribes, removes the tab from the parent before disposing it, and cancels any
        /// pending navigation timer. firstChange is reset so a rebuilt tab again skips its first
        /// announcement.
        /// </summary>
        public void DestroyView() {
            Logger.E("[SmartView]DestroyView!");
			EventMediator.Remove("EnterMultiSelection", this.smartViewEnterEdit);
			EventMediator.Remove("ExitMultiSelection", this.smartViewExitEdit);
			EventMediator.Remove("SmartViewNoContent", this.noContentSetRule);
			
            if (this.smartViewTab != null) {                
                if (this.parentView != null) {
                    this.parentView.Remove(this.smartViewTab);
                }
                this.smartViewTab.Dispose();
                this.smartViewTab = null;
            }
            firstChange = true;
            if(this.requestDataTimer!= null)
            {
                this.requestDataTimer.Stop();
                this.requestDataTimer.Tick -= this.onTimerOutRequestData;
                this.requestDataTimer.Dispose();
                this.requestDataTimer = null;
            }
        }
    }

}
