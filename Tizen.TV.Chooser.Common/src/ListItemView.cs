/*
 * Three tile views built on BaseItemView turn a BaseModel record into on-screen content. Each
 * constructor takes an untyped object and builds content from it. UpdateItem asks a LinearBridge
 * for the record at itemIndex and groupIndex and applies it again. UnloadItem hands teardown to
 * DestroyView. The channel and apps tiles put a background image first and then rebuild a TextItem
 * child on every update, disposing the one before it. The VOD tile has no child views and writes
 * its text and image URLs onto itself through a style name given to the base constructor. The
 * imageBg, textItem, durationText and defaultIcon fields they share come from the base class.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.TV.Chooser.Common
{
    /// <summary>
    /// Channel tile, 394 by 132: a background image with a TextItem over it whose style, extra
    /// label and progress bar depend on text4 and progress.
    /// </summary>
    public class ChannelItemView : BaseItemView
    {
        /// <summary>
        /// With null data it logs and adds nothing, so no background is ever added; a later
        /// UpdateItem builds only the TextItem.
        /// </summary>
        public ChannelItemView(object data) : base(CommonDefines.LinearType.eLinearChannel, "", null)
        {
            ChooserLogger.Log("ChannelItemView constructor");
            if (data == null)
            {
                ChooserLogger.Log("ChannelItemView data is null!");
            }
            else
            {
                LoadItem(data);
            }
        }

        /// <summary>
        /// The background is added before UpdateItemContent so the TextItem added later, and raised
        /// to the top, draws over it; data that is not a BaseModel becomes null and leaves only the
        /// background.
        /// </summary>
        private void LoadItem(object data)
        {
            imageBg = new ImageView(CommonDefines.ResourcePath + "/1080/vi_candidate_tile_n.png");

            imageBg.Size = new Size(394, 132, 0);
            imageBg.Position = new Position(0, 0, 0);
            imageBg.AnchorPoint = AnchorPoint.TopLeft;
            this.Add(imageBg);

            BaseModel itemData = data as BaseModel;
            UpdateItemContent(itemData);
        }

        public void UnloadItem()
        {

            ChooserLogger.Log("");

            DestroyView(null);
        }

        /// <summary>
        /// GetData takes the item index first and the group index second; a null bridge returns at
        /// once, and a null record makes UpdateItemContent keep the old content.
        /// </summary>
        public void UpdateItem(LinearBridge bridge, int groupIndex, int itemIndex)
        {
            ChooserLogger.Log("itemIndex = " + itemIndex);

            if (bridge == null)
                return;

            BaseModel rec = bridge.GetData(itemIndex, groupIndex) as BaseModel;
            UpdateItemContent(rec);
        }

        /// <summary>
        /// Detaches and disposes the previous default icon, duration label and TextItem, nulling
        /// each field, then builds a fresh TextItem from itemData, so repeated updates never stack
        /// children.
        /// </summary>
        private void UpdateItemContent(BaseModel itemData)
        {
            if (itemData == null)
            {
                ChooserLogger.Log("itemData is null.");
                return;
            }
            ChooserLogger.Log("itemData.text1 = " + itemData.text1);
            ChooserLogger.Log("itemData.text2 = " + itemData.text2);
            ChooserLogger.Log("itemData.text3 = " + itemData.text3);
            ChooserLogger.Log("itemData.text4 = " + itemData.text4);
            ChooserLogger.Log("itemData.progress = " + itemData.progress);
            ChooserLogger.Log("itemData.icon = " + itemData.icon);

            // Because defaultIcon is nulled here, the null check further down always finds it null
            // and creates a new icon.
            if(defaultIcon != null)
            {
                if (defaultIcon.Parent != null)
                {
                    (defaultIcon.Parent as View).Remove(defaultIcon);
                }
                defaultIcon.Hide();
                defaultIcon.Dispose();
                defaultIcon = null;
            }

            if (durationText != null)
            {
                if (durationText.Parent != null)
                {
                    (durationText.Parent as View).Remove(durationText);
                }
                durationText.Hide();
                durationText.Dispose();
                durationText = null;
            }

            if(textItem != null)
            {
                if (textItem.Parent != null)
                {
                    (textItem.Parent as View).Remove(textItem);
                }
                textItem.Dispose();
                textItem = null;
            }

            //if vod type, text 3 is event info to show durationText of LinearTextItem
            if (itemData.text4 != null && itemData.text4!= "")
            {
                // Duration layout: text4 becomes SubText2 and text3 goes into a separate 170 by 34
                // label at (220, 56) inside the TextItem; the colour is 38/255, about 0.149 grey,
                // at 0.9 alpha, with a fully transparent shadow.
                textItem = new TextItem("C_TextItem_WhiteMultiline03");
                textItem.SubText2 = itemData.text4;

                durationText = new TextLabel(itemData.text3);
                durationText.Size = new Size(170, 34, 0);
                durationText.Position = new Position(220, 56, 0);
                durationText.PointSize = 24;
                durationText.TextColor = new Color(38f / 255f, 38f / 255f, 38f / 255f, 0.9f);
                durationText.ShadowColor = new Color(0, 0, 0, 0);
                durationText.FontFamily = "QuavilorOneUI_400";
                durationText.VerticalAlignment = VerticalAlignment.Center;
                durationText.HorizontalAlignment = HorizontalAlignment.Begin;
                textItem.Add(durationText);

            }else
            {
                // Without text4 the Multiline02 style shows text3 as SubText2 and adds no duration
                // label.
                textItem = new TextItem("C_TextItem_WhiteMultiline02");
                textItem.SubText2 = itemData.text3;

            }

            // The TextItem covers the whole tile from the top-left corner; RaiseToTop keeps it
            // above imageBg, which was added earlier.
            textItem.Size = new Size(394, 132, 0);
            textItem.Position = new Position(0, 0, 0);
            textItem.AnchorPoint = AnchorPoint.TopLeft;
            this.Add(textItem);
            textItem.RaiseToTop();

            // The icon URL is assigned even when it fails the check below; in that case the
            // default icon is placed on top of it.
            textItem.MainIconSize = new Size(80, 80, 0);
            textItem.MainIconURL = itemData.icon;


           // An icon counts as invalid when it is null, empty or shorter than 5 characters; for
           // example "a.pn" (4) gets a default icon built from text2 at (20, 26). It is added to
           // the TextItem, so it goes away when the TextItem is removed.
           if ((String.IsNullOrEmpty(itemData.icon) == true) || itemData.icon.Length < 5)
            {
                ChooserLogger.Log("Invalid icon url.");
                if(defaultIcon == null)
                {
                    defaultIcon = new DefaultIconView();
                    defaultIcon.Position = new Position(20, 26, 0);
                    defaultIcon.AnchorPoint = AnchorPoint.TopLeft;
                    defaultIcon.Render(itemData.text2);

                    textItem.Add(defaultIcon);
                }
                defaultIcon.UpdateText(itemData.text2);
                defaultIcon.Show();
                
            }

            textItem.MainText = itemData.text1;
            textItem.SubText1 = itemData.text2;
            textItem.StateFocused = false;

            //if channel type, progress is null. so not to update progress bar.
            if (itemData.progress != null && itemData.progress != "")
            {
                // Progress is parsed as a whole number on a 0 to 100 scale, so "45" draws 45; text
                // that is not an unsigned integer, such as "45.5" or "-1", makes uint.Parse throw.
                ChooserLogger.Log("Show ProgressBar");
                textItem.ComponentType = TextItem.ComponentTypes.ProgressBar;//for recent.
                textItem.ProgressBarMinValue = 0;
                textItem.ProgressBarMaxValue = 100;
                textItem.ProgressBarCurrentValue = uint.Parse(itemData.progress);
            }
            else
            {
                // Zero width keeps the empty component from taking up space on channel tiles that
                // have no progress.
                ChooserLogger.Log("Set ComponentType to none");
                textItem.ComponentType = TextItem.ComponentTypes.None;
                textItem.ComponentWidth = 0;
            }
        }
    }

    /// <summary>
    /// Apps tile: the same background and 394 by 132 frame, with a Multiline01 TextItem showing
    /// only the icon, text1 and text2; text3, text4 and progress are ignored.
    /// </summary>
    public class AppsItemView : BaseItemView
    {
        /// <summary>
        /// Null data is handled as in ChannelItemView: it logs, and no background or text is built.
        /// </summary>
        public AppsItemView(object data) : base(CommonDefines.LinearType.eLinearApps, "", null)
        {
            ChooserLogger.Log("AppsItemView constructor");
            if (data == null)
            {
                ChooserLogger.Log("AppsItemView data is null!");
            }
            else
            {
                LoadItem(data);
            }
        }

        private void LoadItem(object data)
        {
            imageBg = new ImageView(CommonDefines.ResourcePath + "/1080/vi_candidate_tile_n.png");

            imageBg.Size = new Size(394, 132, 0);
            imageBg.Position = new Position(0, 0, 0);
            imageBg.AnchorPoint = AnchorPoint.TopLeft;
            this.Add(imageBg);

            BaseModel itemData = data as BaseModel;
            UpdateItemContent(itemData);
        }

        public void UnloadItem()
        {

            ChooserLogger.Log("");

            DestroyView(null);
        }

        public void UpdateItem(LinearBridge bridge, int groupIndex, int itemIndex)
        {
            ChooserLogger.Log("itemIndex = " + itemIndex);

            if (bridge == null)
                return;

            BaseModel rec = bridge.GetData(itemIndex, groupIndex) as BaseModel;
            UpdateItemContent(rec);
        }

        /// <summary>
        /// Only the TextItem is rebuilt here: the old one is detached and disposed before a new one
        /// is created and added.
        /// </summary>
        private void UpdateItemContent(BaseModel itemData)
        {
            if (itemData == null)
            {
                ChooserLogger.Log("itemData is null.");
                return;
            }            

            if (textItem != null)
            {
                if (textItem.Parent != null)
                {
                    (textItem.Parent as View).Remove(textItem);
                }
                textItem.Dispose();
                textItem = null;
            }

            ChooserLogger.Log("itemData.text1 = " + itemData.text1);
            ChooserLogger.Log("itemData.text2 = " + itemData.text2);
            ChooserLogger.Log("itemData.icon = " + itemData.icon);

            textItem = new TextItem("C_TextItem_WhiteMultiline01");
            textItem.Size = new Size(394, 132, 0);
            textItem.Position = new Position(0, 0, 0);
            textItem.AnchorPoint = AnchorPoint.TopLeft;

            // The icon size is set before the item is added and before its URL is assigned.
            textItem.MainIconSize = new Size(80, 80, 0);

            this.Add(textItem);
            textItem.RaiseToTop();

            textItem.MainIconURL = itemData.icon;
            textItem.MainText = itemData.text1;
            textItem.SubText1 = itemData.text2;
        }
    }

    /// <summary>
    /// VOD tile: the base is given the "C_ImageItem_WhiteMultiline01" style, and the record's
    /// images and texts are written onto this view directly, with no child TextItem.
    /// </summary>
    public class VodItemView : BaseItemView
    {
        public VodItemView(object data) : base(CommonDefines.LinearType.eLinearVod, "C_ImageItem_WhiteMultiline01", null)
        {
            ChooserLogger.Log("VodItemView constructor");
            if (data == null)
            {
                ChooserLogger.Log("ImageItemView data is null!");
            }
            else
            {
                LoadItem(data);
            }
        }

        /// <summary>
        /// The screenshot becomes the main image and the icon the sub-image, with text1 and text2
        /// as the two text lines.
        /// </summary>
        private void LoadItem(object data)
        {
            BaseModel itemData = data as BaseModel;
            
            ChooserLogger.Log("itemData.text1 = " + itemData.text1);
            ChooserLogger.Log("itemData.text2 = " + itemData.text2);
            ChooserLogger.Log("itemData.icon = " + itemData.icon);
            ChooserLogger.Log("itemData.screenshot = " + itemData.screenshot);

            this.MainImageURL = itemData.screenshot;
            this.SubImageURL = itemData.icon;

            this.MainText = itemData.text1;
            this.SubText1 = itemData.text2;
        }

        public void UnloadItem()
        {
            ChooserLogger.Log("");

            DestroyView(null);
        }

        /// <summary>
        /// Pulls the record from the bridge and writes the same four properties that LoadItem sets,
        /// replacing the earlier values in place.
        /// </summary>
        public void UpdateItem(LinearBridge bridge, int groupIndex, int itemIndex)
        {
            ChooserLogger.Log("itemIndex = " + itemIndex);

            if (bridge == null)
                return;

            // A null from GetData leaves the current content in place.
            BaseModel itemData = bridge.GetData(itemIndex, groupIndex) as BaseModel;
            if (itemData == null)
            {
                ChooserLogger.Log("itemData is null.");
                return;
            }
            ChooserLogger.Log("itemData.text1 = " + itemData.text1);
            ChooserLogger.Log("itemData.text2 = " + itemData.text2);
            ChooserLogger.Log("itemData.icon = " + itemData.icon);
            ChooserLogger.Log("itemData.screenshot = " + itemData.screenshot);

            this.MainImageURL = itemData.screenshot;
            this.SubImageURL = itemData.icon;

            this.MainText = itemData.text1;
            this.SubText1 = itemData.text2;
        }
    }
}
