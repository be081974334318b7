// Stands in for the TV platform: Tizen.Applications.DataControl, the provider's side. A running provider answers the
// requests of another program; here they come as the host command "datacontrol DATAID get KEY", "… set KEY VALUE",
// "… add KEY VALUE" and "… remove KEY VALUE", which call the provider of that data id as a consumer's request would, and
// log its answer (I/DataControl: …). A data change it sends is logged too; no consumer listens.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tizen.Applications.DataControl
{
    public enum ResultType
    {
        Success = 0,
        OutOfMemory = -12,
        IoError = -5,
        InvalidParameter = -22,
        PermissionDenied = -13,
        MaxExceed = -1073741823,
    }

    public enum ChangeType
    {
        Update,
        Insert,
        Delete,
        MapSet,
        MapAdd,
        MapRemove,
    }

    public class SelectResult
    {
    }

    public class InsertResult
    {
    }

    public class UpdateResult
    {
    }

    public class DeleteResult
    {
    }

    public class DataChangeListenResult
    {
        public DataChangeListenResult(ResultType result)
        {
            Result = result;
        }

        public ResultType Result { get; }
    }

    public class MapGetResult
    {
        public MapGetResult(string[] valueList, bool result)
        {
            ValueList = valueList;
            Result = result;
        }

        public string[] ValueList { get; }
        public bool Result { get; }
    }

    public class MapSetResult
    {
        public MapSetResult(bool result) => Result = result;
        public bool Result { get; }
    }

    public class MapAddResult
    {
        public MapAddResult(bool result) => Result = result;
        public bool Result { get; }
    }

    public class MapRemoveResult
    {
        public MapRemoveResult(bool result) => Result = result;
        public bool Result { get; }
    }

    public class BulkData : IDisposable
    {
        readonly List<Bundle> data = new List<Bundle>();

        public void Add(Bundle bundle) => data.Add(bundle);

        public int GetCount() => data.Count;

        public Bundle GetData(int index) => data[index];

        public void Dispose()
        {
        }
    }

    public class BulkResultData : IDisposable
    {
        readonly List<(Bundle, int)> results = new List<(Bundle, int)>();

        public void Add(Bundle data, int result) => results.Add((data, result));

        public int GetCount() => results.Count;

        public void Dispose()
        {
        }
    }

    public class MapBulkAddResult
    {
        public MapBulkAddResult(BulkResultData bulkResultData, bool result)
        {
            BulkResultData = bulkResultData;
            Result = result;
        }

        public BulkResultData BulkResultData { get; }
        public bool Result { get; }
    }

    public abstract class Provider : IDisposable
    {
        static readonly Dictionary<string, Provider> running = new Dictionary<string, Provider>();

        protected Provider(string dataID)
        {
            if (string.IsNullOrEmpty(dataID))
                throw new ArgumentException("Invalid parameter entered");
            DataID = dataID;
        }

        public string DataID { get; }

        public bool Run()
        {
            lock (running)
                running[DataID] = this;
            Log.Info("DataControl", "provider runs: " + DataID);
            return true;
        }

        public void Stop()
        {
            lock (running)
                if (running.TryGetValue(DataID, out var p) && p == this)
                    running.Remove(DataID);
        }

        public void SendDataChange(ChangeType type, Bundle changedData)
        {
            if (changedData == null)
                throw new ArgumentException("Invalid parameter entered");
            var items = string.Join(" ", changedData.Keys.Select(k => k + "=" + changedData.GetItem(k)));
            Log.Info("DataControl", $"data change {DataID} {type} {items}");
        }

        protected abstract SelectResult OnSelect(string query, string where, string[] columList, int columnCount, string order, int pageNum, int countPerPage);
        protected abstract InsertResult OnInsert(string query, Bundle insertData);
        protected abstract UpdateResult OnUpdate(string query, string where, Bundle updateData);
        protected abstract DeleteResult OnDelete(string query, string where);
        protected virtual MapGetResult OnMapGet(string key) => new MapGetResult(null, false);
        protected virtual MapSetResult OnMapSet(string key, string oldValue, string newValue) => new MapSetResult(false);
        protected virtual MapAddResult OnMapAdd(string key, string value) => new MapAddResult(false);
        protected virtual MapRemoveResult OnMapRemove(string key, string value) => new MapRemoveResult(false);
        protected virtual MapBulkAddResult OnMapBulkAdd(BulkData bulkInsertData) => new MapBulkAddResult(null, false);
        protected virtual DataChangeListenResult OnDataChangeListenRequest(string requestAppID) => new DataChangeListenResult(ResultType.Success);

        /// <summary>The host command: a consumer's map request to the provider of words[1].</summary>
        internal static void HostRequest(string[] words)
        {
            Provider provider;
            lock (running)
                running.TryGetValue(words[1], out provider);
            if (provider == null)
            {
                Log.Error("DataControl", "no provider runs for " + words[1]);
                return;
            }
            string key = words[3];
            string value = words.Length > 4 ? string.Join(" ", words.Skip(4)) : null;
            switch (words[2])
            {
                case "get":
                    var get = provider.OnMapGet(key);
                    Log.Info("DataControl", $"get {words[1]} {key}: {get?.Result} {string.Join(",", get?.ValueList ?? new string[0])}");
                    break;
                case "set":
                    string old = provider.OnMapGet(key)?.ValueList?.Skip(1).FirstOrDefault();
                    Log.Info("DataControl", $"set {words[1]} {key}={value}: {provider.OnMapSet(key, old, value)?.Result}");
                    break;
                case "add":
                    Log.Info("DataControl", $"add {words[1]} {key}={value}: {provider.OnMapAdd(key, value)?.Result}");
                    break;
                case "remove":
                    Log.Info("DataControl", $"remove {words[1]} {key}={value}: {provider.OnMapRemove(key, value)?.Result}");
                    break;
                default:
                    Log.Error("DataControl", "unknown request: " + words[2]);
                    break;
            }
        }

        public void Dispose()
        {
        }
    }
}
