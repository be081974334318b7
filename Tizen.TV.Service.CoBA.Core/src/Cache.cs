/*
 * Reads and writes a whole text file as one string for subclasses. Load returns the file's
 * contents, or an empty string when the file or its directory is missing. Save overwrites the file
 * and reports success as a bool.
 */
using System;
using System.IO;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    using Debug = Tizen.TV.Service.CoBA.Common.FSLogger;

    // 파일로 저장 하거나 불러오거나.....
    class Cache
    {
        protected string Load(string filename)
        {
            FSLogger.Debug("Load:" + filename);
            string ret = null;
            try
            {
                var finfo = new FileInfo(filename);
                // FileMode.Open needs an existing file, so a missing file or directory lands in
                // the catches below.
                using (var fs = finfo.Open(FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        ret = sr.ReadToEnd();
                    }
                }
            }
            catch (DirectoryNotFoundException e)
            {
                FSLogger.Debug("> " + e.Message);
                return "";
            }
            catch (FileNotFoundException e)
            {
                FSLogger.Debug("> " + e.Message);
                return "";
            }
            catch (Exception e)
            {
                // Any other failure is logged and rethrown, so callers see it rather than an empty
                // string.
                FSLogger.Exception(e);
                throw e;
            }
            return ret;
        }

        protected bool Save(string filename, string data)
        {
            try
            {
                var finfo = new FileInfo(filename);
                // FileMode.Create truncates an existing file or creates a new one; a missing
                // directory is caught below and yields false.
                using (var fs = finfo.Open(FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(data);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return false;
        }
    }
}
