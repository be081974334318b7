/*
 * Builds a source-function element whose UI JSON comes from a resource lookup keyed by "FUNC_"
 * plus the instance ID, then reads a display title from that JSON.
 */
using System;
using System.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    class CompSourceFunctionElement : Element
    {
        private string functionKey = null;
        public String title;

        public CompSourceFunctionElement(Entity entity, string instanceID) : base(entity, null)
        {
            functionKey = instanceID;
        }
        public override void Update()
        {
            // Each call replaces UIJson and recomputes title, so title stays null until Update
            // first runs.
            this.UIJson = ResourceSource.SourceLauncherPreview(ResourceKeyForFunction(functionKey));
            FSLogger.Debug(this.UIJson);
            ExtractTitle();
        }

        private void ExtractTitle()
        {
            try
            {
                // Read Title from Function Panel JSON
                JObject jobject = JObject.Parse(this.UIJson);
                title = jobject["title"].ToString();

                FSLogger.Debug("Extracted Tile : " + title);
            } 
            catch (Exception e)
            {
                FSLogger.Debug($"No Title : {e}");
                // A parse error or a missing "title" key (null indexer result, then ToString
                // throws) falls back to the unprefixed key, e.g. "X" rather than "FUNC_X".
                title = functionKey;
            }
        }

        private string ResourceKeyForFunction(string functionType)
        {

            return "FUNC_" + functionType;
        }

    }
}
