/*
 * Builds the function layer's JSON from SourceLauncherPreviewLayer with the "BD" key, then reads
 * its "title" field. If the JSON can't be parsed or has no title, the TITLE constant is used
 * instead.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    internal class CompSourceBDFuncLayerElement : Element
    {
        public string title = null;
        /// <summary>
        /// Also used by CompSourceBDFunction as a fallback when its parent or grandparent is not
        /// the expected type.
        /// </summary>
        public static readonly string TITLE = "Ultra HD Blu-ray Menu";

        public CompSourceBDFuncLayerElement(Entity entity) : base(entity, null)
        {
        }

        public override void Update()
        {
            UIJson = SourceLauncherPreviewLayer(CompSourceBDFuncLayer.SOURCE_BD_LAUNCHER_KEY);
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
                title = TITLE;
            }
        }
    }
}
