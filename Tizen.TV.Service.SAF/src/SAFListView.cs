/*
 * Extends ListView with view-model binding and remote-key navigation. Each constructor hooks
 * onKeyEvent and creates a BindData that is given UpdateProperty as its callback. BindProperty and
 * UnBindProperty register or remove a view-model property under a BindPropertyType slot, and
 * UpdateProperty copies a bound List<object> into the list's bridge. Up and Down move within the
 * list and hand focus to SAFFocusMgr at either end, Left and Right always go through SAFFocusMgr,
 * and Return runs the command set by BindCommand with the focused index. Dispose unhooks the key
 * handler and, on explicit disposal, releases bindData.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Tizen.TV.NUI;



namespace Tizen.TV.Service.SAF
{
    public class SAFListView : ListView
    {
        /// <summary>
        /// Min and Max bound the usable slots; UpdateProperty ignores both, and only DATA_LIST is
        /// acted on.
        /// </summary>
        public enum BindPropertyType
        {
            Min = -1,
            DATA_LIST = 0,
            Max = 1,
        }

        /// <summary>
        /// Stays null until BindCommand is called; a Return press then only logs.
        /// </summary>
        private DelegateCommand itemClickCommand { get; set; }
        private BindData bindData = null;

        /// <summary>
        /// Every constructor must both subscribe onKeyEvent and create bindData, or key navigation
        /// or binding silently stops working for views built that way.
        /// </summary>
        public SAFListView(string style) : base(style)
        {
            this.KeyEvent += this.onKeyEvent;
            this.bindData = new BindData(this.UpdateProperty);
        }

        public SAFListView(ListView.Attributes attrs = null) : base(attrs)
        {
            this.KeyEvent += this.onKeyEvent;
            this.bindData = new BindData(this.UpdateProperty);
        }

        public SAFListView() : base((ListView.Attributes)null)
        {
            this.KeyEvent += this.onKeyEvent;
            this.bindData = new BindData(this.UpdateProperty);
        }

        protected override void Dispose(global::Tizen.NUI.DisposeTypes type)
        {
            SAFLogger.Log("SAFListView dispose function in");
            // Guards against a second Dispose, which would otherwise dispose bindData again and
            // hit a null reference after it was cleared.
            if (this.disposed)
            {
                return;
            }

            // bindData is released only on explicit disposal; on other dispose types it is left as
            // is, but the key handler is still removed.
            if (type == global::Tizen.NUI.DisposeTypes.Explicit)
            {
                this.bindData.Dispose();
                this.bindData = null;
            }
            this.KeyEvent -= this.onKeyEvent;
            base.Dispose(type);
            SAFLogger.Log("SAFListView dispose function out");
        }

        /// <summary>
        /// Only reached from the Return key. The cast to ListViewCmdArgs is used just for logging,
        /// so a parameter of another type logs an empty index and the command still runs with the
        /// original sender and event args.
        /// </summary>
        private void onItemClicked(Object sender, CommandEventArgs e)
        {
            SAFLogger.Log("[SAFLinearView.cs@init]list item clicked ");
            if (itemClickCommand != null)
            {
                SAFLogger.Log("[SAFLinearView.cs@init]itemClickCommand is not null ");

                ListViewCmdArgs args = e.Parameter as ListViewCmdArgs;
                SAFLogger.Log("[SAFLinearView.cs@init]itemClickCommand args.focusIndexItem = " + args?.FocusItemIndex);
                itemClickCommand.Execute(sender, e);
            }
            else
            {
                SAFLogger.Log("list item clicked cmd is null, do noting");
            }
        }

        /// <summary>
        /// Replaces any previously bound command; passing null turns Return handling into a no-op.
        /// </summary>
        public void BindCommand(DelegateCommand cmd)
        {
            itemClickCommand = cmd;
        }

        /// <summary>
        /// The enum value is cast to int and used as the slot key in BindData, so binding the same
        /// type again targets the same slot.
        /// </summary>
        public void BindProperty(BindPropertyType _propertyType, ViewModelBase _VM, string _VMPropertyName)
        {
            SAFLogger.Log("[SAFLinearView.cs] srcPropertyName = " + _propertyType + ",VM = " + _VM + ", binding VMPropertyName = " + _VMPropertyName);
            this.bindData.AddBindData((int)_propertyType, _VM, _VMPropertyName);
        }
        public void UnBindProperty(BindPropertyType _propertyType)
        {
            SAFLogger.Log("_propertyType = " + _propertyType);
            this.bindData.DelBindData((int)_propertyType);
        }

        /// <summary>
        /// Callback from BindData. It ignores the Min and Max sentinels and a null propertyInfo,
        /// then handles only DATA_LIST.
        /// </summary>
        public void UpdateProperty(int bindType, PropertyInfo propertyInfo, ViewModelBase _VM)
        {
            BindPropertyType propertyType = (BindPropertyType)bindType;

            if (propertyType.Equals(BindPropertyType.Max) || propertyType.Equals(BindPropertyType.Min) || propertyInfo == null)
            {
                return;
            }

            if (propertyType.Equals(BindPropertyType.DATA_LIST))
            {
                SAFLogger.Log("propertyType = BindPropertyType.DATA_LIST");
                // The property must hold exactly a List<object>; a List<string>, for example,
                // makes this cast throw InvalidCastException.
                List<object> VMDataList = (List<object>)propertyInfo.GetValue(_VM, null);

                if (VMDataList == null)
                {
                    return;
                }

                SAFLogger.Log("The VM dataList num  = " + VMDataList.Count);

                // The bridge receives a new list holding the same items rather than the view
                // model's own list instance.
                List<object> datalist = new List<object>();

                foreach (object data in VMDataList)
                {
                    datalist.Add(data);
                }

                // With no bridge the new data is dropped without any message.
                var bridge = base.GetBridge();
                if (bridge != null)
                {
                    SAFLogger.Log("Will setBridge(bridge) to reset data list");
                    // Clear followed by AddAll replaces the whole contents, so an empty view-model
                    // list empties the view.
                    bridge.Clear();
                    bridge.AddAll(datalist);
                }

            }
        }

        /// <summary>
        /// Only key-down events are handled. Returning true consumes the five handled keys; other
        /// keys and key-up events return false.
        /// </summary>
        private bool onKeyEvent(object source, global::Tizen.NUI.BaseComponents.View.KeyEventArgs e)
        {
            SAFLogger.Log("e.Key.State = " + e.Key.State + ", e.Key.KeyPressedName = " + e.Key.KeyPressedName);

            bool result = false;

            if (source == null)
            {
                SAFLogger.Log("source is null, return");
                return result;
            }

            if (e.Key.State == global::Tizen.NUI.Key.StateType.Down)
            {
                var listView = source as ListView;
                if (listView == null)
                {
                    SAFLogger.Log("listView is null, return!!");
                    return result;
                }

                SAFFocusMgr focusMgr = SAFFocusMgr.GetInstance();
                switch (e.Key.KeyPressedName)
                {
                    case "Right":
                        {
                            var toRightView = focusMgr.GetNextItemRule(listView, global::Tizen.NUI.BaseComponents.View.FocusDirection.Right);
                            if (toRightView != null)
                            {
                                focusMgr.SetFocus(toRightView);
                            }
                            // Set even when no neighbour is found, so the key is consumed and
                            // focus stays where it was.
                            result = true;
                            break;
                        }
                    case "Left":
                        {
                            var toLeftView = focusMgr.GetNextItemRule(listView, global::Tizen.NUI.BaseComponents.View.FocusDirection.Left);
                            if (toLeftView != null)
                            {
                                focusMgr.SetFocus(toLeftView);
                            }
                            result = true;
                            break;
                        }
                    case "Up":
                        {
                            SAFLogger.Log("listView.FocusItemIndex = " + listView.FocusItemIndex);
                            // With FocusItemIndex 3 the selection moves up inside the list; at
                            // index 0 focus leaves the list through SAFFocusMgr.
                            if (listView.FocusItemIndex > 0)
                            {
                                SAFLogger.Log("");
                                listView.Move("Up");
                            }
                            else
                            {
                                var toUpView = focusMgr.GetNextItemRule(listView, global::Tizen.NUI.BaseComponents.View.FocusDirection.Up);
                                if (toUpView != null)
                                {
                                    focusMgr.SetFocus(toUpView);
                                }
                            }
                            result = true;
                            break;
                        }
                    case "Down":
                        {
                            // With NumOfItem 5, indexes 0 to 3 move down and index 4 hands off to
                            // SAFFocusMgr; an empty list gives a bound of -1, so it always hands
                            // off.
                            if (listView.FocusItemIndex < listView.NumOfItem - 1)
                            {
                                listView.Move("Down");
                            }
                            else
                            {
                                var toDownView = focusMgr.GetNextItemRule(listView, global::Tizen.NUI.BaseComponents.View.FocusDirection.Down);
                                if (toDownView != null)
                                {
                                    focusMgr.SetFocus(toDownView);
                                }
                            }
                            result = true;
                            break;
                        }
                    case "Return":
                        {
                            // Wraps the focused index in ListViewCmdArgs so the bound command can
                            // tell which item was chosen.
                            ListViewCmdArgs args = new ListViewCmdArgs(listView.FocusItemIndex);
                            CommandEventArgs cmdArgs = new CommandEventArgs(e, args);
                            this.onItemClicked(source, cmdArgs);
                            result = true;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            return result;
        }
    }
}
