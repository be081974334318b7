using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Com.Quavilor.TV.NotificationApp.Models;

namespace Com.Quavilor.TV.NotificationApp
{
    public abstract class NotificationView
    {
        /// <summary>
        /// Gets a name of this view. Mathcing with instance name of ViewManager
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets or sets a state of this view(create/update/dim/pause/destroy)
        /// </summary>
        public InstanceState State { get; private set; } = InstanceState.Destroyed;

        /// <summary>
        /// Gets a showing valid time
        /// </summary>
        public int HideTime { get; }
        private readonly bool subscribeNotiEvent;
        internal readonly bool isPopup = false;
        public View LastFocused = null;
        public long creationTime = 0;

        protected bool isDimmed = false;

        /// <summary>
        /// Constructor of NotificationView class
        /// </summary>
        public NotificationView(string name, int hideTime, bool subscribeNotiEvent = true)
        {
            Name = name;
            HideTime = hideTime;
            this.subscribeNotiEvent = subscribeNotiEvent;
            // Popups are exactly the views that do not listen for notification events.
            isPopup = !subscribeNotiEvent;
        }

        /// <summary>
        /// Creates view and subscribe notifications
        /// </summary>
        public void Create()
        {
            // Repeated Create calls must not run OnCreate again or attach the handlers a second
            // time.
            if (State == InstanceState.Created) return;
            // Local time in 100 ns ticks, reset on every Create.
            creationTime = System.DateTime.Now.Ticks;
            State = InstanceState.Created;
            NotiLogger.Info($"Create {Name}");
            OnCreate();
            if (subscribeNotiEvent)
            {
                ViewManager.Instance.NotificationAdded += OnNotificationAdded;
                ViewManager.Instance.NotificationUpdated += OnNotificationUpdated;
                ViewManager.Instance.NotificationDeleted += OnNotificationDeleted;
            }
        }

        /// <summary>
        /// Destroy view
        /// <param>hint is data for transition effect</param>
        /// </summary>
        public void Destroy(object hint = null)
        {
            // State starts as Destroyed, so Destroy before Create does nothing.
            if (State == InstanceState.Destroyed) return;
            NotiLogger.Info($"Destroy {Name}");
            // Uses the same flag as Create so each handler removed here matches one added there.
            if (subscribeNotiEvent)
            {
                ViewManager.Instance.NotificationAdded -= OnNotificationAdded;
                ViewManager.Instance.NotificationUpdated -= OnNotificationUpdated;
                ViewManager.Instance.NotificationDeleted -= OnNotificationDeleted;
            }
            RemoveDim();
            State = InstanceState.Destroyed;
            OnDestroy(hint);
            // Unregisters from ViewManager only when a view is still held under this Name.
            if (ViewManager.Instance.GetView(this.Name) != null)
                ViewManager.Instance.Remove(this);
        }

        public void Pause()
        {
            // Pause leaves State as Created, so Update, SetFocus and dimming still work
            // afterwards.
            if (State != InstanceState.Created) return;
            OnPause();
        }

        public void Update()
        {
            if (State != InstanceState.Created) return;
            NotiLogger.Info($"Update {Name}");
            OnUpdate();
        }

        public void SetFocus()
        {
            if (State != InstanceState.Created) return;
            NotiLogger.Info($"SetFocus to {Name}");
            // OnFocusGained runs first; a still-visible LastFocused then takes focus over whatever
            // it chose.
            OnFocusGained();
            if(LastFocused != null && LastFocused.Visibility)
            {
                NotiLogger.Info($"Focus to Last Focused object {LastFocused.Name}");
                FocusManager.Instance.SetCurrentFocusView(LastFocused);
            }
        }

        public void ApplyDim()
        {
            if (State != InstanceState.Created) return;
            // The isDimmed flag keeps OnDimmed and OnDimRemoved strictly alternating, never twice
            // in a row.
            if (isDimmed) return;
            isDimmed = true;
            OnDimmed();
        }

        public void RemoveDim()
        {
            if (State != InstanceState.Created) return;
            if(isDimmed == false) return;
            isDimmed = false;
            OnDimRemoved();
        }

        public virtual void OnExitKeyReceived(string key)
        {

        }

        /// <summary>The view this one shows over, if it was opened from another.</summary>
        public NotificationView Parent { get; set; }

        /// <summary>The view opened over this one, if any.</summary>
        public NotificationView Child { get; set; }

        /// <summary>Closes the view opened over this one.</summary>
        public void RemoveChild()
        {
            var child = Child;
            Child = null;
            if (child != null)
            {
                child.Parent = null;
                child.Destroy();
            }
        }

        /// <summary>A voice state for this view; a view that takes none leaves it.</summary>
        public virtual void OnBixbyStateReceived(Tizen.Uix.Bixby.State state)
        {
            NotiLogger.Info($"{Name}: state {state?.StateId} not handled");
        }

        /// <summary>A voice parameter for this view: filled when the view takes it.</summary>
        public virtual bool OnParamFillingReceived(Tizen.Uix.Bixby.ParameterFilling pf)
        {
            return false;
        }

        public virtual void OnRotationChanged(RotationType rotation)
        {

        }

        public abstract View GetUIView();
        public abstract void OnNotificationAdded(NotificationInfo info);
        public abstract void OnNotificationUpdated(NotificationInfo info);
        public abstract void OnNotificationDeleted(int uniqueID);
        public abstract void OnTimeOut();

        protected abstract void OnCreate();
        protected abstract void OnDestroy(object hint = null);
        protected abstract void OnUpdate();
        protected virtual void OnPause() { }
        protected abstract void OnFocusGained();
        protected virtual void OnDimmed() { }
        protected virtual void OnDimRemoved() { }
    }
}
