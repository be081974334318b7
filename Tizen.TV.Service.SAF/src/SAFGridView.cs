/*
 * Connects a GridView to view-model binding and command dispatch. Key events on the grid are
 * routed here. Arrow keys move focus, and Return fires the bound click command with the focused
 * group and item indices wrapped in GridViewCmdArgs. Once a long-press command is bound, Return
 * starts a one-second timer instead: if the timer ticks first it fires the long-press command,
 * otherwise the key-up counts as a click. Bound view-model properties arrive in UpdateProperty,
 * which passes a copied list to the bridge through Reset. Grid events that move selection out of
 * the grid ask SAFFocusMgr for the next view and focus it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.NUI;


namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// Holds a group index and an item index that never change after construction; GroupIndex and
    /// FocusGroupIndex return the same field, as do ItemIndex and FocusItemIndex.
    /// </summary>
    public class GridViewCmdArgs
    {
        private int focusGroupIndex;
        private int focusItemIndex;
        public GridViewCmdArgs(int GroupIndex, int ItemIndex)
        {
            focusGroupIndex = GroupIndex;
            focusItemIndex = ItemIndex;
        }
        public int GroupIndex
        {
            get { return focusGroupIndex; }
        }
        public int ItemIndex
        {
            get { return focusItemIndex; }
        }
        public int FocusItemIndex
        {
            get { return focusItemIndex; }
        }
        public int FocusGroupIndex
        {
            get { return focusGroupIndex; }
        }
    }

    public class SAFGridView : GridView, global::Tizen.TV.Service.SAF.IBinder
    {
        /// <summary>
        /// Min and Max only bound the range; UpdateProperty returns early for both, so DATA_LIST is
        /// the only value acted on.
        /// </summary>
        public enum BindPropertyType
        {
            Min = -1,
            DATA_LIST = 0,
            Max,
        }

        /// <summary>
        /// Set by BindCommand; while null, Return clicks are logged and dropped.
        /// </summary>
        private DelegateCommand itemClickCommand { get; set; }
        private BindData bindData = null;
        private DelegateCommand itemLongClickCommand = null;
        /// <summary>
        /// Set to true by BindLongPressCommand and never cleared here; while true, every Return key
        /// state takes the timer path in onKeyEvent.
        /// </summary>
        private bool bNeedLongPress = false;
        /// <summary>
        /// True once TimerTick has fired for the current press, so the matching key-up is not also
        /// reported as a click.
        /// </summary>
        private bool bLongPressEvent = false;
        /// <summary>
        /// True only when this grid saw the Return key-down, so a key-up whose down went to another
        /// widget is ignored.
        /// </summary>
        private bool bDownEventMathed = false;
        /// <summary>
        /// Non-null only between a Return key-down and either the tick or the key-up; a new timer
        /// starts only while this is null, so key repeat does not restart the countdown.
        /// </summary>
        private Timer timer = null;

        #region Create Function
        /// <summary>
        /// Both constructors subscribe the same handlers and give BindData UpdateProperty as its
        /// callback, which is how bound property values reach this view.
        /// </summary>
        public SAFGridView(GridView.Attributes attrs = null) : base(attrs)
        {
            KeyEvent += onKeyEvent;
            GridEvent += onGridEvent;
            bindData = new BindData(UpdateProperty);
        }

        public SAFGridView(string style) : base(style)
        {
            KeyEvent += onKeyEvent;
            GridEvent += onGridEvent;
            bindData = new BindData(UpdateProperty);
        }
        #endregion Create Function

        #region Dispose Function

        /// <summary>
        /// BindData is released only on explicit disposal, but the timer is always removed so a
        /// pending tick cannot fire into a disposed view.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            SAFLogger.Log("SAFGridView dispose function in");
            if (disposed)
            {
                return;
            }
            if (type == DisposeTypes.Explicit)
            {
                if (bindData != null)
                {
                    bindData.Dispose();
                    bindData = null;
                }
            }
            removeTimer();
            KeyEvent -= onKeyEvent;
            base.Dispose(type);
            SAFLogger.Log("SAFGridView dispose function out");
        }
        #endregion Dispose Function

        /// <summary>
        /// Used by the plain Return path; it logs the indices and forwards the same sender and
        /// arguments unchanged.
        /// </summary>
        private void onItemClicked(object sender, CommandEventArgs e)
        {
            SAFLogger.Log("list item clicked ");
            if (itemClickCommand != null)
            {
                SAFLogger.Log("itemClickCommand is not null ");
                GridViewCmdArgs cmdArgs = e.Parameter as GridViewCmdArgs;
                SAFLogger.Log("itemClickCommand args.focusGroupItem = " + cmdArgs?.FocusGroupIndex + ", args.focusIndexItem = " + cmdArgs?.FocusItemIndex);
                itemClickCommand.Execute(sender, e);
            }
            else
            {
                SAFLogger.Log("list item clicked is null, do nothing");
            }
        }

        public void BindCommand(DelegateCommand cmd)
        {
            itemClickCommand = cmd;
        }

        public void BindLongPressCommand(DelegateCommand cmd)
        {
            itemLongClickCommand = cmd;
            bNeedLongPress = true;
        }

        /// <summary>
        /// The enum is cast to int as the BindData key; UnBindProperty removes by the same key.
        /// </summary>
        public void BindProperty(SAFGridView.BindPropertyType _propertyType, ViewModelBase _VM, string _VMPropertyName)
        {
            SAFLogger.Log("srcPropertyName = " + _propertyType + ",VM = " + _VM + ", binding VMPropertyName = " + _VMPropertyName);
            bindData.AddBindData((int)_propertyType, _VM, _VMPropertyName);
        }

        public void UnBindProperty(SAFGridView.BindPropertyType _propertyType)
        {
            SAFLogger.Log("_propertyType = " + _propertyType);
            bindData.DelBindData((int)_propertyType);
        }

        /// <summary>
        /// The property type must equal List&lt;object&gt; or List&lt;List&lt;object&gt;&gt;
        /// exactly; any other type, such as List&lt;string&gt;, is silently ignored.
        /// </summary>
        public void UpdateProperty(int bindType, PropertyInfo propertyInfo, ViewModelBase _VM)
        {
            BindPropertyType type = (BindPropertyType)bindType;
            if (type.Equals(BindPropertyType.Max) || type.Equals(BindPropertyType.Min))
            {
                return;
            }

            if (_VM == null)
            {
                return;
            }

            SAFLogger.Log(" binding, propertyInfo.BindPropertyType = " + propertyInfo.PropertyType.ToString());

            if (type.Equals(BindPropertyType.DATA_LIST))
            {
                if (propertyInfo.PropertyType.Equals(typeof(List<object>)))
                {
                    SAFLogger.Log("");
                    List<object> dataList = (List<object>)propertyInfo.GetValue(_VM, null);
                    if (dataList == null)
                    {
                        return;
                    }
                    // A new outer list is filled with the same elements, so later adds or removes
                    // on the view-model's list do not change what the bridge holds.
                    List<object> tempDataList = new List<object>();
                    foreach (var data in dataList)
                    {
                        tempDataList.Add(data);
                    }
                    // When GetBridge returns null, no reset happens.
                    GetBridge()?.Reset(tempDataList, true);
                }
                else if (propertyInfo.PropertyType.Equals(typeof(List<List<object>>)))
                {
                    SAFLogger.Log("");
                    List<List<object>> dataList = (List<List<object>>)propertyInfo.GetValue(_VM, null);
                    if (dataList == null)
                    {
                        SAFLogger.Log("");
                        return;
                    }
                    // Only the outer list is copied; the inner lists are still shared with the
                    // view model.
                    List<List<object>> tempDataList = new List<List<object>>();
                    foreach (var data in dataList)
                    {
                        tempDataList.Add(data);
                    }
                    SAFLogger.Log("binding,List<List<object>> list.count = " + tempDataList.Count);
                    GetBridge()?.Reset(tempDataList, true);
                }
            }
        }

        /// <summary>
        /// Runs after Return has been held for 1000 ms. It reads the focus from this grid, fires
        /// the long-press command, marks the press as handled and removes the timer, so it fires
        /// once per press.
        /// </summary>
        private bool TimerTick(object source, EventArgs e)
        {
            SAFLogger.Log("[SAFGridView] TimerTick IN");
            GetFocusItemIndex(out int focusGroupIndex, out int focusItemIndex);
            GridViewCmdArgs grdLongPressArgs = new GridViewCmdArgs(focusGroupIndex, focusItemIndex);
            CommandEventArgs eventArgs = new CommandEventArgs(null, grdLongPressArgs);
            itemLongClickCommand.Execute(source, eventArgs);
            bLongPressEvent = true;
            removeTimer();
            return true;
        }

        /// <summary>
        /// Does nothing when no timer exists, so both the tick and the key-up paths can call it.
        /// </summary>
        private void removeTimer()
        {
            SAFLogger.Log("[SAFGridView] removeTimer IN");
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= TimerTick;
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Only SelectTransfer is handled; e.param[0] carries the direction, which the focus
        /// manager uses to choose the next view.
        /// </summary>
        private void onGridEvent(object source, GridEventArgs e)
        {
            SAFLogger.Log("onGridEvent function in ");
            GridView gridView = source as GridView;
            GridEventType type = e.EventType;
            switch (type)
            {
                case GridEventType.SelectTransfer:
                    SAFLogger.Log("move focus out from GridView and e=" + e.param[0]);
                    View nextView = SAFFocusMgr.GetInstance().GetNextItemRule(gridView, (FocusDirection)e.param[0]);
                    if (nextView != null)
                    {
                        SAFFocusMgr.GetInstance().SetFocus(nextView);
                    }
                    else
                    {
                        SAFLogger.Log("next item is null, please check!");
                    }

                    break;
            }
        }

        /// <summary>
        /// Returns true when the key is consumed. When a long-press command is bound, every Return
        /// state is consumed by the first branch; otherwise only key-down events are handled.
        /// </summary>
        private bool onKeyEvent(object source, KeyEventArgs e)
        {
            SAFLogger.Log("e.Key.State =[Down = 0,Up = 1, Last = 2] " + e.Key.State);
            bool bConsumed = false;
            if (source == null)
            {
                SAFLogger.Log("source is null, return");
                return bConsumed;
            }

            if (bNeedLongPress && e.Key.KeyPressedName == "Return")
            {
                SAFLogger.Log("[SAFGridView] NeedLongPress  IN");
                // A repeated key-down while the timer is running changes nothing but is still
                // consumed.
                if (e.Key.State == Key.StateType.Down && timer == null)
                {
                    bDownEventMathed = true;
                    bLongPressEvent = false;
                    timer = new Timer(1000);
                    timer.Tick += TimerTick;
                    timer.Start();
                }
                else if (e.Key.State == Key.StateType.Up)
                {
                    // The timer already fired, so this key-up only clears the flag for the next
                    // press.
                    if (bLongPressEvent == true)
                    {
                        SAFLogger.Log("[SAFGridView] already send long press event!");
                        bLongPressEvent = false;
                    }
                    else
                    {
                        SAFLogger.Log("[SAFGridView] it's click event!");
                        // Released before one second: the countdown is cancelled and the press is
                        // treated as a click.
                        removeTimer();
                        if (bDownEventMathed == false)
                        {
                            SAFLogger.Log("Up event is trasfer from other widget, not linearView, ignore ");
                            return false;
                        }
                        GridView view = source as GridView;
                        if (view != null)
                        {
                            view.GetFocusItemIndex(out int focusGroupIndex, out int focusItemIndex);
                            GridViewCmdArgs grdArgs = new GridViewCmdArgs(focusGroupIndex, focusItemIndex);

                            CommandEventArgs eventArgs = new CommandEventArgs(e, grdArgs);
                            // This path calls the command directly rather than through
                            // onItemClicked, and the arguments carry the key event together with
                            // the current indices.
                            itemClickCommand?.Execute(source, eventArgs);
                            bDownEventMathed = false;
                        }
                        SAFLogger.Log("view is null!!");
                    }
                }
                bConsumed = true;
            }
            else if (e.Key.State == Key.StateType.Down)
            {
                GridView gridView = source as GridView;
                // An empty grid with no groups leaves the key unconsumed so other handlers can
                // take it.
                if (gridView == null || gridView.GetGroupCount() == 0)
                {
                    return false;
                }
                gridView.GetFocusItemIndex(out int focusGroupIndex, out int focusItemIndex);
                SAFLogger.Log("gridView name = " + gridView.Name + ",focusGroupIndex = " + focusGroupIndex + ", focusItemIndex = " + focusItemIndex);
                // Only the item count of group 0 is logged.
                SAFLogger.Log("view.GetGroupCount() = " + gridView.GetGroupCount() + ",view.GetItemCount() = " + gridView.GetItemCount(0));
                SAFLogger.Log("e.Key.KeyPressedName = " + e.Key.KeyPressedName);
                switch (e.Key.KeyPressedName)
                {
                    case "Right":
                    case "Left":
                    case "Down":
                    case "Up":
                        // Move receives the key name itself as the direction.
                        gridView.Move(e.Key.KeyPressedName);
                        bConsumed = true;
                        break;
                    case "Return":
                        // Without a long-press command, Return fires the click on key-down, using
                        // the indices read just above.
                        GridViewCmdArgs grdArgs = new GridViewCmdArgs(focusGroupIndex, focusItemIndex);
                        CommandEventArgs eventArgs = new CommandEventArgs(e, grdArgs);
                        onItemClicked(source, eventArgs);
                        bConsumed = true;
                        break;
                    // Back and any other key are left unconsumed so parent views can handle them.
                    case "XF86Back":
                        bConsumed = false;
                        break;
                    default:
                        bConsumed = false;
                        break;
                }
            }
            return bConsumed;
        }
    }
}
