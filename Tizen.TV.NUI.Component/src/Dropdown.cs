/*
 * A dropdown control built from two children: a DropdownButton that shows the current choice and
 * an OptionList that opens over or beside it. FocusedControl decides which child gets keys and
 * clicks. A button click or a Return key plays a show animation for the list, and focus moves into
 * the list only when that animation finishes. Picking an item, Back, or moving focus off the
 * list's button-side edge hands focus back to the button and plays a hide animation. Picking an
 * item also copies its text to the button and raises ItemSelectedEvent. The attributes passed to
 * OnUpdate size the button and style the list, and their ListPosition chooses the list's pivot and
 * the Y targets of both animations.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using View = Tizen.NUI.BaseComponents.View;
using static Tizen.TV.NUI.Constants;
using System.Collections.Generic;

namespace Tizen.TV.NUI
{
    public class Dropdown : Control
    {
        /// <summary>
        /// Created in Initialize and set to null only by an explicit Dispose. The setters below do
        /// nothing to it while it is null.
        /// </summary>
        private DropdownButton dropdownButton = null;
        /// <summary>
        /// Added as a child of this control in Initialize and kept fully transparent until ShowList
        /// animates it. Both animation players act on this view.
        /// </summary>
        private OptionList optionList = null;
        /// <summary>
        /// Holds the attributes last passed to OnUpdate, cast to Dropdown.Attributes. It is null
        /// when the attributes are of another type. Its ListPosition is read by OnUpdate, ShowList,
        /// HideList and OnOptionListEvent.
        /// </summary>
        private Attributes dropdownAttrs = null;

        /// <summary>
        /// Created on the first ShowList and reused afterwards. Its Finished handler is what moves
        /// focus into the list.
        /// </summary>
        private AnimationPlayer listOpenAniPlayer = null;
        /// <summary>
        /// Created on the first HideList and reused afterwards. It has no Finished handler, because
        /// callers move focus to the button before hiding.
        /// </summary>
        private AnimationPlayer listCloseAniPlayer = null;

        /// <summary>
        /// One list entry for ResetListData(List&lt;ListData&gt;). Each field is passed unchanged
        /// to OptionList.AddData, so IconURL and IconSize may stay null.
        /// </summary>
        public class ListData
        {
            public string Text;
            public string IconURL;
            public Size2D IconSize;

            public ListData()
            {
            }
        }

        /// <summary>
        /// Up places the list above the button, with pivot BottomCenter. Down, or no value, leaves
        /// the pivot TopCenter so the list opens below the button.
        /// </summary>
        public enum ListPosition
        {
            Up,
            Down
        };

        public class Attributes : Control.Attributes
        {
            public DropdownButton.Attributes DropdownButtonAttrs = new DropdownButton.Attributes();
            public OptionList.Attributes OptionlistAttrs = new OptionList.Attributes();

            /// <summary>
            /// A null value is laid out and animated like Down. It differs in OnOptionListEvent,
            /// where focus moving out of the list never closes it.
            /// </summary>
            public ListPosition? ListPosition = null;

            public Attributes() { }

            /// <summary>
            /// Copies by cloning each sub-attribute object, so changing the copy does not change
            /// the source. When attrs is null, or a sub-attribute is null, the freshly constructed
            /// defaults declared above are kept.
            /// </summary>
            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                if (attrs.DropdownButtonAttrs != null)
                {
                    DropdownButtonAttrs = attrs.DropdownButtonAttrs.Clone() as DropdownButton.Attributes;
                }
                if (attrs.OptionlistAttrs != null)
                {
                    OptionlistAttrs = attrs.OptionlistAttrs.Clone() as OptionList.Attributes;
                }
                ListPosition = attrs.ListPosition;
            }

            /// <summary>
            /// Goes through the copy constructor, so the result is a Dropdown.Attributes with its
            /// own cloned button and list attributes.
            /// </summary>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>
        /// A call to new Dropdown() binds here rather than to the optional-parameter constructor
        /// below, because C# prefers the candidate that needs no omitted arguments.
        /// </summary>
        public Dropdown()
        {
            Initialize();
        }

        public Dropdown(Attributes attrs = null) : base(attrs, null)
        {
            Initialize();
        }

        public Dropdown(string style) : base(style, null)
        {
            Initialize();
        }

        /// <summary>
        /// Raised from OnOptionListEvent when an item is chosen. By then the button text has been
        /// updated and HideList has been called. The args carry the new SelectedItemIndex.
        /// </summary>
        public event EventHandler<ItemSelectedEventArgs> ItemSelectedEvent
        {
            add
            {
                itemSelectedHander += value;
            }
            remove
            {
                itemSelectedHander -= value;
            }
        }

        /// <summary>
        /// Get/Set button text of dropdown
        /// </summary>
        public string ButtonText
        {
            get
            {
                return dropdownButton.Text;
            }
            // Whenever this control has VoiceTexts or TranslatableVoiceTexts set, the button's own
            // VoiceTexts are cleared after its text changes. Otherwise the button's voice texts
            // are left as they are.
            set
            {
                if (dropdownButton != null)
                {
                    dropdownButton.Text = value;
                    if (VoiceTexts != null || TranslatableVoiceTexts != null)
                    {
                        dropdownButton.VoiceTexts = null;
                    }
                }
            }
        }

        /// <summary>
        /// Get/Set enable text markup
        /// </summary>
        public bool EnableButtonTextMarkup
        {
            get
            {
                return dropdownButton.EnableTextMarkup;
            }
            // The setter applies the flag to both the button and the list items, while the getter
            // reads it back only from the button.
            set
            {
                if (dropdownButton != null)
                {
                    dropdownButton.EnableTextMarkup = value;
                }

                if (optionList != null)
                {
                    TNLog.I($"EnableButtonTextMarkup {value}");
                    optionList.EnableItemTextMarkup = value;
                }
            }
        }

        /// <summary>
        /// Get/Set Icon URL of dropdown
        /// </summary>
        public string ButtonIconURL
        {
            get
            {
                return dropdownButton.IconURL;
            }
            set
            {
                if (dropdownButton != null)
                {
                    dropdownButton.IconURL = value;
                }
            }
        }

        /// <summary>
        /// Get/Set Icon size of dropdown
        /// </summary>
        public Size ButtonIconSize
        {
            get
            {
                return dropdownButton.IconSize;
            }
            // A null size throws. Otherwise a new Size is built from the width and height with
            // depth 0, so the caller's depth is dropped and the caller's object is not handed to
            // the button.
            set
            {
                if (null == value)
                {
                    throw new InvalidOperationException("Wrong size value of icon. It shoud be a not-null value!");
                }
                TNLog.I($"[{Name}] Width: {value.Width} Height: {value.Height}");
                if (dropdownButton != null)
                {
                    dropdownButton.IconSize = new Size(value.Width, value.Height, 0);
                }
            }
        }

        /// <summary>
        /// Get/Set state enable of button
        /// </summary>
        public bool StateEnable
        {
            get
            {
                return dropdownButton.StateEnable;
            }
            // The value is only logged and forwarded to the button. The control keeps no copy of
            // its own.
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                if (dropdownButton != null)
                {
                    dropdownButton.StateEnable = value;
                }
            }
        }

        /// <summary>
        /// Get current state of button
        /// </summary>
        public Button.States CurrentState => dropdownButton.CurrentState;


        /// <summary>
        /// ListView item height of dropdown
        /// </summary>
        public int ListItemHeight
        {
            get
            {
                return optionList.ItemHeight;
            }
            // Forwarded to the list. The getter reads it back from the list rather than from a
            // local field.
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                if (optionList != null)
                {
                    optionList.ItemHeight = value;
                }
            }
        }

        /// <summary>
        /// List update data
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newText"></param>
        public void UpdateListData(int index, string newText)
        {
            TNLog.I($"[{Name}] index: {index} newText: {newText} optionList: {optionList}");
            // Replaces the text at index in place, without changing the number of items.
            if (optionList != null)
            {
                optionList.UpdateData(index, newText);
            }
        }

        /// <summary>
        /// Reset list data
        /// </summary>
        /// <param name="textList"></param>
        public void ResetListData(List<string> textList)
        {
            TNLog.I($"[{Name}] textList: {textList.Count} optionList: {optionList}");
            if (optionList != null)
            {
                // Removes items from index 0 for the whole current count, then appends each string
                // in list order. The list afterwards holds exactly the strings of textList.
                optionList.RemoveData(0, optionList.NumOfItem);
                foreach (var text in textList)
                {
                    optionList.AddData(text);
                }
            }
        }

        /// <summary>
        /// Reset list data
        /// </summary>
        /// <param name="dataList"></param>
        public void ResetListData(List<ListData> dataList)
        {
            TNLog.I($"[{Name}] textList: {dataList?.Count} optionList: {optionList}");
            // A null dataList only empties the list. Otherwise each entry is appended with its
            // text, icon URL and icon size.
            if (optionList != null)
            {
                optionList.RemoveData(0, optionList.NumOfItem);
                if (dataList != null)
                {
                    foreach (var data in dataList)
                    {
                        optionList.AddData(data.Text, data.IconURL, data.IconSize);
                    }
                }
            }
        }

        /// <summary>
        /// Attach scroll bar to list of dropdown
        /// </summary>
        /// <param name="scrollBar"></param>
        public void AttachListScrollBar(ScrollBar scrollBar)
        {
            TNLog.I($"[{Name}] scrollBar: {scrollBar}");
            // Forwarded to the list. The same scroll bar object is passed to RemoveListScrollBar
            // to detach it.
            if (optionList != null)
            {
                optionList.AttachScrollBar(scrollBar);
            }
        }

        /// <summary>
        /// Remove scroll bar
        /// </summary>
        /// <param name="scrollBar"></param>
        public void RemoveListScrollBar(ScrollBar scrollBar)
        {
            TNLog.I($"[{Name}] scrollBar: {scrollBar}");
            if (optionList != null)
            {
                optionList.RemoveScrollBar(scrollBar);
            }
        }

        /// <summary>
        /// Get/Set selected list item index
        /// </summary>
        public int SelectedListItemIndex
        {
            get
            {
                return optionList.SelectItemIndex;
            }
            // Besides selecting the item, this writes its text to ButtonText, so the button's
            // voice-text rule applies. For example, setting 2 shows the third item's text on the
            // button.
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                if (optionList != null)
                {
                    optionList.SelectItemIndex = value;
                    ButtonText = optionList.TextString(value);
                }
            }
        }

        /// <summary>
        /// Get/Set focused list item index
        /// </summary>

        public int FocusListItemIndex
        {
            get
            {
                return optionList.FocusItemIndex;
            }
            // Only the list's focus index changes. ShowList overwrites this value with the
            // selected index, or 0, each time the list opens.
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                if (optionList != null)
                {
                    optionList.FocusItemIndex = value;
                }
            }
        }

        /// <summary>
        /// Get the number of item
        /// </summary>
        public int ListItemNumbers
        {
            // Read-only: the count changes only through the add, remove and reset methods.
            get
            {
                return optionList.NumOfItem;
            }
        }

        /// <summary>
        /// Add string data to list
        /// </summary>
        /// <param name="textString"></param>
        /// <param name="iconUrl"></param>
        /// <param name="iconSize"></param>
        public void AddListData(string textString, string iconUrl = null, Size2D iconSize = null)
        {
            TNLog.I("[" + Name + "] textString: " + textString);
            // The icon URL and size default to null and are passed unchanged to the list.
            if (optionList != null)
            {
                optionList.AddData(textString, iconUrl, iconSize);
            }
        }

        /// <summary>
        /// Remove item of index
        /// </summary>
        /// <param name="fromIndex"></param>
        /// <param name="removeNum"></param>
        public void RemoveListData(int fromIndex, int removeNum = 1)
        {
            TNLog.I($"[{Name}] fromIndex: {fromIndex}, removeNum: {removeNum}");
            optionList.RemoveData(fromIndex, removeNum);

            // When removal empties a list that holds focus, the list is hidden and focus returns
            // to the button, so keys still have a target. One case is removing the last remaining
            // item while the user is browsing.
            if (optionList.IsFocused && optionList.NumOfItem == 0)
            {
                HideList();
                FocusedControl = dropdownButton;
            }
        }

        /// <summary>
        /// Get text of index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string ListTextString(int index)
        {
            // Reads straight from the list with no range check here.
            return optionList.TextString(index);
        }

        /// <summary>
        /// Set size of list
        /// </summary>
        public Size SetListSize
        {
            get
            {
                return optionList.Size;
            }
            // A null size throws. Otherwise a fresh Size is built with depth 0 from the given
            // width and height.
            set
            {
                if (null == value)
                {
                    throw new InvalidOperationException("Wrong size value of the list. It shoud be a not-null value!");
                }
                TNLog.I($"[{Name}] List width: {value.Width}, height: {value.Height}");
                if (optionList != null)
                {
                    optionList.Size = new Size(value.Width, value.Height, 0);
                }
            }
        }

        /// <summary>
        /// Show list
        /// </summary>
        public void ShowList()
        {
            TNLog.I("[" + Name + "] ------ enter into Dropdown ShowList ------");

            // An empty or missing list never opens. The open animation does not run, so focus
            // never leaves the button.
            if (optionList == null || optionList.NumOfItem == 0)
            {
                return;
            }
            TNLog.D($"[{Name}] Item count: {optionList.NumOfItem} focusItemIndex: {optionList.FocusItemIndex} selectItemIndex: {optionList.SelectItemIndex}");
            // Focus starts on the selected item when its index is valid, and on item 0 otherwise.
            // For example, with 3 items and SelectItemIndex -1 or 5, focus goes to 0.
            if (optionList.SelectItemIndex >= 0 && optionList.SelectItemIndex < ListItemNumbers)
            {
                optionList.FocusItemIndex = optionList.SelectItemIndex;
            }
            else
            {
                optionList.FocusItemIndex = 0;
            }
            // A hide still running is cancelled first, so only the open animation moves the list
            // from here on.
            if (listCloseAniPlayer != null && (listCloseAniPlayer.State == AnimationPlayer.States.Playing))
            {
                listCloseAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }
            // The Finished handler is attached once, when the player is created. Later opens reuse
            // it.
            if (listOpenAniPlayer == null)
            {
                listOpenAniPlayer = new AnimationPlayer(optionList, TVMotionType.Show, AnimatorType.NUIAnimator);
                listOpenAniPlayer.Finished += OnListOpenAniFinished;
            }
            // Clearing drops the targets queued by the previous open. The player's default Show
            // parameter is queued, then a clone of it is retargeted to PositionY, so both run with
            // the same default timing.
            listOpenAniPlayer.Clear();
            listOpenAniPlayer.AnimateTo(listOpenAniPlayer.DefaultParam);
            AnimationParameter listCloseAnimationParameter = listOpenAniPlayer.DefaultParam.Clone();
            listCloseAnimationParameter.Property = "PositionY";

            // Down, or no value, targets the button's height minus SHADOW_MARGIN. For example,
            // with the 84-high button from SetAttribute, the list's top edge slides to 84 minus
            // SHADOW_MARGIN.
            if ((dropdownAttrs != null) && (dropdownAttrs.ListPosition != null) && (dropdownAttrs.ListPosition == ListPosition.Up))
            {
                listCloseAnimationParameter.DestinationValue = Constants.ORIGIN_POSITIONY + Constants.SHADOW_MARGIN;
            }
            else
            {
                listCloseAnimationParameter.DestinationValue = dropdownButton.SizeHeight - Constants.SHADOW_MARGIN;
            }
            listOpenAniPlayer.AnimateTo(listCloseAnimationParameter);
            listOpenAniPlayer.Play();
        }


        /// <summary>
        /// Hide list
        /// </summary>
        public void HideList()
        {
            TNLog.I($"[{Name}] ------ enter into Dropdown HideList ------");

            // An open still running is cancelled, which also means its Finished handler does not
            // move focus into a list that is closing.
            if (listOpenAniPlayer != null && (listOpenAniPlayer.State == AnimationPlayer.States.Playing))
            {
                listOpenAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }

            // Queues the Hide motion and a PositionY move built the same way as in ShowList. This
            // method changes no focus, so callers set FocusedControl first.
            if (listCloseAniPlayer == null)
            {
                listCloseAniPlayer = new AnimationPlayer(optionList, TVMotionType.Hide, AnimatorType.NUIAnimator);
            }
            listCloseAniPlayer.Clear();
            listCloseAniPlayer.AnimateTo(listCloseAniPlayer.DefaultParam);
            AnimationParameter listCloseAnimationParameter = listCloseAniPlayer.DefaultParam.Clone();
            listCloseAnimationParameter.Property = "PositionY";

            // For Up, the list returns to the button's height, the Y that OnUpdate gave it with
            // its bottom pivot. For Down, it returns to ORIGIN_POSITIONY.
            if ((dropdownAttrs != null) && (dropdownAttrs.ListPosition != null) && (dropdownAttrs.ListPosition == ListPosition.Up))
            {
                listCloseAnimationParameter.DestinationValue = dropdownButton.SizeHeight;
            }
            else
            {
                listCloseAnimationParameter.DestinationValue = Constants.ORIGIN_POSITIONY;
            }
            listCloseAniPlayer.AnimateTo(listCloseAnimationParameter);
            listCloseAniPlayer.Play();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            // The children and animation players are released only on an explicit dispose. An
            // implicit dispose goes straight to the base class.
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                if (dropdownButton != null)
                {
                    // Each child is detached and its handler unsubscribed before it is disposed.
                    // The field is then nulled, so the setters that check for null skip it.
                    this.Remove(dropdownButton);
                    dropdownButton.ClickedEvent -= ClickEventHandler;
                    dropdownButton.Dispose();
                    dropdownButton = null;
                }

                if (optionList != null)
                {
                    Window.Instance.Remove(optionList);
                    optionList.OptionListEvent -= OnOptionListEvent;
                    optionList.Dispose();
                    optionList = null;
                }

                // Each player is unsubscribed where a handler exists, cancelled, then disposed.
                // This keeps a running animation from acting on the disposed list.
                if (listOpenAniPlayer != null)
                {
                    listOpenAniPlayer.Finished -= OnListOpenAniFinished;
                    listOpenAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    listOpenAniPlayer.Dispose();
                    listOpenAniPlayer = null;
                }

                if (listCloseAniPlayer != null)
                {
                    listCloseAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    listCloseAniPlayer.Clear();
                    listCloseAniPlayer.Dispose();
                    listCloseAniPlayer = null;
                }
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Update attribute
        /// </summary>
        /// <param name="attrs"></param>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            // On the first call, the attributes are stored and applied, and an Up list gets its
            // bottom pivot. Because the button sits at Y 0, PositionY equal to the button's height
            // aligns the list's bottom edge with the button's bottom edge. On later calls, the new
            // attributes are applied only when they are a different object from the stored ones,
            // compared by reference.
            TNLog.D($"[{Name}] Width: {SizeWidth} Height: {SizeHeight}");
            if (this.attrs == null)
            {
                this.attrs = attrs;
                dropdownAttrs = attrs as Attributes;
                SetAttribute(dropdownAttrs);
                if ((dropdownAttrs != null) && (dropdownAttrs.ListPosition != null) && (dropdownAttrs.ListPosition == ListPosition.Up))
                {
                    optionList.PivotPoint = PivotPoint.BottomCenter;
                    optionList.PositionY = dropdownButton.SizeHeight;
                }
            }
            else
            {
                dropdownAttrs = attrs as Attributes;
                Attributes oldAttrs = this.attrs as Attributes;
                Attributes newAttrs = (attrs as Attributes);
                if ((newAttrs != null) && (oldAttrs != newAttrs))
                {
                    SetAttribute(newAttrs);
                }
            }
        }


        /// <summary>
        /// If the button is in the Selected state, the list is reopened, and focus moves into it
        /// once the open animation finishes. Otherwise the button takes focus.
        /// </summary>
        public override void OnFocusGained()
        {
            TNLog.I(">>>>>>>>> [" + Name + "]");

            if (dropdownButton.CurrentState == Button.States.Selected)
            {
                ShowList();
            }
            else
            {
                FocusedControl = dropdownButton;
            }
        }

        /// <summary>
        /// A Selected button first takes focus and the list is hidden. FocusedControl is then
        /// cleared, so OnKey returns false until focus is gained again.
        /// </summary>
        public override void OnFocusLost()
        {
            TNLog.I("[" + Name + "] <<<<<<<<<");

            if (dropdownButton.CurrentState == Button.States.Selected)
            {
                FocusedControl = dropdownButton;
                HideList();
            }
            FocusedControl = null;
        }

        /// <summary>
        /// Initialzie
        /// </summary>
        private void Initialize()
        {
            // The button is placed at the control's top-left corner with its position independent
            // of its pivot. The list is centred horizontally at the top, so it starts out
            // overlapping the button.
            dropdownButton = new DropdownButton()
            {
                Name = "DropdownButton",
                PositionUsesPivotPoint = false,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.Center,
                Position = new Position(0, 0, 0),
            };
            this.Add(dropdownButton);

            optionList = new OptionList()
            {
                Name = "OptionList",
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.TopCenter,
                ParentOrigin = ParentOrigin.TopCenter,
                Position = new Position(0, 0, 0)
            };
            this.Add(optionList);

            // The list starts transparent. RaiseToTop makes the button draw above the list
            // wherever the two overlap.
            optionList.Opacity = 0;
            dropdownButton.RaiseToTop();

            // Subscribed once here and unsubscribed in Dispose. A button click toggles the list,
            // and list events report item selection and focus leaving the list.
            dropdownButton.ClickedEvent += ClickEventHandler;
            optionList.OptionListEvent += OnOptionListEvent;
        }

        public override bool OnKey(Key key)
        {
            // With no focused child, the key is reported as unhandled.
            if (FocusedControl == null)
            {
                TNLog.W("[" + Name + "] FocusedControl is null !!");
                return false;
            }

            TNLog.I($"[{Name}] Key State: {key.State} name: {key.KeyPressedName} focusedControl: {FocusedControl?.Name}");
            // While the list has focus, every key is consumed, including key-up events and keys
            // not listed. Only key-down events act. Up and Down move focus within the list, Back
            // closes it, and Return is forwarded to the list's own OnKey.
            if (FocusedControl == optionList)
            {
                if (key.State == Key.StateType.Down)
                {
                    switch (key.KeyPressedName)
                    {
                        case "Up":
                            optionList.Move("Up");
                            break;
                        case "Down":
                            optionList.Move("Down");
                            break;
                        case "BackSpace":
                        case "XF86Back":
                            FocusedControl = dropdownButton;
                            HideList();
                            break;
                        case "Return":
                            optionList.OnKey(key);
                            break;
                        default:
                            break;
                    }
                }
                return true;
            }
            else if (FocusedControl == dropdownButton)
            {
                // The button handles its own keys. Any other focus target leaves the key
                // unhandled.
                return FocusedControl.OnKey(key);
            }
            return false;
        }

        private void ClickEventHandler(object source, Button.ClickEventArgs e)
        {
            TNLog.D("[" + Name + "] ------ enter into Dropdown ClickEventHandler ------");

            // The toggle follows FocusedControl, not whether the list is visible. A click during
            // the opening animation still sees button focus and calls ShowList again, which
            // restarts the open.
            if (FocusedControl == dropdownButton)
            {
                ShowList();
            }
            else if (FocusedControl == optionList)
            {
                FocusedControl = dropdownButton;
                HideList();
            }
        }

        /// <summary>
        /// The list takes focus only after it has finished opening, so keys keep going to the
        /// button during the animation.
        /// </summary>
        private void OnListOpenAniFinished(object sender, EventArgs e)
        {
            FocusedControl = optionList;
        }

        /// <summary>
        /// Deal with option list event
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void OnOptionListEvent(object o, ListView.ListEventArgs e)
        {
            switch (e.EventType)
            {
                case ListView.ListEventType.FocusMoveOut:
                    TNLog.D($"[{Name}] Focus move out, direction: {(Direction)e.param[0]}");
                    // The list closes only when focus leaves through the edge matching
                    // ListPosition: Up for an upward list, Down for a downward one. Any other
                    // direction, or a null ListPosition, leaves the list open and focused.
                    if (((dropdownAttrs?.ListPosition == ListPosition.Up) && e.param[0] == (int)Direction.Up) || ((dropdownAttrs?.ListPosition == ListPosition.Down) && e.param[0] == (int)Direction.Down))
                    {
                        FocusedControl = dropdownButton;
                        HideList();
                    }
                    break;
                case ListView.ListEventType.ItemSelected:
                    // The order is: focus returns to the button, the focused item becomes the
                    // selection, and its text goes onto the button under the same voice-text rule
                    // as ButtonText. Then HideList is called, and only after that are subscribers
                    // notified with the new index.
                    FocusedControl = dropdownButton;
                    optionList.SelectItemIndex = optionList.FocusItemIndex;
                    dropdownButton.Text = optionList.TextString(optionList.SelectItemIndex);
                    if (VoiceTexts != null || TranslatableVoiceTexts != null)
                    {
                        dropdownButton.VoiceTexts = null;
                    }
                    HideList();

                    ItemSelectedEventArgs itemSelectedEvent = new ItemSelectedEventArgs
                    {
                        SelectedItemIndex = optionList.SelectItemIndex
                    };
                    ItemSelectedHandler(this, itemSelectedEvent);
                    break;
                case ListView.ListEventType.FocusChange:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Carries the index stored in the list's SelectItemIndex at the moment the event is
        /// raised.
        /// </summary>
        public class ItemSelectedEventArgs : EventArgs
        {
            public int SelectedItemIndex;
        }

        /// <summary>
        /// The button is resized only when button attributes are present. Its width is taken from
        /// this control's SizeWidth at call time and its height is fixed at 84. For example, a
        /// 400-wide dropdown gets a 400x84 button, and later resizing of the dropdown does not
        /// reach the button until this method runs again.
        /// </summary>
        private void SetAttribute(Attributes attrs)
        {
            TNLog.D("[" + Name + "] ------ enter into Dropdown SetAttributes ------");

            if (null != attrs)
            {
                if (attrs.DropdownButtonAttrs != null)
                {
                    dropdownButton.Size = new Size(SizeWidth, 84, 0);
                    dropdownButton.Update(attrs.DropdownButtonAttrs);
                }
                if (attrs.OptionlistAttrs != null)
                {
                    optionList.Update(attrs.OptionlistAttrs);
                }
            }
        }

        /// <summary>
        /// The backing delegate for ItemSelectedEvent. It is changed only by that event's add and
        /// remove accessors.
        /// </summary>
        private EventHandler<ItemSelectedEventArgs> itemSelectedHander;

        /// <summary>
        /// With no subscribers the delegate is null and nothing is called. Otherwise each handler
        /// receives this control and the args.
        /// </summary>
        private void ItemSelectedHandler(object sender, ItemSelectedEventArgs e)
        {
            if (itemSelectedHander != null)
            {
                itemSelectedHander(sender, e);
            }
        }

    }
}
