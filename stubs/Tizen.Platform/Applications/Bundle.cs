// Stands in for the TV platform: the key-value bundle that apps pass to each other.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Tizen.Applications
{
    public partial class Bundle : IDisposable
    {
        readonly Dictionary<string, object> items = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public int Count => items.Count;

        public IEnumerable<string> Keys => items.Keys.ToList();

        public void AddItem(string key, string value) => Add(key, value);

        public void AddItem(string key, byte[] value) => Add(key, value);

        public void AddItem(string key, IEnumerable<string> value) => Add(key, value.ToArray());

        void Add(string key, object value)
        {
            if (items.ContainsKey(key))
                throw new ArgumentException("Key already exists", nameof(key));
            items[key] = value;
        }

        public bool Contains(string key) => items.ContainsKey(key);

        public object GetItem(string key)
        {
            if (!items.TryGetValue(key, out var value))
                throw new ArgumentException("Key does not exist in the bundle", nameof(key));
            return value;
        }

        public T GetItem<T>(string key) => (T)GetItem(key);

        public bool TryGetItem(string key, out string value)
        {
            value = items.TryGetValue(key, out var v) ? v as string : null;
            return value != null;
        }

        public bool TryGetItem(string key, out byte[] value)
        {
            value = items.TryGetValue(key, out var v) ? v as byte[] : null;
            return value != null;
        }

        public bool TryGetItem(string key, out IEnumerable<string> value)
        {
            value = items.TryGetValue(key, out var v) ? v as IEnumerable<string> : null;
            return value != null;
        }

        public bool RemoveItem(string key) => items.Remove(key);

        /// <summary>The bundle as text (a JSON object), as Decode reads it.</summary>
        public string Encode()
        {
            var plain = items.ToDictionary(i => i.Key, i => i.Value is byte[] b ? (object)Convert.ToBase64String(b) : i.Value);
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(plain)));
        }

        public static Bundle Decode(string bundleRaw)
        {
            var bundle = new Bundle();
            var doc = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(bundleRaw)));
            foreach (var p in doc.RootElement.EnumerateObject())
            {
                if (p.Value.ValueKind == JsonValueKind.Array)
                    bundle.AddItem(p.Name, p.Value.EnumerateArray().Select(e => e.GetString()).ToArray());
                else
                    bundle.AddItem(p.Name, p.Value.GetString());
            }
            return bundle;
        }

        public void Dispose()
        {
        }
    }
}
