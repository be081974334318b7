/*
 * Builds and manages the music player's thumbnail panel: a container holding a masked album image
 * with the track title and artist centred beneath it. The owner constructs it with a parent view,
 * then calls RenderView with the track's parameters, which creates the container, image and labels
 * and attaches them to that parent. A high-contrast event, subscribed in the constructor and
 * dropped in DestroyView, recolours the labels and the container background through HighContrast.
 * UpdateMaskView can be called again to swap the image, and DestroyView tears everything down and
 * detaches it from the parent.
 */
using System;
using System.IO;
using LitJson;
using org.tizen.mycontents;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using TextResources;
using Tizen.TV.System;

namespace org.tizen.musicplayer
{
    /// <summary>
    /// Lifecycle is RenderView, then ShowView or HideView as needed, then DestroyView; the child
    /// views stay null until RenderView passes its parameter checks.
    /// </summary>
    class ThumbAreaView : View
    {
        /// <summary>
        /// Container for the image and both labels; it is what gets added to and removed from the
        /// parent, so every child is positioned relative to it.
        /// </summary>
        private View thumbareaView;
        private View parent = null;
        /// <summary>
        /// Replaced wholesale by UpdateMaskView on each call, so other code must not hold on to an
        /// older instance.
        /// </summary>
        public ImageView bgImage;
        public TextLabel titleText;
        public TextLabel artistText;

        /// <summary>
        /// Scratch RGBA buffer overwritten by each colour lookup; only indexes 0 to 3 are read.
        /// </summary>
        float[] color = new float[4];

        /// <summary>
        /// The subscription made here lasts until DestroyView removes it, so every instance that
        /// subscribes must be destroyed.
        /// </summary>
        public ThumbAreaView(View parent = null)
        {
            Logger.E("[ThumbAreaView]");
            EventMediator.On("EventTypeHighcontrastChange", onHighContrast);
            this.parent = parent;
        }

        public void onHighContrast(object o)
        {
            HighContrast();
        }

        /// <summary>
        /// Reads the accessibility setting each time instead of caching it, so a call always
        /// reflects the current system value. Any nonzero value counts as high contrast.
        /// </summary>
        public void HighContrast()
        {
            int HighContrastValue;
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out HighContrastValue);
            Logger.E("ThumbArea AppFrameWork highContrast = " + HighContrastValue);
            bool highContrast = HighContrastValue != 0 ? true : false;
            if (highContrast)
            {
                if (titleText != null)
                {
                    color = FunctionUtil.Instance.GetColor("#ffffff", 200);
                    titleText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (artistText != null)
                {
                    color = FunctionUtil.Instance.GetColor("#ffffff", 100);
                    artistText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                // In high contrast the container gets an opaque black backdrop (alpha 255); the
                // normal branch sets the same colour with alpha 0 and restores the image opacity
                // to 1.
                if (thumbareaView != null && bgImage != null)
                {
                    color = FunctionUtil.Instance.GetHighContrast("#000000", 255);
                    thumbareaView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                }
            }
            else
            {
                if (titleText)
                {
                    color = FunctionUtil.Instance.GetColor("#000000", 255);
                    titleText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (artistText)
                {
                    color = FunctionUtil.Instance.GetColor("#262626", 255);
                    artistText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (thumbareaView != null && bgImage != null)
                {
                    bgImage.Opacity = 1;
                    color = FunctionUtil.Instance.GetHighContrast("#000000", 0);
                    thumbareaView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                }
            }
        }

        /// <summary>
        /// Returns early with nothing created when viewInfo or its parameter is null, which leaves
        /// thumbareaView and the labels null for later calls.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[ThumbAreaView]Create RenderView start!");

            JsonData param = null;

            if (viewInfo != null)
            {
                param = (JsonData)viewInfo.currentViewInfo.Parameter;
                Logger.E("[ThumbAreaView]RenderView param = " + param);
            }
            else
            {
                Logger.E("[ThumbAreaView]RenderView viewInfo = null ");
                return;
            }

            if (param == null)
            {
                Logger.E("[ThumbAreaView]RenderView param = null ");
                return;
            }

            // Must be created before UpdateMaskView, because that method adds the image to this
            // container.
            thumbareaView = new View();
            thumbareaView.Size2D = new Size2D(1100, 863);
            // With the reversed layout flag set, the 1100-wide panel starts at x 820, so its right
            // edge sits at x 1920; otherwise it starts at x 0.
            if (Global.GetInstance().IsReversed)
                thumbareaView.Position = new Position(820, 0);
            else
                thumbareaView.Position = new Position(0, 0);
            thumbareaView.PivotPoint = PivotPoint.TopLeft;

            string thumbnail_path = "";
            // Cached thumbnails are only looked up when the called-app name is empty; in every
            // other case the default profile image is used.
            if (FunctionUtil.Instance.GetCalledAppName() == "")
            {
                // The value is turned into text by concatenation, so only text that comes out
                // empty falls back to the default image.
                if (string.IsNullOrEmpty(param["content_id"]+""))
                {
                    thumbnail_path = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default.png";
                }
                else
                {
                    Logger.E("[ThumbAreaView]  content_id != null");
                    // The cached thumbnail is named after the content id with a .jpg extension
                    // under the thumbnail base path, and it is used only if that file exists on
                    // disk.
                    if (checkThumbnailCache(ThumbFolderUtil.GetThumbnailBasePath() + param["content_id"] + ".jpg"))
                    {
                        thumbnail_path = ThumbFolderUtil.GetThumbnailBasePath() + param["content_id"] + ".jpg";
                    }
                    else
                    {
                        thumbnail_path = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default.png";
                    }
                }
            }
            else
            {
                 Logger.E("[ThumbAreaView]  thumbnail_path GetCalledAppName()！= null");
                thumbnail_path = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default.png";
 
            }
            Logger.E("[ThumbAreaView]  Add Mask!");
            UpdateMaskView(thumbnail_path);
            // The container is attached to the parent before the labels are added; the labels are
            // added to the container afterwards.
            parent.Add(thumbareaView);

            titleText = new TextLabel();
            titleText.PivotPoint = PivotPoint.TopLeft;
            // An empty or null title shows the localized unknown string instead.
            if (string.IsNullOrEmpty((string)param["title"]))
                titleText.Text = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
            else
                titleText.Text = (string)param["title"];
            titleText.Position = new Position(222, 633);
            titleText.Size2D = new Size2D(655, 74);
            titleText.PointSize = 52.0f;
            titleText.TextColor = Color.Black;
            titleText.FontFamily = "Sans 52px";
            titleText.MultiLine = true;
            titleText.Ellipsis = true;

            Logger.E("[ThumbAreaView]RenderView titleText.LineCount = " + titleText.LineCount);
            // The height comes from the line count measured just after the text is set: one line
            // gives 74, otherwise 148, enough for two lines at this point size.
            if (titleText.LineCount == 1)
                titleText.SizeHeight = 74;
            else
                titleText.SizeHeight = 148;

            titleText.HorizontalAlignment = HorizontalAlignment.Center;
            titleText.VerticalAlignment = VerticalAlignment.Center;
            thumbareaView.Add(titleText);

            artistText = new TextLabel();
            artistText.PivotPoint = PivotPoint.TopLeft;
            if (string.IsNullOrEmpty((string)param["artist"]))
                artistText.Text = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
            else
                artistText.Text = (string)param["artist"];
            artistText.Position = new Position(222, 709);
            artistText.Size2D = new Size2D(655, 44);
            // This keeps the artist label directly under the title: a one-line title leaves it at
            // y 709, and a taller title moves it to 709 + 74 = 783.
            if (titleText.LineCount == 1)
                artistText.PositionY = 709;
            else
                artistText.PositionY = 709 + 74;

            artistText.PointSize = 30.0f;
            artistText.TextColor = Color.Black;
            artistText.FontFamily = "Sans 30px";
            artistText.HorizontalAlignment = HorizontalAlignment.Center;
            artistText.VerticalAlignment = VerticalAlignment.Center;
            thumbareaView.Add(artistText);

            // Runs last so the high-contrast or normal colours replace the Color.Black set on both
            // labels above.
            HighContrast();

            Logger.E("[ThumbAreaView]Create RenderView end!");
        }

        public void ShowView(ViewInfo viewInfo = null)
        {
            Show();
        }

        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[MainView]HideThumbAreaView!");
            Hide();
        }

        /// <summary>
        /// Unsubscribes first so later high-contrast events no longer reach this instance, then
        /// detaches and disposes each child before the container itself.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[ThumbAreaView]DestroyView!");
            EventMediator.Remove("EventTypeHighcontrastChange", onHighContrast);
            thumbareaView.Remove(artistText);
            artistText.Dispose();
            artistText = null;
            thumbareaView.Remove(titleText);
            titleText.Dispose();
            titleText = null;
            thumbareaView.Remove(bgImage);
            bgImage.Dispose();
            bgImage = null;
            parent.Remove(thumbareaView);
            thumbareaView.Dispose();
            thumbareaView = null;
        }

        /// <summary>
        /// A null or empty URL falls back to the default profile image. The image is shown through
        /// an alpha mask, so only the masked shape of the picture is visible.
        /// </summary>
        public void UpdateMaskView(string imageurl)
        {
            Logger.E("[ThumbAreaView] UpdateMaskView imageurl: " + imageurl);
            
            if (imageurl == null || imageurl == "")
            {
                Logger.E("[ThumbAreaView]UpdateMaskView imageurl = null");
                imageurl = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default.png";
            }
            // Any previous image is removed and disposed first, so repeated calls leave one image
            // in the container.
            if (bgImage != null)
            {
                thumbareaView.Remove(bgImage);
                bgImage.Dispose();
                bgImage = null;
            }

            bgImage = new ImageView();
            bgImage.Size2D = new Size2D(418, 418);
            bgImage.Position = new Position(342, 183);
            bgImage.PivotPoint = PivotPoint.TopLeft;
            bgImage.Opacity = 1;
            thumbareaView.Add(bgImage);

            // The image visual is decoded at 418 by 418, matching the view size, with a separate
            // PNG serving as its alpha mask.
            PropertyMap Map = new PropertyMap();
            Map.Add(Visual.Property.Type, new PropertyValue((int)Visual.Type.Image))
                .Add(ImageVisualProperty.URL, new PropertyValue(imageurl))
                .Add(ImageVisualProperty.AlphaMaskURL, new PropertyValue(ResourceController.GetMusicPlayerImagePath() + "default_thumb/mc_playlist_thumbnail_play.png"))
                .Add(ImageVisualProperty.DesiredHeight, new PropertyValue(418))
                .Add(ImageVisualProperty.DesiredWidth, new PropertyValue(418));
            bgImage.Image = Map;
        }
        private void Update(object sender, PropertyChangedEventArgs e)
        {
            Logger.E("[MainView.cs@PropertyChanged's callback, Update, e.PropertyName = " + e.PropertyName);

            if (e.PropertyName.Equals("ContentModel"))
            {
            }
        }

        /// <summary>
        /// Returns true only when the file exists at the given path; it does not check that the
        /// file is readable.
        /// </summary>
        private bool checkThumbnailCache(string thumb)
        {
            bool ret = false;
            Logger.E("checkThumbnailCache thumb:" + thumb);
            if (File.Exists(thumb))
            {
                Logger.E("checkThumbnailCache thumb:" + thumb + "  Exists");
                ret = true;
            }
            return ret;

        }
    }
}
