using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.BixbyChooser
{
    public enum ChooserEventCommand
    {
        FOCUSED,
        UNFOCUSED,
        SELECTED
    }

    public delegate void ChooserEventHandler(int groupIndex, int itemIndex, ChooserEventCommand command);
    public delegate View ChooserItemViewHandler(int groupIndex, int itemIndex);
    public delegate Size2D ChooserItemSizeHandler(int groupIndex, int itemIndex);
    public delegate void ChooserUpdateItemViewHandler(int groupIndex, int itemIndex, View view);

    /// <summary>
    /// A row of choices, group after group, centred in the view it is given. The caller makes the
    /// item views and their sizes through the handlers; the chooser lays them out, moves the focus
    /// with Left and Right (or MoveFocus and SetFocus) and reports focus changes and Return through
    /// the event handler.
    /// </summary>
    public class BixbyChooser : IDisposable
    {
        private static readonly int ItemGap = 20;

        private class Item
        {
            public int Group;
            public int Index;
            public View View;
        }

        private readonly View parent;
        private View row = null;
        private readonly List<Item> items = new List<Item>();
        private List<int> itemCounts = new List<int>();
        private int focused = -1;

        private ChooserEventHandler eventHandler = null;
        private ChooserItemViewHandler itemViewHandler = null;
        private ChooserItemSizeHandler itemSizeHandler = null;
        private ChooserUpdateItemViewHandler updateItemViewHandler = null;

        public BixbyChooser(View parent)
        {
            this.parent = parent ?? throw new ArgumentNullException(nameof(parent));
        }

        public void SetEventHandler(ChooserEventHandler handler) => eventHandler = handler;

        public void SetItemViewHandler(ChooserItemViewHandler handler) => itemViewHandler = handler;

        public void SetItemSizeHandler(ChooserItemSizeHandler handler) => itemSizeHandler = handler;

        public void SetUpdateItemViewHandler(ChooserUpdateItemViewHandler handler) => updateItemViewHandler = handler;

        /// <summary>
        /// One count per group; takes effect at the next Show.
        /// </summary>
        public void SetItemCounts(List<int> counts)
        {
            itemCounts = counts ?? new List<int>();
        }

        /// <summary>
        /// Lays out the items (views kept from an earlier Show are updated, missing ones made) and
        /// focuses the first one.
        /// </summary>
        public void Show()
        {
            if (row == null)
            {
                row = new View()
                {
                    ParentOrigin = Position.ParentOriginCenter,
                    PivotPoint = Position.PivotPointCenter,
                    PositionUsesPivotPoint = true,
                };
                row.KeyEvent += OnKeyEvent;
                parent.Add(row);
            }

            var previous = new Dictionary<(int, int), View>();
            foreach (var item in items)
            {
                previous[(item.Group, item.Index)] = item.View;
            }
            items.Clear();

            int x = 0;
            int height = 0;
            for (int group = 0; group < itemCounts.Count; group++)
            {
                for (int index = 0; index < itemCounts[group]; index++)
                {
                    View view;
                    if (previous.TryGetValue((group, index), out view))
                    {
                        previous.Remove((group, index));
                        updateItemViewHandler?.Invoke(group, index, view);
                    }
                    else
                    {
                        view = itemViewHandler?.Invoke(group, index);
                        if (view == null)
                        {
                            continue;
                        }
                        row.Add(view);
                    }
                    Size2D size = itemSizeHandler?.Invoke(group, index) ?? view.Size2D;
                    view.Size2D = new Size2D(size.Width, size.Height);
                    view.PositionUsesPivotPoint = true;
                    view.ParentOrigin = Position.ParentOriginCenterLeft;
                    view.PivotPoint = Position.PivotPointCenterLeft;
                    view.Position2D = new Position2D(x, 0);
                    view.Focusable = true;
                    x += size.Width + ItemGap;
                    height = Math.Max(height, size.Height);
                    items.Add(new Item() { Group = group, Index = index, View = view });
                }
            }
            foreach (var view in previous.Values)
            {
                row.Remove(view);
                view.Dispose();
            }

            row.Size2D = new Size2D(Math.Max(0, x - ItemGap), height);
            row.Show();
            focused = -1;
            FocusItem(items.Count > 0 ? 0 : -1);
        }

        /// <summary>
        /// "Left" or "Right"; at either end the focus stays.
        /// </summary>
        public void MoveFocus(string direction)
        {
            switch (direction)
            {
                case "Left":
                    if (focused > 0)
                    {
                        FocusItem(focused - 1);
                    }
                    break;
                case "Right":
                    if (focused >= 0 && focused < items.Count - 1)
                    {
                        FocusItem(focused + 1);
                    }
                    break;
            }
        }

        public void SetFocus(int groupIndex, int itemIndex)
        {
            int found = items.FindIndex(item => item.Group == groupIndex && item.Index == itemIndex);
            if (found != -1)
            {
                FocusItem(found);
            }
        }

        private void FocusItem(int index)
        {
            if (index == focused)
            {
                return;
            }
            if (focused >= 0 && focused < items.Count)
            {
                eventHandler?.Invoke(items[focused].Group, items[focused].Index, ChooserEventCommand.UNFOCUSED);
            }
            focused = index;
            if (focused >= 0)
            {
                FocusManager.Instance.SetCurrentFocusView(items[focused].View);
                eventHandler?.Invoke(items[focused].Group, items[focused].Index, ChooserEventCommand.FOCUSED);
            }
        }

        private bool OnKeyEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State != Key.StateType.Down)
            {
                return false;
            }
            switch (e.Key.KeyPressedName)
            {
                case "Left":
                case "Right":
                    MoveFocus(e.Key.KeyPressedName);
                    return true;
                case "Return":
                    if (focused >= 0 && focused < items.Count)
                    {
                        eventHandler?.Invoke(items[focused].Group, items[focused].Index, ChooserEventCommand.SELECTED);
                    }
                    return true;
            }
            return false;
        }

        public void Dispose()
        {
            if (row == null)
            {
                return;
            }
            row.KeyEvent -= OnKeyEvent;
            foreach (var item in items)
            {
                row.Remove(item.View);
                item.View.Dispose();
            }
            items.Clear();
            parent.Remove(row);
            row.Dispose();
            row = null;
            focused = -1;
        }
    }
}
