/*
 * Builds a web search result: the web_link under web_info becomes the title and spoken text,
 * followed by a browser label. The subtitle and thumbnail are fixed resources that are set whether
 * or not the link exists.
 */
using System;
using Tizen.TV.Service.SAF;
using LitJson;

namespace Tizen.TV.Service.CommonSearch
{
    internal class WebModel : BaseModel
    {
        public WebModel (JsonData model) : base (model)
        {
            Type = (int)ModelUtil.Domain.WEB;

            if (model["web_info"] != null && model ["web_info"] ["web_link"] != null)
            {
                title = model["web_info"]["web_link"].ToString();
                voiceTouchText = title;
                ttsText.Append (title);
                ttsText.Append (", ");
                ttsText.Append (SearchTextResources.TextResources.Resources.TV_SID_WEB_BROWSER);
                ttsText.Append (". ");
            }

            subTitle = SearchTextResources.TextResources.Resources.IDS_TPLATFORM_OPT_INTERNET_ABB;
            imagePath = ResourceManager.WEB_THUMBNAIL;
        }
    }
}
