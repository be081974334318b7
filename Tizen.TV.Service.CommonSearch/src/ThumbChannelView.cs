/*
 * Draws one channel search result: an ImageItem carrying an image, title, channel number and
 * subtitle, with a shadow strip over its lower part that holds a time label and, for a programme
 * on air now, a progress bar. LoadItem builds the tree once from the constructor's data.
 * UpdateItem refills or rebuilds it from a LinearBridge when the row is reused. UnloadItem tears
 * it down in reverse before the owner disposes the view. The start, end and current times are kept
 * in fields shared with a one-minute Timer, whose tick advances the bar and removes it once the
 * programme is no longer airing.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.TV.Service.CommonSearch
{
    class ThumbChannelView : Control
    {
        /// <summary>
        /// Root child of this control. It is null until a ChannelModel is loaded and again after
        /// UnloadItem; FocusChange and UpdateItem check for that.
        /// </summary>
        private ImageItem imageItem;
        private TextLabel textLable;
        /// <summary>
        /// Exists only while the programme is airing; whenever it is not, the timer is stopped,
        /// unhooked where shown, disposed and nulled.
        /// </summary>
        private Timer progressTimer = null;
        /// <summary>
        /// Times as returned by TimeMgr.ConvertStringToUTCTime. The progress bar's minute counts
        /// come from subtracting two of them and dividing by 60*1000.
        /// </summary>
        private long curTime = 0;
        private long startTime = 0;
        private long endTime = 0;
        private ImageView shadowItem;
        private ProgressBar progressBar;


        public ThumbChannelView(object data)
        {
            LoadItem(data);
        }

        /// <summary>
        /// Releases the parts in reverse order of building. The timer goes first, so no tick
        /// reaches the bar during teardown. Then the label and bar leave the shadow, the shadow
        /// leaves the image item and the image item leaves this control, each detached before it is
        /// disposed. The fields are nulled so a later UpdateItem rebuilds them.
        /// </summary>
        public void UnloadItem()
        {
            if (progressTimer != null)
            {
                progressTimer.Stop();
                progressTimer.Tick -= ProgressTimer_Tick;
                progressTimer.Dispose();
                progressTimer = null;
            }

            if (imageItem != null)
            {
                imageItem.MainImageLoadingStatusChangedEvent -= MainImageLoadingStatusChangedEvent;
                if (shadowItem != null)
                {
                    if (textLable != null)
                    {
                        shadowItem.Remove(textLable);
                        textLable.Dispose();
                        textLable = null;
                    }
                    if (progressBar != null)
                    {
                        shadowItem.Remove(progressBar);
                        progressBar.Dispose();
                        progressBar = null;
                    }
                    imageItem.Remove(shadowItem);
                    shadowItem.Dispose();
                    shadowItem = null;
                }

                this.Remove(imageItem);
                imageItem.Dispose();
                imageItem = null;
            }

        }

        /// <summary>
        /// Refills the view from the data now at the given position. It reuses existing children
        /// and creates any that UnloadItem, or a LoadItem that got no channel data, left null. A
        /// null bridge or non-channel data leaves the view as it was.
        /// </summary>
        public void UpdateItem(LinearBridge bridge, int groupIndex, int itemIndex)
        {
            if (bridge == null)
            {
                SearchLogger.Log("-----bridge == null");
                return;
            }

            var itemData = bridge.GetData(itemIndex, groupIndex);

            ChannelModel item = itemData as ChannelModel;

            if (item == null)
            {
                SearchLogger.Log("-----itemData == null");
                return;
            }

            if (imageItem == null)
            {
                // A rebuilt image item is added to this control straight away, so the shadow below
                // can be attached to it.
                imageItem = new ImageItem("C_ImageItem_WhiteMultiline02");
                imageItem.Size2D = new Size2D(CommonDefine.RESULT_LIST_ITEM_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4);
                imageItem.Position = new Position(0, 0, 0);

                this.Add(imageItem);
            }

            // The URL is cleared first, so a reused view whose item has no imagePath shows no
            // image rather than the previous channel's.
            imageItem.MainImageURL = "";
            if (item.imagePath != null && item.imagePath.Length > 0)
            {
                imageItem.MainImageURL = item.GetImageForLock(item);
            }
            imageItem.MainText = item.title;

            imageItem.SubText2 = item.subTitle;
            imageItem.SubText1 = item.channeNo;

            SearchLogger.Log("-----MainText[" + item.title + "], SubText2[" + item.subTitle + "], SubText1[" + item.channeNo + "]");

            // A new label joins the tree through shadowItem.Add in the shadow block below.
            if (textLable == null)
            {
                textLable = new TextLabel();
                textLable.Size2D = new Size2D(CommonDefine.RESULT_LIST_ITEM_W - 34, 30);
                textLable.Position2D = new Position2D(16, 97);
                textLable.ParentOrigin = ParentOrigin.TopLeft;
                textLable.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                textLable.PointSize = 20.0f;
                textLable.FontFamily = "QuavilorOneUI_400";
                textLable.VerticalAlignment = VerticalAlignment.Center;
            }

            if (shadowItem == null)
            {
                shadowItem = new ImageView(ResourceManager.SE_CONTENTS_SHADOW);
                shadowItem.Size2D = new Size2D(348, 132);
                shadowItem.Position2D = new Position2D(2, 72);
                shadowItem.Add(textLable);
                imageItem.Add(shadowItem);
            }

            // When IsOSDReversed reports true the label aligns to its end edge; otherwise it
            // aligns to its beginning.
            if (FunctionProvider.Instance.IsOSDReversed())
            {
                textLable.HorizontalAlignment = HorizontalAlignment.End;
            }
            else
            {
                textLable.HorizontalAlignment = HorizontalAlignment.Begin;
            }

            // Both times must parse to a positive value. Otherwise the label is cleared, the timer
            // is released and the progress bar is disabled and hidden.
            if (TimeMgr.ConvertStringToUTCTime(item.startTime) > 0 && TimeMgr.ConvertStringToUTCTime(item.endTime) > 0)
            { 

                // The fields are refreshed so the timer tick measures progress against this item,
                // not the one the view showed before.
                endTime = TimeMgr.ConvertStringToUTCTime(item.endTime);
                startTime = TimeMgr.ConvertStringToUTCTime(item.startTime);
                curTime = TimeMgr.ConvertStringToUTCTime(TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ"));

                // Both comparisons are strict, so a current time exactly equal to the start or end
                // counts as not airing.
                if (curTime > startTime && curTime < endTime)
                {
                    // The label shows start and end in local 12-hour strftime-style form, for
                    // example 08:00 PM - 09:00 PM.
                    var startTimeStr = TimeMgr.ConvertUTCTimeToLocalStr(startTime, "%I:%M %p");
                    startTimeStr += " - ";
                    startTimeStr += TimeMgr.ConvertUTCTimeToLocalStr(endTime, "%I:%M %p");
                    textLable.Text = startTimeStr;

                    if (progressTimer == null)
                    {
                        progressTimer = new Timer(60 * 1000);
                        progressTimer.Tick += ProgressTimer_Tick;
                    }
                    // Stop followed by Start restarts the one-minute interval from now, even when
                    // the timer is reused.
                    progressTimer.Stop();
                    progressTimer.Start();

                    if (progressBar == null)
                    {
                        progressBar = new ProgressBar("C_ProgressBar_Black");
                        progressBar.Position2D = new Position2D(10, 125);
                        progressBar.Size2D = new Size2D(328, 2);
                        shadowItem.Add(progressBar);
                    }
                    progressBar.StateEnabled = true;
                    // Show undoes a Hide left on this reused view by the invalid-time branch or by
                    // an expired tick.
                    progressBar.Show();
                    // The curTime > startTime guard keeps both differences positive, so
                    // Convert.ToUInt32 does not throw for spans under uint.MaxValue, and integer
                    // division drops partial minutes. Example: start 0, end 3,600,000 and current
                    // 1,830,000 give MaxValue 60 and CurrentValue 30.
                    progressBar.MaxValue = Convert.ToUInt32(endTime - startTime) / (60 * 1000);
                    progressBar.MinValue = 0;
                    progressBar.CurrentValue = Convert.ToUInt32(curTime - startTime) / (60 * 1000);
                }
                else
                {
                    // A programme that has already ended shows no text.
                    textLable.Text = "";
                    // An upcoming programme shows its local start as month/day/year and 12-hour
                    // time.
                    if (curTime < startTime)
                    {
                        var progStr = TimeMgr.ConvertUTCTimeToLocalStr(startTime, "%m/%d/%Y, %I:%M %p");
                        SearchLogger.Log("-----upcoming Time : " + progStr);
                        textLable.Text = progStr;
                    }
                    if (progressTimer != null)
                    {
                        progressTimer.Stop();
                        progressTimer.Tick -= ProgressTimer_Tick;
                        progressTimer.Dispose();
                        progressTimer = null;
                    }
                    if (progressBar != null)
                    {
                        progressBar.StateEnabled = false;
                    }
                }
            }
            else
            {
                // Times that fail to parse to positive values clear the label, and the bar is both
                // disabled and hidden.
                textLable.Text = "";
                if (progressTimer != null)
                {
                    progressTimer.Stop();
                    progressTimer.Tick -= ProgressTimer_Tick;
                    progressTimer.Dispose();
                    progressTimer = null;
                }
                if (progressBar != null)
                {
                    progressBar.StateEnabled = false;
                    progressBar.Hide();
                }
            }
        }

        /// <summary>
        /// Only copies the flag onto imageItem.StateFocused. The bridge is only checked for null,
        /// the indices are unused, and a view with no image item ignores the call.
        /// </summary>
        public void FocusChange(LinearBridge bridge, int groupIndex, int itemIndex, bool FlagFocused)
        {
            if (bridge == null)
            {
                SearchLogger.Log("-----bridge == null");
                return;
            }
            if (imageItem == null)
            {
                SearchLogger.Log("-----imageItem == null");
                return;
            }
            if (FlagFocused)
            {
                imageItem.StateFocused = true;
            }
            else
            {
                imageItem.StateFocused = false;
            }
        }

        /// <summary>
        /// Builds the first tree from the constructor's data. Anything other than a ChannelModel
        /// leaves the view empty, which UpdateItem can fill later.
        /// </summary>
        private void LoadItem(object data)
        {
            ChannelModel item = data as ChannelModel;

            if (item == null)
            {
                SearchLogger.Log("-----itemData == null, return !!! ");
                return;
            }
            imageItem = new ImageItem("C_ImageItem_WhiteMultiline02");
            imageItem.Size2D = new Size2D(CommonDefine.RESULT_LIST_ITEM_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4);
            imageItem.Position = new Position(0, 0, 0);

            // The handler hooked here swaps in a default icon if this image fails to load;
            // UnloadItem unhooks it.
            imageItem.MainImageURL = item.GetImageForLock(item);
            imageItem.MainImageLoadingStatusChangedEvent += MainImageLoadingStatusChangedEvent;
           
            imageItem.MainText = item.title;
            imageItem.SubText1 = item.channeNo;
            // SubText2 is set only for a non-empty subtitle and is otherwise left unset.
            if (item.subTitle != null && item.subTitle.Length > 0)
            {
                imageItem.SubText2 = item.subTitle;
            }

            this.Add(imageItem);

            shadowItem = new ImageView(ResourceManager.SE_CONTENTS_SHADOW);
            shadowItem.Size2D = new Size2D(348, 132);
            shadowItem.Position2D = new Position2D(2, 72);
            imageItem.Add(shadowItem);

            // When either time fails to parse to a positive value, the fields keep their starting
            // 0. Below, curTime > startTime and curTime < startTime are then both false, so the
            // label stays empty and no timer or bar is made.
            if (TimeMgr.ConvertStringToUTCTime(item.startTime) > 0 && TimeMgr.ConvertStringToUTCTime(item.endTime) > 0)
            {
                endTime = TimeMgr.ConvertStringToUTCTime(item.endTime);
                startTime = TimeMgr.ConvertStringToUTCTime(item.startTime);
                curTime = TimeMgr.ConvertStringToUTCTime(TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ"));
            }

                textLable = new TextLabel();
            textLable.Size2D = new Size2D(CommonDefine.RESULT_LIST_ITEM_W - 34, 30);
            textLable.Position2D = new Position2D(16, 97);
            textLable.ParentOrigin = ParentOrigin.TopLeft;
            textLable.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            textLable.PointSize = 20.0f;
            textLable.FontFamily = "QuavilorOneUI_400";
            textLable.VerticalAlignment = VerticalAlignment.Center;

            
            if (FunctionProvider.Instance.IsOSDReversed())
            {
                textLable.HorizontalAlignment = HorizontalAlignment.End;
            }
            else
            {
                textLable.HorizontalAlignment = HorizontalAlignment.Begin;
            }

            // Uses the same airing test and minute arithmetic as UpdateItem, but every child here
            // is newly created.
            if (curTime > startTime && curTime < endTime)
            {
                var startTimeStr = TimeMgr.ConvertUTCTimeToLocalStr(startTime, "%I:%M %p");
                startTimeStr += " - ";
                startTimeStr += TimeMgr.ConvertUTCTimeToLocalStr(endTime, "%I:%M %p");
                textLable.Text = startTimeStr;

                progressTimer = new Timer(60 * 1000);
                progressTimer.Tick += ProgressTimer_Tick;
                progressTimer.Stop();
                progressTimer.Start();
                progressBar = new ProgressBar("C_ProgressBar_Black");
                progressBar.Position2D = new Position2D(10, 125);
                progressBar.Size2D = new Size2D(328, 2);
                progressBar.StateEnabled = true;
                progressBar.MaxValue = Convert.ToUInt32(endTime - startTime) / (60 * 1000);
                progressBar.MinValue = 0;
                progressBar.CurrentValue = Convert.ToUInt32(curTime - startTime) / (60 * 1000);

                shadowItem.Add(progressBar);
            }
            else
            {
                if (curTime < startTime)
                {
                    var progStr = TimeMgr.ConvertUTCTimeToLocalStr(startTime, "%m/%d/%Y, %I:%M %p");
                    SearchLogger.Log("-----upcoming Time : " + progStr);
                    textLable.Text = progStr;
                }
                if (progressTimer != null)
                {
                    progressTimer.Stop();
                    progressTimer.Tick -= ProgressTimer_Tick;
                    progressTimer.Dispose();
                    progressTimer = null;
                }
            }
            shadowItem.Add(textLable);
        }

        /// <summary>
        /// Logs every image loading status change. On Failed it replaces the image with
        /// ICON_DEFAULT_TVSHOW; other statuses leave the URL alone.
        /// </summary>
        private void MainImageLoadingStatusChangedEvent(object sender, ImageItem.MainImageLoadingStatusChangedEventArgs e)
        {
            var loadingStatus = e.LoadingStatusType;
            SearchLogger.I("loading status type ===== " + loadingStatus + 
            ", item's title ===== " + imageItem.MainText);
            
            if (loadingStatus == ImageView.LoadingStatusType.Failed) {
                imageItem.MainImageURL = ResourceManager.ICON_DEFAULT_TVSHOW;
            }
        }

        /// <summary>
        /// Runs each minute while the programme airs. Returning false when the bar is gone stops
        /// the NUI timer. Otherwise the current time is re-read and the bar advanced. Once curTime
        /// leaves the window, the bar is disabled and hidden and the timer is stopped, disposed and
        /// nulled, so UpdateItem creates a new one.
        /// </summary>
        private bool ProgressTimer_Tick(object source, Timer.TickEventArgs e)
        {
            SearchLogger.I("-----");
            if (progressBar == null)
            {
                SearchLogger.I("progressBar is null");
                return false;
            }
            SearchLogger.I("+++++MainText : " + imageItem.MainText);
            SearchLogger.I("+++++sta time : " + TimeMgr.ConvertUTCTimeToLocalStr(startTime, "%Y-%m-%dT%H:%M:%SZ"));
            SearchLogger.I("+++++cur time : " + TimeMgr.GetCurLocalTimeStr("%Y-%m-%dT%H:%M:%SZ"));
            SearchLogger.I("+++++end time : " + TimeMgr.ConvertUTCTimeToLocalStr(endTime, "%Y-%m-%dT%H:%M:%SZ"));

            curTime = TimeMgr.ConvertStringToUTCTime(TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ"));
            SearchLogger.I("-----startTime[" + startTime + "], endTime[" + endTime + "], curTime[" + curTime + "]");
            if (curTime > startTime && curTime < endTime)
            {
                // The same positive-difference guard as in UpdateItem keeps Convert.ToUInt32 from
                // throwing, and the bar moves in whole-minute steps.
                progressBar.CurrentValue = Convert.ToUInt32(curTime - startTime) / (60 * 1000);
            }
            else
            {
                progressBar.StateEnabled = false;
                progressBar.Hide();
                progressTimer.Stop();
                progressTimer.Dispose();
                progressTimer = null;
            }
            return true;
        }
    }
}
