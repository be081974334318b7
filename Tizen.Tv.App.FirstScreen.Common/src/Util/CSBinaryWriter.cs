/*
 * Writes a new version of a binary file kept as two alternating copies: the path plus ".1" and the
 * path plus ".2". Only the older copy is overwritten, so the newer one stays untouched while this
 * write happens. The constructor reads both headers, picks the target file, truncates it and
 * writes a version one above the highest found. Callers then append values with Write, and Dispose
 * forces the data to disk and closes the file. CSBinaryReader later reads whichever copy holds the
 * higher version.
 */
using System;
using System.IO;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public class CSBinaryWriter : IDisposable
    {
        Stream stream1 = null;
        Stream stream2 = null;
        Stream stream = null;
        BinaryWriter writer = null;
        int version = 0;
        string name = "";

        public CSBinaryWriter(string filename)
        {
            Logger.Debug($"BinaryWriter : {filename}");

            FileInfo fi1 = new FileInfo(filename + ".1");
            FileInfo fi2 = new FileInfo(filename + ".2");

            name = filename;

            // Headers that can't be read count as 0. Example: .1 holds 5 and .2 holds 4, so
            // version 6 goes into .2. With .1 at 3 and .2 at 4, version 5 goes into .1, and a tie
            // also goes to .1.
            if (fi1.Exists && fi2.Exists)
            {
                int version1 = 0;
                int version2 = 0;
                try
                {
                    using (stream1 = File.Open(filename + ".1", FileMode.Open))
                    using (BinaryReader reader = new BinaryReader(stream1))
                    {
                        version1 = reader.ReadInt32();
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"Message:{e.Message}");
                }

                try
                {
                    using (stream2 = File.Open(filename + ".2", FileMode.Open))
                    using (BinaryReader reader = new BinaryReader(stream2))
                    {
                        version2 = reader.ReadInt32();
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"Message:{e.Message}");
                }


                if (version1 > version2)
                {
                    version = version1 + 1;
                    // FileMode.Create truncates an existing file, so nothing of the older copy
                    // remains after the new header is written.
                    stream = File.Open(filename + ".2", FileMode.Create);
                }
                else
                {
                    version = version2 + 1;
                    stream = File.Open(filename + ".1", FileMode.Create);
                }

                writer = new BinaryWriter(stream);
                writer.Write(version);

            }
            else
            {
                // With one copy present, it is opened only to read its header, and the new data
                // goes to the other name. With neither present, .1 is created.
                BinaryReader reader = null;
                String filename2 = "";
                if (fi1.Exists)
                {
                    stream = File.Open(filename + ".1", FileMode.Open);
                    filename2 = filename + ".2";

                }
                else if (fi2.Exists)
                {
                    stream = File.Open(filename + ".2", FileMode.Open);
                    filename2 = filename + ".1";
                }
                else
                {
                    filename2 = filename + ".1";
                }

                try
                {
                    // When neither copy exists, stream is null and the read throws, so version
                    // stays 0. Otherwise the stored version is written one higher, as in the branch
                    // that found both copies.
                    using (reader = new BinaryReader(stream))
                    {
                        version = reader.ReadInt32() + 1;
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"Message:{e.Message}");
                }

                // filename2 always names the copy other than the one just read, so that copy is
                // left as it was.
                if (stream != null)
                    stream.Dispose();
                stream = File.Open(filename2, FileMode.Create);

                writer = new BinaryWriter(stream);
                writer.Write(version);
            }
        }

        /// <summary>
        /// Values follow the version header in call order. CSBinaryReader must read them back in
        /// the same order and with the same types.
        /// </summary>
        public void Write(string value)
        {
            writer.Write(value);
        }
        public void Write(int value)
        {
            writer.Write(value);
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
        /// Flush(true) makes the FileStream push its buffer and the operating system's cache to the
        /// storage device, so the new version is on disk before the file is closed. Any exception
        /// in this method is logged and not rethrown, so callers never see a failed flush or close.
        /// </summary>
        public void Dispose()
        {
            try
            {

                Logger.Debug($"Dispose : {name}");
                if (writer != null)
                {
                    Logger.Debug($". : {writer.BaseStream}");

                    if (writer.BaseStream is FileStream)
                    {
                        Logger.Debug($"Flush");
                        (writer.BaseStream as FileStream).Flush(true);
                    }
                }

                if (stream != null)
                    stream.Flush();
                if (writer != null)
                    writer.Dispose();

                if (stream != null)
                    stream.Dispose();

                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
        #endregion
    }
}
