/*
 * Builds and drives the chooser's bottom panel. RenderView creates a hidden outer background with
 * a nested content area, and it must run before ShowView or FetchData because both use those
 * views. FetchData reads the "type" of the first "data" entry in the JSON, picks one of four
 * content views and renders it into the content area. It then applies that view's focus rules.
 * ShowView and HideView toggle the panel and a one-shot inactivity timer that raises
 * EVENT_TIMEOUT. Key events restart the timer, and Back raises EVENT_EXIT_CHOOSER. Voice commands
 * and the move checks act on the current content view's list.
 */
using System;

using Tizen.TV;
using Tizen.TV.NUI;
using Tizen.TV.NUI.Component;
using Tizen.TV.Service;
using Tizen.TV.Service.SAF;
using Tizen.TV.Chooser.Common;
using Tizen.TV.System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using LitJson;

namespace Tizen.TV.Chooser.Common
{
    /// <summary>
    /// The chooser's view.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    internal class ChooserView
    {
        View parentView;
        ChooserBaseView contentView = null;
        /// <summary>
        /// Outer panel. It receives key events and hosts contentBgView, which in turn hosts the
        /// content view.
        /// </summary>
        BackGroundView bgView;
        BackGroundView contentBgView;
        LinearViewEx listView = null;
        /// <summary>
        /// Last JSON passed to FetchData. CheckContentType reads it, and it is handed to the
        /// content view.
        /// </summary>
        JsonData listData = null;

        /// <summary>
        /// Recomputed by CheckContentType on each FetchData. It is eChooserNone when the data has
        /// no recognised type.
        /// </summary>
        CommonDefines.ChooserType contentType;

        /// <summary>
        /// At most one timer exists at a time, because StartTimer disposes any previous one before
        /// creating a new one.
        /// </summary>
        Timer timer;

        /// <summary>
        /// ChooserView Constructor
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public ChooserView()
        {
        }

        /// <summary>
        /// Render this view.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <since_tizen> 4 </since_tizen>
        public void RenderView(View parent)
        {
            ChooserLogger.Log("[MainView]Render MainView!", ChooserLogger.LogLevel.LOG_ERROR);
            // RenderBGView adds the panel to this parent right away, so it must be set before that
            // call.
            parentView = parent;

            RenderBGView();
        }

        /// <summary>
        /// Show this view.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public void ShowView()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            bgView.Show();

            // Each show restarts the 60-second inactivity countdown.
            StartTimer();

            // Focus is set only once FetchData has built content. Showing the panel before that
            // leaves focus where it is.
            if (contentView != null)
            {
                ChooserLogger.Log("ShowView, Set default focus.", ChooserLogger.LogLevel.LOG_ERROR);
                SetDefaultFocus();
            }

        }

        /// <summary>
        /// Hide this view.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public void HideView()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            // Stopping the timer first means a hidden panel never raises EVENT_TIMEOUT.
            StopTimer();

            bgView.Hide();


        }

        /// <summary>
        /// Destroy this view.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public void DestroyView()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            // Stops the timer before teardown so no timeout fires during or after disposal.
            HideView();

            // The content view is destroyed before the background views that host it are removed.
            if (contentView != null)
            {
                contentView.DestroyView();
                contentView = null;
            }

            if (null != bgView)
            {
                if (contentBgView != null)
                {
                    contentBgView.Parent.Remove(contentBgView);
                    contentBgView.Dispose();
                    contentBgView = null;
                }

                // Unsubscribing before disposal keeps the disposed panel from calling
                // KeyEventHandler.
                bgView.KeyEvent -= KeyEventHandler;

                if (null != bgView.Parent)
                {
                    bgView.Parent.Remove(bgView);
                }
                bgView.Dispose();
                bgView = null;
            }
            // After this, RenderView must run again before ShowView or FetchData can be used.
            listData = null;
            listView = null;

            ChooserLogger.Log("DestroyView end", ChooserLogger.LogLevel.LOG_ERROR);
        }

        /// <summary>
        /// Resume this view.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public void ResumeView()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);
        }

        /// <summary>
        /// Pause this view.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public void PauseView()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);
        }

        /// <summary>
        /// Fetch Data.
        /// </summary>
        /// <param name="jData">The Fetch Data.</param>
        /// <since_tizen> 4 </since_tizen>
        public void FetchData(JsonData jData)
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            // Replaces any earlier data. Each call destroys the previous contentView and builds a
            // new one.
            listData = jData;
            
            RenderContentView();
        }

        private void OnShowMainContent(object obj)
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);
        }

        private void OnMainListDrawDone(object obj)
        {
            // Reapplies the content view's focus rules once its list has drawn. This needs
            // contentView to be set.
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            // Set SAF focus
            SetFocusRule();
        }

        /// <summary>
        /// Builds the default, non-VOD layout. bgView sits at y=620 with size BgWidth×BgHeight, and
        /// contentBgView sits 65 px below bgView's top. Hiding bgView also hides its child, so
        /// nothing is visible until ShowView. updateBGViewOSD may later change both for VOD.
        /// </summary>
        private void RenderBGView()
        {
            bgView = new BackGroundView(CommonDefines.BackGroundType.eBgNone);
            bgView.Size = new Size(CommonDefines.BgWidth, CommonDefines.BgHeight, 0);
            bgView.BackgroundColor = Color.Transparent;
            bgView.ParentOrigin = ParentOrigin.TopLeft;
            bgView.AnchorPoint = ParentOrigin.TopLeft;
            bgView.Position = new Position(0, 620, 0);
            bgView.BackgroundImage = CommonDefines.ResourcePath + "/1080/chooser_shadowbg_01.png";
            parentView.Add(bgView);
            // Routes panel key events to KeyEventHandler, which handles Back and restarts the
            // timer.
            bgView.KeyEvent += KeyEventHandler;

            contentBgView = new BackGroundView(CommonDefines.BackGroundType.eBgNone);
            contentBgView.Size = new Size(CommonDefines.BgWidth, CommonDefines.ContentBgHeight, 0);
            contentBgView.BackgroundColor = Color.Transparent;
            contentBgView.ParentOrigin = ParentOrigin.TopLeft;
            contentBgView.AnchorPoint = ParentOrigin.TopLeft;
            contentBgView.Position = new Position(0, 65, 0);
            bgView.Add(contentBgView);

            bgView.Hide();
        }

        private void RenderContentView()
        {
            ChooserLogger.Log("RenderContentView", ChooserLogger.LogLevel.LOG_ERROR);

            // contentType must be refreshed from the new listData before the view class is chosen.
            CheckContentType();

            // The old view is destroyed even when the new data has no recognised type, so such
            // data leaves the panel empty rather than showing the previous content.
            if (contentView != null)
            {
                contentView.DestroyView();
                contentView = null;
            }

            switch ( contentType)
            {
                case CommonDefines.ChooserType.eChooserChannel:
                    // Each content view is built on bgView, while its RenderView call below draws
                    // into contentBgView.
                    contentView = new ChooserChannelView(bgView);
                    break;
                case CommonDefines.ChooserType.eChooserApps:
                    contentView = new ChooserAppsView(bgView);
                    break;
                case CommonDefines.ChooserType.eChooserVod:
                    contentView = new ChooserVodView(bgView);
                    break;
                case CommonDefines.ChooserType.eChooserDecision:
                    contentView = new ChooserDecisionView(bgView);
                    break;
                default:
                    contentView = null;
                    break;
            }
            if (contentView != null)
            {
                ChooserLogger.Log("RenderView", ChooserLogger.LogLevel.LOG_ERROR);
                // The background layout is adjusted before the content is rendered into
                // contentBgView.
                updateBGViewOSD();

                contentView.RenderView(contentBgView, listData);

                // Focus rules are applied only after rendering, once the content's list exists.
                SetFocusRule();
            }
            else
            {
                ChooserLogger.Log("Type is not right, No Content!", ChooserLogger.LogLevel.LOG_ERROR);
            }
        }

        /// <summary>
        /// For VOD, the layout becomes taller: bgView moves up to y=480 with VodBgHeight and a
        /// second shadow image, and contentBgView moves to 45 px from the top with VodContentBgH.
        /// Other types leave the layout as it already is.
        /// </summary>
        private void updateBGViewOSD()
        {
            ChooserLogger.Log("updateBGViewOSD", ChooserLogger.LogLevel.LOG_ERROR);

            if (contentType == CommonDefines.ChooserType.eChooserVod)
            {
                if ( null != bgView )
                {
                    ChooserLogger.Log("update bgView", ChooserLogger.LogLevel.LOG_ERROR);

                    bgView.Size = new Size(CommonDefines.BgWidth, CommonDefines.VodBgHeight, 0);
                    bgView.Position = new Position(0, 480, 0);
                    bgView.BackgroundImage = CommonDefines.ResourcePath + "/1080/chooser_shadowbg_02.png";
                }
                if ( null != contentBgView)
                {
                    ChooserLogger.Log("update contentBgView", ChooserLogger.LogLevel.LOG_ERROR);

                    contentBgView.Size = new Size(CommonDefines.BgWidth, CommonDefines.VodContentBgH, 0);
                    contentBgView.Position = new Position(0, 45, 0); 
                }
            }

            // High contrast applies on top of either layout: bgView's background image is reset
            // and the content area gets a solid black background.
            if (IsHighContrast())
            {
                bgView.BackgroundImage = "";
                contentBgView.BackgroundColor = Color.Black;
            }
        }


        private void SetFocusRule()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            // Needs contentView to be non-null. RenderContentView calls this only after a content
            // view was created.
            contentView.SetFocusRule();
        }

        private void SetDefaultFocus()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            // Needs contentView to be non-null. ShowView checks this before calling.
            contentView.SetDefaultFocus();
        }

        /// <summary>
        /// Only a Back key press is consumed: it returns true and raises EVENT_EXIT_CHOOSER without
        /// restarting the timer. Every other event, including key releases, restarts the timer and
        /// returns false so it keeps propagating.
        /// </summary>
        private bool KeyEventHandler(object source, View.KeyEventArgs e)
        {
            View view = source as View;

            ChooserLogger.Log("e.Key.State = " + e.Key.State + ", e.Key.KeyPressedName = " + e.Key.KeyPressedName, ChooserLogger.LogLevel.LOG_ERROR);

            if (e.Key.State == Key.StateType.Down)
            {   
                if ( e.Key.KeyPressedName == "XF86Back" )
                {
                    ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

                    EventMediator.Trigger("EVENT_EXIT_CHOOSER", null);
                    return true;
                }
            }
            
            //Start timer again.
            StartTimer();

            return false;
        }

        private void CheckContentType()
        {
            // Reset first so that missing or unexpected data never keeps the previous type.
            contentType = CommonDefines.ChooserType.eChooserNone; //default not show

            // Only the first element of the "data" array decides the type. For example,
            // {"data":[{"type":"vod"}]} gives eChooserVod, while an empty array or an unknown
            // string such as "movie" gives eChooserNone.
            if  ((listData != null)
                && (listData.ContainsKey("data")) 
                && (listData["data"].Count > 0)
                && (listData["data"][0] != null)
                && (listData["data"][0].ContainsKey("type")))
            {
                string type = listData["data"][0]["type"].ToString();

                ChooserLogger.Log("type = " + type, ChooserLogger.LogLevel.LOG_ERROR);


                if (type == "channel")
                {
                    contentType = CommonDefines.ChooserType.eChooserChannel;
                }
                else if (type == "app")
                {
                    contentType = CommonDefines.ChooserType.eChooserApps;
                }
                else if (type == "vod")
                {
                    contentType = CommonDefines.ChooserType.eChooserVod;
                }
                else if (type == "decision")
                {
                    contentType = CommonDefines.ChooserType.eChooserDecision;
                }
                else
                {
                    contentType = CommonDefines.ChooserType.eChooserNone; //Not show
                }
            }
        }


        //Bixby command
        public void ProcessBixbyCommand(CommonDefines.ChooserBixbyCommand commandType, int nIndex = -1)
        {
            ChooserLogger.Log("commandType = " + commandType, ChooserLogger.LogLevel.LOG_ERROR);

            // Commands are ignored until content with a list has been rendered.
            if ( null == contentView || null == contentView.ListView)
            {
                return;
            }

            // Both counts are read for every command, but only Select_NthItem uses them.
            int groupCnt = contentView.ListView.Bridge.GetGroupCount();
            int totalItemCnt  = contentView.ListView.Bridge.GetTotalCount();

            ChooserLogger.Log("groupCnt = " + groupCnt + ", totalItemCnt = " + totalItemCnt, ChooserLogger.LogLevel.LOG_ERROR);

            if ( commandType == CommonDefines.ChooserBixbyCommand.Move_NextPage)
            {
                contentView.ListView.MoveRightPage();
            }
            else if ( commandType == CommonDefines.ChooserBixbyCommand.Move_PrePage)
            {
                contentView.ListView.MoveLeftPage();
            }
            else if ( commandType == CommonDefines.ChooserBixbyCommand.Select_NthItem)
            {
                // nIndex is 1-based. The default -1, zero and anything past the total are
                // rejected. With totalItemCnt 5, nIndex 1..5 maps to realDestItem 0..4.
                int realDestItem = nIndex - 1;

                if ( realDestItem < 0 || realDestItem >= totalItemCnt)
                {
                    return;
                }

                int nDestGroup = 0;
                int nDestItem = 0;

                ChooserLogger.Log("nDestGroup = " + nDestGroup + ", nDestItem = " + nDestItem, ChooserLogger.LogLevel.LOG_ERROR);

                // With more than one group, the last overall item is treated as the only item of
                // group 1, and every other index as an item of group 0. For example, with
                // totalItemCnt 6 and groupCnt 2, nIndex 6 gives group 1 item 0, and nIndex 3 gives
                // group 0 item 2.
                if ( (realDestItem == totalItemCnt - 1) && ( groupCnt > 1) ) //special case(Only exist in TV channel case), groupCnt == 2
                {
                    nDestGroup =  1;
                    nDestItem = 0;
                }
                else
                {
                    nDestGroup = 0;
                    nDestItem = realDestItem;
                }

                // Focus moves first, then the content view's press handler runs as if the user had
                // selected that item.
                contentView.ListView.SetFocusTo(nDestGroup, nDestItem, false);

                contentView.OnLinearItemPressed(contentView.ListView, nDestGroup, nDestItem);
            }
            else if (commandType == CommonDefines.ChooserBixbyCommand.Move_NextItem)
            {
                // Moves focus one item in the given direction.
                contentView.ListView.MoveFocus("Right");
            }
            else if ( commandType == CommonDefines.ChooserBixbyCommand.Move_PreItem)
            {
                contentView.ListView.MoveFocus("Left");
            }
        }

        /// <summary>
        /// Left is blocked only at group 0 item 0. If the content has no list, this reports true.
        /// contentView itself must already exist.
        /// </summary>
        public bool IsAvailableMoveLeft()
        {
            bool bAvailable = true;

            if (null != contentView.ListView)
            {
                int currentFocusGroup;
                int currentFocusItem;

                contentView.ListView.GetFocusItemIndex(out currentFocusGroup, out currentFocusItem);

                ChooserLogger.Log("currentFocusGroup = " + currentFocusGroup + ", currentFocusItem = " + currentFocusItem, ChooserLogger.LogLevel.LOG_ERROR);


                if (currentFocusItem == 0 && currentFocusGroup == 0)
                {
                    bAvailable = false;
                }
            }
            ChooserLogger.Log("bAvailable = " + bAvailable.ToString(), ChooserLogger.LogLevel.LOG_ERROR);
            return bAvailable;
        }

        /// <summary>
        /// Right is blocked whenever focus is in group 1, or when the item index equals the total
        /// count minus one. For example, with one group of 5 items and focus on item 4, this
        /// returns false.
        /// </summary>
        public bool IsAvailableMoveRight()
        {
            bool bAvailable = true;

            if (null != contentView.ListView)
            {
                int currentFocusGroup;
                int currentFocusItem;

                contentView.ListView.GetFocusItemIndex(out currentFocusGroup, out currentFocusItem);

                ChooserLogger.Log("currentFocusGroup = " + currentFocusGroup + ", currentFocusItem = " + currentFocusItem, ChooserLogger.LogLevel.LOG_ERROR);

                if (currentFocusGroup == 1 || currentFocusItem == contentView.ListView.Bridge.GetTotalCount() - 1)
                {
                    bAvailable = false;
                }
            }
            ChooserLogger.Log("bAvailable = " + bAvailable.ToString(), ChooserLogger.LogLevel.LOG_ERROR);
            return bAvailable;
        }

        /// <summary>
        /// Disposes any running timer before starting a new one, so repeated calls from key events
        /// push the timeout back rather than stacking timers.
        /// </summary>
        private void StartTimer(uint millisecond = 60000)
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            StopTimer();

            timer = new Timer(millisecond);
            timer.Tick += TimerTick;
            timer.Start();
        }

        private void StopTimer()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            if ( null != timer )
            {
                timer.Stop();
                timer.Tick -= TimerTick;
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Returning false stops the NUI timer after this tick, so EVENT_TIMEOUT fires once per
        /// StartTimer.
        /// </summary>
        private bool TimerTick(object source, EventArgs e)
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            EventMediator.Trigger("EVENT_TIMEOUT", null);

            return false;
        }

        /// <summary>
        /// Reads the accessibility high-contrast vconf key. A nonzero return code counts as off,
        /// and only a stored value of 1 counts as on.
        /// </summary>
        private bool IsHighContrast()
        {
            int   value = 0;
            int ret = Vconf.GetInt(CommonDefines.DB_MENU_SYSTEM_ACCESSIBILITY_HIGHCONTRAST, out value);

            if (ret != 0)
            {
                ChooserLogger.Log("Get Vconf Error, Return false.", ChooserLogger.LogLevel.LOG_ERROR);
                return false;
            }

            if ( value == 1 )
            {
                ChooserLogger.Log("highContrast mode.", ChooserLogger.LogLevel.LOG_ERROR);
                return true; //on
            }
            ChooserLogger.Log( "Not highContrast mode.", ChooserLogger.LogLevel.LOG_ERROR );
            return false;
        }

    }
}
