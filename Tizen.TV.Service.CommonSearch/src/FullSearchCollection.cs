/*
 * Turns search-server responses into result collections: a best-match collection, which is this
 * class, plus up to eight per-domain slot collections picked by a domain's position in domainList.
 * Parse dispatches on the request path. A domain-list response is staged in serverDomainList, and
 * the next best-match response copies it into domainList, routes each tvcontent item through Add
 * and rebuilds the paging state in domainReqInfos. A later page of a single domain goes through
 * ParseEachDomain and AddDomain. UI events are raised afterwards on the UI task scheduler, and
 * ClearAllCollection resets shared state between searches.
 */
using Tizen.TV.Service.SAF;
//using Tizen.TV.Service.CommonSearch.Logger;
using Tizen.TV.Service.Seal;
using LitJson;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using CommonDefine = Tizen.TV.Service.CommonSearch.CommonDefine;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;

namespace Tizen.TV.Service.CommonSearch
{
    internal class FullSearchCollection : BaseCollection
    {
        /// <summary>
        /// These three counters tally raw channel, epg and umd_channel items seen by Add during one
        /// best-match parse. ParseFirstLineData sets them to zero before adding items and compares
        /// each with 20 when it builds the paging state.
        /// </summary>
        private int channelItemCount = 0;
        private int epgItemCount = 0;
        private int umdChannelItemCount = 0;

        public string domainListSlotValue = "";
        /// <summary>
        /// Paging state per domain key. ParseFirstLineData clears and rebuilds it with one entry
        /// for each domainList entry on every best-match parse, and ParseEachDomain reads, updates
        /// and stores back one entry when a page for that domain arrives.
        /// </summary>
        public Dictionary<string, DomainReqInfo> domainReqInfos = new Dictionary<string, DomainReqInfo>();
        /// <summary>
        /// Ordered domain keys. Position i picks slot collection i in GetCollectionInstance, so
        /// this order decides which slot each domain's results land in. It is filled either from
        /// the server's domain list or from the items' own "domain" arrays.
        /// </summary>
        public List<string> domainList = new List<string>();
        /// <summary>
        /// Display names from the domains response, one per object entry that has a "domain" key,
        /// in response order. An object without "name" contributes an empty string.
        /// </summary>
        public List<string> nameList = new List<string>();
        /// <summary>
        /// Every umd_movie and umd_show model that Add receives, in arrival order. It is the same
        /// model object that also goes into this collection and its slots. It is emptied by
        /// ClearAllCollection.
        /// </summary>
        public List<BaseModel> umdShowAndMoiveList = new List<BaseModel>();
        /// <summary>
        /// Tunable vc models and those epg models whose start time has passed, in arrival order.
        /// Like the list above, it is filled only by Add and emptied only by ClearAllCollection.
        /// </summary>
        public List<BaseModel> epgAndVCList = new List<BaseModel>();
        /// <summary>
        /// Staging list written by ParseDomainList and consumed by the next ParseFirstLineData,
        /// which copies it into domainList and then empties it.
        /// </summary>
        private List<string> serverDomainList = new List<string>();

        /// <summary>
        /// Created once, when the type is first used. Instance returns this object, and several
        /// methods reach state through Instance or instance instead of this.
        /// </summary>
        private static readonly FullSearchCollection instance = new FullSearchCollection();
        /// <summary>
        /// Static lock that ParseBestMatch holds around ParseFirstLineData. ParseVoiceData calls
        /// ParseFirstLineData without taking it.
        /// </summary>
        private static object parseLocker = new object();

        /// <summary>
        /// The constructor is public, so other objects of this type can be built. Instance still
        /// returns only the one held in instance.
        /// </summary>
        public FullSearchCollection()
        {
        }

        /// <summary>
        /// Gives access to the shared collection that the parse, clear and paging code all work on.
        /// </summary>
        public static FullSearchCollection Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Routes one best-match item. Most types are added both to this collection and to the slot
        /// collection of their domain. Any exception is logged and swallowed, so one bad item does
        /// not stop the rest of the list.
        /// </summary>
        public void Add(JsonData item)
        {
            // The try covers the whole switch. A throw after AddModel has run leaves the model in
            // this collection, and possibly in the side lists, without reaching its slot.
            try
            {
                // A missing "type" throws and is caught below, so the item is skipped.
                string itemType = item.GetValue("type").ToString();
                SearchLogger.Log("-----type[" + itemType + "]");

                // For umd_movie and umd_show this is expected to be an array of domain keys. Other
                // types log it and then ignore it.
                JsonData domain = item.GetValue("domain");
                // A missing domain is only logged. Most types do not read it; umd_movie and
                // umd_show then fall back to their own type name.
                if (domain != null)
                {
                    SearchLogger.I("-----domain[" + domain + "]");
                }
                else
                {
                    SearchLogger.Log("-----domain error !!! return ");
                }

                DataCollectionBase tmpCollection = null;

                // Types not listed below, umd_epg among them, fall through the switch and are
                // dropped without a log line.
                switch (itemType)
                {
                    case "app":
                        AppsModel appsModel = new AppsModel(item);
                        AddModel(appsModel);
                        // When the caller is the store app, apps stay only in this collection and
                        // are not put into the app slot.
                        if (CommonSearch.callerID != TVStatusGetter.Instance.GetStoreAppName())
                        {
                            // IndexOf returns -1 when "app" is not in domainList.
                            // GetCollectionInstance then returns null, and the model stays only in
                            // this collection. Every slot lookup below follows the same pattern.
                            tmpCollection = GetCollectionInstance(domainList.IndexOf("app"));
                            if (tmpCollection != null)
                            {
                                tmpCollection.AddModel(appsModel);
                            }
                        }
                        break;
                    // youtube, pooq, cntv, pptv, imgo, intertv and youku items all become
                    // VideoModel and go to the slot named by their own type.
                    case "youtube":
                        VideoModel youtubeModel2 = new VideoModel(item);
                        AddModel(youtubeModel2);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("youtube"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(youtubeModel2);
                        }
                        break;
                    case "pooq":
                        VideoModel pooqModel = new VideoModel(item);
                        AddModel(pooqModel);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("pooq"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(pooqModel);
                        }
                        break;
                    // Sports items become SportsModel and go to the umd_sport slot only. They do
                    // not go into either side list.
                    case "umd_sport":
                        SportsModel sportsModel2 = new SportsModel(item);
                        AddModel(sportsModel2);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("umd_sport"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(sportsModel2);
                        }
                        break;
                    case "umd_movie":
                        // One model object is shared by this collection, umdShowAndMoiveList and
                        // up to two slots, so each of them holds the same object.
                        ProgramModel programMoiveModel = new ProgramModel(item);
                        AddModel(programMoiveModel);
                        umdShowAndMoiveList.Add(programMoiveModel);

                        // A program may be listed under up to two domains, taken from the first
                        // two entries of the item's "domain" array, and is added to each slot. An
                        // empty array makes domain[0] throw, which skips the item.
                        string domainFirstMovie = "umd_movie";
                        string domainSecondMovie = "";
                        // A domain value that is not an array, such as a single string, is
                        // ignored, and the type name stays the only domain.
                        if (domain != null && domain.IsArray)
                        {
                            if (domain[0] != null)
                            {
                                domainFirstMovie = domain[0].ToString();
                            }
                            if (domain.Count > 1 && domain[1] != null)
                            {
                                domainSecondMovie = domain[1].ToString();
                            }
                        }

                        // Example: domain ["umd_movie","umd_show"] with domainList [app, umd_show,
                        // umd_movie] gives IndexOf 2, so ThirdDomainCollection, then IndexOf 1, so
                        // SecondDomainCollection. If both entries name the same domain, the model
                        // is added to that slot twice.
                        tmpCollection = GetCollectionInstance(domainList.IndexOf(domainFirstMovie));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(programMoiveModel);
                        }

                        // An empty second domain means there was only one domain, so there is no
                        // second slot to fill.
                        if (domainSecondMovie.Length > 0)
                        {
                            tmpCollection = GetCollectionInstance(domainList.IndexOf(domainSecondMovie));
                            if (tmpCollection != null)
                            {
                                tmpCollection.AddModel(programMoiveModel);
                            }
                        }
                        break;

                    // Same two-domain routing as umd_movie, with "umd_show" as the first domain
                    // when the item has no usable domain array.
                    case "umd_show":
                        ProgramModel programShowModel = new ProgramModel(item);
                        AddModel(programShowModel);
                        umdShowAndMoiveList.Add(programShowModel);

                        string domainFirstShow = "umd_show";
                        string domainSecondShow = "";
                        if (domain != null && domain.IsArray)
                        {
                            if (domain[0] != null)
                            {
                                domainFirstShow = domain[0].ToString();
                            }
                            if (domain.Count > 1 && domain[1] != null)
                            {
                                domainSecondShow = domain[1].ToString();
                            }
                        }

                        tmpCollection = GetCollectionInstance(domainList.IndexOf(domainFirstShow));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(programShowModel);
                        }

                        if (domainSecondShow.Length > 0)
                        {
                            tmpCollection = GetCollectionInstance(domainList.IndexOf(domainSecondShow));
                            if (tmpCollection != null)
                            {
                                tmpCollection.AddModel(programShowModel);
                            }
                        }
                        break;
                    // Web results go only to the web slot. ParseFirstLineData also sends a
                    // synthetic web item through here when the keyword looks like a URL.
                    case "web":
                        WebModel webModel = new WebModel(item);
                        AddModel(webModel);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("web"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(webModel);
                        }
                        break;

                    case "channel":
                        // Counted before the tunability check. The paging step uses this raw
                        // count, not the number of models added.
                        channelItemCount++;
                        // CheckTunable takes the item by ref and may replace it. The log on the
                        // next line then reads "channel_number" from that result.
                        if (Tuning.Instance.CheckTunable(ref item))
                        {
                            SearchLogger.Log("-----find channelNumber[" + item["channel_number"].ToString() + "]");

                            // Built from the item as CheckTunable left it, so fields it filled in
                            // are part of the model.
                            ChannelModel channelModel = new ChannelModel(item);
                            AddModel(channelModel);
                            tmpCollection = GetCollectionInstance(domainList.IndexOf("channel"));
                            if (tmpCollection != null)
                            {
                                tmpCollection.AddModel(channelModel);
                            }
                        }
                        else
                        {
                            SearchLogger.Log("-----error! can not find channel");
                        }
                        break;

                    // Counted like channel, before tunability is checked, so untunable epg items
                    // still count towards keeping epg paging open.
                    case "epg":
                        epgItemCount++;
                        if (Tuning.Instance.CheckTunable(ref item))
                        {
                            SearchLogger.Log("-----find channelNumber[" + item["channel_number"].ToString() + "]");

                            // An epg item is stored as a ChannelModel. isOnAirEPG relies on this
                            // type to read startTime.
                            ChannelModel epgModel = new ChannelModel(item);
                            AddModel(epgModel);
                            // Only programmes that have already started go into epgAndVCList;
                            // upcoming ones are left out.
                            if (isOnAirEPG(epgModel))
                            {
                                epgAndVCList.Add(epgModel);
                            }

                            tmpCollection = GetCollectionInstance(domainList.IndexOf("epg"));
                            if (tmpCollection != null)
                            {
                                tmpCollection.AddModel(epgModel);
                            }
                        }
                        else
                        {
                            SearchLogger.Log("-----error! can not find channel");
                        }
                        break;

                    // Counted before the tunability check, like channel and epg. The count feeds
                    // the umd_channel paging decision.
                    case "umd_channel":
                        umdChannelItemCount++;
                        if (Tuning.Instance.CheckTunable(ref item))
                        {
                            SearchLogger.Log("-----find channelNumber[" + item["channel_number"].ToString() + "]");

                            ChannelModel tmpModel = new ChannelModel(item);
                            AddModel(tmpModel);
                            tmpCollection = GetCollectionInstance(domainList.IndexOf("umd_channel"));
                            if (tmpCollection != null)
                            {
                                tmpCollection.AddModel(tmpModel);
                            }
                        }
                        else
                        {
                            SearchLogger.Log("-----error! can not find channel");
                        }
                        break;
                    // vc and vc_tvod have no raw counter, so their first-page paging state depends
                    // only on how many models their slot holds.
                    case "vc":
                        if (Tuning.Instance.CheckTunable(ref item))
                        {
                            SearchLogger.Log("-----find channelNumber[" + item["channel_number"].ToString() + "]");

                            VCChannelModel vcModel = new VCChannelModel(item);
                            AddModel(vcModel);
                            // Every tunable vc item goes into epgAndVCList, unlike epg items,
                            // which are added only when on air.
                            epgAndVCList.Add(vcModel);
                            tmpCollection = GetCollectionInstance(domainList.IndexOf("vc"));
                            if (tmpCollection != null)
                            {
                                tmpCollection.AddModel(vcModel);
                            }
                        }
                        else
                        {
                            SearchLogger.Log("-----error! can not find channel");
                        }
                        break;
                    // Handled like vc, except that the model is not added to epgAndVCList.
                    case "vc_tvod":
                        if (Tuning.Instance.CheckTunable(ref item))
                        {
                            SearchLogger.Log("-----find channelNumber[" + item["channel_number"].ToString() + "]");

                            VCChannelModel vcModel = new VCChannelModel(item);
                            AddModel(vcModel);
                            tmpCollection = GetCollectionInstance(domainList.IndexOf("vc_tvod"));
                            if (tmpCollection != null)
                            {
                                tmpCollection.AddModel(vcModel);
                            }
                        }
                        else
                        {
                            SearchLogger.Log("-----error! can not find channel");
                        }
                        break;

                    // cntv, pptv, imgo, intertv and youku below all use VideoModel and their own
                    // type name as the slot key.
                    case "cntv":
                        VideoModel cntvModel = new VideoModel(item);
                        AddModel(cntvModel);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("cntv"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(cntvModel);
                        }
                        break;
                    case "pptv":
                        VideoModel pptvModel = new VideoModel(item);
                        AddModel(pptvModel);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("pptv"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(pptvModel);
                        }
                        break;
                    case "imgo":
                        VideoModel imgoModel = new VideoModel(item);
                        AddModel(imgoModel);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("imgo"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(imgoModel);
                        }
                        break;
                    case "intertv":
                        VideoModel intertvModel = new VideoModel(item);
                        AddModel(intertvModel);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("intertv"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(intertvModel);
                        }
                        break;
                    case "youku":
                        VideoModel youkuModel = new VideoModel(item);
                        AddModel(youkuModel);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("youku"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(youkuModel);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // The item is skipped, but the loop in ParseFirstLineData goes on with the next
                // one, because the exception does not leave Add.
                SearchLogger.Log("error : " + e);
                global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }
        }

        /// <summary>
        /// Paging counterpart of Add. Items go only to their domain slot and never to this
        /// collection or the side lists. Unlike Add, it has no try/catch, so a failure propagates
        /// to the caller. umd_movie and umd_show here use only their type name as the domain and
        /// ignore the item's "domain" array.
        /// </summary>
        public void AddDomain(JsonData item)
        {
            // A missing "type" throws here. With no catch in this method or in ParseEachDomain,
            // the rest of that page is not added and the UPDATE_DOMAIN_LISTS event is not sent.
            string itemType = item.GetValue("type").ToString();
            SearchLogger.Log("-----type[" + itemType + "]");
            DataCollectionBase tmpCollection = null;

            // umd_epg has no case because ParseEachDomain builds umd_epg models itself and never
            // calls this method for them.
            switch (itemType)
            {
                // Unlike Add, app items are put into the app slot whatever the caller is.
                case "app":
                    AppsModel appsModel = new AppsModel(item);
                    tmpCollection = GetCollectionInstance(domainList.IndexOf("app"));
                    if (tmpCollection != null)
                    {
                        tmpCollection.AddModel(appsModel);
                    }
                    break;
                case "youtube":
                    VideoModel youtubeModel2 = new VideoModel(item);
                    tmpCollection = GetCollectionInstance(domainList.IndexOf("youtube"));
                    if (tmpCollection != null)
                    {
                        tmpCollection.AddModel(youtubeModel2);
                    }
                    break;
                case "pooq":
                    VideoModel pooqModel = new VideoModel(item);
                    tmpCollection = GetCollectionInstance(domainList.IndexOf("pooq"));
                    if (tmpCollection != null)
                    {
                        tmpCollection.AddModel(pooqModel);
                    }
                    break;
                case "umd_sport":
                    SportsModel sportsModel = new SportsModel(item);
                    tmpCollection = GetCollectionInstance(domainList.IndexOf("umd_sport"));
                    if (tmpCollection != null)
                    {
                        tmpCollection.AddModel(sportsModel);
                    }
                    break;
                case "umd_movie":
                    ProgramModel programMoiveModel = new ProgramModel(item);
                    tmpCollection = GetCollectionInstance(domainList.IndexOf("umd_movie"));
                    if (tmpCollection != null)
                    {
                        tmpCollection.AddModel(programMoiveModel);
                    }
                    break;
                case "umd_show":
                    ProgramModel programShowModel = new ProgramModel(item);
                    tmpCollection = GetCollectionInstance(domainList.IndexOf("umd_show"));
                    if (tmpCollection != null)
                    {
                        tmpCollection.AddModel(programShowModel);
                    }
                    break;
                case "web":
                    WebModel webModel = new WebModel(item);
                    tmpCollection = GetCollectionInstance(domainList.IndexOf("web"));
                    if (tmpCollection != null)
                    {
                        tmpCollection.AddModel(webModel);
                    }
                    break;

                // No counters change on this path. For pages after the first, the paging flag
                // comes from the server's last_page value in ParseEachDomain.
                case "channel":
                    if (Tuning.Instance.CheckTunable(ref item))
                    {
                        SearchLogger.Log("-----find channelNumber[" + item["channel_number"].ToString() + "]");

                        ChannelModel channelModel = new ChannelModel(item);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("channel"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(channelModel);
                        }

                    }
                    else
                    {
                        SearchLogger.Log("-----error! can not find channel");
                    }
                    break;

                // Paged epg items are not checked with isOnAirEPG and are not added to
                // epgAndVCList.
                case "epg":
                    if (Tuning.Instance.CheckTunable(ref item))
                    {
                        SearchLogger.Log("-----find channelNumber[" + item["channel_number"].ToString() + "]");

                        ChannelModel epgModel = new ChannelModel(item);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("epg"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(epgModel);
                        }

                    }
                    else
                    {
                        SearchLogger.Log("-----error! can not find channel");
                    }
                    break;

                case "umd_channel":
                    if (Tuning.Instance.CheckTunable(ref item))
                    {
                        SearchLogger.Log("-----find channelNumber[" + item["channel_number"].ToString() + "]");

                        ChannelModel tmpModel = new ChannelModel(item);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("umd_channel"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(tmpModel);
                        }

                    }
                    else
                    {
                        SearchLogger.Log("-----error! can not find channel");
                    }
                    break;
                // Paged vc items reach only the vc slot and not epgAndVCList.
                case "vc":
                    if (Tuning.Instance.CheckTunable(ref item))
                    {
                        SearchLogger.Log("-----find channelNumber[" + item["channel_number"].ToString() + "]");

                        VCChannelModel vcModel = new VCChannelModel(item);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("vc"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(vcModel);
                        }

                    }
                    else
                    {
                        SearchLogger.Log("-----error! can not find channel");
                    }
                    break;
                case "vc_tvod":
                    if (Tuning.Instance.CheckTunable(ref item))
                    {
                        SearchLogger.Log("-----find channelNumber[" + item["channel_number"].ToString() + "]");

                        VCChannelModel vcModel = new VCChannelModel(item);
                        tmpCollection = GetCollectionInstance(domainList.IndexOf("vc_tvod"));
                        if (tmpCollection != null)
                        {
                            tmpCollection.AddModel(vcModel);
                        }

                    }
                    else
                    {
                        SearchLogger.Log("-----error! can not find channel");
                    }
                    break;

                case "cntv":
                    VideoModel cntvModel = new VideoModel(item);
                    tmpCollection = GetCollectionInstance(domainList.IndexOf("cntv"));
                    if (tmpCollection != null)
                    {
                        tmpCollection.AddModel(cntvModel);
                    }
                    break;
                case "pptv":
                    VideoModel pptvModel = new VideoModel(item);
                    tmpCollection = GetCollectionInstance(domainList.IndexOf("pptv"));
                    if (tmpCollection != null)
                    {
                        tmpCollection.AddModel(pptvModel);
                    }
                    break;
                case "imgo":
                    VideoModel imgoModel = new VideoModel(item);
                    tmpCollection = GetCollectionInstance(domainList.IndexOf("imgo"));
                    if (tmpCollection != null)
                    {
                        tmpCollection.AddModel(imgoModel);
                    }
                    break;
                case "intertv":
                    VideoModel intertvModel = new VideoModel(item);
                    tmpCollection = GetCollectionInstance(domainList.IndexOf("intertv"));
                    if (tmpCollection != null)
                    {
                        tmpCollection.AddModel(intertvModel);
                    }
                    break;
                case "youku":
                    VideoModel youkuModel = new VideoModel(item);
                    tmpCollection = GetCollectionInstance(domainList.IndexOf("youku"));
                    if (tmpCollection != null)
                    {
                        tmpCollection.AddModel(youkuModel);
                    }
                    break;
            }
        }

        /// <summary>
        /// On air means the current UTC time is strictly after the start time; endTime is logged
        /// but not checked. A model that is not a ChannelModel passes null to the time conversion.
        /// </summary>
        private bool isOnAirEPG(BaseModel model)
        {
            // The current time is read once for this log and again for the comparison, so the
            // logged value and the compared value can differ slightly.
            SearchLogger.I("-----time now : " + TimeMgr.GetCurUtcTimestamp());
            SearchLogger.I("-----time sta : " + TimeMgr.ConvertStringToUTCTime((model as ChannelModel)?.startTime));
            SearchLogger.I("-----time end : " + TimeMgr.ConvertStringToUTCTime((model as ChannelModel)?.endTime));
            // The comparison uses the values TimeMgr returns. If startTime is missing or the model
            // is not a ChannelModel, the result depends on how ConvertStringToUTCTime handles
            // null.
            if (TimeMgr.GetCurUtcTimestamp() > TimeMgr.ConvertStringToUTCTime((model as ChannelModel)?.startTime))
            {
                SearchLogger.Log("it's on air, return true");
                return true;
            }
            else
            {
                SearchLogger.Log("it's upcoming, return false");
                return false;
            }
        }

        /// <summary>
        /// Maps a position in domainList to one of eight fixed slot collections, indexes 0 to 7.
        /// Index 10 returns this collection itself. Any other value returns null, including -1 from
        /// IndexOf for an unlisted domain, so domains beyond the eighth get no slot.
        /// </summary>
        public DataCollectionBase GetCollectionInstance(int domainIndex)
        {
            // Every caller in this class checks the result for null before using it.
            SearchLogger.Log("domainIndex : " + domainIndex);
            switch (domainIndex)
            {
                // The slot order is fixed: domainList[0] maps to FirstDomainCollection,
                // domainList[1] to SecondDomainCollection, and so on up to domainList[7] and
                // EightthDomainCollection.
                case 0:
                    return FirstDomainCollection.Instance;
                case 1:
                    return SecondDomainCollection.Instance;
                case 2:
                    return ThirdDomainCollection.Instance;
                case 3:
                    return ForthDomainCollection.Instance;
                case 4:
                    return FifthDomainCollection.Instance;
                case 5:
                    return SixthDomainCollection.Instance;
                case 6:
                    return SeventhDomainCollection.Instance;
                case 7:
                    return EightthDomainCollection.Instance;
                case CommonDefine.ListIndex.TOP_BEST_MATCH_LIST:
                    return Instance;
                // Index 8, index 9 and negative values all land here.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps a paging request path to its domain key. An unknown path returns "", which is not
        /// in domainReqInfos, so ParseEachDomain logs the lookup error and skips the paging update.
        /// </summary>
        public string GetDomainName(string reqUrl)
        {
            // The programs, domains and sentences paths are handled in Parse before this method is
            // called, so they have no case here.
            switch (reqUrl)
            {
                case "searchall/service/v5/umdchannels":
                    return "umd_channel";
                case "searchall/service/v5/umdshows":
                    return "umd_show";
                case "searchall/service/v5/umdmovies":
                    return "umd_movie";
                case "searchall/service/v5/umdsports":
                    return "umd_sport";
                case "searchall/service/v5/apps":
                    return "app";
                case "searchall/service/v5/channels":
                    return "channel";
                case "searchall/service/v5/epgs":
                    return "epg";
                case "searchall/service/v5/vcs":
                    return "vc";
                case "searchall/service/v5/pooqs":
                    return "pooq";
                case "searchall/service/v5/youtubes":
                    return "youtube";
                case "searchall/service/v5/webs":
                    return "web";
                case "searchall/service/v5/vctvods":
                    return "vc_tvod";
                // umd_epg is a paging key only. Add has no umd_epg case, so these results reach
                // their slot only through ParseEachDomain.
                case "searchall/service/v5/umdepgs":
                    return "umd_epg";
                case "searchall/service/v5/cntvs":
                    return "cntv";
                case "searchall/service/v5/pptvs":
                    return "pptv";
                case "searchall/service/v5/imgos":
                    return "imgo";
                case "searchall/service/v5/intertvs":
                    return "intertv";
                case "searchall/service/v5/youkus":
                    return "youku";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Resets every slot, the side lists, the request manager and the keyword for a new search.
        /// The input method goes back to "text"; ParseVoiceData sets it to "voice" again.
        /// </summary>
        public void ClearAllCollection()
        {
            SearchLogger.Log("-----");
            // postBody is cleared in place, not replaced, and only when it exists.
            if (Instance.postBody != null)
            {
                Instance.postBody.Clear();
            }
            Instance.paramListMethod = "text";
            // RequestMgr is cleared together with the collections, so its state starts fresh for
            // the new search as well.
            RequestMgr.Instance.Clear();
            // Resets the best-match collection itself through its base class, before the eight
            // slots are reset.
            Instance.ClearAll();

            // All eight slots are reset whatever the length of domainList. domainList, nameList
            // and domainReqInfos are not cleared here, so domainList carries over to the next
            // search until a server domain list replaces it.
            FirstDomainCollection.Instance.ClearAll();
            SecondDomainCollection.Instance.ClearAll();
            ThirdDomainCollection.Instance.ClearAll();
            ForthDomainCollection.Instance.ClearAll();
            FifthDomainCollection.Instance.ClearAll();
            SixthDomainCollection.Instance.ClearAll();
            SeventhDomainCollection.Instance.ClearAll();
            EightthDomainCollection.Instance.ClearAll();

            // With the keyword emptied, a late response that echoes the old sentence no longer
            // matches and is dropped by ParseBestMatch and ParseEachDomain.
            Instance.inputKeyword = "";

            // The voice text list lives on CommonSearch and is cleared here together with the
            // result lists.
            if (CommonSearch.voiceTouchTextList != null && CommonSearch.voiceTouchTextList.Count > 0)
            {
                CommonSearch.voiceTouchTextList.Clear();
            }
            if (umdShowAndMoiveList != null && umdShowAndMoiveList.Count > 0)
            {
                SearchLogger.Log("Clear umdShowAndMoiveList");
                umdShowAndMoiveList.Clear();
            }
            if (epgAndVCList != null && epgAndVCList.Count > 0)
            {
                SearchLogger.Log("Clear epgAndVCList");
                epgAndVCList.Clear();
            }
        }

        /// <summary>
        /// Dispatches on the request path. The store app gets its app results through the
        /// best-match path, and "sentences" responses are ignored.
        /// </summary>
        public override void Parse(JsonData restValue)
        {
            // A missing reqUrl makes ToString run on null and throw to the caller.
            string reqUrl = restValue.GetValue("reqUrl").ToString();
            SearchLogger.Log("restValue reqUrl : " + reqUrl);
            // The programs path, and the apps path for the store app, run through ParseBestMatch.
            // That rebuilds domainList routing and domainReqInfos instead of updating one domain's
            // page.
            if (reqUrl == "searchall/service/v5/programs" || (CommonSearch.callerID == TVStatusGetter.Instance.GetStoreAppName() && reqUrl == "searchall/service/v5/apps"))
            {
                // The begin and end annotations on channel 1017 bracket the parse for profiling.
                // The end call is not in a finally block, so an exception that leaves the parse
                // skips it.
                Interop.Streamline.AnnotateChannelColor(1017u, Interop.Streamline.AnnotateColor.Blue, "begain to parse best match data");
                ParseBestMatch(restValue);
                Interop.Streamline.AnnotateChannelEnd(1017u);
            }
            else if (reqUrl == "searchall/service/v5/domains")
            {
                Interop.Streamline.AnnotateChannelColor(1017u, Interop.Streamline.AnnotateColor.Blue, "begain to parse domain list data");
                ParseDomainList(restValue);
                Interop.Streamline.AnnotateChannelEnd(1017u);
            }
            else if (reqUrl == "searchall/service/v5/sentences")
            {
                return;
            }
            else
            {
                // An unknown path gives an empty domain name here. ParseEachDomain then still adds
                // the items through AddDomain, but no paging entry changes.
                ParseEachDomain(restValue, GetDomainName(reqUrl));
            }
        }

        public void ParseVoiceData(JsonData data)
        {
            Instance.paramListMethod = "voice";
            // restValue is null here, so HasServerNetworkError returns false and the status is
            // never checked. The sentence check and parseLocker in ParseBestMatch are also
            // bypassed.
            ParseFirstLineData(data, null);
        }

        /// <summary>
        /// The empty task only lets the triggers run on the UI scheduler after the current work. A
        /// voice-assistant search gets the spoken no-result reply instead of the error popup.
        /// </summary>
        private void SendNoResultErrorEvent(string status)
        {
            Task.Factory.StartNew(() =>
            {
                SearchLogger.Log("parse data finish");
            }).ContinueWith(t =>
            {
                // The entry point and path-rule ID are read inside the continuation, so the values
                // they hold when it runs are the ones that decide the branch below.
                SearchLogger.Log("enterPoint : " + MainView.mainViewData.enterPoint + ", pathruleID : " + PathRuleCallback.pathruleID);
                // The no-results event is always raised first. Only after it does the code choose
                // between the spoken reply and the server-error popup carrying the status text.
                EventMediator.Trigger(CommonDefine.Event.SHOW_NO_RESULTS, null);

                if (MainView.mainViewData.enterPoint == "bixby_search")
                {
                    ShowNLGNoResult();
                }
                else
                {
                    EventMediator.Trigger(CommonDefine.Event.SHOW_SERVER_ERROR_POPUP, status);
                }
            }, UITaskSchedulerService.Instance.GetUITaskScheduler());
        }

        /// <summary>
        /// Same scheduling as SendNoResultErrorEvent, but a normal search gets only the no-results
        /// screen and no error popup.
        /// </summary>
        private void SendNoResultEvent()
        {
            Task.Factory.StartNew(() =>
            {
                SearchLogger.Log("parse data finish");
            }).ContinueWith(t =>
            {
                SearchLogger.Log("enterPoint : " + MainView.mainViewData.enterPoint + ", pathruleID : " + PathRuleCallback.pathruleID);
                EventMediator.Trigger(CommonDefine.Event.SHOW_NO_RESULTS, null);
                if (MainView.mainViewData.enterPoint == "bixby_search")
                {
                    ShowNLGNoResult();
                }
            }, UITaskSchedulerService.Instance.GetUITaskScheduler());
        }

        /// <summary>
        /// Only the two path rules shown get a reply; any other rule gets only the no-result
        /// screen.
        /// </summary>
        private void ShowNLGNoResult()
        {
            if (PathRuleCallback.pathruleID == "TVSearchAll_1")
            {
                SearchLogger.Log("bixby NLG TVSearchAll_1 : There is no search result. Try search another keyword.");
                // Builds the reply parameter with value "No". SendSuccessEvent sends the same
                // three keys with "Yes", so this value marks whether the keyword gave results.
                JsonData data = new JsonData
                {
                    ["paramName"] = "Searchkeyword",
                    ["paramAttr"] = "Valid",
                    ["paramAttrValue"] = "No"
                };
                EventMediator.Trigger(CommonDefine.Event.PROCESS_BIXBY_NLG, data);
            }
            else if (PathRuleCallback.pathruleID == "TVSearchAll_19")
            {
                SearchLogger.Log("send no result event to chooser");
                // The chooser view gets the text "no result" here. On success SendSuccessEvent
                // passes null instead.
                EventMediator.Trigger(CommonDefine.Event.SHOW_CHOOSER_VIEW, "no result");
            }
        }

        /// <summary>
        /// Both voice-assistant rules and the normal path run on the UI scheduler. The chooser rule
        /// opens the chooser view instead of the best-match results.
        /// </summary>
        private void SendSuccessEvent()
        {
            Task.Factory.StartNew(() =>
            {
                SearchLogger.Log("parse data finish");
            }).ContinueWith(t =>
            {
                SearchLogger.Log("-----trigger event to show search result");
                if (MainView.mainViewData.enterPoint == "bixby_search" && PathRuleCallback.pathruleID == "TVSearchAll_19")
                {
                    SearchLogger.Log("Show chooser view");
                    // performanceText is optional. A timestamped entry is added only when the list
                    // exists.
                    if (CommonSearch.performanceText != null)
                    {
                        CommonSearch.performanceText.Add("[" + TimeMgr.GetCurUtcTimeMillisecond() + "] Parse Chooser data finished");
                    }
                    EventMediator.Trigger(CommonDefine.Event.SHOW_CHOOSER_VIEW, null);
                }
                else if (MainView.mainViewData.enterPoint == "bixby_search" && PathRuleCallback.pathruleID == "TVSearchAll_1")
                {
                    // The best-match results event is raised before the spoken reply, so the
                    // results screen is started first.
                    EventMediator.Trigger(CommonDefine.Event.PARSE_SUCCESS_BEST_MATCH_RESULTS, null);
                    SearchLogger.Log("bixby NLG TVSearchAll_1: Here is search results.");
                    JsonData data = new JsonData
                    {
                        ["paramName"] = "Searchkeyword",
                        ["paramAttr"] = "Valid",
                        ["paramAttrValue"] = "Yes"
                    };
                    EventMediator.Trigger(CommonDefine.Event.PROCESS_BIXBY_NLG, data);
                }
                else
                {
                    EventMediator.Trigger(CommonDefine.Event.PARSE_SUCCESS_BEST_MATCH_RESULTS, null);
                }
            }, UITaskSchedulerService.Instance.GetUITaskScheduler());
        }
        /// <summary>
        /// domainIndex comes from IndexOf and may be -1, in which case the logged indexer on
        /// domainList throws inside the continuation.
        /// </summary>
        private void SendDomainResultsEvent(int domainIndex)
        {
            Task.Factory.StartNew(() =>
            {
                SearchLogger.Log("parse domain finish");
            }).ContinueWith(t =>
            {
                // This line reads domainList by index inside the continuation, so it sees
                // domainList as it is when the continuation runs.
                SearchLogger.Log("----- domainList[domainIndex] : " + domainList[domainIndex]);
                // The event argument is the domainList position, which is also the slot number
                // that GetCollectionInstance uses.
                EventMediator.Trigger(CommonDefine.Event.UPDATE_DOMAIN_LISTS, domainIndex);
            }, UITaskSchedulerService.Instance.GetUITaskScheduler());
        }

        private void ParseDomainList(JsonData restValue)
        {
            // There is no keyword check here, unlike the result parsers, so a domain list from any
            // request is staged.
            JsonData data = restValue.GetValue("data");
            if (data == null)
            {
                SearchLogger.Log("----- error !!! data == null");
                // A missing data or rsp block asks for the domain list again with the retry count
                // increased by one. A bad "domains" block below does not retry.
                instance.RequestDomainList(instance.domainReqCnt + 1);
                return;
            }

            // The retry is sent through the static instance, and the retry count comes from
            // instance.domainReqCnt.
            JsonData rsp = data.GetValue("rsp");
            if (rsp == null)
            {
                SearchLogger.Log("----- error !!! rsp == null");
                instance.RequestDomainList(instance.domainReqCnt + 1);
                return;
            }

            // A missing or non-array domains block returns without clearing, so the lists staged
            // earlier stay in place.
            JsonData serverDomains = rsp.GetValue("domains");
            if (serverDomains == null || !serverDomains.IsArray)
            {
                SearchLogger.Log("-----domains error");
                return;
            }

            // Both lists are rebuilt together. A string entry adds a domain but no name, so
            // nameList can be shorter than serverDomainList and is not index-aligned with it.
            serverDomainList.Clear();
            nameList.Clear();
            try
            {
                SearchLogger.Log("domains : " + serverDomains.ToString());
                // Entries may be plain strings or objects with "domain" and an optional "name". An
                // object without "domain" is skipped without a log line. An empty array leaves
                // serverDomainList empty, so the next best-match parse keeps the current
                // domainList.
                foreach (JsonData item in serverDomains)
                {
                    if (item.IsString)
                    {
                        SearchLogger.Log("added domain : " + item);
                        serverDomainList.Add(item.ToString());
                    }
                    else if (item.IsObject)
                    {
                        if (item.ContainsKey("domain"))
                        {
                            SearchLogger.Log("added domain : " + item["domain"]);
                            serverDomainList.Add(item["domain"].ToString());
                            string name = "";
                            if (item.ContainsKey("name"))
                            {
                                SearchLogger.Log("name : " + item["name"]);
                                name = item["name"].ToString();
                            }
                            // A name is added only for object entries, and it is "" when the entry
                            // has no "name".
                            nameList.Add(name);
                        }
                    }
                    else
                    {
                        SearchLogger.Log("-----server doamin error, please check here");
                    }
                }
            }
            catch (Exception e)
            {
                // An exception part-way through keeps the entries added so far, so the staged list
                // can be partial.
                SearchLogger.Log("error : " + e);
            }
        }

        private void ParseBestMatch(JsonData restValue)
        {
            // When userData or its sentence is missing, the keyword check is skipped and the
            // response is parsed whatever search it belongs to.
            if (restValue["userData"] != null && restValue["userData"]["sentence"] != null)
            {
                string server_inputSentence = restValue["userData"]["sentence"].ToString();
                SearchLogger.Log("-----current inputKeyword [" + inputKeyword + "]");
                SearchLogger.Log("-----server inputKeyword [" + server_inputSentence + "]");
                // Drops a response whose echoed sentence differs from the current keyword, so a
                // late reply to an older search cannot overwrite newer results.
                if (server_inputSentence != inputKeyword)
                {
                    return;
                }
            }
            else
            {
                SearchLogger.Log("-----search helper didn't return userdata for us , need check by search helper");
            }

            // A missing data block reports no results directly, and the HTTP status is not looked
            // at.
            JsonData data = restValue.GetValue("data");
            if (data == null)
            {
                SearchLogger.Log("-----data error");
                SendNoResultEvent();
            }
            else
            {
                try
                {
                    // Keeps two best-match responses from being parsed into the shared lists at
                    // the same time.
                    lock (parseLocker)
                    {
                        SearchLogger.Log("-----before parse first line data");
                        // restValue is passed on so that ParseFirstLineData can check the HTTP
                        // status.
                        ParseFirstLineData(data, restValue);
                        SearchLogger.Log("-----end parse first line data");
                    }
                }
                catch (Exception e)
                {
                    // Items added before the exception stay in the collections, and no success or
                    // no-result event is sent.
                    SearchLogger.Log("error : " + e);
                    global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Returns true only after it has already raised the error event, so callers just stop
        /// parsing.
        /// </summary>
        private bool HasServerNetworkError(JsonData restValue)
        {
            // A null restValue comes from ParseVoiceData and is treated as having no network
            // error.
            if (restValue == null)
            {
                SearchLogger.Log("");
                return false;
            }

            JsonData status = restValue.GetValue("status");
            // A status other than 200 is reported as a server error and stops the parse. A missing
            // status counts as success.
            if (status != null && (int)status != 200)
            {
                SearchLogger.Log("status error[" + status + "]");
                SendNoResultErrorEvent(status.ToString());
                return true;
            }

            return false;
        }

        private void ParseFirstLineData(JsonData data, JsonData restValue)
        {
            // A domain list received from the server replaces the current domainList, but only
            // once. serverDomainList is emptied right after the copy, so the next parse keeps this
            // order unless a new domain list arrives first.
            if (serverDomainList.Count > 0)
            {
                domainList.Clear();
                foreach (string item in serverDomainList)
                {
                    domainList.Add(item);
                }
                serverDomainList.Clear();
            }

            // This runs after the domainList copy, so even a failed response applies a staged
            // server domain list.
            JsonData rsp = data.GetValue("rsp");
            if (rsp == null)
            {
                SearchLogger.Log("-----rsp error");
                // A missing rsp becomes a server error if the HTTP status is bad, and a plain
                // no-result notice otherwise.
                if (!HasServerNetworkError(restValue))
                {
                    SendNoResultEvent();
                }
            }
            else if (rsp["stat"] != null && rsp["stat"].ToString() == "fail")
            {
                if (rsp["err"] != null && rsp["err"]["code"] != null)
                {
                    SendNoResultErrorEvent(rsp["err"]["code"].ToString());
                }
            }
            else
            {
                // The HTTP status is checked only once rsp is known to be present and not failed.
                if (HasServerNetworkError(restValue))
                {
                    return;
                }

                // tvcontent must be a JSON array. Any other shape, or a missing value, is reported
                // as no results.
                JsonData jsonData = rsp.GetValue("tvcontent");
                if (jsonData == null || !jsonData.IsArray)
                {
                    SearchLogger.Log("-----tvcontent error");
                    SendNoResultEvent();
                }
                else
                {
                    SearchLogger.Log("-----tvcontent: " + jsonData.Count);
                    // The counters are reset only on this path, so they count items of this
                    // response alone.
                    channelItemCount = 0;
                    epgItemCount = 0;
                    umdChannelItemCount = 0;
                    // Without a server domain list, domainList is built from the items' own
                    // "domain" arrays, in first-seen order with duplicates skipped. An item with
                    // no "domain" makes domainArray null, which throws here.
                    if (domainList.Count <= 0)
                    {
                        SearchLogger.Log("server did not return domian list yet");
                        foreach (JsonData item in jsonData)
                        {
                            // domainArray is read by index below, so the fallback expects every
                            // item to carry a "domain" array.
                            JsonData domainArray = item.GetValue("domain");
                            SearchLogger.Log("item domain length : " + domainArray.Count);
                            for (int i = 0; i < domainArray.Count; i++)
                            {
                                if (!domainList.Contains(domainArray[i].ToString()))
                                {
                                    domainList.Add(domainArray[i].ToString());
                                }
                            }
                        }
                        SearchLogger.Log("domainList length : " + domainList.Count);
                        for (int i = 0; i < domainList.Count; i++)
                        {
                            SearchLogger.Log("temp domain : " + domainList[i]);
                        }
                    }

                    // Channel 1018 is annotated in two phases, item parsing and paging setup. Each
                    // phase is closed before the next one starts.
                    Interop.Streamline.AnnotateChannelColor(1018u, Interop.Streamline.AnnotateColor.Green, "parse all item data");
                    // Add must run after domainList is settled, because every item is routed by
                    // its index in domainList.
                    foreach (JsonData item in jsonData)
                    {
                        Add(item);
                    }

                    string countryCode = TVStatusGetter.Instance.GetCountrycode();
                    // Adds a synthetic web result holding the keyword as its link, but only when a
                    // web slot exists and is still empty, the keyword parses as a URL, and the
                    // country code is neither "US" nor "CN".
                    if (GetCollectionInstance(domainList.IndexOf("web")) != null && GetCollectionInstance(domainList.IndexOf("web")).ModelSize == 0
                        && FunctionProvider.Instance.IsUrl(inputKeyword) && countryCode != "US" && countryCode != "CN")
                    {
                        SearchLogger.Log("-----add web item for url");
                        // The synthetic item has the fields Add reads for web: a one-entry domain
                        // array, type "web" and web_info.web_link. Going through Add puts it into
                        // this collection and into the web slot.
                        JsonData item = new JsonData();
                        JsonData domain = new JsonData();
                        domain.SetJsonType(JsonType.Array);
                        domain.Add("web");
                        item["domain"] = domain;
                        item["type"] = "web";
                        JsonData webInfo = new JsonData
                        {
                            ["web_link"] = inputKeyword
                        };
                        item["web_info"] = webInfo;
                        Add(item);
                    }
                    Interop.Streamline.AnnotateChannelEnd(1018u);

                    Interop.Streamline.AnnotateChannelColor(1018u, Interop.Streamline.AnnotateColor.Green, "prepare page navigation data");
                    // The paging state is rebuilt from scratch on every best-match parse, so keys
                    // for domains that are no longer listed disappear.
                    domainReqInfos.Clear();
                    // One value is reused for every domain, and each field is set again before
                    // each Add, so no field carries over from the previous domain.
                    DomainReqInfo tmpInfo = default(DomainReqInfo);
                    SearchLogger.Log("-----domainList.Count : " + domainList.Count);
                    for (int i = 0; i < domainList.Count; i++)
                    {
                        // A domain counts as possibly having more pages only when its collection
                        // already holds 20 or more models; an unmapped index (null collection) is
                        // always marked as the last page. For example, 19 items gives isLastPage =
                        // true and 20 gives false.
                        if (GetCollectionInstance(i) == null || GetCollectionInstance(i).ModelSize < 20)
                        {
                            tmpInfo.isLastPage = true;
                        }
                        else
                        {
                            tmpInfo.isLastPage = false;
                        }
                        // Every domain starts at page "1" with index 0. The page numbers are kept
                        // as strings.
                        tmpInfo.requestedPageNum = "1";
                        tmpInfo.curIndexForReq = 0;
                        tmpInfo.curPageForReq = "1";
                        // Dictionary.Add throws on a duplicate key, so domainList must not hold
                        // the same domain twice.
                        domainReqInfos.Add(domainList[i], tmpInfo);
                        // These logs read the entry back from the dictionary, so they show what
                        // was stored, not tmpInfo itself.
                        SearchLogger.I("-----[" + domainList[i] + "]tmpInfo.isLastPage : " + domainReqInfos[domainList[i]].isLastPage);
                        SearchLogger.I("-----[" + domainList[i] + "]tmpInfo.requestedPageNum : " + domainReqInfos[domainList[i]].requestedPageNum);
                        SearchLogger.I("-----[" + domainList[i] + "]tmpInfo.curIndexForReq : " + domainReqInfos[domainList[i]].curIndexForReq);
                        SearchLogger.I("-----[" + domainList[i] + "]tmpInfo.curPageForReq : " + domainReqInfos[domainList[i]].curPageForReq);
                    }

                    // Channel, epg and umd_channel items are counted before the tunability check,
                    // so untunable items still count here. For example, if 20 channel items arrive
                    // and only 15 are tunable, the collection holds 15, which is below 20, but
                    // paging stays open because the raw count is 20.
                    if (channelItemCount >= 20 && domainReqInfos.ContainsKey("channel"))
                    {
                        // Skipped when "channel" is not in domainList, because domainReqInfos
                        // only has keys for domainList entries.
                        tmpInfo = domainReqInfos["channel"];
                        tmpInfo.isLastPage = false;
                        domainReqInfos["channel"] = tmpInfo;
                        SearchLogger.I("-----[channel]tmpInfo.isLastPage : " + domainReqInfos["channel"].isLastPage);
                    }

                    if (epgItemCount >= 20 && domainReqInfos.ContainsKey("epg"))
                    {
                        // Skipped when "epg" is not one of the domainList entries, as with channel.
                        tmpInfo = domainReqInfos["epg"];
                        tmpInfo.isLastPage = false;
                        domainReqInfos["epg"] = tmpInfo;
                        SearchLogger.I("-----[epg]tmpInfo.isLastPage : " + domainReqInfos["epg"].isLastPage);
                    }

                    if (umdChannelItemCount >= 20 && domainReqInfos.ContainsKey("umd_channel"))
                    {
                        // Skipped when "umd_channel" is not one of the domainList entries, as with
                        // channel.
                        tmpInfo = domainReqInfos["umd_channel"];
                        tmpInfo.isLastPage = false;
                        domainReqInfos["umd_channel"] = tmpInfo;
                        SearchLogger.I("-----[umd_channel]tmpInfo.isLastPage : " + domainReqInfos["umd_channel"].isLastPage);
                    }
                    Interop.Streamline.AnnotateChannelEnd(1018u);

                    // Reached even when tvcontent was an empty array, so an empty result set is
                    // still reported as a success.
                    SendSuccessEvent();
                }
            }
        }

        private void ParseEachDomain(JsonData restValue, string domainName)
        {
            // Same keyword check as ParseBestMatch: a page for an older search is dropped when its
            // sentence differs from inputKeyword.
            if (restValue["userData"] != null && restValue["userData"]["sentence"] != null)
            {
                string server_inputSentence = restValue["userData"]["sentence"].ToString();
                SearchLogger.Log("-----current inputKeyword [" + inputKeyword + "]");
                SearchLogger.Log("-----server inputKeyword [" + server_inputSentence + "]");
                if (server_inputSentence != inputKeyword)
                {
                    SearchLogger.Log("----- error, no need to parse");
                    return;
                }
            }
            else
            {
                SearchLogger.Log("-----search helper didn't return userdata for us , need check by search helper");
            }

            // Every failure in this method only logs. No UI event is raised, unlike on the
            // best-match path.
            JsonData data = restValue.GetValue("data");
            if (data == null)
            {
                SearchLogger.Log("-----data error");
            }
            else if (data.IsString)
            {
                SearchLogger.Log("-----data error");
            }
            else
            {
                JsonData rsp = data.GetValue("rsp");
                if (rsp == null)
                {
                    SearchLogger.Log("-----rsp error");
                }
                else if (rsp["stat"] != null && rsp["stat"].ToString() == "fail")
                {
                    SearchLogger.Log("-----stat fail");
                }
                else
                {
                    JsonData status = restValue.GetValue("status");
                    // Unlike the best-match path, a bad status here only logs and sends no event.
                    if (status != null && (int)status != 200)
                    {
                        SearchLogger.Log("-----status error[" + status + "]");
                        return;
                    }

                    JsonData jsonData = rsp.GetValue("tvcontent");
                    if (jsonData == null || !jsonData.IsArray)
                    {
                        SearchLogger.Log("-----tvcontent error");
                    }
                    else
                    {
                        try
                        {
                            SearchLogger.Log("----- domainName : " + domainName);
                            // A domain key that is not present throws. The exception is caught, so
                            // the items are still added, but the paging state stays unchanged.
                            DomainReqInfo tmpInfo = domainReqInfos[domainName];

                            JsonData page = rsp.GetValue("page");
                            // The page that was requested now becomes the current page. isLastPage
                            // stays open only when the server returns last_page as false
                            // explicitly; a missing page block closes paging.
                            tmpInfo.curPageForReq = tmpInfo.requestedPageNum;
                            // bool.Parse accepts the text of a JSON boolean. Other text throws and
                            // is caught below before the write-back, so the stored entry stays as
                            // it was. Example: with requestedPageNum "2" and last_page false, the
                            // entry becomes curPageForReq "2" and isLastPage false.
                            if (page != null && page["last_page"] != null && !bool.Parse(page["last_page"].ToString()))
                            {

                                tmpInfo.isLastPage = false;
                            }
                            else
                            {
                                tmpInfo.isLastPage = true;
                            }

                            // Only this write-back changes the stored entry, so any step above
                            // that throws leaves the stored paging state as it was.
                            domainReqInfos[domainName] = tmpInfo;
                            SearchLogger.I("-----tmpInfo.isLastPage : " + domainReqInfos[domainName].isLastPage);
                            SearchLogger.I("-----tmpInfo.requestedPageNum : " + domainReqInfos[domainName].requestedPageNum);
                            SearchLogger.I("-----tmpInfo.curIndexForReq : " + domainReqInfos[domainName].curIndexForReq);
                            SearchLogger.I("-----tmpInfo.curPageForReq : " + domainReqInfos[domainName].curPageForReq);
                        }
                        catch (Exception e)
                        {
                            SearchLogger.Log("error : " + e);
                        }


                        SearchLogger.Log("-----tvcontent: " + jsonData.Count);
                        // umd_epg items do not go through AddDomain and are always added as
                        // ProgramModel to the umd_epg slot.
                        if (domainName == "umd_epg")
                        {
                            foreach (JsonData item in jsonData)
                            {
                                ProgramModel programModel = new ProgramModel(item);

                                // The umd_epg slot is looked up again for each item. If umd_epg is
                                // not in domainList, the page is dropped.
                                DataCollectionBase tmpCollection = GetCollectionInstance(domainList.IndexOf("umd_epg"));
                                if (tmpCollection != null)
                                {
                                    tmpCollection.AddModel(programModel);
                                }

                            }
                        }
                        else
                        {
                            foreach (JsonData item in jsonData)
                            {
                                AddDomain(item);
                            }
                        }
                        // Sent after every tvcontent page, even an empty one. If domainName is not
                        // in domainList, the index is -1.
                        SendDomainResultsEvent(domainList.IndexOf(domainName));
                    }
                }
            }
        }
    }
}
