/*
 * Builds the JSON for one function key such as "BD-play_disc" through SourceLauncherPreview and
 * parses its "title". When parsing fails or "title" is absent, the key itself becomes the title,
 * which CompSourceBDFunction then reports as its AcceleratorInfo.
 */
using System;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    internal class CompSourceBDFunctionElement : Element
    {
        private string functionKey;
        public string title = null;

        public CompSourceBDFunctionElement(Entity entity, string instanceID) : base(entity, null)
        {
            // The instance ID is the funcItems key, so the same string selects both the JSON and
            // the MBR key.
            functionKey = instanceID;
        }

        public override void Update()
        {
            UIJson = SourceLauncherPreview(functionKey);
            Logger.Debug(UIJson);
            ExtractTitle();
        }

        private void ExtractTitle()
        {
            try
            {
                JObject jsonObject = JObject.Parse(UIJson);
                title = jsonObject["title"].ToString();
                Logger.Debug($@"Extracted Tile : {title}");
            }
            catch (Exception e)
            {
                Logger.Debug($@"No Title : {e}");
                title = functionKey;
            }
        }
    }
}
