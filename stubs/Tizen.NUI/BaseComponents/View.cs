// Stands in for the TV platform: the UI toolkit's view. It keeps its properties and children in memory and draws nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Tizen.NUI.BaseComponents
{
    public class View : Container
    {
        static uint nextId = 1;

        string name = "";
        Position position = new Position(0, 0, 0);
        Size size = new Size(0, 0, 0);
        Position parentOrigin = new Position(0.0f, 0.0f, 0.5f);
        Position pivotPoint = new Position(0.5f, 0.5f, 0.5f);
        Vector3 scale = new Vector3(1, 1, 1);
        Rotation orientation = new Rotation();
        Color color = new Color(1, 1, 1, 1);
        Color backgroundColor = new Color(0, 0, 0, 0);
        bool visible = true;
        float opacity = 1.0f;
        bool focusable;
        readonly List<Renderer> renderers = new List<Renderer>();
        PropertyMap background = new PropertyMap();
        string backgroundImage = "";
        LayoutItem layout;
        bool onWindow;

        public View()
        {
            ID = nextId++;
            position.Changed = _ => OnPositionSet();
            size.Changed = _ => OnSizeSet();
        }

        internal View(IntPtr cPtr, bool cMemoryOwn) : this()
        {
            swigCPtr = new HandleRef(this, cPtr);
            swigCMemOwn = cMemoryOwn;
        }

        internal Container InternalParent { get; set; }

        public uint ID { get; }

        internal uint GetId() => ID;

        public string Name
        {
            get => name;
            set => name = value ?? "";
        }

        public View Parent => InternalParent as View;

        public override Container GetParent() => InternalParent;

        public Layer Layer => GetLayer();

        public Layer GetLayer()
        {
            for (Container c = InternalParent; c != null; c = (c as View)?.InternalParent)
                if (c is Layer layer)
                    return layer;
            return null;
        }

        public override void Add(View child)
        {
            if (child == null)
                throw new ArgumentNullException(nameof(child));
            AttachChild(child);
        }

        public override void Remove(View child)
        {
            if (child == null || child.InternalParent != this)
                return;
            DetachChild(child);
        }

        public override View GetChildAt(uint index) => ChildAt(index);

        public override uint GetChildCount() => (uint)childViews.Count;

        public View FindChildByName(string childName)
        {
            foreach (var child in childViews)
            {
                if (child.Name == childName)
                    return child;
                var found = child.FindChildByName(childName);
                if (found != null)
                    return found;
            }
            return null;
        }

        public void Unparent()
        {
            (InternalParent as View)?.Remove(this);
            (InternalParent as Layer)?.Remove(this);
        }

        public int SiblingOrder
        {
            get => InternalParent == null ? 0 : InternalParent.childViews.IndexOf(this);
            set
            {
                var list = InternalParent?.childViews;
                if (list == null)
                    return;
                list.Remove(this);
                list.Insert(Math.Max(0, Math.Min(value, list.Count)), this);
            }
        }

        public void RaiseToTop() => SiblingOrder = int.MaxValue;

        public void LowerToBottom() => SiblingOrder = 0;

        public void Raise() => SiblingOrder = SiblingOrder + 1;

        public void Lower() => SiblingOrder = Math.Max(0, SiblingOrder - 1);

        /// <summary>Called when the view gains or loses its parent: keeps the on-window state of the subtree.</summary>
        internal void OnParentChanged(bool added)
        {
            bool now = added && IsParentOnWindow();
            SetOnWindow(now);
        }

        bool IsParentOnWindow()
        {
            if (InternalParent is Layer layer)
                return layer.Window != null;
            return (InternalParent as View)?.onWindow ?? false;
        }

        internal void SetOnWindow(bool now)
        {
            if (now == onWindow)
                return;
            onWindow = now;
            if (now)
            {
                OnSceneConnection(0);
                AddedToWindow?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                if (FocusManager.Instance.GetCurrentFocusView() == this)
                    FocusManager.Instance.ClearFocus();
                OnSceneDisconnection();
            }
            foreach (var child in childViews.ToArray())
                child.SetOnWindow(now);
        }

        public bool IsOnWindow => onWindow;

        internal virtual void OnSceneConnection(int depth)
        {
        }

        internal virtual void OnSceneDisconnection()
        {
        }

        // Geometry

        public Position Position
        {
            get => position;
            set
            {
                position = value?.Copy() ?? new Position(0, 0, 0);
                position.Changed = _ => OnPositionSet();
                OnPositionSet();
            }
        }

        public Position2D Position2D
        {
            get => new Position2D((int)position.X, (int)position.Y);
            set => Position = new Position(value.X, value.Y, position.Z);
        }

        public float PositionX
        {
            get => position.X;
            set => position.X = value;
        }

        public float PositionY
        {
            get => position.Y;
            set => position.Y = value;
        }

        public Position CurrentPosition => position.Copy();

        public Position ParentOrigin
        {
            get => parentOrigin;
            set => parentOrigin = value?.Copy() ?? new Position(0, 0, 0.5f);
        }

        public Position PivotPoint
        {
            get => pivotPoint;
            set => pivotPoint = value?.Copy() ?? new Position(0.5f, 0.5f, 0.5f);
        }

        public Position AnchorPoint
        {
            get => PivotPoint;
            set => PivotPoint = value;
        }

        public bool PositionUsesPivotPoint { get; set; } = true;

        public bool PositionUsesAnchorPoint
        {
            get => PositionUsesPivotPoint;
            set => PositionUsesPivotPoint = value;
        }

        /// <summary>The position within the window: the parents' positions added up.</summary>
        public Position ScreenPosition
        {
            get
            {
                float x = position.X, y = position.Y;
                for (View p = Parent; p != null; p = p.Parent)
                {
                    x += p.position.X;
                    y += p.position.Y;
                }
                return new Position(x, y, 0);
            }
        }

        public Size Size
        {
            get => size;
            set
            {
                size = value?.Copy() ?? new Size(0, 0, 0);
                size.Changed = _ => OnSizeSet();
                OnSizeSet();
            }
        }

        public Size2D Size2D
        {
            get => new Size2D((int)size.Width, (int)size.Height);
            set => Size = new Size(value.Width, value.Height, size.Depth);
        }

        public float SizeWidth
        {
            get => size.Width;
            set => size.Width = value;
        }

        public float SizeHeight
        {
            get => size.Height;
            set => size.Height = value;
        }

        public Size CurrentSize => size.Copy();

        public Size NaturalSize => GetNaturalSizeInternal();

        public Size2D NaturalSize2D
        {
            get
            {
                var natural = GetNaturalSizeInternal();
                return new Size2D((int)natural.Width, (int)natural.Height);
            }
        }

        /// <summary>The size a view asks for by itself: its own size; text and image views answer from their content.</summary>
        internal virtual Size GetNaturalSizeInternal() => size.Copy();

        public Vector3 GetNaturalSize() => GetNaturalSizeInternal();

        public float GetHeightForWidth(float width) => size.Height;

        public Size2D MinimumSize { get; set; } = new Size2D(0, 0);

        public Size2D MaximumSize { get; set; } = new Size2D(int.MaxValue, int.MaxValue);

        public Vector3 SizeModeFactor { get; set; } = new Vector3(1, 1, 1);

        public ResizePolicyType WidthResizePolicy { get; set; } = ResizePolicyType.Fixed;

        public ResizePolicyType HeightResizePolicy { get; set; } = ResizePolicyType.Fixed;

        public SizeScalePolicyType SizeScalePolicy { get; set; } = SizeScalePolicyType.UseSizeSet;

        public Extents Padding { get; set; } = new Extents(0, 0, 0, 0);

        public Extents Margin { get; set; } = new Extents(0, 0, 0, 0);

        public Vector4 FlexMargin { get; set; } = new Vector4(0, 0, 0, 0);

        public LayoutItem Layout
        {
            get => layout;
            set => layout = value;
        }

        public Vector3 Scale
        {
            get => scale;
            set => scale = value?.Copy() ?? new Vector3(1, 1, 1);
        }

        public float ScaleX
        {
            get => scale.X;
            set => scale.X = value;
        }

        public float ScaleY
        {
            get => scale.Y;
            set => scale.Y = value;
        }

        public Rotation Orientation
        {
            get => orientation;
            set => orientation = value ?? new Rotation();
        }

        public ViewLayoutDirectionType LayoutDirection { get; set; } = ViewLayoutDirectionType.LTR;

        public ClippingModeType ClippingMode { get; set; } = ClippingModeType.Disabled;

        // Look

        public bool Visibility => visible;

        public void Show()
        {
            if (visible)
                return;
            visible = true;
        }

        public void Hide()
        {
            if (!visible)
                return;
            visible = false;
        }

        public float Opacity
        {
            get => opacity;
            set => opacity = value;
        }

        public Color Color
        {
            get => color;
            set => color = value?.Copy() ?? new Color(1, 1, 1, 1);
        }

        public Color BackgroundColor
        {
            get => backgroundColor;
            set => backgroundColor = value?.Copy() ?? new Color(0, 0, 0, 0);
        }

        public string BackgroundImage
        {
            get => backgroundImage;
            set => backgroundImage = value ?? "";
        }

        public PropertyMap Background
        {
            get => background;
            set => background = value ?? new PropertyMap();
        }

        public void ClearBackground()
        {
            background = new PropertyMap();
            backgroundImage = "";
            backgroundColor = new Color(0, 0, 0, 0);
        }

        public HorizontalAlignmentType CellHorizontalAlignment { get; set; } = HorizontalAlignmentType.Left;

        public VerticalAlignmentType CellVerticalAlignment { get; set; } = VerticalAlignmentType.Top;

        public States State { get; set; } = States.Normal;

        // Input and focus

        public bool Focusable
        {
            get => focusable;
            set => focusable = value;
        }

        public View LeftFocusableView { get; set; }

        public View RightFocusableView { get; set; }

        public View UpFocusableView { get; set; }

        public View DownFocusableView { get; set; }

        public bool HasFocus() => FocusManager.Instance.GetCurrentFocusView() == this;

        // Renderers

        public uint AddRenderer(Renderer renderer)
        {
            if (renderer != null)
                renderers.Add(renderer);
            return (uint)renderers.Count - 1;
        }

        public void RemoveRenderer(Renderer renderer) => renderers.Remove(renderer);

        public enum FocusDirection
        {
            Left,
            Right,
            Up,
            Down,
            PageUp,
            PageDown,
            Forward,
            Backward,
        }

        // Events

        public class KeyEventArgs : EventArgs
        {
            public Key Key { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public Touch Touch { get; set; }
        }

        public event EventHandlerWithReturnType<object, KeyEventArgs, bool> KeyEvent;
        public event EventHandler FocusGained;
        public event EventHandler FocusLost;
        public event EventHandlerWithReturnType<object, TouchEventArgs, bool> TouchEvent;
        public event EventHandler Relayout;
        public event EventHandler AddedToWindow;
        public event EventHandler ResourcesLoaded;

        /// <summary>Hands the key to the view's KeyEvent; true when a handler consumed it.</summary>
        internal virtual bool EmitKeyEvent(Key key)
        {
            if (KeyEvent == null)
                return false;
            bool handled = false;
            var args = new KeyEventArgs { Key = key };
            foreach (EventHandlerWithReturnType<object, KeyEventArgs, bool> handler in KeyEvent.GetInvocationList())
                handled |= handler(this, args);
            return handled;
        }

        internal void EmitFocusGained()
        {
            OnFocusGainedInternal();
            FocusGained?.Invoke(this, EventArgs.Empty);
        }

        internal void EmitFocusLost()
        {
            OnFocusLostInternal();
            FocusLost?.Invoke(this, EventArgs.Empty);
        }

        internal virtual void OnFocusGainedInternal()
        {
        }

        internal virtual void OnFocusLostInternal()
        {
        }

        internal void EmitResourcesLoaded() => ResourcesLoaded?.Invoke(this, EventArgs.Empty);

        internal virtual void OnPositionSet()
        {
        }

        internal virtual void OnSizeSet()
        {
            Relayout?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
                return;
            if (type == DisposeTypes.Explicit)
                Unparent();
            if (FocusManager.Instance.GetCurrentFocusView() == this)
                FocusManager.Instance.ClearFocus();
            base.Dispose(type);
        }

        public override string ToString() => GetType().Name + (string.IsNullOrEmpty(name) ? "" : " " + name);
    }
}
