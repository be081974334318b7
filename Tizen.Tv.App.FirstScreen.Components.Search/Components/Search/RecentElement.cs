/*
 * Builds the preview UI for one recent search and attaches its context menu, with "clear all"
 * first and "remove this" second. Each Update looks the item up again by instance ID, so removed
 * items yield null UI JSON instead of stale data.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MenuItem;
using Tizen.Tv.App.FirstScreen.Common.Manager;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    internal sealed class RecentElement : Element
    {
        private string instanceId;
        private DownloadManager downLoadManager = new DownloadManager();

        public RecentElement(Component parent, string id) : base(parent)
        {
            this.instanceId = id;

            Menu = new List<MenuItem>();
            Menu.Add(new ClearAllMenuItem(parent));
            Menu.Add(new RemoveMenuItem(instanceId, parent));
        }

        public override void Update()
        {
            UIJson = UIData(instanceId);
        }

        private string UIData(string instanceId)
        {
            Logger.Debug("Search Instance ID: " + instanceId);
            // The lookup happens fresh on each call rather than being cached, so the preview
            // always shows the current stored item.
            SearchData data = SearchManager.GetInstance().SearchDataById(instanceId);
            if (data == null)
            {
                Logger.Debug("data is NULL");
                return null;
            }
            ResourceSearch.PreviewData param = new ResourceSearch.PreviewData();
            param.type = data.type;
            param.title = data.title;
            param.name = data.name;
            // A null poster leaves the preview's poster unset; otherwise the URL is mapped to a
            // path by the DownloadManager.
            if (data.poster != null)
            {
                param.poster = downLoadManager.GetPath(data.poster, false);
            }
            return ResourceSearch.Data(ResourceSearch.EUIType.RecentPreview, param);
        }
    }
}
