/*
 * Renders one recent-browsing entry as a preview tile, using the entry's title and its snapshot as
 * the focused icon. It also offers a clear-all menu and a remove menu for that entry. The entry is
 * looked up once, in the constructor, and Update only rebuilds UIJson from that stored reference.
 * The lookup is not repeated there.
 */
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Components;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    class CompInternetRecentElement : Element
    {
        private InternetRecentData internetRecentData = null;

        public CompInternetRecentElement(Component parent, string instanceId)
            : base(parent)
        {
            internetRecentData = InternetRecentManager.Instance.InternetDataById(instanceId);

            // With no matching entry the tile gets no menu, and Update leaves its fields empty.
            if (internetRecentData != null)
            {
                this.Menu = new List<MenuItem>();
                // Clear-all is keyed by the entry's user id and remove by the entry's own id, so
                // the two menus act on different scopes of the same store.
                this.Menu.Add(new ClearAllMenuItem(parent, internetRecentData.userId));
                this.Menu.Add(new RemoveMenuItem(internetRecentData.id));
            }
        }
        public override void Update()
        {
            this.UIJson = UIData();
        }

        string UIData()
        {
            ResourceInternet.InputData inputData = new ResourceInternet.InputData();
            if (internetRecentData != null)
            {
                inputData.title = internetRecentData.title;
                inputData.focused_icon = internetRecentData.snapshot_data;
            }
            // A missing entry still produces PREVIEW JSON, built from an InputData whose title and
            // icon were never set.
            return ResourceInternet.Data(ResourceInternet.EUIType.PREVIEW, inputData);
        }
    }
}
