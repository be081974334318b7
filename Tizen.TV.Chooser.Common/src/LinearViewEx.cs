/*
 * Wraps a SAF linear list so callers get one public delegate field per list event instead of raw
 * events. The base list's LinearViewEvent, focus events and bound click and long-press commands
 * are each routed to these fields. The constructor fills all eleven fields with empty handlers,
 * and callers replace a field to react to its event. The nested AccBridge picks item view classes
 * and sizes from the LinearType and the group: group 1 holds search-style items, and every other
 * group holds the type's regular item. Assign DataList first, then call CreateBridge.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Chooser.Common
{
    public class LinearViewEx : SAFLinearView
    {
        /// <summary>
        /// Item-level delegates receive the list plus group and item index. The focus gained and
        /// lost delegates receive only the list, and the list focus-out delegate receives a
        /// direction.
        /// </summary>
        public delegate void LinearListFocusOutDelegate(NUI.LinearView linearView, int direction);
        public delegate void LinearFocusGainedDelegate(NUI.LinearView linearView);
        public delegate void LinearFocusLostDelegate(NUI.LinearView linearView);
        public delegate void LinearItemFocusInStartDelegate(NUI.LinearView linearView, int groupIndex, int itemIndex);
        public delegate void LinearItemFocusInEndDelegate(NUI.LinearView linearView, int groupIndex, int itemIndex);
        public delegate void LinearItemFocusOutStartDelegate(NUI.LinearView linearView, int groupIndex, int itemIndex);
        public delegate void LinearItemFocusOutEndDelegate(NUI.LinearView linearView, int groupIndex, int itemIndex);
        public delegate void LinearItemPressedDelegate(NUI.LinearView linearView, int groupIndex, int itemIndex);
        public delegate void LinearItemLongPressedDelegate(NUI.LinearView linearView, int groupIndex, int itemIndex);
        public delegate void LinearMoveModeFinishedDelegate(NUI.LinearView linearView, int groupIndex, int itemIndex);
        public delegate void LinearMoveModeCanceledDelegate(NUI.LinearView linearView, int groupIndex, int itemIndex);

        /// <summary>
        /// Created and bound in addLinearEvent; the click command feeds OnLinearItemPressed and the
        /// long-press command feeds OnLinearItemLongPressed.
        /// </summary>
        private DelegateCommand listItemClickedCmd;
        private DelegateCommand listItemLongClickedCmd;

        /// <summary>
        /// Fixed at construction; it selects the item view classes and sizes that AccBridge uses.
        /// </summary>
        private CommonDefines.LinearType linearType;
        /// <summary>
        /// Null until DataList is set; CreateBridge copies this reference into the AccBridge it
        /// builds.
        /// </summary>
        private List<List<object>> dataList = null;
        /// <summary>
        /// Null until CreateBridge runs.
        /// </summary>
        private AccBridge bridge = null;

        /// <summary>
        /// These are plain fields, not events, so assigning one replaces the default handler. They
        /// are invoked without a null check, so a field set to null throws when its event arrives.
        /// </summary>
        public LinearFocusGainedDelegate OnLinearFocusGained;
        public LinearFocusLostDelegate OnLinearFocusLost;
        public LinearItemFocusInStartDelegate OnLinearItemFocusInStart;
        public LinearItemFocusInEndDelegate OnLinearItemFocusInEnd;
        public LinearItemFocusOutStartDelegate OnLinearItemFocusOutStart;
        public LinearItemFocusOutEndDelegate OnLinearItemFocusOutEnd;
        public LinearItemPressedDelegate OnLinearItemPressed;
        public LinearItemLongPressedDelegate OnLinearItemLongPressed;
        public LinearMoveModeFinishedDelegate OnLinearMoveModeFinished;
        public LinearMoveModeCanceledDelegate OnLinearMoveModeCanceled;
        public LinearListFocusOutDelegate OnLinearListFocusOut;

        public CommonDefines.LinearType LinearType
        {
            get
            {
                return linearType;
            }
        }

        /// <summary>
        /// The setter only stores the list; call CreateBridge afterwards so the bridge sees it.
        /// </summary>
        public List<List<object>> DataList
        {
            get
            {
                return dataList;
            }
            set
            {
                dataList = value;
            }
        }

        public AccBridge Bridge
        {
            get
            {
                return bridge;
            }
        }

        /// <summary>
        /// Passes the attributes and a null second argument to the base. It stores the type before
        /// subscribing to list and focus events, then installs the default delegates and commands.
        /// </summary>
        public LinearViewEx(CommonDefines.LinearType linearType, NUI.LinearView.Attributes Attrs) : base(Attrs, null)
        {
            ChooserLogger.Log("AppStore:");

            this.linearType = linearType;
            this.LinearViewEvent += new EventHandler<NUI.LinearView.ListEventArgs>(OnLinearEvent);
            this.FocusGained += LinearFocusGained;
            this.FocusLost += LinearFocusLost;
            addLinearEvent();
        }

        /// <summary>
        /// Forwards the base FocusGained event to OnLinearFocusGained with this list as the
        /// argument.
        /// </summary>
        public void LinearFocusGained(object sender, EventArgs e)
        {
            ChooserLogger.Log("onFocusGained name = " + Name);
            OnLinearFocusGained((NUI.LinearView)this);
        }

        /// <summary>
        /// Forwards the base FocusLost event to OnLinearFocusLost.
        /// </summary>
        public void LinearFocusLost(object sender, EventArgs e)
        {
            ChooserLogger.Log("onFocusLost name = " + Name);
            OnLinearFocusLost((NUI.LinearView)this);
        }

        /// <summary>
        /// Assigns a no-op handler to each of the eleven delegate fields, so every event can be
        /// invoked before a caller replaces any of them. It then binds the click and long-press
        /// commands to the base list.
        /// </summary>
        private void addLinearEvent()
        {
            OnLinearFocusGained = new LinearFocusGainedDelegate(_onFocusGained);
            OnLinearFocusLost = new LinearFocusLostDelegate(_onFocusLost);
            OnLinearItemFocusInStart = new LinearItemFocusInStartDelegate(_onItemFocusIn);
            OnLinearItemFocusInEnd = new LinearItemFocusInEndDelegate(_onItemFocusOut);
            OnLinearItemFocusOutStart = new LinearItemFocusOutStartDelegate(_onItemFocusIn);
            OnLinearItemFocusOutEnd = new LinearItemFocusOutEndDelegate(_onItemFocusOut);
            OnLinearItemPressed = new LinearItemPressedDelegate(_onItemPressed);
            OnLinearItemLongPressed = new LinearItemLongPressedDelegate(_onItemLongPressed);
            OnLinearMoveModeFinished = new LinearMoveModeFinishedDelegate(_onMoveModeFinished);
            OnLinearMoveModeCanceled = new LinearMoveModeCanceledDelegate(_onMoveModeCanceled);
            OnLinearListFocusOut = new LinearListFocusOutDelegate(_onListFocusOut);

            listItemClickedCmd = new DelegateCommand(_onListItemClicked);
            this.BindCommand(listItemClickedCmd);
            listItemLongClickedCmd = new DelegateCommand(_onListItemLongClicked);
            this.BindLongPressCommand(listItemLongClickedCmd);
        }

        // OnLinearFocusGained
        public void _onFocusGained(NUI.LinearView linearView)
        {
        }

        // OnLinearFocusLost
        public void _onFocusLost(NUI.LinearView linearView)
        {
        }

        // OnLinearItemFocusInStart or OnLinearItemFocusOutStart
        public void _onItemFocusIn(NUI.LinearView linearView, int groupIndex, int itemIndex)
        {
        }

        // OnLinearItemFocusInEnd or OnLinearItemFocusOutEnd 
        public void _onItemFocusOut(NUI.LinearView linearView, int groupIndex, int itemIndex)
        {
        }

        /// <summary>
        /// Default for OnLinearItemPressed; does nothing until the field is replaced.
        /// </summary>
        public void _onItemPressed(NUI.LinearView linearView, int groupIndex, int itemIndex)
        {
        }

        /// <summary>
        /// Default for OnLinearItemLongPressed.
        /// </summary>
        public void _onItemLongPressed(NUI.LinearView linearView, int groupIndex, int itemIndex)
        {
        }

        /// <summary>
        /// Default for OnLinearMoveModeFinished.
        /// </summary>
        public void _onMoveModeFinished(NUI.LinearView linearView, int groupIndex, int itemIndex)
        {
        }

        /// <summary>
        /// Default for OnLinearMoveModeCanceled.
        /// </summary>
        public void _onMoveModeCanceled(NUI.LinearView linearView, int groupIndex, int itemIndex)
        {
        }

        // OnLinearListFocusOut
         public void _onListFocusOut(NUI.LinearView linearView, int direction)
        {
        }

        /// <summary>
        /// Expects the command parameter to be a LinearViewCmdArgs, and takes the pressed position
        /// from its focused group and item index.
        /// </summary>
        private void _onListItemClicked(object obj, CommandEventArgs e)
        {
            LinearViewCmdArgs args = e.Parameter as LinearViewCmdArgs;
            OnLinearItemPressed(this, args.FocusGroupIndex, args.FocusItemIndex);
        }

        /// <summary>
        /// Same as a click, but reports through OnLinearItemLongPressed.
        /// </summary>
        private void _onListItemLongClicked(object obj, CommandEventArgs e)
        {
            ChooserLogger.Log("_onListItemLongClicked name = " + Name);
            LinearViewCmdArgs args = e.Parameter as LinearViewCmdArgs;
            OnLinearItemLongPressed(this, args.FocusGroupIndex, args.FocusItemIndex);
        }

        /// <summary>
        /// Maps each base list event to its delegate. For item events, param[0] is passed as the
        /// group index and param[1] as the item index. Event types not listed here are ignored.
        /// </summary>
        private void OnLinearEvent(object o, NUI.LinearView.ListEventArgs e)
        {
            ChooserLogger.Log(" [EventType] : linearType = " + linearType + ", "  + e.EventType);
            switch (e.EventType)
            {
                case NUI.LinearView.ListEventType.ItemFocusInStart:
                    ChooserLogger.Log("ItemFocusInStart(" + e.param[0] + "," + e.param[1] + ")");
                    OnLinearItemFocusInStart((NUI.LinearView)this, e.param[0], e.param[1]);
                    break;
                case NUI.LinearView.ListEventType.ItemFocusInEnd:
                    ChooserLogger.Log("ItemFocusIn(" + e.param[0] + "," + e.param[1] + ")");
                    OnLinearItemFocusInEnd((NUI.LinearView)this, e.param[0], e.param[1]);
                    break;
                case NUI.LinearView.ListEventType.ItemFocusOutStart:
                    ChooserLogger.Log("ItemFocusOut(" + e.param[0] + "," + e.param[1] + ")");
                    OnLinearItemFocusOutStart((NUI.LinearView)this, e.param[0], e.param[1]);
                    break;
                case NUI.LinearView.ListEventType.ItemFocusOutEnd:
                    ChooserLogger.Log("ItemFocusOut(" + e.param[0] + "," + e.param[1] + ")");
                    OnLinearItemFocusOutEnd((NUI.LinearView)this, e.param[0], e.param[1]);
                    break;
                case NUI.LinearView.ListEventType.ItemContinueMoveModeFinished:
                    ChooserLogger.Log("MoveModeFinished(" + e.param[0] + "," + e.param[1] + ")");
                    OnLinearMoveModeFinished((NUI.LinearView)this, e.param[0], e.param[1]);
                    break;
                case NUI.LinearView.ListEventType.ItemContinueMoveModeCanceled:
                    ChooserLogger.Log("MoveModeCanceled(" + e.param[0] + "," + e.param[1] + ")");
                    OnLinearMoveModeCanceled((NUI.LinearView)this, e.param[0], e.param[1]);
                    break;
                // Only param[2] reaches the handler, as the direction; param[0] and param[1] are
                // just logged.
                case NUI.LinearView.ListEventType.ListFocusPassBack:
                    ChooserLogger.Log("ListFocusOut(" + e.param[0] + "," + e.param[1] + ")");
                    OnLinearListFocusOut((NUI.LinearView)this, e.param[2]);
                    break;
                // Unlike the other cases, page events go out by name through EventMediator, so
                // listeners subscribe to the event string rather than to a field here.
                case NUI.LinearView.ListEventType.PageToEnd:
                    ChooserLogger.Log("PageToEnd(" + e.param[0] + "," + e.param[1] + ")");
                    EventMediator.Trigger("EVENT_NLG_PAGETOEND", e.param[2]);
                    break;
                case NUI.LinearView.ListEventType.PageMoveSuccess:
                    ChooserLogger.Log("PageMoveSuccess");
                    // No payload is sent with the page-move success event.
                    EventMediator.Trigger("EVENT_SUCCESS_PAGEMOVE", null);
                    break;
            }
        }

        /// <summary>
        /// Builds a bridge over the current dataList and linearType and installs it with SetBridge.
        /// Calling it again replaces the bridge with one over whatever list is set then.
        /// </summary>
        public void CreateBridge()
        {
            bridge = new AccBridge(dataList, linearType);
            SetBridge(bridge);
        }

        /// <summary>
        /// Turns the data list into item views. It creates, fills and unloads views, and reports
        /// their sizes per list type and group. The same type-and-group branching runs through
        /// GetItemView, UpdateItem and UnloadItem, so the three must stay in step.
        /// </summary>
        public class AccBridge : NUI.LinearBridge
        {
            /// <summary>
            /// A copy of the owner's type, passed in at construction.
            /// </summary>
            private CommonDefines.LinearType linearType;

            public AccBridge(List<List<object>> objects, CommonDefines.LinearType linearType) : base(objects)
            {
                this.linearType = linearType;
            }

            /// <summary>
            /// Overload for a flat item list without groups.
            /// </summary>
            public AccBridge(List<object> objects, CommonDefines.LinearType linearType) : base(objects)
            {
                this.linearType = linearType;
            }

            /// <summary>
            /// GetData is called with the item index first and the group index second. A result
            /// that is not a BaseModel becomes null. Search-style items start with Opacity 0 and
            /// become visible only when UpdateItem fills them. An unlisted type returns null.
            /// </summary>
            public override View GetItemView(int groupIndex, int itemIndex)
            {
                ChooserLogger.Log("GetItemView");
                BaseModel obj = GetData(itemIndex, groupIndex) as BaseModel;
                View view = null;

                ChooserLogger.Log("LinearType = " + linearType);

                switch (linearType)
                {
                    case CommonDefines.LinearType.eLinearChannel:
                        // Example for a channel list: group 0 gets a ChannelItemView, and group 1
                        // gets a hidden SearchItemView.
                        if (groupIndex == 1)
                        {
                            view = new SearchItemView(obj);
                            view.Opacity = 0.0f;
                        }
                        else
                        {
                            view = new ChannelItemView(obj);
                        }
                        break;
                    case CommonDefines.LinearType.eLinearApps:
                        if (groupIndex == 1)
                        {
                            view = new SearchItemView(obj);
                            view.Opacity = 0.0f;
                        }
                        else
                        {
                            view = new AppsItemView(obj);
                        }
                        break;
                    // A VOD list uses VodItemView for regular groups and VodSearchItemView for
                    // group 1.
                    case CommonDefines.LinearType.eLinearVod:
                        if (groupIndex == 1)
                        {
                            view = new VodSearchItemView(obj);
                            view.Opacity = 0.0f;
                        }
                        else
                        {
                            view = new VodItemView(obj);
                        }
                        break;
                    // The decision type ignores the group and always uses DecisionItemView.
                    case CommonDefines.LinearType.eLinearDecision:
                        view = new DecisionItemView(obj);
                        break;
                }
                return view;
            }

            /// <summary>
            /// Casts the view to the class GetItemView created for the same type and group, then
            /// lets that view fill itself from this bridge. A null view is skipped.
            /// </summary>
            public override void UpdateItem(int groupIndex, int itemIndex, View view)
            {
                ChooserLogger.Log("[LinearViewEx] UpdateItem");
                if (view == null)
                    return;

                ChooserLogger.Log("[LinearViewEx] UpdateItem groupIndex = " + groupIndex + ", itemIndex = " + itemIndex);

                switch (linearType)
                {
                    case CommonDefines.LinearType.eLinearChannel:
                        if (groupIndex == 1)
                        {
                            SearchItemView itemView = view as SearchItemView;
                            itemView.UpdateItem(((AccBridge)this), groupIndex, itemIndex);
                            // Reveals the search item only after its content is updated, undoing
                            // the Opacity 0 set at creation.
                            itemView.Opacity = 1.0f;
                        }
                        else
                        {
                            ChannelItemView itemView = view as ChannelItemView;
                            itemView.UpdateItem((AccBridge)this, groupIndex, itemIndex);
                        }
                        break;
                    case CommonDefines.LinearType.eLinearApps:
                        if (groupIndex == 1)
                        {
                            SearchItemView itemView = view as SearchItemView;
                            itemView.UpdateItem(((AccBridge)this), groupIndex, itemIndex);
                            itemView.Opacity = 1.0f;
                        }
                        else
                        {
                            AppsItemView itemView = view as AppsItemView;
                            itemView.UpdateItem((AccBridge)this, groupIndex, itemIndex);
                        }
                        break;
                    case CommonDefines.LinearType.eLinearVod:
                        if (groupIndex == 1)
                        {
                            VodSearchItemView itemView = view as VodSearchItemView;
                            itemView.UpdateItem(((AccBridge)this), groupIndex, itemIndex);
                            itemView.Opacity = 1.0f;
                        }
                        else
                        {
                            VodItemView itemView = view as VodItemView;
                            itemView.UpdateItem((AccBridge)this, groupIndex, itemIndex);
                        }
                        break;
                    case CommonDefines.LinearType.eLinearDecision:
                        DecisionItemView decitemView = view as DecisionItemView;
                        decitemView.UpdateItem((AccBridge)this, groupIndex, itemIndex);
                        break;
                }

                ChooserLogger.Log("[LinearViewEx] test end" );
            }

            /// <summary>
            /// The bridge applies no focus or selection change to item views.
            /// </summary>
            public override void FocusChange(int groupIndex, int itemIndex, View view, bool FlagFocused, bool bSelected = false)
            {
            } 

            /// <summary>
            /// Releases item content through the same class mapping used to create the view; a null
            /// view is ignored.
            /// </summary>
            public override void UnloadItem(int groupIndex, int itemIndex, View view)
            {
                ChooserLogger.Log("[LinearViewEx] UnloadItem this.linearType = " + linearType + ", groupIndex = " + groupIndex + ", itemIndex = " + itemIndex);
                if (view == null)
                    return;

                switch (linearType)
                {
                    case CommonDefines.LinearType.eLinearChannel:
                        if (groupIndex == 1)
                        {
                            SearchItemView itemView = view as SearchItemView;
                            itemView.UnloadItem();
                        }
                        else
                        {
                            ChannelItemView itemView = view as ChannelItemView;
                            itemView.UnloadItem();
                        }
                        break;
                    case CommonDefines.LinearType.eLinearApps:
                        if (groupIndex == 1)
                        {
                            SearchItemView itemView = view as SearchItemView;
                            itemView.UnloadItem();
                        }
                        else
                        {
                            AppsItemView itemView = view as AppsItemView;
                            itemView.UnloadItem();
                        }
                        break;
                    case CommonDefines.LinearType.eLinearVod:
                        if (groupIndex == 1)
                        {
                            VodSearchItemView itemView = view as VodSearchItemView;
                            itemView.UnloadItem();
                        }
                        else
                        {
                            VodItemView itemView = view as VodItemView;
                            itemView.UnloadItem();
                        }
                        break;
                    case CommonDefines.LinearType.eLinearDecision:
                        DecisionItemView itemView1 = view as DecisionItemView;
                        itemView1.UnloadItem();
                        break;
                }
            }

            /// <summary>
            /// Every type falls to the default branch, so no group has a title view.
            /// </summary>
            public override View GetGroupTitleView(int groupIndex)
            {
                ChooserLogger.Log("GetGroupTitleView");
                switch (linearType)
                {
                    default:
                        return null;
                }
            }

            /// <summary>
            /// Nothing is released per view type.
            /// </summary>
            public override void UnloadItemByViewType(int viewType, View view)
            {
            }

            /// <summary>
            /// Group 1 is always 260x208. Regular items are 352x286 for VOD and 394x132 for
            /// channel, apps, decision and any other type.
            /// </summary>
            public override Size GetNormalSize(int groupIndex, int itemIndex)
            {
                switch (linearType)
                {
                    case CommonDefines.LinearType.eLinearChannel:
                    case CommonDefines.LinearType.eLinearApps:
                    case CommonDefines.LinearType.eLinearDecision:
                        if (groupIndex == 1)
                            return new Size(260, 208, 0);
                        else
                            return new Size(394, 132, 0);
                    case CommonDefines.LinearType.eLinearVod:
                        if (groupIndex == 1)
                            return new Size(260, 208, 0);
                        else
                            return new Size(352, 286, 0);
                    default:
                        return new Size(394, 132, 0);
                }
            }

            /// <summary>
            /// Each focused size is the normal size scaled by 1.2. For example, a VOD regular item
            /// grows from 352x286 to 422.4x343.2, and a search item from 260x208 to 312x249.6.
            /// </summary>
            public override Size GetFocusedSize(int groupIndex, int itemIndex)
            {

                switch (linearType)
                {
                    case CommonDefines.LinearType.eLinearChannel:
                    case CommonDefines.LinearType.eLinearApps:
                    case CommonDefines.LinearType.eLinearDecision:
                        if (groupIndex == 1)
                            return new Size(260 * 1.2f, 208 * 1.2f, 0);
                        else
                            return new Size(394 * 1.2f, 132 * 1.2f, 0);
                    case CommonDefines.LinearType.eLinearVod:
                        if (groupIndex == 1)
                            return new Size(260 * 1.2f, 208 * 1.2f, 0);
                        else
                            return new Size(352 * 1.2f, 286 * 1.2f, 0);
                    default:
                        return new Size(394 * 1.2f, 132 * 1.2f, 0);
                }
            }

             /// <summary>
             /// Returns the same values as GetFocusedSize, so a selected item matches a focused
             /// one.
             /// </summary>
             public override Size GetSelectedSize(int groupIndex, int itemIndex)
            {
                switch (linearType)
                {
                    case CommonDefines.LinearType.eLinearChannel:
                    case CommonDefines.LinearType.eLinearApps:
                    case CommonDefines.LinearType.eLinearDecision:
                        if (groupIndex == 1)
                            return new Size(260 * 1.2f, 208 * 1.2f, 0);
                        else
                            return new Size(394 * 1.2f, 132 * 1.2f, 0);
                    case CommonDefines.LinearType.eLinearVod:
                        if (groupIndex == 1)
                            return new Size(260 * 1.2f, 208 * 1.2f, 0);
                        else
                            return new Size(352 * 1.2f, 286 * 1.2f, 0);
                    default:
                        return new Size(394 * 1.2f, 132 * 1.2f, 0);
                }
            }

            /// <summary>
            /// Two item types, matching the two values GetItemType returns.
            /// </summary>
            public override int GetItemTypeCount()
            {
                return 2;
            }

            /// <summary>
            /// Type 1 marks group 1, the search-style items, and type 0 covers every other group,
            /// whatever the list type.
            /// </summary>
            public override int GetItemType(int groupIndex, int itemIndex)
            {
                if (groupIndex == 1)
                    return 1;
                else
                    return 0;
            }
        }
    }

}
