/*
 * Renders the notification tile's content: each Update reads high contrast and count from
 * configuration, builds the layout JSON through ResourceNotification, and pulls a title out of it.
 */
using System;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Notification
{
    class CompNotificationElement : Element
    {
        /// <summary>
        /// Set on every Update, either from the layout or from the fallback.
        /// </summary>
        public string title;
        public CompNotificationElement(Entity entity) : base(entity)
        {

        }

        /// <summary>
        /// The layout depends on both high contrast and count, so both are read fresh on every update.
        /// </summary>
        public override void Update()
        {
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.HighContrast, out int highContrast);
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NotiCount, out int notificationCount);

            UIJson = ResourceNotification.SystemLayer(highContrast, notificationCount);
            Logger.Debug($"UIJson : {UIJson}");

            ExtractTitle();
        }

        private void ExtractTitle()
        {
            try
            {
                // A layout without a title key makes item["title"] null, so ToString throws and
                // the catch below sets the fallback; a UIJson that fails to parse lands there too.
                JObject item = JObject.Parse(UIJson);
                title = item["title"].ToString();
                Logger.Debug($"Extracted Tile : {title}");

            }
            catch (Exception e)
            {
                Logger.Debug($"No Title : {e}");
                title = "Notification";
            }
        }
    }
}
