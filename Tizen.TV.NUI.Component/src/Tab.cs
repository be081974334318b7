using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{

    /// <summary>
    /// Tab is a container to show the group of contents by changing tab on the header sections.\n
    /// Tab which consists with the header and contents page view,it attaches header layout to dock UI enum in order to align top,bottom,left or right.\n
    /// The content page placement align with header layout direction opposite to each other.\n
    /// It has mainly three states normal,focused,selected and contents view to align with Tab header.\n
    /// When user presses left/right(headerContentPlacement is top/bottom) or up/down(headerContentPlacement is left/right) key fo move and set focus on header layout then it changes state
    /// of header from normal to focused,the contents view also changes state from invisible to visible mode.\n
    /// When user presses enter key on any item of header layout then it changes header state to select,the contents view also visible mode.\n
    /// When user presses left/right(headerContentPlacement is top/bottom) or up/down(headerContentPlacement is left/right) key fo move and set focus on header layout then it changes state
    /// previous header focused state to normal and current item state focused,the contents view also changes state from visible to invisible mode.\n
    /// </summary>
    public class Tab : Control
    {
        /// <summary>
        /// Tab emits state change events when Normal,Focused and Selected the corresponding Tab view occurred.
        /// </summary>
        /// <since_tizen>4</since_tizen>
        public event EventHandler<StateChangedEventArgs> StateChangedEvent
        {
            add
            {
                stateChangedHandler += value;
            }
            remove
            {
                stateChangedHandler -= value;
            }
        }

        /// <summary>
        /// Tab emits state change events when Normal,Focused and Selected the corresponding Tab view occurred.
        /// </summary>
        /// <param name="sender">Sender HeaderContentView Event</param>
        /// <param name="e">ListEventArgs EventArgs</param>
        /// <since_tizen>4</since_tizen>
        public event EventHandler<TabItemSelectionChangeEventArgs> TabItemSelectionChangedEvent
        {
            add
            {
                tabItemSelectionChangeHandler += value;
            }
            remove
            {
                tabItemSelectionChangeHandler -= value;
            }
        }

        /// <summary>
        /// Accessor of Tab item count.
        /// </summary>
        public int TabItemCount
        {
            get
            {
                if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
                {
                    return headerContentLinearBridge.GetItemCount(0);
                }
                else
                {
                    return headerContentListBridge.GetCount();
                }
            }
        }

        /// <summary>
        /// Accessor of Tab headerContentPlacement.
        /// </summary>
        /// <since_tizen>4</since_tizen>
        public Dock HeaderContentPlacement
        {
            get
            {
                return headerContentPlacement;
            }
            set
            {
                // The UX spec considers only Top and Left.
                if (value == Dock.Right || value == Dock.Bottom)
                {
                    new NotImplementedException("SELTARIX UX spec doesn't consider Dock.Right, Dock.Bottom property");
                }
                headerContentPlacement = value;
            }
        }

        /// <summary>
        /// Accessor of Tab headerContentRatioSize.
        /// </summary>
        /// <since_tizen>4</since_tizen>
        public float HeaderContentRatioSize
        {
            get
            {
                return headerContentRatioSize;
            }
            set
            {
                headerContentRatioSize = value;
            }
        }

        /// <summary>
        /// Accessor of Tab headersize.
        /// </summary>
        /// <since_tizen>4</since_tizen>
        public Size2D HeaderSize
        {
            get
            {
                return headerSize;
            }
            set
            {
                headerSize = value;
            }
        }

        /// <summary>
        /// Accessor of Tab focusItemIndex.
        /// </summary>
        /// <since_tizen>4</since_tizen>
        public int FocusItemIndex
        {
            get
            {
                if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
                {
                    if (headerContentLinearView == null)
                    {
                        // -1 is returned while the header view has not been built.
                        return -1;
                    }
                    int group = 0;
                    int item = 0;
                    headerContentLinearView.GetFocusItemIndex(out group, out item);
                    return item;
                }
                else
                {
                    if (headerContentListView == null)
                    {
                        return -1;
                    }
                    return headerContentListView.FocusItemIndex;
                }
            }
            set
            {
                // The value is stored even when no view exists yet, so it can be applied once the
                // view is built.
                focusItemIndex = value;
                if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
                {
                    if (headerContentLinearView == null)
                    {
                        return;
                    }
                    headerContentLinearView.SetCurFocusIndex(0, focusItemIndex);
                }
                else
                {
                    if (headerContentListView == null)
                    {
                        return;
                    }
                    headerContentListView.FocusItemIndex = focusItemIndex;
                }
            }
        }

        /// <summary>
        /// Accessor of Tab view at index.
        /// </summary>
        /// <param name="index">Index of content page container list</param>
        /// <returns>View contents displayed inside Container or align with Header</returns>
        /// <since_tizen>4</since_tizen>
        public View GetTabItemContentPageAt(int index)
        {
            if (index < 0 || index >= contentPageList.Count)
            {
                return null;
            }
            return contentPageList[index];
        }

        /// <summary>
        /// Accessor of Tab autoChangeFocusedStateToSelectedState.
        /// </summary>
        /// <since_tizen>4</since_tizen>
        public bool AutoChangeFocusedStateToSelectedState
        {
            get
            {
                return autoChangeFocusedStateToSelectedState;
            }
            set
            {
                autoChangeFocusedStateToSelectedState = value;
            }
        }

        /// <summary>
        /// Include Tab style,states,animating view,tab attribute,other attributes inherit with View attributes or explicitly extended with new attributes.
        /// In the Tab attribute class,there are DockUI,Default enum values available.
        /// In attribute it has HeaderContentPlacement mainly decides where the header attaches.e.g If header attaches top then by default the contents page view attaches bottom.
        /// HeaderContentRatioSize between 0.0 to 1.0.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            internal ImageAttributes[] HeaderBackgroundAttrs = new ImageAttributes[(int)States.StateAll];
            internal TextAttributes[] HeaderTextAttrs = new TextAttributes[(int)States.StateAll];
            internal ImageAttributes[] HeaderIconAttrs = new ImageAttributes[(int)States.StateAll];
            /// <summary>
            /// Tab Header Content Placement attribute.
            /// </summary>
            public Dock HeaderContentPlacement;
            /// <summary>
            /// Tab Header Content Ratio Size.
            /// </summary>
            public float HeaderContentRatioSize;
            /// <summary>
            /// Tab Header size attribute.
            /// </summary>
            public Size2D HeaderSize = null;
            /// <summary>
            ///  Tab normal state background color attribute.
            /// </summary>
            public Color HeaderColor = null;
            /// <summary>
            ///  Tab selected state background color attribute
            /// </summary>
            public Color HeaderSelectedColor = null;
            /// <summary>
            /// Tab Attribute constructor.
            /// </summary>
            public Attributes() : base()
            {
            }
            /// <summary>
            /// Copy constructor of Tab Atrribute.
            /// <param name="attribute">Optional Attributes required to shallow copy of new object</param>
            /// </summary>
            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                // Each per-state entry is cloned as well, so the copy shares no attribute objects
                // with the source.
                if (attrs.HeaderBackgroundAttrs != null)
                {
                    HeaderBackgroundAttrs = attrs.HeaderBackgroundAttrs.Clone() as ImageAttributes[];
                    if (HeaderBackgroundAttrs != null)
                    {
                        for (int i = 0; i < (int)(States.StateAll); i++)
                        {
                            HeaderBackgroundAttrs[i] = attrs.HeaderBackgroundAttrs[i]?.Clone() as ImageAttributes;
                        }
                    }
                }
                if (attrs.HeaderTextAttrs != null)
                {
                    HeaderTextAttrs = attrs.HeaderTextAttrs.Clone() as TextAttributes[];
                    if (HeaderTextAttrs != null)
                    {
                        for (int i = 0; i < (int)(States.StateAll); i++)
                        {
                            HeaderTextAttrs[i] = attrs.HeaderTextAttrs[i]?.Clone() as TextAttributes;
                        }
                    }
                }
                if (attrs.HeaderIconAttrs != null)
                {
                    HeaderIconAttrs = attrs.HeaderIconAttrs.Clone() as ImageAttributes[];
                    if (HeaderIconAttrs != null)
                    {
                        for (int i = 0; i < (int)(States.StateAll); i++)
                        {
                            HeaderIconAttrs[i] = attrs.HeaderIconAttrs[i]?.Clone() as ImageAttributes;
                        }
                    }
                }
                if (attrs.HeaderSize != null)
                {
                    HeaderSize = new Size2D(attrs.HeaderSize.Width, attrs.HeaderSize.Height);
                }

                if (attrs.HeaderColor != null)
                {
                    HeaderColor = new Color(attrs.HeaderColor.R, attrs.HeaderColor.G, attrs.HeaderColor.B, attrs.HeaderColor.A);
                }

                if (attrs.HeaderSelectedColor != null)
                {
                    HeaderSelectedColor = new Color(attrs.HeaderSelectedColor.R, attrs.HeaderSelectedColor.G, attrs.HeaderSelectedColor.B, attrs.HeaderSelectedColor.A);
                }
                // Placement and ratio are plain values and are copied directly.
                HeaderContentPlacement = attrs.HeaderContentPlacement;
                HeaderContentRatioSize = attrs.HeaderContentRatioSize;
            }

            /// <summary>
            /// Create clone of Tab Attributes.Call to clone returns with new Tab Attribute object,but members will point to copied object.
            /// </summary>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /////////////////////  Tab public nested class ///////////////

        /// <summary>
        /// TabItemData class should be used in conjunction of headerContentLinearBridge/headerContentListBridge which acts as type T parameter in LinearBridge<T>/ListBridge<T>.
        /// It mainly holds the Text,IconURL,Index members of TabList.
        /// </summary>
        public class TabItemData
        {
            /// <summary>
            ///  Tab Item Data class copy constructor.
            ///  <param name="tabItem">Tab Item Data class object to be copied into new object</param>
            /// </summary>
            public TabItemData(TabItemData tabItem)
            {
                Text = tabItem.Text;
                IconURL = tabItem.IconURL;
                // A copy starts with no index; Index is set when the item is selected or styled.
                Index = -1;
                VoiceText = tabItem.VoiceText;
            }
            /// <summary>
            ///  Tab Item Data class constructor.
            ///  <param name="text">Optional Text property to be assigned on Item View.By default assigned to null</param>
            ///  <param name="iconURL">Optional IconURL points to the Icon image with path.By default assigned to empty string</param>
            /// </summary>
            public TabItemData(string text = null, string iconURL = "", string voiceText = "")
            {
                Text = text;
                IconURL = iconURL;
                Index = -1;
                VoiceText = voiceText;
            }
            /// <summary>
            /// Accessor of Tab Item Data text
            /// </summary>
            public string Text
            {
                get;
                set;
            }

            /// <summary>
            /// Accessor of Tab Item Data VoiceText
            /// </summary>
            public string VoiceText
            {
                get;
                set;
            }
            /// <summary>
            ///  Accessor of Tab Item Data iconURL
            /// </summary>
            public string IconURL
            {
                get;
                set;
            }
            /// <summary>
            ///  Accessor of Tab Item Data index
            /// </summary>
            public int Index
            {
                get;
                set;
            }
        }

        /// <summary>
        /// HeaderContentData mainly used to hold the TabItemData,BackgroundColor,Selected member data which will be holding the Header layout data.
        /// </summary>
        private class HeaderContentData : TabItemData
        {
            /// <summary>
            /// Accessor of Tab Header itemAttrs
            /// </summary>
            public Attributes TabItemAttrs
            {
                get;
                set;
            }
            /// <summary>
            /// Accessor of Tab Header BackgroundColor
            /// </summary>
            public Color BackgroundColor
            {
                get;
                set;
            }
            /// <summary>
            ///  Accessor of Tab HeaderContentData Selected
            /// </summary>
            public bool Selected
            {
                get;
                set;
            }
            /// <summary>
            /// HeaderContentData class constructor.
            /// <param name="tabItemData">TabItemData class reference to hold the tabbar headerlist items</param>
            /// </summary>
            public HeaderContentData(TabItemData tabItemData) : base(null, "", "")
            {
                Text = tabItemData.Text;
                IconURL = tabItemData.IconURL;
                Index = tabItemData.Index;
                // Null voice text becomes an empty string, so the empty-string fallback to Text
                // applies.
                VoiceText = tabItemData.VoiceText ?? "";
                Selected = false;
                TabItemAttrs = null;
                BackgroundColor = null;
            }
        }

        /// <summary>
        /// StateChangedEventArgs mainly used to hold the PreviousState,CurrentState member data for the event handler.
        /// </summary>
        public class StateChangedEventArgs : EventArgs
        {
            private States previousState;
            private States currentState;
            /// <summary>
            /// Accessor of Tab Header CurrentState
            /// </summary>
            public States CurrentState
            {
                get
                {
                    return currentState;
                }
            }
            /// <summary>
            /// Accessor of Tab Header PreviousState
            /// </summary>
            public States PreviousState
            {
                get
                {
                    return previousState;
                }
            }
            /// <summary>
            /// StateChangedEventArgs class constructor.
            /// <param name="previousState">States enum contains previous value of Normal,Focused,Selected state </param>
            /// <param name="currentState">States enum contains current value of Normal,Focused,Selected state</param>
            /// </summary>
            public StateChangedEventArgs(States previousState, States currentState)
            {
                this.previousState = previousState;
                this.currentState = currentState;
            }

        }

        /// <summary>
        /// TabItemSelectionChangeEventArgs mainly used to hold the selectedTabItem, unselectedTabItem member data for the event handler.
        /// </summary>
        public class TabItemSelectionChangeEventArgs : EventArgs
        {
            private TabItemData selectedTabItem;
            private TabItemData unselectedTabItem;
            /// <summary>
            /// Accessor of Tab selectedTabItem
            /// </summary>
            public TabItemData SelectedTabItem
            {
                get
                {
                    return selectedTabItem;
                }
            }
            /// <summary>
            /// Accessor of Tab unselectedTabItem
            /// </summary>
            public TabItemData UnselectedTabItem
            {
                get
                {
                    return unselectedTabItem;
                }
            }
            /// <summary>
            /// TabItemSelectionChangeEventArgs class constructor.
            /// <param name="selectedTabItem">Selected TabItemData parameter</param>
            /// <param name="unselectedTabItem">Unselected TabItemData parameter</param>
            /// </summary>
            public TabItemSelectionChangeEventArgs(TabItemData selectedTabItem, TabItemData unselectedTabItem)
            {
                this.selectedTabItem = selectedTabItem;
                this.unselectedTabItem = unselectedTabItem;
            }
        }

        /// <summary>
        /// HeaderContentLinearBridge mainly used to holding the HeaderContentData objects which implements Bridge Patten's Concrete Behaviour
        ///  holds the Item View and aligns with LinearView scenario.
        /// </summary>
        private class HeaderContentLinearBridge : LinearBridge
        {
            /// <summary>
            /// HeaderContentLinearBridge class constructor.
            /// <param name="objects">Multiple list of objects that represent the linear horizontal and vertical view of items it creates linear list objects.</param>
            /// </summary>
            public HeaderContentLinearBridge(List<List<Object>> objects) : base(objects)
            {
            }
            /// <summary>
            /// HeaderContentLinearBridge class constructor.
            /// <param name="objects">Single list of objects that represent the list view items.</param>
            /// </summary>
            public HeaderContentLinearBridge(List<object> objects) : base(objects)
            {
            }

            /// <summary>
            /// HeaderContentLinearBridge GertItemView.
            /// <param name="groupIndex">Multiple list of objects has groupIndex which helps to identify horizontal or vertical view listview type</param>
            /// <param name="itemIndex">List of objects has groupIndex which helps to identify listview item index.</param>
            /// </summary>
            public override View GetItemView(int groupIndex, int itemIndex)
            {
                object data = GetData(itemIndex, groupIndex);
                Control LinearHeaderContent = null;

                // There is only one type for data.
                LinearHeaderContent = new HeaderContentItemView(data);

                // deliver voiceover text to label
                var itemData = data as HeaderContentData;
                if (itemData != null && LinearHeaderContent != null)
                {
                    // An empty VoiceText falls back to the visible text, so voice output always
                    // has something to read.
                    LinearHeaderContent.VoiceTexts = new string[] { itemData.VoiceText == "" ? itemData.Text : itemData.VoiceText };
                    TNLog.I("GetItemView VoiceText = " + LinearHeaderContent.VoiceTexts);
                }
                return LinearHeaderContent;
            }
            /// <summary>
            /// HeaderContentLinearBridge UpdateItem.
            /// <param name="groupIndex">Multiple list of objects has groupIndex which helps to identify horizontal or vertical view listview type</param>
            /// <param name="itemIndex">List of objects has groupIndex which helps to identify listview item index.</param>
            /// <param name="view">Constructed views to be added in content page passed as parameter</param>
            /// </summary>
            public override void UpdateItem(int groupIndex, int itemIndex, View view)
            {
                int viewType = GetItemType(groupIndex, itemIndex);
                if (viewType == 0)
                {
                    (view as HeaderContentItemView)?.UpdateItem(this, groupIndex, itemIndex);
                }

                var data = GetData(itemIndex, groupIndex) as HeaderContentData;
                if (data != null && ((view as Control) != null))
                {
                    (view as Control).VoiceTexts = new string[] { data.VoiceText == "" ? data.Text : data.VoiceText };
                    TNLog.I("UpdateItem VoiceText = " + (view as Control).VoiceTexts);
                }
            }
            /// <summary>
            /// HeaderContentLinearBridge FocusChange.
            /// <param name="groupIndex">Multiple list of objects has groupIndex which helps to identify horizontal or vertical view listview type</param>
            /// <param name="itemIndex">List of objects has groupIndex which helps to identify listview item index.</param>
            /// <param name="view">Constructed views to be added in content page passed as parameter</param>
            /// <param name="flagFocused">Item focused true or false</param>
            /// <param name="bSelected">Item selected true or false</param>
            /// </summary>
            public override void FocusChange(int groupIndex, int itemIndex, View view, bool flagFocused, bool bSelected = false)
            {
                (view as HeaderContentItemView)?.FocusChange(this, groupIndex, itemIndex, flagFocused);
            }
            /// <summary>
            /// HeaderContentLinearBridge UnloadItem.
            /// <param name="groupIndex">Multiple list of objects has groupIndex which helps to identify horizontal or vertical view listview type</param>
            /// <param name="itemIndex">List of objects has groupIndex which helps to identify listview item index.</param>
            /// <param name="view">Constructed views to be added in content page passed as parameter</param>
            /// </summary>
            public override void UnloadItem(int groupIndex, int itemIndex, View view)
            {
                int viewType = GetItemType(groupIndex, itemIndex);
                UnloadItemByViewType(viewType, view);
            }

            /// <summary>
            /// HeaderContentLinearBridge UnloadItemByViewType.
            /// <param name="viewType">View type passed to unload the item specifically</param>
            /// <param name="view">Constructed views to be added in content page passed as parameter</param>
            /// </summary>
            public override void UnloadItemByViewType(int viewType, View view)
            {
                if (viewType == 0)
                {
                    (view as HeaderContentItemView)?.UnloadItem();
                }
            }

            /// <summary>
            /// HeaderContentLinearBridge GetNormalSize.
            /// <param name="groupIndex">Multiple list of objects has groupIndex which helps to identify horizontal or vertical view listview type</param>
            /// <param name="itemIndex">List of objects has groupIndex which helps to identify listview item index.</param>
            /// Linear List View will call this method to get the normal Size of the View to be added.
            /// </summary>
            public override Size GetNormalSize(int groupIndex, int itemIndex)
            {
                var data = GetData(itemIndex, groupIndex) as HeaderContentData;
                if (data != null)
                {
                    // Every header reports the size stored in its own attributes.
                    return new Size(data.TabItemAttrs.HeaderSize.Width, data.TabItemAttrs.HeaderSize.Height, 0.0f);
                }
                return new Size(0, 0, 0.0f);
            }

            /// <summary>
            /// HeaderContentLinearBridge GetFocusedSize.
            /// <param name="groupIndex">Multiple list of objects has groupIndex which helps to identify horizontal or vertical view listview type</param>
            /// <param name="itemIndex">List of objects has groupIndex which helps to identify listview item index.</param>
            /// Linear List View will call this method to get the Focused Size of the View to be added to bring the zoom in or out effect.
            /// </summary>
            public override Size GetFocusedSize(int groupIndex, int itemIndex)
            {
                var data = GetData(itemIndex, groupIndex) as HeaderContentData;
                if (data != null)
                {
                    // Focused size is the header size times 1.08. Example: 200x80 becomes
                    // 216x86.4.
                    return new Size((data.TabItemAttrs.HeaderSize.Width * acceleratorItemFocusRatio), (data.TabItemAttrs.HeaderSize.Height * (acceleratorItemFocusRatio)), 0.0f);
                }
                return new Size(0, 0, 0.0f);
            }

            /// <summary>
            /// HeaderContentLinearBridge GetSelectedSize.
            /// <param name="groupIndex">Multiple list of objects has groupIndex which helps to identify horizontal or vertical view listview type</param>
            /// <param name="itemIndex">List of objects has groupIndex which helps to identify listview item index.</param>
            /// Linear List View will call this method to get the selected Size of the View to be added 
            /// to bring the zoom in or out effect.
            /// </summary>
            public override Size GetSelectedSize(int groupIndex, int itemIndex)
            {
                var data = GetData(itemIndex, groupIndex) as HeaderContentData;
                if (data != null)
                {
                    return new Size((data.TabItemAttrs.HeaderSize.Width * acceleratorItemSelectRatio), (data.TabItemAttrs.HeaderSize.Height * acceleratorItemSelectRatio), 0.0f);
                }
                return new Size(0, 0, 0.0f);
            }

            /// <summary>
            /// HeaderContentLinearBridge GetItemTypeCount.
            /// Linear List View will call this method to get the View Type.
            /// </summary>
            public override int GetItemTypeCount()
            {
                return 2;
            }
        }

        /// <summary>
        /// HeaderContentListBridge mainly used to holding the HeaderContentData objects which implements Bridge Patten's Concrete Behaviour
        ///  holds the Item View and aligns with ListView scenario.
        /// </summary>
        private class HeaderContentListBridge : ListBridge
        {
            /// <summary>
            /// HeaderContentListBridge class constructor.
            /// <param name="objects">Multiple list of objects that represent the grid row,column view of items view it creates grid objects.</param>
            /// </summary>
            public HeaderContentListBridge(List<Object> objects) : base(objects)
            {
            }

            /// <summary>
            /// HeaderContentListBridge GertItemView.
            /// <param name="index">List of objects has index which helps to identify listview item index.</param>
            /// </summary>
            public override View GetItemView(int index)
            {
                Object data = GetData(index);
                Control LinearHeaderContent = new HeaderContentItemView(data);

                // deliver voiceover text to label
                var itemData = GetData(index) as HeaderContentData;
                if (itemData != null && LinearHeaderContent != null)
                {
                    LinearHeaderContent.VoiceTexts = new string[] { itemData.VoiceText == "" ? itemData.Text : itemData.VoiceText };
                    TNLog.I("GetItemView VoiceText = " + LinearHeaderContent.VoiceTexts);
                }
                return LinearHeaderContent;
            }
            /// <summary>
            /// HeaderContentListBridge GetItemHeight.
            /// <param name="index">Get the item height of list using listview index</param>
            /// </summary>
            public override int GetItemHeight(int index)
            {
                // 80 is used when the data is not a HeaderContentData.
                int itemHeight = 80;
                var data = GetData(index) as HeaderContentData;
                if (data != null)
                {
                    itemHeight = data.TabItemAttrs.HeaderSize.Height;
                }
                return itemHeight;
            }
            /// <summary>
            /// HeaderContentListBridge UpdateItem.
            /// <param name="index">List of objects has index which helps to identify listview item index.</param>
            /// <param name="view">Constructed views to be added in content page passed as parameter</param>
            /// </summary>
            public override void UpdateItem(int index, View view)
            {
                (view as HeaderContentItemView)?.UpdateItem(this, 0, index);

                var data = GetData(index) as HeaderContentData;
                if (data != null && ((view as Control) != null))
                {
                    (view as Control).VoiceTexts = new string[] { data.VoiceText == "" ? data.Text : data.VoiceText };
                    TNLog.I("UpdateItem VoiceText = " + (view as Control).VoiceTexts);
                }
            }
            /// <summary>
            /// HeaderContentListBridge FocusChange.
            /// <param name="index">List of objects has index which helps to identify listview item index.</param>
            /// <param name="view">Constructed views to be added in content page passed as parameter</param>
            /// <param name="flagFocused">Item focused true or false</param>
            /// </summary>
            public override void FocusChange(int index, View view, bool flagFocused)
            {
                (view as HeaderContentItemView)?.FocusChange(this, 0, index, flagFocused);
            }
            /// <summary>
            /// HeaderContentListBridge UnloadItem.
            /// <param name="index">List of objects has index which helps to identify listview item index.</param>
            /// <param name="view">Constructed views to be added in content page passed as parameter</param>
            /// </summary>
            public override void UnloadItem(int index, View view)
            {
                if (view != null)
                {
                    view.Dispose();
                }
            }
            /// <summary>
            /// HeaderContentListBridge UnloadItemByViewType.
            /// <param name="viewType">View type passed to unload the item specifically</param>
            /// <param name="view">Constructed views to be added in content page passed as parameter</param>
            /// </summary>
            public override void UnloadItemByViewType(int viewType, View view)
            {
                if (view != null)
                {
                    view.Dispose();
                }
            }

        }

        /// <summary>
        /// The state constants for Tab.
        /// </summary>
        public enum States
        {
            /// <summary>
            /// Represents a Tab view normal state.
            /// </summary>
            Normal = 0,
            /// <summary>
            /// Represents a Focused state
            /// </summary>
            Focused,
            /// <summary>
            ///  Represents a Selected state.
            /// </summary>
            Selected,
            /// <summary>
            /// StateAll represents total number members of enum
            /// </summary>
            StateAll
        }

        /// <summary>
        /// HeaderContentItemView holds the background image, text label and icon image of a header item.
        /// </summary>
        private class HeaderContentItemView : Control
        {
            private Tizen.NUI.BaseComponents.ImageView imageView;
            private Tizen.NUI.BaseComponents.TextLabel textView;
            private Tizen.NUI.BaseComponents.ImageView headerIconImage;
            private States currentState = States.Normal;

            /// <summary>
            /// HeaderContentItemView class data:object
            /// </summary>
            public HeaderContentItemView(object data)
            {
                var itemData = data as HeaderContentData;
                if (itemData == null)
                {
                    return;
                }
                LoadItem(data);
            }

            private void LoadItem(object data)
            {
                imageView = new Tizen.NUI.BaseComponents.ImageView();
                imageView.Hide();
                Add(imageView);

                textView = new Tizen.NUI.BaseComponents.TextLabel();
                textView.MatchSystemLanguageDirection = true;
                Add(textView);

                headerIconImage = new Tizen.NUI.BaseComponents.ImageView();
                Add(headerIconImage);

                Update(data as HeaderContentData);
            }

            /// <summary>
            /// HeaderContentItemView UnloadItem.
            /// Unload Item will effectively removes all the children views from HeaderContentView and dispose those objects.
            /// </summary>
            public void UnloadItem()
            {
                if (imageView != null)
                {
                    Remove(imageView);
                    imageView.Dispose();
                    imageView = null;
                }

                if (textView != null)
                {
                    Remove(textView);
                    textView.Dispose();
                    textView = null;
                }

                if (headerIconImage != null)
                {
                    Remove(headerIconImage);
                    headerIconImage.Dispose();
                    headerIconImage = null;
                }
                // The item view disposes itself after its children have been removed and disposed.
                base.Dispose();//TabList item base is View which IDisposable.
            }
            /// <summary>
            /// HeaderContentItemView UpdateItem.
            /// <param name="bridge">LinearBridge object to handle linear scenario</param>
            /// <param name="groupIndex">groupIndex identifies the Item view group in linear view</param>
            /// <param name="itemIndex">ItemIndex identifies the Item view item index in linear view</param>
            /// </summary>
            public void UpdateItem(LinearBridge bridge, int groupIndex, int itemIndex)
            {
                HeaderContentData itemData = bridge.GetData(itemIndex, groupIndex) as HeaderContentData;
                Update(itemData);
            }
            /// <summary>
            /// HeaderContentItemView UpdateItem.
            /// <param name="bridge">ListBridge object to handle list scenario</param>
            /// <param name="groupIndex">groupIndex identifies the Item view group in linear view</param>
            /// <param name="itemIndex">ItemIndex identifies the Item view item index in linear view</param>
            /// </summary>
            public void UpdateItem(ListBridge bridge, int groupIndex, int itemIndex)
            {
                HeaderContentData itemData = bridge.GetData(itemIndex) as HeaderContentData;
                Update(itemData);
            }
            /// <summary>
            /// HeaderContentItemView Update.
            /// <param name="itemData">HeaderContentData itemData holds the data to be display in header item view</param>
            /// </summary>
            private void Update(HeaderContentData itemData)
            {
                if (itemData == null)
                {
                    return;
                }
                textView.Text = itemData.Text;
                headerIconImage.ResourceUrl = itemData.IconURL;

                // While focused, the background is transparent and the focused-state attributes
                // apply. Otherwise the state comes from Selected.
                if (currentState == States.Focused)
                {
                    BackgroundColor = new Color(0, 0, 0, 0);
                }
                else
                {
                    currentState = (itemData.Selected == true) ? States.Selected : States.Normal;
                    BackgroundColor = itemData.BackgroundColor;
                }

                var itemAttributes = itemData.TabItemAttrs;
                if (itemAttributes == null)
                {
                    return;
                }
                // currentState indexes the per-state arrays. Its value is always Normal, Focused
                // or Selected, which is below StateAll.
                if (itemAttributes.HeaderBackgroundAttrs[(int)currentState] != null)
                {
                    Control.ApplyAttributes(imageView, itemAttributes.HeaderBackgroundAttrs[(int)currentState]);
                }

                if (itemAttributes.HeaderTextAttrs[(int)currentState] != null)
                {
                    Control.ApplyAttributes(textView, itemAttributes.HeaderTextAttrs[(int)currentState]);
                }

                if (itemAttributes.HeaderIconAttrs[(int)currentState] != null)
                {
                    Control.ApplyAttributes(headerIconImage, itemAttributes.HeaderIconAttrs[(int)currentState]);
                }

            }
            /// <summary>
            /// HeaderContentItemView FocusChange.
            /// <param name="bridge">LinearBridge object to handle linear scenario</param>
            /// <param name="groupIndex">groupIndex identifies the Item view group in linear view</param>
            /// <param name="itemIndex">ItemIndex identifies the Item view item index in linear view</param>
            /// <param name="flagFocused">flagFocused states item focused or not</param>
            /// </summary>
            public void FocusChange(LinearBridge bridge, int groupIndex, int itemIndex, bool flagFocused)
            {
                if (bridge == null)
                {
                    return;
                }
                HeaderContentData itemData = bridge.GetData(itemIndex, groupIndex) as HeaderContentData;
                FocusChange(itemData, flagFocused);
            }
            /// <summary>
            /// HeaderContentItemView FocusChange.
            /// <param name="bridge">ListBridge object to handle List scenario</param>
            /// <param name="groupIndex">groupIndex identifies the Item view group in linear view</param>
            /// <param name="itemIndex">ItemIndex identifies the Item view item index in linear view</param>
            /// <param name="flagFocused">flagFocused states item focused or not</param>
            /// </summary>
            public void FocusChange(ListBridge bridge, int groupIndex, int itemIndex, bool flagFocused)
            {
                if (bridge == null)
                {
                    return;
                }
                HeaderContentData itemData = bridge.GetData(itemIndex) as HeaderContentData;
                FocusChange(itemData, flagFocused);
            }
            /// <summary>
            /// HeaderContentItemView FocusChange.
            /// <param name="itemData">HeaderContentData itemData holds the updated data that will be whether show or hide the image</param>
            /// <param name="flagFocused">flagFocused states item focused or not</param>
            /// </summary>
            private void FocusChange(HeaderContentData itemData, bool flagFocused)
            {
                if (itemData == null)
                {
                    return;
                }

                // The background image is shown only in the focused state.
                if (flagFocused == true)
                {
                    currentState = States.Focused;
                    imageView.Show();
                }
                else
                {
                    currentState = (itemData.Selected == true) ? States.Selected : States.Normal;
                    imageView.Hide();
                }

                Update(itemData);
            }
            /// <summary>
            /// Accessor of the header background image view
            /// </summary>
            public Tizen.NUI.BaseComponents.ImageView ImageView
            {
                get
                {
                    return imageView;
                }
                set
                {
                    imageView = value;
                }
            }
            /// <summary>
            /// Accessor of the header icon image view
            /// </summary>
            public Tizen.NUI.BaseComponents.ImageView HeaderIconImage
            {
                get
                {
                    return headerIconImage;
                }
                set
                {
                    headerIconImage = value;
                }
            }
        }

        /// <summary>
        /// The focused header is scaled 1.08 times and the selected one stays at 1.00. CenterAlign
        /// and the linear padding reserve room from the focus ratio.
        /// </summary>
        private static readonly float acceleratorItemFocusRatio = 1.08f;
        private static readonly float acceleratorItemSelectRatio = 1.00f;

        private Color headerColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        private Color headerSelectedColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        private float headerContentRatioSize;
        private Dock headerContentPlacement;
        private Position2D contentPagePos;
        private Size2D contentPageSize;
        private Size2D headerSize;
        private List<object> headerContentDataList;
        private List<View> contentPageList;
        private LinearView headerContentLinearView;
        private ListView headerContentListView;
        private LinearBridge headerContentLinearBridge;
        private ListBridge headerContentListBridge;
        /// <summary>
        /// -1 means no focus index has been requested. OnUpdate applies a requested index once the
        /// header view exists.
        /// </summary>
        private int focusItemIndex = -1;
        private int selectedTabItemIndex;
        private int selectedTabItemPreviousIndex;
        private bool autoChangeFocusedStateToSelectedState = false;
        private UIDirection uiDirection = UIDirection.LTR;
        private EventHandler<StateChangedEventArgs> stateChangedHandler;
        private EventHandler<TabItemSelectionChangeEventArgs> tabItemSelectionChangeHandler;
        /// <summary>
        /// Tab consturctor takes attribute
        /// <param name="attr">Tab optional attribute</param>
        /// </summary>
        public Tab(Attributes attr = null) : base(attr, "Tab")
        {
            // Initialize always runs. When attributes are given, their placement is applied first.
            if (attr != null)
            {
                // The placement must be set before Initialize, because it decides whether a linear
                // or a list bridge is built.
                HeaderContentPlacement = attr.HeaderContentPlacement;
            }
            Initialize();
        }
        /// <summary>
        /// Tab consturctor takes Dock enum and style
        /// <param name="headerContentPlacement">Dock enum contents Left,Top,Right and Bottom values</param>
        /// <param name="style">style directs to the StyleManager to get style</param>
        /// </summary>
        public Tab(Dock headerContentPlacement, string style) : base(style)
        {
            HeaderContentPlacement = headerContentPlacement;
            Initialize();
        }
        private void Initialize()
        {
            headerContentDataList = new List<object>();
            // Top/Bottom use the linear bridge and Left/Right use the list bridge. Every placement
            // check in this class must follow the same split.
            if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
            {
                // The bridge wraps headerContentDataList itself. OnUpdate later indexes that list
                // directly, expecting the same order as the bridge.
                headerContentLinearBridge = new HeaderContentLinearBridge(headerContentDataList);
            }
            else
            {
                headerContentListBridge = new HeaderContentListBridge(headerContentDataList);
            }
            contentPageSize = new Size2D();
            contentPagePos = new Position2D();
            contentPageList = new List<View>();
            ParentOrigin = ParentOrigin.TopLeft;
            PivotPoint = PivotPoint.TopLeft;
            Focusable = true;
            // -1 means no tab has been selected yet. The range checks in SelectTabItem skip both
            // the show and the hide steps while it holds.
            selectedTabItemIndex = -1;
            selectedTabItemPreviousIndex = -1;
            ClippingMode = ClippingModeType.ClipToBoundingBox;
            // The handler is removed again in Dispose, before the child views are disposed.
            UIDirectionChangedEvent += new EventHandler<DirectionChangedEventArgs>(OnUIDirectionChangedEvent);
            // Seed with the current system direction so the first layout is correct before any
            // change event arrives.
            uiDirection = SystemProperty.Instance.UIDirection;
        }
        private void OnUIDirectionChangedEvent(object sender, DirectionChangedEventArgs e)
        {
            // Repeated notifications with an unchanged direction are ignored, so no relayout is
            // done.
            if (uiDirection == e.ParentUIDirection)
            {
                return;
            }
            uiDirection = e.ParentUIDirection;
            TNLog.I("UIDirection callback, uiDirection = " + this.uiDirection);

            if (headerContentPlacement == Dock.Left && headerContentListView != null)
            {
                // In RTL the list header is pinned to the right edge. Example: Tab 1920 wide,
                // header 384 wide, x = 1536.
                var tAbheaderxPos = uiDirection == UIDirection.LTR ? 0f : this.SizeWidth - headerContentListView.SizeWidth;
                headerContentListView.Position = new Position(tAbheaderxPos, 0, 0);
                UpdateTapPage();
            }
            else if (headerContentPlacement == Dock.Top && headerContentLinearView != null)
            {
                // A top header only needs recentring; its vertical position does not depend on
                // direction.
                CenterAlign();
            }
        }
        private void OnTabItemSelectionChange(object sender, TabItemSelectionChangeEventArgs e)
        {
            tabItemSelectionChangeHandler?.Invoke(sender, e);
        }
        private void SelectTabItem()
        {
            // item starts at -1 so that an unfocused state is rejected by the check below.
            int item = -1;
            int group;
            if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
            {
                headerContentLinearView.GetFocusItemIndex(out group, out item);
            }
            else
            {
                group = 0;
                item = headerContentListView.FocusItemIndex;
            }
            // A negative group or item means nothing is focused, so there is nothing to select.
            if (group < 0 || item < 0)
            {
                return;
            }
            // The current selection is passed as the previous one, so its page is hidden and its
            // header restyled.
            SelectTabItem(selectedTabItemIndex, item);
        }

        private void UpdateTapPage()
        {
            switch (headerContentPlacement)
            {
                case Dock.Top:
                    // The header takes the ratio share and the page takes the rest. Example: a
                    // height of 1080 with a ratio of 0.2 gives a page height of (int)(1080*0.8) =
                    // 864 at Y = 216.
                    this.contentPageSize.Height = (int)(this.SizeHeight * (1.0f - headerContentRatioSize));
                    this.contentPageSize.Width = (int)(this.SizeWidth);
                    this.contentPagePos.Y = (int)(SizeHeight * headerContentRatioSize);
                    break;
                // Only Top and Left are laid out here. Other placements keep the page size and
                // position they had before.
                case Dock.Left:
                    this.contentPageSize.Width = (int)(this.SizeWidth * (1.0f - headerContentRatioSize));
                    this.contentPageSize.Height = (int)(this.SizeHeight);
                    // In LTR the page sits right of the header, e.g. width 1920 with ratio 0.2
                    // gives X = 384. In RTL the header moves to the right edge, so the page starts
                    // at 0.
                    this.contentPagePos.X = (uiDirection == UIDirection.LTR) ? (int)(SizeWidth * headerContentRatioSize) : 0;
                    break;
            }

            // Every page gets the same size and position; only visibility tells them apart.
            for (int i = 0; i < contentPageList.Count; i++)
            {
                contentPageList[i].Size2D = contentPageSize;
                contentPageList[i].Position2D = contentPagePos;
            }
        }

        private void CenterAlign()
        {
            if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
            {
                if (headerContentLinearView != null)
                {
                    // The group width reserves room for the focus zoom on both ends. Example: 5
                    // headers of width 200 at ratio 1.08 give 5*200 + (int)(200*0.08*2) = 1000 +
                    // 32 = 1032.
                    var groupSizeWidth = headerContentLinearView.GetItemCount(0) * headerSize.Width + (int)(HeaderSize.Width * (acceleratorItemFocusRatio - 1) * 2.0f);
                    // The leftover width is split evenly. With a 1920-wide Tab and a group width
                    // of 1032, the padding is (1920-1032)/2 = 444. When the group is wider than
                    // the Tab, the padding is 0 and the row starts at the edge.
                    int leftPadding = (Size2D.Width > groupSizeWidth) ? (Size2D.Width - groupSizeWidth) / 2 : 0;
                    // In RTL the row is offset negatively so its items end up mirrored. When the
                    // linear view is as wide as the Tab (1920), the offset is -(1920-1920+444) =
                    // -444.
                    var xPos = (uiDirection == UIDirection.LTR) ? leftPadding : -(headerContentLinearView.Size2D.Width - Size2D.Width + leftPadding);
                    headerContentLinearView.Position2D = new Position2D(xPos, 0);
                }
            }
        }

        /// <summary>
        /// ProcessKeys handle the input keys of Arrow keys and Return key
        /// <param name="keyName">keyName takes input key</param>
        /// </summary>
        private bool ProcessKeys(string keyName)
        {
            // Keys are handled only while the Tab itself has focus.
            if (!IsFocused)
            {
                return false;
            }

            if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
            {
                int group;
                int item;
                switch (keyName)
                {
                    case "Return":
                        SelectTabItem();
                        return true;
                    case "Left":
                        headerContentLinearView.GetFocusItemIndex(out group, out item);
                        // In RTL the visual ends are swapped, so Left stops at the last item
                        // instead of the first.
                        if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                        {
                            if (item == (TabItemCount - 1))
                            {
                                // Returning false at the end of the row lets the key leave the Tab
                                // for navigation outside it.
                                return false;
                            }
                        }
                        else
                        {
                            if (item == 0)
                            {
                                return false;
                            }
                        }
                        headerContentLinearView.MoveFocus(keyName);
                        return true;
                    case "Right":
                        headerContentLinearView.GetFocusItemIndex(out group, out item);
                        if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                        {
                            if (item == 0)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (item == (TabItemCount - 1))
                            {
                                return false;
                            }
                        }
                        headerContentLinearView.MoveFocus(keyName);
                        return true;
                }
            }
            else
            {
                int item;
                switch (keyName)
                {
                    case "Return":
                        SelectTabItem();
                        return true;
                    case "Up":
                        item = headerContentListView.FocusItemIndex;
                        // At the first or last item the key is not consumed, so focus can leave
                        // the list.
                        if (item == 0)
                        {
                            return false;
                        }
                        headerContentListView.MoveFocus(Direction.Up);
                        return true;
                    case "Down":
                        item = headerContentListView.FocusItemIndex;
                        if (item == (TabItemCount - 1))
                        {
                            return false;
                        }

                        headerContentListView.MoveFocus(Direction.Down);
                        return true;

                }

            }

            // Keys not handled above are reported as unconsumed.
            return false;
        }

        private void OnListEvent(object sender, ListView.ListEventArgs e)
        {
            var eventTpe = e.EventType;
            switch (eventTpe)
            {
                case ListView.ListEventType.ItemFocused:
                    if (autoChangeFocusedStateToSelectedState == true)
                    {
                        SelectTabItem(e.param[0], e.param[1]);
                    }
                    break;
            }
        }

        private void OnLinearViewEvent(object sender, LinearView.ListEventArgs e)
        {
            var eventtype = e.EventType;
            switch (eventtype)
            {
                case LinearView.ListEventType.ItemFocusOutStart:
                    if (autoChangeFocusedStateToSelectedState == true)
                    {
                        // Focus-out supplies only the item being left (param[1]). The matching
                        // focus-in event later supplies the new item.
                        SelectTabItem(e.param[1], -1);
                    }
                    break;
                case LinearView.ListEventType.ItemFocusInStart:
                    if (autoChangeFocusedStateToSelectedState == true)
                    {
                        // Focus-in supplies only the newly focused item. The previous index stays
                        // as recorded by the focus-out event or the last selection.
                        SelectTabItem(-1, e.param[1]);
                    }
                    break;
            }
        }

        private void SelectTabItem(int previousSelectedIndex, int selectedIndex)
        {
            // This early return applies only in auto-select mode, where focus events repeat the
            // same index. A manual Enter on the already selected header still runs, so that header
            // is restyled again.
            if (selectedIndex == previousSelectedIndex && previousSelectedIndex != -1 && autoChangeFocusedStateToSelectedState == true)
            {
                return;
            }

            // An index of -1 means "leave this side unchanged". The focus-out and focus-in events
            // each supply only one of the two indices.
            if (previousSelectedIndex != -1)
            {
                selectedTabItemPreviousIndex = previousSelectedIndex;
            }

            if (selectedIndex != -1)
            {
                selectedTabItemIndex = selectedIndex;
            }

            TabItemData selectedTabItem = null;
            TabItemData unselectedTabItem = null;

            if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
            {
                if (selectedTabItemIndex >= 0 && selectedTabItemIndex < TabItemCount)
                {
                    // Content pages are indexed in step with the headers. AddTabItem and
                    // RemoveTabItemAt keep both lists aligned, so this index is valid in both.
                    contentPageList[selectedTabItemIndex].Show();

                    selectedTabItem = headerContentLinearBridge.GetData(selectedTabItemIndex, 0) as HeaderContentData;
                    var itemData = selectedTabItem as HeaderContentData;
                    if (itemData != null)
                    {
                        itemData.Selected = true;
                        itemData.BackgroundColor = headerSelectedColor;
                        itemData.Index = selectedTabItemIndex;
                        // Raising the header keeps it above the content pages in drawing order, so
                        // its focus zoom is not covered by them.
                        headerContentLinearView.RaiseToTop();
                        // The last argument asks the bridge to refresh the visible item, so the
                        // new Selected state and colour are drawn at once.
                        headerContentLinearView.GetBridge()?.Update(0, selectedTabItemIndex, itemData, true);
                    }
                }

                // The old page is hidden and its header restyled only when it differs from the new
                // one. Otherwise the page just shown would be hidden again.
                if (selectedTabItemPreviousIndex >= 0 && selectedTabItemPreviousIndex < TabItemCount)
                {
                    if (selectedTabItemPreviousIndex != selectedTabItemIndex)
                    {
                        contentPageList[selectedTabItemPreviousIndex].Hide();

                        unselectedTabItem = headerContentLinearView.GetBridge()?.GetData(selectedTabItemPreviousIndex, 0) as HeaderContentData;
                        var itemData = unselectedTabItem as HeaderContentData;
                        if (itemData != null)
                        {
                            itemData.Selected = false;
                            itemData.BackgroundColor = headerColor;
                            itemData.Index = selectedTabItemPreviousIndex;
                            headerContentLinearView.GetBridge().Update(0, selectedTabItemPreviousIndex, itemData, true);
                        }
                    }
                }
            }
            else
            {
                if (selectedTabItemIndex >= 0 && selectedTabItemIndex < TabItemCount)
                {
                    contentPageList[selectedTabItemIndex].Show();

                    selectedTabItem = headerContentListView.GetBridge().GetData(selectedTabItemIndex) as HeaderContentData;
                    var itemData = selectedTabItem as HeaderContentData;
                    if (itemData != null)
                    {
                        itemData.Selected = true;
                        itemData.BackgroundColor = headerSelectedColor;
                        itemData.Index = selectedTabItemIndex;
                    }
                    // The list view is raised and its item redrawn even when the data is not a
                    // HeaderContentData.
                    headerContentListView.RaiseToTop();
                    headerContentListView.UpdateItem(selectedTabItemIndex);
                }

                if (selectedTabItemPreviousIndex >= 0 && selectedTabItemPreviousIndex < TabItemCount)
                {
                    if (selectedTabItemPreviousIndex != selectedTabItemIndex)
                    {
                        contentPageList[selectedTabItemPreviousIndex].Hide();

                        unselectedTabItem = headerContentListView.GetBridge().GetData(selectedTabItemPreviousIndex) as HeaderContentData;
                        var itemData = unselectedTabItem as HeaderContentData;
                        if (itemData != null)
                        {
                            itemData.Selected = false;
                            itemData.BackgroundColor = headerColor;
                            itemData.Index = selectedTabItemPreviousIndex;
                        }
                        headerContentListView.UpdateItem(selectedTabItemPreviousIndex);
                    }
                }
            }

            // The selection event is raised only when the index actually changed. Afterwards,
            // previous is synced to current so the next call starts from a consistent pair.
            if (selectedTabItemPreviousIndex != selectedTabItemIndex)
            {
                TabItemSelectionChangeEventArgs eventArgs = new TabItemSelectionChangeEventArgs(selectedTabItem, unselectedTabItem);
                OnTabItemSelectionChange(this, eventArgs);

                selectedTabItemPreviousIndex = selectedTabItemIndex;
            }

            return;
        }
        private void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            stateChangedHandler?.Invoke(sender, e);
        }
        /// <summary>
        /// AddTabItem method inherits the scenario of LinearPress and ListBridge Concrete Behaviour methods which is used to add the item in container.
        /// <param name="index">index denoted the header position where the Tabitem will be added</param>
        /// <param name="tabItem">tabitem reference to hold the item data to be added</param>
        /// </summary>
        public void AddTabItem(int index, TabItemData tabItem)
        {
            // index may equal the count, which appends. Anything outside 0..count is ignored.
            if (index < 0 || index > TabItemCount)
            {
                return;
            }
            HeaderContentData item = new HeaderContentData(tabItem);
            item.BackgroundColor = headerColor;
            var attributes = attrs as Attributes;
            if (attributes != null)
            {
                // Each item gets its own clone of the attributes, with HeaderSize copied into a
                // new Size2D.
                item.TabItemAttrs = attributes.Clone() as Attributes;
                item.TabItemAttrs.HeaderSize = new Size2D(headerSize.Width, headerSize.Height);
            }
            if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
            {
                // Add is used for an append and Insert for a position inside the list.
                if (headerContentLinearBridge.GetItemCount(0) == index)
                {
                    headerContentLinearBridge.Add(item, 0, true);
                }
                else
                {
                    headerContentLinearBridge.Insert(index, item, 0, true);
                }
                // The header at index is refreshed so it is drawn with its attributes right away.
                headerContentLinearBridge.Update(0, index, item, true);
                CenterAlign();
            }
            else
            {
                if (headerContentListBridge.GetCount() == index)
                {
                    headerContentListBridge.Add(item);
                }
                else
                {
                    headerContentListBridge.Insert(index, item);
                }
                // Before the list view exists, only the bridge data is changed. OnUpdate later
                // builds the view from it.
                if (headerContentListView != null)
                {
                    headerContentListView.UpdateItem(index);
                }
            }
            View contentPage = new View();
            contentPage.Size2D = contentPageSize;
            contentPage.Position2D = contentPagePos;
            // New pages start hidden; only selection shows a page.
            contentPage.Hide();
            this.Add(contentPage);
            // The page is inserted at the same index as its header, keeping the two lists aligned.
            contentPageList.Insert(index, contentPage);
        }

        /// <summary>
        /// RemoveTabItemAt method inherits the scenario of LinearPress and ListBridge Concrete Behaviour methods which is used to remove the item from container at index.
        /// <param name="index">index denoted the header position where the Tabitem will be removed</param>
        /// </summary>
        public void RemoveTabItemAt(int index)
        {
            // Out-of-range indices, including removal from an empty Tab, are ignored.
            if (index < 0 || index >= TabItemCount)
            {
                return;
            }

            if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
            {
                headerContentLinearBridge.Remove(index, 0, false, true);
                CenterAlign();
            }
            else
            {
                headerContentListBridge.Remove(index, 1);
            }
            // The page is detached from the Tab before it is disposed and dropped from the list.
            this.Remove(contentPageList[index]);
            contentPageList[index].Dispose();
            contentPageList[index] = null;
            contentPageList.RemoveAt(index);
            if (index < selectedTabItemIndex)
            {
                selectedTabItemIndex--;
            }
            if (index < selectedTabItemPreviousIndex)
            {
                selectedTabItemPreviousIndex--;
            }
        }

        /// <summary>
        /// Dispose method overrides to the base Tab instance to dispose the objects.
        /// <param name="type">DisposeTypes parameter</param>
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            // Child views and event links are released only on explicit disposal.
            if (type == DisposeTypes.Explicit)
            {
                base.UIDirectionChangedEvent -= new EventHandler<DirectionChangedEventArgs>(OnUIDirectionChangedEvent);
                for (int index = 0; index < contentPageList.Count; index++)
                {
                    this.Remove(contentPageList[index]);
                    if (contentPageList[index] != null)
                    {
                        contentPageList[index].Dispose();
                        contentPageList[index] = null;
                    }
                }
                contentPageList.Clear();

                if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
                {
                    if (headerContentLinearView != null)
                    {
                        // The event is unsubscribed before disposal, so no callback reaches a
                        // disposed Tab.
                        headerContentLinearView.LinearViewEvent -= OnLinearViewEvent;
                        this.Remove(headerContentLinearView);
                        headerContentLinearView.Dispose();
                        headerContentLinearView = null;
                    }
                }
                else
                {
                    if (headerContentListView != null)
                    {
                        headerContentListView.ListEvent -= OnListEvent;
                        this.Remove(headerContentListView);
                        headerContentListView.Dispose();
                        headerContentListView = null;
                    }
                }
            }
            base.Dispose(type);
        }
        /// <summary>
        /// OnUpdate method overides the Base class Control derived method which is used to customize the attributes set on Tab.
        /// <param name="attrs">attributes reference which have basic View attributes along with Tab customized attributes</param>
        /// </summary>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes tabAttribute = attrs as Attributes;
            if (tabAttribute == null)
            {
                return;
            }

            // Don't call base.OnUpdate(attrs);
            // because Control using style to update the Style.
            if (tabAttribute.HeaderSize != null)
            {
                HeaderSize = tabAttribute.HeaderSize;
            }
            if (tabAttribute.HeaderContentRatioSize != 0)
            {
                HeaderContentRatioSize = tabAttribute.HeaderContentRatioSize;
            }
            if (tabAttribute.HeaderColor != null)
            {
                headerColor = tabAttribute.HeaderColor;
            }
            if (tabAttribute.HeaderSelectedColor != null)
            {
                headerSelectedColor = tabAttribute.HeaderSelectedColor;
            }
            // headerContentDataList is the list the bridge was built on, so index i here is header
            // i.
            for (int index = 0; index < TabItemCount; index++)
            {
                HeaderContentData item = headerContentDataList[index] as HeaderContentData;
                if (item != null)
                {
                    item.BackgroundColor = headerColor;
                    item.Index = index;
                    if (true == item.Selected)
                    {
                        item.BackgroundColor = headerSelectedColor;
                    }
                    // Every item shares this one attributes object, unlike AddTabItem, which gives
                    // each item its own clone. Setting HeaderSize therefore affects all items at
                    // once.
                    item.TabItemAttrs = tabAttribute;
                    item.TabItemAttrs.HeaderSize = headerSize;
                }
            }

            // A null attrs marks the first update. The header views are built only then, and later
            // updates only refresh items and page layout.
            if (this.attrs == null)
            {
                if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
                {
                    LinearView.Attributes normalAttr = new LinearView.Attributes();
                    // Side padding leaves room for the focused header to grow. Width 200 at ratio
                    // 1.08 gives (int)(200*0.08) = 16 on each side.
                    normalAttr.ListLeftPadding = (int)(HeaderSize.Width * (acceleratorItemFocusRatio - 1));
                    normalAttr.ListRightPadding = (int)(HeaderSize.Width * (acceleratorItemFocusRatio - 1));
                    normalAttr.PreloadFrontItemSize = 3;
                    normalAttr.PreloadBackItemSize = 3;
                    normalAttr.ClipOffset = 100;
                    normalAttr.ItemTopPad = 0;
                    normalAttr.ItemSpacing = 2;
                    /**boolean variable setting for headercontent item view*/
                    normalAttr.BreathAniEnable = false;
                    normalAttr.FlagShoveItemEnable = false;
                    normalAttr.FakeFocusEnable = true;
                    headerContentLinearView = new LinearView(normalAttr);
                    // The linear view is not focusable itself. The Tab keeps key focus, feeds it
                    // keys in OnKey and shows fake focus on it instead.
                    headerContentLinearView.Focusable = false;
                    this.Add(headerContentLinearView);
                    headerContentLinearView.LinearViewEvent += OnLinearViewEvent;
                    headerContentLinearView.Position = new Position(0, 0, 0);
                    headerContentLinearView.Size2D = new Size2D((int)(this.SizeWidth), (int)(this.SizeHeight * HeaderContentRatioSize));
                    // Header sizes are refreshed before SetBridge, because the bridge reads
                    // HeaderSize when reporting item sizes.
                    for (int index = 0; index < headerContentLinearBridge.GetItemCount(0); index++)
                    {
                        HeaderContentData item = headerContentLinearBridge.GetData(index, 0) as HeaderContentData;
                        if (item != null && item.TabItemAttrs != null)
                        {
                            item.TabItemAttrs.HeaderSize = headerSize;
                        }
                    }
                    headerContentLinearView.SetBridge(headerContentLinearBridge);
                    CenterAlign();
                    // A focus index requested before the view existed is applied now.
                    if (focusItemIndex != -1)
                    {
                        headerContentLinearView.SetCurFocusIndex(0, focusItemIndex);
                    }
                    // If the Tab already had focus before the view was built, OnFocusGained could
                    // not enable fake focus, so it is done here.
                    if (IsFocused)
                    {
                        headerContentLinearView.StateFakeFocusEnable = true;
                    }
                }
                else
                {
                    ListView.Attributes listNormalAttrs = new ListView.Attributes();
                    listNormalAttrs.ScrollAnimationAttrs =
                        new AnimationAttributes()
                        {
                            CurveType = AnimationCurve.Basic,
                            Duration = 100,//ms
                        };
                    listNormalAttrs.FocusInScaleFactor = 1.08f;
                    // Pre-load
                    listNormalAttrs.PreloadFrontItemSize = 3;
                    listNormalAttrs.PreloadBackItemSize = 3;
                    listNormalAttrs.FocusInScaleAnimationAttrs = new AnimationAttributes
                    {
                        CurveType = AnimationCurve.Elastic,
                        Duration = Constants.DURATION_FOCUS_IN,
                    };
                    listNormalAttrs.FocusOutScaleAnimationAttrs = new AnimationAttributes
                    {
                        CurveType = AnimationCurve.Out,
                        Duration = Constants.DURATION_FOCUS_OUT,
                    };

                    headerContentListView = new ListView(listNormalAttrs);
                    headerContentListView.Focusable = false;
                    headerContentListView.FakeFocusEnable = false;
                    this.Add(headerContentListView);
                    headerContentListView.Size2D = new Size2D((int)(this.SizeWidth * HeaderContentRatioSize), (int)(this.SizeHeight));
                    var tAbheaderxPos = uiDirection == UIDirection.LTR ? 0f : this.SizeWidth - headerContentListView.SizeWidth;
                    headerContentListView.Position = new Position(tAbheaderxPos, 0, 0);

                    headerContentListView.SetBridge(headerContentListBridge);
                    headerContentListView.ListEvent += OnListEvent;
                    if (IsFocused)
                    {
                        // Focus starts at item 0, but a requested focus index set just below takes
                        // precedence.
                        FocusedControl = headerContentListView;
                        headerContentListView.FocusItemIndex = 0;
                    }
                    if (focusItemIndex != -1)
                    {
                        headerContentListView.FocusItemIndex = focusItemIndex;
                    }
                }
                UpdateTapPage();
                // The initial selection follows the current focus item. It returns early when no
                // item is focused.
                SelectTabItem();
            }
            else
            {
                // Update item
                if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
                {
                    // Only items are refreshed here; the view itself is not rebuilt.
                    headerContentLinearView.UpdateAllItems();
                }
                else
                {
                    for (int i = 0; i < headerContentListView.NumOfItem; i++)
                    {
                        headerContentListView.UpdateItem(i);
                    }
                }
                UpdateTapPage();
            }
            // Storing attrs last makes every later update take the refresh branch.
            this.attrs = attrs;
        }

        /// <summary>
        /// OnFocusGained overided the method in View class.
        /// </summary>
        public override void OnFocusGained()
        {
            if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
            {
                if (headerContentLinearView == null)
                {
                    return;
                }
                headerContentLinearView.StateFakeFocusEnable = true;
            }
            else
            {
                if (headerContentListView == null)
                {
                    return;
                }
                // Each time focus is gained, the list focus resets to the first item.
                FocusedControl = headerContentListView;
                headerContentListView.FocusItemIndex = 0;
            }
        }

        /// <summary>
        /// OnFocusLost overided the method in View class.
        /// </summary>
        public override void OnFocusLost()
        {
            // Losing focus collapses previous onto current. The next selection then compares
            // against the tab that was showing when focus left.
            selectedTabItemPreviousIndex = selectedTabItemIndex;
            if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
            {
                headerContentLinearView.StateFakeFocusEnable = false;
            }
            else
            {
                FocusedControl = null;
            }
        }

        /// <summary>
        /// OnKey handles KeyDown event.
        /// <param name="key">key argument returns pressed keycode</param>
        /// </summary>
        public override bool OnKey(Key key)
        {
            // Only key-down is handled, so one press acts once and releases are ignored.
            if (key.State != Key.StateType.Down)
            {
                return false;
            }

            if (headerContentPlacement == Dock.Top || headerContentPlacement == Dock.Bottom)
            {
                // The linear view always receives the key as well. Its result is ignored; the
                // return value comes from ProcessKeys.
                headerContentLinearView.OnKey(key);
            }

            return ProcessKeys(key.KeyPressedName);
        }
    }
}
