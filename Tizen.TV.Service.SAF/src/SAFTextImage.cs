/*
 * Lays out a single horizontal row of labels: an optional main title at the left, then one divider
 * and one sub-title label for each added level. Each divider is either an arrow image or a "|"
 * text label. Each element is placed `gap` after the previous element's natural width. The
 * `divideLine` and `subTitle` lists run in parallel, so index i holds the divider that sits just
 * before sub-title i, and `levelCount` tracks how many pairs exist. Adding a level appends a pair
 * at the right end, and `UpdateIndexOf` changes one sub-title and then shifts every later pair to
 * fit the new width.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.Applications;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// Children are positioned absolutely from the top-left corner, so all x values are computed
    /// here rather than left to a layout.
    /// </summary>
    public class SAFTextImage : Control
    {
        private SAFTextLabel title = null;
        /// <summary>
        /// Sub-title labels; entry i always has a matching divider at divideLine[i].
        /// </summary>
        private List<SAFTextLabel> subTitle = new List<SAFTextLabel>();
        /// <summary>
        /// Dividers, either SAFImageView arrows or "|" SAFTextLabel instances, depending on `type`.
        /// </summary>
        private List<View> divideLine = new List<View>();
        private string divideImageURL;
        private DivideLineType type = DivideLineType.IMAGE_ARROW;
        /// <summary>
        /// Spacing inserted on each side of every divider, between the right edge of one element
        /// and the left edge of the next.
        /// </summary>
        private int gap;
        /// <summary>
        /// Number of level pairs; kept equal to the count of both lists by AddLevelTitle and
        /// DeleteLevelTitle.
        /// </summary>
        private int levelCount = 0;
        /// <summary>
        /// attributes may be null (the default); then no main title is shown and the first divider
        /// starts at x = 0.
        /// </summary>
        public SAFTextImage(DivideLineType Type = DivideLineType.IMAGE_ARROW, int Gap = 0, TextImageAttributes attributes = null)
        {
            type = Type;
            gap = Gap;
            RenderTitle(attributes);
        }

        protected override void Dispose(DisposeTypes type)
        {
            SAFLogger.Log("SAFToastPopup dispose function in");
            if (disposed)
            {
                return;
            }
            // Children are removed from this control before they are disposed, and both lists are
            // set to null afterward.
            if (type == DisposeTypes.Explicit)
            {
                SAFLogger.Log("dispose SAFTextImage func in");
                for (int i = 0; i < divideLine.Count; i++)
                {
                    this.Remove(divideLine[i]);
                    divideLine[i].Dispose();
                    divideLine[i] = null;
                }
                for (int i = 0; i < subTitle.Count; i++)
                {
                    this.Remove(subTitle[i]);
                    subTitle[i].Dispose();
                    subTitle[i] = null;
                }
                divideLine.Clear();
                divideLine = null;
                subTitle.Clear();
                subTitle = null;
                if (title != null)
                {
                    this.Remove(title);
                    title.Dispose();
                    title = null;
                }
            }

            base.Dispose(type);
            SAFLogger.Log("SAFTextImage dispose function out");
        }

        public int LevelCount
        {
            get
            {
                return levelCount;
            }
        }

        /// <summary>
        /// Affects only arrows created after this call; existing dividers keep their image. A null
        /// or empty value makes renderDivideImage use its built-in arrow path.
        /// </summary>
        public void SetDivideImageURL(string url)
        {
            SAFLogger.Log("");
            divideImageURL = url;
        }

        /// <summary>
        /// The divider before `index` and all earlier elements stay in place; only the elements to
        /// the right of the changed label are moved. For example, with gap 10 and dividers 20 wide,
        /// if sub-title 0 sits at x 30 and becomes 100 wide, divider 1 moves to 140 and sub-title 1
        /// moves to 170.
        /// </summary>
        public void UpdateIndexOf(TextImageAttributes attributes, int index)
        {
            SAFLogger.Log("");
            if(index < 0 || index >= levelCount)
            {
                SAFLogger.Log("index is out of array, return");
                return;
            }
            if (attributes == null)
            {
                SAFLogger.Log("attribute is null, return");
                return;
            }
            subTitle[index].Text = attributes.Text;
            subTitle[index].ApplyTextAttrsByStyle(attributes.TextStyle);
            // Each step places divider i just after sub-title i-1, then places sub-title i just
            // after that divider, so positions cascade left to right.
            while(index < levelCount - 1)
            {
                index++;
                divideLine[index].PositionX = subTitle[index - 1].PositionX + gap + subTitle[index - 1].NaturalSize2D.Width;
                subTitle[index].PositionX = divideLine[index].PositionX + gap + divideLine[index].NaturalSize2D.Width;
            }
        }

        /// <summary>
        /// The divider must be created before the sub-title, because renderSubTitle reads
        /// divideLine[levelCount] for its x. levelCount is incremented last, so both render methods
        /// see the index of the new pair.
        /// </summary>
        public void AddLevelTitle(TextImageAttributes attributes)
        {
            SAFLogger.Log("");
            if (attributes != null)
            {
                if (type == DivideLineType.IMAGE_ARROW)
                {
                    renderDivideImage();
                }
                else if (type == DivideLineType.TEXT_LINE)
                {
                    renderDivideLine(attributes);
                }
                else
                {
                    SAFLogger.Log("type = " + type);
                }
                renderSubTitle(attributes);
                levelCount++;
            }
            else
            {
                SAFLogger.Log("attribute is null, please check");
            }
        }

        private void renderDivideImage()
        {
            SAFLogger.Log("levelCount = " + levelCount);
            SAFImageView imageView = new SAFImageView();
            imageView.ParentOrigin = ParentOrigin.TopLeft;
            imageView.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            imageView.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            SAFLogger.Log("");
            if (type == DivideLineType.IMAGE_ARROW)
            {
                SAFLogger.Log("image type = TextImageType.IMAGE_ARROW");
                if (string.IsNullOrEmpty(divideImageURL))
                {
                    imageView.ResourceUrl = "/usr/share/resources/image/icon/r_icon_arrow/r_icon_m_arrow_r.png";
                }
                else
                {
                    imageView.ResourceUrl = divideImageURL;
                }
            }
            else
            {
                SAFLogger.Log("");
            }
            SAFLogger.Log("level count =" + levelCount + "this.height = " + SizeHeight);
            // The first divider follows the main title, or starts at x 0 when there is no title.
            // Later dividers follow the previous sub-title.
            if (levelCount == 0)
            {
                // The y value centres the arrow vertically. For example, a control 60 high and an
                // image 24 high give y = (60 - 24) / 2 = 18.
                imageView.Position2D = new Position2D(title == null ? 0 : (int)title.PositionX + gap + title.NaturalSize2D.Width, (Size2D.Height - imageView.NaturalSize2D.Height) / 2);
            }
            else
            {
                imageView.Position2D = new Position2D((int)subTitle[levelCount - 1].PositionX + gap + subTitle[levelCount - 1].NaturalSize2D.Width, (Size2D.Height - imageView.NaturalSize2D.Height) / 2);
            }
            divideLine.Add(imageView);
            this.Add(imageView);
        }

        private void renderDivideLine(TextImageAttributes attributes)
        {
            SAFLogger.Log("");
            SAFTextLabel icon = new SAFTextLabel(attributes.TextStyle);
            icon.Text = "|";
            icon.ParentOrigin = ParentOrigin.TopLeft;
            icon.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            // Unlike the arrow, the text divider gets its height from the parent and is centred by
            // its vertical alignment, so its y stays 0.
            icon.HeightResizePolicy = ResizePolicyType.FillToParent;
            icon.HorizontalAlignment = HorizontalAlignment.Begin;
            icon.VerticalAlignment = VerticalAlignment.Center;
            if (levelCount == 0)
            {
                icon.Position2D = new Position2D(title == null ? 0 : (int)title.PositionX + gap + title.NaturalSize2D.Width, 0);
            }
            else
            {
                icon.Position2D = new Position2D((int)subTitle[levelCount - 1].PositionX + gap + subTitle[levelCount - 1].NaturalSize2D.Width, 0);
            }
            divideLine.Add(icon);
            this.Add(icon);
        }

        private void renderSubTitle(TextImageAttributes attributes)
        {
            SAFLogger.Log("render subtitle index = " + levelCount);
            SAFTextLabel label = new SAFTextLabel(attributes.TextStyle);
            label.Text = attributes.Text;
            label.ParentOrigin = ParentOrigin.TopLeft;
            label.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            label.HeightResizePolicy = ResizePolicyType.FillToParent;
            label.HorizontalAlignment = HorizontalAlignment.Begin;
            label.VerticalAlignment = VerticalAlignment.Center;
            // Placed after the divider just added. For example, a divider at x 130 that is 20
            // wide, with gap 10, puts the label at x 160.
            label.Position2D = new Position2D((int)divideLine[levelCount].PositionX + gap + divideLine[levelCount].NaturalSize2D.Width, 0);
            subTitle.Add(label);
            this.Add(label);
        }

        /// <summary>
        /// Removes the divider and sub-title pair at `index`. The remaining elements keep their x
        /// positions, so a blank space is left until UpdateIndexOf is called on an earlier index,
        /// which shifts them again.
        /// </summary>
        public void DeleteLevelTitle(int index)
        {
            SAFLogger.Log("");
            if(index < 0 || index >= levelCount)
            {
                SAFLogger.Log("index is out of list size, return");
                return;
            }
            this.Remove(divideLine[index]);
            divideLine[index].Dispose();
            divideLine[index] = null;
            divideLine.RemoveAt(index);
            this.Remove(subTitle[index]);
            subTitle[index].Dispose();
            subTitle[index] = null;
            subTitle.RemoveAt(index);
            levelCount--;
        }

        /// <summary>
        /// Places the title at the origin and sizes it to its text; its natural width then sets the
        /// x position of the first divider.
        /// </summary>
        private void RenderTitle(TextImageAttributes attributes)
        {
            if (attributes == null)
            {
                return;
            }
            title = new SAFTextLabel(attributes.TextStyle);
            title.Text = attributes.Text;
            title.ParentOrigin = ParentOrigin.TopLeft;
            title.Position2D = new Position2D(0, 0);
            SAFLogger.Log("natural size width = " + title.NaturalSize2D.Width);
            title.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            title.HeightResizePolicy = ResizePolicyType.FillToParent;
            title.HorizontalAlignment = HorizontalAlignment.Begin;
            title.VerticalAlignment = VerticalAlignment.Center;
            this.Add(title);
        }
    }
}
