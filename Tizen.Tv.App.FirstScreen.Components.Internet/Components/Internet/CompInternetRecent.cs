/*
 * Represents one recent-browser tile, whose instance id is also the key into
 * InternetRecentManager. It holds a single element built from that id, which is also its current
 * element. Selecting it opens the stored URL in the web browser unless Valsalin.ShowPopup returns
 * true. If the lookup or launch throws, it logs the exception and launches the browser app without
 * a URL instead.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public class CompInternetRecent : Component
    {
        public static readonly string CLASS_ID = "org.tizen.browser.layer.recent";

        public CompInternetRecent(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            this.Elements = new Element[]
            {
                new CompInternetRecentElement(this, instanceId)
            };
            this.CurrentElement = this.Elements[0];
        }

        /// <summary>
        /// Factory with the same arguments as the constructor, returning the new tile as a plain
        /// Component.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompInternetRecent(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            if (Valsalin.ShowPopup())
            {
                return;
            }
            try
            {
                InternetRecentData internetData = InternetRecentManager.Instance.InternetDataById(this.InstanceID);
                // An id with no stored entry launches nothing and does not fall back to the
                // browser app; only an exception does.
                if (internetData != null)
                {
                    AppLauncher.LaunchWebBrowser(internetData.url);
                }
            }
            catch (global::System.Exception e)
            {
                Logger.Exception(e);
                AppLauncher.LaunchApp("org.tizen.browser", null, false);
            }
        }
    }
}
