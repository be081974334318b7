/*
 * Tile for the universal remote setup entry. Each Update rebuilds its layout JSON from the
 * resource data, then reads the displayed title back out of that JSON, using the fixed TITLE when
 * none can be read.
 */
using System;

using Newtonsoft.Json.Linq;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    class CompSourceUniversalRemoteElement : Element
    {
        public static readonly string TITLE = "Universal Remote Setup";

        /// <summary>
        /// Null until the first Update runs.
        /// </summary>
        public string title;

        public CompSourceUniversalRemoteElement(Entity parent) :
            base(parent)
        {
        }

        public override void Update()
        {
            UIJson = ResourceSource.SourcePreviewWithoutExtension(CompSourceUniversalRemote.UNIVERSAL_REMOTE);
            Logger.Debug(UIJson);

            // ExtractTitle reads UIJson, so it must run after the layout is rebuilt; otherwise
            // title would reflect the previous layout.
            ExtractTitle();
        }

        /// <summary>
        /// A missing "title" key or bad JSON both throw here, so either one falls back to the fixed
        /// TITLE.
        /// </summary>
        private void ExtractTitle()
        {
            try
            {
                JObject parsed = JObject.Parse(UIJson);
                title = parsed["title"].ToString();
                Logger.Debug(string.Format("Extracted Tile : {0}", title));
            }
            catch (Exception e)
            {
                Logger.Debug(string.Format("No Title : {0}", e));
                title = TITLE;
            }
        }
    }
}
