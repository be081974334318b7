/*
 * Renders the connection guide tile's UI JSON from the CONNECTION_GUIDE key and caches its title.
 * The title field stays unset until Update has run.
 */
using System;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    class CompSourceConnectionGuideElement : Element
    {
        public static readonly string TITLE = "Connection Guide";
        public string title;
        public CompSourceConnectionGuideElement(Entity entity) : base(entity)
        {
        }

        public override void Update()
        {
            UIJson = ResourceSource.SourcePreviewWithoutExtension(CompSourceConnectionGuide.CONNECTION_GUIDE);
            FSLogger.Debug(UIJson);
            ExtractTitle();
        }

        /// <summary>
        /// Reads "title" from UIJson. A parse failure or a missing key throws, and the catch falls
        /// back to TITLE.
        /// </summary>
        void ExtractTitle()
        {
            try
            {
                JObject jObject = JObject.Parse(UIJson);
                title = jObject ["title"].ToString();
                FSLogger.Debug("Extracted Tile : " + title);
            }
            catch(Exception e)
            {
                FSLogger.Debug ($"No Title : {e}");
                title = TITLE;
            }
        }
    }
}
