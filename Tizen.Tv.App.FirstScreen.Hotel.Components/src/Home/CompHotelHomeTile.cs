/*
 * Hotel web app tile that restricts selection for tiles placed under one specific grandparent
 * component. The constructor records the grandparent's InstanceID when there is one. OnSelected
 * compares that id to decide whether to defer straight to CompWebAppTile or to check the tile's UI
 * JSON first.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Web;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.Home
{
    public class CompHotelHomeTile : CompWebAppTile
    {
        /// <summary>
        /// Grandparent instance id captured at construction; it is empty when there is no
        /// grandparent.
        /// </summary>
        private string parentInstanceId = "";

        public CompHotelHomeTile(Component parent, string instanceId) : base(parent, instanceId)
        {
            Logger.Debug("CompHotelHomeTile", ".ctor");
            Logger.Debug($"instanceId : {instanceId}", ".ctor");

            if (parent.Parent == null)
            {
                Logger.Debug("###hoteldbg### parent.Parent is null", ".ctor");
            }
            else
            {
                Logger.Debug("###hoteldbg### parent.Parent.ID: " + parent.Parent.ID, ".ctor");
                Logger.Debug("###hoteldbg### parent.Parent.InstanceID: " + parent.Parent.InstanceID, ".ctor");

                // This stays the empty string when parent.Parent is null, which makes OnSelected
                // always take the base path.
                parentInstanceId = parent.Parent.InstanceID;
            }
        }

        ~CompHotelHomeTile()
        {
        }

        public new static Component Alloc(Component parent, string instanceId)
        {
            return new CompHotelHomeTile(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {
            // Tiles outside that grandparent keep the base selection behaviour unchanged.
            if (parentInstanceId != "i0xI7jUvCY")
            {
                base.OnSelected(element);
                return;
            }

            Logger.Debug("###hoteldbg### InstanceID: " + InstanceID, "OnSelected");
            Logger.Debug("###hoteldbg### element.UIJson: " + element.UIJson, "OnSelected");
            Logger.Debug("###hoteldbg### element.Parent.InstanceID: " + element.Parent.InstanceID, "OnSelected");
            Logger.Debug("###hoteldbg### element.Parent.ID: " + element.Parent.ID, "OnSelected");
            Logger.Debug("###hoteldbg### parentInstanceId : " + parentInstanceId, "OnSelected");

            // The tile launches only if its UIJson has an extra_data object whose info_enabled
            // value is true. A missing extra_data or a false flag returns without selecting.
            JObject tileJson = JObject.Parse(element.UIJson);
            JObject extraData = tileJson.Value<JObject>("extra_data");
            if (extraData == null)
            {
                return;
            }

            bool isTileSelected = extraData.Value<bool>("info_enabled");
            Logger.Debug($"###hoteldbg### info_enabled : {isTileSelected}", "OnSelected");

            if (isTileSelected == false)
            {
                return;
            }

            base.OnSelected(element);
            Logger.Debug("###hoteldbg### launch app", "OnSelected");
        }
    }
}
