/*
 * Downloads a URL to a file under the shared resource directory and returns the file's path,
 * reusing an existing file as a cache. DownloadImage checks for the cached file, calls
 * RequestResource to fetch it, then checks again, so callers learn of success only through whether
 * the file exists. RequestResource streams the response body to disk in fixed-size chunks, retries
 * only on web errors, and deletes a partly written file when an I/O error occurs.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    class DataRequester
    {
        /// <summary>
        /// Bytes requested per read from the response stream.
        /// </summary>
        private const int BUFFER_SIZE = 4096;
        /// <summary>
        /// Caps the number of read calls, not bytes; because the check runs before each read, up to
        /// 16201 reads of at most 4096 bytes each (about 66 MB) can be written.
        /// </summary>
        private const int MAX_SIZE = 16200;
        /// <summary>
        /// Total attempts for web errors only; any other exception ends the method after one try.
        /// </summary>
        private const int MAX_RETRY = 3;

        public static string DownloadImage(string url, string filePath)
        {
            // filePath is taken as relative to the shared resource directory; any file already at
            // this path is returned without contacting the server, whatever its age or contents.
            string cachedFile = Resource.Path.SharedRes + "/" + filePath;

            if (File.Exists(cachedFile))
            {
                return cachedFile;
            }

            RequestResource(url, cachedFile);

            if (File.Exists(cachedFile))
            {
                return cachedFile;
            }

            // The empty string means no file exists after the request, whether the download failed
            // or nothing was written.
            return "";
        }

        public static void RequestResource(string url, string filePath)
        {
            int cnt = 0;

            // Each pass makes one request; only the WebException handler loops again, so a
            // finished download, a null response or any other caught exception all fall through to
            // the return below.
            while (cnt < MAX_RETRY)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    // Turns off buffering of the whole response in memory so the body can be
                    // copied in chunks.
                    request.AllowReadStreamBuffering = false;
                    // The timeout is in milliseconds, so 30 seconds.
                    request.Timeout = 30 * 1000;

                    using (WebResponse response = request.GetResponse())
                    using (HttpWebResponse webResponse = response as HttpWebResponse)
                    {
                        if (webResponse == null)
                        {
                            ComUtil.LOGE("webResponse is null");
                            return;
                        }

                        using (Stream stream = webResponse.GetResponseStream())
                        using (FileStream writeStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                        {
                            byte[] buffer = new byte[BUFFER_SIZE];
                            int len = 0;
                            int maxCnt = 0;

                            do
                            {
                                // Checked before reading, so maxCnt reaches 16201 before the
                                // break; the file then keeps whatever was written so far.
                                if (maxCnt > MAX_SIZE)
                                {
                                    ComUtil.LOGE("exceed max size");
                                    break;
                                }

                                // Read returns 0 at end of stream; writing that zero-length block
                                // writes nothing and then ends the loop.
                                len = stream.Read(buffer, 0, buffer.Length);
                                writeStream.Write(buffer, 0, len);

                                maxCnt++;
                            }
                            while (len != 0);

                            // len is 0 only when the stream ended, not when the read cap stopped
                            // the loop.
                            if (len == 0)
                            {
                                ComUtil.LOGI("flush stream");
                                writeStream.Flush();
                            }
                        }
                    }
                }
                catch (WebException e)
                {
                    // Disposes the error response, if there is one, so its connection is released
                    // before the next attempt.
                    using (HttpWebResponse errorResponse = e.Response as HttpWebResponse)
                    {
                        ComUtil.LOGE("web exception:" + e.Message + ", Source:" + e.Source.ToString());
                    }

                    ComUtil.LOGE("retry..." + cnt);

                    // Waits one second between attempts, so three failed attempts add about three
                    // seconds on top of any timeouts.
                    Thread.Sleep(1000);
                    cnt++;
                    continue;
                }
                catch (ArgumentException e)
                {
                    ComUtil.LOGE(e.Message);
                }
                catch (IOException e)
                {
                    ComUtil.LOGE(e.Message);

                    try
                    {
                        // Removes the partial file so DownloadImage does not later mistake it for
                        // a cached copy.
                        File.Delete(filePath);
                    }
                    catch (Exception deleteException)
                    {
                        ComUtil.LOGE(deleteException.Message);
                    }
                }
                catch (UnauthorizedAccessException e)
                {
                    ComUtil.LOGE(e.Message);
                }
                catch (NotSupportedException e)
                {
                    ComUtil.LOGE(e.Message);
                }
                catch (System.Security.SecurityException e)
                {
                    ComUtil.LOGE(e.Message);
                }
                catch (ObjectDisposedException e)
                {
                    ComUtil.LOGE(e.Message);
                }
                return;
            }
        }
    }
}
