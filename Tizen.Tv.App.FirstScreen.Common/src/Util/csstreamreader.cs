/*
 * Text counterparts of CSBinaryWriter and CSBinaryReader. A file is kept as two alternating
 * copies, the path plus ".1" and plus ".2", and each copy starts with a line holding its version
 * number as decimal text. CSStreamWriter reads the header lines, opens the copy not holding the
 * highest version, writes a version one above it, then takes lines from WriteLine. CSStreamReader
 * opens the copy with the higher version, moves past its header line and hands out the remaining
 * text. All file choice happens in the constructors, and Dispose closes the stream each one keeps
 * open.
 */
using System;
using System.IO;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public class CSStreamWriter : IDisposable
    {
        Stream stream1 = null;
        Stream stream2 = null;
        Stream stream = null;
        StreamWriter writer = null;
        int version = 0;
        string name = "";

        public CSStreamWriter(string filename)
        {
            FileInfo fi1 = new FileInfo(filename + ".1");
            FileInfo fi2 = new FileInfo(filename + ".2");

            name = filename;

            // Both copies are opened only to read their header lines, and disposing each
            // StreamReader also closes its stream. A missing, empty or non-numeric first line
            // makes Int32.Parse throw, and that copy then counts as version 0.
            if (fi1.Exists && fi2.Exists)
            {
                stream1 = File.Open(filename + ".1", FileMode.OpenOrCreate);
                stream2 = File.Open(filename + ".2", FileMode.OpenOrCreate);
                int version1 = 0;
                int version2 = 0;
                try
                {
                    using (StreamReader reader = new StreamReader(stream1))
                    {
                        version1 = Int32.Parse(reader.ReadLine());
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"Message:{e.Message}");
                }

                try
                {
                    using (StreamReader reader = new StreamReader(stream2))
                    {
                        version2 = Int32.Parse(reader.ReadLine());
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"Message:{e.Message}");
                }

                // Example: .1 starts with "7" and .2 with "9", so version 10 is written into a
                // truncated .1. A tie also goes to .1.
                if (version1 > version2)
                {
                    version = version1 + 1;
                    stream = File.Open(filename + ".2", FileMode.Create);
                }
                else
                {
                    version = version2 + 1;
                    stream = File.Open(filename + ".1", FileMode.Create);
                }

                writer = new StreamWriter(stream);
                writer.WriteLine(version);

            }
            else
            {
                // With one copy present, it is read for its header and the new text goes to the
                // other name. With neither, stream stays null and new StreamReader(null) throws
                // ArgumentNullException inside the try. version then stays 0 and .1 is used.
                StreamReader reader = null;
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
                    using (reader = new StreamReader(stream))
                    {
                        version = Int32.Parse(reader.ReadLine()) + 1;
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"Message:{e.Message}");
                }

                if (stream != null)
                    stream.Dispose();
                stream = File.Open(filename2, FileMode.OpenOrCreate);

                writer = new StreamWriter(stream);
                writer.WriteLine(version);
            }
        }

        /// <summary>
        /// Each call adds one line after the version header, and CSStreamReader returns the lines
        /// in the same order.
        /// </summary>
        public void WriteLine(string value)
        {
            writer.WriteLine(value);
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
        /// writer.Flush first moves the StreamWriter's buffered text into the FileStream. Without
        /// it, the Flush(true) calls that follow would push to disk only what had already reached
        /// the stream. Flush(true) then forces the FileStream's buffer and the operating system
        /// cache to the device. Exceptions are logged and not rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Logger.Debug($"Dispose : {name}");
                if (writer != null)
                {
                    Logger.Debug($". : {writer.BaseStream}");
                    writer.Flush();

                    if (writer.BaseStream is FileStream)
                    {
                        Logger.Debug($"Flush");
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

    /// <summary>
    /// Opens the copy with the higher header version and leaves the reader on the line after the
    /// header.
    /// </summary>
    public class CSStreamReader : IDisposable
    {
        Stream stream = null;
        StreamReader reader = null;
        int version = 0;

        public CSStreamReader(string filename)
        {

            FileInfo fi1 = new FileInfo(filename + ".1");
            FileInfo fi2 = new FileInfo(filename + ".2");

            // Each copy's first line is parsed in its own try, so an unreadable copy counts as
            // version 0 and the other one wins. Example: .1 starts with "4" and .2 with "3", so .1
            // is opened; a tie opens .2.
            if (fi1.Exists && fi2.Exists)
            {
                Stream tmpstream1 = null;
                Stream tmpstream2 = null;
                StreamReader tmpreader1 = null;
                StreamReader tmpreader2 = null;

                int version1 = 0;
                int version2 = 0;


                try
                {
                    using (tmpstream1 = File.Open(filename + ".1", FileMode.Open))
                    {
                        using (tmpreader1 = new StreamReader(tmpstream1))
                        {
                            version1 = Int32.Parse(tmpreader1.ReadLine());
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"Message:{e.Message}");
                }

                try
                {
                    using (tmpstream2 = File.Open(filename + ".2", FileMode.Open))
                    {
                        using (tmpreader2 = new StreamReader(tmpstream2))
                        {
                            version2 = Int32.Parse(tmpreader2.ReadLine());
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"Message:{e.Message}");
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

                // The chosen copy is reopened, so its header line is read again to move past it,
                // and version is set from this second parse.
                reader = new StreamReader(stream);
                try
                {
                    version = Int32.Parse(reader.ReadLine());
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
            else
            {
                // With only one copy present, that copy is read. With neither, File.Open with
                // FileMode.Open throws FileNotFoundException and construction fails.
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

                reader = new StreamReader(stream);

                try
                {
                    version = Int32.Parse(reader.ReadLine());
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
        }

        /// <summary>
        /// EndOfStream and ReadLine both work through the StreamReader's buffer, so they can be
        /// mixed in a loop. ReadToEnd returns all text not yet read.
        /// </summary>
        public bool EndOfStream()
        {
            return reader.EndOfStream;
        }
        public String ReadLine()
        {
            return reader.ReadLine();
        }
        public String ReadToEnd()
        {
            return reader.ReadToEnd();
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
