using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A vertical list. Its ListBridge gives the data, the view and the height of each item; the
    /// items stand one under the other, ItemSpace apart, inside Margin. The list keeps one item
    /// focused: Up and Down move the focus (at either end the key is left to the parent and
    /// FocusMoveOut is sent), Return selects the focused item. The list scrolls so that the focused
    /// item stays whole in view, and it holds views only for the items in view and the preloaded
    /// ones around them.
    /// </summary>
    public class ListView : Control
    {
        /// <summary>
        /// The events of the list, given in ListEventArgs.param.
        /// </summary>
        public enum ListEventType
        {
            /// <summary>
            /// The focus moved: param[0] is the item it left (-1 for none), param[1] the item it is on.
            /// </summary>
            ItemFocused,
            /// <summary>
            /// Return on the focused item: param[0] is the item.
            /// </summary>
            ItemSelected,
            /// <summary>
            /// A touch on an item, or Return on the focused one after ItemSelected: param[0] is the item.
            /// </summary>
            ItemClicked,
            /// <summary>
            /// The view of item param[0] was made.
            /// </summary>
            ItemLoaded,
            /// <summary>
            /// The view of item param[0] was released.
            /// </summary>
            ItemUnloaded,
            /// <summary>
            /// A move past an end of the list: param[0] is the Direction.
            /// </summary>
            FocusMoveOut,
            /// <summary>
            /// The list gained (param[0] = 1) or lost (param[0] = 0) the focus.
            /// </summary>
            FocusChange
        }

        /// <summary>
        /// The arguments of ListEvent.
        /// </summary>
        public class ListEventArgs : EventArgs
        {
            public ListEventType EventType;
            public int[] param = new int[4];
        }

        /// <summary>
        /// The attributes of a list. Null fields keep the current value.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// The space around the items: left, top, right, bottom.
            /// </summary>
            public Vector4 Margin = null;
            public AnimationAttributes ScrollAnimationAttrs = null;
            public ImageAttributes TopShadowImageAttrs = null;
            public ImageAttributes BottomShadowImageAttrs = null;
            public float? FocusInScaleFactor = null;
            public AnimationAttributes FocusInScaleAnimationAttrs = null;
            public AnimationAttributes FocusOutScaleAnimationAttrs = null;
            /// <summary>
            /// How many items before the first one in view keep their views.
            /// </summary>
            public int? PreloadFrontItemSize = null;
            /// <summary>
            /// How many items after the last one in view keep their views.
            /// </summary>
            public int? PreloadBackItemSize = null;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                Margin = attrs.Margin == null ? null : new Vector4(attrs.Margin.X, attrs.Margin.Y, attrs.Margin.Z, attrs.Margin.W);
                ScrollAnimationAttrs = attrs.ScrollAnimationAttrs == null ? null : new AnimationAttributes(attrs.ScrollAnimationAttrs);
                TopShadowImageAttrs = attrs.TopShadowImageAttrs?.Clone() as ImageAttributes;
                BottomShadowImageAttrs = attrs.BottomShadowImageAttrs?.Clone() as ImageAttributes;
                FocusInScaleFactor = attrs.FocusInScaleFactor;
                FocusInScaleAnimationAttrs = attrs.FocusInScaleAnimationAttrs == null ? null : new AnimationAttributes(attrs.FocusInScaleAnimationAttrs);
                FocusOutScaleAnimationAttrs = attrs.FocusOutScaleAnimationAttrs == null ? null : new AnimationAttributes(attrs.FocusOutScaleAnimationAttrs);
                PreloadFrontItemSize = attrs.PreloadFrontItemSize;
                PreloadBackItemSize = attrs.PreloadBackItemSize;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        private readonly Attributes listAttrs = new Attributes();
        private readonly Dictionary<int, View> loadedViews = new Dictionary<int, View>();
        private ListBridge bridge = null;
        private View itemGroup = null;
        private ImageView topShadow = null;
        private ImageView bottomShadow = null;
        private ScrollBar scrollBar = null;
        private Animation scrollAni = null;
        private Vector4 margin = new Vector4(0, 0, 0, 0);
        private float itemSpace = 0;
        private float scrollPosition = 0;
        private int focusItemIndex = -1;
        private bool fakeFocusEnable = false;
        private EventHandler<ListEventArgs> listEventHandler;

        public ListView(Attributes attrs = null) : base(attrs, "ListView")
        {
            Initialize();
        }

        public ListView(string style) : base(style, "ListView")
        {
            Initialize();
        }

        /// <summary>
        /// The list's events (see ListEventType).
        /// </summary>
        public event EventHandler<ListEventArgs> ListEvent
        {
            add
            {
                listEventHandler += value;
            }
            remove
            {
                listEventHandler -= value;
            }
        }

        /// <summary>
        /// The number of items of the bridge; 0 without one.
        /// </summary>
        public int NumOfItem
        {
            get
            {
                return bridge == null ? 0 : bridge.GetCount();
            }
        }

        /// <summary>
        /// The focused item; -1 while the list is empty. Setting an index out of range is ignored.
        /// </summary>
        public int FocusItemIndex
        {
            get
            {
                return focusItemIndex;
            }
            set
            {
                if (value < 0 || value >= NumOfItem)
                {
                    return;
                }
                SetFocusItem(value);
            }
        }

        /// <summary>
        /// The first item not wholly scrolled out above the view; -1 while the list is empty.
        /// </summary>
        public int TopItemIndex
        {
            get
            {
                for (int i = 0; i < NumOfItem; i++)
                {
                    if (ItemY(i) + ItemHeight(i) > scrollPosition + margin.Y)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// The space around the items: left, top, right, bottom.
        /// </summary>
        public new Vector4 Margin
        {
            get
            {
                return margin;
            }
            set
            {
                margin = value ?? new Vector4(0, 0, 0, 0);
                RelayoutItems();
            }
        }

        /// <summary>
        /// The space between two items.
        /// </summary>
        public float ItemSpace
        {
            get
            {
                return itemSpace;
            }
            set
            {
                itemSpace = value;
                RelayoutItems();
            }
        }

        /// <summary>
        /// With fake focus on, the focused item keeps its focus look while the list has no focus.
        /// </summary>
        public bool FakeFocusEnable
        {
            get
            {
                return fakeFocusEnable;
            }
            set
            {
                fakeFocusEnable = value;
                ShowFocus(focusItemIndex, IsFocusShown);
            }
        }

        /// <summary>
        /// Gives the list its data. The focus goes to the first item.
        /// </summary>
        public void SetBridge(ListBridge newBridge)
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

            scrollPosition = 0;
            focusItemIndex = NumOfItem > 0 ? 0 : -1;
            RelayoutItems();
            ShowFocus(focusItemIndex, IsFocusShown);
        }

        public ListBridge GetBridge()
        {
            return bridge;
        }

        /// <summary>
        /// The view of the item while it is loaded; null otherwise.
        /// </summary>
        public View GetLoadedItemView(int index)
        {
            View view;
            return loadedViews.TryGetValue(index, out view) ? view : null;
        }

        /// <summary>
        /// Refreshes the loaded view of the item from its data.
        /// </summary>
        public void UpdateItem(int index)
        {
            View view = GetLoadedItemView(index);
            if (view != null && bridge != null)
            {
                bridge.UpdateItem(index, view);
            }
        }

        /// <summary>
        /// The item's view changed its height: the items are placed again with the heights the
        /// bridge now gives.
        /// </summary>
        public void UpdateItemHeight(int index, float height)
        {
            RelayoutItems();
        }

        /// <summary>
        /// Where the item stands on the screen now; null for an index out of range.
        /// </summary>
        public Position2D GetItemScreenPosition(int index)
        {
            if (index < 0 || index >= NumOfItem)
            {
                return null;
            }
            return new Position2D((int)(ScreenPosition.X + margin.X), (int)(ScreenPosition.Y + ItemY(index) - scrollPosition));
        }

        /// <summary>
        /// Moves the focus one item, by the name of the key ("Up" or "Down"). At an end of the list
        /// nothing moves, FocusMoveOut is sent and false is returned.
        /// </summary>
        public bool Move(string keyName)
        {
            int target = focusItemIndex;
            Direction direction;
            if (keyName == "Up")
            {
                target--;
                direction = Direction.Up;
            }
            else if (keyName == "Down")
            {
                target++;
                direction = Direction.Down;
            }
            else
            {
                return false;
            }

            if (focusItemIndex < 0 || target < 0 || target >= NumOfItem)
            {
                SendListEvent(ListEventType.FocusMoveOut, (int)direction, 0);
                return false;
            }

            SetFocusItem(target);
            return true;
        }

        /// <summary>
        /// Moves the focus one item up or down; see Move.
        /// </summary>
        public bool MoveFocus(Direction direction)
        {
            return Move(direction.ToString());
        }

        /// <summary>
        /// Moves the focus up by the items of one view height, to the first item at most.
        /// </summary>
        public void PageUp()
        {
            if (focusItemIndex > 0)
            {
                SetFocusItem(Math.Max(0, focusItemIndex - ItemsPerPage()));
            }
        }

        /// <summary>
        /// Moves the focus down by the items of one view height, to the last item at most.
        /// </summary>
        public void PageDown()
        {
            if (focusItemIndex >= 0 && focusItemIndex < NumOfItem - 1)
            {
                SetFocusItem(Math.Min(NumOfItem - 1, focusItemIndex + ItemsPerPage()));
            }
        }

        /// <summary>
        /// Scrolls so that the item stands at the top of the view, as far as the list can scroll.
        /// The focus stays where it is.
        /// </summary>
        public void ScrollList(int index)
        {
            if (index < 0 || index >= NumOfItem)
            {
                return;
            }
            ScrollTo(ItemY(index) - margin.Y, true);
        }

        /// <summary>
        /// Shows the list's scroll position on the scroll bar. Only one bar at a time.
        /// </summary>
        public void AttachScrollBar(ScrollBar bar)
        {
            scrollBar = bar;
            if (scrollBar != null)
            {
                scrollBar.MinValue = 0;
                scrollBar.MaxValue = 100;
                UpdateScrollBar(false);
            }
        }

        public void RemoveScrollBar(ScrollBar bar)
        {
            if (scrollBar == bar)
            {
                scrollBar = null;
            }
        }

        public override bool OnKey(Key key)
        {
            if (key.State != Key.StateType.Down)
            {
                return false;
            }

            switch (key.KeyPressedName)
            {
                case "Up":
                case "Down":
                    return Move(key.KeyPressedName);
                case "Return":
                    if (focusItemIndex >= 0)
                    {
                        SendListEvent(ListEventType.ItemSelected, focusItemIndex, 0);
                        SendListEvent(ListEventType.ItemClicked, focusItemIndex, 0);
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }

        public override void OnFocusGained()
        {
            ShowFocus(focusItemIndex, true);
            SendListEvent(ListEventType.FocusChange, 1, 0);
        }

        public override void OnFocusLost()
        {
            ShowFocus(focusItemIndex, fakeFocusEnable);
            SendListEvent(ListEventType.FocusChange, 0, 0);
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes newAttrs = attrs as Attributes;
            if (newAttrs == null)
            {
                return;
            }

            if (newAttrs.Margin != null)
            {
                margin = newAttrs.Margin;
            }
            if (newAttrs.ScrollAnimationAttrs != null)
            {
                listAttrs.ScrollAnimationAttrs = newAttrs.ScrollAnimationAttrs;
            }
            if (newAttrs.TopShadowImageAttrs != null)
            {
                listAttrs.TopShadowImageAttrs = newAttrs.TopShadowImageAttrs;
            }
            if (newAttrs.BottomShadowImageAttrs != null)
            {
                listAttrs.BottomShadowImageAttrs = newAttrs.BottomShadowImageAttrs;
            }
            if (newAttrs.FocusInScaleFactor.HasValue)
            {
                listAttrs.FocusInScaleFactor = newAttrs.FocusInScaleFactor;
            }
            if (newAttrs.FocusInScaleAnimationAttrs != null)
            {
                listAttrs.FocusInScaleAnimationAttrs = newAttrs.FocusInScaleAnimationAttrs;
            }
            if (newAttrs.FocusOutScaleAnimationAttrs != null)
            {
                listAttrs.FocusOutScaleAnimationAttrs = newAttrs.FocusOutScaleAnimationAttrs;
            }
            if (newAttrs.PreloadFrontItemSize.HasValue)
            {
                listAttrs.PreloadFrontItemSize = newAttrs.PreloadFrontItemSize;
            }
            if (newAttrs.PreloadBackItemSize.HasValue)
            {
                listAttrs.PreloadBackItemSize = newAttrs.PreloadBackItemSize;
            }

            ApplyShadows();
            RelayoutItems();
            ShowFocus(focusItemIndex, IsFocusShown);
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
                scrollAni?.Stop();
                scrollAni?.Dispose();
                scrollAni = null;
                foreach (View view in new View[] { topShadow, bottomShadow, itemGroup })
                {
                    if (view != null)
                    {
                        Remove(view);
                        view.Dispose();
                    }
                }
                topShadow = null;
                bottomShadow = null;
                itemGroup = null;
                scrollBar = null;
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

        /// <summary>
        /// Whether the focused item shows its focus look: while the list has the focus, or always
        /// with fake focus.
        /// </summary>
        private bool IsFocusShown
        {
            get
            {
                return IsFocused || HasFocus() || fakeFocusEnable;
            }
        }

        private int ItemHeight(int index)
        {
            return bridge == null ? 0 : bridge.GetItemHeight(index);
        }

        /// <summary>
        /// The top of the item in the list: the top margin, then every item before it with its
        /// space.
        /// </summary>
        private float ItemY(int index)
        {
            float y = margin.Y;
            for (int i = 0; i < index; i++)
            {
                y += ItemHeight(i) + itemSpace;
            }
            return y;
        }

        /// <summary>
        /// The height of all items with their spaces and the margins.
        /// </summary>
        private float ContentHeight()
        {
            int count = NumOfItem;
            return count == 0 ? margin.Y + margin.W : ItemY(count - 1) + ItemHeight(count - 1) + margin.W;
        }

        private float MaxScroll()
        {
            return Math.Max(0, ContentHeight() - SizeHeight);
        }

        private int ItemsPerPage()
        {
            int index = focusItemIndex < 0 ? 0 : focusItemIndex;
            float rowHeight = ItemHeight(index) + itemSpace;
            return rowHeight <= 0 ? 1 : Math.Max(1, (int)((SizeHeight - margin.Y - margin.W + itemSpace) / rowHeight));
        }

        private void SetFocusItem(int index)
        {
            int previous = focusItemIndex;
            if (previous == index)
            {
                return;
            }

            focusItemIndex = index;
            ShowFocus(previous, false);
            ScrollToItem(index);
            ShowFocus(index, IsFocusShown);
            SendListEvent(ListEventType.ItemFocused, previous, index);
        }

        /// <summary>
        /// Scrolls as little as needed for the item to stand whole inside the margins.
        /// </summary>
        private void ScrollToItem(int index)
        {
            float top = ItemY(index);
            float bottom = top + ItemHeight(index);
            float target = scrollPosition;
            if (top - target < margin.Y)
            {
                target = top - margin.Y;
            }
            else if (bottom - target > SizeHeight - margin.W)
            {
                target = bottom - (SizeHeight - margin.W);
            }
            ScrollTo(target, true);
        }

        private void ScrollTo(float target, bool animate)
        {
            target = Math.Max(0, Math.Min(target, MaxScroll()));
            scrollPosition = target;

            scrollAni?.Stop();
            int duration = listAttrs.ScrollAnimationAttrs?.Duration ?? 0;
            if (animate && duration > 0)
            {
                scrollAni?.Dispose();
                scrollAni = new Animation(duration);
                scrollAni.AnimateTo(itemGroup, "PositionY", -target);
                scrollAni.Play();
            }
            else
            {
                itemGroup.PositionY = -target;
            }

            LoadItemsInView();
            UpdateShadows();
            UpdateScrollBar(animate);
        }

        /// <summary>
        /// Places every loaded view again and loads the items now in view (after a change of data,
        /// size, margin or space).
        /// </summary>
        private void RelayoutItems()
        {
            if (itemGroup == null)
            {
                return;
            }

            if (focusItemIndex >= NumOfItem)
            {
                focusItemIndex = NumOfItem - 1;
            }
            foreach (KeyValuePair<int, View> loaded in loadedViews)
            {
                PlaceItem(loaded.Key, loaded.Value);
            }
            ScrollTo(scrollPosition, false);
            if (focusItemIndex >= 0)
            {
                ScrollToItem(focusItemIndex);
            }
        }

        private void PlaceItem(int index, View view)
        {
            view.PositionUsesPivotPoint = true;
            view.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            view.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            view.Size = new Size(SizeWidth - margin.X - margin.Z, ItemHeight(index));
            view.Position = new Position(margin.X, ItemY(index));
        }

        /// <summary>
        /// Loads the items in view and the preloaded ones around them; unloads the rest.
        /// </summary>
        private void LoadItemsInView()
        {
            int count = NumOfItem;
            if (bridge == null || count == 0)
            {
                UnloadAll();
                return;
            }

            int first = -1;
            int last = -1;
            for (int i = 0; i < count; i++)
            {
                float top = ItemY(i) - scrollPosition;
                float bottom = top + ItemHeight(i);
                if (bottom > 0 && top < SizeHeight)
                {
                    if (first < 0)
                    {
                        first = i;
                    }
                    last = i;
                }
            }
            if (first < 0)
            {
                // A list without a height yet shows its focused (or first) item.
                first = last = Math.Max(0, focusItemIndex);
            }

            first = Math.Max(0, first - (listAttrs.PreloadFrontItemSize ?? 0));
            last = Math.Min(count - 1, last + (listAttrs.PreloadBackItemSize ?? 0));

            foreach (int index in new List<int>(loadedViews.Keys))
            {
                if (index < first || index > last)
                {
                    UnloadItem(index);
                }
            }
            for (int i = first; i <= last; i++)
            {
                if (!loadedViews.ContainsKey(i))
                {
                    LoadItem(i);
                }
            }
        }

        private void LoadItem(int index)
        {
            View view = bridge.GetItemView(index);
            if (view == null)
            {
                return;
            }

            loadedViews[index] = view;
            PlaceItem(index, view);
            itemGroup.Add(view);
            if (index == focusItemIndex && IsFocusShown)
            {
                ShowFocus(index, true);
            }
            SendListEvent(ListEventType.ItemLoaded, index, 0);
        }

        private void UnloadItem(int index)
        {
            View view = GetLoadedItemView(index);
            loadedViews.Remove(index);
            if (view == null)
            {
                return;
            }

            itemGroup.Remove(view);
            bridge?.UnloadItem(index, view);
            SendListEvent(ListEventType.ItemUnloaded, index, 0);
        }

        private void UnloadAll()
        {
            foreach (int index in new List<int>(loadedViews.Keys))
            {
                UnloadItem(index);
            }
        }

        /// <summary>
        /// Gives the item's view its focus look (the bridge's and the focus scale) or takes it away.
        /// </summary>
        private void ShowFocus(int index, bool focused)
        {
            View view = GetLoadedItemView(index);
            if (view == null || bridge == null)
            {
                return;
            }

            bridge.FocusChange(index, view, focused);

            float scale = focused ? (listAttrs.FocusInScaleFactor ?? 1.0f) : 1.0f;
            AnimationAttributes aniAttrs = focused ? listAttrs.FocusInScaleAnimationAttrs : listAttrs.FocusOutScaleAnimationAttrs;
            int duration = aniAttrs?.Duration ?? 0;
            if (duration > 0)
            {
                Animation scaleAni = new Animation(duration);
                scaleAni.AnimateTo(view, "Scale", new Vector3(scale, scale, 1.0f));
                scaleAni.Finished += (o, e) => scaleAni.Dispose();
                scaleAni.Play();
            }
            else
            {
                view.Scale = new Vector3(scale, scale, 1.0f);
            }
            if (focused)
            {
                view.RaiseToTop();
            }
        }

        private void ApplyShadows()
        {
            if (listAttrs.TopShadowImageAttrs != null && topShadow == null)
            {
                topShadow = new ImageView { Name = "TopShadow" };
                Add(topShadow);
            }
            if (listAttrs.BottomShadowImageAttrs != null && bottomShadow == null)
            {
                bottomShadow = new ImageView { Name = "BottomShadow" };
                Add(bottomShadow);
            }
            ApplyAttributes(topShadow, listAttrs.TopShadowImageAttrs);
            ApplyAttributes(bottomShadow, listAttrs.BottomShadowImageAttrs);
            UpdateShadows();
        }

        /// <summary>
        /// The top shadow shows while items are scrolled out above, the bottom one while items
        /// remain below.
        /// </summary>
        /// <summary>
        /// Whether the top (bottom) shadow shows while the list can scroll that way; on by default.
        /// </summary>
        public bool TopShadowEnable
        {
            get => topShadowEnable;
            set
            {
                topShadowEnable = value;
                UpdateShadows();
            }
        }

        public bool BottomShadowEnable
        {
            get => bottomShadowEnable;
            set
            {
                bottomShadowEnable = value;
                UpdateShadows();
            }
        }

        private bool topShadowEnable = true;
        private bool bottomShadowEnable = true;

        private void UpdateShadows()
        {
            if (topShadow != null)
            {
                topShadow.Opacity = topShadowEnable && scrollPosition > 0 ? 1.0f : 0.0f;
            }
            if (bottomShadow != null)
            {
                bottomShadow.Opacity = bottomShadowEnable && scrollPosition < MaxScroll() ? 1.0f : 0.0f;
            }
        }

        private void UpdateScrollBar(bool animate)
        {
            if (scrollBar == null)
            {
                return;
            }

            float maxScroll = MaxScroll();
            uint value = maxScroll <= 0 ? 0 : (uint)Math.Round(100 * scrollPosition / maxScroll);
            scrollBar.SetCurrentValue(value, animate);
        }

        private void OnDataChanged(object sender, LinearBridge.DataChangeEventArgs e)
        {
            // Every view is made again from the changed data; the focus stays on its index as far
            // as the list still reaches.
            bool shown = IsFocusShown;
            UnloadAll();
            if (focusItemIndex < 0 && NumOfItem > 0)
            {
                focusItemIndex = 0;
            }
            RelayoutItems();
            ShowFocus(focusItemIndex, shown);
        }

        private void SendListEvent(ListEventType type, int param0, int param1)
        {
            if (listEventHandler == null)
            {
                return;
            }

            ListEventArgs args = new ListEventArgs { EventType = type };
            args.param[0] = param0;
            args.param[1] = param1;
            listEventHandler(this, args);
        }
    }
}
