// Stands in for the TV platform: the UI toolkit's property values and maps, plain values kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Tizen.NUI
{
    public class PropertyValue : Disposable
    {
        internal object value;

        public PropertyValue() { }
        public PropertyValue(int intValue) { value = intValue; }
        public PropertyValue(float floatValue) { value = floatValue; }
        public PropertyValue(string stringValue) { value = stringValue; }
        public PropertyValue(Vector2 vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Vector4 vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Color vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Rectangle vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(PropertyMap map) { value = map; }

        internal PropertyValue(object any) { value = any; }

        internal object Value => value;

        public PropertyType Type
        {
            get
            {
                switch (value)
                {
                    case bool _: return PropertyType.Boolean;
                    case int _: return PropertyType.Integer;
                    case float _: return PropertyType.Float;
                    case string _: return PropertyType.String;
                    case Vector2 _: case Size2D _: case Position2D _: return PropertyType.Vector2;
                    case Vector3 _: case Size _: case Position _: return PropertyType.Vector3;
                    case Vector4 _: case Color _: return PropertyType.Vector4;
                    case Rectangle _: return PropertyType.Rectangle;
                    case Extents _: return PropertyType.Extents;
                    case Rotation _: return PropertyType.Rotation;
                    case PropertyMap _: return PropertyType.Map;
                    default: return PropertyType.None;
                }
            }
        }

        public new PropertyType GetType() => Type;

        public bool Get(out string stringValue) { stringValue = value as string; return value is string; }

        public override string ToString() => value?.ToString() ?? "";
    }

    /// <summary>A map of index or string keys to values, in insertion order.</summary>
    public class PropertyMap : Disposable
    {
        internal readonly List<KeyValuePair<object, PropertyValue>> entries = new List<KeyValuePair<object, PropertyValue>>();

        public PropertyMap() { }

        /// <summary>A map the native layer made: its contents stay there, this one starts empty.</summary>
        internal PropertyMap(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public PropertyValue this[string key]
        {
            get => Find(key);
            set => Insert(key, value);
        }

        public PropertyValue this[int key]
        {
            get => Find(key);
            set => Insert(key, value);
        }

        public bool Empty() => entries.Count == 0;

        void SetEntry(object key, PropertyValue propertyValue)
        {
            for (int i = 0; i < entries.Count; i++)
                if (Equals(entries[i].Key, key))
                {
                    entries[i] = new KeyValuePair<object, PropertyValue>(key, propertyValue);
                    return;
                }
            entries.Add(new KeyValuePair<object, PropertyValue>(key, propertyValue));
        }

        public void Insert(string key, PropertyValue propertyValue) => SetEntry(key, propertyValue);

        public void Insert(int key, PropertyValue propertyValue) => SetEntry(key, propertyValue);

        public PropertyMap Add(string key, PropertyValue propertyValue)
        {
            SetEntry(key, propertyValue);
            return this;
        }

        public PropertyMap Add(int key, PropertyValue propertyValue)
        {
            SetEntry(key, propertyValue);
            return this;
        }

        public PropertyValue Find(int key) => entries.FirstOrDefault(e => Equals(e.Key, key)).Value;

        public PropertyValue Find(string key) => entries.FirstOrDefault(e => Equals(e.Key, key)).Value;

        public bool Contains(int key) => entries.Any(e => Equals(e.Key, key));

        public bool Contains(string key) => entries.Any(e => Equals(e.Key, key));

        public bool Remove(int key) => entries.RemoveAll(e => Equals(e.Key, key)) > 0;

        public bool Remove(string key) => entries.RemoveAll(e => Equals(e.Key, key)) > 0;

        public void Clear() => entries.Clear();

        internal static HandleRef getCPtr(PropertyMap obj) => Disposable.getCPtr(obj);
    }
}
