using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A grid of items in groups. The groups stand one under the other, each with its title (if
    /// the bridge gives one) and its items in rows: an item goes right of the one before, ItemSpace
    /// apart, until the row is full, then on to the next row. Left and Right move the focus to the
    /// item before or after, Up and Down to the nearest item of the row above or below; past the
    /// edge of the grid the key is left to the parent and FocusMoveOut is sent. The grid scrolls so
    /// that the focused item stays whole in view.
    /// </summary>
    public class GridView : Control
    {
        /// <summary>
        /// The events of the grid, given in GridEventArgs.param.
        /// </summary>
        public enum GridEventType
        {
            /// <summary>
            /// The focus moved: param[0], param[1] the group and item it left; param[2], param[3] the
            /// group and item it is on.
            /// </summary>
            FocusChanged,
            /// <summary>
            /// A move past the edge of the grid: param[0] the direction (0 left, 1 right, 2 up,
            /// 3 down), param[1], param[2] the focused group and item.
            /// </summary>
            FocusMoveOut,
            /// <summary>
            /// The focus is handed on to another control in direction param[0] (as FocusMoveOut).
            /// </summary>
            SelectTransfer,
            /// <summary>
            /// Return on the focused item: param[0], param[1] its group and item.
            /// </summary>
            ItemSelected,
            /// <summary>
            /// The view of item param[1] of group param[0] was made.
            /// </summary>
            ItemLoaded,
            /// <summary>
            /// The view of item param[1] of group param[0] was released.
            /// </summary>
            ItemUnLoaded
        }

        public class GridEventArgs : EventArgs
        {
            public GridEventType EventType;
            public int[] param = new int[4];
        }

        /// <summary>
        /// The attributes of a grid. Null fields keep the current value.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            public float? FocusInScaleFactor = null;
            public AnimationAttributes FocusInScaleAnimationAttrs = null;
            public AnimationAttributes FocusOutScaleAnimationAttrs = null;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                FocusInScaleFactor = attrs.FocusInScaleFactor;
                FocusInScaleAnimationAttrs = attrs.FocusInScaleAnimationAttrs == null ? null : new AnimationAttributes(attrs.FocusInScaleAnimationAttrs);
                FocusOutScaleAnimationAttrs = attrs.FocusOutScaleAnimationAttrs == null ? null : new AnimationAttributes(attrs.FocusOutScaleAnimationAttrs);
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        private readonly Attributes gridAttrs = new Attributes();
        private readonly List<List<View>> itemViews = new List<List<View>>();
        private readonly List<List<Rect>> itemRects = new List<List<Rect>>();
        private readonly List<View> titleViews = new List<View>();
        // Updates that came for an item not loaded yet (the grid may load off the main loop), applied once it is; both
        // sides take the lock.
        private readonly HashSet<(int, int)> pendingUpdates = new HashSet<(int, int)>();
        private readonly object locker = new object();
        private LinearBridge bridge = null;
        private View itemGroup = null;
        private float scrollPosition = 0;
        private float contentHeight = 0;
        private int focusGroupIndex = -1;
        private int focusItemIndex = -1;
        private EventHandler<GridEventArgs> gridEventHandler;

        public GridView(Attributes attrs = null) : base(attrs, "GridView")
        {
            Initialize();
        }

        public GridView(string style) : base(style, "GridView")
        {
            Initialize();
        }

        /// <summary>
        /// The grid's events (see GridEventType).
        /// </summary>
        public event EventHandler<GridEventArgs> GridEvent
        {
            add
            {
                gridEventHandler += value;
            }
            remove
            {
                gridEventHandler -= value;
            }
        }

        /// <summary>
        /// The space between two items, across and down.
        /// </summary>
        public float ItemSpace { get; set; } = 0;

        /// <summary>
        /// The space between two groups.
        /// </summary>
        public float GroupSpace { get; set; } = 0;

        /// <summary>
        /// Gives the grid its data; the focus goes to the first item.
        /// </summary>
        public void SetBridge(LinearBridge newBridge)
        {
            if (bridge != null)
            {
                bridge.DataChangeEvent -= OnDataChanged;
            }
            UnloadAll();

            bridge = newBridge;
            if (bridge != null)
            {
                bridge.DataChangeEvent += OnDataChanged;
            }

            focusGroupIndex = -1;
            focusItemIndex = -1;
            scrollPosition = 0;
            LoadAll();
            SetFirstFocus();
        }

        public LinearBridge GetBridge()
        {
            return bridge;
        }

        public int GetGroupCount()
        {
            return bridge == null ? 0 : bridge.GetGroupCount();
        }

        public int GetItemCount(int groupIndex = 0)
        {
            return bridge == null ? 0 : bridge.GetItemCount(groupIndex);
        }

        /// <summary>
        /// The focused group and item; -1 and -1 while the grid is empty.
        /// </summary>
        public void GetFocusItemIndex(out int groupIndex, out int itemIndex)
        {
            groupIndex = focusGroupIndex;
            itemIndex = focusItemIndex;
        }

        /// <summary>
        /// Moves the focus to the item; an index out of range is ignored.
        /// </summary>
        public void SetFoucsItemIndex(int itemIndex, int groupIndex)
        {
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                return;
            }
            SetFocus(groupIndex, itemIndex);
        }

        public bool IsItemIndexValid(int groupIndex, int itemIndex)
        {
            return groupIndex >= 0 && groupIndex < itemRects.Count && itemIndex >= 0 && itemIndex < itemRects[groupIndex].Count;
        }

        /// <summary>
        /// The view of the item, from the time it is loaded (an update may come while the grid still
        /// loads the items after it); null for an item not loaded.
        /// </summary>
        public View GetLoadedItemView(int groupIndex, int itemIndex)
        {
            return groupIndex >= 0 && groupIndex < itemViews.Count && itemIndex >= 0 && itemIndex < itemViews[groupIndex].Count ? itemViews[groupIndex][itemIndex] : null;
        }

        /// <summary>
        /// The title view of the group; null for a group without one.
        /// </summary>
        public View GetGroupTitle(int groupIndex)
        {
            return groupIndex >= 0 && groupIndex < titleViews.Count ? titleViews[groupIndex] : null;
        }

        /// <summary>
        /// The bridge rebinds the loaded view of the item to its data; an item not loaded yet is rebound once it is.
        /// </summary>
        public void UpdateItem(int itemIndex, int groupIndex)
        {
            View view;
            lock (locker)
            {
                view = GetLoadedItemView(groupIndex, itemIndex);
                if (view == null)
                {
                    pendingUpdates.Add((groupIndex, itemIndex));
                }
            }
            if (view != null)
            {
                bridge.UpdateItem(groupIndex, itemIndex, view);
            }
        }

        /// <summary>
        /// Where the item stands on the screen now; null for an index out of range.
        /// </summary>
        public Position2D GetItemScreenPosition(int groupIndex, int itemIndex)
        {
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                return null;
            }
            Rect rect = itemRects[groupIndex][itemIndex];
            return new Position2D((int)(ScreenPosition.X + rect.X), (int)(ScreenPosition.Y + rect.Y - scrollPosition));
        }

        /// <summary>
        /// The first and the last item wholly or partly in view; all -1 when none is.
        /// </summary>
        public void GetOnscreenRange(out int startGroupIndex, out int startItemIndex, out int endGroupIndex, out int endItemIndex)
        {
            startGroupIndex = startItemIndex = endGroupIndex = endItemIndex = -1;
            for (int g = 0; g < itemRects.Count; g++)
            {
                for (int i = 0; i < itemRects[g].Count; i++)
                {
                    Rect rect = itemRects[g][i];
                    float top = rect.Y - scrollPosition;
                    if (top + rect.Height > 0 && top < SizeHeight)
                    {
                        if (startGroupIndex < 0)
                        {
                            startGroupIndex = g;
                            startItemIndex = i;
                        }
                        endGroupIndex = g;
                        endItemIndex = i;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the focus by the name of the key ("Left", "Right", "Up", "Down"). At the edge of
        /// the grid nothing moves, FocusMoveOut is sent and false is returned.
        /// </summary>
        public bool Move(string keyName)
        {
            if (!IsItemIndexValid(focusGroupIndex, focusItemIndex))
            {
                return false;
            }

            int direction;
            int toGroup = focusGroupIndex;
            int toItem = focusItemIndex;
            switch (keyName)
            {
                case "Left":
                    direction = 0;
                    StepItem(-1, ref toGroup, ref toItem);
                    break;
                case "Right":
                    direction = 1;
                    StepItem(1, ref toGroup, ref toItem);
                    break;
                case "Up":
                    direction = 2;
                    NearestInRow(-1, ref toGroup, ref toItem);
                    break;
                case "Down":
                    direction = 3;
                    NearestInRow(1, ref toGroup, ref toItem);
                    break;
                default:
                    return false;
            }

            if (toGroup == focusGroupIndex && toItem == focusItemIndex)
            {
                SendGridEvent(GridEventType.FocusMoveOut, direction, focusGroupIndex, focusItemIndex, 0);
                return false;
            }

            SetFocus(toGroup, toItem);
            return true;
        }

        public override bool OnKey(Key key)
        {
            if (key.State != Key.StateType.Down)
            {
                return false;
            }

            if (key.KeyPressedName == "Return")
            {
                if (!IsItemIndexValid(focusGroupIndex, focusItemIndex))
                {
                    return false;
                }
                SendGridEvent(GridEventType.ItemSelected, focusGroupIndex, focusItemIndex, 0, 0);
                return true;
            }
            return Move(key.KeyPressedName);
        }

        public override void OnFocusGained()
        {
            ShowFocus(focusGroupIndex, focusItemIndex, true);
        }

        public override void OnFocusLost()
        {
            ShowFocus(focusGroupIndex, focusItemIndex, false);
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes newAttrs = attrs as Attributes;
            if (newAttrs == null)
            {
                return;
            }

            if (newAttrs.FocusInScaleFactor.HasValue)
            {
                gridAttrs.FocusInScaleFactor = newAttrs.FocusInScaleFactor;
            }
            if (newAttrs.FocusInScaleAnimationAttrs != null)
            {
                gridAttrs.FocusInScaleAnimationAttrs = newAttrs.FocusInScaleAnimationAttrs;
            }
            if (newAttrs.FocusOutScaleAnimationAttrs != null)
            {
                gridAttrs.FocusOutScaleAnimationAttrs = newAttrs.FocusOutScaleAnimationAttrs;
            }
            LayoutItems();
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                if (bridge != null)
                {
                    bridge.DataChangeEvent -= OnDataChanged;
                }
                UnloadAll();
                if (itemGroup != null)
                {
                    Remove(itemGroup);
                    itemGroup.Dispose();
                    itemGroup = null;
                }
            }
            base.Dispose(type);
        }

        private void Initialize()
        {
            itemGroup = new View { Name = "ItemGroup" };
            Add(itemGroup);
            ClippingMode = ClippingModeType.ClipToBoundingBox;
            Focusable = true;
        }

        private void LoadAll()
        {
            if (bridge == null)
            {
                return;
            }

            for (int g = 0; g < bridge.GetGroupCount(); g++)
            {
                View title = bridge.GetGroupTitleView(g);
                if (title != null)
                {
                    itemGroup.Add(title);
                }
                titleViews.Add(title);

                List<View> views = new List<View>();
                lock (locker)
                {
                    itemViews.Add(views);
                }
                for (int i = 0; i < bridge.GetItemCount(g); i++)
                {
                    View view = bridge.GetItemView(g, i);
                    if (view != null)
                    {
                        itemGroup.Add(view);
                    }
                    bool updated;
                    lock (locker)
                    {
                        views.Add(view);
                        updated = pendingUpdates.Remove((g, i));
                    }
                    if (updated && view != null)
                    {
                        bridge.UpdateItem(g, i, view);
                    }
                    SendGridEvent(GridEventType.ItemLoaded, g, i, 0, 0);
                }
            }
            LayoutItems();
        }

        private void UnloadAll()
        {
            for (int g = 0; g < itemViews.Count; g++)
            {
                for (int i = 0; i < itemViews[g].Count; i++)
                {
                    View view = itemViews[g][i];
                    if (view != null)
                    {
                        itemGroup.Remove(view);
                        bridge?.UnloadItem(g, i, view);
                    }
                    SendGridEvent(GridEventType.ItemUnLoaded, g, i, 0, 0);
                }
            }
            for (int g = 0; g < titleViews.Count; g++)
            {
                if (titleViews[g] != null)
                {
                    itemGroup.Remove(titleViews[g]);
                    bridge?.RemoveGroupTitleView(g, titleViews[g]);
                }
            }
            lock (locker)
            {
                itemViews.Clear();
                pendingUpdates.Clear();
            }
            itemRects.Clear();
            titleViews.Clear();
        }

        /// <summary>
        /// Works out where every title and item stands and places their views.
        /// </summary>
        private void LayoutItems()
        {
            itemRects.Clear();
            float y = 0;
            for (int g = 0; g < itemViews.Count; g++)
            {
                View title = titleViews[g];
                if (title != null)
                {
                    title.Position = new Position(0, y);
                    y += title.SizeHeight;
                }

                List<Rect> rects = new List<Rect>();
                float x = 0;
                float rowHeight = 0;
                for (int i = 0; i < itemViews[g].Count; i++)
                {
                    Size size = bridge.GetNormalSize(g, i) ?? new Size(0, 0);
                    // An item that does not fit the rest of the row starts the next one; the
                    // first item of a row always stays in it.
                    if (x > 0 && x + size.Width > SizeWidth)
                    {
                        x = 0;
                        y += rowHeight + ItemSpace;
                        rowHeight = 0;
                    }
                    Rect rect = new Rect(x, y, size.Width, size.Height);
                    rects.Add(rect);
                    View view = itemViews[g][i];
                    if (view != null)
                    {
                        view.Size = new Size(size.Width, size.Height);
                        view.Position = new Position(rect.X, rect.Y);
                    }
                    x += size.Width + ItemSpace;
                    rowHeight = Math.Max(rowHeight, size.Height);
                }
                itemRects.Add(rects);
                y += rowHeight + GroupSpace;
            }
            contentHeight = y;
            if (focusGroupIndex >= 0)
            {
                ScrollToFocus();
            }
        }

        private void SetFirstFocus()
        {
            for (int g = 0; g < itemRects.Count; g++)
            {
                if (itemRects[g].Count > 0)
                {
                    SetFocus(g, 0);
                    return;
                }
            }
        }

        private void SetFocus(int groupIndex, int itemIndex)
        {
            int fromGroup = focusGroupIndex;
            int fromItem = focusItemIndex;
            if (fromGroup == groupIndex && fromItem == itemIndex)
            {
                return;
            }

            ShowFocus(fromGroup, fromItem, false);
            focusGroupIndex = groupIndex;
            focusItemIndex = itemIndex;
            ScrollToFocus();
            ShowFocus(groupIndex, itemIndex, IsFocused || HasFocus());
            SendGridEvent(GridEventType.FocusChanged, fromGroup, fromItem, groupIndex, itemIndex);
        }

        /// <summary>
        /// The item before (step -1) or after (step 1), across groups; unchanged at either end.
        /// </summary>
        private void StepItem(int step, ref int group, ref int item)
        {
            int g = group;
            int i = item + step;
            while (g >= 0 && g < itemRects.Count)
            {
                if (i >= 0 && i < itemRects[g].Count)
                {
                    group = g;
                    item = i;
                    return;
                }
                g += step;
                if (g >= 0 && g < itemRects.Count)
                {
                    i = step > 0 ? 0 : itemRects[g].Count - 1;
                }
            }
        }

        /// <summary>
        /// The item of the row above (direction -1) or below (1) whose middle is nearest to the
        /// focused item's middle; unchanged when there is no such row.
        /// </summary>
        private void NearestInRow(int direction, ref int group, ref int item)
        {
            Rect from = itemRects[group][item];
            float fromMiddle = from.X + from.Width / 2;
            float rowY = -1;
            int bestGroup = -1;
            int bestItem = -1;
            float bestDistance = float.MaxValue;
            for (int g = 0; g < itemRects.Count; g++)
            {
                for (int i = 0; i < itemRects[g].Count; i++)
                {
                    Rect rect = itemRects[g][i];
                    bool beyond = direction > 0 ? rect.Y > from.Y : rect.Y < from.Y;
                    if (!beyond)
                    {
                        continue;
                    }
                    // Only the nearest row in that direction counts.
                    if (rowY < 0 || (direction > 0 ? rect.Y < rowY : rect.Y > rowY))
                    {
                        rowY = rect.Y;
                        bestDistance = float.MaxValue;
                    }
                    if (rect.Y != rowY)
                    {
                        continue;
                    }
                    float distance = Math.Abs(rect.X + rect.Width / 2 - fromMiddle);
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        bestGroup = g;
                        bestItem = i;
                    }
                }
            }
            if (bestGroup >= 0)
            {
                group = bestGroup;
                item = bestItem;
            }
        }

        private void ScrollToFocus()
        {
            if (!IsItemIndexValid(focusGroupIndex, focusItemIndex))
            {
                return;
            }

            Rect rect = itemRects[focusGroupIndex][focusItemIndex];
            if (rect.Y < scrollPosition)
            {
                scrollPosition = rect.Y;
            }
            else if (rect.Y + rect.Height > scrollPosition + SizeHeight)
            {
                scrollPosition = rect.Y + rect.Height - SizeHeight;
            }
            scrollPosition = Math.Max(0, Math.Min(scrollPosition, Math.Max(0, contentHeight - SizeHeight)));
            itemGroup.PositionY = -scrollPosition;
        }

        private void ShowFocus(int groupIndex, int itemIndex, bool focused)
        {
            View view = GetLoadedItemView(groupIndex, itemIndex);
            if (view == null)
            {
                return;
            }

            bridge.FocusChange(groupIndex, itemIndex, view, focused);
            float scale = focused ? (gridAttrs.FocusInScaleFactor ?? 1.0f) : 1.0f;
            view.Scale = new Vector3(scale, scale, 1.0f);
            if (focused)
            {
                view.RaiseToTop();
            }
        }

        private void OnDataChanged(object sender, LinearBridge.DataChangeEventArgs e)
        {
            int group = focusGroupIndex;
            int item = focusItemIndex;
            UnloadAll();
            LoadAll();
            focusGroupIndex = -1;
            focusItemIndex = -1;
            if (IsItemIndexValid(group, item))
            {
                SetFocus(group, item);
            }
            else
            {
                SetFirstFocus();
            }
        }

        private void SendGridEvent(GridEventType type, int param0, int param1, int param2, int param3)
        {
            if (gridEventHandler == null)
            {
                return;
            }

            GridEventArgs args = new GridEventArgs { EventType = type };
            args.param[0] = param0;
            args.param[1] = param1;
            args.param[2] = param2;
            args.param[3] = param3;
            gridEventHandler(this, args);
        }
    }
}
