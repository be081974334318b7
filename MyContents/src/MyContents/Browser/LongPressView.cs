/*
 * Shows a long-press option menu over the content grid for the focused item. RenderView reads the
 * item from the navigation parameter, builds a dimmed full-screen backdrop and an option list
 * placed next to the focused grid cell, focuses the list and starts a 10-second timer. The menu is
 * left through Router.Back, which is triggered by the timer, the Back key, a "HidePopup" event or
 * a chosen option; choosing Information or Delete then navigates onward. HideView and DestroyView
 * stop the timer, and DestroyView also unsubscribes from "HidePopup" and detaches and disposes the
 * list and backdrop.
 */
using System.Collections.Generic;
using Tizen.NUI;
using TextResources;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using static Tizen.NUI.BaseComponents.View;

using Tizen.TV.Service.SAF;
using MyContents.Common;
using MyContents.Mainview;

namespace MyContents.Browser
{
	public class LongPressView : IBaseView
	{
		private View parentView;
		private View bgView;
		private MainView mainView;

		private SAFOptionList longPressOptList;
		private DelegateCommand optionListClickedCmd;
		private ViewInfo viewSave;

		/// <summary>
		/// Display name of the long-pressed item, spoken ahead of the first focused option.
		/// </summary>
		private string fileName = "";
		private string voiceText = "";
		/// <summary>
		/// Stays true until the first ItemFocused event, so only that announcement carries the file
		/// name and option count.
		/// </summary>
		private bool firstEnter = true;


		private readonly int LISTWIDTH = 400;
		/// <summary>
		/// Option texts in list order: index 0 is Information and index 1 is Delete, matching the
		/// index test in onOptionListItemClick.
		/// </summary>
		private string[] listItemText = {
			TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P,
			TextResources.TextResources.Resources.COM_SID_DELETE
		};
		/// <summary>
		/// Number of options added by createList (1 or 2); onOptionListEvent ignores focus indices
		/// at or above it.
		/// </summary>
		private int listItemCount = 0;

		/// <summary>
		/// Set by RenderView; true only for a photo that is not a recording, which adds the Delete
		/// option and makes the list taller.
		/// </summary>
		public bool deleteFlag = false;

		private Timer timer;
		/// <summary>
		/// Subscribes to "HidePopup" before the null checks, so the subscription exists even when a
		/// missing item makes the method return early; DestroyView removes it.
		/// </summary>
		public void RenderView(ViewInfo viewInfo)
		{
			EventMediator.On("HidePopup", onHidePopup);
			Logger.E("[LongPressView RenderView!]");
			var itemBase = viewInfo.navigateViewInfo.Parameter as ContentBaseModel;
			if (itemBase == null)
			{
				Logger.E("[LongPressView] RenderView! itemBase is null, return");
				return;
			}


			var item = itemBase.ItemData;
			if (item == null)
			{
				Logger.E("[LongPressView] RenderView! item is null, return");
				return;
			}
			fileName = item.DisplayName;

			Logger.E("[LongPressView RenderView!] item.DisplayName: " + item.DisplayName);
			viewSave = viewInfo;
			// Only photos that are not recordings get the Delete option; every other item type
			// shows Information alone.
			if (item.MediaItemType == ContentItemType.eItemPhoto && !item.IsRecording)
			{
				deleteFlag = true;
			}
			else
			{
				deleteFlag = false;
			}
			// parentView must be set before createBg adds the backdrop to it, and createBg must
			// run before createList, which adds the list to bgView.
			mainView = Global.GetInstance().MainViewInstance;
			parentView = mainView.GetBgView();
			createBg();
			createList();
			ShowView(viewInfo);

			// The menu closes itself through Router.Back if no other exit happens within 10
			// seconds.
			StartTimer(10000);
		}

		public void ShowView(ViewInfo viewInfo = null)
		{
			Logger.E("[LongPressView ShowView!]");
			bgView.Show();
		}

		/// <summary>
		/// Stops and disposes any running timer first, so only one tick handler is subscribed at a
		/// time.
		/// </summary>
		public void StartTimer(uint millisecond = 10000)
		{
			StopTimer();

			Logger.E("[LongPressView]Start new timer");
			timer = new Timer(millisecond);
			timer.Tick += LongPressTimer_Tick;
			timer.Start();
		}

		private void StopTimer()
		{
			Logger.E("[LongPressView]StopTimer");
			if (timer != null)
			{
				Logger.E("[LongPressView] StopTimer dispose timer");
				timer.Stop();
				timer.Tick -= LongPressTimer_Tick;
				timer.Dispose();
				timer = null;
			}
		}

		/// <summary>
		/// One-shot handler: it disposes the timer and returns false so the NUI timer does not
		/// repeat, then navigates back, which closes this view.
		/// </summary>
		bool LongPressTimer_Tick(object source, Timer.TickEventArgs e)
		{
			Logger.E("[LongPressView] timer Callback LongPressViewTimer_Tick");		
			// If StopTimer has already cleared the field, no Back is issued.
			if (timer != null)
			{
				timer.Stop();
				timer.Tick -= LongPressTimer_Tick;
				timer.Dispose();
				timer = null;
				Logger.E("LongPressTimer_Tick to return back");
				Router.GetInstance().Back();
			}
			Logger.E("LongPressTimer_Tick end");
			return false;
		}
		public void HideView(ViewInfo viewInfo = null)
		{
			Logger.E("[LongPressView]HideView!");
			StopTimer();
			longPressOptList.Hide();
			bgView.Hide();
		}

		/// <summary>
		/// Detaches each child from its parent before disposing it: first the list from bgView,
		/// then bgView from parentView. The null checks let this run after a partial RenderView.
		/// </summary>
		public void DestroyView(ViewInfo viewInfo = null)
		{
			Logger.E("[LongPressView]DestroyView!");
			StopTimer();
			EventMediator.Remove("HidePopup", onHidePopup);
			if(bgView != null)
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

		/// <summary>
		/// Builds a full 1920x1080 overlay with a translucent dark tint, adds it to the main view's
		/// background view and raises it above its siblings, so the grid shows dimmed behind the
		/// menu.
		/// </summary>
		void createBg()
		{
			Logger.E("[CreateBt!]");
			bgView = new View();
			bgView.Position = new Position(0, 0, 0);
			bgView.Size2D = new Size2D(1920, 1080);
			bgView.ParentOrigin = ParentOrigin.TopLeft;
			bgView.PivotPoint = PivotPoint.TopLeft;
			bgView.BackgroundColor = new Color(0.0f, 0.1f, 0.1f, 0.4f);

			parentView.Add(bgView);
			bgView.RaiseToTop();
		}

		/// <summary>
		/// Positions the list beside the focused grid cell using that cell's screen position.
		/// Returns without building a list when the content view, grid list or grid view is
		/// missing.
		/// </summary>
		void createList()
		{
			Logger.E("[LongPressView] createList ");

			int listPosX = 0;
			int listPosY = 0;
			int index = 0;
			int jumpNumber = 0;
			GridView gridView = null;
			if ( mainView.GetContentView() == null || mainView.GetContentView().GetGridList() == null)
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
			gridView.GetFocusItemIndex(out index, out jumpNumber);
			var pos = gridView.GetItemScreenPosition(index, jumpNumber);
			listPosX = pos.X;
			listPosY = pos.Y;

			listPosY -= 4;

			// When IsReversed, x is reduced by 394 unless x - 400 would go below 0, in which case
			// 213 is added instead. Otherwise 213 is added, and 394 is taken back off if the
			// 400-wide list would pass 1920. For example, x = 1500 becomes 1713; since 1713 + 400
			// > 1920, the final x is 1319.
			if (Global.GetInstance().IsReversed)
			{
				if (listPosX - LISTWIDTH < 0)
				{
					listPosX += 213;
				}
				else
				{
					listPosX -= 394;
				}

			}
			else
			{
				listPosX += 213;
				if (listPosX + LISTWIDTH > 1920)
				{
					listPosX -= 394;
				}
				
			}
			longPressOptList = new SAFOptionList("C_ListOption_White");
			longPressOptList.Name = "LongPressOptionList";
			longPressOptList.TopShadowEnable = false;
			longPressOptList.BottomShadowEnable = false;
			longPressOptList.PivotPoint = PivotPoint.TopLeft;
			longPressOptList.Position = new Position(listPosX, listPosY, 0);
			longPressOptList.ItemHeight = 80;
			
			bgView.Add(longPressOptList);

			// Height follows the option count: 220 for two rows and 130 for one, with each row 80
			// tall. listItemCount also serves as the index of the next text to add.
			if (deleteFlag)
			{
				longPressOptList.Size2D = new Size2D(LISTWIDTH, 220);
				longPressOptList.AddData(listItemText[listItemCount], null, null);
				listItemCount++;
				longPressOptList.AddData(listItemText[listItemCount], null, null);
				listItemCount++;
			}
			else
			{
				longPressOptList.Size2D = new Size2D(LISTWIDTH, 130);
				longPressOptList.AddData(listItemText[listItemCount], null, null);
				listItemCount++;
			}
			Logger.I("LongPressView createList add list item");
			longPressOptList.Show();
			longPressOptList.Focusable = true;
			longPressOptList.OptionListEvent += onOptionListEvent;
			longPressOptList.EnlargeType = EnlargeType.All;

			// Item selection arrives through this command, which runs onOptionListItemClick.
			optionListClickedCmd = new DelegateCommand();
			optionListClickedCmd.ExecuteAction = onOptionListItemClick;

			longPressOptList.BindCommand(optionListClickedCmd);
			longPressOptList.KeyPressedEvent += onKeyPressedEvent;

			longPressOptList.RaiseToTop();


			// Focus moves to the list so that remote keys and ItemFocused events reach it.
			SAFFocusMgr.GetInstance().SetFocus(longPressOptList);
		}

		private void onKeyPressedEvent(object sender, Tizen.NUI.Key e)
		{
           Logger.E("[LongPressView] e.KeyPressedName = " + e.KeyPressedName);

			// The Back key closes the menu the same way the timer does.
			if (e.KeyPressedName == "XF86Back")
			{
				Router.GetInstance().Back();
			}
		}
		private void onOptionListEvent(object o, ListView.ListEventArgs e)
		{
			Logger.E("[LongPressView]OnOptionListEvent e.EventType = "+ e.EventType);
			switch (e.EventType)
			{	

				case ListView.ListEventType.ItemFocused:
					{
						Logger.E("[LongPressView]OnOptionListEvent focus changed from item "+e.param[0]+" to item "+e.param[1]);
						// e.param[1] holds the newly focused index, which picks the text to speak.
						int newIndex = e.param[1];
						if (newIndex >= listItemCount)
						{
							Logger.E("[LongPressView]OnOptionListEvent index is out of listItemCount");
							return;
						}
						voiceText = listItemText[newIndex];
						// The first announcement adds the file name, the option count and a
						// singular or plural word. For a photo it reads "<name>, 2, <items word>,
						// <Information>"; later focus moves read only the option text.
						if (firstEnter)
						{
							firstEnter = false;
							if(deleteFlag)
							{
								voiceText = fileName + ", " + listItemCount.ToString() + ", " + TextResources.TextResources.Resources.COM_TV_SID_ITEMS + ", " + listItemText[newIndex];
							}
							else
							{
								voiceText = fileName + ", " + listItemCount.ToString() + ", " + TextResources.TextResources.Resources.COM_ITEM + ", " + listItemText[newIndex];
							}
						}
						Tts.Play(voiceText);
						Logger.E("[LongPressView@OnOptionListEvent]voiceText" + voiceText);
						break;
					}
				default:
					break;
			}
		}

		private void onOptionListItemClick(object source, CommandEventArgs e)
		{
			Logger.E("[FilterByView.cs@onOptionListItemClick] clicked item = " + e.Parameter);

			// The list's focused index, not the command parameter, decides which option was
			// chosen.
			int index = longPressOptList.FocusItemIndex;
			Logger.E("[LongPressView] clicked item = " + index);

			// Back closes this menu before the next view is opened.
			Router.GetInstance().Back(); 
			if (index == 0) //information
			{
				var key = "SELECT_INFO";
				var value = "EV009";
				var icon_id = "";
				Logger.I("LongPressView select information, and send KPILogger info");
				KpiLogger.Instance.Send(key, value, icon_id);
				// Passes the ViewInfo saved in RenderView, whose parameter still holds the
				// long-pressed item.
				Router.GetInstance().Navigate("InforWindow", viewSave);
			}
			else //delete
			{
				var key = "SELECT_DELETE";
				var value = "EV010";
				var icon_id = "";
				Logger.I("LongPressView select delete, and send KPILogger info");
				KpiLogger.Instance.Send(key, value, icon_id);
				// Any index other than 0 is treated as Delete and opens a two-button confirmation
				// popup attached to the main view.
				var viewInfo = new ViewInfo();
				viewInfo.currentViewInfo.focusWidgetID = "Options";
				viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
				viewInfo.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
				viewInfo.navigateViewInfo.IsDestroyView = true;
				SubListInfo subListInfo = default(SubListInfo);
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
			// bgView is null before rendering and after DestroyView, so the event only navigates
			// back while the menu exists.
			if (bgView != null)
			{
				Router.GetInstance().Back();        
			}

		}

		private void Update(object sender, PropertyChangedEventArgs e)
		{
			Logger.E("[MainView.cs@PropertyChanged's callback, Update, e.PropertyName = " + e.PropertyName);
		}

		public void ResumeView(ViewInfo viewInfo = null)
		{
		}

		public void PauseView(ViewInfo viewInfo = null)
		{
		}

		/// <summary>
		/// Hides only the backdrop; the list, as its child, disappears with it. Unlike HideView,
		/// this leaves the timer running.
		/// </summary>
		public void Hide(ViewInfo viewInfo = null)
		{
			bgView.Hide();
		}
	}
}
