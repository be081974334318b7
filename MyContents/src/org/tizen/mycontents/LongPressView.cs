/*
 * Shows a long-press option popup for the focused content item. RenderView reads the item from the
 * navigation parameter and decides whether deletion is offered. It then builds a translucent
 * full-screen backdrop on the main view's background view and an option list placed beside the
 * focused grid cell. Focus changes in the list are spoken through Tts, and clicks go through
 * Router either to the information window or to a two-button delete confirmation popup. The Back
 * key and the "HidePopup" event both call Router.Back, and DestroyView unsubscribes the event and
 * then disposes the list and the backdrop.
 */
using System;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using nux = Tizen.NUI;
using Tizen.TV.Service.SAF;
using Common.PickerWidget;
using CommonPopupWidget;
namespace org.tizen.mycontents
{
    public class LongPressView : IBaseView
	{
		private nux.BaseComponents.View parentView = null;
		private nux.BaseComponents.View bgView = null;
		private MainView mainView;
		private string fileName = "";
		private string voiceText = "";
		/// <summary>
		/// Makes only the first focus event speak the longer announcement that includes the file
		/// name and item count; later focus changes speak just the label.
		/// </summary>
		private bool firstEnter = true;
		/// <summary>
		/// Serves both as the list's width and as the margin checked in createList when deciding
		/// which side of the focused item the list goes.
		/// </summary>
		private readonly int LISTWIDTH = 400;
		/// <summary>
		/// Order matters: onOptionListItemClick treats index 0 as information and any other index
		/// as delete.
		/// </summary>
		private string[] listItemText = {TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P,
			TextResources.TextResources.Resources.UID_DELETE};
		/// <summary>
		/// Incremented once per item added in createList. It bounds the focus index in
		/// onOptionListEvent and is spoken as the item count.
		/// </summary>
		private int listItemCount = 0;
		private SAFOptionList longPressOptList;
		private DelegateCommand optionListClickedCmd;
        /// <summary>
        /// True only for a recorded MP4 item that is not currently recording; only then is the
        /// delete entry added.
        /// </summary>
        public bool deleteFlag;
		/// <summary>
		/// Kept so the information window receives the same ViewInfo, whose parameter still holds
		/// the item.
		/// </summary>
		private ViewInfo viewSave;

		public void RenderView(ViewInfo viewInfo)
		{
			// Registered before the null checks, so it stays subscribed even when the method
			// returns early; DestroyView removes it.
			EventMediator.On("HidePopup", onHidePopup);
			Logger.E("[LongPressView RenderView!]");

			ContentBaseModel itemBase = viewInfo.navigateViewInfo.Parameter as ContentBaseModel;
			if (itemBase == null)
			{
				Logger.E("[LongPressView] RenderView! itemBase is null, return");
				return;
			}

			ContentModel item = itemBase.ItemData;
			if (item == null)
			{
				Logger.E("[LongPressView] RenderView! item is null, return");
				return;
			}

			fileName = item.DisplayName;
			Logger.E("[LongPressView RenderView!] item.DisplayName: " + item.DisplayName);

			viewSave = viewInfo;
			if (item.MediaItemType == ContentConstants.MediaItemType.Recorded_Mp4 && !item.IsRecording)
			{
                deleteFlag = true;
			}
			else
			{
                deleteFlag = false;
			}

			mainView = Global.GetInstance().MainViewInstance;
			parentView = mainView.GetBgView();

			// createBg must run first, because createList adds the list to bgView; both need
			// parentView set just above.
			createBg();
			createList();

			ShowView(viewInfo);
		}

		public void ShowView(ViewInfo viewInfo = null)
		{
			Logger.E("[LongPressView ShowView!]");
			bgView.Show();
		}

		public void HideView(ViewInfo viewInfo = null)
		{
			Logger.E("[LongPressView]HideView!");
			longPressOptList.Hide();
            bgView.Hide();
        }

		public void DestroyView(ViewInfo viewInfo = null)
		{
			Logger.E("[LongPressView]DestroyView!");
            EventMediator.Remove("HidePopup", onHidePopup);

			// The list is detached from the backdrop before it is disposed, and the backdrop is
			// detached from parentView before its own disposal.
			if (bgView != null)
			{
				bgView.Remove(longPressOptList);
			}

			if (longPressOptList != null)
			{
				longPressOptList.Dispose();
				longPressOptList = null;
			}

			if (parentView != null)
			{
				parentView.Remove(bgView);
			}

			if (bgView != null)
			{
				bgView.Dispose();
				bgView = null;
			}
		}

		private void createBg()
		{
			Logger.E("[CreateBt!]");
			bgView = new nux.BaseComponents.View();
			bgView.Position = new Position(0.0f, 0.0f, 0.0f);
            // Covers the whole 1920x1080 screen, and RaiseToTop keeps it above the content behind
            // it.
            bgView.Size2D = new Size2D(1920, 1080);
			bgView.ParentOrigin = ParentOrigin.TopLeft;
			bgView.PivotPoint = PivotPoint.TopLeft;
			bgView.BackgroundColor = new nux.Color(0.0f, 0.1f, 0.1f, 0.4f);
			parentView.Add(bgView);
			bgView.RaiseToTop();
		}

		private void createList()
		{
			Logger.E("[LongPressView] createList ");
			int posX = 0, posY = 0;
			int focusedIndexH = 0, focusedIndexV = 0;
			GridView gridView = null;

			if (mainView.GetContentView().GetGridList() == null)
			{
				Logger.E("[LongPressView] createList gridList is null, return");
				return;
			}

			gridView = mainView.GetContentView().GetGridList().GetList();

			if (gridView == null)
			{
				Logger.E("[LongPressView] createList gridView is null, return");
				return;
			}

			gridView.GetFocusItemIndex(out focusedIndexH, out focusedIndexV);

			nux.Position2D pos = gridView.GetItemScreenPosition(focusedIndexH, focusedIndexV);
			posX = pos.X;
			posY = pos.Y;

			// Lifts the list 4 pixels above the focused item's top edge.
			posY -= 4;

			// Example without reversal: for an item at x=1500, posX becomes 1713; 1713+400 exceeds
			// 1920, so it moves back to 1319. With reversal, x=300 fails the left check and
			// becomes 513, while x=800 becomes 406.
			if (Global.GetInstance().IsReversed)
			{
				if (posX - LISTWIDTH < 0)
				{
					posX += 213;
				}
				else
				{
					posX -= 394;
				}
			}
			else
			{
				posX += 213;
				if (posX + LISTWIDTH > 1920)
				{
					posX -= 394;
				}
			}

			longPressOptList = new SAFOptionList("C_ListOption_White");
			longPressOptList.Name = "LongPressOptionList";
			longPressOptList.TopShadowEnable = false;
			longPressOptList.BottomShadowEnable = false;
			longPressOptList.PivotPoint = PivotPoint.TopLeft;
			longPressOptList.Position = new Position(posX, posY, 0);
			longPressOptList.ItemHeight = 80;
			bgView.Add(longPressOptList);

			// With ItemHeight 80, two entries get a height of 220 and a single information entry
			// gets 130.
			if (deleteFlag)
			{
                longPressOptList.Size2D = new Size2D(LISTWIDTH, 220);

                longPressOptList.AddData(listItemText[listItemCount]);
				listItemCount++;

				longPressOptList.AddData(listItemText[listItemCount]);
				listItemCount++;
			}
			else
			{
                longPressOptList.Size2D = new Size2D(LISTWIDTH, 130);

				longPressOptList.AddData(listItemText[listItemCount]);
				listItemCount++;
			}

			Logger.I("LongPressView createList add list item");

			longPressOptList.Show();
			longPressOptList.Focusable = true;
			longPressOptList.OptionListEvent += onOptionListEvent;
			longPressOptList.EnlargeType = EnlargeType.BACKGROUND_MAGNIFY_1;

			// Item clicks arrive through this bound command rather than through OptionListEvent.
			optionListClickedCmd = new DelegateCommand();
			optionListClickedCmd.ExecuteAction = onOptionListItemClick;
			longPressOptList.BindCommand(optionListClickedCmd);

			longPressOptList.KeyPressedEvent += onKeyPressedEvent;

			longPressOptList.RaiseToTop();

			// Focus is moved to the list so that key presses, including Back, reach
			// onKeyPressedEvent.
			SAFFocusMgr.GetInstance().SetFocus(longPressOptList);
		}

    	private void onKeyPressedEvent(object sender, nux.Key e)
		{
			Logger.E("[LongPressView] e.KeyPressedName = " + e.KeyPressedName);
			if (e.KeyPressedName == "XF86Back")
			{
				// Closes this popup through the router rather than hiding it directly.
				Router.GetInstance().Back();
			}
		}

		private void onOptionListEvent(Object o, ListView.ListEventArgs e)
		{
			Logger.E("[LongPressView]OnOptionListEvent e.EventType = " + e.EventType);

			switch (e.EventType)
			{
				case ListView.ListEventType.ITEM_FOCUS_CHANGED:
					Logger.E("[LongPressView]OnOptionListEvent focus changed from item " + e.param[0] + " to item " + e.param[1]);

					// param[0] is the previously focused index and param[1] the newly focused one;
					// only the new one is spoken.
					int index = e.param[1];
					if (index >= listItemCount)
					{
						Logger.E("[LongPressView]OnOptionListEvent index is out of listItemCount");
						break;
					}

					voiceText = listItemText[index];

					if (firstEnter)
					{
						firstEnter = false;

						// With deleteFlag there are two entries, so the plural resource is used;
						// otherwise the singular one follows the count.
						if (deleteFlag)
						{
							voiceText = fileName + ", " + listItemCount.ToString() + ", " + TextResources.TextResources.Resources.COM_TV_SID_ITEMS + ", " + listItemText[index];
						}
						else
						{
							voiceText = fileName + ", " + listItemCount.ToString() + ", " + TextResources.TextResources.Resources.COM_ITEM + ", " + listItemText[index];
						}
					}

					Tts.Play(voiceText);

					Logger.E("[LongPressView@OnOptionListEvent]voiceText" + voiceText);
					break;
			}
		}

		void onOptionListItemClick(Object source, CommandEventArgs e)
		{
			Logger.E("[FilterByView.cs@onOptionListItemClick] clicked item = " + e.Parameter);
			// The action is chosen from the list's focused index, not from e.Parameter.
			int optionListFocusedIndex = longPressOptList.FocusItemIndex;

			Logger.E("[LongPressView] clicked item = " + optionListFocusedIndex);
			// Leaves this popup before navigating, so the next view opens in its place.
			Router.GetInstance().Back();
			if (optionListFocusedIndex == 0)
			{
				string featureName = "SELECT_INFO";
				string eventName = "EV009";
				string data = "";
				Logger.I("LongPressView select information, and send KPILogger info");
				KpiLogger.Instance.Send(featureName, eventName, data);
				Router.GetInstance().Navigate("InforWindow", viewSave);
			}
			else
			{
				string featureName = "SELECT_DELETE";
				string eventName = "EV010";
				string data = "";
				Logger.I("LongPressView select delete, and send KPILogger info");
				KpiLogger.Instance.Send(featureName, eventName, data);

				// A fresh ViewInfo marks the confirmation as a destroyable popup over the main
				// view, with focus returning to "Options".
				ViewInfo viewInfo = new ViewInfo();
				viewInfo.currentViewInfo.focusWidgetID = "Options";
				viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
				viewInfo.navigateViewInfo.ViewType = ViewType.POPUP;
				viewInfo.navigateViewInfo.IsDestroyView = true;

				SubListInfo subListInfo = new SubListInfo();

				subListInfo.msgStyle = "twoButton";
				subListInfo.msgTitle = TextResources.TextResources.Resources.COM_SID_DELETE;
				subListInfo.msgContentText = TextResources.TextResources.Resources.TV_SID_DELETE_SELECTED_ITEMS_QUES;
				subListInfo.msgDescription = "Delete selected items in longPressView?";
				subListInfo.btn1Text = TextResources.TextResources.Resources.COM_SID_DELETE;
				subListInfo.btn2Text = TextResources.TextResources.Resources.COM_SID_CANCEL;

				viewInfo.navigateViewInfo.Parameter = subListInfo;
				Router.GetInstance().Navigate("CommonPopupView", viewInfo);
			}
		}

		private void onHidePopup(object o)
		{
			Logger.E("--------------[LongPressView]onHidePopup");
			// After DestroyView has nulled bgView, a late "HidePopup" event does not trigger
			// another Back.
			if (bgView != null)
			{
				Router.GetInstance().Back();
			}
		}

		void Update(object sender, PropertyChangedEventArgs e)
		{
			// Only logs the changed property name.
			Logger.E("[MainView.cs@PropertyChanged's callback, Update, e.PropertyName = " + e.PropertyName);
		}

		/// <summary>
		/// Resuming and pausing need no work here; showing and hiding go through ShowView and
		/// HideView.
		/// </summary>
		public void ResumeView(ViewInfo viewInfo = null)
		{

		}

		public void PauseView(ViewInfo viewInfo = null)
		{

		}

        /// <summary>
        /// Hides only the backdrop, unlike HideView, which also hides the list explicitly.
        /// </summary>
        public void Hide(ViewInfo viewInfo = null)
        {
			bgView.Hide();
        }
    }
}
