/*
 * Gives a view a background that turns to a flat gray or black fill while high contrast is on, and
 * restores the color and image the caller last set when it turns off. The constructor subscribes
 * OnHithContrastChanged to EVENT_HIGH_CONTRAST_CHANGE through EventMediator, and
 * Dispose(DisposeTypes) removes that subscription, so the view must be disposed to stop receiving
 * the event. The BackgroundColor and BackgroundImage properties defined here record each value in
 * fields that the handler reads back.
 */
using System.Collections.Generic;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.NUI.Components;

using Tizen.TV.Service.SAF;
using static Tizen.TV.Chooser.Common.CommonDefines;
using Tizen.NUI.Binding;
using Tizen.TV.NUI.GraphicsView.Renderer;

namespace Tizen.TV.Chooser.Common
{
    class BackGroundView : View
    {
        /// <summary>
        /// Set at construction and used only while high contrast is on: eBgGray gives a 0.2 gray
        /// fill, and every other value gives black.
        /// </summary>
        BackGroundType bgType = BackGroundType.eBgNone;
        Color bgColor = Color.White;
        string bgImage = "";

        public BackGroundView(BackGroundType highContrastType = BackGroundType.eBgNone) : base()
        {
            ChooserLogger.Log("");

            bgType = highContrastType;
            EventMediator.On(EVENT_HIGH_CONTRAST_CHANGE, OnHithContrastChanged);
        }

        public void Dispose()
        {
            ChooserLogger.Log("");
            base.Dispose();
        }

        protected override void Dispose(DisposeTypes type)
        {
            EventMediator.Remove(EVENT_HIGH_CONTRAST_CHANGE, OnHithContrastChanged);
            base.Dispose(type);
        }

        /// <summary>
        /// This property hides the base one with new instead of overriding it, so a value set
        /// through a View-typed reference skips bgColor and is not restored when high contrast
        /// ends.
        /// </summary>
        new public Color BackgroundColor
        {
            get
            {
                return base.BackgroundColor;
            }

            set
            {
                bgColor = value;
                base.BackgroundColor = value;
            }
        }

        new public string BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }

            set
            {
                bgImage = value;
                base.BackgroundImage = value;
            }
        }

        public void OnHithContrastChanged(object obj)
        {
            ChooserLogger.Log("");

            // The event payload must be a boxed bool; any other value throws InvalidCastException
            // here.
            bool highContrast = (bool)obj;

            ChooserLogger.Log("highContrast:" + highContrast.ToString());

            if (highContrast)
            {
                base.ClearBackground();

                switch (bgType)
                {
                    case BackGroundType.eBgGray:
                        base.BackgroundColor = new Color(0.2f, 0.2f, 0.2f, 1.0f);
                        break;
                    case BackGroundType.eBgBlack:
                        base.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                        break;
                    default:
                        base.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                        break;
                        
                }
            }
            else
            {

                base.BackgroundColor = bgColor;
                // bgImage starts empty, so no image comes back unless BackgroundImage was set
                // through this class.
                if (bgImage.Length > 0)
                {
                    base.BackgroundImage = bgImage;
                }
            }
        }
    }
}
