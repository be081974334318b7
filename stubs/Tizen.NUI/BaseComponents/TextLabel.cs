// Stands in for the TV platform: the UI toolkit's text label, keeping its text and text properties.
using System;

namespace Tizen.NUI.BaseComponents
{
    public class TextLabel : View
    {
        public enum ExceedPolicyType
        {
            ExceedPolicyOriginal,
            ExceedPolicyClip,
        }

        string text = "";

        public TextLabel()
        {
        }

        public TextLabel(string text)
        {
            Text = text;
        }

        public TextLabel(bool shown) : base(shown)
        {
        }

        public TextLabel(string text, bool shown) : base(shown)
        {
            Text = text;
        }

        public TextLabel(TextLabelStyle viewStyle) : base(viewStyle)
        {
        }

        public string Text
        {
            get => text;
            set => text = value ?? "";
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

        public bool UnderlineEnabled { get; set; }

        public Vector4 UnderlineColor { get; set; } = new Vector4(1, 1, 1, 1);

        public float UnderlineHeight { get; set; }

        public bool EnableMarkup { get; set; }

        public bool EnableAutoScroll { get; set; }

        public int AutoScrollSpeed { get; set; } = 80;

        public int AutoScrollLoopCount { get; set; } = 1;

        public float AutoScrollGap { get; set; } = 50;

        public float AutoScrollLoopDelay { get; set; }

        public AutoScrollStopMode AutoScrollStopMode { get; set; }

        public bool IsAutoScrolling => EnableAutoScroll;

        public float LineSpacing { get; set; }

        public float RelativeLineHeight { get; set; } = 1;

        public PropertyMap Underline { get; set; } = new PropertyMap();

        public PropertyMap Shadow { get; set; } = new PropertyMap();

        public PropertyMap Emboss { get; set; } = new PropertyMap();

        public PropertyMap Outline { get; set; } = new PropertyMap();

        public PropertyMap TextFit { get; set; } = new PropertyMap();

        public PropertyMap Strikethrough { get; set; } = new PropertyMap();

        public bool Ellipsis { get; set; } = true;

        public EllipsisPosition EllipsisPosition { get; set; } = EllipsisPosition.End;

        public LineWrapMode LineWrapMode { get; set; } = LineWrapMode.Word;

        public VerticalLineAlignment VerticalLineAlignment { get; set; } = VerticalLineAlignment.Top;

        public bool MatchSystemLanguageDirection { get; set; }

        public float FontSizeScale { get; set; } = 1;

        public bool EnableFontSizeScale { get; set; } = true;

        public int LineCount => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length;

        public float MinLineSize { get; set; }

        public bool RenderingBackend { get; set; }

        public int GetTextLineCount() => LineCount;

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

        public Size2D GetTextSize() => NaturalSize2D;

        public override string ToString() => base.ToString() + " \"" + text + "\"";
    }

    public class TextLabelStyle : ViewStyle
    {
    }

    public class TextField : View
    {
        string text = "";

        public class TextChangedEventArgs : EventArgs
        {
            public TextField TextField { get; set; }
        }

        public class MaxLengthReachedEventArgs : EventArgs
        {
            public TextField TextField { get; set; }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<MaxLengthReachedEventArgs> MaxLengthReached;
        public event EventHandler CursorPositionChanged;
        public event EventHandler SelectionCleared;

        public TextField()
        {
            Focusable = true;
        }

        public TextField(bool shown) : base(shown)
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
                    MaxLengthReached?.Invoke(this, new MaxLengthReachedEventArgs { TextField = this });
                }
                if (value == text)
                    return;
                text = value;
                PrimaryCursorPosition = text.Length;
                TextChanged?.Invoke(this, new TextChangedEventArgs { TextField = this });
            }
        }

        public string PlaceholderText { get; set; } = "";

        public string PlaceholderTextFocused { get; set; } = "";

        public string TranslatablePlaceholderText { get; set; }

        public string TranslatableText { get; set; }

        public Vector4 PlaceholderTextColor { get; set; } = new Vector4(0.5f, 0.5f, 0.5f, 1);

        public PropertyMap Placeholder { get; set; } = new PropertyMap();

        public string FontFamily { get; set; } = "";

        public PropertyMap FontStyle { get; set; } = new PropertyMap();

        public float PointSize { get; set; } = 20;

        public float PixelSize { get; set; }

        public int MaxLength { get; set; } = int.MaxValue;

        public int ExceedPolicy { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Begin;

        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Center;

        public Color TextColor { get; set; } = new Color(1, 1, 1, 1);

        public Vector4 PrimaryCursorColor { get; set; } = new Vector4(1, 1, 1, 1);

        public Vector4 SecondaryCursorColor { get; set; } = new Vector4(1, 1, 1, 1);

        public bool EnableCursorBlink { get; set; } = true;

        public float CursorBlinkInterval { get; set; } = 0.5f;

        public float CursorBlinkDuration { get; set; }

        public int CursorWidth { get; set; } = 2;

        public Vector4 SelectionHighlightColor { get; set; } = new Vector4(0, 0, 1, 0.5f);

        public Rectangle DecorationBoundingBox { get; set; } = new Rectangle(0, 0, 0, 0);

        public bool InputMethodSettingsEnabled { get; set; }

        public PropertyMap InputMethodSettings { get; set; } = new PropertyMap();

        public PropertyMap HiddenInputSettings { get; set; } = new PropertyMap();

        public bool EnableMarkup { get; set; }

        public bool EnableSelection { get; set; } = true;

        public bool EnableShiftSelection { get; set; } = true;

        public bool EnableGrabHandle { get; set; } = true;

        public bool EnableGrabHandlePopup { get; set; } = true;

        public bool Ellipsis { get; set; }

        public bool EnableEditing { get; set; } = true;

        public int PrimaryCursorPosition { get; set; }

        public int SelectedTextStart { get; private set; }

        public int SelectedTextEnd { get; private set; }

        public string SelectedText => "";

        public PropertyMap Underline { get; set; } = new PropertyMap();

        public PropertyMap Shadow { get; set; } = new PropertyMap();

        public PropertyMap Outline { get; set; } = new PropertyMap();

        public float FontSizeScale { get; set; } = 1;

        public bool MatchSystemLanguageDirection { get; set; }

        public void SelectWholeText()
        {
            SelectedTextStart = 0;
            SelectedTextEnd = text.Length;
        }

        public void SelectText(int start, int end)
        {
            SelectedTextStart = start;
            SelectedTextEnd = end;
        }

        public void SelectNone()
        {
            SelectedTextStart = SelectedTextEnd = 0;
            SelectionCleared?.Invoke(this, EventArgs.Empty);
        }

        InputMethodContext inputMethodContext;

        public InputMethodContext GetInputMethodContext() => inputMethodContext ??= new InputMethodContext();

        public InputMethodContext InputMethodContext => GetInputMethodContext();

        /// <summary>Keys typed into a focused field edit its text, as the platform's field does.</summary>
        internal override bool EmitKeyEvent(Key key)
        {
            if (base.EmitKeyEvent(key))
                return true;
            if (key.State != Key.StateType.Down || !EnableEditing)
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
            public TextEditor TextEditor { get; set; }
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public TextEditor TextEditor { get; set; }
            public ScrollState ScrollState { get; set; }
        }

        public class MaxLengthReachedEventArgs : EventArgs
        {
            public TextEditor TextEditor { get; set; }
        }

        public enum ScrollState
        {
            Started,
            Finished,
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;
        public event EventHandler<MaxLengthReachedEventArgs> MaxLengthReached;

        public TextEditor()
        {
            Focusable = true;
        }

        public TextEditor(bool shown) : base(shown)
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
                    MaxLengthReached?.Invoke(this, new MaxLengthReachedEventArgs { TextEditor = this });
                }
                if (value == text)
                    return;
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs { TextEditor = this });
            }
        }

        public string PlaceholderText { get; set; } = "";

        public Color PlaceholderTextColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1);

        public string TranslatablePlaceholderText { get; set; }

        public Vector4 SecondaryCursorColor { get; set; } = new Vector4(1, 1, 1, 1);

        public PropertyMap Underline { get; set; } = new PropertyMap();

        public PropertyMap Shadow { get; set; } = new PropertyMap();

        public PropertyMap Placeholder { get; set; } = new PropertyMap();

        public string TranslatableText { get; set; }

        public string FontFamily { get; set; } = "";

        public PropertyMap FontStyle { get; set; } = new PropertyMap();

        public float PointSize { get; set; } = 20;

        public float PixelSize { get; set; }

        public int MaxLength { get; set; } = int.MaxValue;

        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Begin;

        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Top;

        public Color TextColor { get; set; } = new Color(1, 1, 1, 1);

        public float LineSpacing { get; set; }

        public bool EnableMarkup { get; set; }

        public bool EnableScrollBar { get; set; }

        public bool EnableSelection { get; set; } = true;

        public bool EnableEditing { get; set; } = true;

        public bool Ellipsis { get; set; }

        public LineWrapMode LineWrapMode { get; set; } = LineWrapMode.Word;

        public int LineCount => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length;

        public Vector4 PrimaryCursorColor { get; set; } = new Vector4(1, 1, 1, 1);

        public bool EnableCursorBlink { get; set; } = true;

        public int CursorWidth { get; set; } = 2;

        public int PrimaryCursorPosition { get; set; }

        public Vector4 SelectionHighlightColor { get; set; } = new Vector4(0, 0, 1, 0.5f);

        public PropertyMap InputMethodSettings { get; set; } = new PropertyMap();

        public float FontSizeScale { get; set; } = 1;

        public bool MatchSystemLanguageDirection { get; set; }

        public float ScrollBarFadeDuration { get; set; }

        public float ScrollBarShowDuration { get; set; }

        public float ScrollThreshold { get; set; }

        public float ScrollSpeed { get; set; }

        public Vector2 ScrollPosition => new Vector2(0, 0);

        InputMethodContext inputMethodContext;

        public InputMethodContext GetInputMethodContext() => inputMethodContext ??= new InputMethodContext();

        public void SelectWholeText()
        {
        }

        public void SelectNone()
        {
        }

        public void ScrollBy(Vector2 scroll)
        {
        }

        public override string ToString() => base.ToString() + " \"" + text + "\"";
    }
}

namespace Tizen.NUI
{
    public enum FontWidthType
    {
        None,
        UltraCondensed,
        ExtraCondensed,
        Condensed,
        SemiCondensed,
        Normal,
        SemiExpanded,
        Expanded,
        ExtraExpanded,
        UltraExpanded,
    }

    public enum FontWeightType
    {
        None,
        Thin,
        UltraLight,
        ExtraLight,
        Light,
        DemiLight,
        SemiLight,
        Book,
        Normal,
        Regular,
        Medium,
        DemiBold,
        SemiBold,
        Bold,
        UltraBold,
        ExtraBold,
        Black,
        Heavy,
        ExtraBlack,
    }

    public enum FontSlantType
    {
        None,
        Normal,
        Roman,
        Italic,
        Oblique,
    }

    public enum AutoScrollStopMode
    {
        FinishLoop,
        Immediate,
    }

    public enum EllipsisPosition
    {
        End,
        Start,
        Middle,
    }

    public enum LineWrapMode
    {
        Word,
        Character,
        Hyphenation,
        Mixed,
    }

    public enum VerticalLineAlignment
    {
        Top,
        Center,
        Bottom,
    }
}
