/*
 * Builds and manages the music player's thumbnail panel: a container view holding a masked cover
 * image plus title and artist labels, filled from the JSON parameter of a ViewInfo. RenderView
 * creates every child and adds the container to the parent given to the constructor,
 * UpdateMaskView replaces the cover, and HighContrast recolours the labels and background from the
 * system high-contrast setting. The constructor subscribes to the high-contrast change event and
 * DestroyView unsubscribes and disposes the children, so DestroyView must follow a completed
 * RenderView.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using LitJson;
using MyContents.Common;
using TextResources;


namespace MyContents.Musicplayer
{
  internal class ThumbAreaView : View
  {
    private
      View thumbareaView;
    private
      View parent = null;
    public
      ImageView bgImage;
    /// <summary>
    /// Scratch buffer overwritten by each colour lookup in HighContrast; its four values become the
    /// Color's components.
    /// </summary>
    private
      float[] color = new float[4];
    public
      PropertyMap propertyMap;
    public
      SAFTextLabel titleText, artistText;

    /// <summary>
    /// Because of this subscription, HighContrast can run from the event before RenderView has
    /// built the children it checks for.
    /// </summary>
    public ThumbAreaView(View parent = null)
    {
      Logger.E("[ThumbAreaView]");
      EventMediator.On("EventTypeHighcontrastChange", this.onHighContrast);
      this.parent = parent;
    }

    public void onHighContrast(object o)
    {

      HighContrast();
    }
    /// <summary>
    /// Reads the high-contrast vconf key. A nonzero value gives the labels colours from "#ffffff"
    /// with 200 and 100 and the background from GetHighContrast("#000000", 255); zero gives
    /// "#000000" and "#262626" labels, full cover opacity and GetHighContrast("#000000", 0). The
    /// background changes only once both the container and the cover exist.
    /// </summary>
    public void HighContrast()
    {
      int intValue;
      Tizen.TV.System.Vconf.GetInt("db/menu/system/accessibility/highcontrast", out intValue);
      Logger.E("ThumbArea AppFrameWork highContrast = " + intValue);
      if (intValue != 0)
      {
        if (titleText != null)
        {
          color = MusicPlayerUtility.Instance.GetColor("#ffffff", 200);
          titleText.TextColor = new Color(color[0], color[1], color[2], color[3]);
        }
        if (artistText != null)
        {
          color = MusicPlayerUtility.Instance.GetColor("#ffffff", 100);
          artistText.TextColor = new Color(color[0], color[1], color[2], color[3]);
        }
        if (thumbareaView != null
            && bgImage != null)
        {
          color = MusicPlayerUtility.Instance.GetHighContrast("#000000", 255);
          thumbareaView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
        }
      }
      else
      {
        if (titleText)
        {
          color = MusicPlayerUtility.Instance.GetColor("#000000", 255);
          titleText.TextColor = new Color(color[0], color[1], color[2], color[3]);
        }
        if (artistText)
        {
          color = MusicPlayerUtility.Instance.GetColor("#262626", 255);
          artistText.TextColor = new Color(color[0], color[1], color[2], color[3]);
        }
        if (thumbareaView != null
            && bgImage != null)
        {
          bgImage.Opacity = 1.0f;
          color = MusicPlayerUtility.Instance.GetHighContrast("#000000", 0);
          thumbareaView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
        }
      }
    }

    public void RenderView(ViewInfo viewInfo = null)
    {
      Logger.E("[ThumbAreaView]Create RenderView start!");
      JsonData param = null;
      if (viewInfo != null)
      {
        // Parameter is cast to LitJson JsonData; the fields read from it below are "content_id",
        // "title" and "artist".
        param = (JsonData)viewInfo.currentViewInfo.Parameter;
        Logger.E("[ThumbAreaView]RenderView param = " + param);
      }else
      {
        Logger.E("[ThumbAreaView]RenderView viewInfo = null ");
        return;
      }

      if (param == null)
      {
        Logger.E("[ThumbAreaView]RenderView param = null ");
        return;
      }

      // Fixed 1100 by 863 container; in reversed layout it starts at x 820 instead of 0.
      thumbareaView = new View();
      thumbareaView.Size2D = new Size2D(1100, 863);
      if(Global.GetInstance().IsReversed)
      {
        thumbareaView.Position = new Position(820, 0, 0);
      }
      else
      {
        thumbareaView.Position = new Position(0, 0, 0);
      }
      thumbareaView.PivotPoint = PivotPoint.TopLeft;

      string imgPath = "";
      // The cached cover is used only when GetCalledAppName returns an empty string, content_id is
      // non-empty and the file exists; content_id "42" looks for "42.jpg" under the thumbnail base
      // path. Every other case uses the default profile thumbnail.
      if ( "" == MusicPlayerUtility.Instance.GetCalledAppName() )
      {
        if (string.IsNullOrEmpty(param["content_id"].ToString()))
        {
          imgPath = ResourceController.GetMusicPlayerImagePath()+"default_thumb/p_music_profile_default.png";
        }
        else
        {
          Logger.E("[ThumbAreaView]  content_id != null");
          if (checkThumbnailCache(ThumbFolderUtil.GetThumbnailBasePath() + param["content_id"].ToString() + ".jpg"))
          {
            imgPath = ThumbFolderUtil.GetThumbnailBasePath() + param["content_id"].ToString() + ".jpg";
          }
          else
          {
            imgPath = ResourceController.GetMusicPlayerImagePath()+"default_thumb/p_music_profile_default.png";
          }
        }
      }
      else
      {
        Logger.E("[ThumbAreaView]  thumbnail_path GetCalledAppName()！= null");
        imgPath = ResourceController.GetMusicPlayerImagePath()+"default_thumb/p_music_profile_default.png";
      }

      Logger.E("[ThumbAreaView]  Add Mask!");
      // Must come after thumbareaView is created, since UpdateMaskView adds the cover into it.
      UpdateMaskView(imgPath);

      // parent must be non-null here; it is set only through the constructor.
      parent.Add(thumbareaView);

      titleText = new SAFTextLabel() { };
      titleText.PivotPoint = PivotPoint.TopLeft;

      if(string.IsNullOrEmpty((string)param["title"]))
      {
        titleText.Text = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
      }
      else{
        titleText.Text = (string)param["title"];
      }

      titleText.Position = new Position(222, 633, 0);
      titleText.Size2D = new Size2D(655, 74);
      titleText.PointSize = 52;
      titleText.TextColor = Color.Black;
      titleText.FontFamily = "Sans 52px";
      titleText.MultiLine = true;
      titleText.Ellipsis = true;
      Logger.E("[ThumbAreaView]RenderView titleText.LineCount = " + titleText.LineCount);
      // LineCount is read after Text, MultiLine and the width are set, so it reflects the wrapped
      // title; one line keeps a 74-pixel height, otherwise the label gets 148, twice that.
      if (titleText.LineCount == 1)
      {
        titleText.SizeHeight = 74;
      }else
      {
        titleText.SizeHeight = 148;
      }
      titleText.HorizontalAlignment = HorizontalAlignment.Center;
      titleText.VerticalAlignment = VerticalAlignment.Center;
      thumbareaView.Add(titleText);

      artistText = new SAFTextLabel() { };
      artistText.PivotPoint = PivotPoint.TopLeft;

      if(string.IsNullOrEmpty((string)param["artist"]))
      {
        artistText.Text = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
      }
      else{
        artistText.Text = (string)param["artist"];
      }

      artistText.Position = new Position(222, 709, 0);
      artistText.Size2D = new Size2D(655, 44);
      // A title taller than one line shifts the artist label down by 74, from 709 to 783, matching
      // the extra height given to the title.
      if (titleText.LineCount == 1)
      {
        artistText.PositionY = 709;
      }else{
        artistText.PositionY = 783;
      }
      artistText.PointSize = 30;
      artistText.TextColor = Color.Black;
      artistText.FontFamily = "Sans 30px";
      artistText.HorizontalAlignment = HorizontalAlignment.Center;
      artistText.VerticalAlignment = VerticalAlignment.Center;
      thumbareaView.Add(artistText);

      // Replaces the Color.Black label colours set above with the ones for the current
      // high-contrast setting.
      HighContrast();
      Logger.E("[ThumbAreaView]Create RenderView end!");
    }

    public void ShowView(ViewInfo viewInfo = null)
    {
      base.Show();
    }

    public void HideView(ViewInfo viewInfo = null)
    {
      Logger.E("[MainView]HideThumbAreaView!");
      base.Hide();
    }

    /// <summary>
    /// Unsubscribes first so a later high-contrast event cannot reach disposed children; each child
    /// is removed from the container before disposal, then the container from the parent. Every
    /// child and the container must already exist, which only a completed RenderView ensures.
    /// </summary>
    public void DestroyView(ViewInfo viewInfo = null)
    {
      Logger.E("[ThumbAreaView]DestroyView!");

      EventMediator.Remove("EventTypeHighcontrastChange", this.onHighContrast);
      if (propertyMap != null)
      {
        propertyMap.Dispose();
        propertyMap = null;
      }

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
    /// Replaces any previous cover: the old ImageView is removed and disposed before a new 418 by
    /// 418 one is added, so repeated calls leave a single cover. A null or empty url falls back to
    /// the default thumbnail, and SetPropertyMap builds the image from the url and the
    /// play-thumbnail mask path. thumbareaView must already exist.
    /// </summary>
    public void UpdateMaskView(string imageurl)
    {
      Logger.E("[ThumbAreaView] UpdateMaskView imageurl: " + imageurl);
      if(imageurl == null || imageurl == "")
      {
        Logger.E("[ThumbAreaView]UpdateMaskView imageurl = null");
        imageurl = ResourceController.GetMusicPlayerImagePath()+"default_thumb/p_music_profile_default.png";
      }

      if(bgImage!=null)
      {
        thumbareaView.Remove(bgImage);
        bgImage.Dispose();
        bgImage = null;
      }

      bgImage = new ImageView() { };

      bgImage.Size2D = new Size2D(418, 418);
      bgImage.Position = new Position(342, 183, 0);
      bgImage.PivotPoint = PivotPoint.TopLeft;
      bgImage.Opacity = 1.0f;
      thumbareaView.Add(bgImage);

      propertyMap = new PropertyMap();
      string maskImagePath = ResourceController.GetMusicPlayerImagePath()+"default_thumb/mc_playlist_thumbnail_play.png";
      MyContentsUtility.GetInstance().SetPropertyMap(propertyMap, "image", imageurl, maskImagePath);
      bgImage.Image = propertyMap;
    }

    private void Update(object sender, PropertyChangedEventArgs e)
    {
      Logger.E("[MainView.cs@PropertyChanged's callback, Update, e.PropertyName = " + e.PropertyName);

      if (e.PropertyName.Equals("ContentModel"))
      {
      }
    }

    private bool checkThumbnailCache(string thumb)
    {
      bool retvalue = false;

      Logger.E("checkThumbnailCache thumb:" + thumb);

      if (System.IO.File.Exists(thumb))
      {
        Logger.E("checkThumbnailCache thumb:" + thumb + "  Exists");
        retvalue = true;
      }
      return retvalue;
    }
  }
}
