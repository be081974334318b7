/*
 * Builds the UI JSON for the Apps launcher tile. It takes the launcher template for the current
 * high-contrast setting and adds `composition_item: true` under the `extension` object. It then
 * stores the rewritten JSON back in UIJson.
 */
using System;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;


namespace Tizen.Tv.App.CoBA.Components.Apps
{
    class AppsLauncherElement : Element
    {
        public AppsLauncherElement(Entity parent) : base(parent, null)
        {

        }

        public override void Update()
        {
            UIJson = UIData();

            JObject uiObject = JObject.Parse(UIJson);
            // A missing `extension` gets a new object holding only the flag. An `extension` that
            // is present but not a JSON object is logged and left without the flag. If
            // `composition_item` already exists, JObject.Add throws on the duplicate property
            // name.
            if (uiObject["extension"] == null)
            {
                JObject extension_new = new JObject();
                extension_new.Add("composition_item", true);
                uiObject.Add("extension", extension_new);
            }
            else
            {
                JObject extension = uiObject["extension"] as JObject;
                if (extension == null)
                {
                    FSLogger.Exception(new Exception("extension shold not be null"));
                }
                else
                {
                    extension.Add("composition_item", true);
                }
            }

            UIJson = uiObject.ToString();
        }


        private string UIData()
        {
            int model;
            // The HighContrast config integer is passed straight to ResourceApps.Data as the
            // template variant. It is not interpreted here.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HighContrast, out model);
            return ResourceApps.Data(ResourceApps.UIType.LAUNCHER, model);
        }

    }

} // end of namespace
