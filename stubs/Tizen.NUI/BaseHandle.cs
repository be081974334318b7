// Stands in for the TV platform: the UI toolkit's handle, animatable and container bases, kept in memory.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public delegate R EventHandlerWithReturnType<T, U, R>(T source, U e);

    public class BaseHandle : IDisposable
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

        internal static HandleRef getCPtr(BaseHandle obj) => obj == null ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;

        /// <summary>A handle has a body until it is disposed.</summary>
        public bool HasBody() => !disposed;

        public string GetTypeName() => GetType().Name;

        public static bool operator true(BaseHandle handle) => handle != null && handle.HasBody();

        public static bool operator false(BaseHandle handle) => handle == null || !handle.HasBody();

        public void Dispose()
        {
            Dispose(DisposeTypes.Explicit);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(DisposeTypes type)
        {
            if (disposed)
                return;
            swigCPtr = new HandleRef(null, IntPtr.Zero);
            disposed = true;
        }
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
            return -1;
        }

        public void SetProperty(int index, PropertyValue propertyValue) => properties[index] = propertyValue;

        public void SetProperty(string name, PropertyValue propertyValue)
        {
            if (!names.TryGetValue(name, out int index))
                index = RegisterProperty(name, propertyValue);
            properties[index] = propertyValue;
        }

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
        ReadWrite = 1,
        Animatable,
    }
}
