/*
 * Converts packed RGB integers to NUI colors and writes a view tree to the log, one line per view,
 * indented by depth.
 */
using global::System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public class Utility
    {
        /// <summary>
        /// Takes the low 24 bits as 0xRRGGBB and scales each byte to 0..1; higher bits are ignored,
        /// and a is passed through unchanged. For example, 0xFF8000 gives r = 1, g = 128/255 ≈
        /// 0.502 and b = 0.
        /// </summary>
        public static Color Hex2Color(uint hex, float a)
        {
            float r = 0;
            float g = 0;
            float b = 0;
            b = (hex & 0xff) / 255.0f;
            g = ((hex >> 8) & 0xff) / 255.0f;
            r = ((hex >> 16) & 0xff) / 255.0f;

            return new Color(r, g, b, a);
        }

        /// <summary>
        /// A null root returns without logging anything.
        /// </summary>
        public static void ObjectDump(View parent = null)
        {
            if (parent == null)
                return;

            int depth = 0;
            Dump(parent, depth);
        }

        /// <summary>
        /// Each depth level adds a "- " prefix. An ImageView adds its Uri, and a TextLabel adds its
        /// text, font family and point size. Null children are skipped, and the recursion runs
        /// depth first in child index order.
        /// </summary>
        private static void Dump(View parent, int depth = 0)
        {
            string sign = "";
            for (int i = 0; i < depth; i++)
            {
                sign += "- ";
            }
            string str = sign + "Name[" + parent.Name + "] Type[" + parent.GetTypeName() + "] Visible[" + parent.Visibility.ToString() +
                "] ParentOrigin[" + parent.ParentOrigin.X + ", " + parent.ParentOrigin.Y +
                "] PivotPoint[ " + parent.PivotPoint.X + ", " + parent.PivotPoint.Y +
                "] PositionUsesPivotPoint[" + parent.PositionUsesPivotPoint.ToString() +
                "] Rect[" + parent.PositionX + ", " + parent.PositionY + ", " + parent.SizeWidth + ", " + parent.SizeHeight + "]";

            ImageView imageview = null;
            TextLabel textlabel = null;
            if ((imageview = parent as ImageView))
            {
                str += " Uri[" + imageview.ResourceUrl + "]";
            }
            else if ((textlabel = parent as TextLabel))
            {
                str += " Text[" + textlabel.Text + "] FontFamily[" + textlabel.FontFamily + "] PointSize[" + textlabel.PointSize + "]";
            }
            TNLog.E(str);

            for (uint i = 0; i < parent.ChildCount; i++)
            {
                View child = parent.GetChildAt(i);
                if (child != null)
                {
                    Dump(child, depth + 1);
                }
            }
        }
    }
}
