/*
 * Builds the text and animation settings for the circular progress indicator from a style name. A
 * lazily created single instance serves every request. GetAttr matches one of six style names,
 * sets the font family, point size and text color, and fills ImageList with 101 frame image paths.
 * The frame paths depend on size, color variant and high-contrast mode. The enlarge flag only
 * scales the point size, and an unrecognized style name yields null instead of attributes.
 */
using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
	internal class ProgressCircleStyle : Style
	{
		/// <summary>
		/// Backing field for Instance; it stays null until Instance is first read.
		/// </summary>
		private static ProgressCircleStyle instance = null;
		public static ProgressCircleStyle Instance
		{
			// Creates the instance on first access and returns that same object on every later
			// call, so all callers share one style table.
			get
			{
				if(instance == null)
				{
					instance = new ProgressCircleStyle();
				}
				return instance;
			}
		}

		/// <summary>
		/// Private so that Instance is the only way to obtain an object of this class.
		/// </summary>
		private ProgressCircleStyle()
		{
		}

		internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
		{
			// A new attributes object is built on each call, so changing one result does not
			// affect what other callers receive.
			ProgressCircle.Attributes attributes = new ProgressCircle.Attributes();

			TNLog.D("GetAttr(), style = " + style + ", enlargeEnabled = " + enlargeState.ToString() + ", highContrastState = " + highContrastState.ToString());

			// The list starts empty, so within each loop the entry added for frame i sits at index
			// i, which the log line reads back.
			attributes.ImageList = new List<string> ();
			// Enlargement scales only the point size, by 1.2. For example, the small styles go
			// from 20.0 to 24.0 points.
			float enlargeRatio = 1.0F;
			if (enlargeState)
			{
				enlargeRatio = 1.2F;
			}
			// Each case sets the three text properties and then picks one frame folder. The White
			// and Black variants differ in text color and in their normal-mode frames.
			switch (style)
			{
				case "C_ProgressCircle_WhiteSmall":
					attributes.TextAttrs.FontFamily = "QuavilorOne600 20px";
					attributes.TextAttrs.PointSize = 20.0f * enlargeRatio;
					// Normal mode uses near-black text with the white frame set. High contrast
					// switches to opaque white text and the highcontrast frame folder for the same
					// size.
					if (!highContrastState)
					{
						attributes.TextAttrs.TextColor = new Color(0.06666667f, 0.06666667f, 0.06666667f, 1.0f);
						// Adds frames 0 through 100, which is 101 images. Indices below 100 are
						// zero-padded to two digits and 100 is written with three, so i = 7 gives
						// circle_progress_whites_07.png and i = 100 gives
						// circle_progress_whites_100.png.
						for (int i = 0; i < 101; i++)
						{
							if (i < 100)
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/circle_progress_s/circle_progress_whites_" + string.Format("{0:00}", (i)) + ".png");
							}
							else
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/circle_progress_s/circle_progress_whites_" + string.Format("{0:000}", (i)) + ".png");
							}
							// Logs every frame path, so each GetAttr call for a matching style
							// writes 101 debug lines.
							TNLog.D("image index = " + i + ", path:" + attributes.ImageList[i] + ";");
						}
					}
					else
					{
						attributes.TextAttrs.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						for (int i = 0; i < 101; i++)
						{
							if (i < 100)
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/highcontrast_circle_progress_s/circle_progress_highcontrasts_" + string.Format("{0:00}", (i)) + ".png");
							}
							else
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/highcontrast_circle_progress_s/circle_progress_highcontrasts_" + string.Format("{0:000}", (i)) + ".png");
							}
							TNLog.D("image index = " + i + ", path:" + attributes.ImageList[i] + ";");
						}
					}

					break;
				// Same layout as the small style, with 26-point text (31.2 when enlarged) and the
				// _m frame folders.
				case "C_ProgressCircle_WhiteMedium":
					attributes.TextAttrs.FontFamily = "QuavilorOne600 26px";
					attributes.TextAttrs.PointSize = 26.0f * enlargeRatio;
					if (!highContrastState)
					{
						attributes.TextAttrs.TextColor = new Color(0.06666667f, 0.06666667f, 0.06666667f, 1.0f);
						for (int i = 0; i < 101; i++)
						{
							if (i < 100)
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/circle_progress_m/circle_progress_whitem_" + string.Format("{0:00}", (i)) + ".png");
							}
							else
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/circle_progress_m/circle_progress_whitem_" + string.Format("{0:000}", (i)) + ".png");
							}
							TNLog.D("image index = " + i + ", path:" + attributes.ImageList[i] + ";");
						}
					}
					else
					{
						attributes.TextAttrs.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						for (int i = 0; i < 101; i++)
						{
							if (i < 100)
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/highcontrast_circle_progress_m/circle_progress_highcontrastm_" + string.Format("{0:00}", (i)) + ".png");
							}
							else
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/highcontrast_circle_progress_m/circle_progress_highcontrastm_" + string.Format("{0:000}", (i)) + ".png");
							}
							TNLog.D("image index = " + i + ", path:" + attributes.ImageList[i] + ";");
						}
					}

					break;
				// Large style: 30-point text (36.0 when enlarged) with the _l frame folders.
				case "C_ProgressCircle_WhiteLarge":
					attributes.TextAttrs.FontFamily = "QuavilorOne600 30px";
					attributes.TextAttrs.PointSize = 30.0f * enlargeRatio;
					if (!highContrastState)
					{
						attributes.TextAttrs.TextColor = new Color(0.06666667f, 0.06666667f, 0.06666667f, 1.0f);
						for (int i = 0; i < 101; i++)
						{
							if (i < 100)
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/circle_progress_l/circle_progress_whitel_" + string.Format("{0:00}", (i)) + ".png");
							}
							else
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/circle_progress_l/circle_progress_whitel_" + string.Format("{0:000}", (i)) + ".png");
							}
							TNLog.D("image index = " + i + ", path:" + attributes.ImageList[i] + ";");
						}
					}
					else
					{
						attributes.TextAttrs.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						for (int i = 0; i < 101; i++)
						{
							if (i < 100)
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/highcontrast_circle_progress_l/circle_progress_highcontrastl_" + string.Format("{0:00}", (i)) + ".png");
							}
							else
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/highcontrast_circle_progress_l/circle_progress_highcontrastl_" + string.Format("{0:000}", (i)) + ".png");
							}
							TNLog.D("image index = " + i + ", path:" + attributes.ImageList[i] + ";");
						}
					}

					break;
				// Black variants use light text, about 0.93 per channel, with the black frame
				// folders in normal mode.
				case "C_ProgressCircle_BlackSmall":
					attributes.TextAttrs.FontFamily = "QuavilorOne600 20px";
					attributes.TextAttrs.PointSize = 20.0f * enlargeRatio;
					if (!highContrastState)
					{
						attributes.TextAttrs.TextColor = new Color(0.92941177f, 0.92941177f, 0.92941177f, 1.0f);
						for (int i = 0; i < 101; i++)
						{
							if (i < 100)
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/circle_progress_black_s/circle_progress_blacks_" + string.Format("{0:00}", (i)) + ".png");
							}
							else
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/circle_progress_black_s/circle_progress_blacks_" + string.Format("{0:000}", (i)) + ".png");
							}
							TNLog.D("image index = " + i + ", path:" + attributes.ImageList[i] + ";");
						}
					}
					else
					{
						// In high contrast the Black variants take the same white text and the
						// same highcontrast frame folder as the White variant of equal size, so
						// both produce identical attributes in that mode.
						attributes.TextAttrs.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						for (int i = 0; i < 101; i++)
						{
							if (i < 100)
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/highcontrast_circle_progress_s/circle_progress_highcontrasts_" + string.Format("{0:00}", (i)) + ".png");
							}
							else
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/highcontrast_circle_progress_s/circle_progress_highcontrasts_" + string.Format("{0:000}", (i)) + ".png");
							}
							TNLog.D("image index = " + i + ", path:" + attributes.ImageList[i] + ";");
						}

					}

					break;

				case "C_ProgressCircle_BlackMedium":
					attributes.TextAttrs.FontFamily = "QuavilorOne600 26px";
					attributes.TextAttrs.PointSize = 26.0f * enlargeRatio;
					if (!highContrastState)
					{
						attributes.TextAttrs.TextColor = new Color(0.92941177f, 0.92941177f, 0.92941177f, 1.0f);
						for (int i = 0; i < 101; i++)
						{
							if (i < 100)
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/circle_progress_black_m/circle_progress_blackm_" + string.Format("{0:00}", (i)) + ".png");
							}
							else
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/circle_progress_black_m/circle_progress_blackm_" + string.Format("{0:000}", (i)) + ".png");
							}
							TNLog.D("image index = " + i + ", path:" + attributes.ImageList[i] + ";");
						}
					}
					else
					{
						attributes.TextAttrs.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						for (int i = 0; i < 101; i++)
						{
							if (i < 100)
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/highcontrast_circle_progress_m/circle_progress_highcontrastm_" + string.Format("{0:00}", (i)) + ".png");
							}
							else
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/highcontrast_circle_progress_m/circle_progress_highcontrastm_" + string.Format("{0:000}", (i)) + ".png");
							}
							TNLog.D("image index = " + i + ", path:" + attributes.ImageList[i] + ";");
						}
					}
					break;
				case "C_ProgressCircle_BlackLarge":
					attributes.TextAttrs.FontFamily = "QuavilorOne600 30px";
					attributes.TextAttrs.PointSize = 30.0f * enlargeRatio;
					if (!highContrastState)
					{
						attributes.TextAttrs.TextColor = new Color(0.92941177f, 0.92941177f, 0.92941177f, 1.0f);
						for (int i = 0; i < 101; i++)
						{
							if (i < 100)
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/circle_progress_black_l/circle_progress_blackl_" + string.Format("{0:00}", (i)) + ".png");
							}
							else
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/circle_progress_black_l/circle_progress_blackl_" + string.Format("{0:000}", (i)) + ".png");
							}
							TNLog.D("image index = " + i + ", path:" + attributes.ImageList[i] + ";");
						}
					}
					else
					{
						attributes.TextAttrs.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						for (int i = 0; i < 101; i++)
						{
							if (i < 100)
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/highcontrast_circle_progress_l/circle_progress_highcontrastl_" + string.Format("{0:00}", (i)) + ".png");
							}
							else
							{
								attributes.ImageList.Add(Style.GetResourcePath() + "component/c_progresscircle/highcontrast_circle_progress_l/circle_progress_highcontrastl_" + string.Format("{0:000}", (i)) + ".png");
							}
							TNLog.D("image index = " + i + ", path:" + attributes.ImageList[i] + ";");
						}
					}
					break;

				// Any other style name, including null, returns null, so callers have to check the
				// result before use.
				default:
					attributes = null;
					break;
			}
			return attributes;
		}
	}
}
