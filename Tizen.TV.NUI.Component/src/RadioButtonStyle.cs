/*
 * Builds the visual settings for a radio button from a style name, switching every image to its
 * highcontrast counterpart when high-contrast mode is on. A lazily created single instance serves
 * all requests. GetAttr first fills the parts shared by both styles: a 38 by 38 box, four static
 * state images and two 20-frame animations for checking and unchecking. The switch then does one
 * of three things: it keeps that result, adds per-state backgrounds, text attributes, padding and
 * spacing for the text style, or returns null for an unknown name.
 */
using Tizen.NUI;
using Tizen.NUI.Constants;

namespace Tizen.TV.NUI
{
	internal class RadioButtonStyle : Style
	{
		private static RadioButtonStyle instance = null;
		/// <summary>
		/// Created on first access and shared by every later call.
		/// </summary>
		public static RadioButtonStyle Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new RadioButtonStyle();
				}
				return instance;
			}
		}

		/// <summary>
		/// Exposes the font style key that GetAttr uses for the text of the WhiteText style, so
		/// other code can resolve the same font attributes.
		/// </summary>
		public static string RadioTextStyle
		{
			get
			{
				return radioTextStyle;
			}
		}

		private RadioButtonStyle()
		{
		}

		/// <summary>
		/// Static initializers run when the class is first used, so the resource path is read once
		/// and reused for every image path.
		/// </summary>
		private static readonly string radioImgPath = Style.GetResourcePath() + "component/c_radiobutton/";
		private static readonly string radioTextStyle = "R_BLACKTEXT_TITLE2";
		/// <summary>
		/// Frame counts for the check-in and check-out animations. They size the arrays and bound
		/// the loops, so changing them requires matching image files.
		/// </summary>
		private static readonly int checkInFrameCount = 20;
		private static readonly int checkOutFrameCount = 20;
		private static readonly int spacing = 12;

		internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
		{
			RadioButton.Attributes attributes = new RadioButton.Attributes();
			// The same Size object is shared by the box and all four state images.
			Size boxSize = new Size(38, 38);
			attributes.BoxSize = boxSize;

			// Each state image starts with the white asset and is overwritten with the
			// highcontrast asset when that mode is on.
			attributes.CheckImageAttributes = new ImageAttributes()
			{
				ResourceURL = radioImgPath + "c_radiobutton_white_check.png",
				Size = boxSize
			};
			if (highContrastState)
			{
				attributes.CheckImageAttributes.ResourceURL = radioImgPath + "c_radiobutton_highcontrast_check.png";
			}
			attributes.UnCheckImageAttributes = new ImageAttributes()
			{
				ResourceURL = radioImgPath + "c_radiobutton_white_uncheck.png",
				Size = boxSize
			};
			if (highContrastState)
			{
				attributes.UnCheckImageAttributes.ResourceURL = radioImgPath + "c_radiobutton_highcontrast_uncheck.png";
			}
			attributes.DisabledCheckImageAttributes = new ImageAttributes()
			{
				ResourceURL = radioImgPath + "c_radiobutton_white_disable_check.png",
				Size = boxSize
			};
			if (highContrastState)
			{
				attributes.DisabledCheckImageAttributes.ResourceURL = radioImgPath + "c_radiobutton_highcontrast_disable_check.png";
			}
			attributes.DisabledUnCheckImageAttributes = new ImageAttributes()
			{
				ResourceURL = radioImgPath + "c_radiobutton_white_disable_uncheck.png",
				Size = boxSize
			};
			if (highContrastState)
			{
				attributes.DisabledUnCheckImageAttributes.ResourceURL = radioImgPath + "c_radiobutton_highcontrast_disable_uncheck.png";
			}
			// Frame names use two-digit numbers, so frame 5 becomes
			// c_radiobutton_white_check_05.png. With 20 frames the names run from 00 to 19.
			attributes.CheckInImageArray = new string[checkInFrameCount];
			for (int i = 0; i < checkInFrameCount; i++)
			{
				attributes.CheckInImageArray[i] = radioImgPath + "check/c_radiobutton_white_check_" + string.Format("{0:D2}", i) + ".png";
				if (highContrastState)
				{
					attributes.CheckInImageArray[i] = radioImgPath + "highcontrast_check/c_radiobutton_highcontrast_check_" + string.Format("{0:D2}", i) + ".png";
				}
			}
			attributes.CheckOutImageArray = new string[checkOutFrameCount];
			for (int i = 0; i < checkOutFrameCount; i++)
			{
				attributes.CheckOutImageArray[i] = radioImgPath + "uncheck/c_radiobutton_white_uncheck_" + string.Format("{0:D2}", i) + ".png";
				if (highContrastState)
				{
					attributes.CheckOutImageArray[i] = radioImgPath + "highcontrast_uncheck/c_radiobutton_highcontrast_uncheck_" + string.Format("{0:D2}", i) + ".png";
				}
			}

			// The shared setup above runs for every name, including unknown ones whose result is
			// then discarded.
			switch (style)
			{
				case "C_RadioButton_White":
					TNLog.I("Set C_Checkbox_White");
					break;
				case "C_RadioButton_WhiteText":
					TNLog.I("Set C_Checkbox_WhiteText");
					// The four-element arrays follow the state order used for TextAttributes
					// below: 0 Normal, 1 Focused, 2 Disable, 3 DisableFocused. Unfocused slots get
					// the transparent background and focused slots get the highlight image. Only
					// the focused slots get a sprite size, so entries 0 and 2 of
					// BackgroundImageSpritSize stay null.
					attributes.BackgroundImageAttributes = new ImageAttributes[4];
					attributes.BackgroundImageSpritSize = new float[4][];
					attributes.BackgroundImageAttributes[0] = new ImageAttributes()
					{
						ResourceURL = Style.GetResourcePath() + "component/c_textitem/c_textitem_normal_transparentbg.png",
						Border = new Rectangle(4, 4, 5, 5)
					};
					attributes.BackgroundImageAttributes[2] = new ImageAttributes()
					{
						ResourceURL = Style.GetResourcePath() + "component/c_textitem/c_textitem_normal_transparentbg.png",
						Border = new Rectangle(4, 4, 5, 5)
					};
					attributes.BackgroundImageAttributes[1] = new ImageAttributes()
					{
						ResourceURL = Style.GetResourcePath() + "highlight/r_highlight_bg_focus_9patch.png",
						Border = new Rectangle(14, 14, 20, 20)
					};
					attributes.BackgroundImageSpritSize[1] = new float[4] { 7, 7, 12, 12 };

					attributes.BackgroundImageAttributes[3] = new ImageAttributes()
					{
						ResourceURL = Style.GetResourcePath() + "highlight/r_highlight_bg_focus_9patch.png",
						Border = new Rectangle(14, 14, 20, 20)
					};
					attributes.BackgroundImageSpritSize[3] = new float[4] { 7, 7, 12, 12 };

					attributes.TextAttributes = new TextAttributes[4];
					attributes.TextAttributes[0] = FontStyle.GetAttribute(radioTextStyle, "Normal", enlargeState, enlargeType, highContrastState);
					attributes.TextAttributes[1] = FontStyle.GetAttribute(radioTextStyle, "Focused", enlargeState, enlargeType, highContrastState);
					attributes.TextAttributes[2] = FontStyle.GetAttribute(radioTextStyle, "Disable", enlargeState, enlargeType, highContrastState);
					attributes.TextAttributes[3] = FontStyle.GetAttribute(radioTextStyle, "DisableFocused", enlargeState, enlargeType, highContrastState);

					// Label auto-scroll is turned on only when neither enlargement nor high
					// contrast is active. Either mode leaves it off for all four states.
					for (int i = 0; i < 4; i++)
					{
						attributes.TextAttributes[i].EnableAutoScroll = false;
						if (!enlargeState && !highContrastState)
						{
							attributes.TextAttributes[i].EnableAutoScroll = true;
						}
					}
					attributes.Padding[0] = 12.0f;
					attributes.Padding[1] = 20.0f;
					attributes.Padding[2] = 0.0f;
					attributes.Padding[3] = 0.0f;
					attributes.Spacing = spacing;

					break;

				// Unknown style names return null.
				default:
					attributes = null;
					break;
			}

			return attributes;
		}
	}
}
