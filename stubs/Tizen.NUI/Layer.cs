// Stands in for the TV platform: the UI toolkit's layer, an ordered list of root views of the window.
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class Layer : Container
    {
        internal Window window;
        bool visible = true;

        public Layer()
        {
        }

        public string Name { get; set; } = "";

        public Window Window => window;

        public override void Add(View child)
        {
            if (child == null)
                throw new ArgumentNullException(nameof(child));
            AttachChild(child);
        }

        public override void Remove(View child)
        {
            if (child?.InternalParent == this)
                DetachChild(child);
        }

        public override View GetChildAt(uint index) => ChildAt(index);

        public override uint GetChildCount() => (uint)childViews.Count;

        public override Container GetParent() => null;

        public View FindChildByName(string viewName)
        {
            foreach (var child in childViews)
            {
                if (child.Name == viewName)
                    return child;
                var found = child.FindChildByName(viewName);
                if (found != null)
                    return found;
            }
            return null;
        }

        public uint Depth => window == null ? 0 : (uint)window.layers.IndexOf(this);

        public float Opacity { get; set; } = 1.0f;

        public bool Visibility
        {
            get => visible;
            set => visible = value;
        }

        public void Raise() => window?.MoveLayer(this, (int)Depth + 1);

        public void Lower() => window?.MoveLayer(this, (int)Depth - 1);

        public void RaiseToTop() => window?.MoveLayer(this, int.MaxValue);

        public void LowerToBottom() => window?.MoveLayer(this, 0);

        /// <summary>Added to or removed from a window: tells its views.</summary>
        internal void SetWindow(Window owner)
        {
            window = owner;
            foreach (var child in childViews.ToArray())
                child.SetOnWindow(owner != null);
        }
    }
}
