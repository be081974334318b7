/*
 * Builds an app search result from one JSON entry by copying the app_info object's id, title,
 * category and poster URL into the base model's fields, and builds the spoken text from title,
 * type and category in that order. If app_info is absent, every field keeps its base value and
 * appID stays empty.
 */
using System;
using Tizen.NUI.Binding;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.CommonSearch
{
    class AppsModel : BaseModel
    {
        public string appID = "";
        public AppsModel(LitJson.JsonData model) : base(model)
        {
            Type = 1;

            if (model["app_info"] != null)
            {
                LitJson.JsonData appInfo = model["app_info"];

                if (appInfo["id"] != null)
                {
                    appID = appInfo["id"].ToString();
                }
                if (appInfo["title"] != null)
                {
                    title = appInfo["title"].ToString();
                    voiceTouchText = title;
                    ttsText.Append(title);
                    ttsText.Append(", ");
                    chooserTTS = title;
                }
                // The type is appended whether or not a title exists, so title "Foo" with category
                // "Games" gives spoken text "Foo, " then the type, then ", Games. ".
                ttsText.Append(type);
                ttsText.Append(", ");
                if (appInfo["category"] != null)
                {
                    subTitle = appInfo["category"].ToString();
                    ttsText.Append(subTitle);
                    ttsText.Append(". ");
                }
                // Each level of the poster path is checked in turn, and a missing level falls back
                // to the default icon.
                if (appInfo["poster"] != null && appInfo["poster"]["images"] != null && appInfo["poster"]["images"]["url"] != null)
                {
                    imagePath = appInfo["poster"]["images"]["url"].ToString();
                }
                else
                {
                    imagePath = ResourceManager.ICON_DEFAULT_VIDEO2;
                }
            }
        }

    }
}
