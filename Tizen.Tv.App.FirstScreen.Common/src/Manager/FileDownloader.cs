/*
 * Downloads a url to its local file, skipping the transfer when an existing file's length equals
 * the server's Content-Length. DownloadOnce makes one attempt and DownloadAsync retries it on
 * exceptions. The handler overload passes the outcome to a Result callback, and
 * DownloadInBackground runs that without awaiting, while a semaphore holds at most two downloads
 * in flight. One HttpClient serves every request of an instance.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Tizen.Tv.App.FirstScreen.Common.Manager {
	public class FileDownloader {
		/// <summary>
		/// OnResult does nothing by default; callers subclass Result and override it to receive the
		/// outcome and the url that was requested.
		/// </summary>
		public class Result {
			public enum Ret {
				Unkonwn = 0,
				DownloadComplete = 1,
				DownloadFail = 2,
				EqualFile = 3
			} // Ret

			public virtual void OnResult(Ret result, DownloadManager.Url url) {}
		} // Result

		public FileDownloader() {
		}

		public async Task<Result.Ret> DownloadAsync(DownloadManager.Url url) {
			Logger.Debug("DOWNBEGIN : " + url.fullfilename + ", URI:" + url.srcUrl);
			Result.Ret ret = Result.Ret.Unkonwn;

			// Only exceptions cause another attempt; a DownloadFail returned for an error status
			// breaks out at once. With RETRY_COUNT 3, exceptions on attempts 0 and 1 log and
			// retry, and an exception on the third returns DownloadFail.
			for (int i=0; i< RETRY_COUNT; ++i) {
				try {
					ret = await DownloadOnce(url);
				} catch (Exception e) {
					Logger.Debug($"DownloadAsync {e.GetType().Name} for {url.fullfilename} , {url.srcUrl}: {e.Message}");
					if (i == RETRY_COUNT-1) {
						Logger.Debug($"Download failed for {url.fullfilename}, {url.srcUrl} with: {e.GetType().FullName}:\n {e.Message}");
						return Result.Ret.DownloadFail;
					}
					Logger.Debug($"Doing trial {i+1} for {url.fullfilename} , {url.srcUrl}");
					continue;
				}
				break;
			} // loop upto RETRY_COUNT

			if(ret != Result.Ret.EqualFile) {
				Logger.Debug("Download Complete :" + url.fullfilename + " URI:" + url.srcUrl + "   done " + ret);
			}
			Logger.Debug("DOWNEND   : " + url.fullfilename + ", URI:" + url.srcUrl);
			return ret;
		}

		public async Task DownloadAsync(DownloadManager.Url url, Result handler) {
			Result.Ret ret = await DownloadAsync(url);
			handler?.OnResult(ret, url);
		}

		public void DownloadInBackground(DownloadManager.Url url, Result handler) {
			// Running Synchronous Tasks concurrently
			taskFactory.StartNew(async () => {
				// The async lambda yields at its first await, so the scheduler alone does not
				// bound running downloads; the semaphore does, and finally frees the slot even if
				// the download throws. Results reach the caller only through handler.
				await downloadSlots.WaitAsync();
				try {
					await DownloadAsync(url, handler);
				} finally {
					downloadSlots.Release();
				}
			});
		}

		private async Task<Result.Ret> DownloadOnce(DownloadManager.Url url) {
			Logger.Debug("DownloadOnce");

			using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url.srcUrl)) {
				// ResponseHeadersRead lets Content-Length be checked before the body is read;
				// errors or the HttpClient timeout here go to the retry loop.
				using (HttpResponseMessage response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead)) {
					FileInfo f = new FileInfo(url.fullfilename);

					if (f.Exists) {
						try {
							Logger.Debug($"ServerFileSize: {response.Content.Headers.ContentLength} LocalFileSize:{f.Length}");
							// ContentLength is nullable, so a response without that header never
							// matches; this size check runs before the status check.
							if (f.Length == response.Content.Headers.ContentLength) {
								url.filesize = f.Length;
								return Result.Ret.EqualFile;
							}
						} catch (Exception e) {
							Logger.Exception(e);
						}
					}

					// A non-success status returns DownloadFail and is not retried.
					try {
						// throws System.Net.Http.HttpRequestException on getting error response
						response.EnsureSuccessStatusCode();
						Logger.Debug("DEBUG 2 ContentLength:" + response.Content.Headers.ContentLength + " -> " + url.fullfilename);
					} catch (Exception e) {
						return Result.Ret.DownloadFail;
					}

					try {
						byte []buffer = new byte[NETWORK_READ_BUFFER_SIZE];
						using (Stream contentStream = await response.Content.ReadAsStreamAsync()) {
							using (FileStream fileStream = new FileStream(url.fullfilename, FileMode.Create)) {
								int readLength = 0;
								do {
									// Set up network read timeout
									using (var cancellationTokenSource = new CancellationTokenSource(REQUEST_TIMEOUT_MS)) {
										// Each read gets a fresh ten-second token, so the limit is
										// per chunk, not per file; a read of 0 marks end of stream
										// and ends the loop.
										readLength = await contentStream.ReadAsync(buffer,
												0 /*offset*/,
												NETWORK_READ_BUFFER_SIZE /*count*/,
												cancellationTokenSource.Token);
										url.filesize += readLength;
										await fileStream.WriteAsync(buffer, 0, readLength);
									} // using cancellationTokenSource
								} while (readLength > 0);
							} // using fileStream
						} // using contentStream
					} catch (TaskCanceledException) {
						// The partial file is deleted, and the TimeoutException lets DownloadAsync
						// count this as a failed attempt and try again.
						Logger.Error("Timeout while reading from network");

						// Cleanup after the download failure.
						File.Delete(url.fullfilename);

						throw new TimeoutException($"ContentStream timeout: could not read in {REQUEST_TIMEOUT_MS} ms");
					}
				} // using response
			} // using request
			return Result.Ret.DownloadComplete;
		}

		private static readonly int MAX_CONCURRENT_THREADS	= 2;
		private static readonly int RETRY_COUNT				= 3;
		private static readonly int NETWORK_READ_BUFFER_SIZE	= 1024*64;	// Defines the contents to be read from network at a time
		private static readonly int REQUEST_TIMEOUT_MS		= 10*1000;	// Defines http request, network read timeout

		/// <summary>
		/// The ConcurrentScheduler caps parallel running segments at MAX_CONCURRENT_THREADS, here 2.
		/// </summary>
		TaskFactory taskFactory = new TaskFactory(new ConcurrentExclusiveSchedulerPair(TaskScheduler.Default, MAX_CONCURRENT_THREADS).ConcurrentScheduler);
		/// <summary>
		/// Caps in-flight background downloads at MAX_CONCURRENT_THREADS.
		/// </summary>
		SemaphoreSlim downloadSlots = new SemaphoreSlim(MAX_CONCURRENT_THREADS);
		HttpClient httpClient = new HttpClient {
			Timeout = TimeSpan.FromMilliseconds(REQUEST_TIMEOUT_MS)
		};
	} // FileDownloader
} // Common.Manager
