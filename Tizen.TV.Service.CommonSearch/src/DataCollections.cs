/*
 * Gives each of eight search domains its own result store and keeps the user's recent search
 * keywords. Each of the eight DataCollectionBase subclasses has one shared instance, reached
 * through Instance, so the full-search view model and any other reader see the same per-domain
 * data. DomainReqInfo only holds four paging values. HistoryKeywordCollection keeps keywords in
 * memory as JSON objects with Name and timestamp, newest first, and saves them through
 * SearchStorage under the history_keywords key. The usual order is ReadHistoryKeywords once to
 * load, AddHistoryKeyword for each search, then WriteHistoryKeywords to save.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.SAF;
using LitJson;

namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// The eight collection classes differ only in their type, which keeps each domain's results in
    /// a separate store; the static field is built the first time the type is used, and that object
    /// is the one FullSearchViewModel reads through Instance.
    /// </summary>
    internal class FirstDomainCollection : DataCollectionBase
    {
        private static readonly FirstDomainCollection instance = new FirstDomainCollection();

        public FirstDomainCollection() : base()
        {
        }

        public static FirstDomainCollection Instance
        {
            get
            {
                return instance;
            }
        }
    }

    internal class SecondDomainCollection : DataCollectionBase
    {

        private static readonly SecondDomainCollection instance = new SecondDomainCollection();

        public SecondDomainCollection() : base()
        {

        }

        public static SecondDomainCollection Instance
        {
            get
            {
                return instance;
            }
        }
    }

    internal class ThirdDomainCollection : DataCollectionBase
    {

        private static readonly ThirdDomainCollection instance = new ThirdDomainCollection();

        public ThirdDomainCollection() : base()
        {

        }

        public static ThirdDomainCollection Instance
        {
            get
            {
                return instance;
            }
        }
    }

    internal class ForthDomainCollection : DataCollectionBase
    {

        private static readonly ForthDomainCollection instance = new ForthDomainCollection();

        public ForthDomainCollection() : base()
        {

        }

        public static ForthDomainCollection Instance
        {
            get
            {
                return instance;
            }
        }
    }

    internal class FifthDomainCollection : DataCollectionBase
    {

        private static readonly FifthDomainCollection instance = new FifthDomainCollection();

        public FifthDomainCollection() : base()
        {

        }

        public static FifthDomainCollection Instance
        {
            get
            {
                return instance;
            }
        }
    }

    internal class SixthDomainCollection : DataCollectionBase
    {

        private static readonly SixthDomainCollection instance = new SixthDomainCollection();

        public SixthDomainCollection() : base()
        {

        }

        public static SixthDomainCollection Instance
        {
            get
            {
                return instance;
            }
        }
    }

    internal class SeventhDomainCollection : DataCollectionBase
    {

        private static readonly SeventhDomainCollection instance = new SeventhDomainCollection();

        public SeventhDomainCollection() : base()
        {

        }

        public static SeventhDomainCollection Instance
        {
            get
            {
                return instance;
            }
        }
    }

    internal class EightthDomainCollection : DataCollectionBase
    {

        private static readonly EightthDomainCollection instance = new EightthDomainCollection();

        public EightthDomainCollection() : base()
        {

        }

        public static EightthDomainCollection Instance
        {
            get
            {
                return instance;
            }
        }
    }

    /// <summary>
    /// Plain holder for four paging values with no logic of its own; as a struct it is copied on
    /// assignment, so changing a copy leaves the caller's value as it was.
    /// </summary>
    public struct DomainReqInfo
    {
        public bool isLastPage;
        public int curIndexForReq;
        public string curPageForReq;
        public string requestedPageNum;

        public DomainReqInfo (bool isLastPage, int curIndexForReq, string curPageForReq, string requestedPageNum)
        {
            this.isLastPage = isLastPage;
            this.curPageForReq = curPageForReq;
            this.curIndexForReq = curIndexForReq;
            this.requestedPageNum = requestedPageNum;
        }
    }

    internal class HistoryKeywordCollection
    {
        /// <summary>
        /// Cap on how many keywords GetHistoryKeywords returns and WriteHistoryKeywords saves; with
        /// 9 keywords in memory, only the newest 7 (indices 0 to 6) go out, while the in-memory
        /// list itself is never trimmed.
        /// </summary>
        private const int HIS_MAX = 7;

        private static readonly HistoryKeywordCollection instance = new HistoryKeywordCollection();

        /// <summary>
        /// Each element is a JSON object with string members Name and timestamp; index 0 is the
        /// keyword added most recently.
        /// </summary>
        private List<JsonData> hiskeyArray = new List<JsonData>();

        public HistoryKeywordCollection()
        {
            SearchLogger.Log ("");
        }

        public static HistoryKeywordCollection Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Appends what is stored to what is already in memory rather than replacing it. An empty
        /// stored string, a non-array value or an empty array adds nothing; any exception, from
        /// parsing or from reading the logged members, is caught and logged, and entries added
        /// before it stay in the list.
        /// </summary>
        public void ReadHistoryKeywords()
        {
            try
            {
                string value = SearchStorage.Instance.GetItem("history_keywords");
                SearchLogger.Log ("history_keywords read out : " + value);
                if (value == "")
                    return;

                JsonData data = JsonHelper.ParseJson(value);
                if (data.IsArray == true && data.Count > 0)
                {
                    foreach (JsonData handle in data)
                    {
                        this.hiskeyArray.Add(handle);
                        SearchLogger.Log ("history keyword: " + handle["Name"].ToString() + ", timestamp: " + handle["timestamp"].ToString ());
                    }
                }
            }
            catch (Exception e)
            {
                SearchLogger.Log ("error[" + e.Message +"]");
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception (e);
            }
        }

        /// <summary>
        /// Saves at most HIS_MAX entries, in list order, as a JSON array; an empty list is stored
        /// as the empty string, which ReadHistoryKeywords treats as nothing stored.
        /// </summary>
        public void WriteHistoryKeywords()
        {
            string value = "";
            if (hiskeyArray.Count > 0)
            {
                JsonData keyData = new JsonData();
                keyData.SetJsonType(JsonType.Array);
                int count = (hiskeyArray.Count > HIS_MAX) ? HIS_MAX : hiskeyArray.Count;
                for (int i = 0; i < count; i++)
                {
                    keyData.Add(hiskeyArray[i]);
                }
                value = JsonHelper.Convert2Json<JsonData>(keyData);
            }

            SearchLogger.Log ("storage set item");
            SearchStorage.Instance.SetItem("history_keywords", value);
        }

        /// <summary>
        /// Returns a new list on each call with the Name of up to HIS_MAX entries, newest first.
        /// </summary>
        public List<string> GetHistoryKeywords()
        {
            List<string> hisArray = new List<string>();
            int count = (hiskeyArray.Count > HIS_MAX) ? HIS_MAX : hiskeyArray.Count;
            for (int i = 0; i < count;i++)
            {
                hisArray.Add(hiskeyArray[i]["Name"].ToString());
            }

            return hisArray;
        }

        /// <summary>
        /// Matching ignores case: adding "News" while "news" is stored removes the old entry and
        /// puts "News" at index 0 with a fresh UTC timestamp. keyword must not be null, because
        /// ToLower runs outside the try block.
        /// </summary>
        public void AddHistoryKeyword(string keyword)
        {
            foreach (JsonData data in hiskeyArray)
            {
                if (keyword.ToLower() == data["Name"].ToString().ToLower())
                {
                    hiskeyArray.Remove(data);
                    // Leaving the loop right after Remove is needed, because a List enumerator
                    // throws on its next step once the list has changed; this also means at most
                    // one match is removed.
                    break;
                }
            }

            try
            {
                long lTime = TimeMgr.GetCurUtcTimestamp();
                JsonData value = new JsonData();
                value["Name"] = keyword;
                value["timestamp"] = lTime.ToString();
                // Inserting at the front keeps newest first, so the HIS_MAX cap always keeps the
                // most recent keywords.
                hiskeyArray.Insert(0, value);
            }
            catch (Exception e)
            {
                SearchLogger.Log("got exception error : " + e.Message);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception (e);
            }
        }

        /// <summary>
        /// Persists the empty state at once, so the stored value becomes the empty string.
        /// </summary>
        public void ClearAllHistoryKeyword()
        {
            hiskeyArray.Clear ();
            WriteHistoryKeywords ();
        }
    }
}
