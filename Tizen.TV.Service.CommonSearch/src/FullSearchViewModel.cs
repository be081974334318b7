/*
 * Feeds the full search screen with a no-result hint and nine result lists: one best-match list
 * and one list for each domain collection. Each setter passes the backing field, the new value and
 * the property name to SetProperty from ViewModelBase. The constructor builds the hint from the
 * country code and subscribes to PARSE_SUCCESS_BEST_MATCH_RESULTS. When that event fires,
 * OnBestMatchDataReady copies data out of FullSearchCollection and the eight domain singletons,
 * and only then triggers SHOW_BEST_MATCH_RESULTS, so the view reads lists that are already set.
 */
using System.Collections.Generic;
using Tizen.TV.Service.SAF;
using SearchTextResources.TextResources;

namespace Tizen.TV.Service.CommonSearch
{
    internal class FullSearchViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts empty and is replaced in the constructor before any event can arrive.
        /// </summary>
        private string noResultHintText= "";

        public string NoResultText
        {
            get
            {
                return this.noResultHintText;
            }
            set
            {
                //search result does not exist
                this.SetProperty<string>(ref this.noResultHintText, value, "NoResultText");
            }
        }

        /// <summary>
        /// This list and the eight domain lists below stay null until OnBestMatchDataReady first
        /// runs, so anything bound to them must cope with null before then.
        /// </summary>
        private List<object> bestMatchDataList = null;

        public List<object> BestMatchDataList
        {
            get
            {
                return this.bestMatchDataList;
            }
            set
            {
                this.SetProperty<List<object>>(ref this.bestMatchDataList, value, "BestMatchDataList");
            }
        }

        private List<object> firstDataList = null;

        public List<object> FirstDataList
        {
            get
            {
                return this.firstDataList;
            }
            set
            {
                this.SetProperty<List<object>>(ref this.firstDataList, value, "FirstDataList");
            }
        }

        private List<object> secondDataList = null;

        public List<object> SecondDataList
        {
            get
            {
                return this.secondDataList;
            }
            set
            {
                this.SetProperty<List<object>>(ref this.secondDataList, value, "SecondDataList");
            }
        }

        private List<object> thirdDataList = null;

        public List<object> ThirdDataList
        {
            get
            {
                return this.thirdDataList;
            }
            set
            {
                this.SetProperty<List<object>>(ref this.thirdDataList, value, "ThirdDataList");
            }
        }

        private List<object> forthDataList = null;

        public List<object> ForthDataList
        {
            get
            {
                return this.forthDataList;
            }
            set
            {
                this.SetProperty<List<object>>(ref this.forthDataList, value, "ForthDataList");
            }
        }

        private List<object> fifthDataList = null;

        public List<object> FifthDataList
        {
            get
            {
                return this.fifthDataList;
            }
            set
            {
                this.SetProperty<List<object>>(ref this.fifthDataList, value, "FifthDataList");
            }
        }

        private List<object> sixthDataList = null;

        public List<object> SixthDataList
        {
            get
            {
                return this.sixthDataList;
            }
            set
            {
                this.SetProperty<List<object>>(ref this.sixthDataList, value, "SixthDataList");
            }
        }

        private List<object> seventhDataList = null;

        public List<object> SeventhDataList
        {
            get
            {
                return this.seventhDataList;
            }
            set
            {
                this.SetProperty<List<object>>(ref this.seventhDataList, value, "SeventhDataList");
            }
        }

        private List<object> eighthDataList = null;
        public List<object> EighthDataList
        {
            get
            {
                return this.eighthDataList;
            }
            set
            {
                this.SetProperty<List<object>>(ref this.eighthDataList, value, "EighthDataList");
            }
        }

        /// <summary>
        /// The two resource strings are joined with no separator, so any spacing must come from the
        /// resources themselves.
        /// </summary>
        public FullSearchViewModel() : base(null)
        {
            SearchLogger.Log("-----");

            string ctCode = TVStatusGetter.Instance.GetCountrycode();
            string strNoResult = TextResources.Resources.COM_TV_SID_HOTEL_NO_SEARCH_RESULTS_FOUND;
            // The exact code "US" selects the movie/program/channel/app hint; every other value,
            // including an empty one, gets the enter-other-keywords hint.
            if (ctCode == "US")
            {
                strNoResult += TextResources.Resources.COM_SID_SEARCHING_MOVIE_PROGRAM_CH_APP;
            }
            else
            {
                strNoResult += TextResources.Resources.TV_SID_ENTER_OTHER_SEARCH_KEYWORKDS;
            }
            NoResultText = strNoResult;

            // Each constructed instance registers its own handler with EventMediator.
            EventMediator.On(CommonDefine.Event.PARSE_SUCCESS_BEST_MATCH_RESULTS, OnBestMatchDataReady);
        }

        /// <summary>
        /// The event argument is ignored; all data is pulled from the collection singletons.
        /// </summary>
        private void OnBestMatchDataReady(object o)
        {
            SearchLogger.Log ("-----");

            // The best-match list is refreshed on every event, whoever the caller is.
            BestMatchDataList = FullSearchCollection.Instance.GetDataList();

            // When callerID equals the store app name, the eight domain lists are not touched and
            // keep their previous values, which are null on the first run.
            if (CommonSearch.callerID != TVStatusGetter.Instance.GetStoreAppName())
            {

                // A non-empty domain is cut to its first item by GetRange(0, 1), which gives a new
                // one-element list; an empty domain passes the collection's own list through. For
                // example, ModelSize 5 gives FirstDataList one item, and ModelSize 0 gives the
                // list as returned. This relies on ModelSize > 0 meaning GetDataList has at least
                // one element, otherwise GetRange throws ArgumentException.
                if (FirstDomainCollection.Instance.ModelSize > 0)
                {
                    FirstDataList = FirstDomainCollection.Instance.GetDataList().GetRange(0, 1);
                }
                else
                {
                    FirstDataList = FirstDomainCollection.Instance.GetDataList();
                }


                if (SecondDomainCollection.Instance.ModelSize > 0)
                {
                    SecondDataList = SecondDomainCollection.Instance.GetDataList().GetRange(0, 1);
                }
                else
                {
                    SecondDataList = SecondDomainCollection.Instance.GetDataList();
                }


                if (ThirdDomainCollection.Instance.ModelSize > 0)
                {
                    ThirdDataList = ThirdDomainCollection.Instance.GetDataList().GetRange(0, 1);
                }
                else
                {
                    ThirdDataList = ThirdDomainCollection.Instance.GetDataList();
                }


                if (ForthDomainCollection.Instance.ModelSize > 0)
                {
                    ForthDataList = ForthDomainCollection.Instance.GetDataList().GetRange(0, 1);
                }
                else
                {
                    ForthDataList = ForthDomainCollection.Instance.GetDataList();
                }

                if (FifthDomainCollection.Instance.ModelSize > 0)
                {
                    FifthDataList = FifthDomainCollection.Instance.GetDataList().GetRange(0, 1);
                }
                else
                {
                    FifthDataList = FifthDomainCollection.Instance.GetDataList();
                }

                if (SixthDomainCollection.Instance.ModelSize > 0)
                {
                    SixthDataList = SixthDomainCollection.Instance.GetDataList().GetRange(0, 1);
                }
                else
                {
                    SixthDataList = SixthDomainCollection.Instance.GetDataList();
                }

                if (SeventhDomainCollection.Instance.ModelSize > 0)
                {
                    SeventhDataList = SeventhDomainCollection.Instance.GetDataList().GetRange(0, 1);
                }
                else
                {
                    SeventhDataList = SeventhDomainCollection.Instance.GetDataList();
                }

                // Same pattern as the seven domains above; EightthDomainCollection feeds the
                // EighthDataList property.
                if (EightthDomainCollection.Instance.ModelSize > 0)
                {
                    EighthDataList = EightthDomainCollection.Instance.GetDataList().GetRange(0, 1);
                }
                else
                {
                    EighthDataList = EightthDomainCollection.Instance.GetDataList();
                }
            }

            // must put the below statement at last to make sure that all bestmatch result ready.
            EventMediator.Trigger(CommonDefine.Event.SHOW_BEST_MATCH_RESULTS, null);
        }
    }
}
