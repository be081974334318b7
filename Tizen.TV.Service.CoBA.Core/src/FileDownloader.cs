/*
 * Schedules file downloads, retries them and reports the outcome to a handler.
 * DownloadInBackground starts the work on a scheduler that runs at most two downloads at once.
 * DownloadAsync calls DownloadOnce up to three times and tries again only when it throws. The
 * overload that takes a handler passes the final result to Result.OnResult, and all downloads
 * share one HttpClient with a 10 second timeout.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed partial class FileDownloader
    {
        private static readonly int MAX_CONCURRENT_THREADS = 2;
        private static readonly int RETRY_COUNT = 3;
        private static readonly int NETWORK_READ_BUFFER_SIZE = 64 * 1024;
        private static readonly int REQUEST_TIMEOUT_MS = 10000;
        private HttpClient httpClient = new HttpClient() { Timeout = TimeSpan.FromMilliseconds(REQUEST_TIMEOUT_MS) };
        /// <summary>
        /// Only the concurrent side of the pair is used, which limits running download tasks to
        /// two.
        /// </summary>
        private TaskFactory taskFactory = new TaskFactory(new ConcurrentExclusiveSchedulerPair(TaskScheduler.Default, MAX_CONCURRENT_THREADS).ConcurrentScheduler);
        public class Result
        {
            public enum Ret
            {
                Unkonwn,
                DownloadComplete,
                DownloadFail,
                EqualFile
            }
            /// <summary>
            /// Subclasses override this to receive the outcome; the base method does nothing.
            /// </summary>
            virtual public void OnResult(Ret result, DownloadManager.Url url)
            {
            }
        }

        public int MaxFileSize { get; set; }

        /// <summary>
        /// The limit is in bytes and applies when a url sets no positive limit of its own.
        /// </summary>
        public FileDownloader(int max = 368640) // 360 kB
        {
            FSLogger.Debug(string.Format("Max file size : {0}", max));
            MaxFileSize = max;
        }

        /// <summary>
        /// A call with no argument binds to this constructor rather than the default parameter
        /// above, so it sets the same limit without logging.
        /// </summary>
        public FileDownloader()
        {
            MaxFileSize = 368640; // 360 kB
        }
        public void DownloadInBackground(DownloadManager.Url url, Result handler)
        {
            // The started task is not returned, so the handler is the caller's only way to learn
            // the outcome.
            taskFactory.StartNew(async () => await DownloadAsync(url, handler));
        }
        internal async Task<Result.Ret> DownloadAsync(DownloadManager.Url url)
        {
            FSLogger.Debug("DOWNBEGIN : " + url.fullfilename + ", URI:" + url.srcUrl);
            Result.Ret ret = Result.Ret.Unkonwn;
            // Any returned result ends the loop, even DownloadFail; only an exception leads to
            // another attempt, and a third exception returns DownloadFail.
            for (int i = 0; i < RETRY_COUNT; ++i)
            {
                try
                {
                    ret = await DownloadOnce(url);
                    break;
                }
                catch (Exception e)
                {
                    FSLogger.Debug("DownloadAsync " + e.GetType().Name + " for " + url.fullfilename + " , " + url.srcUrl + ": " + e.Message);
                    if (i == RETRY_COUNT - 1)
                    {
                        FSLogger.Debug("Download failed for " + url.fullfilename + ", " + url.srcUrl + " with: " + e.GetType().FullName + ":\n " + e.Message);
                        return Result.Ret.DownloadFail;
                    }
                    else
                    {
                        FSLogger.Debug(string.Format("Doing trial {0} for {1} , {2}", i + 1, url.fullfilename, url.srcUrl));
                    }
                }
            }
            // EqualFile means nothing was written, so the completion line is skipped for it.
            if (ret != Result.Ret.EqualFile)
            {
                FSLogger.Debug("Download Complete :" + url.fullfilename + " URI:" + url.srcUrl + "   done " + ret);
            }
            FSLogger.Debug("DOWNEND   : " + url.fullfilename + ", URI:" + url.srcUrl);
            return ret;
        }

        internal async Task DownloadAsync(DownloadManager.Url url, Result handler)
        {
            Result.Ret ret = await DownloadAsync(url);
            // A null handler is allowed, and the result is then discarded.
            if (handler != null) handler.OnResult(ret, url);
        }
    }
}
