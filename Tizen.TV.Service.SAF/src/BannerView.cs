/*
 * Shows an ad banner carousel with a page indicator and a sponsored label, and keeps it in step
 * with ad data. SAFBannerViewEX builds the Banner, Pagination and label, and hands ad requests,
 * clicks, impressions and hovers to an ADWrapper. BannerViewModel listens to that wrapper's
 * ADEvent, turns the JSON reply into BannerModel items in DataList and then raises
 * UpdateBannerEvent. The view answers that event by refilling the banner's bridge and resetting
 * the pagination. Key and focus events on the banner drive clicks, hover reports from a two-second
 * timer, auto-scroll switching and speech output.
 */
using System;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.Applications;
using Tizen.TV.System;
using Tizen.TV.Service.Seal;
using System.Collections.Generic;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// Composite view that owns the carousel, page indicator and sponsored label, and passes user
    /// actions to the ADWrapper.
    /// </summary>
    public class SAFBannerViewEX : Tizen.NUI.BaseComponents.View
    {
        private Tizen.TV.NUI.Banner banner;
        private Tizen.TV.NUI.Pagination pagination;
        private ADWrapper adWrapper;
        private BannerViewModel viewModel;
        private SAFTextLabel sponsored;
        /// <summary>
        /// The view model is created before RenderBanner because that method gives
        /// viewModel.DataList to the bridge. RenderPagination must run after RenderBanner because
        /// it reads the banner's bridge to count indicators. UpdateBannerEvent is a plain delegate
        /// field, so += joins the view model's no-op handler rather than replacing it.
        /// </summary>
        public SAFBannerViewEX(string panelName, string id, string defaultImageUrl = "")
        { 
            adWrapper = new ADWrapper(panelName, id);
            viewModel = new BannerViewModel(adWrapper, defaultImageUrl);
            viewModel.UpdateBannerEvent += OnUpdateBanner;

            RenderBanner();
            RenderPagination();
            RenderSponsored();
        }

        public Banner GetList()
        {
            return this.banner;
        }

        public bool IsContainVideo()
        {
            return adWrapper.IsContainVideo();
        }

        public string GetVideoUrl()
        {
            return adWrapper.GetVideoUrl();
        }

        public string GetVideoImageUrl()
        {
            return adWrapper.GetVideoImageUrl();
        }

        private void RenderBanner()
        {
            SAFLogger.Log("");
            this.banner = new Banner("C_Banner");
            this.banner.Name = "BannerView";
            // With BANNER_ITEM_H = 402, the list is placed 10.05 pixels down inside the banner,
            // and the banner itself is moved 10.05 pixels up.
            this.banner.ListPositionY = SAFBannerCommonDefines.BANNER_ITEM_H * 0.025f;
            this.banner.TextSpacing = 0;
            this.banner.BackgroundColor = new Color(1, 1, 1, 0);
            this.banner.NormalItemSpacing = 2;
            this.banner.FocusItemSpacing = 2;
            this.banner.FocusItemScaleFactor = 1.05f;
            this.banner.Size2D = new Size2D(SAFBannerCommonDefines.SCREEN_W, SAFBannerCommonDefines.BANNER_AREA_H);
            this.banner.PositionUsesPivotPoint = true;
            this.banner.PivotPoint = PivotPoint.TopLeft;
            this.banner.ParentOrigin = ParentOrigin.TopLeft;
            this.banner.Position = new Position(0, -SAFBannerCommonDefines.BANNER_ITEM_H * 0.025f, 0);
            this.banner.EnableAutoScroll = true;
            // This 5000 stays only until OnUpdateBanner replaces it with the first item's
            // rotationInterval.
            this.banner.ScrollTimeInterval = 5000;
            this.banner.EnableLoop = true;
            this.banner.EnableMask = false;
            this.Add(this.banner);         
      
            // The bridge serves the banner's items from the view model's current list; at this
            // point that list holds the single default-image placeholder.
            BannerBridge bridge = new BannerBridge(viewModel.DataList);
            this.banner.SetBridge(bridge);    
            this.banner.SetFoucsItemIndex(0, 0);

            this.banner.KeyEvent += OnKeyEvent;
            this.banner.BannerEvent += OnBannerEvent;
            this.banner.FocusGained += OnBannerFocusGained;
            this.banner.FocusLost += OnBannerFocusLost;
            this.banner.Focusable = true;
              
            if ((this.viewModel.DataList != null)&&(this.viewModel.DataList[0] != null))
            {
                BannerModel ticket = this.viewModel.DataList[0] as BannerModel;
            }
        }

        private void RenderPagination()
        {          
            SAFLogger.Log("");
            this.pagination = new Pagination("C_Pagination_WhiteMedium");
            this.pagination.BackgroundColor = Color.Transparent;
            this.pagination.Size2D = new Size2D(SAFBannerCommonDefines.BANNER_PAGINATION_W, SAFBannerCommonDefines.BANNER_PAGINATION_H);
            this.pagination.Position = new Position(SAFBannerCommonDefines.BANNER_PAGINATION_X, SAFBannerCommonDefines.BANNER_PAGINATION_Y, 0);
            // The indicator count is the bridge's item count in group 0, the only group this view
            // uses.
            if (null != banner.GetBridge())
            {
                this.pagination.IndicatorCount = this.banner.GetBridge().GetItemCount(0);
            }
            else
            {
                SAFLogger.Log("banner bridge is null!!");
            }              
            this.pagination.FocusedIndicatorIndex = 0;
            this.Add(this.pagination);
        }

        private void RenderSponsored()
        {
            SAFLogger.Log("");
            this.sponsored = new SAFTextLabel();
            this.sponsored.ParentOrigin = ParentOrigin.TopLeft;
            // The label text is read from the setting named by AD_MONIKER; a null or empty result
            // falls back to the fixed string id below.
            this.sponsored.Text = SealVconf.GetVconfString(SAFBannerCommonDefines.AD_MONIKER);
            if (string.IsNullOrEmpty(this.sponsored.Text))
            {
                this.sponsored.Text = "TV_SID_AD_AGENT_SPONSORED";
            }          

            this.sponsored.Position = new Position(SAFBannerCommonDefines.BANNER_SPONSORED_X, SAFBannerCommonDefines.BANNER_SPONSORED_Y, 0);
            this.sponsored.Size2D = new Size2D(SAFBannerCommonDefines.BANNER_SPONSORED_W, SAFBannerCommonDefines.BANNER_SPONSORED_H);
            this.sponsored.PointSize = 16f;
            this.sponsored.TextColor = Color.White;
            this.sponsored.FontFamily = "QuavilorOneUI_600";
            this.sponsored.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.End;
            this.sponsored.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            // The outline colour comes from Hex2Color, so 0x223036 becomes red 34/255, green
            // 48/255 and blue 54/255, with alpha 0.25.
            this.sponsored.SetOutLine(SAFUtility.Hex2Color(0x223036, 0.25f), -1);
            this.Add(this.sponsored);       
        }     
        
        public void RequestAD()
        {
            SAFLogger.Log("");
            this.adWrapper?.RequestAD();
        }

        public void CloseAD()
        {
            SAFLogger.Log("");
            this.adWrapper?.CloseAD();
        }

        /// <summary>
        /// Only key-down events are handled. Left and Right move the banner's focus but return
        /// false, so the event is not marked handled. Return always returns true, even when no item
        /// or bridge was found to click.
        /// </summary>
        private bool OnKeyEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                if (e.Key.KeyPressedName == "Left")
                {
                    if (this.banner != null)
                    {
                        SAFLogger.Log("Left");
                        this.banner.MoveFocus(Direction.Left);
                    }
                }
                else if (e.Key.KeyPressedName == "Right")
                {
                    if (this.banner != null)
                    {
                        SAFLogger.Log("Right");
                        this.banner.MoveFocus(Direction.Right);
                    }
                }
                else if (e.Key.KeyPressedName == "Return")
                {     
                    int groupid = -1, itemid = -1;
                    if ((banner != null)&&(banner.GetBridge() != null))
                    {
                        // The focused item index is read back from the banner, and its BannerModel
                        // supplies the adid and cid sent with the click.
                        this.banner.GetFocusItemIndex(out groupid, out itemid);
                        if (itemid >= 0)
                        {
                            BannerModel ticket = this.banner.GetBridge().GetData(itemid, 0) as BannerModel;
                            if ((ticket != null) && (adWrapper != null))
                            {
                                adWrapper.ClickAD(ticket.adid, ticket.cid);
                            }                            
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only FocusChange does any work, and param[3] is used as the newly focused item index.
        /// Because of the guard, a negative param[2] or param[3] leaves the pagination and the ad
        /// reports unchanged.
        /// </summary>
        private void OnBannerEvent(object o, Banner.BannerEventArgs e)
        {          
            switch (e.EventType)
            {
                case Banner.BannerEventType.FocusChange:
                    {
                        SAFLogger.Log("FocusChange, index = " + e.param[0] + "," + e.param[1] + "," + e.param[2] + "," + e.param[3]);
                        if (null != pagination && (e.param[2] >= 0) && (e.param[3] >= 0))
                        {
                            // The indicator moves only when the index is inside IndicatorCount, so
                            // an item beyond the indicator range does not write an invalid index.
                            if (e.param[3] < pagination.IndicatorCount)
                            {
                                pagination.FocusedIndicatorIndex = e.param[3];
                            }
                            if ((banner != null) && (banner.GetBridge() != null))
                            {
                                BannerModel tick = this.banner.GetBridge().GetData(e.param[3], 0) as BannerModel;
                                // An impression is reported only when param[1] differs from
                                // param[3], so an event that lands on the same index does not
                                // report again.
                                if ((tick != null) && (e.param[1] != e.param[3]) && (adWrapper != null))
                                {
                                    adWrapper.ImpressionAD(tick.adid, tick.cid);
                                }
                                // The hover countdown starts only while the banner holds focus;
                                // focus changes caused by auto-scroll while unfocused do not start
                                // it.
                                if (this.banner.HasFocus())
                                {
                                    StartHoverTimer(e.param[3]);
                                }
                            }                                             
                        }
                    }
                    break;
                case Banner.BannerEventType.Hover:
                    break;
            }
        }

        /// <summary>
        /// On focus, auto-scroll is turned off, the sponsored label is hidden and speech is played.
        /// The label is tested through its handle's boolean conversion.
        /// </summary>
        private void OnBannerFocusGained(object source, EventArgs e)
        {
            SAFLogger.Log("");
            UpdateAutoScroll(false); 
            var localSponsored = sponsored;
            if (localSponsored)
            {
                this.sponsored.Hide();
            }
            PlayTTS();
        }

        /// <summary>
        /// Leaving focus cancels any pending hover report and turns auto-scroll back on. The label
        /// is shown again only if the bridge still has at least one item.
        /// </summary>
        private void OnBannerFocusLost(object source, EventArgs e)
        {
            SAFLogger.Log("");
            StopHoverTimer();
            UpdateAutoScroll(true);
            if (this.sponsored != null && this.banner != null && 
                this.banner.GetBridge() != null && this.banner.GetBridge().GetItemCount(0) > 0)
            {
                this.sponsored.Show();
            }
        }

        /// <summary>
        /// Rebuilds the carousel from DataList in a fixed order. It removes every bridge item, adds
        /// each model, resets focus to item 0 and applies the first item's rotation interval. It
        /// then resizes the pagination, reports an impression for the focused item, restores the
        /// label and plays speech. Nothing happens when the banner or its bridge is missing.
        /// </summary>
        private void OnUpdateBanner()
        {
            SAFLogger.Log("");
            if ((this.banner != null)&&(this.banner.GetBridge() != null))
            {
                int nCount = this.banner.GetBridge().GetItemCount(0);
                SAFLogger.Log("this.banner.GetBridge().GetItemCount(0) = " + nCount);             
                if (nCount > 0)
                {
                    this.banner.GetBridge().RemoveItems(0, nCount);
                }             

                if (this.viewModel != null && this.viewModel.DataList != null && this.viewModel.DataList.Count>0)
                {
                    SAFLogger.Log("this.viewModel.DataList.Count = " + this.viewModel.DataList.Count);
                    // The foreach casts every element to BannerModel, so the list must hold only
                    // BannerModel objects, as Parse and the constructor build it.
                    foreach (BannerModel item in this.viewModel.DataList)
                    {
                        this.banner.GetBridge().Add(item);
                    }
                    this.banner.SetFoucsItemIndex(0, 0); 
                    if (this.viewModel.DataList[0] != null)
                    {
                        BannerModel item = this.viewModel.DataList[0] as BannerModel;
                        if (item != null)
                        {
                            try
                            {
                                // uint.Parse throws on a null, non-numeric or negative string, and
                                // the catch then keeps the earlier interval. For example, "8000"
                                // sets 8000 in place of 5000.
                                this.banner.ScrollTimeInterval = uint.Parse(item.rotationInterval); 
                            }
                            catch(Exception e)
                            {
                                SAFLogger.Log("Set interval Exception : " + e.Message); 
                            }

                        }
                    }        
                }

                SAFLogger.Log("this.banner.GetBridge().GetItemCount(0) = " + this.banner.GetBridge().GetItemCount(0)); 
                if (this.pagination != null)
                {
                    // The indicator count is taken from the bridge after the refill rather than
                    // from DataList, so the two controls agree on the number of pages.
                    this.pagination.IndicatorCount = this.banner.GetBridge().GetItemCount(0);
                    this.pagination.FocusedIndicatorIndex = 0;
                }             
                
                int groupid = -1, itemid = -1;
                // Focus was just reset to item 0, so this impression is normally for the first
                // item of the new data.
                this.banner.GetFocusItemIndex(out groupid, out itemid);
                if (itemid >= 0)
                {
                    BannerModel ticket = this.banner.GetBridge().GetData(itemid, 0) as BannerModel;
                    if (ticket != null)
                    {
                        this.adWrapper?.ImpressionAD(ticket.adid, ticket.cid); 
                    }
                }

                // This follows the rule in OnBannerFocusLost: the label appears only when there is
                // data and the banner is not focused.
                if ((this.sponsored != null)&&(this.viewModel != null)&&
                    (this.viewModel.DataList?.Count > 0) && (!this.banner.HasFocus()))
                {
                    this.sponsored.Show();
                }

                PlayTTS();
            }                   
        }
             
        /// <summary>
        /// The handlers are detached before the banner is removed and disposed, so the old instance
        /// can no longer call into this view, and then RenderBanner builds a fresh banner and
        /// bridge.
        /// </summary>
        private void OnRerenderBanner()
        {
            SAFLogger.Log("");
            if (this.banner != null)
            {
                this.banner.KeyEvent -= OnKeyEvent;
                this.banner.BannerEvent -= OnBannerEvent;
                this.banner.FocusGained -= OnBannerFocusGained;
                this.banner.FocusLost -= OnBannerFocusLost;
                this.banner.GetParent()?.Remove(this.banner);
                this.banner.Dispose();
                this.banner = null;
            }
            RenderBanner();
        }
      
        /// <summary>
        /// Speech is played only while the banner has focus, and it always uses the same fixed
        /// text.
        /// </summary>
        private void PlayTTS()
        {
            if (this.banner.HasFocus())
            {
                string textTTS = "";
                textTTS = "SAF banner tts";
                TtsWrapper.GetInstance().Play(textTTS, false);
            }
        }

        /// <summary>
        /// Calling StopHoverTimer first detaches Tick before it is attached again, so repeated
        /// focus changes never stack handlers and the two-second count restarts each time.
        /// </summary>
        private void StartHoverTimer(int itemIndex)      
        {
            SAFLogger.Log("");
            StopHoverTimer();
            if (this.hoverTimer != null)
            {
                this.hoverTimer.Tick += HoverTimerTick;
                this.hoverTimer.Start();
            }
        }

        private void StopHoverTimer()
        {
            SAFLogger.Log("");
            if (this.hoverTimer != null)
            {
                this.hoverTimer.Tick -= HoverTimerTick;
                this.hoverTimer.Stop();
            }
        }

        /// <summary>
        /// The timer has a 2000 ms interval. HoverTimerTick returns false, so the timer does not
        /// repeat, and each countdown sends at most one hover report. The item index is read when
        /// the timer fires, not when it was started.
        /// </summary>
        private Timer hoverTimer = new Timer(2000);
        private bool HoverTimerTick(object source, EventArgs e)
        {
            int groupid = -1, itemid = -1;
            this.banner.GetFocusItemIndex(out groupid, out itemid);
            if ((itemid >= 0) && (this.banner.GetBridge() != null) && (itemid < this.banner.GetBridge().GetItemCount(0)))
            {
                BannerModel ticket = this.banner.GetBridge().GetData(itemid, 0) as BannerModel;
                if (ticket != null)
                {
                    this.adWrapper?.HoverAD(ticket.adid, ticket.cid);
                }
            }
            return false;
        }

        /// <summary>
        /// Focus takes priority over the argument: while the banner is focused auto-scroll is
        /// always turned off, whatever value the caller passes.
        /// </summary>
        public void UpdateAutoScroll(bool bScroll = false)
        {
            SAFLogger.Log("bScroll = " + bScroll);
            if (this.banner != null)
            {
                if (this.banner.HasFocus())
                {
                    bScroll = false;
                }
                this.banner.EnableAutoScroll = bScroll;    
            }
        }

        /// <summary>
        /// Adapter between the banner and the model list. Each callback ignores groupIndex and
        /// reads data from group 0.
        /// </summary>
        private class BannerBridge : BannerViewBridge
        {
            public BannerBridge(List<object> objects) : base(objects)
            {

            }

            /// <summary>
            /// A new ItemView is built for each requested index and loaded from the model stored at
            /// that index.
            /// </summary>
            public override View GetItemView(int groupIndex, int itemIndex)
            {
                object data = this.GetData(itemIndex, 0);
                ItemView itemView = new ItemView(data, itemIndex);
                return itemView;
            }

            /// <summary>
            /// Every item has the same size, 1780 by 402, whatever its index.
            /// </summary>
            public override Size GetNormalSize(int groupIndex, int itemIndex)
            {
                return new Size(SAFBannerCommonDefines.BANNER_ITEM_W, SAFBannerCommonDefines.BANNER_ITEM_H, 0);
            }

            /// <summary>
            /// The banner may give back a recycled view, so only an ItemView is refreshed with the
            /// data now at that index; any other view is ignored.
            /// </summary>
            public override void UpdateItem(int groupIndex, int itemIndex, View view)
            {
                object data = this.GetData(itemIndex, 0);
                ItemView itemView = view as ItemView;
                if(itemView != null)
                {
                    itemView.UpdateItem(data);
                }          
                return;
            }

            /// <summary>
            /// The banner's focus flag is copied into the item's StateFocused; bSelected is not
            /// used.
            /// </summary>
            public override void FocusChange(int groupIndex, int itemIndex, View view, bool flagFocused, bool bSelected = false)
            {
                ItemView itemView = view as ItemView;
                if (itemView != null)
                {
                    itemView.StateFocused = flagFocused;
                }
            }

            /// <summary>
            /// Views that leave the list are disposed explicitly, so they must not be used again
            /// after this call.
            /// </summary>
            public override void UnloadItem(int groupIndex, int itemIndex, View view)
            {
                ItemView itemView = view as ItemView;
                if (itemView != null)
                {
                    itemView.UnloadItem();
                }
            }
        } //~ BannerBridge

        /// <summary>
        /// Image tile for one BannerModel; a null model or one of another type leaves the image
        /// unset.
        /// </summary>
        private class ItemView : Tizen.TV.NUI.ImageItem
        {
            public ItemView(object data, int itemIndex) : base("C_ImageItem_WhiteSingleline02")
            {
                if (data != null)
                {
                    LoadItem(data);
                }
                else
                {
                    SAFLogger.Log("data is null!");
                }      
            }

            private void LoadItem(object data)
            {
                BannerModel model = data as BannerModel;
                if (model != null)
                {
                    this.MainImageURL = "";
                    this.MainImageURL = model.imageurl;          
                }
            }

            public void UnloadItem()
            {       
                Dispose(Tizen.NUI.DisposeTypes.Explicit);
            }

            public void UpdateItem(object data)
            {
                BannerModel model = data as BannerModel;
                if (model != null)
                {
                    this.MainImageURL = "";
                    this.MainImageURL = model.imageurl;    
                }
            }
        } //~ ItemView
    }

    public class BannerViewModel : ViewModelBase
    {
        public delegate void BannerVMDelegate();
        /// <summary>
        /// Callback raised after Parse has replaced DataList. The constructor fills it with a
        /// no-op, so the call in Parse works even when no view has subscribed.
        /// </summary>
        public BannerVMDelegate UpdateBannerEvent = null;
        public List<object> DataList
        {
            get
            {
                return this.dataList;
            }
            set
            {
                // The setter goes through SetProperty, which replaces the list reference rather
                // than changing the existing list.
                SetProperty(ref dataList, value);
            }
        }

        private List<object> dataList = new List<object>();
        private ADWrapper adWrapper;
        private string defaultImageUrl;
        /// <summary>
        /// Starts with one placeholder model that uses the default image and has no ids, so the
        /// banner shows one item before any ad reply arrives. It subscribes to ADEvent so that
        /// replies reach Parse.
        /// </summary>
        public BannerViewModel(ADWrapper adWrapper, string defaultImageUrl="") : base(null)
        {
            UpdateBannerEvent = _onUpdateBannerEvent;
            this.adWrapper = adWrapper;
            this.adWrapper.ADEvent += OnADEvent;
            this.defaultImageUrl = defaultImageUrl;
            BannerModel model = new BannerModel();
            model.imageurl = this.defaultImageUrl;
            this.dataList.Add(model);
        }

        private void _onUpdateBannerEvent()
        {
            return;
        }

        public void Fetch()
        {
            this.adWrapper.RequestAD();
        }

        /// <summary>
        /// Builds a new list and assigns it through DataList, then raises UpdateBannerEvent. A null
        /// argument gives a single default-image item. Otherwise there is one model for each JSON
        /// element, and a missing imageurl falls back to the default image. The old list is cleared
        /// first.
        /// </summary>
        public void Parse(LitJson.JsonData jData = null)
        {
            SAFLogger.Log("");
            this.dataList.Clear();
            List<object> newList = new List<object>();
            if (jData == null)
            {
                BannerModel model = new BannerModel();
                model.imageurl = this.defaultImageUrl;
                newList.Add(model);
            }
            else
            {
                foreach (LitJson.JsonData element in jData)
                {
                    BannerModel model = new BannerModel();
                    // Each key is checked with ContainsKey before the indexer is used, so an
                    // absent key leaves that field unset.
                    if ((element.ContainsKey("adid")) && element["adid"] != null)
                    {
                        model.adid = element["adid"].ToString();
                    }
                    if ((element.ContainsKey("cid")) && element["cid"] != null)
                    {
                        model.cid = element["cid"].ToString();
                    }
                    if ((element.ContainsKey("imageurl")) && element["imageurl"] != null)
                    {
                        model.imageurl = element["imageurl"].ToString();
                    }
                    else
                    {
                        model.imageurl = this.defaultImageUrl;
                    }         
                    if ((element.ContainsKey("rotationInterval")) && element["rotationInterval"] != null)
                    {
                        model.rotationInterval = element["rotationInterval"].ToString();
                    }
                    newList.Add(model);
                }
            }
            DataList = newList;
            UpdateBannerEvent();
        }

        /// <summary>
        /// Shallow copy of the current list into a new List; the cast throws if an element is not a
        /// BannerModel.
        /// </summary>
        private List<object> MakeNewDataList()
        {
            List<object> newDataList = new List<object>();
            foreach (BannerModel data in this.dataList)
            {
                newDataList.Add(data);
            }
            return newDataList;
        }

        /// <summary>
        /// A successful request parses its JSON. A failed request parses with no data, which puts
        /// back the single default-image item. Any other event type is ignored.
        /// </summary>
        private void OnADEvent(ADWrapper.ADEventType type, LitJson.JsonData data)
        {
            SAFLogger.Log("");
            switch (type)
            {
                case ADWrapper.ADEventType.RequestADSuccess:
                    {
                        Parse(data);
                    }
                    break;
                case ADWrapper.ADEventType.RequestADFail:
                    {
                        Parse();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Pixel layout for a 1920 by 1080 screen. With items 1780 wide at x = 70, 70 pixels are left
    /// on each side. The sponsored label spans y 402 to 428, directly under the 402-high items, and
    /// the pagination spans 430 to 445, inside the 446-high banner area.
    /// </summary>
    public class SAFBannerCommonDefines
    {
        public SAFBannerCommonDefines()
        {

        }
        public static string AD_MONIKER = "db/adagent/ad-moniker";

        public static string UGPackageName = "com.quavilor.tv.UniversalBrowse";
        public static string AppsPackageName = "com.quavilor.tv.store";

        public static int SCREEN_W = 1920;
        public static int SCREEN_H = 1080;
        public static int BANNER_ITEM_H = 402;
        public static int BANNER_ITEM_W = 1780;
        public static int BANNER_AREA_H = 446;
        public static int BANNER_PAGINATION_W = 1780;
        public static int BANNER_PAGINATION_H = 15;
        public static int BANNER_PAGINATION_X = 70;
        public static int BANNER_PAGINATION_Y = 430;
        public static int BANNER_SPONSORED_W = 1780;
        public static int BANNER_SPONSORED_H = 26;
        public static int BANNER_SPONSORED_X = 66;
        public static int BANNER_SPONSORED_Y = 402;
        public static int BANNER_COLOR_PICK_BG_H = 820;
        public static int BANNER_ITEM_COLORPICK_W = 150;
    }

    public class SAFUtility
    {
        /// <summary>
        /// Reads hex as 0xRRGGBB and ignores any bits above the low 24. Each byte is divided by
        /// 255, and the alpha is passed through unchanged. For example, 0x223036 gives r = 34/255 ≈
        /// 0.133, g = 48/255 ≈ 0.188 and b = 54/255 ≈ 0.212.
        /// </summary>
        public static Tizen.NUI.Color Hex2Color(uint hex, float a)
        {
            float r = 0.0f;
            float g = 0.0f;
            float b = 0.0f;

            b = (hex & 0xFF) / 255.0f;
            g = ((hex >> 8) & 0xFF) / 255.0f;
            r = ((hex >> 16) & 0xFF) / 255.0f;

            Tizen.NUI.Color result = new Tizen.NUI.Color(r, g, b, a);
            return result;
        }
    } //~ SAFUtility
}
