/*
 * Produces the UI JSON and title for a function layer by looking up a resource keyed by the
 * layer's instance ID. It falls back to a default title when no title can be read from that JSON.
 */
using System;
using Newtonsoft.Json.Linq;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    internal class CompSourceFuncLayerElement : Element
    {
        public string title;

        /// <summary>
        /// Static, so it is shared by every instance. It holds the value from the most recently
        /// constructed element whose Parent is a CompSourceFuncLayer.
        /// </summary>
        public static string DefaultTitle { get; protected set; } = "";

        public CompSourceFuncLayerElement(Entity entity) : base(entity)
        {
            if (Parent is CompSourceFuncLayer component)
            {
                DefaultTitle = component.DefaultTitle();
            }
        }

        public override void Update()
        {
            UIJson = SourceLauncherPreviewLayer(ResourceKeyForFunctionLayer(Parent.InstanceID));
            ExtractTitle();
        }

        private void ExtractTitle()
        {
            try
            {
                JObject obj = JObject.Parse(UIJson);
                title = obj["title"].ToString();
                FSLogger.Debug("Extracted Tile : " + title);
            }
            catch (Exception e)
            {
                FSLogger.Debug(string.Format("No Title : {0}", e));
                title = DefaultTitle;
            }
        }

        private string ResourceKeyForFunctionLayer(string functionType)
        {
            // For instance ID "UHDBD" the key is "FUNCLAYER_UHDBD".
            return "FUNCLAYER_" + functionType;
        }
    }
}
