// Stands in for the TV platform: the UI toolkit's property values, maps and arrays, plain values kept in memory.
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
        public PropertyValue(bool boolValue) { value = boolValue; }
        public PropertyValue(int intValue) { value = intValue; }
        public PropertyValue(float floatValue) { value = floatValue; }
        public PropertyValue(string stringValue) { value = stringValue; }
        public PropertyValue(Vector2 vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Vector3 vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Vector4 vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Size2D vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Size vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Position vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Position2D vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Color vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Rectangle vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Extents vectorValue) { value = vectorValue?.Copy(); }
        public PropertyValue(Rotation quaternion) { value = quaternion; }
        public PropertyValue(Matrix matrix) { value = matrix; }
        public PropertyValue(Matrix3 matrix) { value = matrix; }
        public PropertyValue(PropertyMap map) { value = map; }
        public PropertyValue(PropertyArray array) { value = array; }
        public PropertyValue(PropertyType type) { }
        public PropertyValue(PropertyValue other) { value = other?.value; }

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
                    case PropertyArray _: return PropertyType.Array;
                    default: return PropertyType.None;
                }
            }
        }

        public new PropertyType GetType() => Type;

        float[] Floats()
        {
            switch (value)
            {
                case Vector2 v: return new[] { v.X, v.Y };
                case Size2D v: return new float[] { v.Width, v.Height };
                case Position2D v: return new float[] { v.X, v.Y };
                case Vector3 v: return new[] { v.X, v.Y, v.Z };
                case Size v: return new[] { v.Width, v.Height, v.Depth };
                case Position v: return new[] { v.X, v.Y, v.Z };
                case Vector4 v: return new[] { v.X, v.Y, v.Z, v.W };
                case Color v: return new[] { v.R, v.G, v.B, v.A };
                default: return null;
            }
        }

        public bool Get(out bool boolValue) { boolValue = value is bool b && b; return value is bool; }
        public bool Get(out int intValue)
        {
            intValue = value is int i ? i : value is float f ? (int)f : 0;
            return value is int || value is float;
        }
        public bool Get(out float floatValue)
        {
            floatValue = value is float f ? f : value is int i ? i : 0;
            return value is float || value is int;
        }
        public bool Get(out string stringValue) { stringValue = value as string; return value is string; }

        public bool Get(Vector2 vectorValue) => Fill(vectorValue, 2);
        public bool Get(Vector3 vectorValue) => Fill(vectorValue, 3);
        public bool Get(Vector4 vectorValue) => Fill(vectorValue, 4);
        public bool Get(Size2D vectorValue) => Fill(vectorValue, 2);
        public bool Get(Size vectorValue) => Fill(vectorValue, 3);
        public bool Get(Position vectorValue) => Fill(vectorValue, 3);
        public bool Get(Position2D vectorValue) => Fill(vectorValue, 2);
        public bool Get(Color vectorValue) => Fill(vectorValue, 4);

        public bool Get(Rectangle rectangleValue)
        {
            if (!(value is Rectangle r) || rectangleValue == null)
                return false;
            rectangleValue.x = r.x; rectangleValue.y = r.y; rectangleValue.width = r.width; rectangleValue.height = r.height;
            return true;
        }

        public bool Get(Extents extentsValue)
        {
            if (!(value is Extents e) || extentsValue == null)
                return false;
            extentsValue.start = e.start; extentsValue.end = e.end; extentsValue.top = e.top; extentsValue.bottom = e.bottom;
            return true;
        }

        public bool Get(PropertyMap mapValue)
        {
            if (!(value is PropertyMap m) || mapValue == null)
                return false;
            mapValue.Clear();
            mapValue.Merge(m);
            return true;
        }

        public bool Get(PropertyArray arrayValue)
        {
            if (!(value is PropertyArray a) || arrayValue == null)
                return false;
            arrayValue.Clear();
            foreach (var item in a.items)
                arrayValue.PushBack(item);
            return true;
        }

        public bool Get(Rotation quaternionValue)
        {
            if (!(value is Rotation r) || quaternionValue == null)
                return false;
            quaternionValue.axis = r.axis?.Copy();
            quaternionValue.angle = r.angle;
            return true;
        }

        bool Fill(object target, int count)
        {
            var f = Floats();
            if (f == null || f.Length < count || target == null)
                return false;
            switch (target)
            {
                case Vector2 v: v.x = f[0]; v.y = f[1]; break;
                case Size2D v: v.width = (int)f[0]; v.height = (int)f[1]; break;
                case Position2D v: v.x = (int)f[0]; v.y = (int)f[1]; break;
                case Vector3 v: v.x = f[0]; v.y = f[1]; v.z = f[2]; break;
                case Size v: v.width = f[0]; v.height = f[1]; v.depth = f[2]; break;
                case Position v: v.x = f[0]; v.y = f[1]; v.z = f[2]; break;
                case Vector4 v: v.x = f[0]; v.y = f[1]; v.z = f[2]; v.w = f[3]; break;
                case Color v: v.r = f[0]; v.g = f[1]; v.b = f[2]; v.a = f[3]; break;
            }
            return true;
        }

        public PropertyMap GetMap() => value as PropertyMap;

        public static PropertyValue CreateFromObject(object obj) => new PropertyValue(obj);

        public override string ToString() => value?.ToString() ?? "";

        internal static HandleRef getCPtr(PropertyValue obj) => Disposable.getCPtr(obj);
    }

    public class PropertyKey : Disposable
    {
        public enum KeyType
        {
            Index,
            String,
        }

        public PropertyKey(string key)
        {
            Type = KeyType.String;
            StringKey = key;
        }

        public PropertyKey(int key)
        {
            Type = KeyType.Index;
            IndexKey = key;
        }

        public KeyType Type { get; }
        public int IndexKey { get; }
        public string StringKey { get; }

        internal object Key => Type == KeyType.String ? (object)StringKey : IndexKey;
    }

    /// <summary>A map of index or string keys to values, in insertion order.</summary>
    public class PropertyMap : Disposable
    {
        internal readonly List<KeyValuePair<object, PropertyValue>> entries = new List<KeyValuePair<object, PropertyValue>>();

        public PropertyMap() { }

        /// <summary>A map the native layer made: its contents stay there, this one starts empty.</summary>
        internal PropertyMap(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        public PropertyMap(PropertyMap other)
        {
            Merge(other);
        }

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

        public uint Count() => (uint)entries.Count;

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

        public void Insert(KeyValue keyValue)
        {
            if (keyValue.KeyInt.HasValue)
                SetEntry(keyValue.KeyInt.Value, keyValue.TrueValue);
            else
                SetEntry(keyValue.KeyString, keyValue.TrueValue);
        }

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

        public PropertyMap Add(KeyValue keyValue)
        {
            Insert(keyValue);
            return this;
        }

        public PropertyMap Append(string key, PropertyValue propertyValue) => Add(key, propertyValue);

        public PropertyMap Append(int key, PropertyValue propertyValue) => Add(key, propertyValue);

        public PropertyMap Set(string key, PropertyValue propertyValue) => Add(key, propertyValue);

        public PropertyMap Set(int key, PropertyValue propertyValue) => Add(key, propertyValue);

        public PropertyValue GetValue(uint position) => entries[(int)position].Value;

        public string GetKey(uint position) => entries[(int)position].Key as string;

        public PropertyKey GetKeyAt(uint position)
        {
            var key = entries[(int)position].Key;
            return key is string s ? new PropertyKey(s) : new PropertyKey((int)key);
        }

        public PropertyValue Find(int key) => entries.FirstOrDefault(e => Equals(e.Key, key)).Value;

        public PropertyValue Find(string key) => entries.FirstOrDefault(e => Equals(e.Key, key)).Value;

        public PropertyValue Find(int indexKey, string stringKey) => Find(indexKey) ?? Find(stringKey);

        public bool Contains(int key) => entries.Any(e => Equals(e.Key, key));

        public bool Contains(string key) => entries.Any(e => Equals(e.Key, key));

        public bool Remove(int key) => entries.RemoveAll(e => Equals(e.Key, key)) > 0;

        public bool Remove(string key) => entries.RemoveAll(e => Equals(e.Key, key)) > 0;

        public void Clear() => entries.Clear();

        public void Merge(PropertyMap from)
        {
            if (from == null)
                return;
            foreach (var e in from.entries.ToArray())
                SetEntry(e.Key, e.Value);
        }

        internal static HandleRef getCPtr(PropertyMap obj) => Disposable.getCPtr(obj);
    }

    public class PropertyArray : Disposable
    {
        internal readonly List<PropertyValue> items = new List<PropertyValue>();

        public PropertyValue this[uint index]
        {
            get => items[(int)index];
            set => items[(int)index] = value;
        }

        public uint Size() => (uint)items.Count;

        public uint Count() => (uint)items.Count;

        public bool Empty() => items.Count == 0;

        public void Clear() => items.Clear();

        public void Reserve(uint size) { }

        public void Resize(uint size)
        {
            while (items.Count > size) items.RemoveAt(items.Count - 1);
            while (items.Count < size) items.Add(new PropertyValue());
        }

        public uint Capacity() => (uint)items.Count;

        public void PushBack(PropertyValue value) => items.Add(value);

        public PropertyArray Add(PropertyValue value)
        {
            items.Add(value);
            return this;
        }

        public PropertyValue GetElementAt(uint index) => items[(int)index];
    }

    public class KeyValue : Disposable
    {
        internal object OriginalValue;

        public int? KeyInt { get; set; }

        public string KeyString { get; set; }

        public object Value
        {
            get => OriginalValue;
            set => OriginalValue = value;
        }

        public string Key
        {
            get => KeyString;
            set => KeyString = value;
        }

        public PropertyValue TrueValue => OriginalValue as PropertyValue ?? new PropertyValue(OriginalValue);
    }
}
