/*
 * Holds the fields a displayed item is built from a LitJson object: the raw JSON, its type text,
 * display strings, an image path, speech texts and an adult flag. Subclasses fill these in their
 * own constructors, using ParsePoster to resolve an image URL template and the shared jReplaceWord
 * table to format localized strings. GetImageForLock then chooses between the stored image and a
 * lock icon.
 */
using LitJson;
using System;
using SearchSeparatedDataService;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Naviframe;
using Tizen.TV.NUI;
using Tizen.TV.NUI.GraphicsImpl;
using Tizen.TV.NUI.Constants;
using Tizen.TV.SAF.DocommendApi;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
using Tizen.TV.Service.Seal;
using Tizen.TV.NUI.BaseComponents;
using Tizen.TV.NUI.Components;
using Log = Tizen.TV.Service.CommonSearch.SearchLogger;
using Tizen.TV.NUI.Interfaces;
using Tizen.Uix.Bixby;
using System.Text;
using Tizen.NUI.Components;
using Tizen.TV.Service;


namespace Tizen.TV.Service.CommonSearch
{
  class BaseModel : ModelBase
  {
    public JsonData rawData;
    public string type = "";
    public string title = "";
    public string subTitle = "";
    public string imagePath = "";
    public string voiceTouchText = "";
    public string chooserTTS = "";
    public StringBuilder ttsText = new StringBuilder();

    public bool hasAdultFlag = false;

    /// <summary>
    /// Substitution values passed to TransferMultiLanguage under keys "0" and "1". One table per
    /// instance is reused for every call, so values are overwritten in place and must be read
    /// before the next change.
    /// </summary>
    protected JsonData jReplaceWord = new JsonData() { ["0"] = "", ["1"] = null };
    protected StringBuilder sDu = new StringBuilder();

    #region Function
    /// <summary>
    /// The model must carry a "type" key; its text later selects which JSON branch a subclass
    /// reads.
    /// </summary>
    public BaseModel(JsonData model)
    {
      rawData = model;
      type = model["type"].ToString();

      title = "";
      subTitle = "";
      imagePath = "";
      voiceTouchText = "";
      chooserTTS = "";
      ttsText.Capacity = 20;
    }
    #endregion

    /// <summary>
    /// False for a null value, a non-object value such as an array or string, or an object lacking
    /// the key, so chained lookups can be guarded without exceptions.
    /// </summary>
    private static bool HasKey(JsonData data, string key)
    {
      return data != null && data.IsObject && ((global::System.Collections.IDictionary)data).Contains(key);
    }

    /*** Just for Channel ***/
    public void ParsePoster(JsonData poster)
    {
      // Rewrites the poster in place, so callers read images.url afterwards to get the resolved
      // address.
      if (HasKey(poster, "images") && HasKey(poster["images"], "url") && poster["images"]["url"] != null)
      {
        if (HasKey(poster["images"], "index") && (poster["images"]["index"] != null) && poster["images"]["index"].IsArray)
        {
          JsonData currentIndex = poster["images"]["index"];
          if (currentIndex.Count > 0)
          {
            // Only the first index entry is used, inserted as its plain text: url "img_%02d.jpg"
            // with index [3] becomes "img_3.jpg".
            poster["images"]["url"] = poster["images"]["url"].ToString().Replace("%02d", currentIndex[0].ToString());
          }
        }
      }
    }
    #region Function
    /// <summary>
    /// Acts on the model passed in, not on this instance; the lock icon is returned only when the
    /// flag is set and CheckAdultLock also returns true.
    /// </summary>
    public string GetImageForLock(BaseModel data)
    {
      if (data.hasAdultFlag && FunctionProvider.Instance.CheckAdultLock(data.hasAdultFlag))
      {
        SearchLogger.Log("use default lock image");
        return ResourceManager.ICONLOCK;
      }
      else
      {
        SearchLogger.Log("use real imagePath");
        return data.imagePath;
      }
    }
    #endregion
  }
}
