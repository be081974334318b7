// Stands in for the TV platform's notification service (the daemon that keeps posted notifications): the notifications
// are shared by the programs of this machine, one JSON file each, <unique number>.json, in the folder TV_NOTIFICATIONS
// names, else tv-standin-notifications in the temporary folder. A poster writes and deletes them; a listener reads
// them, and finds what was added, changed and deleted by looking at the folder every 100 ms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Tizen.Applications.Notifications;

namespace Tizen.Applications.StandIn
{
    internal class StoredButton
    {
        public int Index { get; set; }
        public string Text { get; set; }
        public StoredAppControl Action { get; set; }
    }

    internal class StoredAppControl
    {
        public string Operation { get; set; }
        public string ApplicationId { get; set; }
        public string Uri { get; set; }
        public Dictionary<string, string[]> Extra { get; set; } = new Dictionary<string, string[]>();

        internal static StoredAppControl From(AppControl control)
        {
            if (control == null)
                return null;
            var stored = new StoredAppControl { Operation = control.Operation, ApplicationId = control.ApplicationId, Uri = control.Uri };
            foreach (string key in control.ExtraData.GetKeys())
            {
                object value = control.ExtraData.Get(key);
                stored.Extra[key] = value is string[] list ? list : new[] { value?.ToString() };
            }
            return stored;
        }

        internal AppControl ToAppControl()
        {
            var control = new AppControl { Operation = Operation, ApplicationId = ApplicationId, Uri = Uri };
            foreach (var item in Extra)
            {
                if (item.Value.Length == 1)
                    control.ExtraData.Add(item.Key, item.Value[0]);
                else
                    control.ExtraData.Add(item.Key, item.Value);
            }
            return control;
        }
    }

    /// <summary>One posted notification as the service keeps it.</summary>
    internal class StoredNotification
    {
        public int UniqueNumber { get; set; }
        public string AppID { get; set; }
        public string Tag { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string Icon { get; set; }
        public string SubIcon { get; set; }
        public bool IsOngoing { get; set; }
        public bool IsVisible { get; set; } = true;
        public DateTime TimeStamp { get; set; }
        public bool HasProgress { get; set; }
        public int ProgressCategory { get; set; }
        public double ProgressCurrent { get; set; }
        public double ProgressMax { get; set; }
        public long Version { get; set; }
        public Dictionary<string, string> ExtraData { get; set; } = new Dictionary<string, string>();
        public bool HasActiveStyle { get; set; }
        public bool IsAutoRemove { get; set; }
        public int DefaultButton { get; set; }
        public int HideTimeout { get; set; }
        public int DeleteTimeout { get; set; }
        public List<StoredButton> Buttons { get; set; } = new List<StoredButton>();
        public StoredAppControl HiddenByUserAction { get; set; }
        public StoredAppControl HiddenByExternalAction { get; set; }
        public StoredAppControl HiddenByTimeoutAction { get; set; }
        public string IndicatorSubText { get; set; }
    }

    internal static class NotificationStore
    {
        static readonly object locker = new object();

        internal static string Folder
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("TV_NOTIFICATIONS");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Path.GetTempPath(), "tv-standin-notifications");
                Directory.CreateDirectory(root);
                return root;
            }
        }

        static string FileOf(int uniqueNumber) => Path.Combine(Folder, uniqueNumber + ".json");

        /// <summary>Runs work while holding the store's lock file, so two programs do not number or write at once.</summary>
        static T Locked<T>(Func<T> work)
        {
            lock (locker)
            {
                string lockFile = Path.Combine(Folder, ".lock");
                for (int tries = 0; ; tries++)
                {
                    try
                    {
                        using (new FileStream(lockFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                            return work();
                    }
                    catch (IOException) when (tries < 100)
                    {
                        Thread.Sleep(10);
                    }
                }
            }
        }

        internal static List<StoredNotification> All()
        {
            var list = new List<StoredNotification>();
            foreach (string file in Directory.GetFiles(Folder, "*.json"))
            {
                var stored = Read(file);
                if (stored != null)
                    list.Add(stored);
            }
            return list.OrderBy(n => n.TimeStamp).ThenBy(n => n.UniqueNumber).ToList();
        }

        static StoredNotification Read(string file)
        {
            try
            {
                return JsonSerializer.Deserialize<StoredNotification>(File.ReadAllText(file));
            }
            catch (Exception e) when (e is IOException || e is JsonException)
            {
                return null;
            }
        }

        internal static StoredNotification Find(string appId, string tag)
            => All().FirstOrDefault(n => n.AppID == appId && n.Tag == tag);

        internal static StoredNotification Get(int uniqueNumber) => Read(FileOf(uniqueNumber));

        /// <summary>Writes the notification; a new one (number 0) gets the next free number.</summary>
        internal static int Save(StoredNotification stored)
        {
            return Locked(() =>
            {
                if (stored.UniqueNumber == 0)
                {
                    string counter = Path.Combine(Folder, ".next");
                    int next = File.Exists(counter) && int.TryParse(File.ReadAllText(counter), out int n) ? n : 1;
                    File.WriteAllText(counter, (next + 1).ToString());
                    stored.UniqueNumber = next;
                    if (stored.TimeStamp == default)
                        stored.TimeStamp = DateTime.Now;
                }
                stored.Version = DateTime.UtcNow.Ticks;
                string temp = FileOf(stored.UniqueNumber) + ".tmp";
                File.WriteAllText(temp, JsonSerializer.Serialize(stored));
                File.Move(temp, FileOf(stored.UniqueNumber), true);
                return stored.UniqueNumber;
            });
        }

        internal static bool Delete(int uniqueNumber)
        {
            return Locked(() =>
            {
                string file = FileOf(uniqueNumber);
                if (!File.Exists(file))
                    return false;
                File.Delete(file);
                return true;
            });
        }
    }
}
