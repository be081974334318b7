/*
 * A TV text label that styles itself from a font-style number and the system's accessibility
 * settings, and can be bound to a view-model string. Styled constructors subscribe to the enlarge
 * and high-contrast events and then apply the style. From then on, each event refreshes a cached
 * flag and reapplies the stored style through ApplyTextAttrsByStyle. Text bindings are held by a
 * BindData, which calls UpdateProperty back; that method sets Text and raises TextChangedEvent.
 * Outline and auto scroll are set up again each time a style is applied.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using static Tizen.TV.Service.SAF.SAFLogger;
using System.Reflection;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// SAF TextLabel
    /// </summary>
    public class SAFTextLabel : TextLabel, IBinder
    {
        /// <summary>
        /// Backing delegate for TextChangedEvent; it is invoked only after a TEXT binding has
        /// pushed a new value in UpdateProperty.
        /// </summary>
        private EventHandler<string> textChangedCallbacks;

        private DelegateCommand ClickCommand { get; set; }

        /// <summary>
        /// UpdateProperty acts only on TEXT; Min and Max are bounds that it rejects.
        /// </summary>
        public enum BindPropertyType
        {
            Min = -1,           // -1 : min
            TEXT,            //  0 : property， bind to text
            Max,                // 1 : max
        }

        /// <summary>
        /// The style last applied; the accessibility handlers reapply it, and Dispose checks its
        /// range to decide whether to unsubscribe.
        /// </summary>
        private FontStyleName style = FontStyleName.MIN;
        /// <summary>
        /// Cached accessibility flags passed to TextLabelStyle.GetAttribute; when either is true,
        /// UpdateMainTextScroll turns auto scroll off.
        /// </summary>
        private bool enlargeState = false;
        private bool highContrastState = false;

        /// <summary>
        /// Created in every constructor with UpdateProperty as its callback, and released on
        /// explicit disposal.
        /// </summary>
        private BindData bindData = null;
        /// <summary>
        /// The unstyled constructors neither subscribe to accessibility events nor apply a style; a
        /// later SetStyle call does both.
        /// </summary>
        public SAFTextLabel(string Text) : base(Text)
        {
            setSystemLanguageDirection();
            bindData = new BindData(UpdateProperty);
            return;
        }

        public SAFTextLabel() : base()
        {
            setSystemLanguageDirection();
            bindData = new BindData(UpdateProperty);
            return;
        }

        public SAFTextLabel(string Text, FontStyleName Style) : base(Text)
        {
            SAFLogger.Log("");
            setSystemLanguageDirection();
            setAccessibility();
            setStyle((int)Style);
            bindData = new BindData(UpdateProperty);
            return;
        }

        public SAFTextLabel(FontStyleName Style) : base()
        {
            SAFLogger.Log("");
            setSystemLanguageDirection();
            setAccessibility();
            setStyle((int)Style);
            bindData = new BindData(UpdateProperty);
            return;
        }

        private void setSystemLanguageDirection()
        {
            SAFLogger.Log("setSystemLanguageDirection function in");
            try
            {
                Type type = this.GetType();
                PropertyInfo pi = type.GetProperty("MatchSystemLanguageDirection");
                if (pi is { })
                {
                    // Converts true to the property's declared type before assigning it; if the
                    // conversion or the assignment throws, the catch below logs the error.
                    var val = Convert.ChangeType(true, pi.PropertyType);
                    pi.SetValue(this, val);
                    SAFLogger.Log("MatchSystemLanguageDirection value =" + pi.GetValue(this));
                }
                else
                {
                    SAFLogger.Log("there is no MatchSystemLanguageDirection property!!!!");
                }
            }
            catch (Exception e)
            {
                SAFLogger.Log(" error message : " + e.Message);
            }
        }

        /// <summary>
        /// Calling this again keeps a single subscription per handler, so each accessibility change
        /// restyles the label once.
        /// </summary>
        private void setAccessibility()
        {
            SAFLogger.Log("setAccessibility function in");
            AccessibilityManager.Instance.HighContrastChanged -= OnHighContrastChanged;
            AccessibilityManager.Instance.EnlargeChanged -= OnEnlargeChanged;
            AccessibilityManager.Instance.HighContrastChanged += OnHighContrastChanged;
            AccessibilityManager.Instance.EnlargeChanged += OnEnlargeChanged;
            enlargeState = AccessibilityManager.Instance.Enlarge;
            highContrastState = AccessibilityManager.Instance.HighContrast;
        }

        public void SetStyle(int Style)
        {
            SAFLogger.Log("set text Style =" + Style);
            if (Style > 0 && Style < 23)
            {
                setAccessibility();
                setStyle(Style);
            }
            else
            {
                SAFLogger.Log("style is not valid, and style =" + Style);
            }
        }

        private void setStyle(int Style)
        {
            SAFLogger.Log("set text Style =" + Style);
            if (Style > 0 && Style < 23)
            {
                style = (FontStyleName)Style;
                ApplyTextAttrsByStyle(style);
            }
            else
            {
                SAFLogger.Log("style is not valid, and style =" + Style);
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            // A second Dispose call returns here, so bindData is never disposed twice.
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                bindData.Dispose();
                bindData = null;

                // Unsubscription depends only on the stored style being in the 1 to 22 range.
                if ((int)style > 0 && (int)style < 23)
                {
                    AccessibilityManager.Instance.HighContrastChanged -= OnHighContrastChanged;
                    AccessibilityManager.Instance.EnlargeChanged -= OnEnlargeChanged;
                }
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Provide Property Bind.
        /// </summary>
        /// <param name="_propertyType"></param>
        /// <param name="_VM"></param>
        /// <param name="_VMPropertyName"></param>
        public void BindProperty(BindPropertyType _propertyType, ViewModelBase _VM, string _VMPropertyName)
        {
            SAFLogger.Log("[SAFTextLabel.cs] srcPropertyName = " + _propertyType + ",VM = " + _VM + ", binding VMPropertyName = " + _VMPropertyName);
            bindData.AddBindData((int)_propertyType, _VM, _VMPropertyName);
        }

        /// <summary>
        /// Provide UnProperty Bind.
        /// </summary>
        /// <param name="_propertyType"></param>
        public void UnBindProperty(BindPropertyType _propertyType)
        {
            SAFLogger.Log("_propertyType = " + _propertyType);
            bindData.DelBindData((int)_propertyType);
        }

        /// <summary>
        /// Update the Data that binded.
        /// </summary>
        /// <param name="bindType"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="_viewModel"></param>
        public void UpdateProperty(int bindType, PropertyInfo propertyInfo, ViewModelBase _viewModel)
        {
            // The incoming integer is the BindPropertyType that was registered through
            // BindProperty.
            BindPropertyType bindedProtype = (BindPropertyType)bindType;

            if (((bindedProtype == BindPropertyType.Min) || (bindedProtype == BindPropertyType.Max)) || null == propertyInfo)
            {
                SAFLogger.Log("propertyInfo or bindType is null, return");
                return;
            }

            // The bound property must hold a string or null; any other type makes this cast throw
            // InvalidCastException.
            string propertyValue = (string)propertyInfo.GetValue(_viewModel);

            if (bindedProtype == BindPropertyType.TEXT)
            {
                Text = propertyValue;
                // Subscribers receive Text as read back from the label after the assignment.
                textChangedEventHandler(this, Text);
            }
        }

        public event EventHandler<string> TextChangedEvent
        {
            add => textChangedCallbacks += value;
            remove => textChangedCallbacks -= value;
        }

        private void textChangedEventHandler(object source, string text)
        {
            textChangedCallbacks?.Invoke(source, text);
        }

        public void SetOutLine(Color color = null, int width = -1)
        {
            PropertyMap outLine = new PropertyMap();
            PropertyValue c = null;
            if (null != color) {
                c = new PropertyValue(color);
            } else {
                Log("set color by default");
                c = new PropertyValue(new Color(0.13333334F, 0.1882353F, 0.21176471F, 0.25F));
            }
            outLine.Add("color", c);
            PropertyValue w = null;
            if (width != -1) {
                w = new PropertyValue(width);
            } else {
                D("set width by default");
                w = new PropertyValue(1);
            }
            outLine.Add("width", w);
            w.Dispose();
            c.Dispose();
            Outline = outLine;
        }

        public void OutLineDisable()
        {
            D("Disable OutLine");
            // Clears the current outline and reassigns it only when it is not already empty.
            PropertyMap outLine = Outline;
            if (!outLine.Empty()) {
                outLine.Clear();
                Outline = outLine;
            }
        }

        private void OnHighContrastChanged(object sender, EventArgs e)
        {
            // Refreshes the cached flag and then reapplies the stored style in the default
            // "Normal" state.
            D("");
            highContrastState = AccessibilityManager.Instance.HighContrast;
            ApplyTextAttrsByStyle(style);
        }

        private void OnEnlargeChanged(object sender, EventArgs e)
        {
            // Same as the high-contrast handler, but for the enlarge setting.
            SAFLogger.Log("");
            enlargeState = AccessibilityManager.Instance.Enlarge;
            ApplyTextAttrsByStyle(style);
        }

        //! button state
        //! Normal, Press, Focus, disable, preFocus, preDisable, preSelect... ,these are button's state,
        //! each Item should have all 7 state
        public void ApplyTextAttrsByStyle(FontStyleName style, string state = "Normal")
        {
            D("");
            // Style 0 and MAX return before the stored style is overwritten, so later
            // accessibility events keep using the previous style.
            if ((int)style == 0 || style == FontStyleName.MAX) return;

            // The style is stored here so that the accessibility handlers reapply this one.
            this.style = style;
            TextAttributes textAttrs = new TextAttributes();
            // The lookup combines style, state and both accessibility flags; enlarge is requested
            // for text only.
            textAttrs = TextLabelStyle.GetAttribute(style, state,
                enlargeState, EnlargeType.TextOnly, highContrastState);

            if (null == textAttrs)
            {
                SAFLogger.Log("textAttrs is null, return");
                return;
            }

            // Each attribute is applied only when the lookup supplies it, so a missing field
            // leaves the label's current value in place.
            if (textAttrs.FontFamily != null)
            {
                D("FontFamily = " + textAttrs.FontFamily);
                FontFamily = textAttrs.FontFamily;
            }

            if (textAttrs.PointSize != null)
            {
                D("PointSize = " + textAttrs.PointSize);
                PointSize = (float)textAttrs.PointSize;
            }

            if (textAttrs.TextColor != null)
            {
                float r = textAttrs.TextColor.R;
                float g = textAttrs.TextColor.G;
                float b = textAttrs.TextColor.B;
                float a = textAttrs.TextColor.A;
                D("TextColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);
                TextColor = new Color(r, g, b, a);
            }

            // Thickness defaults to 0 and is used only when an outstroke colour is also present.
            int thickness = 0;
            if (null != textAttrs.OutstrokeThickness)
            {
                thickness = (int)textAttrs.OutstrokeThickness;
            }
            
            // With an outstroke colour, a fresh outline replaces the old one; without one, any
            // existing outline is cleared.
            if (textAttrs.OutstrokeColor != null)
            {
                float r = textAttrs.OutstrokeColor.R;
                float g = textAttrs.OutstrokeColor.G;
                float b = textAttrs.OutstrokeColor.B;
                float a = textAttrs.OutstrokeColor.A;
                D("OutstrokeColor, r = " + r + ", g = " + g
                    + ", b = " + b + ", a = " + a + ", thickness = " + thickness);

                PropertyMap propMap = new PropertyMap();
                propMap.Add("color", new PropertyValue(new Color(r, g, b, a)));
                propMap.Add("width", new PropertyValue(thickness));
                Outline = propMap;
            }

            else
            {
                PropertyMap oum = Outline;
                if (!oum.Empty()) {
                    oum.Clear();
                    Outline = oum;
                }
            }
            
            UpdateMainTextScroll();
            SAFLogger.Log("textlabel Name =" + Name
                + "Ellipsis  = " + Ellipsis + " MultiLine = " + MultiLine);
        }

        private void UpdateMainTextScroll()
        {   
            // In enlarge or high-contrast mode, auto scroll is turned off immediately.
            if (enlargeState || highContrastState)
            {
                EnableAutoScroll = false;
                return;
            }

            D("mainText.Text = " + Text);
            // The natural and set widths are only logged, and auto scroll ends up disabled on this
            // path as well.
            float naturalWidth = NaturalSize2D.Width;
            float settingWidth = SizeWidth;
            D("naturalWidth = " + naturalWidth
                + ", settingWidth = " + settingWidth);
                EnableAutoScroll = false;
        }
    }
}
