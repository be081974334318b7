/*
 * Builds a horizontal chooser list inside a parent view and manages it from rendering to teardown.
 * RenderView has a subclass's RenderList create the list, then centers it, shows it with the
 * background and gives it focus. It then starts a timer that adds the remaining data items one by
 * one and finally attaches a scroll bar. Presses and focus moves on the list become named mediator
 * events carrying group and item indexes. The list, the view model and the render index are shared
 * across these steps, and DestroyView releases the timer, model, animation and list in that order.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Chooser.Common
{
    /// <summary>
    /// Base for the chooser lists. Subclasses supply RenderList, which has to assign listView,
    /// because RenderView subscribes to its events right after calling it.
    /// </summary>
    public class ChooserBaseView
    {
        protected Tizen.NUI.BaseComponents.View parentView;
        protected Tizen.NUI.BaseComponents.View bgView;
        protected LinearViewEx listView;

        protected LinearBridge accBridge;
        protected string ViewName { get; set; }

        public LinearViewEx ListView { get { return listView; } }

        /// <summary>
        /// Holds the list's data and item counts. It is created in the constructor with a back
        /// reference to this view and set to null by DestroyView.
        /// </summary>
        protected ChooserViewModel chooserViewModel = null;
        /// <summary>
        /// Created once per view; DestroyView disposes it and sets it to null.
        /// </summary>
        protected Animation fadeInAnimation = new Animation();

        /// <summary>
        /// Chooses the item width and side margin used for centering, the scroll bar offset and how
        /// focus is drawn on items; eChooserNone means no scroll bar is attached.
        /// </summary>
        protected CommonDefines.ChooserType viewType = CommonDefines.ChooserType.eChooserNone;   // for VOD

        protected Tizen.NUI.Timer renderItemTimer = null;
        /// <summary>
        /// Next DataList index the staggered rendering adds. It also sets the timer delay: 500 ms
        /// while below 2 and 50 ms after.
        /// </summary>
        protected int renderItemIndex = 0;                  // index when rendering after show

        public ChooserBaseView(Tizen.NUI.BaseComponents.View bgView, CommonDefines.ChooserType type = CommonDefines.ChooserType.eChooserNone)
        {
            // The view model is given this view as its owner before any rendering happens.
            chooserViewModel = new ChooserViewModel(this);
            this.bgView = bgView;
            this.viewType = type;
        }

        /// <summary>
        /// The call order matters: RenderList must build listView before AdjustListPosition reads
        /// the item count and moves the list, and the timer started here reads the view model's
        /// data list filled during RenderList.
        /// </summary>
        public void RenderView(Tizen.NUI.BaseComponents.View parent = null, JsonData listData = null)
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);
            // create list
            parentView = parent;

            RenderList(listData);
            AdjustListPosition();

            // delayed render item
            if (listView != null)
            {
                // Item 0 is left to what RenderList built; the timer adds items from index 1, the
                // first after 500 ms.
                renderItemIndex = 1;     // render from next item index
                CreatRenderItemTimer();
            }

            // register events
            listView.OnLinearItemPressed += OnLinearItemPressed;
            listView.OnLinearFocusGained += OnLinearFocusGained;
            listView.OnLinearFocusLost += OnLinearFocusLost;
            listView.OnLinearItemFocusInStart += OnLinearItemFocusInStart;
            listView.OnLinearItemFocusInEnd += OnLinearItemFocusInEnd;
            listView.OnLinearItemFocusOutStart += OnLinearItemFocusOutStart;

            // With false, the list and background are shown at once and focus goes to the list,
            // with no animation.
            PlayFadeInAni(false);   // hide
        }

        public void ShowView()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);
        }

        public void HideView()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);
        }

        /// <summary>
        /// The timer goes first so no tick runs after the model is cleared, then the model, then
        /// the animation, and finally the list is unhooked, detached from its parent and disposed.
        /// </summary>
        public void DestroyView()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            // destroy timer
            if (renderItemTimer != null)
            {
                renderItemTimer.Stop();
                renderItemTimer.Tick -= RenderItemTimerTick;
                renderItemTimer.Dispose();
                renderItemTimer = null;
            }

            // destroy model
            if (this.chooserViewModel != null)
            {
                // Cleared before the list is torn down.
                this.chooserViewModel.ClearAll();
                this.chooserViewModel = null;
            }

            // destroy ani object
            if (this.fadeInAnimation != null)
            {
                // Detaching the finish handler first keeps SetDefaultFocus from being reached
                // through this animation once the view is going away.
                this.fadeInAnimation.Finished -= OnFadeInAniFinish;
                this.fadeInAnimation.Stop();
                this.fadeInAnimation.Clear();
                this.fadeInAnimation.Dispose();
                this.fadeInAnimation = null;    //one time ani
            }

            if (null != listView)
            {
                // destroy list
                listView.OnLinearItemPressed -= OnLinearItemPressed;
                listView.OnLinearFocusGained -= OnLinearFocusGained;
                listView.OnLinearFocusLost -= OnLinearFocusLost;
                listView.OnLinearItemFocusInStart -= OnLinearItemFocusInStart;
                listView.OnLinearItemFocusInEnd -= OnLinearItemFocusInEnd;
                listView.OnLinearItemFocusOutStart -= OnLinearItemFocusOutStart;

                // The list is removed from its parent before Dispose so the parent keeps no
                // reference to a disposed view.
                if (listView.Parent != null)
                {
                    (listView.Parent as Container).Remove(listView);
                }
                listView.Dispose();
                listView = null;
            }
        }

        public void ResumeView()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);
        }

        public void PauseView()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);
        }

        public void SetFocusRule()
        {
            ChooserLogger.Log("SetFocusRule", ChooserLogger.LogLevel.LOG_ERROR);
        }

        /// <summary>
        /// Moves focus to the list if it exists. It is called from PlayFadeInAni directly or after
        /// the fade-in finishes.
        /// </summary>
        public void SetDefaultFocus()
        {
            ChooserLogger.Log("SetDefaultFocus", ChooserLogger.LogLevel.LOG_ERROR);
            if (listView != null)
            {
                ChooserFocusController.SetFocus(listView);

            }
        }

        /// <summary>
        /// Overridden by subclasses to create listView from listData; it does nothing here, which
        /// leaves listView null.
        /// </summary>
        public virtual void RenderList(JsonData listData)
        {
        }

        /// <summary>
        /// Attaches a full-width, 3 px high horizontal scroll bar once all items are added. VOD
        /// places it at y 300, and every other type except None at y 214.
        /// </summary>
        protected virtual void RenderScroll()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            if (viewType != CommonDefines.ChooserType.eChooserNone)
            {
                ScrollBar newBar = new ScrollBar("C_ScrollBar_WhiteH");

                newBar.AnchorPoint = AnchorPoint.TopLeft;
                newBar.Size = new Size(1920, 3, 0);
                newBar.ThumbSize = new Size(20, 3, 0);

                int nYPosOffset = 0;
                if (viewType == CommonDefines.ChooserType.eChooserVod)
                {
                    nYPosOffset = 300;  //394  (- 82)
                }
                else    // CHANNEL
                {
                    nYPosOffset = 214;  //296 (- 82)
                }
                newBar.Position = new Position(0, nYPosOffset, 0);

                (listView as LinearView).AttachScrollBar(newBar);
                // Lowered so the scroll bar draws beneath its sibling views.
                newBar.LowerToBottom();
            }
        }

        /// <summary>
        /// Centers a list that is narrower than the 1920 px screen. The width is the item count
        /// times the item size, plus 4 px per gap, plus a fifth of an item, plus 236 for a more
        /// button. Example, a channel list with 3 items and no more button: 1182 + 8 + 78 = 1268,
        /// and (1920 - 1268) / 2 - 64 = 262, so PositionX becomes 262.
        /// </summary>
        protected void AdjustListPosition()
        {
            if (chooserViewModel.TotalItemCnt > 0)
            {
                int nSideMargin = viewType == CommonDefines.ChooserType.eChooserVod ? 110 : 64;
                int nItemSize = viewType == CommonDefines.ChooserType.eChooserVod ? 352 : 394;
                int nTotalWidth = chooserViewModel.TotalItemCnt * nItemSize;
                nTotalWidth += 4 * (chooserViewModel.TotalItemCnt - 1);     // spacing

                nTotalWidth += nItemSize / 5;     // FLAG

                if (chooserViewModel.ContainMore)
                {
                    nTotalWidth += 236;   // more button 
                }

                ChooserLogger.Log("nTotalWidth = " + nTotalWidth);

                if (nTotalWidth < 1920)
                {
                    int xPos = (1920 - nTotalWidth) / 2 - nSideMargin;  // Margin

                    ChooserLogger.Log("xPos = " + xPos);

                    // A result of zero or less leaves the position RenderList set. For example, 5
                    // VOD items give a width of 1846, and 74 / 2 - 110 = -73, so the list is not
                    // moved.
                    if (xPos > 0)  // over offset
                    {
                        listView.PositionX = xPos;
                    }
                }
            }
        }

        /// <summary>
        /// With true, both views start transparent and 50 px below their current Y, then animate
        /// back. The background fades and rises over 0–1000 ms and the list over 167–1167 ms, so
        /// the list trails by 167 ms; focus is set when the animation finishes.
        /// </summary>
        public void PlayFadeInAni(bool bAni)
        {
            ChooserLogger.Log("bAni = " + bAni.ToString(), ChooserLogger.LogLevel.LOG_ERROR);

            if (bAni)
            {
                // Unhooks and clears any earlier run so that a replay does not stack a second
                // finish handler or keep old keyframes.
                if (this.fadeInAnimation != null)
                {
                    this.fadeInAnimation.Finished -= OnFadeInAniFinish;
                    this.fadeInAnimation.Stop();
                    this.fadeInAnimation.Clear();
                }

                if (listView != null)
                {
                    float fPosY_bg = bgView.PositionY;
                    bgView.Opacity = 0;
                    bgView.PositionY += 50;
                    bgView.Show();

                    float fPosY = listView.PositionY;
                    listView.Opacity = 0;
                    listView.PositionY += 50;
                    listView.Show();

                    fadeInAnimation.Finished += OnFadeInAniFinish;
                    fadeInAnimation.AnimateTo(bgView, "Opacity", 1f, 0, 1000);
                    fadeInAnimation.AnimateTo(bgView, "PositionY", fPosY_bg, 0, 1000);

                    fadeInAnimation.AnimateTo(listView, "PositionY", fPosY, 167, 1167);    // ButtonPosYFinal, delay + duration
                    fadeInAnimation.AnimateTo(listView, "Opacity", 1f, 167, 1167);

                    fadeInAnimation.Play();
                }
            }
            else
            {
                bgView.Show();
                listView.Show();
                SetDefaultFocus();
            }
        }

        private void OnFadeInAniFinish(object sender, EventArgs e)
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            SetDefaultFocus();
        }

        // Render List

        private void CreatRenderItemTimer()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            if (renderItemTimer != null)
            {
                renderItemTimer.Stop();
                renderItemTimer.Tick -= RenderItemTimerTick;
                renderItemTimer.Dispose();
                renderItemTimer = null;
            }
            // The first delay (index 1) is 500 ms and later ones are 50 ms.
            int nInterval = (renderItemIndex < 2) ? 500 : 50;   // ms

            // A new timer is made for each item because its interval depends on renderItemIndex.
            renderItemTimer = new Tizen.NUI.Timer((uint)nInterval);
            renderItemTimer.Tick += RenderItemTimerTick;
            renderItemTimer.Start();
        }

        /// <summary>
        /// Adds one item per tick while the index is below 5; returning false stops this timer, and
        /// a new one is made for the next item. Example with 8 items: ticks add items 1, 2, 3 and
        /// 4, then at index 5 the timer is disposed and the loop adds 5, 6 and 7 at once. With 2
        /// items, one tick adds item 1 and the next tick goes straight to the finishing branch.
        /// </summary>
        private bool RenderItemTimerTick(object source, EventArgs e)
        {
            ChooserLogger.Log("renderItemIndex = " + renderItemIndex, ChooserLogger.LogLevel.LOG_ERROR);

            if (renderItemIndex < 5 && renderItemIndex <= chooserViewModel.TotalItemCnt - 1)
            {
                // add item one by one in late
                listView.GetBridge()?.Add(chooserViewModel.CollectionInstance.DataList[renderItemIndex], 0, true);
                renderItemIndex++;
                CreatRenderItemTimer();         // reset timer
            }
            else
            {
                // destroy timer
                if (renderItemTimer != null)
                {
                    renderItemTimer.Stop();
                    renderItemTimer.Tick -= RenderItemTimerTick;
                    renderItemTimer.Dispose();
                    renderItemTimer = null;
                }

                // add rest item directly
                for (int i = renderItemIndex; i <= chooserViewModel.TotalItemCnt - 1; i++)
                {
                    listView.GetBridge()?.Add(chooserViewModel.CollectionInstance.DataList[i], 0, true);
                }

                // The more button (group 1, item 0) is made fully opaque only if it is loaded at
                // this point.
                if (chooserViewModel.ContainMore)
                {
                    View moreItem = listView.GetLoadedItemView(1, 0) as View;
                    if (moreItem != null)
                    {
                        moreItem.Opacity = 1;
                    }
                }

                // The scroll bar is attached only after every item is in the list.
                RenderScroll();
            }

            return false;
        }

        private int GetItemAddGroupIndex()
        {
            if (chooserViewModel.ContainMore && renderItemIndex == chooserViewModel.CollectionInstance.DataList.Count - 1)
            {
                return 1;
            }

            return 0;
        }

        // LinearView - 1
        public void OnLinearItemPressed(LinearView linearView, int groupIndex, int itemIndex)
        {
            ChooserLogger.Log("groupIndex = " + groupIndex + ", itemIndex = " + itemIndex,
               ChooserLogger.LogLevel.LOG_ERROR);

            // Group 1 is the more button and is reported without data, and group 0 items are
            // reported with their group and index. Any other group sends nothing.
            if (groupIndex == 1)    // MORE
            {
                ChooserLogger.Log("Send more click event", ChooserLogger.LogLevel.LOG_ERROR);
                EventMediator.Trigger("EVENT_PRESS_MORE", null);
            }
            else if (groupIndex == 0)
            {
                ChooserLogger.Log("Send item click event", ChooserLogger.LogLevel.LOG_ERROR);

                JsonData dataItemInfo = new JsonData();
                dataItemInfo["group"] = 0;
                dataItemInfo["item"] = itemIndex;
                EventMediator.Trigger("EVENT_PRESS_ITEM", dataItemInfo);     // Command with Data
            }
        }

        public void OnLinearFocusGained(LinearView linearView)
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);
        }

        protected virtual void OnLinearFocusLost(LinearView linearView)
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);
        }

        /// <summary>
        /// Marks the focused item. Non-VOD types focus the text part and switch the duration text,
        /// while VOD focuses the whole item. Group 1 is skipped for styling, but the focus change
        /// event is sent for every group, including group 1.
        /// </summary>
        private void OnLinearItemFocusInStart(LinearView linearView, int groupIndex, int itemIndex)
        {
            ChooserLogger.Log("linearView.name:" + linearView.Name + ",itemindex :" + itemIndex, ChooserLogger.LogLevel.LOG_ERROR);

            if (groupIndex != 1)
            {
                BaseItemView itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as BaseItemView;
                if (itemView != null)
                {
                    if (viewType != CommonDefines.ChooserType.eChooserVod)  // Channel & Consumer
                    {
                        if (itemView.TextItemObj != null)
                        {
                            itemView.TextItemObj.StateFocused = true;
                        }
                        itemView.UpdateDurationText(true);
                    }
                    else
                    {
                        itemView.StateFocused = true;
                    }
                }
            }

            // Trigger focus change event

            ChooserLogger.Log("Send focus change event", ChooserLogger.LogLevel.LOG_ERROR);
            JsonData dataItemInfo = new JsonData();
            dataItemInfo["group"] = groupIndex;
            dataItemInfo["item"] = itemIndex;
            EventMediator.Trigger("EVENT_LIST_FOCUSCHANGE", dataItemInfo);     // Command with Data
        }

        private void OnLinearItemFocusInEnd(LinearView linearView, int groupIndex, int itemIndex)
        {

        }

        /// <summary>
        /// Mirror of OnLinearItemFocusInStart that clears the focused state; it sends no event.
        /// </summary>
        private void OnLinearItemFocusOutStart(LinearView linearView, int groupIndex, int itemIndex)
        {
            ChooserLogger.Log("linearView.name:" + linearView.Name + ",itemindex :" + itemIndex, ChooserLogger.LogLevel.LOG_ERROR);

            if (groupIndex != 1)
            {
                BaseItemView itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as BaseItemView;

                if (itemView != null)
                {
                    if (viewType != CommonDefines.ChooserType.eChooserVod)  // Channel & Consumer
                    {
                        if (itemView.TextItemObj != null)
                        {
                            itemView.TextItemObj.StateFocused = false;
                        }
                        itemView.UpdateDurationText(false);
                    }
                    else
                    {
                        itemView.StateFocused = false;
                    }

                }
            }
        }
    }
}
