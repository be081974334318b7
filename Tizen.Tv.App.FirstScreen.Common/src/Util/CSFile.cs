/*
 * Checks for and deletes a pair of files derived from one base name by appending the suffixes ".1"
 * and ".2".
 */
using System;
using System.IO;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public class CSFile
    {
        public static bool Exists(string filename)
        {
            // Only the ".1" variant is tested, so a lone ".2" file still reports false.
            return File.Exists(filename + ".1");
        }

        public static void Remove(string filename)
        {
            try
            {
                FileInfo file = new FileInfo(filename + ".1");
                if (file.Exists)
                    file.Delete();
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Message:{0}", e.Message));
            }
            // This is a separate try block, so a failure to delete the ".1" file is logged and the
            // ".2" file is still tried.
            try
            {
                FileInfo file = new FileInfo(filename + ".2");
                if (file.Exists)
                    file.Delete();
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Message:{0}", e.Message));
            }
        }
    }
}
