/*
 * Opens the newer valid copy of a log kept as two files, filename.1 and filename.2, and reads it
 * line by line up to an end marker. Each copy starts with an integer version line and counts as
 * complete only if its last line contains EOFCOBA. The constructor checks both copies, picks one
 * and leaves the reader just past its version line. Callers then alternate EndOfStream and
 * ReadLine: EndOfStream peeks one line into a cache that the next ReadLine hands back, and both
 * treat the marker line as the end of data. Dispose closes the reader and the stream the
 * constructor opened.
 */
using System;
using System.IO;
using System.Linq;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Safe reading of double-buffered log files for recovery
    /// </summary>
    public class FSStreamReader : IDisposable
    {
        /// <summary>
        /// Handle on the chosen copy, opened in the constructor and closed only by Dispose.
        /// </summary>
        private Stream stream = null;
        private StreamReader reader = null;
        /// <summary>
        /// Integer from the first line of the chosen copy; stays 0 if that line does not parse.
        /// </summary>
        private int version = 0;
        /// <summary>
        /// Line read ahead by EndOfStream and not yet returned by ReadLine; an empty string means
        /// nothing is held.
        /// </summary>
        private string cache = "";
        private bool disposedValue = false;

        public FSStreamReader(string filename)
        {
            FileInfo first = new FileInfo(filename + ".1");
            FileInfo second = new FileInfo(filename + ".2");

            if (first.Exists && second.Exists)
            {
                Stream firstStream = null;
                Stream secondStream = null;
                StreamReader firstReader = null;
                StreamReader secondReader = null;
                int firstVersion = 0;
                int secondVersion = 0;

                try
                {
                    using (var stream = File.Open(filename + ".1", FileMode.Open))
                    {
                        firstStream = stream;
                        using (firstReader = new StreamReader(firstStream))
                        {
                            // A missing, empty or non-numeric first line throws here, and the
                            // catch marks this copy invalid with -1; the second copy below follows
                            // the same rule.
                            firstVersion = int.Parse(firstReader.ReadLine());
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error($"Message:{e.Message}");
                    firstVersion = -1;
                }
                try
                {
                    if (firstVersion >= 0)
                    {
                        // ReadLines enumerates the whole file to reach its last line; on an empty
                        // file Last throws, and the catch below only logs it.
                        var line = File.ReadLines(filename + ".1").Last();
                        // A copy whose last line lacks the end marker is rejected with -1, and its
                        // whole content is logged.
                        if (!line.Contains("EOFCOBA"))
                        {
                            firstVersion = -1;
                            using (var stream = File.Open(filename + ".1", FileMode.Open))
                            {
                                using (var tempReader = new StreamReader(stream))
                                {
                                    FSLogger.Info($" {filename}.1 => {tempReader.ReadToEnd()}");
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }

                try
                {
                    using (var stream = File.Open(filename + ".2", FileMode.Open))
                    {
                        secondStream = stream;
                        using (secondReader = new StreamReader(secondStream))
                        {
                            secondVersion = int.Parse(secondReader.ReadLine());
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error($"Message:{e.Message}");
                    secondVersion = -1;
                }

                try
                {
                    if (secondVersion >= 0)
                    {
                        var line = File.ReadLines(filename + ".2").Last();
                        if (!line.Contains("EOFCOBA"))
                        {
                            secondVersion = -1;
                            using (var stream = File.Open(filename + ".2", FileMode.Open))
                            {
                                using (var tempReader = new StreamReader(stream))
                                {
                                    FSLogger.Info($" {filename}.2 => {tempReader.ReadToEnd()}");
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }

                FSLogger.Debug($"Version {firstVersion} / {secondVersion} : {filename}");

                // Worked example: .1 at version 5 with the marker and .2 at version 7 without it
                // give 5 > -1, so .1 is opened. Ties, including both copies invalid at -1, open
                // .2.
                if (firstVersion > secondVersion)
                {
                    stream = File.Open(filename + ".1", FileMode.Open);
                    version = firstVersion;
                }
                else
                {
                    stream = File.Open(filename + ".2", FileMode.Open);
                    version = secondVersion;
                }

                reader = new StreamReader(stream);
                try
                {
                    // Re-reading the first line sets version from the chosen file and also moves
                    // the reader past that header, so EndOfStream and ReadLine start at the first
                    // data line.
                    version = int.Parse(reader.ReadLine());
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
            else if (first.Exists)
            {
                // getting .1 data only
                stream = File.Open(filename + ".1", FileMode.Open);
                reader = new StreamReader(stream);
                try
                {
                    // Same header skip as in the two-copy case, so reads start at the first data
                    // line.
                    version = int.Parse(reader.ReadLine());
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
            else if (second.Exists)
            {
                // getting .2 data only
                stream = File.Open(filename + ".2", FileMode.Open);
                reader = new StreamReader(stream);
                try
                {
                    version = int.Parse(reader.ReadLine());
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
            else
            {
                // there's no recovery file / open .1 file(no existing) instead of recovery file
                stream = File.Open(filename + ".1", FileMode.Open);

                // FileMode.Open does not create files, so with neither copy present the File.Open
                // above throws FileNotFoundException out of the constructor.
                reader = new StreamReader(stream);
                try
                {
                    version = int.Parse(reader.ReadLine());
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }

        /// <summary>
        /// Reports whether data remains, peeking ahead when the reader is not at its end: the next
        /// line goes into cache, and a marker line counts as the end. ReadLine must follow before
        /// this is called again, because a second peek while cache is non-empty throws.
        /// </summary>
        public bool EndOfStream()
        {
            var ret = reader.EndOfStream;
            if (ret)
            {
                return true;
            }
            else
            {
                if (!string.IsNullOrEmpty(cache))
                {
                    //this function is used once per while loop currently
                    //this block is for defense old object which uses can't be null
                    throw new Exception("Please check whetner this function is called twice");
                }
                cache = reader.ReadLine();

                //"EOFCOBA" means a mark of logging data's end
                if (cache?.Contains("EOFCOBA") ?? false)
                {
                    return true;
                }
                return reader.EndOfStream;
            }
        }

        /// <summary>
        /// Returns the line cached by EndOfStream if one is held, otherwise reads a new one. The
        /// marker line comes back as an empty string, and null means the reader was already at its
        /// end.
        /// </summary>
        public string ReadLine()
        {
            var ret = "";
            if (!string.IsNullOrEmpty(cache))
            {
                ret = cache;
                cache = "";
            }
            else
            {
                ret = reader.ReadLine();
            }

            //"EOFCOBA" means a mark of logging data's end
            if (ret?.Contains("EOFCOBA") ?? false)
            {
                return "";
            }
            return ret;
        }

        /// <summary>
        /// Reads straight from the reader, so a line already held in cache is not part of the
        /// result. Every EOFCOBA occurrence is removed from the text; the text is not cut off at
        /// the marker.
        /// </summary>
        public string ReadToEnd()
        {
            var ret = reader.ReadToEnd();
            ret = ret.Replace("EOFCOBA", "");
            return ret;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Closes the reader, then the stream, before marking the object disposed;
            // Dispose(bool) itself releases nothing.
            reader?.Dispose();
            stream?.Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
