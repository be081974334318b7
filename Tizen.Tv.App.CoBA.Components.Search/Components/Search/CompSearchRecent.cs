/*
 * Shows one recent search as a tile that can be launched, removed or cleared from its menu.
 * CompSearchRecent loads its SearchData from SearchManager by instance id in Run. When that item
 * is flagged adult, it also listens to rating-age, NSFW and R18 settings and calls UpdateAll on
 * any change. RecentElement turns the same stored item into preview JSON and decides the preview's
 * adult flag from country and parental-control settings. Run must come before OnExit, because both
 * use the adultFlag it sets to decide what to register and unregister.
 */
namespace Tizen.Tv.App.CoBA.Components.Search
{
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.CoBA.Core;
    using FSCoBA = Tizen.TV.Service.CoBA;
    using BPI = Tizen.TV.Service.CoBA.BPI;

    public sealed class CompSearchRecent : FSCoBA.Core.Component, IConfigIntListener, IConfigBoolListener
    {
        public static readonly string CLASS_ID = "s/search.layer.recent";
        /// <summary>
        /// Replaced in Run by the stored item, which can be null, so every later read uses
        /// null-conditional access.
        /// </summary>
        private SearchData searchData = new SearchData();
        /// <summary>
        /// Set only in Run and never cleared, which keeps the unregister calls in OnExit matched to
        /// the register calls.
        /// </summary>
        private bool adultFlag = false;

        public CompSearchRecent(FSCoBA.Core.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new BPI.Element[] { new RecentElement(this, instanceId) };
            CurrentElement = Elements[0];
        }

        public static FSCoBA.Core.Component Alloc(FSCoBA.Core.Component parent, string instanceId)
        {
            return new CompSearchRecent(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            searchData = SearchManager.GetInstance().SearchDataById(InstanceID);

            // Case-insensitive, so "TRUE" and "True" both mark the item as adult; null or any
            // other text leaves the flag false.
            if (searchData?.adultFlag?.ToLowerInvariant() == "true")
            {
                adultFlag = true;
            }
            FSLogger.Debug($"adultFlag: {adultFlag}");
            RegisterUpdateHandler();
        }

        public override void OnExit()
        {
            base.OnExit();
            UnregisterUpdateHandler();

        }

        /// <summary>
        /// Non-adult items register nothing, since their preview does not depend on these settings.
        /// </summary>
        private void RegisterUpdateHandler()
        {
            if(adultFlag == true)
            {
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.RATING_AGE, this);
                FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(FSConfigAdapter.BoolKey.TV_SUPPORT_NSFW, this);
                FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(FSConfigAdapter.BoolKey.TV_SUPPORT_R18, this);
            }
        }

        private void UnregisterUpdateHandler()
        {
            if(adultFlag == true)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.RATING_AGE, this);
                FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(FSConfigAdapter.BoolKey.TV_SUPPORT_NSFW, this);
                FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(FSConfigAdapter.BoolKey.TV_SUPPORT_R18, this);
            }
        }

        /// <summary>
        /// Any registered setting change redraws the element, so RecentElement.GetAdultFlag
        /// re-reads the current settings.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug($"OnChange key : {key} /changedValue: {changedValue}");
            UpdateAll();
        }

        public void OnChange(FSConfigAdapter.BoolKey key, bool changedValue)
        {
            FSLogger.Debug($"OnChange key : {key} /changedValue: {changedValue}");
            UpdateAll();
        }

        public override void OnSelected(BPI.Element element)
        {
            base.OnSelected(element);

            if (FSCoBA.Core.Util.Valsalin.ShowPopup())
                return;

            KPIManager.SendSelect((FSCoBA.Core.Component)this);
            var launcher = new SearchLauncher(searchData);
            if (launcher?.Launch() == false)
            {
                FSLogger.Debug("Launch Failed!!!");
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
        /// Uses the name, falling back to the title when the name is null or empty; returns null
        /// when there is no data.
        /// </summary>
        public override string AcceleratorInfo()
        {
            string info = searchData?.name;
            if(info == null  || info == "") info = searchData?.title;
            return info;
        }

        public override string AcceleratorType()
        {
            return searchData?.type;
        }
    }

    /// <summary>
    /// Renders the preview for one stored search and owns its context menu. Each Update fetches the
    /// item again, so a removed item yields null UIJson.
    /// </summary>
    internal sealed class RecentElement : BPI.Element
    {
        private string instanceId;
        private DownloadManager downLoadManager = new DownloadManager();

        public RecentElement(FSCoBA.Core.Component parent, string id) : base(parent, null)
        {
            instanceId = id;

            // Menu order is Clear All, then Remove; when IsTheWall is set, both stay in the list
            // but are hidden.
            Menu = new System.Collections.Generic.List<BPI.MenuItem>();
            Menu.Add(new ClearAllMenuItem(parent));
            Menu.Add(new RemoveMenuItem(instanceId, parent));

            if (FSSystemProperty.IsTheWall)
            {
                foreach (var item in Menu)
                {
                    item.Visible = false;

                }
            }
        }

        public override void Update()
        {
            UIJson = UIData(instanceId);
        }

        private string UIData(string instanceId)
        {
            FSLogger.Debug("Search Instance ID: " + instanceId);
            var item = SearchManager.GetInstance().SearchDataById(instanceId);
            if (item == null)
            {
                FSLogger.Debug("data is NULL");
                return null;
            }

            var data = new ResourceSearch.PreviewData();
            data.type = item.type;
            data.title = item.title;
            data.name = item.name;
            data.adultFlag = GetAdultFlag(item.adultFlag);
            FSLogger.Debug("type: " + data.type);
            FSLogger.Debug("title: " + data.title);
            FSLogger.Debug("name: " + data.name);
            FSLogger.Debug($"adultFlag: {data.adultFlag}");
            // The poster URL is mapped to a path through the DownloadManager; without a poster the
            // field is left unset.
            if (item.poster != null)
            {
                data.poster = downLoadManager.GetPath(item.poster);
            }
            return ResourceSearch.Data(ResourceSearch.UIType.RecentPreview, data);
        }

        /// <summary>
        /// Returns true only for items flagged "true" whose viewing settings allow adult content.
        /// With country "KOR" this follows TV_SUPPORT_NSFW. Otherwise, parental-control version 1
        /// uses the rating age: RATING_AGE 12 gives true, while 14 or 18 gives false. Any other
        /// version follows TV_SUPPORT_R18.
        /// </summary>
        private bool GetAdultFlag(string adultFlag)
        {
            FSLogger.Debug("adultFlag: " + adultFlag);
            if (adultFlag?.ToLowerInvariant() != "true")
            {
                return false;
            }

            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CountryCode, out string countryCode);
            if (countryCode == "KOR")
            {
                FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.TV_SUPPORT_NSFW, out bool supportNSFW);
                if (supportNSFW == true)
                {
                    return true;
                }
            }
            else
            {
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.PARENTAL_CONTROL_VERSION, out int versionValue);
                if (versionValue == 1)
                {
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.RATING_AGE, out int ratingAge);
                    if(ratingAge < 14)
                    {
                        return true;
                    }
                }
                else
                {
                    FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.TV_SUPPORT_R18, out bool supportR18);
                    if (supportR18 == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
