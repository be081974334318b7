/*
 * Manages one music-detection exchange with MusicHelperAPI at a time. DetectMusic and
 * GetLatestDetect move the state to Detecting or GettingLast, start StateTimer and send the
 * request; the API's callbacks, OnDetectDone and OnGetLastDetectDone, then parse the JSON reply. A
 * reply whose rsp.stat is "ok" fills ResultModel and DetectResult and moves the state to a
 * WithData state; any other reply leaves a NoData state. If an image URL is known, its download is
 * requested with a reference count taken; otherwise OnDetectFinish subscribers are told at once.
 * If no reply comes before the timer fires, OnTimer returns a pending state to NotStart so new
 * requests are accepted again.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;

using SystemTaskScheduler = System.Threading.Tasks.TaskScheduler;
using Tizen.Tv.App.FirstScreen.Common.Manager;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    /// <summary>
    /// Manage MusicID Component's data
    /// </summary>
    public class ShazamDataManager : ITimer
    {
        // MusicIDData manage class
        public class DetectResultModel
        {
            public string Title;  // like 'Yesterday by The Beatles'
            public string Url;    // image url
        }

        // This class instance
        private static ShazamDataManager instance = null;

        // download manager
        private DownloadManager downLoadManager = new DownloadManager();

        // download result event receiver
        private ShazamDownloadDone downloadDone = new ShazamDownloadDone();

        // ShazamDetectState : State of Shazam detection
        private ShazamDetectState _shazamDetectState = ShazamDetectState.NotStart;

        // Detect Result state
        private string _detectResult = "";         //JSON string, SideCard use this

        // last Image URL for IncReference and DecReference
        private string _lastImageURL = "";

        // Detect Rsult music Title and image URL
        public DetectResultModel ResultModel = new DetectResultModel();

        // DetectMusic callback
        public delegate void DetectFinish(string result);
        /// <summary>
        /// Invoked by NotifyResponseDone with DetectResult, which is "" whenever no "ok" reply was
        /// parsed for the current request.
        /// </summary>
        public DetectFinish OnDetectFinish;

        // GetLastDetectMusic callback
        public delegate void GetLastMusicFinish(string result);
        public GetLastMusicFinish OnGetLastMusicFinish;

        /// <summary>
        /// Limits how long a pending state can block new requests; SetHandler(this) makes OnTimer
        /// its handler.
        /// </summary>
        private CSTimer StateTimer;

        /// <summary>
        ///  Constructor
        /// </summary>
        private ShazamDataManager()
        {
            // Subscribed once, because the constructor runs only on the first Instance access.
            MusicHelperAPI.OnDetectFinish += OnDetectDone;
            MusicHelperAPI.OnGetLastMusicFinish += OnGetLastDetectDone;

            StateTimer = BPI.GetInstance().GetLibrary().GetTimer(60000);
            StateTimer.SetHandler(this);
        }

        /// <summary>
        /// Only the two pending states are reset; a finished state such as DetectedWithData is left
        /// alone, because its reply already arrived.
        /// </summary>
        public bool OnTimer()
        {
            Logger.Error("Timeout reached. now reset state to NotStart.");
            if (_shazamDetectState == ShazamDetectState.Detecting ||
                _shazamDetectState == ShazamDetectState.GettingLast)
            {
                _shazamDetectState = ShazamDetectState.NotStart;
            }
            return false;
        }


        /// <summary>
        ///  Detection state
        /// </summary>
        public ShazamDetectState DetectState
        {
            get { return _shazamDetectState; }
            set { _shazamDetectState = value; }
        }

        /// <summary>
        ///  Only one instance of DataManager
        /// </summary>
        public static ShazamDataManager Instance
        {
            get
            {
                // Created lazily on first access, which also wires up the API events and the
                // timer.
                if (instance == null)
                {
                    instance = new ShazamDataManager();
                }
                return instance;
            }
        }

        /// <summary>
        ///  DetectResult
        /// </summary>
        public string DetectResult
        {
            get { return _detectResult; }
        }

        /// <summary>
        ///  Detect music currently playing
        /// </summary>
        public bool DetectMusic()
        {
            // Both pending states block, so a detection never overlaps a last-result fetch; the
            // caller sees false and nothing is sent.
            if (_shazamDetectState == ShazamDetectState.Detecting ||
                _shazamDetectState == ShazamDetectState.GettingLast)
            {
                Logger.Error("[MusicID] already detecting...not start a new detect");
                return false;
            }

            _shazamDetectState = ShazamDetectState.Detecting;
            Logger.Error("[MusicID] Now DetectMusic");
            // Cleared so DetectResult does not expose the previous reply while this request is
            // pending.
            _detectResult = "";

            // TaskScheduler.FromCurrentSynchronizationContext throws when the calling thread has
            // no synchronization context, so this must be called from such a thread; the reply
            // returns through OnDetectDone.
            MusicHelperAPI.DetectMusic(SystemTaskScheduler.FromCurrentSynchronizationContext());
            StateTimer.Start();

            return true;
        }

        /// <summary>
        ///  Called when shazam detection done
        /// </summary>
        /// <param name="result"></param>
        private void OnDetectDone(string result)
        {

            // Drops the reference taken on the previous reply's image, but only if the download
            // manager still has a path for that URL.
            if (_lastImageURL != "" && downLoadManager.GetPath(_lastImageURL, false) != "")
            {
                downLoadManager.DecReferenceCount(_lastImageURL, false);
            }

            Logger.Error("[MusicID] OnDetectDone");
            Logger.Error("result is : " + result);
            // Set to NoData first, so a parse failure or a non-"ok" status leaves this state;
            // stopping the timer keeps OnTimer from resetting a finished state.
            _shazamDetectState = ShazamDetectState.DetectedNoData;
            StateTimer.Stop(true);

            // get result and parsing
            JObject r = null;
            try
            {
                r = JObject.Parse(result);
                if (r != null)
                {
                    // Expected shape: {"rsp":{"stat":"ok","songTitle":...,"imageURL":...}}; with
                    // "stat":"fail", only a log is written and the state stays DetectedNoData.
                    if (r["rsp"] != null && r["rsp"]["stat"] != null)
                    {
                        string status = r["rsp"]["stat"].ToString();
                        if (status == "ok")
                        {
                            // udpate now Title and ImageURL data
                            if (r["rsp"]["songTitle"] != null)
                            {
                                ResultModel.Title = r["rsp"]["songTitle"].ToString();
                            }
                            if (r["rsp"]["imageURL"] != null)
                            {
                                ResultModel.Url = r["rsp"]["imageURL"].ToString();
                            }
                            _shazamDetectState = ShazamDetectState.DetectedWithData;
                            // DetectResult holds only the inner rsp object as JSON text, not the
                            // outer envelope.
                            _detectResult = r["rsp"].ToString();
                        }
                        else
                        {
                            Logger.Error("[MusicID] rsp stat is not ok");
                        }
                    }
                    else
                    {
                        Logger.Error("[MusicID] rsp or rsp.stat not exist.");
                    }
                }
                else
                {
                    Logger.Error("[MusicID]  resultObj is null");
                }
            }
            catch (System.Exception ex)
            {
                // For a reply that cannot be parsed, subscribers are told at once, with
                // DetectResult still empty as set when the request began, and no download is
                // attempted.
                Logger.Exception(ex);
                r = null;
                NotifyResponseDone();
                return;
            }

            // If URL is get successfully, Image download is started.
            if (ResultModel.Url != null)
            {
                // NotifyResponseDone is not called on this path, so OnDetectFinish fires only when
                // NotifyResponseDone is called later from outside this class.
                bool downLoadResult = downLoadManager.RequestDownloadImage(new DownloadManager.Url("", "", ResultModel.Url, null, null), downloadDone, null);
                downLoadManager.IncReferenceCount(ResultModel.Url);
                // Remembered so that the next reply can release it, pairing each IncReferenceCount
                // here with one DecReferenceCount.
                _lastImageURL = ResultModel.Url;
                Logger.Error(string.Format("[MusicID] OnDetectDone, downLoadResult = {0}", downLoadResult));
            }
            else
            {
                // if url is NULL, Notify immediately
                NotifyResponseDone();
            }
        }

        /// <summary>
        /// Called when result last shazam done
        /// </summary>
        /// <param name="result"></param>
        private void OnGetLastDetectDone(string result)
        {
            // Same steps as OnDetectDone, but the results are GetLastDetectNoData and
            // GetLastDetectWithData.
            if (_lastImageURL != "" && downLoadManager.GetPath(_lastImageURL, false) != "")
            {
                downLoadManager.DecReferenceCount(_lastImageURL, false);
            }

            Logger.Error("[MusicID] OnGetLastDetectDone");
            Logger.Error("result is : " + result);
            _shazamDetectState = ShazamDetectState.GetLastDetectNoData;
            StateTimer.Stop(true);

            // get result and parsing
            JObject r = null;
            try
            {
                r = JObject.Parse(result);
                if (r != null)
                {
                    if (r["rsp"] != null && r["rsp"]["stat"] != null)
                    {
                        string status = r["rsp"]["stat"].ToString();
                        if (status == "ok")
                        {
                            // udpate now Title and ImageURL data
                            if (r["rsp"]["songTitle"] != null)
                            {
                                ResultModel.Title = r["rsp"]["songTitle"].ToString();
                            }
                            if (r["rsp"]["imageURL"] != null)
                            {
                                ResultModel.Url = r["rsp"]["imageURL"].ToString();
                            }
                            _shazamDetectState = ShazamDetectState.GetLastDetectWithData;
                            _detectResult = r["rsp"].ToString();
                        }
                        else
                        {
                            Logger.Error("[MusicID] rsp stat is not ok");
                        }
                    }
                    else
                    {
                        Logger.Error("[MusicID] rsp or rsp.stat not exist.");
                    }
                }
                else
                {
                    Logger.Error("[MusicID]  resultObj is null");
                }
            }
            catch (System.Exception ex)
            {
                Logger.Exception(ex);
                r = null;
                NotifyResponseDone();
                return;
            }

            // If URL is get successfully, Image download is started.
            if (ResultModel.Url != null)
            {
                bool downLoadResult = downLoadManager.RequestDownloadImage(new DownloadManager.Url("", "", ResultModel.Url, null, null), downloadDone, null);
                downLoadManager.IncReferenceCount(ResultModel.Url);
                _lastImageURL = ResultModel.Url;
                Logger.Error(string.Format("[MusicID] OnGetLastDetectDone, downLoadResult = {0}", downLoadResult));
            }
            else
            {
                NotifyResponseDone();
            }
        }

        /// <summary>
        ///  Called from SideCard, when downLoad done.
        /// </summary>
        public void NotifyResponseDone()
        {
            // Only OnDetectFinish is raised, for both detection and last-result replies; with no
            // subscriber this does nothing.
            if (OnDetectFinish != null)
            {
                Logger.Error("[MusicID]  DetectMusic got result.");
                OnDetectFinish.Invoke(_detectResult);
            }
        }

        /// <summary>
        /// Get latest detected ACR
        /// </summary>
        public void GetLatestDetect()
        {
            // Unlike DetectMusic, a refused request is only logged and not reported to the caller.
            if (_shazamDetectState == ShazamDetectState.Detecting ||
                _shazamDetectState == ShazamDetectState.GettingLast)
            {
                Logger.Error("[MusicID] already detecting...not start a new detect");
            }
            else
            {
                _shazamDetectState = ShazamDetectState.GettingLast;
                // The timer starts before the request here, whereas DetectMusic starts it after
                // sending.
                StateTimer.Start();

                Logger.Error("[MusicID] Now GetLatestDetect");
                _detectResult = "";

                // Needs a current synchronization context as in DetectMusic; the reply returns
                // through OnGetLastDetectDone.
                MusicHelperAPI.GetLastDetectedMusic(SystemTaskScheduler.FromCurrentSynchronizationContext());
            }
        }
    }
}
