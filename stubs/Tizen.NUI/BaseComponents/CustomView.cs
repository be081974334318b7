// Stands in for the TV platform: the UI toolkit's base of custom controls, with the virtuals the toolkit calls.
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    [Flags]
    public enum CustomViewBehaviour
    {
        ViewBehaviourDefault = 0,
        DisableStyleChangeSignals = 1 << 2,
        RequiresKeyboardNavigationSupport = 1 << 5,
    }

    public class RelayoutContainer
    {
        public void Add(View view, Size2D size)
        {
            if (view != null && size != null)
                view.Size2D = size;
        }
    }

    /// <summary>The toolkit calls its virtuals: OnKey for keys the KeyEvent handlers left,
    /// OnFocusGained/OnFocusLost with the key focus, GetNextFocusableView when it supports keyboard navigation.</summary>
    public class CustomView : View
    {
        public CustomView(string typeName, CustomViewBehaviour behaviour)
        {
            FocusNavigationSupport = (behaviour & CustomViewBehaviour.RequiresKeyboardNavigationSupport) != 0;
        }

        public bool FocusNavigationSupport { get; set; }

        internal override void OnFocusGainedInternal() => OnFocusGained();

        internal override void OnFocusLostInternal() => OnFocusLost();

        internal override void OnSizeSet()
        {
            base.OnSizeSet();
            OnRelayout(new Vector2(SizeWidth, SizeHeight), new RelayoutContainer());
        }

        public virtual bool OnKey(Key key) => false;

        readonly System.Collections.Generic.Dictionary<int, (VisualBase visual, bool enabled)> visuals = new System.Collections.Generic.Dictionary<int, (VisualBase, bool)>();

        /// <summary>A visual the control draws under the index (kept, drawn by nothing here).</summary>
        protected void RegisterVisual(int index, VisualBase visual) => visuals[index] = (visual, true);

        protected void UnregisterVisual(int index) => visuals.Remove(index);

        protected void EnableVisual(int index, bool enable)
        {
            if (visuals.TryGetValue(index, out var v))
                visuals[index] = (v.visual, enable);
        }

        public virtual void OnRelayout(Vector2 size, RelayoutContainer container)
        {
        }

        public new virtual Size2D GetNaturalSize() => new Size2D((int)SizeWidth, (int)SizeHeight);

        internal override Size GetNaturalSizeInternal()
        {
            var natural = GetNaturalSize();
            return new Size(natural.Width, natural.Height, 0);
        }

        public new virtual float GetHeightForWidth(float width) => SizeHeight;

        public virtual void OnFocusGained()
        {
        }

        public virtual void OnFocusLost()
        {
        }

        public virtual View GetNextFocusableView(View currentFocusedView, View.FocusDirection direction, bool loopEnabled) => null;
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
