// Stands in for the TV platform: the UI toolkit's base of custom controls, with the virtuals the toolkit calls.
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    [Flags]
    public enum CustomViewBehaviour
    {
        ViewBehaviourDefault = 0,
        DisableSizeNegotiation = 1 << 0,
        DisableStyleChangeSignals = 1 << 2,
        RequiresKeyboardNavigationSupport = 1 << 5,
        LastViewBehaviourFlag = 1 << 7,
        LastViewBehaviour = LastViewBehaviourFlag,
    }

    public enum StyleChangeType
    {
        DefaultFontChange,
        DefaultFontSizeChange,
        ThemeChange,
    }

    public class RelayoutContainer
    {
        public void Add(View view, Size2D size)
        {
            if (view != null && size != null)
                view.Size2D = size;
        }
    }

    public class ViewWrapper : View
    {
        public ViewWrapper()
        {
        }

        internal ViewWrapper(string typeName)
        {
        }
    }

    /// <summary>The toolkit calls its virtuals: OnInitialize when made, OnKey for keys the KeyEvent handlers left,
    /// OnFocusGained/OnFocusLost with the key focus, GetNextFocusableView when it supports keyboard navigation.</summary>
    public class CustomView : ViewWrapper
    {
        public CustomView(string typeName, CustomViewBehaviour behaviour) : base(typeName)
        {
            FocusNavigationSupport = (behaviour & CustomViewBehaviour.RequiresKeyboardNavigationSupport) != 0;
            OnInitialize();
        }

        public CustomView(string typeName, CustomViewBehaviour behaviour, ViewStyle viewStyle) : this(typeName, behaviour)
        {
        }

        public bool FocusNavigationSupport { get; set; }

        public bool FocusGroup
        {
            get => FocusManager.Instance.IsFocusGroup(this);
            set => FocusManager.Instance.SetAsFocusGroup(this, value);
        }

        public void SetKeyboardNavigationSupport(bool isSupported) => FocusNavigationSupport = isSupported;

        public bool IsKeyboardNavigationSupported() => FocusNavigationSupport;

        public void SetAsKeyboardFocusGroup(bool isFocusGroup) => FocusGroup = isFocusGroup;

        public bool IsKeyboardFocusGroup() => FocusGroup;

        public void SetBackground(PropertyMap map) => Background = map;

        public void EnableGestureDetection(Gesture.GestureType type)
        {
        }

        protected void RelayoutRequest()
        {
        }

        internal override void OnSceneConnection(int depth) => OnStageConnection(depth);

        internal override void OnSceneDisconnection() => OnStageDisconnection();

        internal override void OnFocusGainedInternal() => OnFocusGained();

        internal override void OnFocusLostInternal() => OnFocusLost();

        internal override void OnSizeSet()
        {
            base.OnSizeSet();
            OnSizeSet(new Vector3(SizeWidth, SizeHeight, Size.Depth));
            OnRelayout(new Vector2(SizeWidth, SizeHeight), new RelayoutContainer());
        }

        public virtual void OnInitialize()
        {
        }

        public virtual void OnStageConnection(int depth)
        {
        }

        public virtual void OnStageDisconnection()
        {
        }

        public virtual void OnChildAdd(View view)
        {
        }

        public virtual void OnChildRemove(View view)
        {
        }

        public virtual void OnPropertySet(int index, PropertyValue propertyValue)
        {
        }

        public virtual void OnSizeSet(Vector3 targetSize)
        {
        }

        public virtual void OnSizeAnimation(Animation animation, Vector3 targetSize)
        {
        }

        public virtual bool OnTouch(Touch touch) => false;

        public virtual bool OnHover(Hover hover) => false;

        public virtual bool OnKey(Key key) => false;

        public virtual bool OnWheel(Wheel wheel) => false;

        public virtual void OnRelayout(Vector2 size, RelayoutContainer container)
        {
        }

        public virtual void OnSetResizePolicy(ResizePolicyType policy, DimensionType dimension)
        {
        }

        public new virtual Size2D GetNaturalSize() => new Size2D((int)SizeWidth, (int)SizeHeight);

        internal override Size GetNaturalSizeInternal()
        {
            var natural = GetNaturalSize();
            return new Size(natural.Width, natural.Height, 0);
        }

        public virtual float CalculateChildSize(View child, DimensionType dimension) => dimension == DimensionType.Height ? child.SizeHeight : child.SizeWidth;

        public new virtual float GetHeightForWidth(float width) => SizeHeight;

        public new virtual float GetWidthForHeight(float height) => SizeWidth;

        public virtual bool RelayoutDependentOnChildren(DimensionType dimension) => false;

        public virtual bool RelayoutDependentOnChildren() => false;

        public virtual void OnCalculateRelayoutSize(DimensionType dimension)
        {
        }

        public virtual void OnLayoutNegotiated(float size, DimensionType dimension)
        {
        }

        public virtual void OnStyleChange(StyleManager styleManager, StyleChangeType change)
        {
        }

        public virtual bool OnAccessibilityActivated() => false;

        public virtual bool OnAccessibilityPan(PanGesture gestures) => false;

        public virtual bool OnAccessibilityValueChange(bool isIncrease) => false;

        public virtual bool OnAccessibilityZoom() => false;

        public virtual void OnFocusGained()
        {
        }

        public virtual void OnFocusLost()
        {
        }

        public virtual View GetNextFocusableView(View currentFocusedView, View.FocusDirection direction, bool loopEnabled) => null;

        public virtual void OnFocusChangeCommitted(View commitedFocusableView)
        {
        }

        public virtual bool OnKeyboardEnter() => false;

        public virtual void OnPinch(PinchGesture pinch)
        {
        }

        public virtual void OnPan(PanGesture pan)
        {
        }

        public virtual void OnTap(TapGesture tap)
        {
        }

        public virtual void OnLongPress(LongPressGesture longPress)
        {
        }
    }

    public class StyleManager : BaseHandle
    {
        static StyleManager instance;

        public static StyleManager Instance => instance ??= new StyleManager();

        public static StyleManager Get() => Instance;

        public void ApplyTheme(string themeFile)
        {
        }

        public void ApplyDefaultTheme()
        {
        }

        public void AddConstant(string key, PropertyValue value)
        {
        }

        public void ApplyStyle(View view, string jsonFileName, string styleName)
        {
        }
    }

    public class CustomViewRegistry
    {
        static CustomViewRegistry instance;

        public static CustomViewRegistry Instance => instance ??= new CustomViewRegistry();

        public void Register(Func<CustomView> createFunction, Type viewType)
        {
        }
    }
}
