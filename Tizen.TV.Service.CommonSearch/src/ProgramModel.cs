/*
 * Builds a TV-program search result from the umd_program object of one JSON result. It fills
 * inherited BaseModel fields with the title, optional localized season text, the first genre name
 * as subtitle, an adult flag from the rating, a poster URL or a default icon, and it sets the
 * content id. Spoken text builds up in ttsText in that order, while voiceTouchText and chooserTTS
 * hold shorter forms.
 */
using System;
using Tizen.TV.Service.SAF;
using LitJson;

namespace Tizen.TV.Service.CommonSearch
{
    internal class ProgramModel : BaseModel
    {
        public string seasonNumber = "";
        public string contentID = "";

        public ProgramModel (JsonData model) : base (model)
        {
            Type = (int)ModelUtil.Domain.TV;

          // Without umd_program, only Type is set and every other field keeps its default.
          if (model["umd_program"] != null)
            {
                JsonData objTV =  model["umd_program"];
                if (objTV ["title"] != null)
                {
                    title = objTV ["title"].ToString ();
                }

                // These are set even when title is missing, in which case they use whatever title
                // BaseModel left.
                voiceTouchText = title;
                ttsText.Append (title);
                ttsText.Append (", ");

                chooserTTS = title + ", ";

                if (objTV["season_number"] != null)
                {
                    // A value that is not an integer throws FormatException out of the
                    // constructor. For season_number 3, slot "0" becomes "3", seasonNumber gets
                    // the COM_SID_MIX_SEASON text, and the COM_MIX_SEASON text is spoken and
                    // appended to voiceTouchText; 0 or a negative value adds nothing.
                    int iSeasonNumber = Convert.ToInt32 (objTV ["season_number"].ToString ());
                    if (iSeasonNumber > 0)
                    {
                        jReplaceWord ["0"] = iSeasonNumber.ToString ();
                        seasonNumber = FunctionProvider.Instance.TransferMultiLanguage (SearchTextResources.TextResources.Resources.COM_SID_MIX_SEASON, jReplaceWord);
                        string tmp = FunctionProvider.Instance.TransferMultiLanguage (SearchTextResources.TextResources.Resources.COM_MIX_SEASON, jReplaceWord);
                        ttsText.Append (tmp);
                        ttsText.Append (", ");
                        voiceTouchText = voiceTouchText + " " + tmp;
                    }
                }

                JsonData objGenres = objTV.GetValue ("genres");
                if (objGenres != null && true == objGenres.IsArray && objGenres.Count > 0)
                {
                    JsonData array = objGenres;
                    // Only the first genre is used, and only its name member.
                    if (array [0] != null && array [0] ["name"] != null)
                    {
                        subTitle = array [0]["name"].ToString();
                        ttsText.Append (subTitle);
                        ttsText.Append (". ");

                        chooserTTS = chooserTTS + subTitle + ", ";
                    }
                }

                if (objTV["rating"] != null)
                {
                    var rate = objTV ["rating"].ToString ();
                    // An exact R rating, or a rating containing NC-17 or TVMA, sets the flag.
                    if ((rate == "R" || rate.Contains ("NC-17")) || rate.Contains ("TVMA"))
                    {
                        hasAdultFlag = true; 
                    }
                }
                
                // Every link in the chain must exist; otherwise the default TV-show icon is used.
                if (objTV["poster"] != null && objTV ["poster"] ["images"] != null
                    && objTV ["poster"] ["images"] ["url"] != null)
                {
                    imagePath = objTV ["poster"] ["images"] ["url"].ToString ();
                }
                else
                {
                    imagePath = ResourceManager.ICON_DEFAULT_TVSHOW;
                }

                if (objTV["id"] != null)
                {
                    contentID = objTV ["id"].ToString ();
                }
            }
        }
    }
}
