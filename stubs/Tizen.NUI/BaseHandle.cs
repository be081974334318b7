// Stands in for the TV platform: the UI toolkit's handle, animatable and container bases, kept in memory.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

namespace Tizen.NUI
{
    public delegate R EventHandlerWithReturnType<T, U, R>(T source, U e);

    public class BaseHandle : Element, IDisposable
    {
        protected bool disposed = false;

        internal HandleRef swigCPtr;

        protected internal bool swigCMemOwn;

        public BaseHandle()
        {
            swigCPtr = new HandleRef(this, IntPtr.Zero);
            swigCMemOwn = true;
        }

        internal BaseHandle(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCPtr = new HandleRef(this, cPtr);
            swigCMemOwn = cMemoryOwn;
            Registry.Register(this, cPtr);
        }

        protected internal bool Disposed => disposed;

        public bool IsDisposed => disposed;

        internal HandleRef SwigCPtr => swigCPtr;

        internal static HandleRef getCPtr(BaseHandle obj) => obj == null ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;

        internal HandleRef GetBaseHandleCPtrHandleRef => swigCPtr;

        /// <summary>A handle has a body until it is disposed.</summary>
        public bool HasBody() => !disposed;

        public string GetTypeName() => GetType().Name;

        public bool IsEqual(BaseHandle rhs) => ReferenceEquals(this, rhs);

        public static bool operator true(BaseHandle handle) => handle != null && handle.HasBody();

        public static bool operator false(BaseHandle handle) => handle == null || !handle.HasBody();

        public static bool operator !(BaseHandle x) => x == null || !x.HasBody();

        public static bool operator &(BaseHandle x, BaseHandle y) => x != null && y != null && x.HasBody() && y.HasBody();

        public static bool operator |(BaseHandle x, BaseHandle y) => (x != null && x.HasBody()) || (y != null && y.HasBody());

        public void Dispose()
        {
            Dispose(DisposeTypes.Explicit);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(DisposeTypes type)
        {
            if (disposed)
                return;
            ReleaseSwigCPtr(swigCPtr);
            swigCPtr = new HandleRef(null, IntPtr.Zero);
            disposed = true;
        }

        protected virtual void ReleaseSwigCPtr(HandleRef swigCPtr)
        {
        }

        public event PropertyChangedEventHandler PropertySet;

        internal void OnPropertySet(string name) => PropertySet?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>Keeps properties by index (registered ones by name too) and takes values by reflection for animations.</summary>
    public class Animatable : BaseHandle
    {
        readonly Dictionary<int, PropertyValue> properties = new Dictionary<int, PropertyValue>();
        readonly Dictionary<string, int> names = new Dictionary<string, int>();
        static int nextIndex = 10000000;

        public Animatable()
        {
        }

        internal Animatable(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public int GetPropertyIndex(string name)
        {
            if (names.TryGetValue(name, out int index))
                return index;
            return Property.InvalidIndex;
        }

        public string GetPropertyName(int index)
        {
            foreach (var pair in names)
                if (pair.Value == index)
                    return pair.Key;
            return "";
        }

        public bool IsPropertyWritable(int index) => true;

        public bool IsPropertyAnimatable(int index) => true;

        public void SetProperty(int index, PropertyValue propertyValue) => properties[index] = propertyValue;

        public void SetProperty(string name, PropertyValue propertyValue)
        {
            if (!names.TryGetValue(name, out int index))
                index = RegisterProperty(name, propertyValue);
            properties[index] = propertyValue;
        }

        public PropertyValue GetProperty(int index) => properties.TryGetValue(index, out var value) ? value : new PropertyValue();

        public PropertyValue GetCurrentProperty(int index) => GetProperty(index);

        public int RegisterProperty(string name, PropertyValue propertyValue)
        {
            if (!names.TryGetValue(name, out int index))
            {
                index = nextIndex++;
                names[name] = index;
            }
            properties[index] = propertyValue;
            return index;
        }

        public int RegisterProperty(string name, PropertyValue propertyValue, PropertyAccessMode accessMode) => RegisterProperty(name, propertyValue);
    }

    /// <summary>Keeps its children in order; a child has one parent at a time.</summary>
    public abstract class Container : Animatable
    {
        internal readonly List<View> childViews = new List<View>();

        protected Container()
        {
        }

        internal Container(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public List<View> Children => childViews;

        public abstract void Add(View view);

        public abstract void Remove(View view);

        public abstract View GetChildAt(uint index);

        public abstract Container GetParent();

        public abstract uint GetChildCount();

        public uint ChildCount => GetChildCount();

        /// <summary>Detaches the view from its old parent and appends it here.</summary>
        internal void AttachChild(View view)
        {
            if (view == null || ReferenceEquals(view, this))
                return;
            view.InternalParent?.DetachChild(view);
            childViews.Add(view);
            view.InternalParent = this;
            view.OnParentChanged(true);
        }

        internal void DetachChild(View view)
        {
            if (view == null || !childViews.Remove(view))
                return;
            view.InternalParent = null;
            view.OnParentChanged(false);
        }

        internal View ChildAt(uint index) => index < childViews.Count ? childViews[(int)index] : null;
    }

    public enum PropertyAccessMode
    {
        ReadOnly,
        ReadWrite,
        Animatable,
        AccessModeCount,
    }

    public class Property : Disposable
    {
        public const int InvalidIndex = -1;
        public const int InvalidKey = -1;
        public const int InvalidComponentIndex = -1;

        public Property(Animatable animatable, int propertyIndex)
        {
            Object = animatable;
            PropertyIndex = propertyIndex;
        }

        public Property(Animatable animatable, string propertyName)
        {
            Object = animatable;
            PropertyIndex = animatable.GetPropertyIndex(propertyName);
        }

        public int PropertyIndex { get; set; }

        public int ComponentIndex { get; set; } = InvalidComponentIndex;

        public Animatable Object { get; set; }
    }
}
