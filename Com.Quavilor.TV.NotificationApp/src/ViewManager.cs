/*
 * Keeps the notification views in a name-keyed dictionary, tracks which one is current, and runs
 * one hide timer for that view. Add checks SystemConfig.IsApplicationDisplayable, clears all views
 * when a banner or center arrives, saves the previous view's focus, makes the new view current,
 * and then either draws it or defers drawing while the app is hidden. Setting Current restarts the
 * hide timer, focuses the view and resizes the window; setting it to null destroys the timer.
 * Notification service events pass a display filter and go to subscribed views, or open a new
 * banner when no view subscribes. Exit and Back keys reach the current view, and every key press
 * resets the hide timer.
 */
using System;
using System.Collections.Generic;
using Com.Quavilor.TV.NotificationApp.Views;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.EventSystem;
using NuiEventSystem = Tizen.NUI.EventSystem;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>
    /// Lazily created singleton; the constructor hooks window key events, so global keys are only
    /// handled once something has touched Instance.
    /// </summary>
    class ViewManager
    {
        static ViewManager instance = null;

        ViewManager()
        {
            Window.Instance.KeyEvent += OnGlobalKeyEvent;
        }

        ~ViewManager()
        {
            Window.Instance.KeyEvent -= OnGlobalKeyEvent;
        }

        public static ViewManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ViewManager();
                }

                return instance;
            }
        }

        #region Views
        /// <summary>
        /// The getter logs a null view but still returns null, so callers guard with ?. The setter
        /// runs OnCurrentChanged on every assignment, even for the same view, which restarts the
        /// hide timer.
        /// </summary>
        public NotificationView Current
        {
            get
            {
                if (current == null)
                {
                    NotiLogger.Info("Current View is NULL !!!!!!!");
                }

                return current;
            }
            private set
            {
                current = value;
                OnCurrentChanged();
            }
        }
        NotificationView current = null;

        /// <summary>
        /// Each accessor looks up a fixed name and yields null when that name is absent or the
        /// stored view is of another type.
        /// </summary>
        public NotificationBanner Banner => GetView("Banner") as NotificationBanner;
        public NotificationCenter NotiCenter => GetView("NotiCenterHome") as NotificationCenter;
        public NotificationSettingPopup SettingPopup => GetView("NotiCenterSetting") as NotificationSettingPopup;
        public InfomationPopup DialogPopup => GetView("Information") as InfomationPopup;

        /// <summary>
        /// Keyed by view.Name; Dictionary.Add throws ArgumentException if a view with the same name
        /// is already stored.
        /// </summary>
        Dictionary<string, NotificationView> viewList = new Dictionary<string, NotificationView>();
        public int ViewCount
        {
            get { return viewList.Count; }
        }

        /// <summary>
        /// Views subscribe to these events; Remove unsubscribes the removed view's three handlers.
        /// </summary>
        public event Action<Models.NotificationInfo> NotificationAdded;
        public event Action<Models.NotificationInfo> NotificationUpdated;
        public event Action<int> NotificationDeleted;
        #endregion

        #region Hide Timer
        /// <summary>
        /// Wraps one NUI Timer aimed at one target view. State is UnPrepared while no timer exists,
        /// Run while it counts down, and Stop after Stop or a timeout.
        /// </summary>
        internal class ViewHideTimer
        {

            Timer timer = null;
            NotificationView target = null;

            public enum TimerState
            {
                UnPrepared = -1,
                Stop = 0,
                Run,
            }
            public TimerState State { get; set; } = TimerState.UnPrepared;

            public ViewHideTimer()
            {
            }

            /// <summary>
            /// Throws on a null view, then replaces any existing timer with a new one using the
            /// target's HideTime in milliseconds; for example a HideTime of 5000 fires after five
            /// seconds.
            /// </summary>
            public void Start(NotificationView view)
            {
                target = view ?? throw new ArgumentNullException("hide target is null");

                DestroyTimer();
                CreateTimer((uint)target.HideTime);

                NotiLogger.Info(string.Format("HideTimer Start. HideTime :  {0}ms", target.HideTime));
                timer.Start();
                State = TimerState.Run;
            }

            public void Stop()
            {
                timer?.Stop();
                State = TimerState.Stop;
            }

            /// <summary>
            /// Restarts the countdown from its full interval. It does nothing when no timer exists,
            /// so key presses before any view is shown create no timer.
            /// </summary>
            public void Reset()
            {
                if (timer != null)
                {
                    NotiLogger.Info("Reset timer");
                    timer.Stop();
                    timer.Start();
                    State = TimerState.Run;
                }
            }

            /// <summary>
            /// Keeps the current target and only swaps the interval by rebuilding the timer.
            /// </summary>
            public void ChangeTime(uint ms)
            {
                DestroyTimer();
                CreateTimer(ms);

                NotiLogger.Info(string.Format("HideTimer Changed. HideTime :  {0}ms", ms));
                timer.Start();
            }

            public void DestroyTimer()
            {
                if (timer != null)
                {
                    NotiLogger.Info("Disabled the previous timer");
                    timer.Stop();
                    timer.Dispose();
                    timer = null;
                }

                State = TimerState.UnPrepared;
            }

            /// <summary>
            /// Creates a timer only when none exists, which is why each caller runs DestroyTimer
            /// first.
            /// </summary>
            void CreateTimer(uint ms)
            {
                if (this.timer == null)
                {
                    this.timer = new Timer(ms);
                    timer.Tick += OnTimeOut;
                    timer.Start();

                    State = TimerState.Run;
                }
            }

            /// <summary>
            /// Returning false from a NUI Tick handler stops the timer from repeating, so each
            /// Start yields one timeout. State is set to Stop before target.OnTimeOut runs, so a
            /// restart triggered inside OnTimeOut leaves it at Run.
            /// </summary>
            bool OnTimeOut(object source, Timer.TickEventArgs e)
            {
                NotiLogger.Info("time's up. target : " + target.Name);
                Stop();

                target.OnTimeOut();

                return false;
            }
        }

        internal ViewHideTimer HideTimer => hideTimer;
        ViewHideTimer hideTimer = new ViewHideTimer();
        #endregion

        #region ViewActions
        public void Add(NotificationView view)
        {
            NotiLogger.Info("add view. name : " + view.Name);
            // When the app is not displayable, the view is dropped without being stored or
            // created.
            if (!SystemConfig.IsApplicationDisplayable(null))
            {
                NotiLogger.Warn("Failed to add a view. Undisplayble state");
                return;
            }

            // A banner or center replaces every existing view; any other view, such as a popup,
            // stacks on top.
            if (view is NotificationBanner || view is NotificationCenter)
            {
                NotiLogger.Error("Remove All");
                RemoveAll();
            }
            viewList.Add(view.Name, view);

            // Focus is saved on the outgoing view only when it is not a banner, so a popup or
            // center it returns to can restore focus.
            if (current != null && !(current is NotificationBanner))
            {
                var lastfocused = FocusManager.Instance.GetCurrentFocusView();
                if (lastfocused != null)
                {
                    Current.LastFocused = lastfocused;
                    NotiLogger.Info("########################### " + Current.Name + "'s lastFocused =  " + lastfocused.Name);
                }
            }
            // The assignment starts the hide timer through OnCurrentChanged before Create runs,
            // even while the app is hidden.
            Current = view;

            // While hidden, the view becomes current but is not created; DrawCandidatedViews later
            // creates every stored view whose state is not Created.
            if (AppMain.isHidden)
            {
                NotiLogger.Info("Don't draw now");
                AppMain.NeedToShow = true;
            }
            else
            {
                view.Create();
                view.SetFocus();
            }
        }

        internal void CloseAllPopup()
        {
            Instance.DialogPopup?.Destroy();
            Instance.SettingPopup?.Destroy();
        }

        internal void DrawCandidatedViews()
        {
            foreach (var view in viewList.Values)
            {
                if (view != null && view.State != InstanceState.Created)
                {
                    view.Create();
                    view.SetFocus();
                }
            }
        }

        /// <summary>
        /// Iterates a copy, so views can leave viewList during Pause without breaking the loop.
        /// </summary>
        internal void PauseAll()
        {
            if (viewList.Count == 0)
            {
                return;
            }

            List<NotificationView> views = new List<NotificationView>();
            foreach (var keyValuePair in viewList)
            {
                views.Add(keyValuePair.Value);
            }

            foreach (var view in views)
            {
                view.Pause();
            }
        }

        public void Remove(string name)
        {
            NotiLogger.Info("########## REMOVE VIEW " + name);
            var view = GetView(name);
            if (view == null)
            {
                return;
            }

            viewList.Remove(name);
            view.Destroy();

            // After a removal, the entry returned by GetLast becomes current, which restarts the
            // hide timer for it; an empty list sets Current to null and destroys the timer.
            if (viewList.Count != 0)
            {
                Current = viewList.GetLast().Value;
            }
            else
            {
                Current = null;
            }

            NotificationAdded -= view.OnNotificationAdded;
            NotificationUpdated -= view.OnNotificationUpdated;
            NotificationDeleted -= view.OnNotificationDeleted;
        }

        public void Remove(NotificationView view)
        {
            Remove(view.Name);
        }

        public void RemoveAll()
        {
            if (viewList.Count == 0)
            {
                return;
            }

            // Keys are copied first because Remove changes viewList. Each removal reassigns
            // Current, so the timer briefly restarts for views still present until the last
            // removal sets it to null.
            List<string> keyLists = new List<string>();
            foreach (var keyValue in viewList)
            {
                keyLists.Add(keyValue.Key);
            }

            foreach (var key in keyLists)
            {
                Remove(key);
            }

            viewList.Clear();
        }

        public void UpdateAll()
        {
            // Enumerates viewList directly, so Update must not add or remove views.
            foreach(var keyValue in viewList)
            {
                keyValue.Value.Update();
            }
        }
        #endregion

        public void ResetHideTimer()
        {
            hideTimer?.Reset();
        }

        #region NotiServiceEvent
        public void OnNotificationAdded(Models.NotificationInfo info)
        {
            NotiLogger.Info("OnNotificationAdded");
            RaiseCallbackIfDisplayble(info, NotificationAdded);
        }

        public void OnNotificationDeleted(int uniqueId)
        {
            NotiLogger.Info("OnNotificationDeleted " + uniqueId);
            if (Current == null)
            {
                //이미 지워진 배너가 삭제 처리하는 것을 방지하기 위함.
                return;
            }



            // Deletions skip the display filter and reach every subscribed view.
            NotificationDeleted?.Invoke(uniqueId);
        }

        public void OnNotificationUpdate(Models.NotificationInfo info)
        {
            NotiLogger.Info("OnNotificationUpdate");
            RaiseCallbackIfDisplayble(info, NotificationUpdated);
        }

        /// <summary>
        /// A null callback means no view has subscribed, so a new banner is built for the
        /// notification, and that happens for updates too; Add can still drop it if the app is not
        /// displayable.
        /// </summary>
        void RaiseCallbackIfDisplayble(Models.NotificationInfo info, Action<Models.NotificationInfo> callback)
        {
            if (IsDisplayableNotification(info))
            {
                if (callback == null)
                {
                    Instance.Add(new NotificationBanner(info));
                }
                else
                {
                    callback(info);
                }
            }
            else
            {
                // A rejected notification refreshes the open banner's view-all button, or, with no
                // banner, sets the IconicToBanner waiting flag.
                UpdateViewAllButtonOrTryEnterIntoWaitingState();
            }
        }
        #endregion

        #region Internals
        internal NotificationView GetView(string name)
        {
            NotificationView result;
            viewList.TryGetValue(name, out result);
            return result;
        }

        internal void ChangeHideTime(int ms)
        {
            hideTimer.ChangeTime((uint)ms);
        }
        #endregion

        #region Private Methods
        void OnGlobalKeyEvent(object sender, Window.KeyEventArgs e)
        {
            // Only key-down events act: Exit and Back are forwarded to the current view, and every
            // key-down resets the hide timer.
            if (e.Key.State == Key.StateType.Down)
            {
                NotiLogger.Info(e.Key.KeyPressedName);
                if (e.Key.KeyPressedName == "XF86Exit" ||
                    e.Key.KeyPressedName == "XF86Back")
                {
                    Instance.Current?.OnExitKeyReceived(e.Key.KeyPressedName);
                }

                hideTimer?.Reset();
            }
        }

        void OnCurrentChanged()
        {
            if (current != null)
            {
                NotiLogger.Info("CurrentView has been changed to " + current.Name);
                // Order matters: the timer restarts for the new view, then dim is removed, focus
                // is set and the window is sized by whether the view is a popup.
                hideTimer.Start(current);
                current.RemoveDim();
                current.SetFocus();

                NotificationApp.Instance.SetWindowSize(current.isPopup);
            }
            else
            {
                NotiLogger.Info("CurrentView is null. DestroyTimer");
                hideTimer.DestroyTimer();
            }
        }

        static void UpdateViewAllButtonOrTryEnterIntoWaitingState()
        {
            UI.NotificationBannerView bannerView;
            if ((bannerView = Instance.Banner?.GetUIView() as UI.NotificationBannerView) != null)
            {
                bannerView.InitViewAllButton();
            }
            else
            {
                AppStatus.SetWaitingState(AppStatus.WaitingFlag.IconicToBanner);
            }
        }
        #endregion

        #region Util
        /// <summary>
        /// An open notification center accepts everything, bypassing the Frame TV and
        /// updateWithOutShowing rules.
        /// </summary>
        bool IsDisplayableNotification(Models.NotificationInfo itemInfo)
        {
            if (NotiCenter != null)
            {
                return true;
            }

            if (!IsAllowedNotificationInFrameTVArtMode(itemInfo))
            {
                NotiLogger.Info("(FrameTV rule) don't show");
                return false;
            }

            if (IsUpdateWithtoutShowingNotification(itemInfo))
            {
                NotiLogger.Info("(updateWithoutShowing) don't show");
                return false;
            }

            return true;
        }

        bool IsUpdateWithtoutShowingNotification(Models.NotificationInfo itemInfo)
        {
            // A notification with no Details is always shown.
            return (itemInfo.Details != null && itemInfo.Details.updateWithOutShowing);
        }

        bool IsAllowedNotificationInFrameTVArtMode(Models.NotificationInfo itemInfo)
        {
            // Outside Frame TV art mode every app is allowed; inside it only the allow list in
            // SystemConfig passes.
            if (!SystemConfig.IsArtModeInFrameTV)
            {
                return true;
            }

            return SystemConfig.IsDisplayableNotificationInFrameTV(itemInfo.AppID);
        }
        #endregion
    }
}
