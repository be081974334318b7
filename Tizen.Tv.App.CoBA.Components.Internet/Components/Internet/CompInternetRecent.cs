/*
 * Shows one recent-browsing record as a selectable tile. The component creates a single element,
 * which looks up the record by instance id and renders its title and snapshot as a preview.
 * Selecting the tile opens the record's URL in the web browser. The element also gives the tile a
 * clear-all item and a remove item.
 */
using System;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Util = Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public class CompInternetRecent : Component
    {
        public static readonly string CLASS_ID = "org.tizen.browser.layer.recent";

        /// <summary>
        /// The element list always holds exactly this one element, and it is also the current
        /// element.
        /// </summary>
        public CompInternetRecent(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[] { new CompInternetRecentElement(this, instanceId) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompInternetRecent(parent, instanceId);
        }

        /// <summary>
        /// Base handling runs first. When ShowPopup returns true, nothing is launched. A record
        /// that can't be found does nothing. If the lookup or the launch throws, the exception is
        /// logged and the browser app is started without a URL.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            //팝업처리
            if (Util.Valsalin.ShowPopup())
                return;

            try
            {
                var recentdata = InternetRecentManager.Instance.InternetDataById(InstanceID);

                if (recentdata != null)
                {
                    Util.AppLauncher.LaunchWebBrowser(recentdata.url);
                }
            }
            catch (System.Exception e)
            {
                FSLogger.Exception(e);
                Util.AppLauncher.LaunchApp("org.tizen.browser", null, false);
            }
        }                
    }

    class CompInternetRecentElement : Element
    {
        /// <summary>
        /// Read once in the constructor and never refreshed, so Update always renders the record as
        /// it was then.
        /// </summary>
        InternetRecentData internetRecentData = null;

        public CompInternetRecentElement(Component parent, string instanceId) : base(parent)
        {
            // The menu is built only when the record exists; otherwise Menu keeps whatever the
            // base class gave it.
            internetRecentData = InternetRecentManager.Instance.InternetDataById(instanceId);
            if (internetRecentData != null)
            {
                // MenuItem Create
                Menu = new System.Collections.Generic.List<MenuItem>();
                // Clear-all is keyed by the record's user id, while remove is keyed by the
                // record's own id.
                Menu.Add(new ClearAllMenuItem(parent, internetRecentData.userId));
                Menu.Add(new RemoveMenuItem(internetRecentData.id));

                // if THE WALL, not use menu.
                if (FSSystemProperty.IsTheWall)
                {
                    // On THE WALL both items are still created but are hidden.
                    foreach (var menu in Menu)
                    {
                        menu.Visible = false;
                    }
                }
            }
        }

        public override void Update()
        {
            // UIJson is rebuilt on every call from the cached record.
            UIJson = UIData();
        }


        // UI Resource
        string UIData()
        {
            var inputData = new ResourceInternet.InputData();
            // A record missing at construction leaves the title and image empty.
            inputData.title = internetRecentData?.title;
            inputData.focused_icon = internetRecentData?.snapshot_data;
            return ResourceInternet.Data(ResourceInternet.UIType.PREVIEW, inputData);
        }
    }

}
