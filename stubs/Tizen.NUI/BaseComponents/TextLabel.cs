// Stands in for the TV platform: the UI toolkit's text label, keeping its text and text properties.
using System;

namespace Tizen.NUI
{
    public enum TextDirection
    {
        LeftToRight,
        RightToLeft,
    }
}

namespace Tizen.NUI.BaseComponents
{
    public class TextLabel : View
    {
        string text = "";

        public TextLabel()
        {
        }

        public TextLabel(string text)
        {
            Text = text;
        }

        public string Text
        {
            get => text;
            set => text = value ?? "";
        }

        /// <summary>The direction of the text: right to left when its first letter is of a right-to-left script.</summary>
        public TextDirection TextDirection
        {
            get
            {
                foreach (char c in text)
                {
                    if (char.IsLetter(c))
                    {
                        return c >= '\u0590' && c <= '\u08FF' || c >= '\uFB1D' && c <= '\uFEFC' ? TextDirection.RightToLeft : TextDirection.LeftToRight;
                    }
                }
                return TextDirection.LeftToRight;
            }
        }

        public string TranslatableText { get; set; }

        public string FontFamily { get; set; } = "";

        public PropertyMap FontStyle { get; set; } = new PropertyMap();

        public float PointSize { get; set; } = 20;

        public float PixelSize { get; set; }

        public bool MultiLine { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Begin;

        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Top;

        public Color TextColor { get; set; } = new Color(1, 1, 1, 1);

        public Vector2 ShadowOffset { get; set; } = new Vector2(0, 0);

        public Vector4 ShadowColor { get; set; } = new Vector4(0, 0, 0, 1);

        public bool EnableMarkup { get; set; }

        public bool EnableAutoScroll { get; set; }

        public int AutoScrollSpeed { get; set; } = 80;

        public int AutoScrollLoopCount { get; set; } = 1;

        public float AutoScrollGap { get; set; } = 50;

        public float AutoScrollLoopDelay { get; set; }

        public AutoScrollStopMode AutoScrollStopMode { get; set; }

        public float LineSpacing { get; set; }

        public PropertyMap Shadow { get; set; } = new PropertyMap();

        public PropertyMap Outline { get; set; } = new PropertyMap();

        public bool Ellipsis { get; set; } = true;

        public bool MatchSystemLanguageDirection { get; set; }

        public int LineCount => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length;

        /// <summary>A plain estimate: half the point size per character, one line per line break.</summary>
        internal override Size GetNaturalSizeInternal()
        {
            float glyph = (PixelSize > 0 ? PixelSize : PointSize * 96f / 72f);
            var lines = text.Split('\n');
            int longest = 0;
            foreach (var line in lines)
                longest = Math.Max(longest, line.Length);
            return new Size(longest * glyph * 0.5f, lines.Length * glyph * 1.2f, 0);
        }

        public override string ToString() => base.ToString() + " \"" + text + "\"";
    }

    public class TextField : View
    {
        string text = "";

        public class TextChangedEventArgs : EventArgs
        {
        }

        public class MaxLengthReachedEventArgs : EventArgs
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<MaxLengthReachedEventArgs> MaxLengthReached;

        public TextField()
        {
            Focusable = true;
        }

        public string Text
        {
            get => text;
            set
            {
                value ??= "";
                if (value.Length > MaxLength)
                {
                    value = value.Substring(0, MaxLength);
                    MaxLengthReached?.Invoke(this, new MaxLengthReachedEventArgs());
                }
                if (value == text)
                    return;
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        public string PlaceholderText { get; set; } = "";

        public string PlaceholderTextFocused { get; set; } = "";

        public string TranslatablePlaceholderText { get; set; }

        public Vector4 PlaceholderTextColor { get; set; } = new Vector4(0.5f, 0.5f, 0.5f, 1);

        public PropertyMap Placeholder { get; set; } = new PropertyMap();

        public string FontFamily { get; set; } = "";

        public PropertyMap FontStyle { get; set; } = new PropertyMap();

        public float PointSize { get; set; } = 20;

        public float PixelSize { get; set; }

        public int MaxLength { get; set; } = int.MaxValue;

        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Begin;

        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Center;

        public Color TextColor { get; set; } = new Color(1, 1, 1, 1);

        public Vector4 PrimaryCursorColor { get; set; } = new Vector4(1, 1, 1, 1);

        public Vector4 SecondaryCursorColor { get; set; } = new Vector4(1, 1, 1, 1);

        public bool EnableCursorBlink { get; set; } = true;

        public int CursorWidth { get; set; } = 2;

        public PropertyMap InputMethodSettings { get; set; } = new PropertyMap();

        public PropertyMap HiddenInputSettings { get; set; } = new PropertyMap();

        public bool EnableMarkup { get; set; }

        public bool EnableSelection { get; set; } = true;

        public bool Ellipsis { get; set; }

        public PropertyMap Underline { get; set; } = new PropertyMap();

        public PropertyMap Shadow { get; set; } = new PropertyMap();

        public PropertyMap Outline { get; set; } = new PropertyMap();

        public bool MatchSystemLanguageDirection { get; set; }

        InputMethodContext inputMethodContext;

        public InputMethodContext GetInputMethodContext() => inputMethodContext ??= new InputMethodContext();

        /// <summary>Keys typed into a focused field edit its text, as the platform's field does.</summary>
        internal override bool EmitKeyEvent(Key key)
        {
            if (base.EmitKeyEvent(key))
                return true;
            if (key.State != Key.StateType.Down)
                return false;
            if (key.KeyPressedName == "BackSpace")
            {
                if (text.Length > 0)
                    Text = text.Substring(0, text.Length - 1);
                return true;
            }
            if (!string.IsNullOrEmpty(key.KeyString) && key.KeyString.Length == 1 && !char.IsControl(key.KeyString[0]))
            {
                Text = text + key.KeyString;
                return true;
            }
            return false;
        }

        public override string ToString() => base.ToString() + " \"" + text + "\"";
    }

    public class TextEditor : View
    {
        string text = "";

        public class TextChangedEventArgs : EventArgs
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public TextEditor()
        {
            Focusable = true;
        }

        public string Text
        {
            get => text;
            set
            {
                value ??= "";
                if (value == text)
                    return;
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        public Color PlaceholderTextColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1);

        public string TranslatablePlaceholderText { get; set; }

        public Vector4 SecondaryCursorColor { get; set; } = new Vector4(1, 1, 1, 1);

        public PropertyMap Underline { get; set; } = new PropertyMap();

        public PropertyMap Shadow { get; set; } = new PropertyMap();

        public PropertyMap Placeholder { get; set; } = new PropertyMap();

        public string FontFamily { get; set; } = "";

        public PropertyMap FontStyle { get; set; } = new PropertyMap();

        public float PointSize { get; set; } = 20;

        public float PixelSize { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Begin;

        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Top;

        public Color TextColor { get; set; } = new Color(1, 1, 1, 1);

        public float LineSpacing { get; set; }

        public bool EnableMarkup { get; set; }

        public bool Ellipsis { get; set; }

        public int LineCount => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length;

        public Vector4 PrimaryCursorColor { get; set; } = new Vector4(1, 1, 1, 1);

        public bool EnableCursorBlink { get; set; } = true;

        public int CursorWidth { get; set; } = 2;

        public bool MatchSystemLanguageDirection { get; set; }

        InputMethodContext inputMethodContext;

        public InputMethodContext GetInputMethodContext() => inputMethodContext ??= new InputMethodContext();

        public override string ToString() => base.ToString() + " \"" + text + "\"";
    }
}

namespace Tizen.NUI
{
    public enum AutoScrollStopMode
    {
        FinishLoop = 0,
        Immediate = 1,
    }
}
