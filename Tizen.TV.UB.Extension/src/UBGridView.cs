/*
 * Wraps a SAF grid so callers can supply item views, per-group item sizes and handlers for focus,
 * press, move-out and voice-control events. The constructor hooks the base grid's event stream and
 * installs do-nothing default handlers that callers replace through the public delegate fields.
 * CreateBridge wraps a data list in a nested bridge that the grid calls to create, refresh, focus
 * and unload UBImageItem views. The bridge gets each view from OnGridGetItemView and answers size
 * queries from groupItemSize, so both must be set before the grid loads items.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using static Tizen.TV.UB.Extension.UBGridView;

namespace Tizen.TV.UB.Extension
{

    public class UBGridView: SAFGridView
    {
        public delegate void GridItemPressedDelegate(GridView gridView, int groupIndex,
            int itemIndex, View.KeyEventArgs keyEv);
        public delegate void GridFocusChangedDelegate(GridView gridView, int fromGroupIndex,
            int fromItemIndex, int toGroupIndex, int toItemIndex);
        public delegate void GridMoveOutDelegate(GridView gridView, int direction,
            int groupIndex, int itemIndex);
        public delegate bool GridVoiceControlDelegate(GridView gridView, string action, int number);
        public delegate UBImageItem GridGetItemView(object listType, int groupIndex, int itemIndex);

        private UBGridViewBridge bridge;
        /// <summary>
        /// Public fields, so callers swap handlers by assignment; addGridEvent gives defaults to
        /// all of them except OnGridGetItemView.
        /// </summary>
        public GridItemPressedDelegate OnGridItemPressed;
        public GridFocusChangedDelegate OnGridFocusChanged;
        public GridMoveOutDelegate OnGridMoveOut;
        public GridVoiceControlDelegate OnGridVoiceControl;
        /// <summary>
        /// No default is installed, and GetItemView invokes it directly, so it must be assigned
        /// before the grid asks for item views.
        /// </summary>
        public GridGetItemView OnGridGetItemView;
        private DelegateCommand GridItemClickedCmd;
        public object ListType
        {
            get { return listType; }
            set { listType = value; }
        }

        /// <summary>
        /// Sizes for the three states of items in one group, read by the bridge's size callbacks.
        /// </summary>
        public struct ItemSize
        {
            public Size2D normalSize;
            public Size2D focusedSize;
            public Size2D selectedSize;
        }

        /// <summary>
        /// Keyed by group index and read through the indexer, so asking sizes for a group with no
        /// entry throws KeyNotFoundException.
        /// </summary>
        public Dictionary<int, ItemSize> groupItemSize = new Dictionary<int, ItemSize>();
        private object listType = null;

        public UBGridView(object listType, string gridViewType = "C_Grid") : base(gridViewType)
        {
            UBFLogger.F();
            // Set here because the bridge copies this value when CreateBridge builds it.
            this.listType = listType;
            // Base grid events go to OnGridEvent, which forwards them to the delegate fields.
            GridEvent+=OnGridEvent;
            addGridEvent();
        }

        public void SetItemSize(int groupIndex, Size2D normalSize, Size2D focusedSize = null, Size2D selectedSize = null)
        {
            ItemSize item = new ItemSize();
            item.normalSize = normalSize;
            // A missing focused or selected size falls back to the normal size, so SetItemSize(0,
            // new Size2D(200, 300)) gives all three states 200x300.
            item.focusedSize = (focusedSize == null) ? (normalSize) : (focusedSize);
            item.selectedSize = (selectedSize == null) ? (normalSize) : (selectedSize);
            // Add throws ArgumentException if the group already has sizes, so each group can be
            // set only once.
            groupItemSize.Add(groupIndex, item);
        }

        private void addGridEvent()
        {
            OnGridFocusChanged = new GridFocusChangedDelegate(_onFocusChanged);
            OnGridItemPressed = new GridItemPressedDelegate(_onItemPressed);
            OnGridMoveOut = new GridMoveOutDelegate(_onMoveOut);
            OnGridVoiceControl = new GridVoiceControlDelegate(_onVoiceControl);
            // The grid's click command is bound to _onListItemClicked, which turns it into an
            // OnGridItemPressed call.
            GridItemClickedCmd = new DelegateCommand((obj, e) => _onListItemClicked(obj, e));
            BindCommand(GridItemClickedCmd);
        }

        /// <summary>
        /// Base handling runs first but its result is discarded; the return value is true only when
        /// OnGridVoiceControl handles the voice-control key, and the default handler returns false.
        /// </summary>
        public override bool OnKey(Key key)
        {
            UBFLogger.Log("");
            bool keyPressed = false;
            base.OnKey(key);
            // Only the key-down of the voice-control key is handled; the action and number come
            // from vconf memory keys.
            if (key.State == Key.StateType.Down && key.KeyPressedName == "XF86VoiceControl")
            {
                String action = SealVconf.GetVconfString(UBCommonDefine.VCONF_MEMORY_VOICE_CONTROL_ACTION);
                int number = SealVconf.GetVconfInt(UBCommonDefine.VCONF_MEMORY_VOICE_CONTROL_NUMBER);
                UBFLogger.Log("action=" + action + " number=" + number);
                keyPressed = OnGridVoiceControl(this, action, number);
            }
            return keyPressed;
        }

        /// <summary>
        /// Empty default handlers let grid events fire before the caller has registered anything.
        /// </summary>
        private void _onFocusChanged(GridView gridView, int fromGroupIndex,
            int fromItemIndex, int toGroupIndex, int toItemIndex)
        {
        }

        private void _onItemPressed(GridView gridView, int groupIndex,
            int itemIndex, View.KeyEventArgs keyEv)
        {
        }

        private void _onMoveOut(GridView gridView, int direction, int groupIndex, int itemIndex)
        {
        }

        private bool _onVoiceControl(GridView gridView, string action, int number)
        {
            return false;
        }

        private  void _onListItemClicked(object obj, CommandEventArgs e)
        {
            UBFLogger.Log(" [_onListItemClicked] : ");
            // A parameter of any other type is ignored; otherwise the focused group and item are
            // reported as pressed, along with the key event.
            GridViewCmdArgs cmdArg = e.Parameter as GridViewCmdArgs;
            if (cmdArg != null)
            {
                OnGridItemPressed(this, cmdArg.FocusGroupIndex, cmdArg.FocusItemIndex, e.KeyEv);
            }
        }

        private void OnGridEvent(Object o, GridEventArgs e)
        {
            UBFLogger.Log(" [EventType] : " + e.EventType);
            // The meaning of e.param depends on the event: FocusChanged carries from-group,
            // from-item, to-group, to-item; FocusMoveOut carries direction, group, item.
            switch (e.EventType)
            {
                case GridEventType.FocusChanged:
                    UBFLogger.Log("focus changed from group:" + e.param[0] + " item " + e.param[1]
                            + " to group:" + e.param[2] + " item " + e.param[3]);
                    OnGridFocusChanged(this, e.param[0], e.param[1], e.param[2], e.param[3]);
                    break;
                case GridEventType.FocusMoveOut:
                    UBFLogger.Log("focus move out(0:left,1:right,2:up,3:down) direction = " + e.param[0]);
                    OnGridMoveOut(this, e.param[0], e.param[1], e.param[2]);
                    break;
                // Load and unload events are only logged; views are loaded and unloaded through
                // the bridge callbacks.
                case GridEventType.ItemLoaded:
                    UBFLogger.Log("+++++++++item " + e.param[0] + " is loaded+++++++++");
                    break;
                case GridEventType.ItemUnLoaded:
                    UBFLogger.Log("---------item " + e.param[0] + " is unloaded----------");
                    break;
            }
        }

        /// <summary>
        /// Each call builds and installs a new bridge; the null-conditional only guards the log
        /// line.
        /// </summary>
        public void CreateBridge(List<object> dataList)
        {
            UBFLogger.Log("dataList.Count = " + dataList?.Count);
            bridge = new UBGridViewBridge(this, dataList);
            SetBridge(bridge);
        }

        /// <summary>
        /// Adapter the grid calls for each item, holding a back reference to the owning grid for
        /// its view delegate and size table.
        /// </summary>
        public class UBGridViewBridge : GridBridge
        {
            public object ListType
            {
                get { return listType; }
                set { listType = value; }
            }

            private object listType = null;
            private UBGridView gridView = null;

            public UBGridViewBridge(UBGridView gridView, List<object> objects) : base(objects)
            {
                UBFLogger.Log("");
                this.gridView = gridView;
                // ListType is copied here, so changing the grid's ListType afterwards does not
                // reach an existing bridge.
                listType = this.gridView.ListType;
            }

            /// <summary>
            /// Overload for grouped data: a list of groups, each a list of items.
            /// </summary>
            public UBGridViewBridge(UBGridView gridView, List<List<object>> objects) : base(objects)
            {
                UBFLogger.Log("");
                this.gridView = gridView;
                listType = this.gridView.ListType;
            }

            /// <summary>
            /// Asks the caller's delegate for a view, then fills it with that item's data through
            /// LoadItem; a null from the delegate is returned unchanged.
            /// </summary>
            public override View GetItemView(int groupIndex, int itemIndex)
            {
                UBFLogger.Log("[GridViewEx]:GetItemView. groupIndex: " + groupIndex
                        + " itemIndex: " + itemIndex);
                UBImageItem itemView = gridView.OnGridGetItemView(listType, groupIndex, itemIndex);
                // GetData takes the item index before the group index.
                object obj = GetData(itemIndex, groupIndex);
                UBFLogger.Log("itemView = " + itemView);
                if (itemView != null)
                {
                    itemView.LoadItem(obj, groupIndex, itemIndex);
                }
                return itemView;
            }


            /// <summary>
            /// Recycled views get new data through UpdateItem; a null view or one that is not a
            /// UBImageItem is left as it is.
            /// </summary>
            public override void UpdateItem(int groupIndex, int itemIndex, View view)
            {
                UBFLogger.Log("[GridViewEx]... groupIndex: " + groupIndex
                        + " itemIndex: " + itemIndex);
                if (view == null)
                {
                    return;
                }
                UBImageItem item = view as UBImageItem;
                object obj = GetData(itemIndex, groupIndex);
                if (item != null)
                {
                    item.UpdateItem(obj, groupIndex, itemIndex); /* Provide API */
                }
            }

            /// <summary>
            /// Only flagFocused is applied to the item; bSelected changes nothing.
            /// </summary>
            public override void FocusChange(int groupIndex, int itemIndex, View view, bool flagFocused, bool bSelected)
            {
                UBFLogger.Log("[GridViewEx].FocusChange.. groupIndex: " + groupIndex
                        + " itemIndex: " + itemIndex
                        + " flagFocused: " + flagFocused);
                UBImageItem item = view as UBImageItem;
                if (item != null)
                {
                    item.StateFocused = flagFocused;
                }
            }

            /// <summary>
            /// Only UBImageItem views get UnloadItem; other views return without action.
            /// </summary>
            public override void UnloadItem(int groupIndex, int itemIndex, View view)
            {
                UBFLogger.Log("... ");
                if (view == null)
                {
                    return;
                }

                UBImageItem item = view as UBImageItem;
                if (item == null)
                {
                    return;
                }
                item.UnloadItem();
            }

            /// <summary>
            /// Always returns null, so no group title view is supplied.
            /// </summary>
            public override View GetGroupTitleView(int groupIndex)
            {
                UBFLogger.Log("GetGroupTitleView");
                View itemView = null;
                return itemView;
            }

            /// <summary>
            /// All items in a group share one size, since itemIndex is not used; the depth is 0.
            /// </summary>
            public override Size GetNormalSize(int groupIndex, int itemIndex)
            {
                UBFLogger.Log("GetNormalSize");
                return new Size(gridView.groupItemSize[groupIndex].normalSize.Width,
                    gridView.groupItemSize[groupIndex].normalSize.Height, 0);
            }

            public override Size GetFocusedSize(int groupIndex, int itemIndex)
            {
                UBFLogger.Log("GetFocusedSize");
                return new Size(gridView.groupItemSize[groupIndex].focusedSize.Width,
                    gridView.groupItemSize[groupIndex].focusedSize.Height, 0);
            }

            public override Size GetSelectedSize(int groupIndex, int itemIndex)
            {
                UBFLogger.Log("GetSelectedSize");
                return new Size(gridView.groupItemSize[groupIndex].selectedSize.Width,
                    gridView.groupItemSize[groupIndex].selectedSize.Height, 0);
            }

            /// <summary>
            /// Only logs the view type.
            /// </summary>
            public override void UnloadItemByViewType(int viewType, View view)
            {
                UBFLogger.Log("... " + viewType);
            }
        }
    }
}
