/*
 * Shows a dialog popup built from a PopupViewModel as a notification view. OnCreate builds the
 * DialogPopup, adds it to the window's default layer and makes it appear, and focus moves to it. A
 * timeout or exit key destroys the view, and OnDestroy makes the popup disappear. Notification
 * add, update and delete events are ignored.
 */
using System;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.UI.Components;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp.Views
{
    internal class InfomationPopup : NotificationView
    {
        DialogPopup popup;
        PopupViewModel model;

        public InfomationPopup(PopupViewModel model) : base("Information", 60000, false)
        {
            this.model = model ?? throw new ArgumentNullException("model can't be null");
            // A model whose ButtonCount is zero is rejected here, before any UI is built.
            if (model.ButtonCount == 0)
            {
                throw new ArgumentException("there must be over 1 button");
            }
        }

        public override View GetUIView()
        {
            // popup stays null until OnCreate has run.
            return popup;
        }

        public override void OnNotificationAdded(NotificationInfo info)
        {
        }

        public override void OnNotificationUpdated(NotificationInfo info)
        {
        }

        public override void OnNotificationDeleted(int uniqueID)
        {
        }

        public override void OnTimeOut()
        {
            Destroy(null);
        }

        public override void OnExitKeyReceived(string key)
        {
            // The base handling runs first; the view is then destroyed as on a timeout.
            base.OnExitKeyReceived(key);
            Destroy(null);
        }

        protected override void OnCreate()
        {
            popup = new DialogPopup(model);
            Window.Instance.GetDefaultLayer().Add(popup);
            popup.Appear();
        }

        protected override void OnDestroy(object hint)
        {
            popup.Disappear(null);
        }

        protected override void OnUpdate()
        {
        }

        protected override void OnFocusGained()
        {
            NotiLogger.Info("focus gained");
            // Focus goes to the popup so that its buttons can take key input.
            FocusManager.Instance.SetCurrentFocusView(popup);
        }
    }
}
