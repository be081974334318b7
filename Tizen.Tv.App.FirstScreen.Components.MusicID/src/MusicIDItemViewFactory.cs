/*
 * Turns JSON item descriptions into MusicIDItemView tiles and passes focus changes on to them.
 * CanCreateView accepts JSON whose type field is "MusicIDItem". CreateOrUpdateView then turns the
 * JSON into ResourceMusicIDItemData and either rebinds a recycled view or builds a new one. It
 * returns null for null or malformed JSON.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using Tizen.Tv.App.FirstScreen.Components.MusicID;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    public class MusicIDItemViewFactory : IViewFactory<MusicIDItemView>
    {
        /// <summary>
        /// Logs the text and returns null instead of throwing, so that CreateOrUpdateView can
        /// return early.
        /// </summary>
        private static JObject ParseJson(string json)
        {
            try
            {
                return JObject.Parse(json);
            }
            catch (Exception)
            {
                Logger.Error($"Invalid json: {json}");
                return null;
            }
        }

        public string[] GetSupportedUiTypes()
        {
            return new string[]
            {
                "MusicIDItem"
            };
        }

        public MusicIDItemView CreateOrUpdateView(string json, MusicIDItemView oldView)
        {
            if (json == null)
            {
                return null;
            }

            JObject jsonObject = ParseJson(json);
            if (jsonObject == null)
            {
                return null;
            }

            var item = jsonObject.ToObject<ResourceMusicIDItemData>();
            if (oldView != null)
            {
                // A recycled view is rebound in place; BindData returns that same instance.
                return oldView.BindData(item);
            }

            var view = new MusicIDItemView();
            view.BindData(item);
            return view;
        }

        /// <summary>
        /// Any parse or conversion exception, including one from null input, is logged and reported
        /// as false.
        /// </summary>
        public bool CanCreateView(string json)
        {
            try
            {
                JObject jsonObject = JObject.Parse(json);
                if (jsonObject == null)
                {
                    return false;
                }

                var item = jsonObject.ToObject<ResourceMusicIDItemData>();
                string type = item?.type;

                Logger.Error("[MusicID] ItmeViewFactory , type = " + type);
                if (type == "MusicIDItem")
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Error("[MusicID] CanCreateView Error : " + e);
                return false;
            }
            return false;
        }

        /// <summary>
        /// The sizes are fixed whatever the json holds. The focused 243x320 is the unfocused
        /// 190x250 scaled by about 1.28 (190 × 1.28 ≈ 243, 250 × 1.28 = 320).
        /// </summary>
        public Size? GetUnfocusedSize(string json)
        {
            return new Size(190, 250);
        }

        public Size? GetFocusedSize(string json)
        {
            return new Size(243, 320);
        }

        public void OnFocused(MusicIDItemView view)
        {
            view?.OnFocused();
        }

        public void OnUnfocused(MusicIDItemView view)
        {
            view?.OnUnfocused();
        }

        public void OnClicked(MusicIDItemView view)
        {
        }
    }
}
