/*
 * Lets the presentation library create, reuse and size the icon view above from JSON resource
 * descriptions of type "MusicIDIcon". CanCreateView checks the type, and CreateOrUpdateView parses
 * the JSON and either rebinds an existing view or builds a new one. Focus, unfocus and click
 * events are passed straight to the view.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    public class MusicIDIconViewFactory : IViewFactory<MusicIDIconView>
    {
        /// <summary>
        /// Swallows parse errors and returns null so CanCreateView can answer false instead of
        /// throwing.
        /// </summary>
        static JObject ParseJson(string json)
        {
            Logger.Error("[MusicID] ParseJson");
            try
            {
                return JObject.Parse(json);
            }
            catch (Exception)
            {
                Logger.Error($"Invalid json: {json}");
            }
            return null;
        }

        public string[] GetSupportedUiTypes()
        {
            Logger.Error("[MusicID] GetSupportedUiTypes");
            return new string[] { "MusicIDIcon" };
        }

        /// <summary>
        /// Parse or conversion failures are caught and return null. An existing view is rebound and
        /// returned, so null data also yields null for it. A new view is returned whatever BindData
        /// returns.
        /// </summary>
        public MusicIDIconView CreateOrUpdateView(string json, MusicIDIconView oldView)
        {
            Logger.Error("[MusicID] CreateOrUpdateView");
            if (json == null)
            {
                Logger.Error("[MusicID] json == null");
                return null;
            }
            try
            {
                JObject obj = JObject.Parse(json);
                if (obj == null)
                {
                    return null;
                }
                var data = obj.ToObject<ResourceMusicIDIconData>();
                if (oldView != null)
                {
                    return oldView.BindData(data);
                }

                MusicIDIconView newView = new MusicIDIconView();
                newView.BindData(data);
                return newView;
            }
            catch( Exception e )
            {
                Logger.Error("[MusicID] exception error : " + e);
                return null;
            }
        }

        public bool CanCreateView(string json)
        {
            Logger.Error("[MusicID] CanCreateView");
            JObject obj = ParseJson(json);
            if (obj == null)
            {
                return false;
            }
            var data = obj.ToObject<ResourceMusicIDIconData>();
            var typeStr = data?.type;
            // Must match the string reported by GetSupportedUiTypes; a missing type gives null and
            // fails here.
            if (typeStr == "MusicIDIcon")
            {
                Logger.Error("[MusicID] Icon View Factory, true");
                return true;
            }
            Logger.Error("[MusicID] Icon View Factory, false");
            return false;
        }

        /// <summary>
        /// Both sizes ignore the JSON. The focused size scales each side by FocusScaleRate and
        /// truncates through the int cast.
        /// </summary>
        public System.Drawing.Size? GetUnfocusedSize(string json)
        {
            return new System.Drawing.Size(MusicIDUtil.IconWidth, MusicIDUtil.IconHeight);
        }

        public System.Drawing.Size? GetFocusedSize(string json)
        {
            return new System.Drawing.Size((int)(MusicIDUtil.IconWidth * MusicIDUtil.FocusScaleRate),
                (int)(MusicIDUtil.IconHeight * MusicIDUtil.FocusScaleRate));
        }

        public void OnFocused(MusicIDIconView view)
        {
            view?.OnFocused();
        }

        public void OnUnfocused(MusicIDIconView view)
        {
            view?.OnUnfocused();
        }

        /// <summary>
        /// A click puts the view into its selected, animated state.
        /// </summary>
        public void OnClicked(MusicIDIconView view)
        {
            view?.OnSelected();
        }
    }
}
