/*
 * Writes a text file that survives an interrupted write by alternating between two files, name.1
 * and name.2. Each file starts with an integer version line and counts as complete only when its
 * last line contains MAGIC_KEY, which Dispose appends. The constructor inspects the existing
 * copies and picks the one to overwrite, so the newest complete copy is left intact, then writes
 * the next version number. Callers then add lines with WriteLine and must call Dispose to write
 * the marker and flush it to storage.
 */
using System;
using System.IO;
using System.Linq;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Writter for crash protection
    /// </summary>
    public class FSStreamWriter : IDisposable
    {
        /// <summary>
        /// Magic Key
        /// </summary>
        public const string MAGIC_KEY = "EOFCOBA";

        private Stream stream1 = null;
        private Stream stream2 = null;
        /// <summary>
        /// The file being written; stream1 and stream2 are only used while reading the existing
        /// copies.
        /// </summary>
        private Stream stream = null;
        private StreamWriter writer = null;
        /// <summary>
        /// One more than the version taken from the kept copy, or 0 when no predecessor could be
        /// read.
        /// </summary>
        private int version = 0;

        private string name = "";

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="filename">filename</param>
        /// <returns></returns>
        public FSStreamWriter(string filename)
        {
            FileInfo fi1 = new FileInfo(filename + ".1");
            FileInfo fi2 = new FileInfo(filename + ".2");

            name = filename;

            // With both copies present, each gets a score. The score is its first-line version, or
            // -1 if its last line lacks MAGIC_KEY, or 0 if the first line cannot be parsed. The
            // lower-scoring copy is overwritten. Example: .1 holds version 4 and is complete,
            // while .2 holds version 5 but was cut off, so vv1 = 4, vv2 = -1, and .2 is recreated
            // with version 5.
            if (fi1.Exists && fi2.Exists)
            {
                /* Copy Restore */
                int vv1 = 0;
                int vv2 = 0;

                FSLogger.Debug(".");

                using (stream1 = File.Open(filename + ".1", FileMode.Open))
                {
                    StreamReader sr = null;
                    try
                    {
                        using (sr = new StreamReader(stream1))
                        {
                            vv1 = int.Parse(sr.ReadLine());
                        }

                        // The reader's using block has already closed the file, so File.ReadLines
                        // can open it again to fetch the last line.
                        var last = File.ReadLines(filename + ".1").Last();
                        if (!last.Contains(MAGIC_KEY))
                        {
                            vv1 = -1;
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error("Message:" + e.Message);
                    }
                    stream1.Dispose();
                    stream1.Close();
                }

                using (stream2 = File.Open(filename + ".2", FileMode.Open))
                {
                    StreamReader sr = null;

                    try
                    {
                        using (sr = new StreamReader(stream2))
                        {
                            vv2 = int.Parse(sr.ReadLine());
                        }

                        var last = File.ReadLines(filename + ".2").Last();
                        if (!last.Contains(MAGIC_KEY))
                        {
                            vv2 = -1;
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error("Message:" + e.Message);
                    }
                    stream2.Dispose();
                    stream2.Close();
                }

                // A tie goes to the else branch, which keeps .2 and overwrites .1. If both copies
                // are incomplete (-1 and -1), the new version is 0.
                if (vv1 > vv2)
                {
                    version = vv1 + 1;
                    stream = File.Open(filename + ".2", FileMode.Create);
                    FSLogger.Debug(".");
                }
                else
                {
                    version = vv2 + 1;
                    stream = File.Open(filename + ".1", FileMode.Create);
                    FSLogger.Debug(".");
                }
                writer = new StreamWriter(stream);
                writer.WriteLine(version);
            }
            else
            {
                // With one copy present, the other name is created and the version continues from
                // the existing copy's first line, without checking its marker. With neither
                // present, .1 is created with version 0. A first line that fails to parse also
                // leaves the version at 0.
                StreamReader sr = null;
                string create = "";
                if (fi1.Exists)
                {
                    stream = File.Open(filename + ".1", FileMode.Open);
                    create = filename + ".2";
                    FSLogger.Debug(".");
                }
                else if (fi2.Exists)
                {
                    stream = File.Open(filename + ".2", FileMode.Open);
                    create = filename + ".1";
                    FSLogger.Debug(".");
                }
                else
                {
                    create = filename + ".1";
                }

                if (stream != null)
                {
                    try
                    {
                        using (sr = new StreamReader(stream))
                        {
                            version = int.Parse(sr.ReadLine()) + 1;
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error("Message:" + e.Message);
                    }
                    stream.Dispose();
                }

                // FileMode.Create truncates any existing file of that name.
                stream = File.Open(create, FileMode.Create);
                FSLogger.Debug(" Create:" + create);
                writer = new StreamWriter(stream);
                writer.WriteLine(version);
            }
        }

        /// <summary>
        /// wrapping WriteLine(string)
        /// </summary>
        /// <param name="value">value to write</param>
        public void WriteLine(string value)
        {
            // Lines follow the version line; nothing marks the file complete until Dispose.
            writer.WriteLine(value);
        }

        private bool disposedValue = false;

        /// <summary>
        /// wrapping function Dispose(bool)
        /// </summary>
        /// <param name="disposing">disposing flag</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only records disposal; the streams are released in Dispose().
            if (!disposedValue)
            {
                if (disposing)
                {
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// wrapping function Dispose()
        /// </summary>
        public void Dispose()
        {
            try
            {
                // The marker is written last, so a file cut off earlier is scored -1 by the next
                // writer's constructor.
                writer?.WriteLine(MAGIC_KEY);
                writer?.Flush();

                FSLogger.Debug("Dispose : " + name);

                if (writer != null)
                {
                    FSLogger.Debug(".");
                    // Flush(true) pushes data through the operating system buffers to the disk, so
                    // the marker is stored before the streams are closed.
                    if (writer.BaseStream is FileStream)
                    {
                        FSLogger.Debug("Flush");
                        (writer.BaseStream as FileStream).Flush(true);
                    }
                }

                if (stream != null)
                {
                    if (stream is FileStream)
                    {
                        (stream as FileStream).Flush(true);
                    }
                }

                stream?.Flush();

                writer?.Dispose();
                stream?.Dispose();

                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                // Errors while finishing are only logged. A file whose marker did not reach
                // storage is then treated as incomplete the next time a writer is constructed.
                FSLogger.Error(e);
            }
        }
    }
}
