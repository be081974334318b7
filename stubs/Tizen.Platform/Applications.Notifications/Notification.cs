// Stands in for the TV platform: Tizen.Applications.Notifications, the poster's side of the notification service. A
// posted notification is kept in the service's shared folder (see StandIn/NotificationStore.cs), so a listener in
// another program is told of it; each post, update and delete is logged (I/Notification: …).
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Applications.StandIn;

namespace Tizen.Applications.Notifications
{
    public enum ProgressCategory
    {
        Percentage,
        Time,
        PendingBar,
    }

    public enum ButtonIndex
    {
        None = -1,
        First = 0,
        Second = 1,
        Third = 2,
    }

    public class Notification : IDisposable
    {
        readonly Dictionary<string, Bundle> extraData = new Dictionary<string, Bundle>();
        ActiveStyle active;

        public Notification()
        {
        }

        internal Notification(StoredNotification stored)
        {
            UniqueNumber = stored.UniqueNumber;
            Tag = stored.Tag;
            Title = stored.Title;
            Content = stored.Content;
            Icon = stored.Icon;
            SubIcon = stored.SubIcon;
            IsOngoing = stored.IsOngoing;
            IsVisible = stored.IsVisible;
            TimeStamp = stored.TimeStamp;
            if (stored.HasProgress)
                Progress = new ProgressType((ProgressCategory)stored.ProgressCategory, stored.ProgressCurrent, stored.ProgressMax);
            foreach (var item in stored.ExtraData)
                extraData[item.Key] = Bundle.Decode(item.Value);
            if (stored.HasActiveStyle)
            {
                active = new ActiveStyle
                {
                    IsAutoRemove = stored.IsAutoRemove,
                    DefaultButton = (ButtonIndex)stored.DefaultButton,
                    HiddenByUserAction = stored.HiddenByUserAction?.ToAppControl(),
                    HiddenByExternalAction = stored.HiddenByExternalAction?.ToAppControl(),
                    HiddenByTimeoutAction = stored.HiddenByTimeoutAction?.ToAppControl(),
                };
                active.SetRemoveTime(stored.HideTimeout, stored.DeleteTimeout);
                foreach (var b in stored.Buttons)
                    active.AddButtonAction(new ButtonAction { Index = (ButtonIndex)b.Index, Text = b.Text, Action = b.Action?.ToAppControl() });
            }
        }

        internal int UniqueNumber { get; set; }

        public string Tag { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string Icon { get; set; }
        public string SubIcon { get; set; }
        public bool IsOngoing { get; set; }
        public bool IsVisible { get; set; } = true;
        /// <summary>The time shown with the notification; unset, the time of its post.</summary>
        public DateTime TimeStamp { get; set; }
        public ProgressType Progress { get; set; }

        public void AddStyle(StyleBase style)
        {
            if (style is ActiveStyle a)
                active = a;
        }

        public void SetExtraData(string key, Bundle value)
        {
            if (string.IsNullOrEmpty(key) || value == null)
                throw new ArgumentException("Invalid parameter entered");
            extraData[key] = value;
        }

        public Bundle GetExtraData(string key)
        {
            if (!extraData.TryGetValue(key, out var value))
                throw new ArgumentException("Invalid parameter entered");
            return value;
        }

        internal StoredNotification ToStored()
        {
            var stored = new StoredNotification
            {
                UniqueNumber = UniqueNumber,
                AppID = Application.SelfId,
                Tag = Tag,
                Title = Title,
                Content = Content,
                Icon = Icon,
                SubIcon = SubIcon,
                IsOngoing = IsOngoing,
                IsVisible = IsVisible,
                TimeStamp = TimeStamp,
                HasProgress = Progress != null,
                ProgressCategory = (int)(Progress?.Category ?? 0),
                ProgressCurrent = Progress?.ProgressCurrent ?? 0,
                ProgressMax = Progress?.ProgressMax ?? 0,
                ExtraData = extraData.ToDictionary(i => i.Key, i => i.Value.Encode()),
            };
            if (active != null)
            {
                stored.HasActiveStyle = true;
                stored.IsAutoRemove = active.IsAutoRemove;
                stored.DefaultButton = (int)active.DefaultButton;
                stored.HideTimeout = active.HideTimeout;
                stored.DeleteTimeout = active.DeleteTimeout;
                stored.HiddenByUserAction = StoredAppControl.From(active.HiddenByUserAction);
                stored.HiddenByExternalAction = StoredAppControl.From(active.HiddenByExternalAction);
                stored.HiddenByTimeoutAction = StoredAppControl.From(active.HiddenByTimeoutAction);
                stored.Buttons = active.Buttons.Select(b => new StoredButton { Index = (int)b.Index, Text = b.Text, Action = StoredAppControl.From(b.Action) }).ToList();
            }
            return stored;
        }

        public void Dispose()
        {
        }

        public abstract class StyleBase
        {
        }

        public sealed class ProgressType
        {
            public ProgressType(ProgressCategory category, double current, double max)
            {
                Category = category;
                ProgressCurrent = current;
                ProgressMax = max;
            }

            public ProgressCategory Category { get; set; }
            public double ProgressCurrent { get; set; }
            public double ProgressMax { get; set; }
        }

        public sealed class ActiveStyle : StyleBase
        {
            internal readonly List<ButtonAction> Buttons = new List<ButtonAction>();

            public bool IsAutoRemove { get; set; }
            public ButtonIndex DefaultButton { get; set; } = ButtonIndex.None;
            public AppControl HiddenByUserAction { get; set; }
            public AppControl HiddenByExternalAction { get; set; }
            public AppControl HiddenByTimeoutAction { get; set; }
            internal int HideTimeout { get; private set; }
            internal int DeleteTimeout { get; private set; }

            public void SetRemoveTime(int hideTime, int deleteTime)
            {
                if (hideTime < 0 || deleteTime < 0)
                    throw new ArgumentException("Invalid parameter entered");
                HideTimeout = hideTime;
                DeleteTimeout = deleteTime;
            }

            public void AddButtonAction(ButtonAction button)
            {
                if (button == null)
                    throw new ArgumentException("Invalid parameter entered");
                Buttons.RemoveAll(b => b.Index == button.Index);
                Buttons.Add(button);
            }
        }

        public sealed class ButtonAction
        {
            public ButtonIndex Index { get; set; } = ButtonIndex.None;
            public string Text { get; set; }
            public AppControl Action { get; set; }
        }
    }

    public static class NotificationManager
    {
        public static void Post(Notification notification)
        {
            if (notification == null)
                throw new ArgumentException("Invalid argument to post a notification");
            notification.UniqueNumber = 0;
            notification.UniqueNumber = NotificationStore.Save(notification.ToStored());
            Log.Info("Notification", $"post id={notification.UniqueNumber} tag={notification.Tag} title={notification.Title} content={notification.Content}");
        }

        public static void Update(Notification notification)
        {
            if (notification == null || notification.UniqueNumber == 0 || NotificationStore.Get(notification.UniqueNumber) == null)
                throw new ArgumentException("Invalid argument to update a notification");
            var stored = notification.ToStored();
            stored.TimeStamp = NotificationStore.Get(notification.UniqueNumber).TimeStamp;
            NotificationStore.Save(stored);
            Log.Info("Notification", $"update id={notification.UniqueNumber} tag={notification.Tag} title={notification.Title}");
        }

        public static void Delete(Notification notification)
        {
            if (notification == null || !NotificationStore.Delete(notification.UniqueNumber))
                throw new ArgumentException("Invalid argument to delete a notification");
            Log.Info("Notification", $"delete id={notification.UniqueNumber} tag={notification.Tag}");
        }

        /// <summary>The notification this app posted under the tag; ArgumentException when there is none.</summary>
        public static Notification Load(string tag)
        {
            var stored = string.IsNullOrEmpty(tag) ? null : NotificationStore.Find(Application.SelfId, tag);
            if (stored == null)
                throw new ArgumentException("Invalid parameter entered");
            return new Notification(stored);
        }
    }
}

namespace Tizen.Applications.Notification
{
    /// <summary>The singular namespace some callers name beside Notifications: it holds nothing they use.</summary>
    internal static class NamespaceMark
    {
    }
}
