/*
 * Maps four scroll bar style names to a direction and a pair of thumb and track colors. A lazily
 * created single instance serves all requests. The H or V suffix selects horizontal or vertical
 * direction, and the White or Black prefix selects the normal-mode colors. High-contrast mode
 * gives every style an opaque yellow thumb on a white track at 0.6 alpha, and an unknown name
 * returns null.
 */
using Tizen.NUI;
using Tizen.NUI.Constants;

namespace Tizen.TV.NUI
{
	internal class ScrollBarStyle : Style
	{
		private static ScrollBarStyle instance = null;
		/// <summary>
		/// Created on first access and shared by every later call.
		/// </summary>
		public static ScrollBarStyle Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ScrollBarStyle();
				}
				return instance;
			}
		}

		private ScrollBarStyle()
		{
		}

		internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
		{
			ScrollBar.Attributes attributes = new ScrollBar.Attributes();
			TNLog.I("style = " + style + ", highContrastState = " + highContrastState.ToString() + ", enlargeEnabled = " + enlargeState.ToString());

			switch (style)
			{
				case "C_ScrollBar_WhiteH":
					attributes.Direction = ScrollBar.DirectionType.Horizontal;
					if (!highContrastState)
					{
						// Channels are written as byte values over 255, so 13/255 is about 0.051.
						// The track keeps 0.6 alpha in every branch.
						attributes.ThumbColor = new Color(13.0f / 255.0f, 13.0f / 255.0f, 13.0f / 255.0f, 1.0f);
						attributes.TrackColor = new Color(96.0f / 255.0f, 105.0f / 255.0f, 110.0f / 255.0f, 0.6f);
					}
					else
					{
						attributes.ThumbColor = new Color(1.0f, 1.0f, 0.0f, 1.0f);
						attributes.TrackColor = new Color(1.0f, 1.0f, 1.0f, 0.6f);
					}
					break;
				case "C_ScrollBar_WhiteV":
					attributes.Direction = ScrollBar.DirectionType.Vertical;

					if (!highContrastState)
					{
						attributes.ThumbColor = new Color(13.0f / 255.0f, 13.0f / 255.0f, 13.0f / 255.0f, 1.0f);
						attributes.TrackColor = new Color(96.0f / 255.0f, 105.0f / 255.0f, 110.0f / 255.0f, 0.6f);
					}
					else
					{
						attributes.ThumbColor = new Color(1.0f, 1.0f, 0.0f, 1.0f);
						attributes.TrackColor = new Color(1.0f, 1.0f, 1.0f, 0.6f);
					}
					break;
				case "C_ScrollBar_BlackH":
					attributes.Direction = ScrollBar.DirectionType.Horizontal;
					if (!highContrastState)
					{
						// Black styles use an opaque white thumb and a lighter grey track than the
						// White styles.
						attributes.ThumbColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						attributes.TrackColor = new Color(120.0f / 255.0f, 129.0f / 255.0f, 134.0f / 255.0f, 0.6f);
					}
					else
					{
						attributes.ThumbColor = new Color(1.0f, 1.0f, 0.0f, 1.0f);
						attributes.TrackColor = new Color(1.0f, 1.0f, 1.0f, 0.6f);
					}
					break;
				case "C_ScrollBar_BlackV":
					attributes.Direction = ScrollBar.DirectionType.Vertical;
					if (!highContrastState)
					{
						attributes.ThumbColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						attributes.TrackColor = new Color(120.0f / 255.0f, 129.0f / 255.0f, 134.0f / 255.0f, 0.6f);
					}
					else
					{
						attributes.ThumbColor = new Color(1.0f, 1.0f, 0.0f, 1.0f);
						attributes.TrackColor = new Color(1.0f, 1.0f, 1.0f, 0.6f);
					}
					break;
				// Unrecognized names, including null, return null.
				default:
					attributes = null;
					break;
			}
			return attributes;
		}
	}
}
