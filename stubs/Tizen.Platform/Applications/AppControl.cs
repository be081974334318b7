// Stands in for the TV platform: app-control requests; a launch goes to the stand-in app manager.
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.StandIn;

namespace Tizen.Applications
{
    public static class AppControlOperations
    {
        public const string Default = "http://tizen.org/appcontrol/operation/default";
        public const string View = "http://tizen.org/appcontrol/operation/view";
        public const string Pick = "http://tizen.org/appcontrol/operation/pick";
        public const string Main = "http://tizen.org/appcontrol/operation/main";
        public const string Search = "http://tizen.org/appcontrol/operation/search";
    }

    public enum AppControlReplyResult
    {
        Failed = -1,
        Canceled = -2,
    }

    public delegate void AppControlReplyCallback(AppControl launchRequest, AppControl replyRequest, AppControlReplyResult result);

    public class AppControl : IDisposable
    {
        public AppControl()
        {
            ExtraData = new ExtraDataCollection(new Dictionary<string, object>());
        }

        public AppControl(bool enableAppStartedResultEvent) : this()
        {
        }

        internal AppControl(string operation, Dictionary<string, object> data)
        {
            Operation = operation;
            ExtraData = new ExtraDataCollection(data);
        }

        public string Operation { get; set; }
        public string ApplicationId { get; set; }
        public string Uri { get; set; }
        public string Category { get; set; }
        public ExtraDataCollection ExtraData { get; }

        /// <summary>Asks the stand-in app manager to launch the app the request names.</summary>
        public static void SendLaunchRequest(AppControl launchRequest) => SendLaunchRequest(launchRequest, null);

        public static void SendLaunchRequest(AppControl launchRequest, AppControlReplyCallback replyAfterLaunching)
        {
            if (launchRequest == null)
                throw new ArgumentNullException(nameof(launchRequest));
            ApplicationManager.Launch(launchRequest);
        }

        public void Dispose()
        {
        }

        public class ExtraDataCollection
        {
            readonly Dictionary<string, object> data;

            internal ExtraDataCollection(Dictionary<string, object> data)
            {
                this.data = data;
            }

            public int Count() => data.Count;

            public void Add(string key, string value) => Put(key, value);

            public void Add(string key, IEnumerable<string> value) => Put(key, value.ToArray());

            void Put(string key, object value)
            {
                if (string.IsNullOrEmpty(key) || value == null)
                    throw new ArgumentNullException(nameof(key));
                if (data.ContainsKey(key))
                    throw new ArgumentException("Key already exists", nameof(key));
                data[key] = value;
            }

            public T Get<T>(string key) where T : class => Get(key) as T;

            public object Get(string key)
            {
                if (!data.TryGetValue(key, out var value))
                    throw new KeyNotFoundException(key);
                return value;
            }

            public bool TryGet(string key, out string value)
            {
                value = data.TryGetValue(key, out var v) ? v as string : null;
                return value != null;
            }

            public bool TryGet(string key, out IEnumerable<string> value)
            {
                value = data.TryGetValue(key, out var v) ? v as IEnumerable<string> : null;
                return value != null;
            }

            public IEnumerable<string> GetKeys() => data.Keys.ToList();

            // An absent key is no collection (its callers then read the key as a string, or fall back).
            public bool IsCollection(string key) => data.TryGetValue(key, out var value) && value is string[];

            public bool Remove(string key) => data.Remove(key);

            internal IDictionary<string, object> Items => data;
        }
    }

    public class ReceivedAppControl : AppControl
    {
        public ReceivedAppControl(string operation, Dictionary<string, object> data, string caller = null) : base(operation, data)
        {
            CallerApplicationId = caller;
        }

        public string CallerApplicationId { get; }

        public bool IsReplyRequest => false;
    }
}
