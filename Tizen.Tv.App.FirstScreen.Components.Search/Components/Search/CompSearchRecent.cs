/*
 * One recent-search entry, identified by its instance ID. Run fetches the matching SearchData, and
 * the accelerator and voice accessors read that data with null checks. Selecting the entry re-runs
 * the stored search through SearchLauncher, unless Valsalin.ShowPopup returns true.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public sealed class CompSearchRecent : Component
    {
        public static readonly string CLASS_ID = "s/search.layer.recent";
        /// <summary>
        /// Starts as an empty object so the accessors have something to read before Run. Run
        /// replaces it with the lookup result, which may be null.
        /// </summary>
        private SearchData searchData = new SearchData();

        public CompSearchRecent(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[1] { new RecentElement(this, instanceId) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSearchRecent(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            searchData = SearchManager.GetInstance().SearchDataById(InstanceID);
        }

        public override void OnShow()
        {
            Logger.Debug("GUI Show");
            base.OnShow();
            // Redraws on show so the element picks up the current stored data.
            UpdateAll();
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            if (Valsalin.ShowPopup() == true)
            {
                return;
            }
            KPIManager.SendSelect(this);
            // Launch failure is only logged; the entry stays and nothing else happens.
            SearchLauncher searchLauncher = new SearchLauncher(searchData);
            if (searchLauncher?.Launch() == false)
            {
                Logger.Debug("Launch Failed!!!");
            }
        }

        public override string ContentInfo()
        {
            return "com.quavilor.tv.searchall";
        }

        public override string ContentType()
        {
            return "search";
        }

        public override string AcceleratorSectionInfo()
        {
            return "Recent Searches";
        }

        /// <summary>
        /// Returns the name if it is non-empty, otherwise the title. For example, name "" with
        /// title "News" gives "News"; the result is null if the data or both fields are missing.
        /// </summary>
        public override string AcceleratorInfo()
        {
            var res = searchData?.name;
            if (res == null || res == "")
            {
                res = searchData?.title;
            }
            return res;
        }

        public override string AcceleratorType()
        {
            return searchData?.type;
        }
    }
}
