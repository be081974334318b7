/*
 * Opens for reading the newer of two alternating copies of a binary file, named by adding ".1" and
 * ".2" to the given path. Each copy starts with an Int32 version, and CSBinaryWriter writes a new
 * version by replacing the older copy with one numbered one higher. Picking the higher version
 * here therefore finds the latest write. The constructor does all the file work and leaves the
 * chosen stream open just past the header. ReadInt32 and ReadString continue from that point, and
 * Dispose closes the stream.
 */
using System;
using System.IO;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public class CSBinaryReader : IDisposable
    {
        Stream stream = null;
        BinaryReader reader = null;
        int version = 0;

        public CSBinaryReader(string filename)
        {
            Logger.Debug($"CSBinaryReader : {filename}");

            FileInfo fi1 = new FileInfo(filename + ".1");
            FileInfo fi2 = new FileInfo(filename + ".2");

            // With both copies present, each header is read through its own temporary stream, and
            // the larger version wins. A copy whose header can't be read counts as version 0.
            // Example: .1 holds 5 and .2 holds 6, so .2 is opened; on a tie .2 is chosen.
            if (fi1.Exists && fi2.Exists)
            {
                Stream tmpstream1 = null;
                Stream tmpstream2 = null;
                BinaryReader tmpreader1 = null;
                BinaryReader tmpreader2 = null;

                int version1 = 0;
                int version2 = 0;

                using (tmpstream1 = File.Open(filename + ".1", FileMode.Open))
                using (tmpstream2 = File.Open(filename + ".2", FileMode.Open))
                {
                    try
                    {
                        using (tmpreader1 = new BinaryReader(tmpstream1))
                        {
                            version1 = tmpreader1.ReadInt32();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error($"Message:{e.Message}");
                    }

                    try
                    {
                        using (tmpreader2 = new BinaryReader(tmpstream2))
                        {
                            version2 = tmpreader2.ReadInt32();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error($"Message:{e.Message}");
                    }
                }

                Logger.Debug($"Version {version1} / {version2}");
                if (version1 > version2)
                {
                    stream = File.Open(filename + ".1", FileMode.Open);
                    version = version1;
                }
                else
                {
                    stream = File.Open(filename + ".2", FileMode.Open);
                    version = version2;
                }

                reader = new BinaryReader(stream);
                try
                {
                    // The header was read from the temporary stream, not this one, so it is read
                    // again here only to move this fresh stream past it before callers read the
                    // payload.
                    int dummy = reader.ReadInt32();
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }


            }
            else
            {
                // With one copy present, that copy is opened. If neither exists, .1 is opened with
                // FileMode.Open, which throws FileNotFoundException, and construction fails.
                if (fi1.Exists)
                {
                    stream = File.Open(filename + ".1", FileMode.Open);
                }
                else if (fi2.Exists)
                {
                    stream = File.Open(filename + ".2", FileMode.Open);
                }
                else
                {
                    stream = File.Open(filename + ".1", FileMode.Open);
                }

                reader = new BinaryReader(stream);
                try
                {
                    version = reader.ReadInt32();
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
        }

        /// <summary>
        /// Values come back in the order the writer wrote them. A type mismatch misreads the bytes,
        /// and reading past the end throws EndOfStreamException.
        /// </summary>
        public int ReadInt32()
        {
            return reader.ReadInt32();
        }
        public string ReadString()
        {
            return reader.ReadString();
        }

        #region IDisposable Support
        private bool disposedValue = false;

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

        /// <summary>
        /// The reader is disposed before its stream. Dispose(bool) only records the disposed flag.
        /// </summary>
        public void Dispose()
        {
            if (reader != null)
                reader.Dispose();
            if (stream != null)
                stream.Dispose();

            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
