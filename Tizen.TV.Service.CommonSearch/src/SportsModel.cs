/*
 * Builds a sports search result in the same shape as the program result, taking title, first
 * genre, rating flag, poster and id from umd_program. A genre entry is taken whole through
 * ToString rather than through a name member, and the sports label is always added to the spoken
 * text when umd_program exists. chooserScreenshot comes from the top-level link_poster and is read
 * even when umd_program is absent.
 */
using System;
using Tizen.TV.Service.SAF;
using LitJson;

namespace Tizen.TV.Service.CommonSearch
{
    internal class SportsModel : BaseModel
    {
        public string contentID = "";
        public string chooserScreenshot = "";

        public SportsModel (JsonData model) : base (model)
        {
            Type = (int)ModelUtil.Domain.Sports;

            if (model ["umd_program"] != null)
            {
                JsonData objSports =  model["umd_program"];
                if (objSports["title"] != null)
                {
                    title = objSports ["title"].ToString ();
                }

                voiceTouchText = title;
                ttsText.Append (title);
                ttsText.Append (", ");

                chooserTTS = title + ", ";

                JsonData objGenres = objSports.GetValue("genres");
                if (objGenres != null && true == objGenres.IsArray && objGenres.Count > 0)
                {
                    JsonData array = objGenres;
                    // The first element is not null-checked here, unlike the program model.
                    subTitle = array [0].ToString();
                    ttsText.Append (subTitle);
                    ttsText.Append (", ");

                    chooserTTS = chooserTTS + subTitle + ", ";
                }

                // Added even if neither title nor genre was present, so the spoken text always
                // ends with the sports label.
                ttsText.Append(SearchTextResources.TextResources.Resources.SID_SPORTS);
                ttsText.Append (". ");

                if (objSports["rating"] != null)
                {
                    var rate = objSports ["rating"].ToString ();
                    // An exact R rating, or a rating containing NC-17 or TVMA, sets the flag.
                    if ((rate == "R" || rate.Contains ("NC-17")) || rate.Contains ("TVMA"))
                    {
                        hasAdultFlag = true; 
                    }
                }

                if (objSports ["poster"] != null && objSports ["poster"] ["images"] != null
                    && objSports ["poster"] ["images"] ["url"] != null)
                {
                    imagePath = objSports ["poster"] ["images"] ["url"].ToString ();
                }
                else
                {
                    imagePath = ResourceManager.ICON_DEFAULT_TVSHOW;
                }

                if (objSports["id"] != null)
                {
                    contentID = objSports ["id"].ToString ();
                }
            }

            // This is read from the top level of the result, not from inside umd_program, so it
            // can be set even when umd_program is absent.
            if (model ["link_poster"] != null && model ["link_poster"] ["images"] != null
                && model ["link_poster"] ["images"] ["url"] != null)
            {
                chooserScreenshot = model ["link_poster"] ["images"] ["url"].ToString ();
            }
        }
    }
}
