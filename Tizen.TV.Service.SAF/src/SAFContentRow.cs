/*
 * Builds a horizontal content row for a 1920-pixel-wide screen: a LinearView of items with an
 * optional title, optional Show All / Clear All side buttons at the ends, and a scroll bar that
 * the row manages itself. Item data is held in two bridges: _bridge holds the full data, and
 * _selfBridge holds only the leading items that fit in about two screen widths, as measured by
 * NeedsShowAll. The edit and bind methods keep the two bridges in step and then rebuild the scroll
 * bar and side buttons. Keys arrive in HandlKey, which passes them to the list while it holds
 * focus and moves focus between the left button, the list and the right button by tracking
 * _curFocus and sliding the list with MoveListTo. List focus events drive button visibility,
 * scroll bar updates and the public focus delegates, and high-contrast and enlarge settings read
 * from vconf restyle the title and buttons while the row lives.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.System;



namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// A focusable View that owns its LinearView, side buttons, title label and scroll bar, and
    /// takes keys itself rather than leaving them to the inner list. Callers pass in the full-data
    /// bridge; the row builds its own display bridge from it and exposes both through
    /// GetAllDataBridge and GetDisplayDataBridge.
    /// </summary>
    public class SAFContentRow : View
    {
        /// <summary>
        /// Raised on Return. For a side button, type is the button's current FocusType and model is
        /// null with focusIndex 0; for a list item, type is FocusType.Content, model is the item
        /// data cast to ModelBase, and focusIndex is the item index.
        /// </summary>
        public delegate void ItemPressed(SAFContentRow source, FocusType type, ModelBase model = null, int focusIndex = 0, View.KeyEventArgs e = null);
        /// <summary>
        /// Item-only focus notifications from the list, raised together with the matching
        /// FocusChanged value in ListEvent.
        /// </summary>
        public delegate void ItemFocusChange(SAFContentRow source, ItemFocusChangeType type, int index);
        /// <summary>
        /// Receives the same item phases as ItemFocusChange, plus the side-button phases.
        /// Side-button events always pass index 0.
        /// </summary>
        public delegate void FocusChanged(SAFContentRow source, FocusChangeType type, int index);
        /// <summary>
        /// Raised from RowFocusGained before the list position and scroll bar are adjusted.
        /// </summary>
        public delegate void FocusIn(SAFContentRow source);
        /// <summary>
        /// The four phases of a list item gaining or losing focus, passed on from LinearView
        /// events.
        /// </summary>
        public enum ItemFocusChangeType
        {
            ItemFocusInStart = 0,
            ItemFocusInEnd,
            ItemFocusOutStart,
            ItemFocusOutEnd,
        }
        /// <summary>
        /// The first four values follow the order of ItemFocusChangeType. The rest carry the side
        /// (left or right), the button part (ShowAll or ClearAll) and the phase, as mapped from
        /// SideButton focus types in OnLeftButtonFocusChange and OnRightButtonFocusChange.
        /// </summary>
        public enum FocusChangeType
        {
            ItemFocusInStart = 0,
            ItemFocusInEnd,
            ItemFocusOutStart,
            ItemFocusOutEnd,
            LeftShowAllFocusInStart,
            LeftShowAllFocusInEnd,
            LeftShowAllFocusOutStart,
            LeftShowAllFocusOutEnd,
            LeftClearAllFocusInStart,
            LeftClearAllFocusInEnd,
            LeftClearAllFocusOutStart,
            LeftClearAllFocusOutEnd,
            RightShowAllFocusInStart,
            RightShowAllFocusInEnd,
            RightShowAllFocusOutStart,
            RightShowAllFocusOutEnd,
            RightClearAllFocusInStart,
            RightClearAllFocusInEnd,
            RightClearAllFocusOutStart,
            RightClearAllFocusOutEnd,
        }
        /// <summary>
        /// Min and Max sit outside the bindable range. updateProperty returns early when the lookup
        /// gives either one, so DATA_LIST is the only value that loads data.
        /// </summary>
        public enum BindPropertyType
        {
            Min = -1,
            DATA_LIST = 0,
            Max = 1,
        }
        /// <summary>
        /// Which part of the row holds key focus. HandlKey only forwards keys to the list for List,
        /// and NoFocus means the row is not handling left or right movement.
        /// </summary>
        enum FocusPos
        {
            NoFocus = 0,
            LeftButton = 1,
            List = 2,
            RightButton = 3,
        }

        /// <summary>
        /// Values passed to UpdateTitle. A null field, or a pointSize of 0 or less, leaves that
        /// title property unchanged.
        /// </summary>
        public class TitleAttr
        {
            public string title;
            public Color color;
            public int pointSize;
            public Size2D size2D;

            public TitleAttr()
            {
                this.title = null;
                this.color = null;
                this.pointSize = 0;
                this.size2D = null;
            }
        }


        /// <summary>
        /// Side buttons are rebuilt whenever the data changes. Before calling CreateSideButton,
        /// callers remove and dispose the old ones, because CreateSideButton overwrites these
        /// fields without freeing them.
        /// </summary>
        private SideButton _leftButton;
        private SideButton _rightButton;
        /// <summary>
        /// The visible list. It is built in Create on _selfBridge, starts at X 81, and is slid by
        /// MoveListTo to positive X to reveal the left button or to negative X to reveal the right
        /// button.
        /// </summary>
        private LinearView _list;
        /// <summary>
        /// Full data supplied by the caller; _selfBridge holds the displayed prefix of it (or all
        /// of it when nothing is trimmed).
        /// </summary>
        private LinearBridge _bridge;
        private SelfBridge _selfBridge;
        /// <summary>
        /// Number of displayed items, refreshed from _selfBridge after each data change. Key
        /// handling compares focus indexes against it to find the last item.
        /// </summary>
        private int _itemCount = 0;
        private bool _hasClearAll;
        private bool _hasShowAll;
        private int _itemHeight = 0;
        /// <summary>
        /// Current focus position inside the row. It is set by SetFocusToThis,
        /// MoveListTo(doFocusIn), RowFocusGained and DoSetFocusTo, and reset to NoFocus on focus
        /// loss or Back.
        /// </summary>
        private FocusPos _curFocus;
        /// <summary>
        /// Shared by every list slide; MoveListTo cancels and clears it before each new target, so
        /// only the latest move plays.
        /// </summary>
        private Animation _listMoveAni = new Animation();
        private Animation _titlePositionYAni = new Animation();
        private Animation _titlePositionXAni = new Animation();
        private Animation _bounceAni;
        BindData bindData = new BindData();
        private TextLabel _listTitle = new TextLabel();
        private int _imageHeight;
        /// <summary>
        /// Number of leading items shown, as computed by NeedsShowAll. It also sets the scroll bar
        /// range in UpdateScrollBarValue and GetScrollBarThumbWidth.
        /// </summary>
        private int _showItemCount = 0;
        private ScrollBar _scrollBar = null;

        /// <summary>
        /// Once the scroll bar has faded in, this 1000 ms timer triggers OnHideScrollBar to fade it
        /// out again.
        /// </summary>
        private Timer _scrollBarShowTimer = new Timer(1000);
        /// <summary>
        /// This 300 ms timer delays the scroll bar reveal after the row gains focus or an end item
        /// is focused. ShowScrollBar does nothing while it runs.
        /// </summary>
        private Timer _scrollBarDelayShowTimer = new Timer(300);

        private bool _highContrast = false;
        private bool _enlarge = false;
        /// <summary>
        /// Vconf keys read as integers, where any nonzero value means on. They are watched through
        /// the callbacks below from InitAccessibility until Dispose.
        /// </summary>
        private readonly string VConfHighContrast = "db/menu/system/accessibility/highcontrast";
        private readonly string VConfEnlarge = "db/menu/system/accessibility/focuszoom";
        private Vconf.VconfCallBack HighContrastChangeCB;
        private Vconf.VconfCallBack EnlargeChangeCB;
        private string _showAllText;
        private string _ttsShowAll = "";
        private string _clearAllText = "";
        private string _ttsClearAll;
        /// <summary>
        /// Layout attributes used to build the list, either supplied by the caller or defaulted in
        /// the constructor. Several fields are overwritten in either case.
        /// </summary>
        LinearView.Attributes _linearAttr;
        /// <summary>
        /// Guard so that a held key triggers only one bounce. The bounce methods set it, and
        /// HandlKey clears it on key up.
        /// </summary>
        private int _bounceCount = 0;
        /// <summary>
        /// Shared across all rows to give each one a distinct Name suffix, starting at 0.
        /// </summary>
        private static int _instanceCount = 0;
        /// <summary>
        /// Bounce timing: each further item starts 50 ms after the previous one, moves 10 px, and
        /// animates for 200 ms.
        /// </summary>
        private const int _bounceDelay = 50;
        private const int _bounceMovePix = 10;
        private const int _bounceDuration = 200;
        /// <summary>
        /// Title color passed through AttachTitle or UpdateTitle. When no high-contrast-specific
        /// color is set, the high-contrast handlers fall back to it.
        /// </summary>
        private Color _userColor = null;
        private Color _highContrastOnColor = null;
        private Color _highContrastOffColor = null;
        /// <summary>
        /// Retries SetFocusTo after 300 ms while the list layout is not ready; _delaySetFocusIndex
        /// holds the index it will apply.
        /// </summary>
        private Timer _delaySetFocusTimer = new Timer(300);
        private int _delaySetFocusIndex = 0;
        PropertyMap _titleOutlineMap = null;
        public ItemPressed OnItemPressed;
        public FocusIn OnFocusGained;
        /// <summary>
        /// True when the data (in the constructor or from the bound view model) was trimmed into a
        /// separate display list; edits must then be written to both bridges.
        /// </summary>
        private bool bNewAllocate = false;

        private ViewModelBase viewModel;

        public ItemFocusChange OnItemFocusChange;
        public FocusChanged OnFocusChanged;

        /// <summary>
        /// Requires a non-null bridge: _selfBridge is created only in that branch and is read right
        /// after. data should line up with the bridge, because its first _showItemCount entries are
        /// copied into the display list.
        /// </summary>
        public SAFContentRow( List<object> data, LinearBridge bridge, int itemHeight, bool hasClearAll = false, int imageHeight = 285, string title = "", LinearView.Attributes linearAttr = null )
        {

            SAFLogger.Log("Construct SAFContentRow");
            // Outline used when the title text is opaque white (see SetTitleOutLine): a
            // translucent dark 1-pixel edge.
            _titleOutlineMap = new PropertyMap();
            _titleOutlineMap.Add("color", new PropertyValue(new Color(0.13f, 0.19f, 0.21f, 0.25f)));
            _titleOutlineMap.Add("width", new PropertyValue(1));
            _delaySetFocusTimer.Tick += OnDelaySetFocus;

            _showAllText = "Show All";
            _clearAllText = "Clear All";
            _itemHeight = itemHeight;
            _imageHeight = imageHeight;
            _bridge = bridge;

            // Runs before the title and buttons are built so they pick up the current
            // high-contrast and enlarge settings.
            InitAccessibility();

            if (linearAttr != null)
            {
                SAFLogger.Log("User set it's own linearAttr");
                _linearAttr = linearAttr;
            }
            else
            {
                SAFLogger.Log("User didn't set linearAttr, use default.");
                _linearAttr = new LinearView.Attributes();
                _linearAttr.ItemSpacing = 2;
                _linearAttr.GroupSpacing = 0;
                _linearAttr.ItemTopPad = 0;

                _linearAttr.PreloadFrontItemSize = 3;
                _linearAttr.PreloadBackItemSize = 3;
                // The default clip offset is half of 30% of the item height; for example
                // itemHeight 200 gives (int)60 / 2 = 30.
                _linearAttr.ClipOffset = (int)((float)_itemHeight * 0.3) / 2;
            }

            #region Set List Attribute
            
            // These overrides apply to caller-supplied attributes too, so they are written into
            // the caller's object.
            _linearAttr.ListLeftPadding = 0;
            _linearAttr.ListRightPadding = 0;
            _linearAttr.TitleAnimationType = LinearView.TitleAnimationType.Skip;
            _linearAttr.ItemTopPad = 44;
            _linearAttr.FakeFocusEnable = true;

            #endregion
            // Must run before the display bridge is built, because it sets _showItemCount, the
            // number of items to copy.
            _hasShowAll = NeedsShowAll();
            if ( _bridge != null )
            {
                // Example: if the bridge has 15 items and only 9 fit in two screens, the first 9
                // entries of data form the display list and bNewAllocate marks that edits must
                // reach both bridges.
                if ((_showItemCount < _bridge.GetItemCount(0)))
                {
                    bNewAllocate = true;
                    var tmp_list = new List<object>();
                    for ( int i = 0; i< _showItemCount;i++)
                    {
                        tmp_list.Add(data[i]);
                    }
                    _selfBridge = new SelfBridge(_bridge, tmp_list);
                }
                else
                {
                    _selfBridge = new SelfBridge(_bridge, data);
                }

            }
            _itemCount = _selfBridge.GetItemCount(0);

            SAFLogger.Log("_itemCount = " + _itemCount);

            _hasClearAll = hasClearAll;

            // The row itself takes focus and keys; the inner list reaches the row's focus through
            // OnListRealFocusGained.
            Focusable = true;
            KeyEvent += this.HandlKey;

            FocusGained += RowFocusGained;
            FocusLost += OnFocusLost;

            // Set before Create, because the list and left button names are built from this name.
            Name = "Tizen.TV.Service.SAF.SAFContentRow" + _instanceCount++;

            // Cubic-bezier easing used for list slides. The title X animation gets the same curve.
            _listMoveAni.DefaultAlphaFunction = new AlphaFunction(new Vector2(0.30f, 0.0f), new Vector2(0.15f, 1.0f));

            _titlePositionXAni.DefaultAlphaFunction = new AlphaFunction(new Vector2(0.30f, 0.0f), new Vector2(0.15f, 1.0f));

            _bounceAni = new Animation();
            _bounceAni.DefaultAlphaFunction = new AlphaFunction(AlphaFunction.BuiltinFunctions.Bounce);

            // Builds the list and side buttons. It must come after _selfBridge exists and before
            // AttachTitle, which attaches the title only when the list exists and has items.
            Create();

            if (title != null && title != "")
            {
                AttachTitle(title);
            }
            else
            {
                SAFLogger.Log(string.Format("title = {0}", title));
            }

            // The scroll bar is created last because its size and position read from both the
            // bridge and the list.
            _scrollBarShowTimer.Tick += OnHideScrollBar;
            _scrollBarDelayShowTimer.Tick += OnScrollBarDelayShow;
            CreateScrollBar();
        }

        /// <summary>
        /// Inserts into the display list (and into the full list when they are separate). If the
        /// row then overflows, the display list is trimmed back by removing the item at position
        /// _showItemCount. Example: 9 shown, insert at 3, the count becomes 10, and the item now at
        /// index 9 is removed.
        /// </summary>
        public void InsertItemData(int itemIndex, object itemData, int groupIndex = 0)
        {
            SAFLogger.Log("insert ItemData~ insert index =" + itemIndex + ", and before insert selfBridge itemCount="+ _selfBridge.GetItemCount(0));
            if (bNewAllocate)
            {
                _bridge.Insert(itemIndex, itemData, groupIndex, true);
            }
            _selfBridge.Insert(itemIndex, itemData, groupIndex, true);
            // Recomputed from the full bridge, which also refreshes _showItemCount before it is
            // used for the trim below.
            _hasShowAll = NeedsShowAll();
            int after_count = _selfBridge.GetItemCount(0);
            SAFLogger.Log("after insert, item count =" + after_count);

            if (_hasShowAll)
            {
                SAFLogger.Log("Show Item count =" + _showItemCount);
                _selfBridge.Remove(_showItemCount, 0, false, true);
                SAFLogger.Log("after remove, itemCount =" + _selfBridge.GetItemCount(0));
            }
            _itemCount = _selfBridge.GetItemCount(0);
            // The scroll bar and buttons depend on the new item count and on _hasShowAll, so both
            // are rebuilt after every insert.
            CreateScrollBar();
            if (_leftButton != null)
            {
                this.Remove(_leftButton);
                _leftButton.Dispose();
                _leftButton = null;
            }
            if (_rightButton != null)
            {
                this.Remove(_rightButton);
                _rightButton.Dispose();
                _rightButton = null;
            }
            CreateSideButton();
        }

        /// <summary>
        /// Works like InsertItemData, but appends at the end. When the row overflows, the appended
        /// item is trimmed straight back out of the display list and stays only in the full bridge.
        /// </summary>
        public void AddItemData(object itemData, int groupIndex = 0)
        {
            SAFLogger.Log("Add item Data" );
            if (bNewAllocate)
            {
                _bridge.Add(itemData, groupIndex, true);
            }
            _selfBridge.Add(itemData, groupIndex, true);
            _hasShowAll = NeedsShowAll();
            int after_count = _selfBridge.GetItemCount(0);
            SAFLogger.Log("after insert, item count =" + after_count);

            // After an append that overflows, the item removed at _showItemCount is the one just
            // added, provided the display list was full before.
            if (_hasShowAll)
            {
                SAFLogger.Log("Show Item count =" + _showItemCount);
                _selfBridge.Remove(_showItemCount, 0, false, true);
                SAFLogger.Log("after remove, itemCount =" + _selfBridge.GetItemCount(0));
            }
            _itemCount = _selfBridge.GetItemCount(0);
            CreateScrollBar();
            if (_leftButton != null)
            {
                this.Remove(_leftButton);
                _leftButton.Dispose();
                _leftButton = null;
            }
            if (_rightButton != null)
            {
                this.Remove(_rightButton);
                _rightButton.Dispose();
                _rightButton = null;
            }
            CreateSideButton();
        }
        /// <summary>
        /// Writes the new data to both bridges at the same position; the position must exist in
        /// both. The value returned is read from the list's bridge after both updates have run.
        /// </summary>
        public object UpdateItemData(int groupIndex, int itemIndex, object itemData)
        {
            SAFLogger.Log("Update Item Data~, itemIndex = " + itemIndex);
            // update origin data at the same time
            _bridge.Update(groupIndex, itemIndex, itemData, true);

            _selfBridge.Update(groupIndex, itemIndex, itemData, true);

            // Returns null if the list has no bridge.
            object old_item = _list.GetBridge()?.GetData(itemIndex, groupIndex);

            return old_item;
        }

        /// <summary>
        /// Removes from the display list (and from the full list when they are separate), then
        /// refills the display list from the full bridge when more items exist. Out-of-range
        /// indexes and a missing display bridge are ignored, and every path returns null.
        /// </summary>
        public object RemoveItemData(int groupIndex, int itemIndex)
        {
            SAFLogger.Log("itemIndex = " + itemIndex);
            if (_selfBridge == null)
            {
                SAFLogger.Log("_selfBridge is null");
                return null;
            }
            SAFLogger.Log("_selfBridge.GetItemCount() = " + _selfBridge.GetItemCount(0));
            if (itemIndex >= 0 && itemIndex < _selfBridge.GetItemCount(0))
            {
                SAFLogger.Log("RemoveItemData start");

                if (bNewAllocate)
                {
                    _bridge.Remove(itemIndex, 0, false, true);
                }
                _selfBridge.Remove(itemIndex, 0, false, true);
                _hasShowAll = NeedsShowAll();

                // Refill example: full list 12 and display 9; removing index 2 leaves 11 and 8, so
                // the full item at index 8 is appended to bring the display back to 9.
                if ( _selfBridge.GetItemCount(0) < _bridge.GetItemCount(0))
                {
                    SAFLogger.Log("Append next item to current list");
                    object next_item = _bridge.GetData(_selfBridge.GetItemCount(0), groupIndex);
                    _selfBridge.Add(next_item, groupIndex, true);
                    if (_leftButton != null)
                    {
                        this.Remove(_leftButton);
                        _leftButton.Dispose();
                        _leftButton = null;
                    }
                    if (_rightButton != null)
                    {
                        this.Remove(_rightButton);
                        _rightButton.Dispose();
                        _rightButton = null;
                    }
                    CreateSideButton();
                    SAFLogger.Log("Append next item to current list end");
                }
                _itemCount = _selfBridge.GetItemCount(0);
                CreateScrollBar();
            }
            
            SAFLogger.Log("RemoveItemData end.");
            return null;
        }

        /// <summary>
        /// Timer handler for the delayed SetFocusTo. Returning false stops the timer; SetFocusTo
        /// may start it again if the layout is still not ready.
        /// </summary>
        private bool OnDelaySetFocus(object source, Timer.TickEventArgs e)
        {
            SetFocusTo(_delaySetFocusIndex);
            return false;
        }

        /// <summary>
        /// The timer is stopped before ShowScrollBar because ShowScrollBar does nothing while this
        /// timer reports running.
        /// </summary>
        private bool OnScrollBarDelayShow(object source, Timer.TickEventArgs e)
        {
            if (_scrollBarDelayShowTimer)
            {
                _scrollBarDelayShowTimer.Stop();
            }
            ShowScrollBar();
            return false;//always return false, tell framework, you are a one time Timer.
        }

        /// <summary>
        /// True whenever the row tracks focus on the list or on either side button.
        /// </summary>
        public bool HoldingFocus()
        {
            return _curFocus != FocusPos.NoFocus;
        }

        /// <summary>
        /// Adds each item's normal width plus ItemSpacing from the full bridge. Once the sum passes
        /// two screen widths (3840), only the items before the one that crossed it are shown.
        /// Example: items 400 wide with spacing 2 reach 4020 at i = 9, so _showItemCount is 9 and
        /// the method returns true. A null bridge leaves _showItemCount as it was.
        /// </summary>
        private bool NeedsShowAll()
        {
            if ( _bridge != null)
            {
                int itemCount = _bridge.GetItemCount(0);
                if (itemCount <= 0)
                {
                    SAFLogger.Log("itemCount is <= 0");
                    return false;
                }
                int sum = 0;
                for (int i = 0; i < itemCount; i++)
                {
                    Size itemSize = _bridge.GetNormalSize(0, i);
                    sum += ((int)itemSize.Width + _linearAttr.ItemSpacing);
                    if (sum > 1920 * 2)
                    {
                        SAFLogger.Log("list count more than 2 screens, only "+ i + " items will show" );
                        _showItemCount = i;
                        return true;
                    }
                }
                // Everything fits, so all items are shown and no Show All is needed.
                _showItemCount = itemCount;
            }
            else
            {
                SAFLogger.Log("_bridge is null");
            }
            return false;
        }

        /// <summary>
        /// The outline is applied only when the text color is exactly opaque white (1,1,1,1). Any
        /// other color gets an empty map, which clears an earlier outline.
        /// </summary>
        private void SetTitleOutLine()
        {
            if (_listTitle != null)
            {
                if (_listTitle.TextColor.R == 1 && _listTitle.TextColor.G == 1 && _listTitle.TextColor.B == 1 && _listTitle.TextColor.A == 1)
                {
                    _listTitle.Outline = _titleOutlineMap;
                }
                else
                {
                    _listTitle.Outline = new PropertyMap();
                }
            }
        }

        /// <summary>
        /// Sizes the title by the enlarge setting (1839x55 at 36 pt, or 1839x44 at 30 pt). The
        /// color comes from the explicit argument first, which is also remembered as _userColor,
        /// then the high-contrast-specific color, then the OSD default for the current mode.
        /// </summary>
        protected void AttachTitle(string title, Color color = null)
        {
            SAFLogger.Log(string.Format("AttachTitle {0} add enlarge", title));

            _listTitle.Text = title;

            if (_enlarge)
            {
                _listTitle.Size2D = new Size2D(1839, 55);
                _listTitle.PointSize = 36;
            }
            else
            {
                _listTitle.Size2D = new Size2D(1839, 44);
                _listTitle.PointSize = 30;
            }
            if (color != null)
            {
                _userColor = color;
                _listTitle.TextColor = color;
            }
            else
            {
                if (_highContrast)
                {
                    if (_highContrastOnColor != null)
                    {
                        _listTitle.TextColor = _highContrastOnColor;
                    }
                    else
                    {
                        _listTitle.TextColor = SAFContentRowOSD.R_WHITETEXT_TITLE2_COLOR;
                    }
                }
                else
                {
                    if (_highContrastOffColor != null)
                    {
                        _listTitle.TextColor = _highContrastOffColor;
                    }
                    else
                    {
                        _listTitle.TextColor = SAFContentRowOSD.R_BLACKTEXT_TITLE2_COLOR;
                    }
                }
            }
            SetTitleOutLine();
            _listTitle.FontFamily = "QuavilorOneUI_600";
            _listTitle.HorizontalAlignment = HorizontalAlignment.Begin;
            _listTitle.VerticalAlignment = VerticalAlignment.Center;

            // A title attached to an empty list is not shown; updateProperty attaches it later
            // once data arrives.
            if (_list != null && _list.GetItemCount(0) > 0)
            {
                _list.AttachGroupTitle(0, _listTitle);
                SAFLogger.Log("attach title to list.");
            }
            else
            {
                SAFLogger.Log("_list is null or not contain item, not add to list.");
            }
        }
        /// <summary>
        /// Changes only the fields that are set in attr. A new color is also stored as _userColor,
        /// so the high-contrast handlers keep it as a fallback.
        /// </summary>
        public void UpdateTitle( TitleAttr attr )
        {
            if (attr == null)
            {
                SAFLogger.Log("attr is null");
                return;
            }

            if( attr.title != null )
            {
                _listTitle.Text = attr.title;
            }

            if (attr.pointSize > 0)
            {
                _listTitle.PointSize = attr.pointSize;
            }

            if (attr.color != null)
            {
                _userColor = attr.color;
                _listTitle.TextColor = attr.color;
            }
            if(attr.size2D != null)
            {
                _listTitle.Size2D = attr.size2D;
            }
            SetTitleOutLine();
        }

        [Obsolete("Please DO NOT use! SAFContentRow will create ScrollBar by itself, this interface will be removed next version.")]
        public void AttachScrollBar(ScrollBar scrollBar)
        {
        }

        /// <summary>
        /// Gives direct access to the inner list; changes made through it bypass the row's
        /// bookkeeping of counts, buttons and scroll bar.
        /// </summary>
        public LinearView GetList()
        {
            return _list;
        }

        /// <summary>
        /// Only this row's own FocusLost counts. PrepareFocusOut slides the list back to its rest
        /// position before the timers stop and the scroll bar fades (1100 ms delay, 500 ms fade).
        /// </summary>
        private void OnFocusLost(object sender, EventArgs e)
        {
            var source = sender as SAFContentRow;
            if(source != this) //if source is not this row, we should ignore this event.
                return;
            SAFLogger.Log("SAFContentRow lost focus.");
            PrepareFocusOut();
            //List is loss focus, so scrollbar will be hide right now.
            _scrollBarShowTimer.Stop();
            _scrollBarDelayShowTimer.Stop();
            if (_scrollBar != null)
            {
                SAFLogger.Log("hide scrollbar directlly");
                _scrollBar.HideWithAnimation("Basic", duration: 500, startOpacity: 1.0f, endOpacity: 0.0f, opacityInterpolation: "Out", delayDuration: 1100);
            }

            _curFocus = FocusPos.NoFocus;
        }

        /// <summary>
        /// Animates the list's PositionX to position over 0 to 667 ms. A move already playing is
        /// cancelled first, so the new slide starts from wherever the list is now. doFocusIn also
        /// marks the list as focused and turns on its fake focus.
        /// </summary>
        private void MoveListTo(int position, bool doFocusIn = false)
        {
            SAFLogger.Log(string.Format("position = {0} doFocusIn = {1}", position, doFocusIn));
            if (doFocusIn)
            {
                _list.StateFakeFocusEnable = true;
                _curFocus = FocusPos.List;
            }

            if (_listMoveAni.State == Animation.States.Playing)
            {
                _listMoveAni.Stop(Animation.EndActions.Cancel);
            }
            _listMoveAni.Clear();
            // Position meanings used by callers: 81 is the rest position with the left margin, 0
            // fills the screen, 257 or 439 reveals one or two left button parts, and -81, -257 or
            // -439 (plus GetCurrection) reveals the right side.
            _listMoveAni.AnimateTo(_list, "PositionX", position, 0, 667);
            _listMoveAni.Play();
        }

        /// <summary>
        /// Records which view-model property feeds which row property, loads the current value at
        /// once, and then follows PropertyChanged. Only one view model is kept; a later bind
        /// replaces the reference.
        /// </summary>
        public void BindProperty(BindPropertyType _propertyType, ViewModelBase viewModelBase, string propertyName)
        {
            SAFLogger.Log("[SAFContentRow.cs] srcPropertyName = " + _propertyType + ",VM = " + viewModelBase + ", binding VMPropertyName = " + propertyName);

            bindData.AddBindData((int)_propertyType, propertyName);

            viewModel = viewModelBase;
            //after bind property, we should notify, to make old data effect.
            updateProperty(propertyName);
            viewModel.PropertyChanged += onVMPropertyChanged;
        }
        /// <summary>
        /// Removes only the mapping. The PropertyChanged subscription stays until Dispose.
        /// </summary>
        public void UnBindProperty(BindPropertyType _propertyType)
        {
            SAFLogger.Log("_propertyType = " + _propertyType);
            bindData.DelBindData((int)_propertyType);
        }
        /// <summary>
        /// Splits the name at each colon; onVMPropertyChanged checks the first piece.
        /// </summary>
        private String[] parsePropertyName(String propertyName)
        {
            String[] array = new String[5];
            array = propertyName.Split(':');
            return array;
        }

        /// <summary>
        /// Loads a bound DATA_LIST property by reflection. The property must be declared exactly as
        /// List&lt;object&gt;, and a null or empty list is ignored so the current data stays. The
        /// data is copied first, so later changes to the view model's list do not reach the bridges
        /// until the next notification.
        /// </summary>
        private void updateProperty(string propertyName)
        {
            BindPropertyType _propertyName = (BindPropertyType)bindData.GetBindSrcProperty(propertyName);
            SAFLogger.Log("[SAFLinearView.cs] binding, _propertyName =" + _propertyName + ", propertyName =" + propertyName);

            if (_propertyName.Equals(BindPropertyType.Max) || _propertyName.Equals(BindPropertyType.Min))
            {
                return;
            }
            //get data.
            Type type = viewModel.GetType();
            var propertyInfo = global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(type, propertyName);
            if (propertyInfo == null)
            {
                SAFLogger.Log("propertyInfo is null, "+propertyName+" isnot find in the vm. Plz check in app side");
                return;
            }
            SAFLogger.Log("[SAFContentRow.cs] binding, propertyInfo.BindPropertyType = " + propertyInfo.PropertyType.ToString());
            SAFLogger.Log("[SAFContentRow.cs] binding, typeof(List<object>) = " + typeof(List<object>));

            if (!_propertyName.Equals(BindPropertyType.DATA_LIST))
            {
                SAFLogger.Log("propertyType is not BindPropertyType.DATA_LIST");
                return;
            }

            if ( !propertyInfo.PropertyType.Equals(typeof(List<object>)))
            {
                SAFLogger.Log("data is not List<object>");
                return;
            }

            // The cast is valid because the declared type was just checked against List<object>.
            var objects = (List<object>)propertyInfo.GetValue(viewModel);
 
            if (objects == null || objects.Count == 0)
            {
                SAFLogger.Log("objects is null or count is 0.");
                return;
            }

            var arrayList = new List<object>();
            foreach ( var i in objects)
            {
                arrayList.Add(i);
            }

            // The full bridge is reset first, because NeedsShowAll measures it to decide how many
            // items to display.
            _bridge?.Reset(arrayList, true);
            _hasShowAll = NeedsShowAll();
            // When the list already shows a title, a fresh TextLabel copies its color, outline,
            // text, size and point size, and the old label's outline is cleared. The new label
            // becomes _listTitle after it is attached below.
            View oldTitle = _list.GetGroupTitle(0);
            TextLabel newTitle = _listTitle;

            if (oldTitle != null)
            {
                newTitle = new TextLabel();
                var old = oldTitle as TextLabel;
                if (old != null)
                {
                    newTitle.TextColor = new Color(old.TextColor.R, old.TextColor.G, old.TextColor.B, old.TextColor.A);
                    newTitle.Outline = old.Outline;
                    old.Outline = new PropertyMap();
                    newTitle.Text = old.Text;
                    newTitle.Size2D = new Size2D(old.Size2D.Width, old.Size2D.Height);
                    newTitle.PointSize = old.PointSize;
                    newTitle.FontFamily = "QuavilorOneUI_600";
                    newTitle.HorizontalAlignment = HorizontalAlignment.Begin;
                    newTitle.VerticalAlignment = VerticalAlignment.Center;
                }
                else
                {
                    SAFLogger.Log("old title is null!!");
                }
            }

            // Same trimming rule as the constructor: only the first _showItemCount items go to the
            // display bridge, and bNewAllocate records whether edits must also reach the full
            // bridge.
            if (_showItemCount < _bridge?.GetItemCount(0))
            {
                    var new_list = new List<object>();
                    for (int i = 0; i < _showItemCount; i++)
                    {
                        new_list.Add(arrayList[i]);
                    }
                 _list.GetBridge()?.Reset(new_list, true);
                bNewAllocate = true;
            }
            else
            {
                _list.GetBridge()?.Reset(arrayList, true);
                bNewAllocate = false;
            }

            // The title is attached only when the reset list has items; _listTitle is updated
            // either way so later styling reaches it.
            if (_list.GetItemCount(0) > 0)
            {
                _list.AttachGroupTitle(0, newTitle);
            }
            _listTitle = newTitle;
            CreateScrollBar();

            _itemCount = _selfBridge.GetItemCount(0);
            SAFLogger.Log("_itemCount = " + _itemCount);

            if (_curFocus == FocusPos.LeftButton)
            {
                SAFLogger.Log("Now move title X position.");
            }

            // New data can remove the item under a side button, so focus is pulled back to item 0
            // of the list.
            if (_curFocus == FocusPos.LeftButton
                || _curFocus == FocusPos.RightButton)
            {
                SAFLogger.Log("focus is on button");

                SAFLogger.Log("Begin to set focus to 0");
                SetFocusTo(0);
                SAFLogger.Log("End   to set focus to 0");
                _curFocus = FocusPos.List;
            }
            else if (_curFocus == FocusPos.List)
            {
                SAFLogger.Log("focus is on list");
                int groupIdx, itemIdx;
                // When item 0 was focused, focus is cleared and set again so the list applies it
                // to the new item 0.
                _list.GetFocusItemIndex(out groupIdx, out itemIdx);
                if (itemIdx == 0)
                {
                    SAFLogger.Log("focus is on list item 0");
                    SAFFocusMgr.GetInstance().ClearFocus();
                    SetFocusTo(0);
                }
            }
            else
            {
                SAFLogger.Log("No focus on this list.");
            }

            // Button styles depend on the new _hasShowAll, so the old buttons are discarded and
            // rebuilt.
            if (_leftButton != null)
            {
                this.Remove(_leftButton);
                _leftButton.Dispose();
                _leftButton = null;
            }
            if (_rightButton != null)
            {
                this.Remove(_rightButton);
                _rightButton.Dispose();
                _rightButton = null;
            }
            CreateSideButton();
        }

        /// <summary>
        /// Ignores properties that are not bound here. It also ignores names whose first
        /// colon-separated piece is "dataListInner", even when bound.
        /// </summary>
        private void onVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propertyName = e.PropertyName;
            SAFLogger.Log("[SAFContentRow.cs] e.PropertyName = " + propertyName);
            if (!bindData.IsBindProperty(propertyName))
            {
                SAFLogger.Log("[SAFContentRow.cs] e.PropertyName:"+ propertyName + " is not bind into this instance");
                return;
            }
            String[] _propArray = parsePropertyName(e.PropertyName);
            String _propector = _propArray[0];
            if (_propector.Equals("dataListInner"))
            {
                return;
            }
            updateProperty(e.PropertyName);
        }
        
        private void ListFocusInAfterMove(int position)
        {
            MoveListTo(position, true);
        }

        /// <summary>
        /// Moves focus tracking to a side button; turning off fake focus keeps the list from
        /// drawing a focused item at the same time.
        /// </summary>
        private void SetFocusToThis(FocusPos type)
        {
            SAFLogger.Log("Set focus to this.");
            _curFocus = type;
            _list.StateFakeFocusEnable = false;
        }

        /// <summary>
        /// Left movement within the row. In the list, leaving item 0 slides the list right to
        /// reveal the left button (257 for one button part, 439 for both); with no buttons the list
        /// plays its bounce-back. From the right button, reaching its left edge returns focus to
        /// the list at -81.
        /// </summary>
        private void HandleLeftKey()
        {
            SAFLogger.Log("Left key.");

            switch (_curFocus)
            {
                case FocusPos.LeftButton:
                    {
                        SAFLogger.Log("FocusPos.LeftButton");
                        // MoveFocus returns false when there is no further part to the left, so
                        // the row bounces instead.
                        if (!_leftButton.MoveFocus("Left"))
                        {
                            DoLeftBounce();
                        }
                        break;
                    }
                case FocusPos.List:
                    {
                        SAFLogger.Log("FocusPos.List");
                        int index = GetFocusItemIndex();
                        SAFLogger.Log(" index = " + index);
                        if (index == 0)
                        {
                            // Exactly one of Show All or Clear All exists, so the left button has
                            // a single part and needs the shorter 257 shift.
                            if ((_hasShowAll && !_hasClearAll) || (!_hasShowAll && _hasClearAll))
                            {
                                // The scroll bar is hidden at once and its timers stopped, because
                                // it stays hidden while a side button has focus.
                                _scrollBarDelayShowTimer?.Stop();
                                _scrollBarShowTimer?.Stop();
                                //Hide scrollbar when side button focus in
                                _scrollBar?.Hide();
                                SetFocusToThis(FocusPos.LeftButton);
                                MoveListTo(257, false);
                                if (_leftButton != null)
                                {
                                    _leftButton.FocusIn();
                                }
                            }
                            else if ( _hasShowAll && _hasClearAll)
                            {
                                _scrollBarDelayShowTimer?.Stop();
                                _scrollBarShowTimer?.Stop();
                                //Hide scrollbar when side button focus in
                                _scrollBar?.Hide();
                                SetFocusToThis(FocusPos.LeftButton);
                                MoveListTo(439, false);
                                if (_leftButton != null)
                                {
                                    _leftButton.FocusIn();
                                }
                            }
                            else
                            {
                                SAFLogger.Log("List do left bounce back animation.");
                                _list.StateBounceBackEnable = true;
                                _list.MoveFocus("Left");
                            }
                        }
                        else if(index == 1)
                        {
                            // Moving to item 0: if it is partly off screen, the scroll bar is
                            // updated before the list scrolls.
                            if (ItemOutsideScreen(0))
                            {
                                UpdateScrollBarValue();
                            }
                            _list.MoveFocus("Left");
                        }											 
                        else if (index == _itemCount - 1)
                        {
                            // From the last item: if Show All exists, the right button is moved
                            // away and the list slides from its right-edge position back to -81
                            // before focus moves.
                            if (ItemOutsideScreen(index - 1))
                            {
                                UpdateScrollBarValue();
                            }
                            if (_hasShowAll)
                            {
                                if (_rightButton != null)
                                {
                                    _rightButton.FocusGetAway();
                                }
                                MoveListTo(-81, false);
                            }
                            _list.MoveFocus("Left");
                        }
                        else
                        {
                            if (ItemOutsideScreen(index - 1))
                            {
                                SAFLogger.Log(string.Format("item {0} is outside of screen", index - 1));
                                UpdateScrollBarValue();
                            }
                            // A negative X means the list is shifted left to expose the right
                            // side; once the item to the left is off screen, the list returns to 0
                            // and the right button is hidden.
                            if (_list.PositionX < 0)
                            {
                                SAFLogger.Log("check if need to move list.");
                                if (ItemOutsideScreen(index - 1))
                                {
                                    SAFLogger.Log("need to move list to 0");
                                    if (_hasShowAll || _hasClearAll)
                                    {
                                        if (_rightButton != null)
                                        {
                                            _rightButton.Opacity = 0.0f;
                                        }
                                    }
                                    MoveListTo(0, false);
                                }
                            }

                            SAFLogger.Log("_list move focus left.");
                            _list.MoveFocus("Left");
                        }
                        break;
                    }
                case FocusPos.RightButton:
                    {
                        SAFLogger.Log("FocusPos.RightButton");

                        // MoveFocus("Left") fails on the button's leftmost part, so focus goes
                        // back to the list, which slides to -81.
                        if (!_rightButton.MoveFocus("Left"))
                        {
                            //Back to List, let List Get focus
                            _rightButton.FocusOut();
                            ListFocusInAfterMove(-81);
                        }
                        else
                        {
                            SAFLogger.Log("RightButton move left.");
                        }
                        break;
                    }
                default:
                    {
                        SAFLogger.Log("No focus in this list.");
                        break;
                    }
            }
        }

        /// <summary>
        /// Mirror of HandleLeftKey. The last item reveals the right button (-257 or -439, corrected
        /// by GetCurrection), and with no Show All the list bounces. Leaving item 0 slides the list
        /// to 81 and moves the left button away; from the left button's right edge, focus returns
        /// to the list at 81.
        /// </summary>
        private void HandleRightKey()
        {
            switch (_curFocus)
            {
                case FocusPos.LeftButton:
                    {
                        // When the left button has no further part to the right, focus returns to
                        // the list, which slides to X 81.
                        if (!_leftButton.MoveFocus("Right"))
                        {
                            _leftButton.FocusOut();
                            ListFocusInAfterMove(81);
                        }
                        else
                        {
                            SAFLogger.Log("LeftButton move right.");
                        }
                        break;
                    }
                case FocusPos.List:
                    {
                        int group, index;
                        _list.GetFocusItemIndex(out group, out index);
                        SAFLogger.Log("group = " + group + " index = " + index);
                        if (index == _itemCount - 1)
                        {
                            SAFLogger.Log("Last item of the list.");
                            // Only Show All adds a right button, so a row with Clear All alone
                            // bounces at its last item.
                            if (_hasShowAll && !_hasClearAll)
                            {
                                _scrollBarDelayShowTimer.Stop();
                                _scrollBarShowTimer.Stop();
                                //Hide scrollbar when side button focus in
                                _scrollBar.Hide();
                                SetFocusToThis(FocusPos.RightButton);
                                // The correction keeps the enlarged last item clear of the button.
                                // Example: focused width 420 and normal width 400 give -257 + 20 =
                                // -237.
                                MoveListTo(-257 + GetCurrection(), false);
                                if (_rightButton != null)
                                {
                                    _rightButton.FocusIn();
                                }
                            }
                            else if (_hasShowAll && _hasClearAll)
                            {
                                _scrollBarDelayShowTimer.Stop();
                                _scrollBarShowTimer.Stop();
                                //Hide scrollbar when side button focus in
                                _scrollBar.Hide();

                                SetFocusToThis(FocusPos.RightButton);
                                MoveListTo(-439 + GetCurrection(), false);
                                if (_rightButton != null)
                                {
                                    _rightButton.FocusIn();
                                }
                            }
                            else
                            {
                                _list.StateBounceBackEnable = true;
                                _list.MoveFocus("Right");
                            }
                        }
                        else if (index == _itemCount - 2 && _hasShowAll)
                        {
                            // Second-to-last item with Show All: focus just moves, and the list
                            // stays at its position until the last item's focus-in event slides
                            // it.
                            if (ItemOutsideScreen(index + 1))
                            {
                                UpdateScrollBarValue();
                            }
                            _list.MoveFocus("Right");
                        }
                        else
                        {
                            if (ItemOutsideScreen(index + 1))
                            {
                                UpdateScrollBarValue();
                            }
                            // Leaving item 0 returns the list from its left-button position to the
                            // rest position 81.
                            if (index == 0)
                            {
                                MoveListTo(81, false);
                                if (_hasShowAll || _hasClearAll)
                                {
                                    if (_leftButton != null)
                                    {
                                        _leftButton.FocusGetAway();
                                    }
                                }
                            }
                            // A positive X means the list is shifted right; once the next item is
                            // off screen, the list fills the screen at 0 and the left button is
                            // hidden.
                            if (_list.PositionX > 0)
                            {
                                SAFLogger.Log("check if need to move list.");
                                if (ItemOutsideScreen(index + 1))
                                {
                                    SAFLogger.Log("need to move list to 0");
                                    if (_hasClearAll || _hasShowAll)
                                    {
                                        if (_leftButton != null)
                                        {
                                            _leftButton.Opacity = 0.0f;
                                        }
                                    }
                                    MoveListTo(0, false);
                                }
                            }
                            _list.MoveFocus("Right");
                        }
                        break;
                    }
                case FocusPos.RightButton:
                    {
                        // No part further right remains, so the right button bounces together with
                        // the list items.
                        if (!_rightButton.MoveFocus("Right"))
                        {
                            DoRightBounce();
                        }
                        else
                        {
                            SAFLogger.Log("RightButton move left.");
                        }
                        break;
                    }
                default:
                    {
                        SAFLogger.Log("_curFocus is incurrect " + _curFocus);
                        break;
                    }
            }
        }
        /// <summary>
        /// Asks SAFFocusMgr for the neighbour above. It returns false when there is none, and
        /// HandlKey passes that result on so the key can propagate.
        /// </summary>
        public bool HandleUpKey()
        {
            SAFLogger.Log("");

            // SAFFocusMgr's rule decides the neighbour; when it is another row, FocusToNextView
            // passes the horizontal position along.
            View targetItem = SAFFocusMgr.GetInstance().GetNextItemRule(this, FocusDirection.Up);

            if ( targetItem != null )
            {
                SAFLogger.Log("");
                FocusToNextView(targetItem);
                return true;
            }
            else
            {
                SAFLogger.Log("Up don't have view, not change focus.");
                return false;
            }
        }

        /// <summary>
        /// Same as HandleUpKey, for the neighbour below.
        /// </summary>
        public bool HandleDownKey()
        {
            SAFLogger.Log("");
            View targetItem = SAFFocusMgr.GetInstance().GetNextItemRule(this, FocusDirection.Down);
            if (targetItem != null)
            {
                SAFLogger.Log("Next view exist.");
                FocusToNextView(targetItem);
                return true;
            }
            else
            {
                SAFLogger.Log("Down don't have view, not change focus.");
                return false;
            }
        }

        /// <summary>
        /// Extra width of the last item when focused, so right-side slides account for the enlarged
        /// item. It reads from the full bridge at the display count minus one.
        /// </summary>
        private int GetCurrection()
        {
            // Current item is on focus, so we need get the width buffer to correction.
            float widthCorrection = _bridge.GetFocusedSize(0, _itemCount - 1).Width
                                     - _bridge.GetNormalSize(0, _itemCount - 1).Width;
            return (int)widthCorrection;
        }

        /// <summary>
        /// Returns the list to a rest position before focus leaves the row. Item 0 goes back to 81,
        /// a visible right button brings the list to -81 plus the correction, and a focused button
        /// first plays its focus-out.
        /// </summary>
        private void PrepareFocusOut()
        {
            if (_curFocus == FocusPos.List)
            {
                SAFLogger.Log("Focusing on list.");
                int group, index;
                _list.GetFocusItemIndex(out group, out index);
                if ( index == 0)
                {
                    MoveListTo(81, false);
                    if (_hasShowAll || _hasClearAll)
                    {
                        if (_leftButton != null)
                        {
                            _leftButton.FocusGetAway();
                        }
                    }
                }
                // The right button counts as showing only at full opacity; ListEvent and
                // CreateSideButton set it to 1.0 when the list is at its right end.
                if (_hasShowAll && _rightButton != null && _rightButton.Opacity == 1.0f)
                {
                    MoveListTo(-81 + GetCurrection(), false);
                    _rightButton.FocusGetAway();
                }
                _list.StateFakeFocusEnable = false;
            }
            else if (_curFocus == FocusPos.LeftButton)
            {
                _leftButton.FocusGetAway();
                _leftButton.FocusOut();
                MoveListTo(81, false);
            }
            else if (_curFocus == FocusPos.RightButton)
            {
                _rightButton.FocusGetAway();
                _rightButton.FocusOut();
                MoveListTo(-81 + GetCurrection(), false);
            }
        }

        /// <summary>
        /// When the next view has the same runtime type as this row, it receives the centre X of
        /// this row's focused item so it can focus the item underneath. The focus manager then
        /// moves focus in every case.
        /// </summary>
        private void FocusToNextView(View nextView)
        {
            if (nextView.GetType() == base.GetType())//Next view is also SAFContentRow, so we need to impelement our focus rule for it.
            {
                SAFLogger.Log("Next view is SAFContentRow.");
                SAFContentRow taragetContentRow = nextView as SAFContentRow;
                if (taragetContentRow != null)
                {      
                    //Get focus item in this row, get focus middle point to SetFocusByScreenX of this row
                    taragetContentRow.SetFocusByScreenX(GetFocusItemMiddlePos());
                }
            }
           
            SAFFocusMgr.GetInstance().SetFocus(nextView);
        }

        /// <summary>
        /// Returns only the item index; the row uses group 0 throughout.
        /// </summary>
        private int GetFocusItemIndex()
        {
            int group, index;
            _list.GetFocusItemIndex(out group, out index);
            return index;
        }

        /// <summary>
        /// Handles the row gaining focus from outside, for example from a neighbour row. The list
        /// keeps its last focused item; if the right button is showing but that item is not the
        /// last, the list slides back to -81.
        /// </summary>
        private void RowFocusGained(object sender, EventArgs e)
        {
            var source = sender as SAFContentRow;
            if (source != this) //if source is not this row, we should ignore this event.
                return;

            SAFLogger.Log("RowFocusGained, set focus to list.");
            if (OnFocusGained != null)
            {
                OnFocusGained(this);
            }
            int itemIdx = GetFocusItemIndex();
            if (_hasShowAll && _rightButton != null && _rightButton.Opacity == 1.0f)
            {
                if (itemIdx != _itemCount - 1)
                {
                    MoveListTo(-81, false);
                }
            }
            // The scroll bar appears after the 300 ms delay rather than at once.
            _scrollBarDelayShowTimer.Start();
            _list.StateFakeFocusEnable = true;
            _curFocus = FocusPos.List;
        }

        /// <summary>
        /// Start time in ms of the item bounce after the button bounce: 200 with both button parts,
        /// 100 with one, and -1 with no buttons, in which case the caller skips the item bounce.
        /// </summary>
        private int GetListBounceDelay()
        {
            if (_hasClearAll && _hasShowAll)
            {
                return _bounceDuration;
            }
            else if (_hasShowAll || _hasClearAll)
            {
                return (100);
            }
            else
            {
                SAFLogger.Log("No item here, why you call bounce ?");
                return -1;
            }
        }

        /// <summary>
        /// Bounces the left button, then nudges every item from index 0 up to the first whose
        /// screen X passes 1920 right by 10 px. Each item starts 50 ms after the previous one and
        /// runs 200 ms. Example with both buttons: item 3 runs from 350 to 550 ms.
        /// </summary>
        private void DoLeftBounce()
        {
            // One bounce per key press: the count is cleared only on key up in HandlKey.
            if (_bounceCount > 0)
                return;
            _bounceCount++;
            _leftButton.DoBounceAni();
            int startTime = GetListBounceDelay();
            if (startTime < 0)
            {
                return;
            }
            int itemPosX = 0;
            int doBounceItemCount = 0;
            SAFLogger.Log("Total item count is : " + _itemCount);
            // Unloaded items report X 0, so they are counted as on screen.
            for (; doBounceItemCount < _itemCount; doBounceItemCount++)
            {
                itemPosX = (int)GetItemScreenPositionX(doBounceItemCount);
                if (itemPosX > 1920)
                {
                    SAFLogger.Log("itemPos.X = " + itemPosX);
                    break;
                }
            }
            // Any bounce still running is discarded so the new one starts from the items' current
            // positions.
            _bounceAni.Stop(Animation.EndActions.Discard);
            _bounceAni.Clear();
            SAFLogger.Log("Total " + doBounceItemCount + " items do left bounce animation");
            for (int i = 0; i < doBounceItemCount; i++)
            {
                View vItem = _list.GetLoadedItemView(0, i) as View;
                if (vItem == null)
                {
                    SAFLogger.Log("item is null index = "+i);
                    continue;
                }
                int endTime = i * _bounceDelay + startTime;
                _bounceAni.AnimateTo(vItem, "PositionX", vItem.PositionX + _bounceMovePix, endTime, _bounceDuration + endTime);
            }
            _bounceAni.Play();
        }

        /// <summary>
        /// Mirror of DoLeftBounce: walks from the last item leftward, counting items up to and
        /// including the first found with screen X below 0, then nudges that many trailing items
        /// left by 10 px with the same staggered timing.
        /// </summary>
        private void DoRightBounce()
        {
            if (_bounceCount > 0)
                return;
            _bounceCount++;
            _rightButton.DoBounceAni();
            int startTime = GetListBounceDelay();
            if (startTime < 0)
            {
                return;
            }
            int itemPosX = 0;
            int doBounceItemCount = 0;
            SAFLogger.Log("total item count = " + _itemCount);
            for (int i = _itemCount - 1; i > 0; i--, doBounceItemCount++)
            {
                itemPosX = (int)GetItemScreenPositionX(i);
                if (itemPosX < 0)
                {
                    doBounceItemCount++;
                    SAFLogger.Log("itemPos.X = " + itemPosX);
                    break;
                }
            }

            _bounceAni.Stop(Animation.EndActions.Discard);
            _bounceAni.Clear();
            SAFLogger.Log("Total " + doBounceItemCount + " items do right bounce animation");
            // Items are counted from the end: i = 0 is the last displayed item.
            for (int i = 0; i < doBounceItemCount; i++)
            {
                View vItem = _list.GetLoadedItemView(0, _itemCount - 1 - i) as View;
                if (vItem == null)
                {
                    SAFLogger.Log("item is null index = " + i);
                    continue;
                }
                int endTime = i * _bounceDelay + startTime;
                _bounceAni.AnimateTo(vItem, "PositionX", vItem.PositionX - _bounceMovePix, endTime, (endTime + _bounceDuration));
            }
            _bounceAni.Play();
        }

        /// <summary>
        /// Key entry point. Up events clear the bounce guard, and while the list has focus every
        /// event, down or up, is sent to the LinearView first. Only key-down events are handled
        /// further. Return true for handled keys and false for keys the row leaves to others.
        /// </summary>
        private bool HandlKey(object source, KeyEventArgs e)
        {
            SAFLogger.Log(string.Format("{0} {1}", e.Key.State.ToString(), e.Key.KeyPressedName));

            if (e.Key.State == Key.StateType.Up )
            {
                _bounceCount = 0;
            }

            if (_curFocus == FocusPos.List)
            {
                SAFLogger.Log("current focus is on list, send the key to LinearView.");
                _list.OnKey(e.Key);

            }
            if ( e.Key.State != Key.StateType.Down)
            {
                return false;
            }
            SAFLogger.Log(string.Format("keyEventHandler : {0} KeyCode: {1}", e.Key.KeyPressedName, e.Key.KeyCode));

            switch (e.Key.KeyPressedName)
            {
                // Voice control reads an action and a count from vconf and replays the arrow
                // handling. For example, MOVE_RIGHT_BY_N with 3 calls HandleRightKey three times.
                case "XF86VoiceControl":
                    string action = Vconf.GetString("memory/voice-app/voice_control_action");//MOVE_NTH,MOVE_RIGHT_BY_N,MOVE_LEFT_BY_N
                    int step = 0;
                    Vconf.GetInt("memory/voice-app/voice_control_number", out step);

                    SAFLogger.Log("action=" + action + " step=" + step);

                    int targetIndex = -1;

                    switch (action)
                    {

                        case "MOVE_RIGHT_BY_N":
                            for (int i = 0; i < step; i++)
                            {
                                HandleRightKey();
                            }
                            break;
                        case "MOVE_NTH":
                            targetIndex = step;
                            break;
                        case "MOVE_LEFT_BY_N":
                            for (int i = 0; i < step; i++)
                            {
                                HandleLeftKey();
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                // The pressed item's data is read from the full bridge; its displayed items are
                // its leading entries, so the indexes match.
                case "Return":
                    SAFLogger.Log("Enter key pressed");
                    if (OnItemPressed != null)
                    {
                        if (_curFocus == FocusPos.LeftButton)
                        {
                            SAFLogger.Log("");
                            FocusType focusType = _leftButton.GetCurrentFocus();
                            OnItemPressed(this, focusType, null, 0, e);
                        }
                        else if (_curFocus == FocusPos.RightButton)
                        {
                            SAFLogger.Log("");
                            FocusType focusType = _rightButton.GetCurrentFocus();
                            OnItemPressed(this, focusType, null, 0, e);
                        }
                        else if (_curFocus == FocusPos.List)
                        {
                            SAFLogger.Log("");
                            _list.GetFocusItemIndex(out int groupIndex, out int itemIndex);
                            object data = _bridge.GetData(itemIndex, groupIndex);
                            OnItemPressed(this, FocusType.Content, data as ModelBase, itemIndex, e);

                        }
                        else
                        {
                            SAFLogger.Log("There is no focus.");
                        }
                    }
                    else
                    {
                        SAFLogger.Log("OnItemPressed is null");
                    }
                    break;

                // Returns false after resetting focus so the Back key still reaches outer
                // handlers.
                case "XF86Back":
                    SAFLogger.Log("SAFContentRow got back key, set to no focus.");
                    PrepareFocusOut();
                    _curFocus = FocusPos.NoFocus;
                    
                    return false;
                case "Left":
                    SAFLogger.Log("Left key.");
                    HandleLeftKey();
                    break;
                case "Right":
                    SAFLogger.Log("Right key.");
                    HandleRightKey();
                    break;

                // Up and Down return whether a neighbour took focus.
                case "Up":
                    SAFLogger.Log("Up key");
                    return HandleUpKey();
                case "Down":
                    SAFLogger.Log("Down key");
                    return HandleDownKey();

                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Maps the left button's eight focus phases to the Left* values of FocusChangeType and
        /// reports index 0. With no OnFocusChanged handler, nothing is done.
        /// </summary>
        private void OnLeftButtonFocusChange(SideButton.SideButtonFocusType type)
        {
            if (OnFocusChanged == null)
            {
                SAFLogger.Log("In OnLeftButtonFocusChange, OnFocusChanged is null");
                return;
            }
            switch (type)
            {
                case SideButton.SideButtonFocusType.ShowAllFocusInBegin:
                    SAFLogger.Log("LeftShowAllFocusInStart");
                    OnFocusChanged(this, FocusChangeType.LeftShowAllFocusInStart, 0);
                    break;
                case SideButton.SideButtonFocusType.ShowAllFocusInEnd:
                    SAFLogger.Log("LeftShowAllFocusInEnd");
                    OnFocusChanged(this, FocusChangeType.LeftShowAllFocusInEnd, 0);
                    break;
                case SideButton.SideButtonFocusType.ShowAllFocusOutBegin:
                    SAFLogger.Log("LeftShowAllFocusOutStart");
                    OnFocusChanged(this, FocusChangeType.LeftShowAllFocusOutStart, 0);
                    break;
                case SideButton.SideButtonFocusType.ShowAllFocusOutEnd:
                    SAFLogger.Log("LeftShowAllFocusOutEnd");
                    OnFocusChanged(this, FocusChangeType.LeftShowAllFocusOutEnd, 0);
                    break;
                case SideButton.SideButtonFocusType.ClearAllFocusInBegin:
                    SAFLogger.Log("LeftClearAllFocusInStart");
                    OnFocusChanged(this, FocusChangeType.LeftClearAllFocusInStart, 0);
                    break;
                case SideButton.SideButtonFocusType.ClearAllFocusInEnd:
                    SAFLogger.Log("LeftClearAllFocusInEnd");
                    OnFocusChanged(this, FocusChangeType.LeftClearAllFocusInEnd, 0);
                    break;
                case SideButton.SideButtonFocusType.ClearAllFocusOutBegin:
                    SAFLogger.Log("LeftClearAllFocusOutStart");
                    OnFocusChanged(this, FocusChangeType.LeftClearAllFocusOutStart, 0);
                    break;
                case SideButton.SideButtonFocusType.ClearAllFocusOutEnd:
                    SAFLogger.Log("LeftClearAllFocusOutEnd");
                    OnFocusChanged(this, FocusChangeType.LeftClearAllFocusOutEnd, 0);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same mapping as OnLeftButtonFocusChange, onto the Right* values.
        /// </summary>
        private void OnRightButtonFocusChange(SideButton.SideButtonFocusType type)
        {
            if (OnFocusChanged == null)
            {
                SAFLogger.Log("In OnRightButtonFocusChange, OnFocusChanged is null");
                return;
            }
            switch (type)
            {
                case SideButton.SideButtonFocusType.ShowAllFocusInBegin:
                    SAFLogger.Log("RightShowAllFocusInStart");
                    OnFocusChanged(this, FocusChangeType.RightShowAllFocusInStart, 0);
                    break;
                case SideButton.SideButtonFocusType.ShowAllFocusInEnd:
                    SAFLogger.Log("RightShowAllFocusInEnd");
                    OnFocusChanged(this, FocusChangeType.RightShowAllFocusInEnd, 0);
                    break;
                case SideButton.SideButtonFocusType.ShowAllFocusOutBegin:
                    SAFLogger.Log("RightShowAllFocusOutStart");
                    OnFocusChanged(this, FocusChangeType.RightShowAllFocusOutStart, 0);
                    break;
                case SideButton.SideButtonFocusType.ShowAllFocusOutEnd:
                    SAFLogger.Log("RightShowAllFocusOutEnd");
                    OnFocusChanged(this, FocusChangeType.RightShowAllFocusOutEnd, 0);
                    break;
                case SideButton.SideButtonFocusType.ClearAllFocusInBegin:
                    SAFLogger.Log("RightClearAllFocusInStart");
                    OnFocusChanged(this, FocusChangeType.RightClearAllFocusInStart, 0);
                    break;
                case SideButton.SideButtonFocusType.ClearAllFocusInEnd:
                    SAFLogger.Log("RightClearAllFocusInEnd");
                    OnFocusChanged(this, FocusChangeType.RightClearAllFocusInEnd, 0);
                    break;
                case SideButton.SideButtonFocusType.ClearAllFocusOutBegin:
                    SAFLogger.Log("RightClearAllFocusOutStart");
                    OnFocusChanged(this, FocusChangeType.RightClearAllFocusOutStart, 0);
                    break;
                case SideButton.SideButtonFocusType.ClearAllFocusOutEnd:
                    SAFLogger.Log("RightClearAllFocusOutEnd");
                    OnFocusChanged(this, FocusChangeType.RightClearAllFocusOutEnd, 0);
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Chooses button styles from _hasShowAll and _hasClearAll; Clear All alone builds only a
        /// left button. Position and opacity come from the list's current X, and the buttons are
        /// lowered below the list. _list must exist before this runs.
        /// </summary>
        private void CreateSideButton()
        {
            if (_hasShowAll && _hasClearAll)
            {
                SAFLogger.Log("Has ClearAll and ShowAll");
                _leftButton = new SideButton(ButtonStyle.LeftBoth, _highContrast, _enlarge, _showAllText, _clearAllText, _ttsShowAll, _ttsClearAll);
                _rightButton = new SideButton(ButtonStyle.RightBoth, _highContrast, _enlarge, _showAllText, _clearAllText, _ttsShowAll, _ttsClearAll);
            }
            else if (_hasShowAll && !_hasClearAll)
            {
                SAFLogger.Log("Only has ShowAll");
                _leftButton = new SideButton(ButtonStyle.LeftShowAll, _highContrast, _enlarge, _showAllText, _clearAllText, _ttsShowAll, _ttsClearAll);
                _rightButton = new SideButton(ButtonStyle.RightShowAll, _highContrast, _enlarge, _showAllText, _clearAllText, _ttsShowAll, _ttsClearAll);
            }
            else if (!_hasShowAll && _hasClearAll)
            {
                // With neither flag set, no button is created and the fields keep whatever the
                // caller left, which is null after the disposal done before each call.
                SAFLogger.Log("Only has ClearAll");
                _leftButton = new SideButton(ButtonStyle.LeftClearAll, _highContrast, _enlarge, _showAllText, _clearAllText, _ttsShowAll, _ttsClearAll);
            }

            if (_hasShowAll)
            {
                if (_rightButton != null)
                {
                    // Vertical placement depends on the image height: for 285, 142.5 - 60 - 22.5 =
                    // 60.
                    float halfImageHeight = _imageHeight / 2.0f;
                    _rightButton.OnFocusChange += OnRightButtonFocusChange;
                    // The right button sits at X 1839, which is 1920 minus the 81 margin.
                    _rightButton.Position2D = new Position2D(1839, (int)(halfImageHeight - 60f - 22.5f));
                    Add(_rightButton);
                }
            }
            if ((_leftButton != null) && (_hasClearAll || _hasShowAll))
            {
                _leftButton.OnFocusChange += OnLeftButtonFocusChange;
                float halfImageHeight = _imageHeight / 2.0f;
                _leftButton.Position2D = new Position2D(0, (int)(halfImageHeight - 60f - 22.5f));
                _leftButton.Name = Name + ".LeftButton";
                Add(_leftButton);
            }
            SAFLogger.Log(string.Format("_list.PositionX = {0}", _list.PositionX));
            // A positive X means the list is shifted right, so the left button is shown; a
            // negative X shows the right button; at exactly 0 both are hidden.
            if (_list.PositionX > 0f)
            {
                if (_leftButton != null)
                {
                    _leftButton.Opacity = 1.0f;
                }
                if (_rightButton != null)
                {
                    _rightButton.Opacity = 0f;
                }
            }
            else if (_list.PositionX < 0f)
            {
                if (_leftButton != null)
                {
                    _leftButton.Opacity = 0f;
                }
                if (_rightButton != null)
                {
                    _rightButton.Opacity = 1.0f;
                }
            }
            else
            {
                if (_leftButton != null)
                {
                    _leftButton.Opacity = 0f;
                }
                if (_rightButton != null)
                {
                    _rightButton.Opacity = 0f;
                }
            }

            // Lowered below the list, which Create raised to the top.
            if (_leftButton != null)
            {
                _leftButton.LowerToBottom();
            }
            if ( _rightButton != null)
            {
                _rightButton.LowerToBottom();
            }
        }

        /// <summary>
        /// Builds the list on the display bridge at X 81 with height _itemHeight, subscribes to its
        /// events, and then builds the side buttons, which read the list's position.
        /// </summary>
        private void Create()
        {
            SAFLogger.Log("Create SAFContentRow");

            _list = new LinearView(_linearAttr, _selfBridge );
            // X 81 is the left margin used throughout; the Y of -44 matches the ItemTopPad of 44
            // set in the constructor.
            _list.Position2D = new Position2D(81, -44);
            _list.Size2D = new Size2D(1920, _itemHeight);
            _list.Focusable = true;
            _list.Name = Name + ".List";
            _list.LinearViewEvent += ListEvent;
            _list.FocusGained += OnListRealFocusGained;
            _list.FocusRangeWidth = 81.0f;//Reset focus range for PositionX in list, focus will move to first item when _list.PositionX < range.
            
            SAFLogger.Log("LinearView.Name = " + _list.Name);

            _list.RaiseToTop();
            Add(_list);

            SAFLogger.Log("Now SetBridge");
            _list.SetBridge(_selfBridge);
            // A nearly transparent background (alpha 0.01) rather than none.
            _list.BackgroundColor = new Color(0.5f, 0.5f, 0.5f, 0.01f);
            _list.StateClipEnable = false;

            CreateSideButton();
        }

        /// <summary>
        /// When the inner list receives real focus, focus is handed to the row so key events keep
        /// arriving at HandlKey.
        /// </summary>
        private void OnListRealFocusGained(object sender, EventArgs e)
        {
            SAFLogger.Log("_list got real focus.");
            FocusManager.Instance.SetCurrentFocusView(this);
        }

        /// <summary>
        /// Reacts to list focus events. e.param[1] is the item index. ItemFocusInStart also slides
        /// the list and updates the buttons and scroll bar for end items; every phase is forwarded
        /// to both public delegates when they are set.
        /// </summary>
        private void ListEvent(object sender, LinearView.ListEventArgs e)
        {
            SAFLogger.Log(" [EventType] : " + e.EventType);

            switch ( e.EventType)
            {
                case LinearView.ListEventType.ItemFocusInStart:
                {
                    SAFLogger.Log("ItemFocusInStart index = "+e.param[1]);
                        if (_list == null)
                        {
                            SAFLogger.Log("_list is null.");
                            break;
                        }

                    int itemCount = _list.GetItemCount(0);
                    SAFLogger.Log(string.Format("itemCount is {0}", itemCount));
                    // Focusing item 0 brings the list to rest at 81. With buttons, the left button
                    // moves close and is shown while the right one is hidden.
                    if (e.param[1] == 0)
                    {
                        if (_hasShowAll || _hasClearAll)
                        {
                            SAFLogger.Log("has showall or clearall");
                            if (_leftButton != null)
                            {                                
                                _leftButton.FocusGetClose();
                                _leftButton.Opacity = 1.0f;
                            }
                            else
                            {
                                SAFLogger.Log("_leftButton is null");
                            }
                            if (_rightButton != null)
                            {
                                _rightButton.Opacity = 0f;
                            }
                            else
                            {
                                SAFLogger.Log("_rightButton is null");
                            }
                        }
                        MoveListTo(81, false);
                        SAFLogger.Log(string.Format("move title and list to {0}", (81)));
                    }
                    else if (e.param[1] == itemCount - 1)
                    {
                        // Focusing the last item with Show All shifts the list to -81 and shows
                        // the right button in place of the left.
                        if (_hasShowAll)
                        {
                            SAFLogger.Log("showall exist.");
                            if (_rightButton != null)
                            {
                                _rightButton.FocusGetClose();
                                _rightButton.Opacity = 1.0f;
                            }
                            else
                            {
                                SAFLogger.Log("_rightButton is null");
                            }
                            if (_leftButton != null)
                            {
                                _leftButton.Opacity = 0f;
                            }
                            else
                            {
                                SAFLogger.Log("_leftButton is null");
                            }
                            MoveListTo(-81, false);
                            SAFLogger.Log(string.Format("move list to {0}, move title to {1}", (-81), (81)));
                        }
                        else
                        {
                            SAFLogger.Log("showall not exist.");
                            View firstItem = _list.GetLoadedItemView(0, 0) as View;
                            SAFLogger.Log(string.Format("firstItem = {0}", firstItem));
                            // Without Show All, the list fills the screen at 0 if the first item
                            // is not loaded or has scrolled left of the 81 margin.
                            if (firstItem == null || firstItem.ScreenPosition.X < 81f)
                            {
                                MoveListTo(0, false);
                                SAFLogger.Log("move list to 0");
                            }
                        }
                    }
                    else
                    {
                        SAFLogger.Log(string.Format("move title to {0}", 81));
                    }

                    SAFLogger.Log("check if delegate exist.");
                    if (OnItemFocusChange != null)
                    {
                        OnItemFocusChange(this, ItemFocusChangeType.ItemFocusInStart, e.param[1]);
                        SAFLogger.Log("OnItemFocusChange.Invoke");
                    }

                    if (OnFocusChanged != null)
                    {
                        OnFocusChanged(this, FocusChangeType.ItemFocusInStart, e.param[1]);
                        SAFLogger.Log("OnFocusChanged.Invoke");
                    }


                    SAFLogger.Log("show scroll bar.");
                    // At either end the scroll bar waits for the delay timer, because the list is
                    // sliding; for other items it shows at once.
                    if (e.param[1] == 0 || e.param[1] == itemCount - 1)
                    {
                        _scrollBarDelayShowTimer.Start();
                    }
                    else
                    {
                        ShowScrollBar();
                    }

                    // At the ends, the value is snapped to min or max when it has drifted. The
                    // check uses _showItemCount - 1 as the last index.
                    if (_scrollBar != null)
                    {
                        _list.GetFocusItemIndex(out int groupIndex, out int itemIndex);
                        bool needUpdateVal = false;
                        if (itemIndex == 0)
                        {
                            if (_scrollBar.CurrentValue != _scrollBar.MinValue)
                            {
                                needUpdateVal = true;
                            }
                        }
                        else if (itemIndex == (_showItemCount - 1))
                        {
                            if (_scrollBar.CurrentValue != _scrollBar.MaxValue)
                            {
                                needUpdateVal = true;
                            }
                        }
                         
                        if (needUpdateVal)
                        {
                            UpdateScrollBarValue();
                        }

                    }
                    SAFLogger.Log("item focusInBegin finish");

                    break;
                }
                case LinearView.ListEventType.ItemFocusInEnd:
                    {
                        SAFLogger.Log("ItemFocusInEnd index = " + e.param[1]);
                        if (OnItemFocusChange != null)
                        {
                            OnItemFocusChange(this, ItemFocusChangeType.ItemFocusInEnd, e.param[1]);
                        }
                        if (OnFocusChanged != null)
                        {
                            OnFocusChanged(this, FocusChangeType.ItemFocusInEnd, e.param[1]);
                            SAFLogger.Log("OnFocusChanged.Invoke");
                        }

                        break;
                    }
                case LinearView.ListEventType.ItemFocusOutStart:
                    {
                        SAFLogger.Log("ItemFocusOutStart index = " + e.param[1]);
                        if (OnItemFocusChange != null)
                        {
                            OnItemFocusChange(this, ItemFocusChangeType.ItemFocusOutStart, e.param[1]);
                        }
                        if (OnFocusChanged != null)
                        {
                            OnFocusChanged(this, FocusChangeType.ItemFocusOutStart, e.param[1]);
                            SAFLogger.Log("OnFocusChanged.Invoke");
                        }
                        break;
                    }
                case LinearView.ListEventType.ItemFocusOutEnd:
                    {
                        SAFLogger.Log("ItemFocusOutEnd index = " + e.param[1]);
                        if (OnItemFocusChange != null)
                        {
                            OnItemFocusChange(this, ItemFocusChangeType.ItemFocusOutEnd, e.param[1]);
                        }
                        if (OnFocusChanged != null)
                        {
                            OnFocusChanged(this, FocusChangeType.ItemFocusOutEnd, e.param[1]);
                            SAFLogger.Log("OnFocusChanged.Invoke");
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// True when the full data would be wider than the screen. It adds normal widths plus
        /// spacing, adds how much the widest item grows when focused, then adds the 81 margin.
        /// Example: 4 items 450 wide with spacing 2 give 1808; growth of 50 gives 1858; plus 81 is
        /// 1939 &gt; 1920.
        /// </summary>
        private bool NeedScrollBar()
        {
            int itemCount = _bridge.GetItemCount(0);
            if (itemCount <= 0)
            {
                SAFLogger.Log("itemCount is <= 0, no need to add scroll bar.");
                return false;
            }

            int mtotWidthInListViewPort = 0;
            int mtotMaxNormalWidth = -1;
            int mtotMaxNormalWidthIndex = -1;
            for (int i = 0; i < itemCount; i++)
            {
                Size itemSize = _bridge.GetNormalSize(0, i);
                mtotWidthInListViewPort += ((int)itemSize.Width + _linearAttr.ItemSpacing);
                if ((int)itemSize.Width > mtotMaxNormalWidth)
                {
                    mtotMaxNormalWidth = (int)itemSize.Width;
                    mtotMaxNormalWidthIndex = i;
                }
            }

            if (-1 != mtotMaxNormalWidth && -1 != mtotMaxNormalWidthIndex)
            {
                // Need correct width when exist focus entry size largem then ~normal size like kids and wide size entry 
                mtotWidthInListViewPort += (int)(_bridge.GetFocusedSize(0, mtotMaxNormalWidthIndex).Width - _bridge.GetNormalSize(0, mtotMaxNormalWidthIndex).Width);
                if (mtotWidthInListViewPort + 81 > 1920)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates the scroll bar the first time it is needed and afterwards only resizes the
        /// thumb; when it is no longer needed, it is hidden, removed and disposed. A new bar starts
        /// hidden at value 0 and is shown only through ShowScrollBar.
        /// </summary>
        private void CreateScrollBar()
        {
            SAFLogger.Log("CreateScrollBar");

            if (NeedScrollBar())
            {
                SAFLogger.Log("Need scrollbar");
                if (_scrollBar == null)
                {
                    _scrollBar = new ScrollBar("C_ScrollBar_WhiteH");
                    _scrollBar.MinValue = 0;
                    _scrollBar.MaxValue = 100;
                    _scrollBar.Duration = 300;
                    // 1758 is the screen width less the 81 margin on each side.
                    _scrollBar.Size2D = new Size2D(1758, 3);

                    float itemFocusHeight = _bridge.GetFocusedSize(0, 0).Height;
                    float itemNormalHeight = _bridge.GetNormalSize(0, 0).Height;
                    // Places the bar 1 px below the item's normal height plus half the focused
                    // growth. Example: normal 250 and focused 290 give 20 + 250 + 1 = 271.
                    float position = (itemFocusHeight - itemNormalHeight) / 2.0f + itemNormalHeight + 1.0f;
                    _scrollBar.Position = new Position(81, (int)position, 0);
                    int thumbWidth = GetScrollBarThumbWidth();
                    _scrollBar.ThumbSize = new Size(thumbWidth, 3, 0);
                    _scrollBar.CurrentValue = 0;

                    Add(_scrollBar);
                    _scrollBar.LowerToBottom();
                    _scrollBar.Hide();
                }
                else
                {
                    int thumbWidth = GetScrollBarThumbWidth();
                    _scrollBar.ThumbSize = new Size(thumbWidth, 3, 0);
                }
                SAFLogger.Log("show scrollbar");
                //Scrollbar will only show when focusing on SAFContentRow.
            }
            else
            {
                SAFLogger.Log("do not need scrollbar");
                if (_scrollBar != null)
                {
                    SAFLogger.Log("destroy current scrollbar.");
                    if (_scrollBarShowTimer != null && _scrollBarShowTimer.IsRunning())
                    {
                        _scrollBarShowTimer.Stop();
                    }
                    _scrollBar.Hide();
                    Remove(_scrollBar);
                    _scrollBar.Dispose();
                    
                    _scrollBar = null;
                }
            }
        }

        /// <summary>
        /// The thumb width is the fraction of the displayed items that fit on one screen. Counting
        /// starts at 81, item 0 takes its focused width, and counting stops at the first item past
        /// 1920. Example: focused 420, others 400, spacing 2 fit 4 items; with 9 shown, 1758 * 4 /
        /// 9 = 781.
        /// </summary>
        private int GetScrollBarThumbWidth()
        {
            if (_list != null && _bridge != null)
            {
                SAFLogger.Log("list item count = " + _list.GetItemCount(0) + " _showItemCount = "+ _showItemCount);
                int itemsOnScreen = 0;
                int totalWidth = 81;
                for (int i = 0; i < _list.GetItemCount(0); i++)
                {
                    if (i == 0)
                    {
                        totalWidth += (int)(_bridge.GetFocusedSize(0, i).Width);
                    }
                    else
                    {
                        totalWidth += (int)(_bridge.GetNormalSize(0, i).Width);
                    }
                    if (totalWidth <= 1920)
                    {
                        itemsOnScreen++;
                    }
                    else
                    {
                        break;
                    }
                    totalWidth += _linearAttr.ItemSpacing;
                }

                // Capped so the thumb never exceeds the full track.
                if (itemsOnScreen > _showItemCount)
                {
                    itemsOnScreen = _showItemCount;
                }

                SAFLogger.Log("itemsOnScreen = " + itemsOnScreen);
                return 1758 * itemsOnScreen / _showItemCount;
            }
            else
            {
                SAFLogger.Log("_list is null.");
                return 100;
            }
        }

        /// <summary>
        /// Fades the bar out after a 1100 ms delay over 500 ms. Stopping the timer first keeps it
        /// from firing again.
        /// </summary>
        private bool OnHideScrollBar(object source, Timer.TickEventArgs e)
        {
            _scrollBarShowTimer.Stop();
            if (_scrollBar != null)
            {
                _scrollBar.HideWithAnimation("Basic", duration: 500, startOpacity: 1.0f, endOpacity: 0.0f, opacityInterpolation: "Out", delayDuration: 1100);
            }

            return true;
        }

        /// <summary>
        /// Fades the bar in and starts the 1 s hide timer. While the delay timer runs it does
        /// nothing, because that timer will call back here when it fires.
        /// </summary>
        private void ShowScrollBar()
        {
            if (!_scrollBarDelayShowTimer.IsRunning())
            {
                if (_scrollBar != null)
                {
                    SAFLogger.Log("_scrollBarDelayShowTimer not running.");
                    _scrollBar.ShowWithAnimation("Basic", duration: 500, startOpacity: 0.0f, endOpacity: 1.0f, opacityInterpolation: "Elastic", delayDuration: 1100);
                    _scrollBarShowTimer.Start();
                }
            }
            else
            {
                SAFLogger.Log("_scrollBarDelayShowTimer is running.");
            }
        }

        /// <summary>
        /// Maps the focused index across 0 to 100. Example: index 3 of 9 shown gives 100 * 3 / 8 =
        /// 37 with integer division. At least two items are required so the divisor is not zero.
        /// </summary>
        private void UpdateScrollBarValue()
        {
            if (_scrollBar != null && _list != null)
            {
                if (_showItemCount > 1)
                {
                    _list.GetFocusItemIndex(out int groupIndex, out int itemIndex);
                    uint barValue = (uint)(100 * itemIndex / (_showItemCount - 1));
                    SAFLogger.Log(string.Format("barValue = {0}, index = {1}, _showItemCount = {2}", barValue, itemIndex, _showItemCount));
                    _scrollBar.SetCurrentValue(barValue, true);
                }
            }
        }

        /// <summary>
        /// True when a loaded item starts left of 0 or its normal-size right edge passes 1920.
        /// Unloaded or out-of-range items count as on screen.
        /// </summary>
        private bool ItemOutsideScreen(int index)
        {
            SAFLogger.Log("Now checking if " + index + "'s item outside screen");
            if (_list == null || index < 0 || index >= _list.GetItemCount(0))
            {
                SAFLogger.Log("input param not currect");
                return false;
            }
            Position2D itemSceenPosition = null;
            View viewItem = _list.GetLoadedItemView(0, index) as View;
            if (viewItem != null)
            {
                itemSceenPosition = (Position2D)viewItem.ScreenPosition;
            }

            Size itemNormalSize = _bridge.GetNormalSize(0, index);
            
            if (itemSceenPosition != null && itemNormalSize != null)
            {
                SAFLogger.Log("item position.X = " + itemSceenPosition.X);
                SAFLogger.Log("item Width = " + itemNormalSize.Width);

                return itemSceenPosition.X < 0 || itemSceenPosition.X + itemNormalSize.Width > 1920;
            }
            return false;
        }

        /// <summary>
        /// Returns 0 for an invalid index or an unloaded item, so callers cannot tell these apart
        /// from an item at X 0.
        /// </summary>
        private float GetItemScreenPositionX(int index)
        {
            if (_list == null || index < 0 || index >= _list.GetItemCount(0))
            {
                SAFLogger.Log("input is not currect.");
                return 0f;
            }
            View viewItem = _list.GetLoadedItemView(0, index) as View;
            if (viewItem != null)
            {
                return viewItem.ScreenPosition.X;
            }
            return 0f;
        }

        /// <summary>
        /// Priority here is the high-contrast-on color, then _userColor, then the white default,
        /// which differs from AttachTitle, where an explicit color wins. The buttons restyle
        /// themselves.
        /// </summary>
        public void SetHighContrastOn()
        {
            if (_listTitle != null)
            {
                if (_highContrastOnColor != null)
                {
                    _listTitle.TextColor = _highContrastOnColor;
                }
                else if (_userColor != null)
                {
                    _listTitle.TextColor = _userColor;
                }
                else
                {
                    _listTitle.TextColor = SAFContentRowOSD.R_WHITETEXT_TITLE2_COLOR;
                }
                SetTitleOutLine();
            }
            if (_leftButton != null)
            {
                _leftButton.SetHighContrastOn();
            }
            if (_rightButton != null)
            {
                _rightButton.SetHighContrastOn();
            }
        }

        /// <summary>
        /// Same order as SetHighContrastOn, with the high-contrast-off color and the black default.
        /// </summary>
        public void SetHighContrastOff()
        {
            if (_listTitle != null)
            {
                if (_highContrastOffColor != null)
                {
                    _listTitle.TextColor = _highContrastOffColor;
                }
                else if (_userColor != null)
                {
                    _listTitle.TextColor = _userColor;
                }
                else 
                {
                    _listTitle.TextColor = SAFContentRowOSD.R_BLACKTEXT_TITLE2_COLOR;
                }
                SetTitleOutLine();
            }
            if (_leftButton != null)
            {
                _leftButton.SetHighContrastOff();
            }
            if (_rightButton != null)
            {
                _rightButton.SetHighContrastOff();
            }
        }

        /// <summary>
        /// Uses the same enlarged title size as AttachTitle so both paths agree.
        /// </summary>
        public void SetEnlargeOn()
        {
            if (_listTitle != null)
            {
                _listTitle.PointSize = 36;
                _listTitle.Size2D = new Size2D(1839, 55);
            }
            if (_leftButton != null)
            {
                _leftButton.SetEnlargeOn();
            }
            if (_rightButton != null)
            {
                _rightButton.SetEnlargeOn();
            }
        }

        public void SetEnlargeOff()
        {
            if (_listTitle != null)
            {
                _listTitle.PointSize = 30;
                _listTitle.Size2D = new Size2D(1839, 44);
            }
            if (_leftButton != null)
            {
                _leftButton.SetEnlargeOff();
            }
            if (_rightButton != null)
            {
                _rightButton.SetEnlargeOff();
            }
        }

        /// <summary>
        /// Reads both settings once and subscribes to changes until Dispose. The callbacks are kept
        /// in fields so the delegates stay alive while they are registered.
        /// </summary>
        private void InitAccessibility()
        {
            _highContrast = GetVconfBool(VConfHighContrast);
            _enlarge = GetVconfBool(VConfEnlarge);
            HighContrastChangeCB = new Vconf.VconfCallBack(OnHighContrastChanged);
            EnlargeChangeCB = new Vconf.VconfCallBack(OnEnlargeChanged);
            SAFLogger.Log("InitAccessibility");

            Vconf.NotifyKeyChanged(VConfHighContrast, HighContrastChangeCB, IntPtr.Zero);
            Vconf.NotifyKeyChanged(VConfEnlarge, EnlargeChangeCB, IntPtr.Zero);
        }

        /// <summary>
        /// Any nonzero value counts as on. The return code of the read is not checked.
        /// </summary>
        private bool GetVconfBool(string key)
        {
            
            int retInt = Vconf.GetInt(key, out int value);
            
            return value != 0;
        }

        /// <summary>
        /// Reads the key again instead of decoding the callback arguments, then restyles the title
        /// and buttons.
        /// </summary>
        private void OnHighContrastChanged(IntPtr node, IntPtr userData)
        {
            _highContrast = GetVconfBool(VConfHighContrast);
            if (_highContrast)
            {
                SetHighContrastOn();
            }
            else
            {
                SetHighContrastOff();
            }
        }

        /// <summary>
        /// Same approach for the enlarge key.
        /// </summary>
        private void OnEnlargeChanged(IntPtr node, IntPtr userData)
        {
            _enlarge = GetVconfBool(VConfEnlarge);
            if (_enlarge)
            {
                SetEnlargeOn();
            }
            else
            {
                SetEnlargeOff();
            }
        }

        /// <summary>
        /// A null or empty label falls back to "Show All", while the speech text is stored as
        /// given. The values are pushed to the current buttons and kept for buttons rebuilt later.
        /// </summary>
        public void SetShowAllText(string showAll, string ttsText = "")
        {
            SAFLogger.Log(string.Format("ttsText = {0}", ttsText));
            _ttsShowAll = ttsText;
            if (showAll != null && showAll != "")
            {
                _showAllText = showAll;
            }
            else
            {
                _showAllText = "Show All";
            }

            if (_leftButton != null)
            {
                _leftButton.SetShowAllText(_showAllText, _ttsShowAll);
            }
            if (_rightButton != null)
            {
                _rightButton.SetShowAllText(_showAllText, _ttsShowAll);
            }
        }

        /// <summary>
        /// Same behaviour as SetShowAllText for the Clear All label.
        /// </summary>
        public void SetClearAllText(string clearAll, string ttsText = "")
        {
            SAFLogger.Log(string.Format("ttsText = {0}", ttsText));
            _ttsClearAll = ttsText;
            if (clearAll != null && clearAll != "")
            {
                _clearAllText = clearAll;
            }
            else
            {
                _clearAllText = "Clear All";
            }

            if (_leftButton != null)
            {
                _leftButton.SetClearAllText(_clearAllText, _ttsClearAll);
            }
            if (_rightButton != null)
            {
                _rightButton.SetClearAllText(_clearAllText, _ttsClearAll);
            }
        }

        /// <summary>
        /// Horizontal centre of whatever holds focus, for FocusToNextView. For a list item it is
        /// the item's screen X plus half its focused width (example: X 500, width 400 gives 700);
        /// buttons report their own centre, and no focus gives 0.
        /// </summary>
        public float GetFocusItemMiddlePos()
        {
            if (_curFocus == FocusPos.LeftButton)
            {
                SAFLogger.Log("left button is holding focus.");
                return _leftButton.GetFocusItemMiddlePos();
            }
            else if (_curFocus == FocusPos.List)
            {
                SAFLogger.Log("list button is holding focus.");
                if (_list != null)
                {
                    _list.GetFocusItemIndex(out int groupIndex, out int itemIndex);
                    View item = _list.GetLoadedItemView(groupIndex, itemIndex) as View;
                    float positionX = 0;
                    if (item != null)
                    {
                        positionX = item.ScreenPosition.X;
                    }
                    float halfWidth = 0;
                    if (_bridge != null)
                    {
                        Size size = _bridge.GetFocusedSize(groupIndex, itemIndex);
                        if (size != null)
                        {
                            halfWidth = size.Width;
                        }
                    }
                    return positionX + (halfWidth / 2.0f);
                }
            }
            else if (_curFocus == FocusPos.RightButton)
            {
                SAFLogger.Log("right button is holding focus.");
                return _rightButton.GetFocusItemMiddlePos();
            }
            else
            {
                SAFLogger.Log("nothing is holding focus.");
            }
            return 0;
        }

        /// <summary>
        /// Focuses the item under a screen X given by a neighbour row. screenX is clamped to 0 to
        /// 1920, and the first item whose normal right edge reaches screenX is chosen, with
        /// unloaded items skipped and the last item as the fallback. Example: items at 81 and 483
        /// with width 400 and screenX 700 pick index 1.
        /// </summary>
        public void SetFocusByScreenX(float screenX)
        {
            SAFLogger.Log("SetFocusByScreenX");

            screenX = screenX < 0 ? 0 : screenX;
            screenX = screenX > 1920 ? 1920 : screenX;

            if (_list == null)
            {
                SAFLogger.Log("_list is null.");
                return;
            }
            if (_bridge == null)
            {
                SAFLogger.Log("_bridge is null.");
                return;
            }
            int groupIndex = 0;
            int targetIndex = 0;
            int itemCount = _list.GetItemCount(groupIndex);
            for ( int i = 0; i < itemCount; i++)
            {
                if ( i == itemCount - 1)
                {
                    targetIndex = i;
                    break;
                }

                View itemView = _list.GetLoadedItemView(0, i) as View;
                if ( itemView == null)
                {
                    SAFLogger.Log("_list.GetLoadedItemView(0, "+i+") is null");
                    continue;
                }
                Size itemSize = _bridge.GetNormalSize(0, i);
                if ( itemSize == null)
                {
                    SAFLogger.Log("_bridge.GetNormalSize(0, " + i + ") is null");
                    continue;
                }

                if ((itemView.ScreenPosition.X + itemSize.Width >= screenX))
                {
                    targetIndex = i;
                    break;
                }
            }

            // For a middle item while the list is shifted, an item that is mostly hidden past the
            // screen edge is swapped for its neighbour. When only a little is hidden, or the item
            // is not loaded, the list slides to 0 and both buttons hide.
            if (_list.PositionX != 0 && targetIndex != 0 && targetIndex != itemCount-1)
            {
                View targetView = _list.GetLoadedItemView(0, targetIndex) as View;
                Size focusedItemSize = _bridge.GetFocusedSize(0, targetIndex);
                Size normalItemSize = _bridge.GetNormalSize(0, targetIndex);
                bool needForceLeft = false;
                if (_list.PositionX > 0)
                {
                    if (targetView == null)
                    {
                        needForceLeft = true;
                    }
                    else if (targetView.ScreenPosition.X + focusedItemSize.Width > 1920)
                    {
                        // Shifted right, the focused item overflows the right edge: an overflow of
                        // at least half its normal width picks the previous item instead.
                        if (targetView.ScreenPosition.X + focusedItemSize.Width - 1920 >= normalItemSize.Width / 2.0f)
                        {
                            targetIndex = targetIndex - 1;
                        }
                        else
                        {
                            needForceLeft = true;
                        }
                    }
                }
                else if (_list.PositionX < 0)
                {
                    if (targetView == null)
                    {
                        needForceLeft = true;
                    }
                    else if (targetView.ScreenPosition.X < 0)
                    {
                        // Shifted left, the item starts off the left edge: a hidden part of at
                        // least half its width picks the next item instead.
                        if (-1.0f * targetView.ScreenPosition.X >= normalItemSize.Width / 2.0f)
                        {
                            targetIndex = targetIndex + 1;
                        }
                        else
                        {
                            needForceLeft = true;
                        }
                    }
                }
                if (needForceLeft)
                {
                    MoveListTo(0, false);
                    if (_leftButton != null)
                    {
                        _leftButton.Opacity = 0.0f;
                    }
                    if (_rightButton != null)
                    {
                        _rightButton.Opacity = 0.0f;
                    }
                }
            }
            
            _scrollBarDelayShowTimer.Start();
            // Focus is set with the animated flag, unlike DoSetFocusTo.
            _list.SetFocusTo(groupIndex, targetIndex, true);
        }

        /// <summary>
        /// Returns -1 when the list does not exist.
        /// </summary>
        public int GetFocusIndex()
        {
            if (_list != null)
            {
                _list.GetFocusItemIndex(out int groupIndex, out int itemIndex);
                return itemIndex;
            }
            else
            {
                SAFLogger.Log("_list is null");
                return -1;
            }
        }

        public int GetTotalItemCount()
        {
            if (_list != null)
            {
                return _list.GetItemCount(0);
            }
            return 0;
        }

        public string GetTitleText()
        {
            if (_listTitle != null)
            {
                SAFLogger.Log(string.Format("_listTitle.Text = {0}", _listTitle.Text));
                return _listTitle.Text;
            }
            else
            {
                SAFLogger.Log("_listTitle is null");
                return "";
            }
        }

        /// <summary>
        /// The full data, including items trimmed from display.
        /// </summary>
        public LinearBridge GetAllDataBridge()
        {
            return _bridge;
        }

        /// <summary>
        /// Only the displayed items, the bridge the list is built on.
        /// </summary>
        public LinearBridge GetDisplayDataBridge()
        {
            return _selfBridge;
        }
        /// <summary>
        /// Unsubscribes from the view model and vconf first so no callback reaches disposed views,
        /// stops each timer before disposing it, and then frees the animations, child views and
        /// colors before the base view.
        /// </summary>
        public void Dispose()
        {
            SAFLogger.Log("Dispose");
            if (viewModel != null)
            {
                viewModel.PropertyChanged -= onVMPropertyChanged;
            }
            Vconf.IgnoreKeyChanged(VConfHighContrast, HighContrastChangeCB);
            Vconf.IgnoreKeyChanged(VConfEnlarge, EnlargeChangeCB);
            _delaySetFocusTimer?.Stop();
            _delaySetFocusTimer?.Dispose();
            SAFContentRowUtil.DisposeAndEraseAni(ref _bounceAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _listMoveAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _titlePositionYAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _titlePositionXAni);
            _leftButton?.Dispose();
            _rightButton?.Dispose();
            _list?.Dispose();
            _listTitle?.Dispose();
            _scrollBar?.Dispose();
            _scrollBarShowTimer?.Stop();
            _scrollBarShowTimer?.Dispose();
            _scrollBarDelayShowTimer?.Stop();
            _scrollBarDelayShowTimer?.Dispose();
            _userColor?.Dispose();
            _highContrastOnColor?.Dispose();
            _highContrastOffColor?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Both colors must be given or the call is ignored. The one for the current contrast mode
        /// is applied now, and both are kept for later mode changes.
        /// </summary>
        public void SetTitleColor(Color highContrastOnColor, Color highContrastOffColor)
        {
            if (highContrastOnColor == null || highContrastOffColor == null)
            {
                SAFLogger.Log("highContrastOnColor = " + highContrastOnColor + " highContrastOffColor = " + highContrastOffColor);
            }
            else
            {
                _highContrastOnColor = highContrastOnColor;
                _highContrastOffColor = highContrastOffColor;
                if (_listTitle != null)
                {
                    if (_highContrast)
                    {
                        if (_highContrastOnColor != null)
                        {
                            _listTitle.TextColor = _highContrastOnColor;
                        }
                    }
                    else
                    {
                        if (_highContrastOffColor != null)
                        {
                            _listTitle.TextColor = _highContrastOffColor;
                        }
                    }
                    SetTitleOutLine();
                }
            }
        }

        private void HideSideButton()
        {
            if (_leftButton != null)
            {
                _leftButton.Opacity = 0.0f;
            }
            if (_rightButton != null)
            {
                _rightButton.Opacity = 0.0f;
            }
        }

        /// <summary>
        /// Slides the list to fill the screen at 0 and hides both buttons; item is used only for
        /// logging.
        /// </summary>
        private void FullFillList(View item)
        {
            if (item != null)
            {
                SAFLogger.Log(string.Format("item.ScreenPosition.X = {0}", item.ScreenPosition.X));
            }
            MoveListTo(0, false);
            HideSideButton();
        }

        /// <summary>
        /// Focuses a clamped index without animation, then places the list and buttons for it. A
        /// side button holding focus plays its focus-out first. Example: index -3 becomes 0, and 12
        /// with 9 items becomes 8.
        /// </summary>
        private void DoSetFocusTo(int index)
        {
            var curFocusView = FocusManager.Instance.GetCurrentFocusView();
            if(curFocusView == this) //if current focus is this row, we need to lost focus first before set focus to list.
            {
                switch(_curFocus)
                {
                    case FocusPos.LeftButton:
                        SAFLogger.Log("Focus on LeftButton, now focus out.");
                        _leftButton?.FocusOut();
                        break;
                    case FocusPos.List:
                        break;
                    case FocusPos.RightButton:
                        SAFLogger.Log("Focus on RightButton, now focus out.");
                        _rightButton?.FocusOut();
                        break;
                }
            }

            int itemCount = _list.GetItemCount(0);
            SAFLogger.Log(string.Format("itemCount is {0}", itemCount));
            index = index >= 0 ? index : 0;
            index = index < itemCount ? index : itemCount - 1;
            _list.SetFocusTo(0, index, false);
            if(index != 0 && index != _list.GetItemCount(0)-1)//If focus index is not the first or last item.
            {
                SAFLogger.Log(string.Format("_list.PositionX = {0}", _list.PositionX));
                if(_list.PositionX > 0f) //Right
                {
                    View item = _list.GetLoadedItemView(0, 0) as View;
                    // The list stays shifted right only while the first item sits at or right of
                    // the 81 margin; otherwise it fills the screen.
                    if ( item == null || item.ScreenPosition.X < 81f)
                    {
                        FullFillList(item);
                    }
                    else
                    {
                        SAFLogger.Log("Don't need to move list to 0");
                        if (item != null)
                        {
                            SAFLogger.Log(string.Format("item.ScreenPosition.X = {0}", item.ScreenPosition.X));
                        }

                        if (_hasClearAll || _hasShowAll)
                        {
                            if (_leftButton != null)
                            {
                                _leftButton.Opacity = 1.0f;
                            }
                        }
                        if (_rightButton)
                        {
                            if (_rightButton != null)
                            {
                                _rightButton.Opacity = 0.0f;
                            }
                        }
                    }
                }
                else if(_list.PositionX < 0f)//Left
                {
                    View item = _list.GetLoadedItemView(0, _list.GetItemCount(0)-1) as View;
                    Size size = _selfBridge.GetNormalSize(0, _list.GetItemCount(0)-1);
                    // Shifted left, the list stays only if the last item ends within 1839 (1920
                    // minus 81); otherwise it fills the screen.
                    if ( item == null || (size != null && ((item.ScreenPosition.X + size.Width) > (1920 - 81))))
                    {
                        FullFillList(item);
                    }
                    else
                    {
                        SAFLogger.Log("Don't need to move list to 0");
                        if (_hasShowAll)
                        {
                            if (_rightButton != null)
                            {
                                _rightButton.Opacity = 1.0f;
                            }
                        }
                        if (_leftButton != null)
                        {
                            _leftButton.Opacity = 0.0f;
                        }
                    }
                }
                else
                {
                    SAFLogger.Log("Only hide side button.");
                    HideSideButton();
                }
                        
            }
            // The row claims focus after the list focus is set, so keys reach HandlKey for this
            // item.
            _curFocus = FocusPos.List;

            if(FocusManager.Instance.GetCurrentFocusView() != this)
            {
                FocusManager.Instance.SetCurrentFocusView(this);
            }
        }

        /// <summary>
        /// Public entry for focusing an item. Without a list or display bridge it does nothing;
        /// otherwise it waits for layout through the 300 ms timer or focuses at once.
        /// </summary>
        public void SetFocusTo(int index)
        {
            SAFLogger.Log(string.Format("SetFocusTo {0}", index));
            if (_list == null)
            {
                SAFLogger.Log("_list is null");
                return;
            }
            if (_selfBridge == null)
            {
                SAFLogger.Log("_selfBridge is null");
                return;
            }
            
            //If every loaded item is still at screen X 0, the list layout is not updated yet, so delay setting focus until it is.
            //Any focus set before the list finishes layout would be cleared by the list.
            bool positionReady = true;
            for(int i = 0; i < _list.GetItemCount(0); i++)
            {
                View itemView = _list.GetLoadedItemView(0, i) as View;
                if(itemView != null)
                {
                    if(itemView.ScreenPosition.X != 0)
                    {
                        positionReady = false;
                        break;
                    }
                    else
                    {
                        SAFLogger.Log(string.Format("{0}'s ScreenPosition.X = {1}", i, itemView.ScreenPosition.X));
                    }
                }
            }

            // A repeated call while waiting restarts the timer and keeps only the latest index.
            if(positionReady)
            {
                SAFLogger.Log("need to delay set focus.");
                
                _delaySetFocusTimer.Stop();
                _delaySetFocusIndex = index;
                _delaySetFocusTimer.Start();
            }
            else
            {
                DoSetFocusTo(index);
            }
        }
    }
}
