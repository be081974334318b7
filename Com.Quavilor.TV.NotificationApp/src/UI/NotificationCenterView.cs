/*
 * Shows the TV notification center panel: a title row with a count badge, a delete-all icon and an
 * optional settings icon, and below it either a scrolling list of notification banners or a "no
 * notifications" text with a close button. The constructor builds only the frame.
 * DrawDetailGUIObjects then adds the badge, the icons and the list, and starts the asynchronous
 * load whose result fills both notiEventList and the list bridge's own copy of the data. AddItem,
 * UpdateItem and DeleteItem keep those two lists in step. Each add, delete or delete-all ends in
 * CheckCurrentState, which syncs the badge and switches to the empty state when nothing is left.
 * Key and list events move focus between banner buttons, list items, the title icons and the close
 * button, and Disappear fades the panel out before releasing it and running the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tizen.Applications.NotificationEventListener;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Constants;
using Tizen.NUI.Binding;
using Tizen.TV.NUI;

using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.UI.Components;
using System.Threading;
using Tizen.TV.System;
using System.Diagnostics;
using Com.Quavilor.TV.NotificationApp.Voice;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    /// <summary>
    /// Owns every child view and animation it creates and releases each one in Dispose. Many fields
    /// stay null until DrawDetailGUIObjects has run. The list view is released whenever the panel
    /// switches to its empty state and is rebuilt when it leaves it.
    /// </summary>
    internal sealed class NotificationCenterView : View
    {
        // view group
        View mainView;
        /// <summary>
        /// Title row, 585x107, at the top of mainView. Its focus is always passed on to an icon by
        /// OnTitleAreaFocusGained. Without a settings icon, its Focusable flag is switched on and
        /// off by ShowDeleteIcon and HideDeleteIcon.
        /// </summary>
        View titleArea;
        /// <summary>
        /// Created lazily by CreateCountBadge, so it is null before DrawDetailGUIObjects;
        /// CheckCurrentState checks for null before writing its count.
        /// </summary>
        CountBadge titleCountBadge = null;
        TextLabel titleText;
        /// <summary>
        /// Stays null unless IsSettingIconSupported is true when CreateIcon runs; code that links
        /// its focus checks that flag first.
        /// </summary>
        IconButton settingIcon = null;
        /// <summary>
        /// Created in CreateIcon hidden (opacity 0) and not focusable. ShowDeleteIcon reveals it
        /// when notifications exist and HideDeleteIcon hides it again in the empty state.
        /// </summary>
        IconButton deleteIcon = null;
        ImageView titleShadow = null;
        View bodyArea;
        /// <summary>
        /// noNotiText and returnButton together make up the empty state; IsNoNotificationsOn is
        /// true exactly when both are non-null.
        /// </summary>
        TextLabel noNotiText = null;
        Button returnButton = null;

        // preview list
        ListView listView;
        /// <summary>
        /// Adapter handed to listView. It keeps its own List&lt;object&gt; copy of the
        /// notifications, so every change to notiEventList must be mirrored into it by index.
        /// </summary>
        NotiListBridge listBridge;
        /// <summary>
        /// The panel's own copy of the notifications, newest first, since AddItem inserts at index
        /// 0. LoadNotificationsList replaces it with a new list object, and Dispose sets it to
        /// null, which is why EventCount guards against null.
        /// </summary>
        List<NotificationInfo> notiEventList = new List<NotificationInfo>();
        /// <summary>
        /// Vertical scroll bar attached to listView. CreateNoNotifications detaches and disposes it
        /// before releasing the list.
        /// </summary>
        ScrollBar scrollVS;
        /// <summary>
        /// Background image sized to the parent's height with 20/20/22/22 border insets. It is
        /// never created in high contrast mode, so it may stay null.
        /// </summary>
        ImageView bg;

        // property
        private bool IsSettingIconSupported
        {
            get
            {
                // Read from the app singleton on every access rather than cached, so the value in
                // force at each call decides which icon and focus links are used.
                return NotificationApp.Instance.SupportSettingIcon;
            }
        }

        // animation
        Animation appearAni;
        /// <summary>
        /// Built anew on every Disappear call; its Finished handler releases the whole panel.
        /// </summary>
        Animation disappearAni;
        /// <summary>
        /// Built once per empty state in PlayNoNotificationAni. RemoveNoNotifications disposes it
        /// along with the views it animates.
        /// </summary>
        Animation nonotiShowAni;
        /// <summary>
        /// Created once in OnBadgeCountChanged with a progress hook, then cleared and refilled for
        /// each later title move.
        /// </summary>
        Animation titleMoveAni;
        /// <summary>
        /// The appear and disappear icon animations always stop each other before playing, so a
        /// quick switch between the two states never leaves both running on deleteIcon.
        /// </summary>
        Animation iconButtonAppearAni;
        Animation iconButtonDisappearAni;

        /// <summary>
        /// Thin separator drawn between the delete and settings icons. It exists only when the
        /// settings icon is supported, and it is hidden while either icon has focus.
        /// </summary>
        ImageView titleLine;
        /// <summary>
        /// Cancels a pending list load when the panel is disposed. LoadNotificationsList creates it
        /// when needed and disposes it and clears it on every exit path.
        /// </summary>
        CancellationTokenSource cts;

        /// <summary>
        /// Static, so it is shared by every panel instance in the process. The close button's focus
        /// handler clears it on its first focus.
        /// </summary>
        static bool _isFirstEnterIntoNotificationCenter = true;
        public static bool IsFirstEnterIntoNotificationCenter
        {
            get
            {
                return _isFirstEnterIntoNotificationCenter;
            }
            set
            {
                _isFirstEnterIntoNotificationCenter = value;
            }
        }

        /// <summary>
        /// Set true each time CreateNoNotifications enters the empty state and cleared by the close
        /// button's first focus afterwards, so the no-notifications message is spoken once per
        /// entry into that state.
        /// </summary>
        static bool _isFirstTurnedIntoNoNotificationState = false;
        public static bool IsFirstTurnedIntoNoNotificationState
        {
            get
            {
                return _isFirstTurnedIntoNoNotificationState;
            }

            private set
            {
                _isFirstTurnedIntoNoNotificationState = value;
            }
        }

        /// <summary>
        /// Supplies banner views to the list on demand. Each view it creates gets the shared click
        /// callback, and every unload path detaches that callback before disposing the view.
        /// </summary>
        public class NotiListBridge : ListBridge
        {
            /// <summary>
            /// Callback attached to each created banner's ButtonClick event and detached again in
            /// Unload.
            /// </summary>
            NotificationBannerView.BannerButtonClickCallback BannerClicked = null;
            public NotiListBridge(List<object> objects, NotificationBannerView.BannerButtonClickCallback bannerClickedCallback) : base(objects)
            {
                BannerClicked = bannerClickedCallback;
            }

            ~NotiListBridge()
            {
                BannerClicked = null;
            }
            /// <summary>
            /// Forwards list focus changes to the banner itself; any view that is not a
            /// NotificationBannerView is only logged.
            /// </summary>
            public override void FocusChange(int focusChange, View view, bool flagFocused)
            {
                NotiLogger.Info($"{focusChange} {view?.Name} {flagFocused}");
                if (view is NotificationBannerView notiView)
                {
                    notiView.FocusChange(focusChange, view, flagFocused);
                }
            }
            /// <summary>
            /// Builds a temporary banner for the index only to read its height, then disposes it
            /// through the using block. Each height query therefore constructs a full banner view.
            /// </summary>
            public override int GetItemHeight(int index)
            {
                using (var item = GetItemView(index) as NotificationBannerView)
                {
                    return item.Size2D.Height;
                }
            }
            /// <summary>
            /// A new banner is created on every call; the list calls UnloadItem or
            /// UnloadItemByViewType to hand it back for disposal.
            /// </summary>
            public override View GetItemView(int index)
            {
                var item = new NotificationBannerView((NotificationInfo)GetData(index), true);
                item.ButtonClick += BannerClicked;
                return item;
            }

            public override void UnloadItem(int index, View view)
            {
                NotiLogger.Info("UnloadItem  " + index);
                this.Unload(view);
            }
            public override void UnloadItemByViewType(int viewType, View view)
            {
                this.Unload(view);
            }
            /// <summary>
            /// Views that are not banners are ignored. The handler is removed before Dispose so
            /// that the disposed banner no longer holds the callback.
            /// </summary>
            private void Unload(View view)
            {
                NotificationBannerView item = view as NotificationBannerView;
                if (item == null)
                {
                    return;
                }

                item.ButtonClick -= BannerClicked;

                item.Dispose();
                item = null;
            }
            /// <summary>
            /// Reuses an already built banner for another index by reloading it with that index's
            /// data instead of creating a new view; the view is cast without a type check.
            /// </summary>
            public override void UpdateItem(int index, View view)
            {
                NotiLogger.Info("UpdateItem " + index);
                NotificationInfo info = this.GetData(index) as NotificationInfo;
                NotificationBannerView parentItem = view as NotificationBannerView;
                parentItem.ReloadView(info);
            }
        }

        /// <summary>
        /// Order matters here: mainView must exist before the title and body areas are added to it,
        /// and titleArea before titleText. Raising titleArea to the top keeps its shadow, which
        /// hangs below the row at y 107, drawn over the body area. The badge, icons and list are
        /// not made here.
        /// </summary>
        public NotificationCenterView()
        {
            NotiLogger.Info("Create NotificationCenterView");
            CreateMain();
            CreateBG();
            CreateTitleArea();
            CreateTitleText();
            CreateBodyArea();
            this.FocusGained += OnNotificationCenterViewFocusGained;
            titleArea.RaiseToTop();

            NotiLogger.Info("End");
        }

        /// <summary>
        /// Cancels any pending list load first, so a finished await finds mainView null or sees the
        /// cancellation. Event handlers are detached before each child is released, and
        /// notiEventList is nulled so that EventCount then reports 0.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            cts?.Cancel();

            titleCountBadge?.ReleaseObject();
            titleCountBadge = null;
            titleArea?.ReleaseObject();
            titleArea = null;
            titleText?.ReleaseObject();
            titleText = null;
            titleShadow?.ReleaseObject();
            titleShadow = null;
            if (settingIcon != null)
            {
                settingIcon.FocusGained -= OnIconFocusGain;
                settingIcon.FocusLost -= OnIconFocusLost;
                settingIcon.ReleaseObject();
                settingIcon = null;
            }
            if (deleteIcon != null)
            {
                deleteIcon.FocusGained -= OnIconFocusGain;
                deleteIcon.FocusLost -= OnIconFocusLost;
                deleteIcon.ReleaseObject();
                deleteIcon = null;
            }
            bodyArea?.ReleaseObject();
            bodyArea = null;
            noNotiText?.ReleaseObject();
            noNotiText = null;
            returnButton?.ReleaseObject();
            returnButton = null;
            if (listView != null)
            {
                listView.ListEvent -= OnListViewEvent;
                listView.ReleaseObject();
                listView = null;
            }
            scrollVS?.ReleaseObject();
            scrollVS = null;
            bg?.ReleaseObject();
            bg = null;

            appearAni?.Dispose();
            appearAni = null;
            if (disappearAni != null)
            {
                disappearAni.Finished -= OnDisappearAniFinished;
                disappearAni.Dispose();
                disappearAni = null;
            }
            nonotiShowAni?.Dispose();
            nonotiShowAni = null;
            titleMoveAni?.Dispose();
            titleMoveAni = null;
            iconButtonAppearAni?.Dispose();
            iconButtonAppearAni = null;
            iconButtonDisappearAni?.Dispose();
            iconButtonDisappearAni = null;

            titleLine?.ReleaseObject();
            titleLine = null;
            mainView?.ReleaseObject();
            mainView = null;

            listBridge = null;
            notiEventList = null;

            base.Dispose(type);
        }
        /// <summary>
        /// Counts the panel's own list, not the bridge's data; it returns 0 after Dispose has
        /// nulled the list.
        /// </summary>
        public int EventCount
        {
            get
            {
                if (notiEventList == null)
                {
                    return 0;
                }
                return notiEventList.Count;
            }
        }

        /// <summary>
        /// Both views are created together and released together, so this is the single test for
        /// the empty state.
        /// </summary>
        public bool IsNoNotificationsOn
        {
            get
            {
                return (returnButton != null && noNotiText != null);
            }
        }

        /// <summary>
        /// Set by the owner of the panel. The icon and close button handlers invoke them after
        /// logging, and OnDisappearAniFinished invokes and then clears OnAnimationFinishedAction.
        /// </summary>
        public Action OnDeleteAllButtonClickedAction { get; internal set; }
        public Action OnSettingButtonClickedAction { get; internal set; }
        public Action OnReturnButtonClickedAction { get; internal set; }
        public Action OnAnimationFinishedAction { get; internal set; }

        /// <summary>
        /// Returns null in the empty state. Otherwise it returns the loaded banner at FocusedIndex,
        /// which is also null when that item is not loaded or is not a banner.
        /// </summary>
        public NotificationBannerView FocusedItem
        {
            get
            {
                if (IsNoNotificationsOn)
                {
                    NotiLogger.Info("Return null");
                    return null;
                }
                else
                {
                    NotiLogger.Info("FocusedIndex : " + FocusedIndex);
                    return (listView.GetLoadedItemView(FocusedIndex) as NotificationBannerView);
                }
            }
        }
        /// <summary>
        /// Reports -1 when there is no list, and ignores writes in that case.
        /// </summary>
        public int FocusedIndex
        {
            get
            {
                if (listView == null)
                {
                    return -1;
                }

                return listView.FocusItemIndex;
            }
            set
            {
                if (listView == null)
                {
                    return;
                }

                listView.FocusItemIndex = value;
            }
        }

        /// <summary>
        /// True whenever a list exists and neither title icon holds focus; it does not ask whether
        /// the list itself holds focus.
        /// </summary>
        public bool ListViewHasFocus
        {
            get
            {
                if (listView == null)
                {
                    return false;
                }

                if (IsFocusOnIcons)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Each icon counts only if it exists; a null settings icon never counts as focused.
        /// </summary>
        public bool IsFocusOnIcons
        {
            get
            {
                Debug.WriteLine($"deleteIcon : {deleteIcon?.HasFocus()} / settingIcon : {settingIcon?.HasFocus()}");
                return (deleteIcon != null && deleteIcon.HasFocus())
                    || (settingIcon != null && settingIcon.HasFocus());
            }
        }

        // This method create UIs at next of that playing appear animation.
        internal void DrawDetailGUIObjects()
        {
            // CreateIcon must run before RenderListView, because the list wiring points the icons'
            // down-focus at the list. The load runs last because its completion handler writes the
            // badge count.
            CreateCountBadge();
            CreateIcon();
            RenderListView();
            LoadNotificationsList();
        }

        /// <summary>
        /// The animation is built once and replayed. Each call first resets the panel to opacity 0
        /// and scale 0.98. Opacity then rises over 283 ms while scale springs back to 1.0 over 1100
        /// ms, both starting at time 0.
        /// </summary>
        public void PlayAppearAni()
        {
            if (appearAni == null)
            {
                appearAni = new Animation();

                appearAni.AnimateTo(this, "Opacity", 1.0f, 0, 283, Style.GetAlphaFunction(AnimationStyle.Basic));
                appearAni.AnimateTo(this, "Scale", new Size(1.0f, 1.0f, 1.0f), 0, 1100, Style.GetAlphaFunction(AnimationStyle.Elastic));
            }

            Opacity = 0.0f;
            Scale = new Vector3(0.98f, 0.98f, 1.0f);

            appearAni.Play();
        }

        /// <summary>
        /// Fades out and shrinks to 0.98 over 200 ms. The optional action is added to
        /// OnAnimationFinishedAction, so several calls add up their actions, and all of them run
        /// once when the animation finishes, after the panel has been released.
        /// </summary>
        public void Disappear(Action afterFinishedAction = null)
        {
            disappearAni = new Animation();

            disappearAni.AnimateTo(this, "Opacity", 0.0f, 0, 200, Style.GetAlphaFunction(AnimationStyle.Basic));
            disappearAni.AnimateTo(this, "Scale", new Size(0.98f, 0.98f, 0.98f), 0, 200, Style.GetAlphaFunction(AnimationStyle.Out));
            disappearAni.Finished += OnDisappearAniFinished;

            if (afterFinishedAction != null)
            {
                OnAnimationFinishedAction += afterFinishedAction;
            }

            disappearAni.Play();
        }

        /// <summary>
        /// Up is refused on index 0 or below, and also on index 1 when there are at least two
        /// items. For example, with 5 items index 1 is refused and index 2 pages up. Down is
        /// refused only on the last item. Any other direction string returns true without
        /// scrolling.
        /// </summary>
        public bool ScrollPage(string direction)
        {
            if (listView == null)
            {
                return false;
            }

            if (direction == "Up")
            {
                if (FocusedIndex < 1 || (EventCount >= 2 && FocusedIndex < 2))
                {
                    NotiLogger.Warn("can't scroll up");
                    return false;
                }
                listView.PageUp();
            }
            else if (direction == "Down")
            {
                if (FocusedIndex == EventCount - 1)
                {
                    NotiLogger.Warn("can't scroll down");
                    return false;
                }
                listView.PageDown();
            }
            return true;
        }

        /// <summary>
        /// Clears the static banner flag so that the newly focused banner does not jump to its last
        /// button. It sets the list's index before giving the list global focus.
        /// </summary>
        public void SetFocus(int index)
        {
            if (listView == null)
            {
                return;
            }
            NotificationBannerView.FlagSetFocusToLastButton = false;
            listView.FocusItemIndex = index;
            Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(listView);
        }

        /// <summary>
        /// Matches by UniqueId. An id that is not yet present is treated as a new notification and
        /// inserted at the top through AddItem.
        /// </summary>
        public void UpdateItem(NotificationInfo info)
        {
            if (info == null)
            {
                NotiLogger.Error("Failed to update. param ItemInfo is null");
                return;
            }

            // Find item to update
            int index = this.notiEventList.FindIndex(listItem => listItem.UniqueId == info.UniqueId);
            if (index == -1)
            {
                NotiLogger.Info("'info' not found. add new one");
                this.AddItem(info);
            }
            else
            {
                UpdateItem(info, index);
            }
        }

        /// <summary>
        /// Replaces only the entry in notiEventList; the bridge's data is not changed here. A
        /// loaded banner is refreshed in place. If its height changes, for example from 150 to 210,
        /// the list is told the new height so the items after it are laid out again.
        /// </summary>
        public void UpdateItem(NotificationInfo info, int idx)
        {
            if (info == null)
            {
                NotiLogger.Error("Failed to update. param ItemInfo is null");
                return;
            }

            if (idx < 0
                || idx > EventCount)
            {
                NotiLogger.Error("Failed to update. invalid index.");
                return;
            }

            NotiLogger.Info("index : " + idx);

            // replace data of index
            this.notiEventList.RemoveAt(idx);
            this.notiEventList.Insert(idx, info);

            if (listView.GetLoadedItemView(idx) is NotificationBannerView view)
            {
                float originHeight = view.SizeHeight;
                view.UpdateInfo(info);

                // Check height is changed
                if (view.SizeHeight != originHeight)
                {
                    listView?.UpdateItemHeight(idx, view.SizeHeight);
                }
            }
        }

        /// <summary>
        /// All errors are logged and swallowed, and the finally block always runs
        /// CheckCurrentState, so the badge and the empty state stay in sync even after a failure.
        /// </summary>
        public void AddItem(NotificationInfo info)
        {
            NotiLogger.Info("AddItem");
            try
            {
                // remove when IsNoNotificationsOn
                if (IsNoNotificationsOn)
                {
                    // Leaving the empty state also rebuilds the list, because
                    // CreateNoNotifications released it.
                    this.RemoveNoNotifications();
                    this.RenderListView();
                }

                int index = this.notiEventList.FindIndex(curItem => curItem.UniqueId == info.UniqueId);
                NotiLogger.Info(string.Format("cur : {0} index : {1}", listView.FocusItemIndex, index));

                if (index == -1)
                {
                    NotiLogger.Info("add");
                    // The new entry goes to index 0 in both lists so that their indexes stay
                    // aligned. The very first item uses the bridge's Add, and it takes focus
                    // unless a popup is showing.
                    this.notiEventList.Insert(0, info);
                    if (this.notiEventList.Count == 1)
                    {
                        this.listView.GetBridge().Add(info);
                        if (NotificationApp.Instance.IsPopupOn == false)
                        {
                            Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(listView);
                        }
                    }
                    else
                    {
                        this.listView.GetBridge().Insert(0, info);
                    }

                    NotiLogger.Info($"after f_index : {listView.FocusItemIndex}");
                }
                else
                {
                    NotiLogger.Info("update");
                    UpdateItem(info, index);
                }
            }
            catch (Exception e)
            {
                NotiLogger.Error(e.ToString());
            }
            finally
            {
                CheckCurrentState();
            }
        }

        /// <summary>
        /// Searches the bridge's data rather than notiEventList. It returns -1 when there is no
        /// list, the list is empty, the id is absent, or any entry cannot be read, since the
        /// exception is caught.
        /// </summary>
        public int FindIndex(int uniqueId)
        {
            if (listView == null || listView.NumOfItem == 0)
            {
                return -1;
            }

            try
            {
                return listView.GetBridge().listData.FindIndex((a) => { return (a as NotificationInfo).UniqueId == uniqueId; });
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Finds the index in notiEventList and removes that same index from the bridge, which
        /// relies on both lists holding the same order.
        /// </summary>
        public void DeleteItem(int uID)
        {
            if (listView == null || notiEventList == null)
            {
                NotiLogger.Error("Failed to delete !!");
                return;
            }

            // find index
            int index = this.notiEventList.FindIndex(listItem => listItem.UniqueId == uID);

            if (index == -1)
            {
                NotiLogger.Error(uID + " Not Found");
                return;
            }

            notiEventList.RemoveAt(index);
            listView.GetBridge().Remove(index, 1);

            CheckCurrentState();
        }

        /// <summary>
        /// Clears only notiEventList. CheckCurrentState then sees a count of 0 and switches to the
        /// empty state, which releases the list view together with its bridge data.
        /// </summary>
        internal void DeleteAll()
        {
            notiEventList?.Clear();

            CheckCurrentState();
        }

        /// <summary>
        /// Syncs the badge count when a badge exists. If nothing is left, or no list exists, it
        /// switches to the empty state; CreateNoNotifications returns at once if that state is
        /// already showing.
        /// </summary>
        private void CheckCurrentState()
        {
            // Update Header title number
            if (titleCountBadge != null)
            {
                titleCountBadge.Count = EventCount;
            }

            if (EventCount == 0 || listView == null)
            {
                // show no notifications
                CreateNoNotifications();
                return;
            }
        }

        /// <summary>
        /// Does nothing unless the empty state is showing. The fade animation is disposed along
        /// with the views it targets, and the delete icon is brought back.
        /// </summary>
        private void RemoveNoNotifications()
        {
            if (IsNoNotificationsOn == false)
            {
                return;
            }

            NotiLogger.Info("RemoveNoNotifications");

            // remove
            noNotiText?.ReleaseObject();
            noNotiText = null;
            returnButton?.ReleaseObject();
            returnButton = null;

            nonotiShowAni?.Dispose();
            nonotiShowAni = null;

            this.ShowDeleteIcon();
        }

        /// <summary>
        /// Event listener when disappear animation is finished.
        /// </summary>
        private void OnDisappearAniFinished(object sender, EventArgs e)
        {
            this.ReleaseObject();
            OnAnimationFinishedAction?.Invoke();
            OnAnimationFinishedAction = null;
        }

        #region Create UI objects

        /// <summary>
        /// The outer panel is 605x904 and transparent. mainView, 585x864, sits 20 px in from its
        /// left and top edges, leaving room for the background's border.
        /// </summary>
        private void CreateMain()
        {
            mainView = new View();
            mainView.Size2D = new Size2D(585, 864);
            mainView.Position = new Position(20, 20, 0);
            Add(mainView);

            this.Name = "NotiCenterHome";
            this.Size2D = new Size2D(605, 904);
            this.BackgroundColor = Color.Transparent;

            this.Focusable = true;
        }

        private void CreateBodyArea()
        {
            // Fills the rest of mainView below the 107 px title row: 107 + 757 = 864.
            bodyArea = new View
            {
                Size2D = new Size2D(585, 757),
                Position = new Position(0, 107, 0),
                Focusable = true
            };
            if (SystemConfig.IsHighContrast)
            {
                bodyArea.BackgroundColor = Color.Black;
            }

            mainView.Add(bodyArea);
        }

        private void CreateNoNotifications()
        {
            if (IsNoNotificationsOn)
            {
                return;
            }
            // Marks a fresh entry into the empty state so that the close button's next focus also
            // speaks the no-notifications message.
            IsFirstTurnedIntoNoNotificationState = true;
            NotiLogger.Info("CreateNoNotifications Start");
            // remove listview to prevent its focus by Down Key 
            if (listView != null)
            {
                if (scrollVS != null)
                {
                    listView.RemoveScrollBar(scrollVS);
                    scrollVS?.Dispose();
                    scrollVS = null;
                }
                listView.ListEvent -= OnListViewEvent;
                listView.ReleaseObject();
                listView = null;
            }

            // Both views start fully transparent; PlayNoNotificationAni fades them in, or shows
            // them at once in lite mode.
            if (noNotiText == null)
            {
                noNotiText = new TextLabel();
                Style.SetFontStyle(noNotiText, FontStyle.R_BLACKTEXT_BODY3);
                noNotiText.Name = "noNotifications";
                // The x offset is mirrored in right-to-left layouts, matching titleText's 43 px
                // inset.
                noNotiText.Position = new Position(SystemConfig.IsRTL ? -43 : 43, 20, 0);
                noNotiText.SizeWidth = 346;
                noNotiText.SizeHeight = 100;
                noNotiText.MultiLine = true;
                noNotiText.Opacity = 0;

                noNotiText.Text = TextResources.Resources.TV_SID_THERE_NO_NOTIFICATIONS;
                noNotiText.MatchSystemLanguageDirection = true;
                bodyArea.Add(noNotiText);
            }
            if (returnButton == null)
            {
                // Anchored at the body's bottom centre and lifted 20 px above the bottom edge.
                returnButton = new Button("C_ButtonBasic_WhiteText")
                {
                    Text = TextResources.Resources.COM_SID_CLOSE,
                    Size2D = new Size2D(345, 44),
                    Position = new Position(0, -20, 0),
                    Focusable = true,
                    PivotPoint = PivotPoint.BottomCenter,
                    ParentOrigin = PivotPoint.BottomCenter,
                    PositionUsesPivotPoint = true,
                    Opacity = 0.0f,
                };
                bodyArea.Add(returnButton);
                // Up from the close button lands on titleArea, whose focus handler passes focus on
                // to an icon.
                returnButton.UpFocusableView = titleArea;
                returnButton.ClickedEvent += OnReturnButtonClicked;
                returnButton.FocusGained += OnReturnButtonFocusGained;
            }

            // deleteIcon is dereferenced here, so this method may only run after CreateIcon has
            // created it.
            if (IsSettingIconSupported)
            {
                settingIcon.DownFocusableView = returnButton;
            }
            deleteIcon.DownFocusableView = returnButton;
            NotiLogger.Info("NotificationApp.Instance.IsPopupOn " + NotificationApp.Instance.IsPopupOn);
            // Focus is not taken while a popup is showing, so the popup keeps it.
            if (NotificationApp.Instance.IsPopupOn == false)
            {
                Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(returnButton);
            }
            this.HideDeleteIcon();
            this.PlayNoNotificationAni();
        }

        /// <summary>
        /// Builds the voice-guide text from the close button's label followed by the word for
        /// "button". On the first focus after entering the empty state, the no-notifications
        /// message comes first; later the text starts with a bare ", ".
        /// </summary>
        private void OnReturnButtonFocusGained(object sender, EventArgs e)
        {
            string text = "";
            if (IsFirstTurnedIntoNoNotificationState)
            {
                IsFirstTurnedIntoNoNotificationState = false;
                text = TextResources.Resources.TV_SID_THERE_NO_NOTIFICATIONS;
            }
            text = text + ", " + returnButton.Text + " ," + TextResources.Resources.TV_SID_BUTTON;
            TtsHelper.Instance.PlayVoiceGuide(text);
            if (IsFirstEnterIntoNotificationCenter)
            {
                IsFirstEnterIntoNotificationCenter = false;
            }
        }

        /// <summary>
        /// Restores the sideways link from the settings icon to the delete icon: left in
        /// left-to-right layouts, right in right-to-left ones. Without a settings icon, titleArea
        /// becomes focusable instead, as the route up to the delete icon.
        /// </summary>
        private void ShowDeleteIcon()
        {
            // logic
            if (IsSettingIconSupported)
            {
                if (SystemConfig.IsRTL)
                {
                    settingIcon.RightFocusableView = deleteIcon;
                }
                else
                {
                    settingIcon.LeftFocusableView = deleteIcon;
                }
            }
            else
            {
                titleArea.Focusable = true;
            }
            deleteIcon.Focusable = true;

            // lite mode
            if (SystemConfig.IsLiteMode)
            {
                deleteIcon.Opacity = 1.0f;
                deleteIcon.Scale = new Vector3(1.0f, 1.0f, 1.0f);

                if (titleLine != null)
                {
                    titleLine.Opacity = 1.0f;
                    titleLine.Scale = new Vector3(1.0f, 1.0f, 1.0f);
                }
                return;
            }

            // disappear ani stop
            if (iconButtonDisappearAni != null && iconButtonDisappearAni.State == Animation.States.Playing)
            {
                iconButtonDisappearAni.Stop();
            }
            if (iconButtonAppearAni == null)
            {
                iconButtonAppearAni = new Animation();
            }
            iconButtonAppearAni.Stop();
            iconButtonAppearAni.Clear();

            deleteIcon.Opacity = 1.0f;
            deleteIcon.Scale = new Vector3(0.7f, 0.7f, 0.7f);

            iconButtonAppearAni.AnimateTo(deleteIcon, "Scale",
                new Vector3(1.0f, 1.0f, 1.0f), 0, 1100, Style.GetAlphaFunction(AnimationStyle.Elastic));

            if (titleLine != null)
            {
                titleLine.Opacity = 1.0f;
                titleLine.Scale = new Vector3(0.7f, 0.7f, 0.7f);
                iconButtonAppearAni.AnimateTo(titleLine, "Scale",
                new Vector3(1.0f, 1.0f, 1.0f), 0, 1100, Style.GetAlphaFunction(AnimationStyle.Elastic));
            }
            iconButtonAppearAni.Play();
        }

        /// <summary>
        /// Reverses ShowDeleteIcon. It unlinks focus and makes the delete icon unfocusable, then
        /// fades the icon and separator to opacity 0 while shrinking them to 0.7 over 850 ms, or
        /// hides them at once in lite mode.
        /// </summary>
        private void HideDeleteIcon()
        {
            if (IsSettingIconSupported)
            {
                if (SystemConfig.IsRTL)
                {
                    settingIcon.RightFocusableView = null;
                }
                else
                {
                    settingIcon.LeftFocusableView = null;
                }
            }
            else
            {
                titleArea.Focusable = false;
            }
            deleteIcon.Focusable = false;

            // lite mode
            if (SystemConfig.IsLiteMode)
            {
                deleteIcon.Opacity = 0.0f;
                deleteIcon.Scale = new Vector3(1.0f, 1.0f, 1.0f);

                if (titleLine != null)
                {
                    titleLine.Opacity = 0.0f;
                    titleLine.Scale = new Vector3(1.0f, 1.0f, 1.0f);
                }
                return;
            }

            // appear ani stop
            if (iconButtonAppearAni?.State == Animation.States.Playing)
            {
                iconButtonAppearAni.Stop();
            }
            if (iconButtonDisappearAni == null)
            {
                iconButtonDisappearAni = new Animation();
            }
            iconButtonDisappearAni.Stop();
            iconButtonDisappearAni.Clear();

            iconButtonDisappearAni.AnimateTo(deleteIcon, "Opacity",
                0.0f, 0, 850, Style.GetAlphaFunction(AnimationStyle.Out));
            iconButtonDisappearAni.AnimateTo(deleteIcon, "Scale",
                new Vector3(0.7f, 0.7f, 0.7f), 0, 850, Style.GetAlphaFunction(AnimationStyle.Out));

            if (titleLine != null)
            {
                iconButtonDisappearAni.AnimateTo(titleLine, "Opacity",
                0.0f, 0, 850, Style.GetAlphaFunction(AnimationStyle.Out));
                iconButtonDisappearAni.AnimateTo(titleLine, "Scale",
                    new Vector3(0.7f, 0.7f, 0.7f), 0, 850, Style.GetAlphaFunction(AnimationStyle.Out));
            }
            iconButtonDisappearAni.Play();
        }

        /// <summary>
        /// Returns early unless both empty-state views exist, since the animation targets them.
        /// </summary>
        private void PlayNoNotificationAni()
        {
            if (IsNoNotificationsOn == false)
            {
                NotiLogger.Error("Failed to play NoNotification ani.");
                return;
            }

            if (SystemConfig.IsLiteMode)
            {
                NotiLogger.Info("LiteMode. Don't play ani");
                noNotiText.Opacity = 1.0f;
                returnButton.Opacity = 1.0f;
                return;
            }

            NotiLogger.Info("Play NoNotification Ani");

            // Reset animation
            if (nonotiShowAni == null)
            {
                // One 833 ms animation fades both views to full opacity together, using the Basic
                // default alpha function because no per-call function is passed.
                nonotiShowAni = new Animation(833);
                nonotiShowAni.DefaultAlphaFunction = Style.GetAlphaFunction(AnimationStyle.Basic);
                nonotiShowAni.AnimateTo(noNotiText, "Opacity", 1.0f, null);
                nonotiShowAni.AnimateTo(returnButton, "Opacity", 1.0f, null);
            }

            nonotiShowAni.Play();
        }

        /// <summary>
        /// Added to this view after mainView, so LowerToBottom is needed to draw it behind the
        /// content.
        /// </summary>
        private void CreateBG()
        {
            if (SystemConfig.IsHighContrast)
            {
                return;
            }
            bg = new ImageView(Resource.Banner.BgBanner);
            bg.HeightResizePolicy = ResizePolicyType.FillToParent;
            bg.Border = new Rectangle(20, 20, 22, 22);
            Add(bg);
            bg.LowerToBottom();
        }

        /// <summary>
        /// High contrast mode gives the row a solid dark grey background, and the body area gets
        /// black in CreateBodyArea.
        /// </summary>
        private void CreateTitleArea()
        {
            titleArea = new View()
            {
                Size2D = new Size2D(585, 107),
                Focusable = true,
            };
            if (SystemConfig.IsHighContrast)
            {
                titleArea.BackgroundColor = new Color(0.21f, 0.21f, 0.21f, 1.0f);
            }
            else
            {
                titleArea.BackgroundColor = Color.Transparent;
            }

            mainView.Add(titleArea);

            // Placed at y 107, just below the 107 px title row, so it falls on top of the body
            // area.
            titleShadow = new ImageView(Resource.Center.TitleShadow)
            {
                Position = new Position(0, 107, 0),
                Size2D = new Size2D(585, 15),
                WidthResizePolicy = ResizePolicyType.FillToParent
            };
            titleArea.Add(titleShadow);

            titleArea.FocusGained += OnTitleAreaFocusGained;
        }

        /// <summary>
        /// The icons are 107 px wide and overlap by 30 px: in left-to-right layouts deleteIconX =
        /// 478 - 107 + 30 = 401 and the settings icon sits at 478. In right-to-left layouts they
        /// sit at 0 and 77. With no settings icon, the delete icon takes the settings slot (478, or
        /// 0 in right-to-left), and neither the separator nor any focus links are made.
        /// </summary>
        private void CreateIcon()
        {
            int settingIconX = 478;
            int deleteIconX = settingIconX - 107 + 30;

            deleteIcon = new IconButton(SystemConfig.IsHighContrast ? Resource.Center.IconDeleteNormalHigh : Resource.Center.IconDeleteNormal, Resource.Center.IconDeleteFocused)
            {
                BackgroundColor = Color.Transparent,
                Size2D = new Size2D(107, 126),
                Name = TextResources.Resources.COM_SID_DELETE_ALL, VoiceTexts=new[] { TextResources.Resources.COM_SID_DELETE_ALL }
            };
            titleArea.Add(deleteIcon);
            deleteIcon.ClickedEvent += OnDeleteAllIconClicked;
            deleteIcon.Focusable = false;
            deleteIcon.Opacity = 0.0f;

            deleteIcon.FocusGained += OnIconFocusGain;
            deleteIcon.FocusLost += OnIconFocusLost;

            if (IsSettingIconSupported == false)
            {
                if (SystemConfig.IsRTL)
                {
                    deleteIcon.Position = new Position(0, 0, 0);
                }
                else
                {
                    deleteIcon.Position = new Position(settingIconX, 0, 0);
                }
                deleteIcon.AttachCustomToolTip(TextResources.Resources.COM_SID_DELETE_ALL);
                return;
            }

            titleLine = new ImageView();
            titleLine.ResourceUrl = Resource.Center.TitleLine;
            titleLine.Opacity = 0.0f;
            titleLine.Size2D = new Size2D(2, 107);

            titleArea.Add(titleLine);

            settingIcon = new IconButton(
            SystemConfig.IsHighContrast ? Resource.Center.IconSettingNormalHigh : Resource.Center.IconSettingNormal,
            Resource.Center.IconSettingFocused)
            {
                BackgroundColor = Color.Transparent,
                Size2D = new Size2D(107, 126),
                Name = TextResources.Resources.COM_SID_SETTINGS,
                VoiceTexts = new[] { TextResources.Resources.COM_SID_SETTINGS }
            };
            
            titleArea.Add(settingIcon);
            settingIcon.ClickedEvent += OnSettingIconClicked;

            settingIcon.FocusGained += OnIconFocusGain;
            settingIcon.FocusLost += OnIconFocusLost;

            if (SystemConfig.IsRTL)
            {
                deleteIcon.LeftFocusableView = settingIcon;
                settingIcon.RightFocusableView = deleteIcon;
                settingIcon.Position = new Position(0, 0, 0);
                deleteIcon.Position = new Position(77, 0, 0);
                titleLine.Position = new Position(93, 0, 0);
            }
            else
            {
                deleteIcon.RightFocusableView = settingIcon;
                settingIcon.LeftFocusableView = deleteIcon;
                deleteIcon.Position = new Position(deleteIconX, 0, 0);
                settingIcon.Position = new Position(settingIconX, 0, 0);
                titleLine.Position = new Position(492, 0, 0);
            }
            settingIcon.AttachCustomToolTip(TextResources.Resources.COM_SID_SETTINGS);
            deleteIcon.AttachCustomToolTip(TextResources.Resources.COM_SID_DELETE_ALL);
        }

        /// <summary>
        /// The separator is shown again whenever an icon loses focus and hidden while an icon holds
        /// it.
        /// </summary>
        private void OnIconFocusLost(object sender, EventArgs e)
        {
            titleLine?.Show();
        }
        private void OnIconFocusGain(object sender, EventArgs e)
        {
            titleLine?.Hide();
        }

        /// <summary>
        /// Returns early if the title already exists. The 43 px x offset is the position used when
        /// the badge is hidden; OnBadgeCountChanged moves the title to 78 when the count is above
        /// zero.
        /// </summary>
        private void CreateTitleText()
        {
            if (titleText != null)
            {
                return;
            }

            titleText = new TextLabel();
            Style.SetFontStyle(titleText, FontStyle.R_BLACKTEXT_TITLE2_FOCUSED);
            titleText.Name = "title";
            titleText.Position = new Position(SystemConfig.IsRTL ? -43 : 43, 28, 0);
            titleText.PointSize = 40;
            titleText.SizeWidth = 600;
            titleText.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            titleText.HorizontalAlignment = HorizontalAlignment.Begin;
            titleText.VerticalAlignment = VerticalAlignment.Center;
            titleText.Text = TextResources.Resources.COM_SID_VOICE_NOTIFICATION;
            titleArea.Add(titleText);
        }

        /// <summary>
        /// Returns early if the badge already exists. It starts with whatever EventCount is at that
        /// moment, placed on the title's y position and fully transparent; OnBadgeCountChanged
        /// makes it appear.
        /// </summary>
        private void CreateCountBadge()
        {
            if (titleCountBadge != null)
            {
                return;
            }

            titleCountBadge = new CountBadge(EventCount);
            Style.SetUIDirection(titleCountBadge);
            titleCountBadge.PivotPoint = PivotPoint.Center;
            titleCountBadge.PositionUsesPivotPoint = false;
            if (SystemConfig.IsRTL)
            {
                titleCountBadge.Position = new Position(-74, titleText.PositionY, 0);
            }
            else
            {
                titleCountBadge.Position = new Position(20, titleText.PositionY, 0);
            }
            titleCountBadge.Opacity = 0.0f;
            titleArea.Add(titleCountBadge);

            titleCountBadge.CountChanged += OnBadgeCountChanged;
        }

        /// <summary>
        /// Reuses a token source if one exists. The awaited list replaces notiEventList outright.
        /// An InvalidOperationException is only logged, and the method still calls
        /// OnNotificationListLoaded with the list it had before. A cancellation returns without
        /// touching the UI.
        /// </summary>
        private async void LoadNotificationsList()
        {
            NotiLogger.Info("GetList");
            try
            {
                if (cts == null)
                {
                    cts = new CancellationTokenSource();
                }
                notiEventList = await NotificationDataController.Instance.GetNotificationListAsync(cts.Token);

                // Because NotificationCenter is async, the NotificationCenter can be destroyed by disappear ani.
                if (mainView == null)
                {
                    NotiLogger.Info("view has been destroyed");
                    return;
                }
            }
            catch (InvalidOperationException e)
            {
                NotiLogger.Error(e.Message);
            }
            catch (OperationCanceledException)
            {
                NotiLogger.Error("Cancelled");
                return;
            }
            finally
            {
                // Runs on every exit path, including the returns above, so the next load always
                // creates a new token source.
                cts?.Dispose();
                cts = null;
            }
            OnNotificationListLoaded();
        }

        private void RenderListView()
        {
            // Preloads one item ahead of and one behind the visible range. Focus scaling is
            // effectively turned off (factor 1.0), so only the listed timings shape focus and
            // scroll motion.
            ListView.Attributes attr = new ListView.Attributes
            {
                PreloadFrontItemSize = 1,
                PreloadBackItemSize = 1,
                Margin = new Vector4(0, 0, 0, 0),
                FocusInScaleFactor = 1.0f,
                FocusInScaleAnimationAttrs = new AnimationAttributes()
                {
                    BezierPoint1 = new Vector2(0.21f, 2f),
                    BezierPoint2 = new Vector2(0.14f, 1.0f),
                    Duration = 10
                },
                FocusOutScaleAnimationAttrs = new AnimationAttributes()
                {
                    BezierPoint1 = new Vector2(0.19f, 1f),
                    BezierPoint2 = new Vector2(0.22f, 1f),
                    Duration = 850
                },
                ScrollAnimationAttrs = new AnimationAttributes()
                {
                    BezierPoint1 = new Vector2(0.3f, 0.0f),
                    BezierPoint2 = new Vector2(0.15f, 1.0f),
                    Duration = 100
                }

            };
            // 15 px shorter than the body (757 - 15 = 742), leaving room for the title shadow that
            // overlaps the body's top.
            listView = new ListView(attr)
            {
                Position = new Position(0, 0, 0),
                SizeHeight = bodyArea.SizeHeight - 15,
                SizeWidth = bodyArea.SizeWidth,
                ItemSpace = 3,
                BackgroundColor = Color.Transparent,
                Focusable = true
            };
            listView.ListEvent += OnListViewEvent;
            bodyArea.Add(listView);

            listView.KeyEvent += OnListViewKeyEvent;
            // Bridge
            listBridge = new NotiListBridge(new List<object>(notiEventList), OnBannerButtonClicked);
            listView.SetBridge(listBridge);

            scrollVS = new ScrollBar("C_ScrollBar_WhiteV");
            scrollVS.Size2D = new Size2D(3, 893);
            scrollVS.PositionUsesPivotPoint = true;
            // The scroll bar sits on the right edge in left-to-right layouts and on the left edge
            // in right-to-left ones.
            if (SystemConfig.IsRTL == false)
            {
                scrollVS.ParentOrigin = ParentOrigin.TopRight;
                scrollVS.PivotPoint = PivotPoint.TopRight;
            }
            else
            {
                scrollVS.ParentOrigin = ParentOrigin.TopLeft;
                scrollVS.PivotPoint = PivotPoint.TopLeft;
            }
            listView.AttachScrollBar(scrollVS);

            if (IsSettingIconSupported)
            {
                settingIcon.DownFocusableView = listView;
            }
            // deleteIcon must already exist here, which is why CreateIcon runs before this method.
            deleteIcon.DownFocusableView = listView;
        }

        #endregion

        /// <summary>
        /// Sets the badge count, then either enters the empty state or fills the list. When
        /// filling, it leaves the empty state, builds a list if there is none, swaps the bridge's
        /// data for a new copy of the loaded list, sets the bridge again so the list redraws, and
        /// then shows the delete icon and places focus.
        /// </summary>
        private void OnNotificationListLoaded()
        {
            titleCountBadge.Count = notiEventList.Count;
            if (notiEventList.Count == 0)
            {
                // show no notifications
                CreateNoNotifications();
                return;
            }

            // remove no notifications
            RemoveNoNotifications();

            // create notification list
            if (listView == null)
            {
                RenderListView();
            }

            listBridge.Clear();
            listBridge.AddAll(new List<object>(notiEventList));
            listView.SetBridge(listBridge);

            this.ShowDeleteIcon();

            DetermineFocus();
        }

        #region event

        #region about badge count

        /// <summary>
        /// The title sits at x 43 with no badge and at 78 with a badge, negated in right-to-left
        /// layouts. For example, with a count of 3 in a left-to-right layout the title slides from
        /// 43 to 78 over 500 ms, and the badge appears at 17% progress. A count of 0 hides the
        /// badge at once and slides the title back to 43.
        /// </summary>
        private void OnBadgeCountChanged(object sender, EventArgs e)
        {
            NotiLogger.Info("badge count changed = " + titleCountBadge.Count);

            float posX;

            if (titleCountBadge.Count == 0)
            {
                titleCountBadge.Disappear();
                posX = 43;
            }
            else
            {
                posX = 78;
            }

            if (SystemConfig.IsRTL)
            {
                posX = -posX;
            }

            // Lite mode moves the title instantly and shows the badge without any slide.
            if (SystemConfig.IsLiteMode)
            {
                NotiLogger.Info("Lite Mode. Don't play ani");
                titleText.PositionX = posX;
                if (titleCountBadge.Count > 0)
                {
                    titleCountBadge.Appear();
                }
            }
            else
            {
                // Skips the animation when the title is already at the target, so an unchanged
                // on/off state does not replay the slide.
                if (titleText.PositionX == posX)
                {
                    return;
                }

                if (titleMoveAni == null)
                {
                    titleMoveAni = new Animation();
                    titleMoveAni.ProgressNotification = 0.17f;
                    titleMoveAni.ProgressReached += OnTitleMoveAniProgressReached;
                }
                else
                {
                    titleMoveAni.Clear();
                }
                titleMoveAni.AnimateTo(titleText, "PositionX", posX, 0, 500, Style.GetAlphaFunction(AnimationStyle.Basic));
                titleMoveAni.Play();
            }
        }

        /// <summary>
        /// Checks the count again because it may have dropped to zero while the title was sliding.
        /// </summary>
        private void OnTitleMoveAniProgressReached(object sender, EventArgs e)
        {
            if (titleCountBadge.Count > 0)
            {
                titleCountBadge.Appear();
            }
        }
        #endregion about badge count

        // Icon Button callback
        private void OnSettingIconClicked(object sender, Tizen.TV.NUI.Button.ClickEventArgs e)
        {
            Dictionary<string, string> logDic = new Dictionary<string, string>()
            {
                {"du", KPILogger.Util.GetDurationSec((NotificationView)ViewManager.Instance.NotiCenter).ToString()},
                {"noti_cnt", KPILogger.Util.TryGetNotificationCount()},
                {"bg", KPILogger.Util.GetBackgroundSource()},
            };
            KPILogger.SendKPILog(KPILogger.CategoryType.SETTING_SEL, logDic);
            OnSettingButtonClickedAction?.Invoke();
        }

        /// <summary>
        /// Logs the delete-all selection the same way, with the same three fields. The actual
        /// deletion is left to the owner's callback, which is expected to end in DeleteAll.
        /// </summary>
        private void OnDeleteAllIconClicked(object sender, Tizen.TV.NUI.Button.ClickEventArgs e)
        {
            Dictionary<string, string> logDic = new Dictionary<string, string>()
            {
                {"noti_cnt", KPILogger.Util.TryGetNotificationCount()},
                {"du", KPILogger.Util.GetDurationSec((NotificationView)ViewManager.Instance.NotiCenter).ToString()},
                {"bg", KPILogger.Util.GetBackgroundSource()},
            };
            KPILogger.SendKPILog(KPILogger.CategoryType.DELETE_SEL, logDic);

            OnDeleteAllButtonClickedAction?.Invoke();
        }

        private void OnReturnButtonClicked(object sender, Tizen.TV.NUI.Button.ClickEventArgs e)
        {
            OnReturnButtonClickedAction?.Invoke();
        }

        /// <summary>
        /// titleArea is only a stepping stone for focus. It passes focus to the delete icon when
        /// that icon is focusable (notifications exist), and to the settings icon otherwise.
        /// </summary>
        private void OnTitleAreaFocusGained(object sender, EventArgs e)
        {
            NotiLogger.Info("OnTitleAreaFocusGained");
            if (deleteIcon.Focusable)
            {
                Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(deleteIcon);
            }
            else
            {
                Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(settingIcon);
            }
        }

        private void OnNotificationCenterViewFocusGained(object sender, EventArgs e)
        {
            DetermineFocus();
        }

        /// <summary>
        /// Called when the panel itself gains focus and after a load. It puts focus on the close
        /// button in the empty state, and otherwise on the list if one exists.
        /// </summary>
        private void DetermineFocus()
        {
            if (IsNoNotificationsOn)
            {
                NotiLogger.Debug("Focus to Button");
                Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(returnButton);
            }
            else
            {
                // set focus on list
                if (listView != null)
                {
                    NotiLogger.Debug("Focus to List");
                    Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(listView);
                }
            }
        }

        /// <summary>
        /// Only key-down events are handled, and each one restarts the ViewManager hide timer.
        /// Returning true consumes the key; returning false lets the list's default movement run
        /// after the banner's fake button index has been adjusted.
        /// </summary>
        private bool OnListViewKeyEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State != Key.StateType.Down)
            {
                return false;
            }

            ViewManager.Instance.ResetHideTimer();

            if (e.Key.KeyPressedName == "Up")
            {
                var focusedItem = FocusedItem;

                if (focusedItem != null)
                {
                    // Up goes to the title row from the first item's first button, or from any
                    // item that has no buttons.
                    if ((FocusedIndex == 0 && focusedItem.HasButton && focusedItem.FocusedButtonIndex == 0) ||
                        focusedItem.HasButton == false)
                    {
                        NotificationBannerView.FlagSetFocusToLastButton = false;
                        FocusManager.Instance.SetCurrentFocusView(titleArea);
                        return false;
                    }

                    // From the first button of a later item, focus moves to the previous item. The
                    // flag makes that banner land on its last button, and the key is consumed.
                    if (focusedItem.HasButton && focusedItem.FocusedButtonIndex == 0)
                    {
                        NotificationBannerView.FlagSetFocusToLastButton = true;
                        listView.MoveFocus(Direction.Up);
                        return true;
                    }
                    else
                    {
                        focusedItem.FakeFocusedButtonIndex--;
                    }
                }
            }
            else if (e.Key.KeyPressedName == "Down")
            {
                var focusedItem = FocusedItem;
                if (focusedItem != null)
                {
                   
                    // Down moves to the next item when the banner has no buttons or is on its last
                    // one. For example, with ButtonNum 3 and FocusedButtonIndex 2 focus moves to
                    // the next item; any other case steps to the banner's next button.
                    if (focusedItem.HasButton == false|| 
                        (focusedItem.FocusedButtonIndex == focusedItem.info?.ButtonNum-1))
                    {
                        NotificationBannerView.FlagSetFocusToLastButton = false;
                        listView.MoveFocus(Direction.Down);
                        return true;
                    }
                    else
                    {
                        NotiLogger.Info("++");
                        focusedItem.FakeFocusedButtonIndex++;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// For ItemFocused, param[0] is the previous index and param[1] the new one. The event is
        /// ignored while an icon or a popup holds focus, so the list does not pull focus back.
        /// </summary>
        private void OnListViewEvent(object sender, ListView.ListEventArgs e)
        {
            NotiLogger.Info("e.EventType" + e.EventType);
            NotiLogger.Info("e.param" + string.Join("", e.param));
            switch (e.EventType)
            {
                case ListView.ListEventType.ItemFocused:
                    NotiLogger.Info($"focus changed to {e.param[1]} from {e.param[0]}");
                    if (IsFocusOnIcons || NotificationApp.Instance.IsPopupOn)
                    {
                        NotiLogger.Info("keep this focus");
                        return;
                    }

                    NotificationBannerView curFocusedView = listView.GetLoadedItemView(e.param[0]) as NotificationBannerView;
                    NotificationBannerView nextFocusedView = listView.GetLoadedItemView(e.param[1]) as NotificationBannerView;
                    var focusedItemHasBtnFocus = false;
                    // When the new item is not loaded, the list is scrolled back to the top
                    // instead of highlighting anything.
                    if (nextFocusedView == null)
                    {
                        NotiLogger.Error("Failed to get the focused item !!!!!!!!!!");
                        listView.ScrollList(0);
                        return;
                    }

                    // no changed
                    if (e.param[0] == e.param[1]
                        && nextFocusedView.info != null)
                    {
                        // On a repeat event for the same index, a banner whose own button already
                        // has focus is left as it is.
                        for (int i = 0; i < nextFocusedView.info.ButtonNum; ++i)
                        {
                            if (nextFocusedView.IsButtonFocused(i) == true)
                            {
                                focusedItemHasBtnFocus = true;
                                break;
                            }
                        }
                    }

                    if (focusedItemHasBtnFocus == true)
                    {
                        NotiLogger.Info("keep focus");
                        return;
                    }
                    else
                    {
                        // Otherwise the highlight moves from the old banner to the new one, and
                        // global focus is returned to the list if something else held it.
                        if (e.param[0] != e.param[1])
                        {
                            curFocusedView?.ReleaseFakeFocus();
                        }
                        nextFocusedView?.SetFakeFocus();

                        if (listView?.HasFocus() == false)
                        {
                            Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(listView);
                        }
                    }

                    break;
                case ListView.ListEventType.ItemClicked:
                    {
                        // A click on a loaded row is passed to its banner as a fake click.
                        if (listView?.GetLoadedItemView(e.param[0]) is NotificationBannerView loadedItem)
                        {
                            loadedItem.FakeClick();
                        }
                    }
                    break;
                default:
                    break;
            }
            return;
        }

        /// <summary>
        /// Clears the last-button flag, then deletes the notification from the data controller and
        /// from this panel.
        /// </summary>
        private void OnBannerButtonClicked(NotificationInfo info, bool isVoiceTouch)
        {
            NotificationBannerView.FlagSetFocusToLastButton = false;
            if (info == null)
            {
                return;
            }

            NotificationDataController.Instance.Delete(info.AppID, info.UniqueId);
            DeleteItem(info.UniqueId);

            // For voice touch, the id is looked up again in the bridge data and that index is
            // focused. If no popup is showing and the list does not hold focus, focus goes to the
            // notification center view when the id is not found, or back to that index otherwise.
            if (isVoiceTouch)
            {
                NotiLogger.Error("## Clicked by voicetouch");
                int index = FindIndex(info.UniqueId);
                this.SetFocus(index);
                if (NotificationApp.Instance.IsPopupOn == false && this.ListViewHasFocus == false)
                {
                    if (index == -1)
                    {
                        NotiLogger.Info("focus to view");
                        ViewManager.Instance.NotiCenter?.SetFocus();
                    }
                    else
                    {
                        this.FocusedIndex = index;
                        NotiLogger.Info("focus to " + FocusedIndex);
                        this.SetFocus(this.FocusedIndex);
                    }
                }
            }
        }

        #endregion
    }

}
