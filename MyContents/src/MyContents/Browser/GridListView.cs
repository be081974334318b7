using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using MyContents.Common;

namespace MyContents.Browser
{
    /// <summary>
    /// The content grid of a browser view: a toolkit GridView over a GridListDataBridge, in the view's
    /// content area. The items come as one flat list cut into the groups' sizes. Return on an item, the
    /// back key and the play key go to the content view through EventMediator (GridListViewItemPress,
    /// GridListViewReturnKey, GridListViewPlaykey, each with the grid); a focus move goes to the
    /// focus-change handler. Outside the edit mode, Return held for a second opens the focused item's
    /// long-press menu (LongPressView) instead, as SAF's grid tells a long press from a click.
    /// </summary>
    public class GridListView
    {
        private View parent;
        private GridView gridView;
        private GridListDataBridge bridge;
        private int viewType;
        private int editType;
        private bool isInEdit;
        private string sortType;
        private GridViewFocusChage focusChange;
        private int[] groupBorder = new int[0];
        private Timer longPressTimer;

        public GridListView(View parent, int viewType, int editType, bool isInEdit, string sortType)
        {
            this.parent = parent;
            this.viewType = viewType;
            this.editType = editType;
            this.isInEdit = isInEdit;
            this.sortType = sortType;
        }

        public void SetFocusChangeEvent(GridViewFocusChage focusChange)
        {
            this.focusChange = focusChange;
        }

        public void CreateList(List<object> dataList, List<object> groupList)
        {
            List<List<object>> groups = new List<List<object>>();
            List<int> border = new List<int>();
            int start = 0;
            int count = dataList == null ? 0 : dataList.Count;
            if (groupList != null)
            {
                foreach (object o in groupList)
                {
                    ContentGroupModel group = o as ContentGroupModel;
                    int size = group == null ? 0 : Math.Min(group.Size, count - start);
                    groups.Add(dataList.GetRange(start, size));
                    start += size;
                    border.Add(start);
                }
            }
            if (start < count)
            {
                groups.Add(dataList.GetRange(start, count - start));
                border.Add(count);
            }
            groupBorder = border.ToArray();

            bridge = new GridListDataBridge(groups, groupList, viewType, sortType, isInEdit, editType);
            bridge.SetFocusChangeEvent(focusChange);
            gridView = new GridView();
            gridView.Name = "ContentGridList";
            gridView.Size2D = new Size2D(parent.Size2D.Width, parent.Size2D.Height);
            gridView.GridEvent += onGridEvent;
            gridView.KeyEvent += onKeyEvent;
            parent.Add(gridView);
            gridView.SetBridge(bridge);
        }

        public GridView GetList()
        {
            return gridView;
        }

        /// <summary>
        /// The number of items up to the end of each group.
        /// </summary>
        public int[] GetgridGroupBorder()
        {
            return groupBorder;
        }

        public void SetEditStatus(bool isInEdit, int editType)
        {
            this.isInEdit = isInEdit;
            this.editType = editType;
            if (bridge == null)
            {
                return;
            }
            bridge.EditMode = isInEdit;
            bridge.EditModeType = editType;
            for (int g = 0; g < gridView.GetGroupCount(); g++)
            {
                for (int i = 0; i < gridView.GetItemCount(g); i++)
                {
                    gridView.UpdateItem(i, g);
                }
            }
        }

        public void ShowList()
        {
            gridView?.Show();
        }

        public void Hide()
        {
            gridView?.Hide();
        }

        public void Destroy()
        {
            if (gridView == null)
            {
                return;
            }
            stopLongPressTimer();
            gridView.GridEvent -= onGridEvent;
            gridView.KeyEvent -= onKeyEvent;
            gridView.SetBridge(null);
            gridView.Unparent();
            gridView.Dispose();
            gridView = null;
            bridge = null;
        }

        private void onGridEvent(object sender, GridView.GridEventArgs e)
        {
            if (e.EventType == GridView.GridEventType.FocusChanged)
            {
                focusChange?.Invoke(e.param[2], e.param[3]);
            }
            else if (e.EventType == GridView.GridEventType.ItemSelected)
            {
                EventMediator.Trigger(EventType.GRID_LIST_VIEW_ITEM_PRESS, gridView);
            }
        }

        private bool onKeyEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.KeyPressedName == "Return" && !isInEdit)
            {
                return onReturnKey(e.Key.State);
            }
            if (e.Key.State != Key.StateType.Down)
            {
                return false;
            }
            if (e.Key.KeyPressedName == "XF86Back")
            {
                EventMediator.Trigger(EventType.GRID_LIST_VIEW_RETURN_KEY, gridView);
                return true;
            }
            if (e.Key.KeyPressedName == "XF86AudioPlay" || e.Key.KeyPressedName == "XF86AudioPlayPause")
            {
                EventMediator.Trigger(EventType.GRID_LIST_VIEW_PLAYKEY, gridView);
                return true;
            }
            return false;
        }
    
        /// <summary>
        /// Return pressed starts the long-press timer; released before it fires, it presses the item.
        /// A release whose press began elsewhere (or that ends a long press) is not the grid's.
        /// </summary>
        private bool onReturnKey(Key.StateType state)
        {
            if (state == Key.StateType.Down)
            {
                if (longPressTimer == null)
                {
                    longPressTimer = new Timer(1000);
                    longPressTimer.Tick += onLongPress;
                    longPressTimer.Start();
                }
                return true;
            }
            if (longPressTimer == null)
            {
                return false;
            }
            stopLongPressTimer();
            EventMediator.Trigger(EventType.GRID_LIST_VIEW_ITEM_PRESS, gridView);
            return true;
        }

        private bool onLongPress(object source, Timer.TickEventArgs e)
        {
            stopLongPressTimer();
            gridView.GetFocusItemIndex(out int group, out int item);
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfo.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
            viewInfo.navigateViewInfo.IsDestroyView = true;
            viewInfo.currentViewInfo.focusWidgetID = "ContentGridList";
            viewInfo.navigateViewInfo.Parameter = gridView.GetBridge().GetData(item, group);
            Router.GetInstance().Navigate(ViewName.VIEW_LONGPRESS, viewInfo);
            return false;
        }

        private void stopLongPressTimer()
        {
            if (longPressTimer != null)
            {
                longPressTimer.Stop();
                longPressTimer.Tick -= onLongPress;
                longPressTimer.Dispose();
                longPressTimer = null;
            }
        }
    }
}
