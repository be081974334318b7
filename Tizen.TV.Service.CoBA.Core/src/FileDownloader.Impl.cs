/*
 * Downloads one URL into its target file in a single attempt and is called by the retry loop in
 * DownloadAsync. It skips the download when a local file already has the length the server
 * reports, and rejects responses whose declared length is over the limit or whose status is not a
 * success. Otherwise it reads the whole body into memory and then writes it to disk in one go.
 * Progress goes to the url's callback, url.filesize ends as the byte count, and a read timeout is
 * thrown as TimeoutException so the caller can retry.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    partial class FileDownloader
    {
        /// <summary>
        /// Shared by all instances and used only to tag the log lines of one attempt.
        /// </summary>
        private static int nIndex = 0;
        private async Task<Result.Ret> DownloadOnce(DownloadManager.Url url)
        {
            FSLogger.Debug("DownloadOnce");
            var index = nIndex++;
            // A per-url limit that is not positive falls back to the instance limit; for example,
            // maxSize 0 with the default gives 368640 bytes.
            var maxFileSize = url.maxSize > 0 ? url.maxSize : this.MaxFileSize;
            FSLogger.Debug(string.Format("IDX[{0}] MaxFileSize = {1} bytes ({2} vs {3}))", index, maxFileSize, url.maxSize, this.MaxFileSize));
            // ResponseHeadersRead completes once the headers arrive, so the length checks below
            // run before any of the body is read.
            using (var request = new HttpRequestMessage(HttpMethod.Get, url.srcUrl))
            using (var response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
            {
                FileInfo f = new FileInfo(url.fullfilename);
                if (f.Exists)
                {
                    try
                    {
                        FSLogger.Debug(string.Format("IDX[{0}] ServerFileSize: {1} LocalFileSize:{2}   srcUrl:{3}", index, response.Content.Headers.ContentLength, f.Length, url.srcUrl));
                        // Only the lengths are compared, not the content; without a Content-Length
                        // header the nullable comparison is false and the file is downloaded
                        // again.
                        if (f.Length == response.Content.Headers.ContentLength)
                        {
                            FSLogger.Debug(string.Format("IDX[{0}] FileDownloader engine don't download this file because the size of this file is equal to the file size of server. : ", index));
                            url.filesize = f.Length;
                            return Result.Ret.EqualFile;
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                }
                FSLogger.Debug(string.Format("IDX[{0}] FileExist : {1} -> {2}", index, url.srcUrl, f.Exists));
                // A missing Content-Length makes this lifted comparison false, so the limit is
                // checked here only against a declared length.
                if (response.Content.Headers.ContentLength > maxFileSize)
                {
                    FSLogger.Error(string.Format("IDX[{0}] ServerFileSize ({1}) is larger than {2}. {3}", index, response.Content.Headers.ContentLength, maxFileSize, url.srcUrl));
                    return Result.Ret.DownloadFail;
                }

                try
                {
                    response.EnsureSuccessStatusCode();
                    FSLogger.Debug(string.Format("IDX[{0}] DEBUG 2 ContentLength:", index) + response.Content.Headers.ContentLength + " -> " + url.fullfilename);
                }
                catch (Exception)
                {
                    return Result.Ret.DownloadFail;
                }

                try
                {
                    // One network read larger than the limit; with 368640 this is 434176 bytes,
                    // and each Read asks for up to 65536 bytes at the current offset.
                    var buffer = new byte[maxFileSize + 64 * 1024];
                    using (Stream contentStream = await response.Content.ReadAsStreamAsync())
                    using (var fileStream = new FileStream(url.fullfilename, FileMode.Create))
                    {
                        int readLength = 0;
                        int pos = 0;
                        url.filesize = 0;
                        // The loop ends when Read returns 0 at end of stream; pos and url.filesize
                        // grow together by each chunk.
                        do
                        {
                            readLength = contentStream.Read(buffer, pos, NETWORK_READ_BUFFER_SIZE);
                            url.filesize += readLength;
                            pos += readLength;
                            if (url.callback != null)
                                url.callback(response.Content.Headers.ContentLength ?? url.filesize, url.filesize);
                        }
                        while (readLength > 0);

                        FSLogger.Debug(string.Format("IDX[{0}] Download Size: {1} -> pos:{2} complete : {3}  filesize:{4}", index, url.srcUrl, pos, readLength, url.filesize));

                        // FileMode.Create truncated any existing file, so the file holds only the
                        // bytes just received.
                        fileStream.Write(buffer, 0, (int)url.filesize);
                        fileStream.Flush(true);
                    }
                }
                catch (TaskCanceledException)
                {
                    FSLogger.Error(string.Format("IDX[{0}] Timeout while reading from network", index));
                    // Removes the file created for this attempt before the timeout is raised to
                    // the retry loop.
                    File.Delete(url.fullfilename);
                    throw new TimeoutException(string.Format("IDX[{0}] ContentStream timeout: could not read in {1} ms", index, REQUEST_TIMEOUT_MS));
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    throw e;
                }
                FSLogger.Debug(string.Format("IDX[{0}] Download done:{1}", index, url.srcUrl));
            }
            return Result.Ret.DownloadComplete;
        }
    }
}
