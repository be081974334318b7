/*
 * Connects a TV.NUI.LinearView to a view model: BindProperty records which view-model property
 * feeds the item list, pushes its current value into the bridge and then follows PropertyChanged,
 * while BindCollection sends Add, Remove and Move notifications to single-item bridge edits in
 * group 0. Key events arrive through onKeyEvent, which moves focus inside the view, hands focus to
 * SAFFocusMgr at the edges and turns Return into click or long-press commands. Long press needs
 * BindLongPressCommand first; the one-second Timer and the bDownEventMathed and bLongPressEvent
 * flags carry state from the Return Down event to the matching Up event or tick.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using Tizen.NUI;
using Tizen.NUI.Constants;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    public class SAFLinearView : TV.NUI.LinearView
    {
        /// <summary>
        /// Min and Max are bounds around the real entries; updateProperty does nothing when the
        /// mapped value is either of them.
        /// </summary>
        public enum BindPropertyType
        {
            Min = -1,
            DATA_LIST = 0,
            Max //need to be last one
        }
        ViewModelBase viewModel;
        /// <summary>
        /// Run on a plain Return press, or on Return release when long press is on; null means
        /// clicks only log.
        /// </summary>
        private DelegateCommand itemClickCommand
        {
            get;
            set;
        }

        /// <summary>
        /// While true, Move notifications leave the bridge untouched.
        /// </summary>
        public bool MoveTrigger
        {
            get { return moveTrigger; }
            set { moveTrigger = value; }
        }
        private BindData bindData = new BindData();
        /// <summary>
        /// Only run from TimerTick, which is started only when BindLongPressCommand has set
        /// bNeedLongPress.
        /// </summary>
        private DelegateCommand itemLongClickCommand = null;
        /// <summary>
        /// Once true, Return is handled by the Down/Up long-press path in onKeyEvent instead of the
        /// plain Down handling.
        /// </summary>
        private bool bNeedLongPress = false;
        /// <summary>
        /// Set when the long-press tick has fired, so the following Return Up event is swallowed
        /// instead of also counting as a click.
        /// </summary>
        private bool bLongPressEvent = false;
        /// <summary>
        /// Set by a Return Down event on this view; an Up event without it came from another widget
        /// and is not a click.
        /// </summary>
        private bool bDownEventMathed = false;
        /// <summary>
        /// Non-null only between a Return Down event and the tick or Up event that removes it.
        /// </summary>
        private Timer timer = null;
        private bool moveTrigger = false;


        /// <summary>
        /// Each constructor registers onKeyEvent, so every instance handles its own keys whatever
        /// the base arguments.
        /// </summary>
        public SAFLinearView(string style, string name = null) : base(style, name)
        {
            KeyEvent += new EventHandlerWithReturnType<object, KeyEventArgs, bool>(onKeyEvent);
        }
        public SAFLinearView(TV.NUI.LinearView.Attributes attrs, string name = null) : base(attrs, name)
        {
            KeyEvent += new EventHandlerWithReturnType<object, KeyEventArgs, bool>(onKeyEvent);
        }
        public SAFLinearView(TV.NUI.LinearView.Attributes attrs, TV.NUI.LinearBridge bridge, string name = null) : base(attrs, bridge, name)
        {
            KeyEvent += new EventHandlerWithReturnType<object, KeyEventArgs, bool>(onKeyEvent);
        }

        /// <summary>
        /// Tears down in order: timer, key handler, view-model subscriptions, then the native view;
        /// a second call returns at once through the disposed check.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            SAFLogger.Log("SAFLinearView dispose function in");

            if (this.disposed)
                return;

            if (type == DisposeTypes.Implicit)
            {
            }

            // Stopping the timer first keeps a pending tick from running the long-press command on
            // a disposed view.
            removeTimer();
            //dispose C# object here, 自己需要的一些资源处理可以放到这里
            KeyEvent -= new EventHandlerWithReturnType<object, KeyEventArgs, bool>(onKeyEvent);
            // Unsubscribing with a new delegate instance works because delegates compare equal by
            // target and method.
            if (viewModel != null)
            {
                viewModel.PropertyChanged -= new PropertyChangedEventHandler(onVMPropertyChanged);
                foreach (DataCollectionBase dataCollection in viewModel.DataCollectionList)
                {
                    dataCollection.CollectionChanged -= new NotifyCollectionChangedEventHandler(onVMCollectionChanged);
                }
            }
            //dispose NUIObject here
            base.Dispose(type);
            SAFLogger.Log("SAFLinearView dispose function out");
        }

        /// <summary>
        /// Forwards the original sender and event args unchanged to itemClickCommand; args may not
        /// be a LinearViewCmdArgs, so the log uses null-conditional access.
        /// </summary>
        private void onItemClicked(object sender, CommandEventArgs e)
        {
            SAFLogger.Log("[SAFLinearView.cs@init]list item clicked ");
            if (itemClickCommand != null)
            {
                SAFLogger.Log("[SAFLinearView.cs@init]itemClickCommand is not null ");
                LinearViewCmdArgs args = e.Parameter as LinearViewCmdArgs;
                SAFLogger.Log("[SAFLinearView.cs@init]itemClickCommand args.focusGroupItem = " + args?.FocusGroupIndex + ", args.focusIndexItem = " + args?.FocusItemIndex);
                itemClickCommand.Execute(sender, e);
            }
            else
            {
                SAFLogger.Log("[SAFLinearView.cs@init]list item clicked cmd is null, do nothing");
            }
        }

        public void BindCommand(DelegateCommand cmd)
        {
            itemClickCommand = cmd;
        }

        /// <summary>
        /// Turns on long-press mode, which also changes plain clicks: they fire on Return release
        /// instead of Return press.
        /// </summary>
        public void BindLongPressCommand(DelegateCommand cmd)
        {
            itemLongClickCommand = cmd;
            bNeedLongPress = true;
        }

        /// <summary>
        /// Steps run in order: record the mapping, keep the view model, load the current value,
        /// then subscribe. Each call replaces viewModel, so one view follows only the latest view
        /// model.
        /// </summary>
        public void BindProperty(BindPropertyType _propertyType, ViewModelBase viewModelBase, string _VMPropertyName)
        {
            SAFLogger.Log("[SAFLinearView.cs] srcPropertyName = " + _propertyType + ",VM = " + viewModelBase +
                ", binding VMPropertyName = " + _VMPropertyName);
            bindData.AddBindData((int)_propertyType, _VMPropertyName);
            viewModel = viewModelBase;
            updateProperty(_VMPropertyName);
            viewModel.PropertyChanged += new PropertyChangedEventHandler(onVMPropertyChanged);
        }

        /// <summary>
        /// The collection's Add, Remove and Move notifications become item edits in the bridge,
        /// always in group 0.
        /// </summary>
        public void BindCollection(DataCollectionBase collectionBase)
        {
            SAFLogger.Log($"BindCollection : {collectionBase}");
            collectionBase.CollectionChanged += new NotifyCollectionChangedEventHandler(onVMCollectionChanged);
        }

        /// <summary>
        /// Drops the mapping for this type; the PropertyChanged subscription on the view model
        /// stays.
        /// </summary>
        public void UnBindProperty(BindPropertyType _propertyType)
        {
            SAFLogger.Log($"_propertyType = {_propertyType}");
            bindData.DelBindData((int)_propertyType);
        }
        private void onVMCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SAFLogger.Log("onVMCollectionChanged.");
            innerEventHandler(e);
        }

        /// <summary>
        /// Finds the bound type for the view-model property and, for DATA_LIST, reads the property
        /// by reflection and resets the bridge with its contents.
        /// </summary>
        private void updateProperty(string _VMPropertyName)
        {
            BindPropertyType _propertyName = (BindPropertyType)bindData.GetBindSrcProperty(_VMPropertyName);
            SAFLogger.Log("[SAFLinearView.cs] binding, _propertyName =" + _propertyName + ", _VMPropertyName =" + _VMPropertyName);
            switch (_propertyName)
            {
                // nothing to do
                case BindPropertyType.Max:
                case BindPropertyType.Min:
                    break;
                default:
                    {
                        Type type = viewModel.GetType();
                        // A missing property only logs and returns, leaving the view's current
                        // items as they are.
                        PropertyInfo propertyInfo = type.GetRuntimeProperty(_VMPropertyName);
                        if (propertyInfo == null)
                        {
                            SAFLogger.Log("propertyInfo is null, " + _VMPropertyName + " isnot find in the vm. Plz check in app side");
                            return;
                        }
                        SAFLogger.Log("[SAFLinearView.cs] binding, propertyInfo.BindPropertyType = " + propertyInfo.PropertyType.ToString());
                        SAFLogger.Log("[SAFLinearView.cs] binding, typeof(List<object>) = " + typeof(List<object>));
                        switch (_propertyName)
                        {
                            case BindPropertyType.DATA_LIST:
                                {
                                    // Only two exact property types are taken: List<object> for a
                                    // flat list and List<List<object>> for a grouped list; other
                                    // types do nothing.
                                    if (propertyInfo.PropertyType.Equals(typeof(List<object>)))
                                    {
                                        List<object> list1 = (List<object>)propertyInfo.GetValue(viewModel, null);
                                        // A null list leaves the view unchanged instead of
                                        // clearing it.
                                        if (list1 == null)
                                        {
                                            return;
                                        }

                                        // The bridge receives a new outer list holding the same
                                        // item references, not the view model's own list object.
                                        List<object> list = new List<object>();
                                        foreach (object listItem in list1)
                                        {
                                            list.Add(listItem);
                                        }
                                        GetBridge()?.Reset(list, true);
                                    }
                                    else if (propertyInfo.PropertyType.Equals(typeof(List<List<object>>)))
                                    {
                                        List<List<object>> dataList = (List<List<object>>)propertyInfo.GetValue(viewModel, null);
                                        if (dataList == null)
                                        {
                                            return;
                                        }
                                        List<List<object>> list = new List<List<object>>();
                                        foreach (List<object> listItem in dataList)
                                        {
                                            list.Add(listItem);
                                        }
                                        SAFLogger.Log("[SAFLinearView.cs] binding,List<List<object>> list.count = " + list.Count);
                                        GetBridge()?.Reset(list, true);
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }

        }
        /// <summary>
        /// Reacts only to names registered through BindProperty, then reloads that property through
        /// updateProperty.
        /// </summary>
        private void onVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propertyName = e.PropertyName;
            SAFLogger.Log("[SAFLinearView.cs] e.PropertyName = " + propertyName);
            if (!bindData.IsBindProperty(propertyName))
            {
                SAFLogger.Log("[SAFLinearView.cs] e.PropertyName:" + propertyName + " is not bind into this instance");
                return;
            }
            // A name is split on ':'; e.g. "dataListInner:3" gives "dataListInner" as its first
            // part and is skipped without a reload.
            string[] splitArray = parsePropertyName(propertyName);
            if (splitArray[0].Equals("dataListInner"))
            {
                return;
            }
            updateProperty(e.PropertyName);

        }

        /// <summary>
        /// Maps collection changes to the bridge in group 0, using only the first item of NewItems.
        /// Actions other than Remove, Add and Move fall through the switch and change nothing.
        /// </summary>
        private void innerEventHandler(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedAction action = e.Action;
            SAFLogger.Log("e.Action = " + e.Action);
            SAFLogger.Log("e.NewItems = " + e.NewItems);
            SAFLogger.Log("e.NewStartingIndex = " + e.NewStartingIndex);
            SAFLogger.Log("e.OldItems = " + e.OldItems);
            SAFLogger.Log("e.OldStartingIndex = " + e.OldStartingIndex);
            switch (action)
            {
                case NotifyCollectionChangedAction.Remove:
                    {
                        bool ani = false;
                        // Removals run without animation.
                        innerRemoveHandler(0, e.OldStartingIndex, ani);
                    }
                    break;
                case NotifyCollectionChangedAction.Add:
                    {
                        innerInsertHandler(0, e.NewStartingIndex, e.NewItems[0]);
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    innerMoveHandler(0, e.NewStartingIndex, e.OldStartingIndex, e.NewItems[0]);
                    break;

            }
        }

        /// <summary>
        /// The focused indices are read only to be logged; the removal itself does not use them.
        /// </summary>
        private void innerRemoveHandler(int groupIndex, int itemIndex, bool ani = false)
        {
            SAFLogger.Log("[SAFLinearView.cs@innerRemoveHandler] Remove the itemindex = " + itemIndex);
            int tmpGroupIndex;
            int tmpItemIndex;
            GetFocusItemIndex(out tmpGroupIndex, out tmpItemIndex);
            SAFLogger.Log("[SAFLinearView.cs@innerRemoveHandler]focused groupindex = " + tmpGroupIndex + ", itemindex = " + tmpItemIndex);
            GetBridge()?.Remove(itemIndex, groupIndex, ani, true);

        }
        private void innerInsertHandler(int groupIndex, int itemIndex, object itemData)
        {
            // A null item is skipped, so the view then holds one item fewer than the collection.
            if (itemData == null)
            {
                SAFLogger.Log("[SAFLinearView.cs@innerInsertHandler] itemData is null");
                return;
            }
            SAFLogger.Log("[SAFLinearView.cs@innerInsertHandler] Insert to itemindex = " + itemIndex);
            GetBridge()?.Insert(itemIndex, itemData, groupIndex, true);
        }

        private void innerMoveHandler(int groupIndex, int newIndex, int oldIndex, object itemData)
        {
            SAFLogger.Log("[SAFLinearView.cs@innerRemoveHandler] Move newIndex = " + newIndex + ", oldIndex = " + oldIndex);
            int tmpGroupIndex;
            int tmpItemIndex;
            GetFocusItemIndex(out tmpGroupIndex, out tmpItemIndex);
            SAFLogger.Log("[SAFLinearView.cs@innerRemoveHandler]focused groupindex = " + tmpGroupIndex + ", itemindex = " + tmpItemIndex);
            // A move is done as a remove at oldIndex and an insert at newIndex; e.g. old 4, new 1
            // takes item 4 out and puts itemData at 1.
            if(!moveTrigger)
            {
                GetBridge()?.Remove(oldIndex, groupIndex, false, true);
                GetBridge()?.Insert(newIndex, itemData, groupIndex, true);
            }
        }

        /// <summary>
        /// Splits on ':' and returns every part; a name with no ':' gives a one-element array
        /// holding the whole name.
        /// </summary>
        private string[] parsePropertyName(string propertyName)
        {
            string[] splitArray = new string[5];
            splitArray = propertyName.Split(':');
            return splitArray;
        }

        /// <summary>
        /// Runs about one second after a Return Down event: sends the long-press command with the
        /// focused group and item, marks the press as handled and removes the timer so it fires
        /// once per press.
        /// </summary>
        private bool TimerTick(object source, EventArgs e)
        {
            SAFLogger.Log("[SAFLinearView] TimerTick IN");
            int groupIndex;
            int itemIndex;
            GetFocusItemIndex(out groupIndex, out itemIndex);
            LinearViewCmdArgs args = new LinearViewCmdArgs(groupIndex, itemIndex);
            CommandEventArgs eventArgs = new CommandEventArgs(null, args);
            itemLongClickCommand.Execute(source, eventArgs);
            bLongPressEvent = true;
            removeTimer();
            return true;
        }
        private void removeTimer()
        {
            SAFLogger.Log("[SAFLinearView] removeTimer IN");
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= TimerTick;
                timer.Dispose();
                timer = null;
            }
        }
        private bool onKeyEvent(object source, KeyEventArgs e)
        {
            // Returns true when the key is consumed here; false lets it go on to other handlers.
            SAFLogger.Log("[SAFLinearView.cs@onLinearViewEventHandler] e.Key.State =[Down = 0,Up = 1, Last = 2] " + e.Key.State);
            bool ret = false;
            // In long-press mode, Return Down and Up are consumed here; the Down branch below
            // never sees Return then.
            if (bNeedLongPress && e.Key.KeyPressedName == "Return")
            {
                SAFLogger.Log("[SAFLinearView] NeedLongPress  IN");
                if (e.Key.State == Key.StateType.Down)
                {
                    bDownEventMathed = true;
                    bLongPressEvent = false;
                    // Repeated Down events while the key is held do not restart the timer, so the
                    // tick comes one second after the first Down.
                    if (timer == null)
                    {
                        timer = new Timer(1000);
                        timer.Tick += TimerTick;
                        timer.Start();
                    }
                }
                else if (e.Key.State == Key.StateType.Up)
                {
                    // The tick already sent the long-press command, so this release only clears
                    // the flag.
                    if (bLongPressEvent)
                    {
                        SAFLogger.Log("[SAFLinearView] already send long press event!");
                        bLongPressEvent = false;
                    }
                    else
                    {
                        SAFLogger.Log("[SAFLinearView] it's click event!");
                        // Released before the tick: the timer is cancelled so no long press
                        // follows this click.
                        removeTimer();
                        if (!bDownEventMathed)
                        {
                            SAFLogger.Log("Up event is trasfer from other widget, not linearView, ignore ");
                            return false;
                        }
                        TV.NUI.LinearView view = source as TV.NUI.LinearView;
                        int groupIndex = -1, itemIndex = -1;
                        // If source is not a LinearView the indices stay -1 and the command
                        // receives (-1, -1).
                        view?.GetFocusItemIndex(out groupIndex, out itemIndex);
                        LinearViewCmdArgs args = new LinearViewCmdArgs(groupIndex, itemIndex);
                        CommandEventArgs eventArgs = new CommandEventArgs(e, args);
                        itemClickCommand?.Execute(source, eventArgs);
                    }
                    // Cleared on every Up so the next Up needs a new Down on this view.
                    bDownEventMathed = false;
                }
                ret = true;
            }
            else if (e.Key.State == Key.StateType.Down)
            {
                TV.NUI.LinearView view = source as TV.NUI.LinearView;
                if (view == null)
                {
                    SAFLogger.Log("source is null, return");
                    return ret;
                }
                int focusGroupIndex;
                int focusItemIndex;
                // The indices are read before MoveFocus, so the edge checks below use the position
                // the key was pressed on.
                view.GetFocusItemIndex(out focusGroupIndex, out focusItemIndex);
                SAFLogger.Log("[SAFLinearView.cs@init]onLinearViewEventHandler, linearView name = " + view.Name + ",focusGroupIndex = " + focusGroupIndex + ", focusItemIndex = " + focusItemIndex);
                SAFLogger.Log("[SAFLinearView.cs@init]onLinearViewEventHandler, view.GetGroupCount() = " + view.GetGroupCount() + ",view.GetItemCount() = " + view.GetItemCount(focusGroupIndex));
                SAFFocusMgr focusmgr = SAFFocusMgr.GetInstance();
                switch (e.Key.KeyPressedName)
                {
                    case "Right":
                        {
                            view.MoveFocus(e.Key.KeyPressedName);
                            // Focus was on the last item of the last group; e.g. 2 groups with
                            // GetItemCount(1) = 5 and focus (1, 4) gives 1 == 2 - 1 and 4 == 5 -
                            // 1, so focus moves to the view SAFFocusMgr gives for Right.
                            if (focusGroupIndex == view.GetGroupCount() - 1 && focusItemIndex == view.GetItemCount(focusGroupIndex) - 1)
                            {
                                Tizen.NUI.BaseComponents.View nextItem = focusmgr.GetNextItemRule(view, Tizen.NUI.BaseComponents.View.FocusDirection.Right);
                                if (nextItem != null)
                                {
                                    ret = true;
                                    focusmgr.SetFocus(nextItem);
                                }
                                else
                                {
                                    // No neighbour to the right, so the key is left unhandled for
                                    // other handlers.
                                    ret = false;
                                }
                            }
                            else
                            {
                                ret = true;
                            }
                        }
                        break;
                    case "Left":
                        {
                            view.MoveFocus(e.Key.KeyPressedName);
                            // Only the first item of the first group, (0, 0), passes Left to
                            // SAFFocusMgr; any other position counts as handled inside the view.
                            if (focusGroupIndex == 0 && focusItemIndex == 0)
                            {
                                Tizen.NUI.BaseComponents.View nextItem = focusmgr.GetNextItemRule(view, Tizen.NUI.BaseComponents.View.FocusDirection.Left);
                                if (nextItem != null)
                                {
                                    ret = true;
                                    focusmgr.SetFocus(nextItem);
                                }
                                else
                                {
                                    ret = false;
                                }
                            }
                            else
                            {
                                ret = true;
                            }
                        }
                        break;
                    case "Up":
                        {
                            SAFLogger.Log("move to up view");
                            view.MoveFocus(e.Key.KeyPressedName);
                            // Up and Down always ask SAFFocusMgr for a neighbour, whatever the
                            // focused item, and are handled only when one exists.
                            Tizen.NUI.BaseComponents.View nextItem = focusmgr.GetNextItemRule(view, Tizen.NUI.BaseComponents.View.FocusDirection.Up);
                            if (nextItem != null)
                            {
                                ret = true;
                                focusmgr.SetFocus(nextItem);
                            }
                            else
                            {
                                ret = false;
                            }
                        }
                        break;
                    case "Down":
                        {
                            SAFLogger.Log("move to down view");
                            view.MoveFocus(e.Key.KeyPressedName);
                            Tizen.NUI.BaseComponents.View nextItem = focusmgr.GetNextItemRule(view, Tizen.NUI.BaseComponents.View.FocusDirection.Down);
                            if (nextItem != null)
                            {
                                ret = true;
                                focusmgr.SetFocus(nextItem);
                            }
                            else
                            {
                                ret = false;
                            }
                        }
                        break;
                    case "Return":
                        {
                            // Without long press, a click fires on Return Down with the position
                            // read before any focus move.
                            LinearViewCmdArgs args = new LinearViewCmdArgs(focusGroupIndex, focusItemIndex);
                            CommandEventArgs eventArgs = new CommandEventArgs(e, args);
                            onItemClicked(source, eventArgs);
                            ret = true;
                        }
                        break;
                }
            }
            // Keys with no case above leave ret false.
            return ret;
        }
    }
}
