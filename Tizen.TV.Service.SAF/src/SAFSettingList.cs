using System;
using System.Collections.Generic;
using LitJson;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.Seal;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// Create Dropdown List
    /// </summary>
    /// <since_tizen>5</since_tizen>
    /// <privilege>http://tizen.org/privilege/settings.read</privilege>
    public class SAFSettingList
    {
        /// <summary>
        /// Param list
        /// </summary>
        public class SettingListParam
        {
            private int width;
            private int height;
            private int x;
            private int y;
            private int itemHeight;
            private int itemWidth;
            private string name = "SettingList";
            private string[] strText;
            private ItemInfo[] infos;

            public SettingListParam() { }

            /// <summary>
            /// item info list
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public ItemInfo[] ItemInfos
            {
                get { return infos; }
                set { infos = value; }
            }

            /// <summary>
            /// item text
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public string[] ItemText
            {
                get { return strText; }
                set { strText = value; }
            }

            /// <summary>
            /// name of list
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            /// <summary>
            /// width of list
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public int Width
            {
                get { return width; }
                set { width = value; }
            }

            /// <summary>
            /// height of list
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public int Height
            {
                get { return height; }
                set { height = value; }
            }

            /// <summary>
            /// height of item
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public int ItemHeight
            {
                get { return itemHeight; }
                set { itemHeight = value; }
            }

            /// <summary>
            /// width of item
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public int ItemWidth
            {
                get { return itemWidth; }
                set { itemWidth = value; }
            }

            /// <summary>
            /// position X of list
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public int X
            {
                get { return x; }
                set { x = value; }
            }

            /// <summary>
            /// position Y of list
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public int Y
            {
                get { return y; }
                set { y = value; }
            }
        }

        /// <summary>
        /// setting listview
        /// </summary>
        /// <since_tizen>5</since_tizen>
        public TV.NUI.ListView list;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="param">param of list</param>
        /// <since_tizen>5</since_tizen>
        public SAFSettingList(SettingListParam param)
        {
            Initialize(param);
        }

        /// <summary>
        /// function to move in direct
        /// </summary>
        /// <param name="direction">dirction</param>
        /// <since_tizen>5</since_tizen>
        public void Move(string direction)
        {
            // list is null after Dispose, so Move must not be called once the list is disposed.
            list.Move(direction);
        }

        /// <summary>
        /// dispose function
        /// </summary>
        /// <since_tizen>5</since_tizen>
        public void Dispose()
        {
            // Setting list to null after disposing it makes a repeat Dispose do nothing.
            if (list != null) {
                list.Dispose();
                list = null;
            }
        }

        private void Initialize(SettingListParam param)
        {
            list = new TV.NUI.ListView("C_ListBasic_White");
            list.Name = param.Name;
            list.Size2D = new Size2D(param.Width, param.Height);
            list.ParentOrigin = ParentOrigin.TopLeft;
            list.Position = new Position(param.X, param.Y, 0);
            list.Focusable = true;

            SAFLogger.Log("next to create item");

            List<object> items = new List<object>();
            ListBridge bridge = new SettingListBridge(items);
            ListItemData d = null;

            // ItemInfos must be set; an empty array gives an empty list. Every item gets the same
            // ItemHeight and ItemWidth from param, so rows differ only in text and dim flag.
            SAFLogger.Log("iteminfo lenght=" + param.ItemInfos.Length);
            for (int i = 0; i < param.ItemInfos.Length; i++) {
                d = new ListItemData(param.ItemInfos[i]);
                d.ItemHeight = param.ItemHeight;
                d.ItemWidth = param.ItemWidth;
                bridge.Add(d);
            }

            list.SetBridge(bridge);
        }
    }

    /// <summary>
    /// Maintain setting item anem and disable flag
    /// </summary>
    public struct ItemInfo
    {
        /// <summary>
        /// isDim becomes ListItemData.DimState, which the bridge writes, negated, to the text
        /// item's StateEnabled.
        /// </summary>
        public string itemText;
        public bool isDim;

        public ItemInfo(string text, bool flag)
        {
            this.itemText = text;
            this.isDim = flag;
        }
    }

    /// <summary>
    /// Maintain setting item anem and disable flag
    /// </summary>
    /// <since_tizen>5</since_tizen>
    public class ListItemData
    {
        private string str;
        private bool enableDim;
        private float width;
        private float height;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="strText">item text</param>
        /// <since_tizen>5</since_tizen>
        public ListItemData(string strText)
        {
            // This constructor sets the text only. DimState stays false and both sizes stay 0
            // until they are set.
            str = strText;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="itemInfo">item info</param>
        public ListItemData(ItemInfo itemInfo)
        {
            str = itemInfo.itemText;
            enableDim = itemInfo.isDim;
        }

        public ListItemData() { }

        /// <summary>
        /// item width
        /// </summary>
        /// <since_tizen>5</since_tizen>
        public float ItemWidth
        {
            // Sizes are stored as float but cast to int wherever they are used, which truncates:
            // 84.9 becomes 84.
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// item height
        /// </summary>
        /// <since_tizen>5</since_tizen>
        public float ItemHeight
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// item text
        /// </summary>
        /// <since_tizen>5</since_tizen>
        public string TextString
        {
            get { return str; }
            set { str = value; }
        }

        /// <summary>
        /// item disable flag
        /// </summary>
        /// <since_tizen>5</since_tizen>
        public bool DimState
        {
            get { return enableDim; }
            set { enableDim = value; }
        }
    }

    /// <summary>
    /// settting Listview bridge
    /// </summary>
    /// <since_tizen>5</since_tizen>
    public class SettingListBridge : ListBridge
    {

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="objects">bridge data</param>
        /// <since_tizen>5</since_tizen>
        public SettingListBridge(List<object> objects) : base(objects)
        {
            SAFLogger.Log("RatingListBridge func in");
        }

        /// <summary>
        /// create item view
        /// </summary>
        /// <param name="index">item index</param>
        /// <since_tizen>5</since_tizen>
        /// <returns>the created view</returns>
        public override View GetItemView(int index)
        {
            SAFLogger.Log("SAF.SettingList", "GetItemView ... " + index);
            // data must be a ListItemData. The view is sized from it in its constructor, and then
            // text and state are set the same way UpdateItem sets them.
            object data = GetData(index);
            ListItemData convertedData = data as ListItemData;
            SettingItemView convertedView =
                new SettingItemView(convertedData);
            convertedView.textItem.MainText = convertedData.TextString;
            // The negation of DimState goes into StateEnabled.
            convertedView.textItem.StateEnabled = !convertedData.DimState;

            return convertedView;
        }

        /// <summary>
        /// get item height
        /// </summary>
        /// <param name="index">item index</param>
        /// <since_tizen>5</since_tizen>
        /// <returns>item height</returns>
        public override int GetItemHeight(int index)
        {
            SAFLogger.Log("SAF.SettingList", "GetItemHeight ... " + index);
            object data = GetData(index);
            ListItemData convertedData = data as ListItemData;
            // Each row's height comes from its own data, truncated to int. SAFSettingList gives
            // all rows param.ItemHeight.
            int itemHeight = (int)convertedData.ItemHeight;

            return itemHeight;
        }

        /// <summary>
        /// function for update data method
        /// </summary>
        /// <param name="index">item index</param>
        /// <param name="view">item need updating</param>
        /// <since_tizen>5</since_tizen>
        public override void UpdateItem(int index, View view)
        {
            SAFLogger.Log("SAF.SettingList", "... ");
            object data = GetData(index);
            ListItemData convertedData = data as ListItemData;
            SettingItemView convertedView = view as SettingItemView;
            // A view of another type is left as it is, but data must still be a ListItemData.
            if (convertedView != null) {
                convertedView.textItem.MainText = convertedData.TextString;
                convertedView.textItem.StateEnabled = !convertedData.DimState;
            }
        }

        /// <summary>
        /// function for focus state change method
        /// </summary>
        /// <param name="index">item index</param>
        /// <param name="view">item need updating</param>
        /// <param name="flagFocused">focused flag </param>
        /// <since_tizen>5</since_tizen>
        public override void FocusChange(int index, View view,
            bool flagFocused)
        {
            // Focus is shown only through the text item's StateFocused; view must be a
            // SettingItemView.
            SettingItemView convertedView = view as SettingItemView;
            convertedView.textItem.StateFocused = flagFocused;
        }

        /// <summary>
        /// event for unloading item view
        /// </summary>
        /// <param name="index">item index</param>
        /// <param name="view">view</param>
        /// <since_tizen>5</since_tizen>
        public override void UnloadItem(int index, View view)
        {
            SAFLogger.Log("SAF.SettingList");
            // The view is detached before disposal so the container does not keep a disposed
            // child. Views of another type are detached but not disposed.
            if ((view.GetParent() as Container) != null) {
                SAFLogger.Log("SAF.SettingList", "... ");
                (view.GetParent() as Container).Remove(view);
            }

            SettingItemView convertedView = view as SettingItemView;
            convertedView?.Dispose();
        }

        /// <summary>
        /// recall callback
        /// </summary>
        /// <param name="viewType">view type</param>
        /// <param name="view">view</param>
        /// <since_tizen>5</since_tizen>
        public override void UnloadItemByViewType(int viewType, View view)
        {
            // Here the view is only disposed, not detached from a parent.
            SettingItemView convertedView = view as SettingItemView;
            convertedView?.Dispose();
        }
    }

    /// <summary>
    /// setting item view
    /// </summary>
    /// <since_tizen>5</since_tizen>
    public class SettingItemView : Control
    {
        /// <summary>
        /// The hierarchy runs from this view to itemBgView to textItem, and Dispose takes it down
        /// in the reverse order.
        /// </summary>
        public TextItem textItem;
        public View itemBgView;

        public SettingItemView(ListItemData Data)
        {
            SAFLogger.Log("Create DDRatingItemView in");
            LoadItem(Data);
        }

        #region IDisposable Support

        protected override void Dispose(DisposeTypes type)
        {
            // Repeat calls return here. Children are released only on an explicit dispose;
            // otherwise only the base class runs.
            if (disposed) {
                return;
            }

            if (type == DisposeTypes.Explicit) {
                // textItem is a child of itemBgView, so it is removed while itemBgView still
                // exists. These if tests use the handle's bool conversion.
                if (textItem)
                {
                    itemBgView.Remove(textItem);
                    textItem.Dispose();
                    textItem = null;
                }

                if (itemBgView)
                {
                    Remove(itemBgView);
                    itemBgView.Dispose();
                    itemBgView = null;
                }
            }

            base.Dispose(type);
        }

        #endregion

        public void LoadItem(ListItemData data)
        {
            SAFLogger.Log("Load Item function in~~~~~~~~~~~~~~~~~~");
            // data must be non-null. The background and the text item get the same ItemWidth by
            // ItemHeight, so the text covers the whole background from 0,0.
            itemBgView = new View();
            itemBgView.ParentOrigin = ParentOrigin.TopLeft;
            itemBgView.BackgroundImage =
                "/usr/share/resources/image/component/c_buttonbasic/c_basic_button_white_bg_normal_9patch.png";
            itemBgView.Size2D = new Size2D((int)data.ItemWidth,
                (int)data.ItemHeight);
            Add(itemBgView);

            SAFLogger.Log("Load Item function out~~~~~~~~~~~~~~~~~~");
            textItem = new TextItem("C_TextItem_WhiteSingleline01");
            textItem.Name = "ListItem";
            textItem.StateListLineEnabled = true;
            textItem.MainText = data.TextString;
            textItem.Position = new Position(0, 0, 0);
            textItem.Size2D = new Size2D((int)data.ItemWidth,
                (int)data.ItemHeight);

            itemBgView.Add(textItem);
        }
    }
}
