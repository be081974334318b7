/*
 * Keeps a logical file as two alternating copies, name.1 and name.2, so that writing a new copy
 * leaves the previous one on disk. Each copy starts with an Int32 version. FSBinaryWriter
 * overwrites the copy that is not the newest and stamps it with the next version. FSBinaryReader
 * opens the copy with the higher version and positions itself after that header. FSFile checks
 * whether either copy ends with the text marker EOFCOBA and deletes both copies. Payload values
 * must be read back in the order and types they were written.
 */
using System;
using System.Linq;

using System.IO;

namespace Tizen.TV.Service.CoBA.Common
{
    public class FSFile
    {
        /// <summary>
        /// Returns true only when at least one existing, non-empty copy has a last line containing
        /// EOFCOBA. The binary data is split into text lines by File.ReadLines, and only the last
        /// of those lines is checked.
        /// </summary>
        public static bool Exists(string filename)
        {
            bool resultFile1 = File.Exists(filename + ".1");
            bool resultFile2 = File.Exists(filename + ".2");

            if (!resultFile1 && !resultFile2)
            {
                return false;
            }

            bool check1 = false;
            bool check2 = false;

            string lastLineOfFile = "";
            // An empty copy is skipped because Last() on the empty sequence from an empty file
            // would throw.
            if (resultFile1)
            {
                FileInfo info1 = new FileInfo(filename + ".1");
                if (info1.Length != 0)
                {
                    lastLineOfFile = File.ReadLines(filename + ".1").Last();
                    if (lastLineOfFile.Contains("EOFCOBA"))
                    {
                        check1 = true;
                    }
                }
            }
            if (resultFile2)
            {
                FileInfo info2 = new FileInfo(filename + ".2");
                if (info2.Length != 0)
                {
                    lastLineOfFile = File.ReadLines(filename + ".2").Last();
                    if (lastLineOfFile.Contains("EOFCOBA"))
                    {
                        check2 = true;
                    }
                }
            }

            // Example: if name.1 exists without the marker and name.2 ends with it, the first
            // branch fails and the second returns true.
            if (resultFile1 && check1)
            {
                return true;
            }
            else if (resultFile2 && check2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each copy is deleted in its own try, so a failure on name.1 is logged and name.2 is
        /// still removed.
        /// </summary>
        public static void Remove(string filename)
        {
            try
            {
                FileInfo info = new FileInfo(filename + ".1");
                if (info.Exists)
                {
                    info.Delete();
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error("Message:" + e.Message);
            }

            try
            {
                FileInfo info = new FileInfo(filename + ".2");
                if (info.Exists)
                {
                    info.Delete();
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error("Message:" + e.Message);
            }
        }
    }

    public class FSBinaryWriter : IDisposable
    {
        /// <summary>
        /// stream1 and stream2 hold only the copies opened to read their versions, and both are
        /// closed before the constructor returns. stream is the copy being written.
        /// </summary>
        private Stream stream1 = null;
        private Stream stream2 = null;
        private Stream stream = null;
        private BinaryWriter writer = null;
        private int version = 0;
        private string name = "";

        /// <summary>
        /// Chooses the target copy and writes the new version header at once, so that copy is
        /// truncated on disk as soon as the writer is constructed.
        /// </summary>
        public FSBinaryWriter(string filename)
        {
            FSLogger.Debug("BinaryWriter : " + filename);
            FileInfo info1 = new FileInfo(filename + ".1");
            FileInfo info2 = new FileInfo(filename + ".2");
            this.name = filename;

            BinaryReader infoReader1 = null;
            BinaryReader infoReader2 = null;

            if (info1.Exists && info2.Exists)
            {
                int vresion1 = 0;
                int vresion2 = 0;

                // A copy that can't be opened, or is shorter than four bytes, keeps version 0
                // here, which makes it the one to overwrite.
                try
                {
                    using (stream1 = File.Open(filename + ".1", FileMode.Open))
                    {
                        using (infoReader1 = new BinaryReader(stream1))
                        {
                            vresion1 = infoReader1.ReadInt32();
                        }
                    }
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Error("Message:" + e.Message);
                }

                try
                {
                    using (stream2 = File.Open(filename + ".2", FileMode.Open))
                    {
                        using (infoReader2 = new BinaryReader(stream2))
                        {
                            vresion2 = infoReader2.ReadInt32();
                        }
                    }
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Error("Message:" + e.Message);
                }


                // Example: versions 5 and 4 overwrite name.2 with version 6. On a tie, such as 0
                // and 0 after two failed reads, name.1 is overwritten with version 1.
                if (vresion1 > vresion2)
                {
                    version = vresion1 + 1;
                    stream = File.Open(filename + ".2", FileMode.Create);
                }
                else
                {
                    version = vresion2 + 1;
                    stream = File.Open(filename + ".1", FileMode.Create);
                }

                writer = new BinaryWriter(stream);
                writer.Write(version);
            }
            else
            {
                // With at most one copy present, its version plus one is written to the other
                // name; with none present, name.1 is created with version 0. Example: when only
                // name.1 exists, with version 3, it is left untouched and name.2 is created with
                // version 4.
                BinaryReader infoReader = null;
                string oldFile = "";
                if (info1.Exists)
                {
                    stream = File.Open(filename + ".1", FileMode.Open);
                    oldFile = filename + ".2";
                }
                else if (info2.Exists)
                {
                    stream = File.Open(filename + ".2", FileMode.Open);
                    oldFile = filename + ".1";
                }
                else
                {
                    oldFile = filename + ".1";
                }

                if (stream != null)
                {
                    try
                    {
                        using (infoReader = new BinaryReader(stream))
                        {
                            version = infoReader.ReadInt32() + 1;
                        }
                    }
                    catch (global::System.Exception e)
                    {
                        FSLogger.Error("Message:" + e.Message);
                    }
                    // The old stream is disposed here as well before the field is reassigned to
                    // the new copy.
                    stream.Dispose();
                }
                stream = File.Open(oldFile, FileMode.Create);
                writer = new BinaryWriter(stream);
                writer.Write(version);
            }
        }

        /// <summary>
        /// BinaryWriter writes strings length-prefixed, so they must be read back with ReadString.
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

        /// <summary>
        /// This overload only records disposal; the streams are released by the public Dispose.
        /// </summary>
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
        /// Flush(true) asks the file system to write buffered data through to the device before the
        /// writer and stream are closed. Any exception is logged and not rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                FSLogger.Debug("Dispose : " + name);
                if (writer != null)
                {
                    FSLogger.Debug($". : {writer.BaseStream}");
                    global::System.IO.FileStream fileStream = (writer.BaseStream as FileStream);
                    if (fileStream != null)
                    {
                        FSLogger.Debug("Flush");
                        fileStream.Flush(true);
                    }
                }
                stream?.Flush();
                writer?.Dispose();
                stream?.Dispose();
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e);
            }
        }
        #endregion
    }

    public class FSBinaryReader : IDisposable
    {
        private Stream stream = null;
        private BinaryReader reader = null;
        private int version = 0;

        /// <summary>
        /// The chosen copy's header is consumed here, so the first ReadInt32 or ReadString returns
        /// payload data.
        /// </summary>
        public FSBinaryReader(string filename)
        {
            FSLogger.Debug("FSBinaryReader : " + filename);
            FileInfo info1 = new FileInfo(filename + ".1");
            FileInfo info2 = new FileInfo(filename + ".2");


            if (info1.Exists && info2.Exists)
            {
                Stream stream1 = null;
                Stream stream2 = null;
                BinaryReader reader1 = null;
                BinaryReader reader2 = null;
                int version1 = 0;
                int version2 = 0;


                // Both copies are opened before their versions are read, so a failure to open
                // either one throws out of the constructor. A failed header read only leaves that
                // version at 0.
                using (stream1 = File.Open(filename + ".1", FileMode.Open))
                {
                    using (stream2 = File.Open(filename + ".2", FileMode.Open))
                    {
                        try
                        {
                            using (reader1 = new BinaryReader(stream1))
                            {
                                version1 = reader1.ReadInt32();
                            }
                        }
                        catch (global::System.Exception e)
                        {
                            FSLogger.Error("Message:" + e.Message);
                        }
                        try
                        {
                            using (reader2 = new BinaryReader(stream2))
                            {
                                version2 = reader2.ReadInt32();
                            }
                        }
                        catch (global::System.Exception e)
                        {
                            FSLogger.Error("Message:" + e.Message);
                        }
                    }
                }


                FSLogger.Debug($"Version {version1} / {version2}");
                // Example: versions 5 and 6 open name.2, and a tie, including two unreadable
                // headers, also opens name.2.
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
                // Reads past the header so that reading starts at the payload; the version field
                // keeps the value from the comparison above.
                try
                {
                    int version = reader.ReadInt32();
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Error(e);
                }
            }
            else
            {
                if (info1.Exists)
                {
                    stream = File.Open(filename + ".1", FileMode.Open);
                }
                else if (info2.Exists)
                {
                    stream = File.Open(filename + ".2", FileMode.Open);
                }
                else
                {
                    // With neither copy present, opening name.1 with FileMode.Open throws
                    // FileNotFoundException out of the constructor.
                    stream = File.Open(filename + ".1", FileMode.Open);
                }

                reader = new BinaryReader(stream);
                try
                {
                    version = reader.ReadInt32();
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }

        /// <summary>
        /// BinaryReader throws EndOfStreamException when asked to read past the end of the data.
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
        /// Disposing the reader also closes the stream, and calling Dispose on the stream a second
        /// time is allowed.
        /// </summary>
        public void Dispose()
        {
            reader?.Dispose();
            stream?.Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
