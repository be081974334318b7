/*
 * Produces the JSON for the Language settings preview: a ResourcePreview with the fixed language
 * title, the given text as its subtitle and fixed focused and unfocused icon paths, serialized
 * directly with Json.NET.
 */
using Tizen.Tv.App.FirstScreen.Components.Setting;
using static Tizen.Tv.App.FirstScreen.HotelText.Resources;
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Hotel.ResourceHotel.Settings.Language
{
    public sealed class ResourceHotelLanguage
    {
        #region public func.
        /// <summary>
        /// Generate detail UI 
        /// </summary>
        /// <param name="strLanguage">subtitle text</param>
        /// <returns>Json string</returns>
        public static string GetUIResources(string strLanguage)
        {
            // A null strLanguage is not rejected; it is passed into subtitle as is.
            ResourcePreview detailControl = new ResourcePreview()
            {
                title = SID_LANGUAGE,
                subtitle = strLanguage,
                focused_icon = "Resource/Hotel/settings/Quick Settings Sequence/Language/hoteltv_language_f_0.png",
                unfocused_icon = "Resource/Hotel/settings/Quick Settings icons/Language/language_n.png"
            };

            return JsonConvert.SerializeObject(detailControl);
        }
        #endregion //public func.
    }
}
