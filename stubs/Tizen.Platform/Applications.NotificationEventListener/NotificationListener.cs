// Stands in for the TV platform: Tizen.Applications.NotificationEventListener, the listener's side of the notification
// service. It reads the notifications the programs of this machine posted (see StandIn/NotificationStore.cs); while a
// handler is registered it looks at them every 100 ms and raises Added, Updated and Deleted on the main loop. An event
// sent to a notification goes to its poster, and is logged (I/NotificationListener: …); launching a button's app
// control is the viewer's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.Applications.Notifications;
using Tizen.Applications.StandIn;
using Tizen.StandIn;

namespace Tizen.Applications.NotificationEventListener
{
    public enum UserEventType
    {
        Button1 = 0,
        Button2,
        Button3,
        Button4,
        Button5,
        Button6,
        Button7,
        Button8,
        Button9,
        Button10,
        ReplyButton,
        ClickOnIcon,
        ClickOnThumbnail,
        ClickOnTextInputButton,
        HiddenByUser = 100,
        HiddenByTimeout,
        HiddenByExternal,
        ClickOnNotification = 200,
        LongPress,
        DeleteNotification,
        Deleted,
        ActionComplete = 300,
        UserClosed,
        ExternalClosed,
        TimeOut,
    }

    public class NotificationDeleteEventArgs : EventArgs
    {
        public int UniqueNumber { get; internal set; }
    }

    public class NotificationEventArgs : EventArgs
    {
        readonly Dictionary<string, Bundle> extraData = new Dictionary<string, Bundle>();
        readonly List<StyleArgs> styles = new List<StyleArgs>();

        internal NotificationEventArgs(StoredNotification stored)
        {
            UniqueNumber = stored.UniqueNumber;
            AppID = stored.AppID;
            Tag = stored.Tag;
            Title = stored.Title;
            Content = stored.Content;
            Icon = stored.Icon;
            SubIcon = stored.SubIcon;
            IsOngoing = stored.IsOngoing;
            IsVisible = stored.IsVisible;
            TimeStamp = stored.TimeStamp;
            foreach (var item in stored.ExtraData)
                extraData[item.Key] = Bundle.Decode(item.Value);
            if (stored.HasActiveStyle)
            {
                var active = new ActiveStyleArgs
                {
                    IsAutoRemove = stored.IsAutoRemove,
                    DefaultButton = (ButtonIndex)stored.DefaultButton,
                    HideTimeout = stored.HideTimeout,
                    DeleteTimeout = stored.DeleteTimeout,
                    HiddenByUserAction = stored.HiddenByUserAction?.ToAppControl(),
                    HiddenByExternalAction = stored.HiddenByExternalAction?.ToAppControl(),
                    HiddenByTimeoutAction = stored.HiddenByTimeoutAction?.ToAppControl(),
                };
                foreach (var b in stored.Buttons.OrderBy(b => b.Index))
                    active.Button.Add(new ButtonActionArgs { Index = (ButtonIndex)b.Index, Text = b.Text, Action = b.Action?.ToAppControl() });
                styles.Add(active);
            }
            if (stored.HasProgress)
                Progress = new ProgressArgs { Category = (ProgressCategory)stored.ProgressCategory, Current = stored.ProgressCurrent, Max = stored.ProgressMax };
            if (stored.IndicatorSubText != null)
                styles.Add(new IndicatorStyleArgs { SubText = stored.IndicatorSubText });
        }

        public int UniqueNumber { get; }
        public string AppID { get; }
        public string Tag { get; }
        public string Title { get; }
        public string Content { get; }
        public string Icon { get; }
        public string SubIcon { get; }
        public bool IsOngoing { get; }
        public bool IsVisible { get; }
        public DateTime TimeStamp { get; }
        /// <summary>The progress of the notification; null when it was posted without one.</summary>
        public ProgressArgs Progress { get; private set; }

        public T GetStyle<T>() where T : StyleArgs => styles.OfType<T>().FirstOrDefault();

        /// <summary>The extra data set under the key; ArgumentException when there is none.</summary>
        public Bundle GetExtraData(string key)
        {
            if (string.IsNullOrEmpty(key) || !extraData.TryGetValue(key, out var value))
                throw new ArgumentException("Invalid parameter entered");
            return value;
        }

        public abstract class StyleArgs
        {
        }

        public sealed class ActiveStyleArgs : StyleArgs
        {
            public bool IsAutoRemove { get; internal set; }
            public ButtonIndex DefaultButton { get; internal set; }
            public int HideTimeout { get; internal set; }
            public int DeleteTimeout { get; internal set; }
            public IList<ButtonActionArgs> Button { get; } = new List<ButtonActionArgs>();
            public AppControl HiddenByUserAction { get; internal set; }
            public AppControl HiddenByExternalAction { get; internal set; }
            public AppControl HiddenByTimeoutAction { get; internal set; }
        }

        public sealed class IndicatorStyleArgs : StyleArgs
        {
            public string SubText { get; internal set; }
        }

        public sealed class ButtonActionArgs
        {
            public ButtonIndex Index { get; internal set; }
            public string Text { get; internal set; }
            public AppControl Action { get; internal set; }
        }

        public sealed class ProgressArgs
        {
            public ProgressCategory Category { get; internal set; }
            public double Current { get; internal set; }
            public double Max { get; internal set; }
        }
    }

    public static class NotificationListenerManager
    {
        static readonly object locker = new object();
        static EventHandler<NotificationEventArgs> added;
        static EventHandler<NotificationEventArgs> updated;
        static EventHandler<NotificationDeleteEventArgs> deleted;
        static Dictionary<int, long> known;
        static Timer poll;

        public static event EventHandler<NotificationEventArgs> Added
        {
            add { lock (locker) { added += value; Watch(); } }
            remove { lock (locker) added -= value; }
        }

        public static event EventHandler<NotificationEventArgs> Updated
        {
            add { lock (locker) { updated += value; Watch(); } }
            remove { lock (locker) updated -= value; }
        }

        public static event EventHandler<NotificationDeleteEventArgs> Deleted
        {
            add { lock (locker) { deleted += value; Watch(); } }
            remove { lock (locker) deleted -= value; }
        }

        static void Watch()
        {
            if (poll != null)
                return;
            known = NotificationStore.All().ToDictionary(n => n.UniqueNumber, n => n.Version);
            poll = new Timer(_ => Look(), null, 100, 100);
        }

        /// <summary>Compares the service's notifications with those known and raises the events for what changed.</summary>
        static void Look()
        {
            List<StoredNotification> now;
            List<int> gone;
            lock (locker)
            {
                now = NotificationStore.All();
                gone = known.Keys.Where(k => now.All(n => n.UniqueNumber != k)).ToList();
                var changed = now.Where(n => !known.TryGetValue(n.UniqueNumber, out long v) || v != n.Version).ToList();
                foreach (int k in gone)
                    known.Remove(k);
                foreach (var n in changed)
                {
                    bool isNew = !known.ContainsKey(n.UniqueNumber);
                    known[n.UniqueNumber] = n.Version;
                    var args = new NotificationEventArgs(n);
                    MainLoop.Post(() => (isNew ? added : updated)?.Invoke(null, args));
                }
            }
            foreach (int k in gone)
                MainLoop.Post(() => deleted?.Invoke(null, new NotificationDeleteEventArgs { UniqueNumber = k }));
        }

        public static IList<NotificationEventArgs> GetList()
            => NotificationStore.All().OrderByDescending(n => n.TimeStamp).Select(n => new NotificationEventArgs(n)).ToList();

        /// <summary>The notification of that number, null when there is none.</summary>
        public static NotificationEventArgs GetNotificationEventArgs(int uniqueNumber)
        {
            var stored = NotificationStore.Get(uniqueNumber);
            return stored == null ? null : new NotificationEventArgs(stored);
        }

        public static void Delete(string appId, int uniqueNumber)
        {
            if (string.IsNullOrEmpty(appId) || uniqueNumber <= 0)
                throw new ArgumentException("Invalid parameter entered");
            // Only the app's own notification of that number goes; else the service answers that no such id exists.
            if (NotificationStore.Get(uniqueNumber)?.AppID != appId || !NotificationStore.Delete(uniqueNumber))
                throw new InvalidOperationException("Not exist id");
            Log.Info("NotificationListener", $"delete id={uniqueNumber} app={appId}");
        }

        public static void DeleteAll()
        {
            foreach (var n in NotificationStore.All())
                NotificationStore.Delete(n.UniqueNumber);
            Log.Info("NotificationListener", "delete all");
        }

        /// <summary>An event from the user to the notification, for its poster: logged; it launches nothing.</summary>
        public static void SendEvent(int uniqueNumber, UserEventType eventType)
        {
            if (NotificationStore.Get(uniqueNumber) == null)
                throw new ArgumentException("Invalid parameter entered");
            Log.Info("NotificationListener", $"event id={uniqueNumber} {eventType}");
        }
    }
}
