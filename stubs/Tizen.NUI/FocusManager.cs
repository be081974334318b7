// Stands in for the TV platform: the UI toolkit's keyboard focus manager. It keeps the focused view, raises the
// focus events and moves the focus on arrow keys as the platform does: the current view's next focusable view,
// its layout control, PreFocusChange, then (when enabled) the nearest focusable view in that direction.
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class FocusManager : BaseHandle
    {
        static FocusManager instance;

        View current;
        View keyInputFocus;
        bool defaultAlgorithm;

        public class FocusChangedEventArgs : EventArgs
        {
            public View CurrentView { get; set; }
            public View NextView { get; set; }
            public View Previous { get => CurrentView; set => CurrentView = value; }
            public View Current { get => NextView; set => NextView = value; }
        }

        public class FocusGroupChangedEventArgs : EventArgs
        {
            public View CurrentView { get; set; }
        }

        public class FocusedViewActivatedEventArgs : EventArgs
        {
            public View View { get; set; }
        }

        public class PreFocusChangeEventArgs : EventArgs
        {
            public View CurrentView { get; set; }
            public View.FocusDirection Direction { get; set; }
            public View Current { get => CurrentView; set => CurrentView = value; }
        }

        public event EventHandler<FocusChangedEventArgs> FocusChanged;
        public event EventHandler<FocusGroupChangedEventArgs> FocusGroupChanged;
        public event EventHandler<FocusedViewActivatedEventArgs> FocusedViewActivated;
        public event EventHandlerWithReturnType<object, PreFocusChangeEventArgs, View> PreFocusChange;

        public static FocusManager Instance => instance ??= new FocusManager();

        public static FocusManager Get() => Instance;

        public View FocusIndicator { get; set; }

        public View GetCurrentFocusView() => current != null && current.IsDisposed ? null : current;

        /// <summary>Focuses the view: it must be focusable and on the window. True when it holds the focus.</summary>
        public bool SetCurrentFocusView(View view)
        {
            if (view == null || view.IsDisposed || !view.Focusable || !view.IsOnWindow)
                return false;
            if (view == current)
                return true;
            View previous = GetCurrentFocusView();
            current = view;
            keyInputFocus = view;
            previous?.EmitFocusLost();
            FocusChanged?.Invoke(this, new FocusChangedEventArgs { CurrentView = previous, NextView = view });
            if (current == view)
                view.EmitFocusGained();
            return true;
        }

        public void ClearFocus()
        {
            View previous = GetCurrentFocusView();
            current = null;
            keyInputFocus = null;
            if (previous != null)
            {
                previous.EmitFocusLost();
                FocusChanged?.Invoke(this, new FocusChangedEventArgs { CurrentView = previous, NextView = null });
            }
        }

        public bool MoveFocus(View.FocusDirection direction)
        {
            View from = GetCurrentFocusView();
            // A layout control among the parents moves the focus within itself first.
            for (var layout = ParentLayoutControl(from); layout != null; layout = ParentLayoutControl(layout))
                if (MoveWithinLayout(layout, from, direction))
                    return true;

            View next = null;
            if (from != null)
                next = ExplicitNext(from, direction);
            if (next == null)
            {
                if (PreFocusChange != null)
                    next = PreFocusChange(this, new PreFocusChangeEventArgs { CurrentView = from, Direction = direction });
                else if (defaultAlgorithm)
                    next = Nearest(from, direction);
            }
            if (next == null || !next.Focusable)
                return false;
            if (next is CustomView control && control.FocusNavigationSupport)
                return MoveWithinLayout(control, from, direction);
            return SetCurrentFocusView(next);
        }

        public void EnableDefaultAlgorithm(bool enable) => defaultAlgorithm = enable;

        /// <summary>The focused (or key-input-focus) view and its parents get the key until one handles it.</summary>
        internal bool DeliverKeyToFocusedView(Key key)
        {
            View target = keyInputFocus != null && !keyInputFocus.IsDisposed && keyInputFocus.IsOnWindow ? keyInputFocus : GetCurrentFocusView();
            for (View v = target; v != null; v = v.Parent)
            {
                if (v.EmitKeyEvent(key))
                    return true;
                if (v is CustomView custom && custom.OnKey(key))
                    return true;
            }
            return false;
        }

        /// <summary>What the focus manager does with a key no view handled: arrows move the focus, Return activates.</summary>
        internal void OnWindowKey(Key key)
        {
            string name = key.KeyPressedName;
            if (key.State == Key.StateType.Down)
            {
                switch (name)
                {
                    case "Left": MoveFocus(View.FocusDirection.Left); break;
                    case "Right": MoveFocus(View.FocusDirection.Right); break;
                    case "Up": MoveFocus(View.FocusDirection.Up); break;
                    case "Down": MoveFocus(View.FocusDirection.Down); break;
                    case "Prior": MoveFocus(View.FocusDirection.PageUp); break;
                    case "Next": MoveFocus(View.FocusDirection.PageDown); break;
                }
            }
            else if (key.State == Key.StateType.Up && (name == "Return" || name == "KP_Enter"))
            {
                var view = GetCurrentFocusView();
                if (view != null)
                    FocusedViewActivated?.Invoke(this, new FocusedViewActivatedEventArgs { View = view });
            }
        }

        static View ExplicitNext(View from, View.FocusDirection direction)
        {
            View next;
            switch (direction)
            {
                case View.FocusDirection.Left: next = from.LeftFocusableView; break;
                case View.FocusDirection.Right: next = from.RightFocusableView; break;
                case View.FocusDirection.Up: next = from.UpFocusableView; break;
                case View.FocusDirection.Down: next = from.DownFocusableView; break;
                default: next = null; break;
            }
            return next != null && !next.IsDisposed && next.Focusable && next.IsOnWindow ? next : null;
        }

        static CustomView ParentLayoutControl(View view)
        {
            for (View p = view?.Parent; p != null; p = p.Parent)
                if (p is CustomView custom && custom.FocusNavigationSupport)
                    return custom;
            return null;
        }

        bool MoveWithinLayout(CustomView layout, View from, View.FocusDirection direction)
        {
            View next = layout.GetNextFocusableView(from, direction, false);
            if (next == null || !next.Focusable)
                return false;
            if (next != layout && next is CustomView inner && inner.FocusNavigationSupport)
                return MoveWithinLayout(inner, from, direction);
            return SetCurrentFocusView(next);
        }

        /// <summary>The nearest visible, focusable view on the window whose centre lies in the direction.</summary>
        View Nearest(View from, View.FocusDirection direction)
        {
            var candidates = new List<View>();
            foreach (var layer in Window.Instance.layers)
                if (layer.Visibility)
                    foreach (var child in layer.Children)
                        Collect(child, candidates);
            if (from == null)
                return candidates.FirstOrDefault();
            var a = Centre(from);
            View best = null;
            float bestScore = float.MaxValue;
            foreach (var c in candidates)
            {
                if (c == from)
                    continue;
                var b = Centre(c);
                float dx = b.X - a.X, dy = b.Y - a.Y;
                float major, minor;
                switch (direction)
                {
                    case View.FocusDirection.Left: major = -dx; minor = dy; break;
                    case View.FocusDirection.Right: major = dx; minor = dy; break;
                    case View.FocusDirection.Up: major = -dy; minor = dx; break;
                    case View.FocusDirection.Down: major = dy; minor = dx; break;
                    default: continue;
                }
                if (major <= 0)
                    continue;
                float score = 13 * major * major + minor * minor;
                if (score < bestScore)
                {
                    bestScore = score;
                    best = c;
                }
            }
            return best;
        }

        static void Collect(View view, List<View> into)
        {
            if (!view.Visibility || view.IsDisposed)
                return;
            if (view.Focusable)
                into.Add(view);
            foreach (var child in view.Children)
                Collect(child, into);
        }

        static Vector2 Centre(View view)
        {
            var at = view.ScreenPosition;
            return new Vector2(at.X + view.SizeWidth / 2, at.Y + view.SizeHeight / 2);
        }
    }
}
