/*
 * Shows one channel search result as an image tile with a channel number and a sub icon, plus a
 * progress bar on a shadow image over the tile while the listed airing is in progress. LoadItem
 * (called from the constructor) and UpdateItem both read a VCChannelModel. They convert its start
 * and end strings and the current UTC time into comparable numbers and keep them in startTime,
 * endTime and curTime. While the current time lies strictly between start and end, a repeating
 * timer advances the bar on each tick. Once the window ends, the tick hides the bar and releases
 * the timer, and UnloadItem tears down the timer, bar, shadow and tile in that order.
 */
using System;

namespace Tizen.TV.Service.CommonSearch
{
	internal class ThumbVCChannelView:Tizen.TV.NUI.Control
	{
		private Tizen.TV.NUI.ImageItem imageItem = null;
		/// <summary>
		/// Exists only while an airing is in progress; every path that leaves that state stops it,
		/// detaches ProgressTimer_Tick and disposes it.
		/// </summary>
		private Tizen.NUI.Timer progressTimer = null;
		private Tizen.NUI.BaseComponents.ImageView shadowItem = null;
		private Tizen.TV.NUI.ProgressBar progressBar = null;
		/// <summary>
		/// The three times come from TimeMgr.ConvertStringToUTCTime. They stay 0 until an item with
		/// both times positive is loaded, and UpdateItem leaves the last values in place when a
		/// later item lacks them.
		/// </summary>
		private long curTime = 0;
		private long startTime = 0;
		private long endTime = 0;

		public ThumbVCChannelView(object data):base()
		{
			LoadItem(data);
		}

		public void UnloadItem()
		{
			// The timer is stopped first so that no tick runs against a bar being disposed; the
			// bar then leaves the shadow before the shadow leaves the tile.
			if (progressTimer != null)
			{
				progressTimer.Stop();
				progressTimer.Tick -= ProgressTimer_Tick;
				progressTimer.Dispose();
				progressTimer = null;
			}

			if (shadowItem != null)
			{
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

			if(imageItem != null)
			{
				imageItem.MainImageLoadingStatusChangedEvent -= MainImageLoadingStatusChangedEvent;
				Remove(imageItem);
				imageItem.Dispose();
				imageItem = null;
			}
		}

		public void UpdateItem(Tizen.TV.NUI.LinearBridge bridge, int groupIndex, int itemIndex)
		{
			if(bridge == null)
			{
				SearchLogger.Log("-----bridge == null");
				return ;
			}
			VCChannelModel itemData = bridge.GetData(itemIndex, groupIndex) as VCChannelModel;
			if(itemData == null)
			{
				SearchLogger.Log("-----itemData == null");
				return ;
			}
			if(imageItem == null)
			{
				imageItem = new Tizen.TV.NUI.ImageItem("C_ImageItem_WhiteMultiline03")
				{
					Size2D = new Tizen.NUI.Size2D(CommonDefine.RESULT_LIST_ITEM_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4),
					Position = new Tizen.NUI.Position(0.0f, 0.0f, 0.0f),
					SubIconURL = ResourceManager.ICON_TVPLUS,
					SubIconWidth = CommonDefine.RESULT_LIST_LOGO_W,
					SubIconOpacity = 0.6f
				};
				Add(imageItem);
			}
			// The shadow is built once and kept across updates; the progress bar is added to it,
			// so the bar's position is relative to the shadow.
			if(shadowItem == null)
			{
				shadowItem = new Tizen.NUI.BaseComponents.ImageView(ResourceManager.SE_CONTENTS_SHADOW);
				shadowItem.Size2D = new Tizen.NUI.Size2D(348, 132);
				shadowItem.Position2D = new Tizen.NUI.Position2D(2, 72);
				imageItem.Add(shadowItem);
			}

			// Cleared first so that an item without an image path does not show the previous
			// item's picture.
			imageItem.MainImageURL = "";
			if(itemData.imagePath != null && itemData.imagePath.Length > 0)
			{
				imageItem.MainImageURL = itemData.GetImageForLock(itemData);
			}
			imageItem.MainText = itemData.title;
			imageItem.SubText1 = itemData.channeNo;

			SearchLogger.Log("-----MainText["+itemData.title+"], SubText1["+itemData.subTitle+"]");

			// A non-positive converted time is treated as missing; without both times the tile
			// drops its timer and disables and hides the bar.
			if (TimeMgr.ConvertStringToUTCTime(itemData.startTime) > 0 && TimeMgr.ConvertStringToUTCTime(itemData.endTime) > 0)
			{
				endTime = TimeMgr.ConvertStringToUTCTime(itemData.endTime);
				startTime = TimeMgr.ConvertStringToUTCTime(itemData.startTime);
				// The current time is formatted as a UTC string and parsed by the same converter,
				// so all three values share one scale.
				curTime = TimeMgr.ConvertStringToUTCTime(TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ"));
				if (curTime > startTime && curTime < endTime)
				{
					if (progressTimer == null)
					{
						progressTimer = new Tizen.NUI.Timer(60000);
						progressTimer.Tick += ProgressTimer_Tick;
					}
					// Stop followed by Start restarts the interval, so the next tick comes a full
					// 60000 after this update even when the timer already existed.
					progressTimer.Stop();
					progressTimer.Start();
					if (progressBar == null)
					{
						progressBar = new Tizen.TV.NUI.ProgressBar("C_ProgressBar_Black");
						progressBar.Position2D = new Tizen.NUI.Position2D(10, 125);
						progressBar.Size2D = new Tizen.NUI.Size2D(328, 2);
						shadowItem.Add(progressBar);
					}
					progressBar.StateEnabled = true;
					progressBar.Show();
					// Both values are time differences divided by 60000. For example, start 0, end
					// 3,600,000 and now 1,800,000 give MaxValue 60 and CurrentValue 30.
					// Convert.ToUInt32 runs before the division, so a difference above
					// uint.MaxValue throws OverflowException.
					progressBar.MaxValue = Convert.ToUInt32(endTime - startTime)/60000;
					progressBar.MinValue = 0;
					progressBar.CurrentValue = Convert.ToUInt32(curTime - startTime)/60000;
				}
				else
				{
					if(progressTimer != null)
					{
						progressTimer.Stop();
						progressTimer.Tick -= ProgressTimer_Tick;
						progressTimer.Dispose();
						progressTimer = null;
					}
					// Outside the window the bar is disabled but stays shown; only the
					// missing-time branch below also hides it.
					if(progressBar != null)
					{
						progressBar.StateEnabled = false;
					}
				}
			}
			else
			{
				if(progressTimer != null)
				{
					progressTimer.Stop();
					progressTimer.Tick -= ProgressTimer_Tick;
					progressTimer.Dispose();
					progressTimer = null;
				}
				if(progressBar != null)
				{
					progressBar.StateEnabled = false;
					progressBar.Hide();
				}
			}
		}

		public void FocusChange(Tizen.TV.NUI.LinearBridge bridge, int groupIndex, int itemIndex, bool FlagFocused)
		{
			if(bridge == null)
			{
				SearchLogger.Log("-----bridge == null");
				return ;
			}
			if(imageItem == null)
			{
				SearchLogger.Log("-----imageItem == null");
				return ;
			}
			// The sub icon's opacity rises from the 0.6 set at creation to 0.9 while focused, and
			// returns to 0.6 when focus leaves.
			if(FlagFocused)
			{
				imageItem.StateFocused = true;
				imageItem.SubIconOpacity = 0.9f;
			}
			else
			{
				imageItem.StateFocused = false;
				imageItem.SubIconOpacity = 0.6f;
			}
		}

		private void LoadItem(object data)
		{
			VCChannelModel itemData = data as VCChannelModel;
			if(itemData == null)
			{
				SearchLogger.Log("-----itemData == null, return !!! ");
				return ;
			}
			imageItem = new Tizen.TV.NUI.ImageItem("C_ImageItem_WhiteMultiline03")
			{
				Size2D = new Tizen.NUI.Size2D(CommonDefine.RESULT_LIST_ITEM_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4),
				Position = new Tizen.NUI.Position(0.0f, 0.0f, 0.0f),
				SubIconURL = ResourceManager.ICON_TVPLUS,
				SubIconWidth = CommonDefine.RESULT_LIST_LOGO_W,
				MainImageURL = itemData.GetImageForLock(itemData),
				MainText = itemData.title,
				SubText1 = itemData.channeNo,
				SubIconOpacity = 0.6f
			};
			imageItem.MainImageLoadingStatusChangedEvent += MainImageLoadingStatusChangedEvent;
			Add(imageItem);

			shadowItem = new Tizen.NUI.BaseComponents.ImageView(ResourceManager.SE_CONTENTS_SHADOW);
			shadowItem.Size2D = new Tizen.NUI.Size2D(348, 132);
			shadowItem.Position2D = new Tizen.NUI.Position2D(2, 72);
			imageItem.Add(shadowItem);

			// If either time is not positive, the fields keep their initial 0, so the check below
			// (0 > 0) fails and neither a timer nor a bar is made.
			if (TimeMgr.ConvertStringToUTCTime(itemData.startTime) > 0 && TimeMgr.ConvertStringToUTCTime(itemData.endTime) > 0)
			{
				endTime = TimeMgr.ConvertStringToUTCTime(itemData.endTime);
				startTime = TimeMgr.ConvertStringToUTCTime(itemData.startTime);
				curTime = TimeMgr.ConvertStringToUTCTime(TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ"));
			}

			if (curTime > startTime && curTime < endTime)
			{
				progressTimer = new Tizen.NUI.Timer(60000);
				progressTimer.Tick += ProgressTimer_Tick;
				progressTimer.Stop();
				progressTimer.Start();

				progressBar = new Tizen.TV.NUI.ProgressBar("C_ProgressBar_Black");
				progressBar.Position2D = new Tizen.NUI.Position2D(10, 125);
				progressBar.Size2D = new Tizen.NUI.Size2D(328, 2);
				progressBar.StateEnabled = true;
				progressBar.MaxValue = Convert.ToUInt32(endTime - startTime)/60000;
				progressBar.MinValue = 0;
				progressBar.CurrentValue = Convert.ToUInt32(curTime - startTime)/60000;
				shadowItem.Add(progressBar);
			}
			else
			{
				if(progressTimer != null)
				{
					progressTimer.Stop();
					progressTimer.Tick -= ProgressTimer_Tick;
					progressTimer.Dispose();
					progressTimer = null;
				}
			}
		}

		private void MainImageLoadingStatusChangedEvent(object sender, Tizen.TV.NUI.ImageItem.MainImageLoadingStatusChangedEventArgs e)
		{
			var type = e.LoadingStatusType;
			SearchLogger.I($"loading status type ===== {type}, item's title ===== {imageItem.MainText}");
			if (type == Tizen.NUI.BaseComponents.ImageView.LoadingStatusType.Failed)
			{
				imageItem.MainImageURL = ResourceManager.ICON_DEFAULT_TVSHOW;
			}
		}

		/// <summary>
		/// Returning true keeps the timer repeating and returning false stops it; false is returned
		/// only when no bar exists.
		/// </summary>
		private bool ProgressTimer_Tick(object source, Tizen.NUI.Timer.TickEventArgs e)
		{
			SearchLogger.I("-----");

			if(progressBar == null)
			{
				SearchLogger.I("progressBar is null");
				return false;
			}

			SearchLogger.I("+++++MainText : "+ imageItem.MainText);
			SearchLogger.I("+++++sta time : "+TimeMgr.ConvertUTCTimeToLocalStr(startTime, "%Y-%m-%dT%H:%M:%SZ"));
			SearchLogger.I("+++++cur time : "+TimeMgr.GetCurLocalTimeStr("%Y-%m-%dT%H:%M:%SZ"));
			SearchLogger.I("+++++end time : "+TimeMgr.ConvertUTCTimeToLocalStr(endTime, "%Y-%m-%dT%H:%M:%SZ"));

			// Only curTime is refreshed, while start and end stay as last loaded. For example,
			// with start 0 and end 3,600,000, a now of 3,600,000 fails curTime < endTime, so the
			// bar is hidden and the timer released.
			curTime = TimeMgr.ConvertStringToUTCTime(TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ"));
			SearchLogger.I($"-----startTime[{startTime}], endTime[{endTime}], curTime[{curTime}]");
			if (curTime > startTime && curTime < endTime)
			{
				progressBar.CurrentValue = Convert.ToUInt32(curTime - startTime)/60000;
			}
			else
			{
				progressBar.StateEnabled = false;
				progressBar.Hide();
				progressTimer.Stop();
				progressTimer.Tick -= ProgressTimer_Tick;
				progressTimer.Dispose();
				progressTimer = null;
			}
			return true;
		}
	}
}
