/*
 * Base style for image items. Each call creates a new ImageItem.Attributes and fills in the shared
 * defaults: root margin, background borders, dim animation, loading overlay, progress circle
 * sizes, checkbox, information icons and state flags. Subclasses call this first and then override
 * the entries they need, so any object they write into must be created here.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class ImageItemStyle : Style
    {
        public ImageItemStyle()
        {
        }

        /// <summary>
        /// Returns a new attributes object on every call, so settings from one call are not shared
        /// with the next.
        /// </summary>
        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            ImageItem.Attributes ctrlAttrs = new ImageItem.Attributes();

            float newWidth = newSize.Width;
            float newHeight = newSize.Height;
            TNLog.I("newWidth = " + newWidth + ", newHeight = " + newHeight + ", enlargeState = " + enlargeState + ", enlargeType = " + enlargeType + ", highContrastState = " + highContrastState);

            //Update Root margin to have outline thickness.
            ctrlAttrs.rootMargin = new Vector4(2 * Constants.UiScaleRate, 2 * Constants.UiScaleRate, 2 * Constants.UiScaleRate, 2 * Constants.UiScaleRate);

            // Slot 0 gets a zero border, and slot 1 gets 5,10,5,10.
            ctrlAttrs.BGImageAttrs = new ImageItem.BGImageAttributes();
            ctrlAttrs.BGImageAttrs.borderArray[0] = new Vector4(0 * Constants.UiScaleRate, 0 * Constants.UiScaleRate, 0 * Constants.UiScaleRate, 0 * Constants.UiScaleRate);
            ctrlAttrs.BGImageAttrs.borderArray[1] = new Vector4(5 * Constants.UiScaleRate, 10 * Constants.UiScaleRate, 5 * Constants.UiScaleRate, 10 * Constants.UiScaleRate);

            // Dimming goes to 0.4 opacity and back to 1.0, both over DURATION_20FRAME cast to
            // uint.
            ctrlAttrs.AnimationAttrs = new ImageItem.AnimationAttributes()
            {
                DimInDuration = (uint)Constants.DURATION_20FRAME,
                DimInOpacity = 0.4f,
                DimOutDuration = (uint)Constants.DURATION_20FRAME,
                DimOutOpacity = 1.0f,
            };

            // A half-transparent black overlay, 90 units square, shown while loading.
            ctrlAttrs.LoadingViewAttrs = new ImageItem.LoadingViewAttributes()
            {
                BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.5f),
                Size = new Size(90 * Constants.UiScaleRate, 90 * Constants.UiScaleRate, 0f),
            };

            ctrlAttrs.loadingStyle = "C_Loading_WhiteMedium";

            ctrlAttrs.progressCircleStyle = "C_ProgressCircle_WhiteMedium";
            // Six entries follow an i%3 pattern: indices 0 and 3 get 52, indices 1 and 4 get 90,
            // and indices 2 and 5 get 133. The int cast truncates, so at scale 1.5, 133 becomes
            // 199.
            ctrlAttrs.progressCircleSizeArray = new Size2D[6];
            for (int i = 0; i < 6; i++)
            {
                if (i % 3 == 0)
                {
                    ctrlAttrs.progressCircleSizeArray[i] = new Size2D((int)(52.0f * Constants.UiScaleRate), (int)(52.0f * Constants.UiScaleRate));
                }
                else if (i % 3 == 1)
                {
                    ctrlAttrs.progressCircleSizeArray[i] = new Size2D((int)(90.0f * Constants.UiScaleRate), (int)(90.0f * Constants.UiScaleRate));
                }
                else if (i % 3 == 2)
                {
                    ctrlAttrs.progressCircleSizeArray[i] = new Size2D((int)(133.0f * Constants.UiScaleRate), (int)(133.0f * Constants.UiScaleRate));
                }
            }

            // A 38-unit checkbox sits 4 units in from the top-left corner.
            ctrlAttrs.CheckBoxViewAttrs = new ImageItem.CheckBoxViewAttributes()
            {
                Size = new Size(38 * Constants.UiScaleRate, 38 * Constants.UiScaleRate, 0f),
                Position = new Position(4 * Constants.UiScaleRate, 4 * Constants.UiScaleRate, 0),
            };

            ctrlAttrs.checkBoxStyle = "C_Checkbox_White";

            ctrlAttrs.InformationIconAttrs = new ImageItem.InformationIconAttributes();
            // Icons go right to left at a 42-unit pitch (38 icon plus a 4 gap): i=0 at x = W-46,
            // i=1 at x = W-88, all 4 units from the top. W is the unshrunk width.
            for (int i = 0; i < 4; i++)
            {
                ctrlAttrs.InformationIconAttrs.IconAttributesArray[i].Size = new Size(38 * Constants.UiScaleRate, 38 * Constants.UiScaleRate, 0f);
                ctrlAttrs.InformationIconAttrs.IconAttributesArray[i].Position = new Position(newWidth - 4 * Constants.UiScaleRate - 42 * Constants.UiScaleRate * (i + 1), 4 * Constants.UiScaleRate, 0);
            }

            // The state flags are copied so the control can see which variant produced these
            // attributes.
            ctrlAttrs.enlargeState = enlargeState;
            ctrlAttrs.highContrastState = highContrastState;
            // A light gray fill for the main image area.
            ctrlAttrs.mainImageBgDefaultColor = new Color(0.8f, 0.8f, 0.8f, 1.0f);

            return ctrlAttrs;
        }
    }
}
