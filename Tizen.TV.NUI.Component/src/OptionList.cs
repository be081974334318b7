using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The list of a dropdown: a background (with a cover image) holding a ListView of text items,
    /// one for each option, with an optional icon. One option can be the selected one; its item
    /// shows the selected look. The list's events are passed on through OptionListEvent.
    /// </summary>
    public class OptionList : Control
    {
        /// <summary>
        /// The attributes of an option list. Null fields keep the current value.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            public ImageAttributes BGImageAttrs = null;
            public ImageAttributes CoverImageAttrs = null;
            /// <summary>
            /// The space between the background and the list: left, top, right, bottom.
            /// </summary>
            public Vector4 Margin = null;
            public ListView.Attributes ListAttrs = null;
            public TextItem.Attributes ItemAttrs = null;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                BGImageAttrs = attrs.BGImageAttrs?.Clone() as ImageAttributes;
                CoverImageAttrs = attrs.CoverImageAttrs?.Clone() as ImageAttributes;
                Margin = attrs.Margin == null ? null : new Vector4(attrs.Margin.X, attrs.Margin.Y, attrs.Margin.Z, attrs.Margin.W);
                ListAttrs = attrs.ListAttrs?.Clone() as ListView.Attributes;
                ItemAttrs = attrs.ItemAttrs?.Clone() as TextItem.Attributes;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>
        /// One option: its text and its icon.
        /// </summary>
        private class OptionData
        {
            public string Text;
            public string IconURL;
            public Size2D IconSize;
        }

        /// <summary>
        /// Makes a text item for each option, all ItemHeight high.
        /// </summary>
        private class OptionListBridge : ListBridge
        {
            private readonly OptionList owner;

            public OptionListBridge(OptionList owner) : base(new List<object>())
            {
                this.owner = owner;
            }

            public override View GetItemView(int index)
            {
                TextItem item = owner.itemAttrs != null ? new TextItem(owner.itemAttrs.Clone() as TextItem.Attributes) : new TextItem();
                item.Name = "OptionItem";
                UpdateItem(index, item);
                return item;
            }

            public override int GetItemHeight(int index)
            {
                return owner.itemHeight;
            }

            public override void UpdateItem(int index, View view)
            {
                TextItem item = view as TextItem;
                OptionData data = GetData(index) as OptionData;
                if (item == null || data == null)
                {
                    return;
                }

                item.StateMainTextMarkupEnabled = owner.enableItemTextMarkup;
                item.MainText = data.Text;
                if (data.IconURL != null)
                {
                    item.MainIconURL = data.IconURL;
                }
                if (data.IconSize != null)
                {
                    item.MainIconSize = new Size(data.IconSize.Width, data.IconSize.Height);
                }
                item.StateSelected = (index == owner.selectItemIndex);
                item.StateEnabled = !owner.disabledItems.Contains(index);
            }

            public override void FocusChange(int index, View view, bool flagFocused)
            {
                TextItem item = view as TextItem;
                if (item != null)
                {
                    item.StateFocused = flagFocused;
                }
            }

            public override void UnloadItem(int index, View view)
            {
                view.Dispose();
            }
        }

        private ImageView bgImage = null;
        private ImageView coverImage = null;
        private ListView listView = null;
        private OptionListBridge bridge = null;
        private Vector4 margin = new Vector4(0, 0, 0, 0);
        private TextItem.Attributes itemAttrs = null;
        private int itemHeight = 80;
        private int selectItemIndex = -1;
        private readonly HashSet<int> disabledItems = new HashSet<int>();
        private bool enableItemTextMarkup = false;
        private EventHandler<ListView.ListEventArgs> optionListEventHandler;

        public OptionList(Attributes attrs = null) : base(attrs, "OptionList")
        {
            Initialize();
        }

        public OptionList(string style) : base(style, "OptionList")
        {
            Initialize();
        }

        /// <summary>
        /// The events of the inner list (focus moves, selection, moving out at an end).
        /// </summary>
        public event EventHandler<ListView.ListEventArgs> OptionListEvent
        {
            add
            {
                optionListEventHandler += value;
            }
            remove
            {
                optionListEventHandler -= value;
            }
        }

        public int NumOfItem
        {
            get
            {
                return bridge.GetCount();
            }
        }

        public int FocusItemIndex
        {
            get
            {
                return listView.FocusItemIndex;
            }
            set
            {
                listView.FocusItemIndex = value;
            }
        }

        /// <summary>
        /// The selected option; -1 for none. Its item shows the selected look.
        /// </summary>
        public int SelectItemIndex
        {
            get
            {
                return selectItemIndex;
            }
            set
            {
                int previous = selectItemIndex;
                selectItemIndex = value;
                listView.UpdateItem(previous);
                listView.UpdateItem(value);
            }
        }

        /// <summary>
        /// The height of every option's row.
        /// </summary>
        public int ItemHeight
        {
            get
            {
                return itemHeight;
            }
            set
            {
                itemHeight = value;
                ReloadItems();
            }
        }

        /// <summary>
        /// Whether the option texts are read as markup.
        /// </summary>
        public bool EnableItemTextMarkup
        {
            get
            {
                return enableItemTextMarkup;
            }
            set
            {
                enableItemTextMarkup = value;
                ReloadItems();
            }
        }

        /// <summary>
        /// The size of the list; the inner list follows it inside the margin.
        /// </summary>
        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                LayoutList();
            }
        }

        /// <summary>
        /// Adds an option at the end.
        /// </summary>
        /// <summary>
        /// The list's shadows (see ListView).
        /// </summary>
        public bool TopShadowEnable
        {
            get => listView.TopShadowEnable;
            set => listView.TopShadowEnable = value;
        }

        public bool BottomShadowEnable
        {
            get => listView.BottomShadowEnable;
            set => listView.BottomShadowEnable = value;
        }

        /// <summary>
        /// Shows the option at index as disabled (or enabled again).
        /// </summary>
        public void DisableItem(int index, bool disable)
        {
            if (disable)
            {
                disabledItems.Add(index);
            }
            else
            {
                disabledItems.Remove(index);
            }
            listView.UpdateItem(index);
        }

        public void AddData(string text, string iconUrl = null, Size2D iconSize = null)
        {
            bridge.Add(new OptionData { Text = text, IconURL = iconUrl, IconSize = iconSize });
        }

        /// <summary>
        /// Removes count options from index on; a range past the end is cut at the end. The
        /// selection follows its option, and is dropped when the option is removed.
        /// </summary>
        public void RemoveData(int index, int count = 1)
        {
            if (index < 0 || index >= NumOfItem || count <= 0)
            {
                return;
            }

            count = Math.Min(count, NumOfItem - index);
            if (selectItemIndex >= index + count)
            {
                selectItemIndex -= count;
            }
            else if (selectItemIndex >= index)
            {
                selectItemIndex = -1;
            }
            bridge.Remove(index, count);
        }

        /// <summary>
        /// Changes the text of an option.
        /// </summary>
        public void UpdateData(int index, string text)
        {
            OptionData data = bridge.GetData(index) as OptionData;
            if (data == null)
            {
                return;
            }

            data.Text = text;
            listView.UpdateItem(index);
        }

        /// <summary>
        /// The text of an option; null for an index out of range.
        /// </summary>
        public string TextString(int index)
        {
            return (bridge.GetData(index) as OptionData)?.Text;
        }

        /// <summary>
        /// Moves the focus one option ("Up" or "Down").
        /// </summary>
        public bool Move(string keyName)
        {
            return listView.Move(keyName);
        }

        public void AttachScrollBar(ScrollBar scrollBar)
        {
            listView.AttachScrollBar(scrollBar);
        }

        public void RemoveScrollBar(ScrollBar scrollBar)
        {
            listView.RemoveScrollBar(scrollBar);
        }

        public override bool OnKey(Key key)
        {
            return listView.OnKey(key);
        }

        /// <summary>
        /// The focus of the option list is the focus of its inner list.
        /// </summary>
        public override void OnFocusGained()
        {
            FocusedControl = listView;
        }

        public override void OnFocusLost()
        {
            FocusedControl = null;
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes newAttrs = attrs as Attributes;
            if (newAttrs == null)
            {
                return;
            }

            if (newAttrs.BGImageAttrs != null)
            {
                ApplyAttributes(bgImage, newAttrs.BGImageAttrs);
            }
            if (newAttrs.CoverImageAttrs != null)
            {
                if (coverImage == null)
                {
                    coverImage = new ImageView { Name = "Cover" };
                    Add(coverImage);
                    listView.RaiseToTop();
                }
                ApplyAttributes(coverImage, newAttrs.CoverImageAttrs);
            }
            if (newAttrs.Margin != null)
            {
                margin = newAttrs.Margin;
            }
            if (newAttrs.ListAttrs != null)
            {
                listView.Update(newAttrs.ListAttrs);
            }
            if (newAttrs.ItemAttrs != null)
            {
                itemAttrs = newAttrs.ItemAttrs;
            }

            LayoutList();
            ReloadItems();
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                listView.ListEvent -= OnListEvent;
                foreach (View view in new View[] { listView, coverImage, bgImage })
                {
                    if (view != null)
                    {
                        Remove(view);
                        view.Dispose();
                    }
                }
                listView = null;
                coverImage = null;
                bgImage = null;
            }
            base.Dispose(type);
        }

        private void Initialize()
        {
            bgImage = new ImageView { Name = "Background" };
            Add(bgImage);

            listView = new ListView((ListView.Attributes)null) { Name = "List", Focusable = false };
            Add(listView);
            bridge = new OptionListBridge(this);
            listView.SetBridge(bridge);
            listView.ListEvent += OnListEvent;
        }

        private void LayoutList()
        {
            if (listView == null)
            {
                return;
            }

            bgImage.Size = new Size(SizeWidth, SizeHeight);
            listView.Position = new Position(margin.X, margin.Y);
            listView.Size = new Size(SizeWidth - margin.X - margin.Z, SizeHeight - margin.Y - margin.W);
        }

        /// <summary>
        /// Makes every loaded item again from its option (after a change of height, markup or item
        /// attributes).
        /// </summary>
        private void ReloadItems()
        {
            int focus = listView.FocusItemIndex;
            listView.SetBridge(bridge);
            listView.FocusItemIndex = focus;
        }

        private void OnListEvent(object sender, ListView.ListEventArgs e)
        {
            optionListEventHandler?.Invoke(this, e);
        }
    }
}
