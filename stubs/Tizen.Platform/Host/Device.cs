// Stands in for the TV platform: the device state (installed apps and packages, vconf keys, system info, settings,
// sources) read from stubs/device.json, or the file TV_DEVICE_JSON names, and kept in memory.
using System;
using System.IO;
using System.Text.Json.Nodes;

namespace Tizen.StandIn
{
    public static class Device
    {
        static JsonObject state;
        static readonly object locker = new object();

        /// <summary>The whole state; writes go to memory only.</summary>
        public static JsonObject State
        {
            get
            {
                lock (locker)
                {
                    if (state == null)
                    {
                        string path = Environment.GetEnvironmentVariable("TV_DEVICE_JSON");
                        if (string.IsNullOrEmpty(path))
                            path = Path.Combine(AppContext.BaseDirectory, "device.json");
                        state = File.Exists(path) ? (JsonObject)JsonNode.Parse(File.ReadAllText(path)) : new JsonObject();
                    }
                    return state;
                }
            }
        }

        /// <summary>A section of the state (an object such as "vconf"), created empty when absent.</summary>
        public static JsonObject Section(string name)
        {
            lock (locker)
            {
                if (State[name] is JsonObject section)
                    return section;
                var created = new JsonObject();
                State[name] = created;
                return created;
            }
        }

        /// <summary>A list of the state (such as "apps"), created empty when absent.</summary>
        public static JsonArray List(string name)
        {
            lock (locker)
            {
                if (State[name] is JsonArray list)
                    return list;
                var created = new JsonArray();
                State[name] = created;
                return created;
            }
        }

        public static string GetString(JsonNode node, string key, string fallback = null)
        {
            var value = node?[key];
            return value == null ? fallback : value.ToString();
        }

        /// <summary>A path of the state: relative ones are taken from the program's folder.</summary>
        public static string ResolvePath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return AppContext.BaseDirectory;
            return Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, path));
        }
    }
}
