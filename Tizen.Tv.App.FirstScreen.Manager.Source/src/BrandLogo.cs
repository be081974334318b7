/*
 * Resolves brand names to logo entries read from two tab-separated list files, one for sources and
 * one for the launcher, found under a resource package on Tizen Lite or a fixed home folder
 * otherwise. A singleton holds one caching Proxy per logo type, each wrapping a RealSubject that
 * parses its file lazily and re-parses when the file's write time or size changes. Callers must
 * get a Ready result before lookups run; until then lookups return nothing. A background thread
 * started by the constructor polls both files and asks the source manager to rebuild its list once
 * they appear late.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    public class BrandLogo
    {
        public enum EBrandLogoType
        {
            Source,
            Launcher
        };

        private static readonly int SLEEP_1_SEC = 1 * 1000;
        private static readonly int RETRY_60_TIMES = 60;

        /// <summary>
        /// Both types use the same file name; the folders in basePath keep the two lists apart.
        /// </summary>
        private static readonly string CA_SOURCE_LOGO_INFO = "logolist.info";
        private static readonly string CA_LAUNCHER_LOGO_INFO = "logolist.info";

        /// <summary>
        /// Read only while the static path tables below are built. When no installed package value
        /// matches, FirstOrDefault yields a default pair whose Value is null, so the fixed folder
        /// is returned; a failed lookup also falls back to it.
        /// </summary>
        private static string TIZEN_USER_HOME
        {
            get
            {
                try
                {
                    if (SystemProperty.IsTizenLite)
                    {
                        string rootPath = CSFSResourceManager.GetInstance().Installed.Where(kvp => kvp.Value.Contains("com.quavilor.tv.csfs.res.tizen-lite")).FirstOrDefault().Value;
                        if (!String.IsNullOrEmpty(rootPath))
                        {
                            return rootPath + "/Resource/BrandLogo/";
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"Cannot retrieve Installed resource pkg Info: { e.Message }");
                }

                return "/opt/usr/home/owner/.canalysis/Icon/";
            }
        }

        private static readonly Dictionary<EBrandLogoType, string> basePath =
            new Dictionary<EBrandLogoType, string>()
            {
                { EBrandLogoType.Source, TIZEN_USER_HOME + "Source/" },
                { EBrandLogoType.Launcher, TIZEN_USER_HOME + "Launcher/" }
            };

        /// <summary>
        /// Static initializers run in textual order, so basePath must stay above this table and
        /// both must stay above instance, whose constructor reads fullPath.
        /// </summary>
        private static readonly Dictionary<EBrandLogoType, string> fullPath =
            new Dictionary<EBrandLogoType, string>()
            {
                { EBrandLogoType.Source, basePath[EBrandLogoType.Source] + CA_SOURCE_LOGO_INFO },
                { EBrandLogoType.Launcher, basePath[EBrandLogoType.Launcher] + CA_LAUNCHER_LOGO_INFO }
            };

        private static readonly BrandLogo instance = new BrandLogo();

        private Dictionary<EBrandLogoType, BrandLogoLoader> proxies = null;

        /// <summary>
        /// Private so the static instance is the only object; the readiness thread is started once
        /// here.
        /// </summary>
        private BrandLogo()
        {
            Logger.Debug("BrandLogoLoader created!!!");
            proxies = new Dictionary<EBrandLogoType, BrandLogoLoader>()
            {
                { EBrandLogoType.Source, new Proxy(fullPath[EBrandLogoType.Source]) },
                { EBrandLogoType.Launcher, new Proxy(fullPath[EBrandLogoType.Launcher]) }
            };
            new Thread(InitializingThread).Start();
        }

        ~BrandLogo() { }

        public static BrandLogo GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Returns false both when the list file is not usable yet and when the brand has no entry.
        /// Entries built by Parse always carry a non-null first item, so a found brand yields true.
        /// </summary>
        public bool HasBrandLogo(EBrandLogoType type, string brandName)
        {
            if (!proxies[type].Ready())
            {
                Logger.Debug($"[{type}] BrandLogo is not ready yet! Wait for .canalysis is ready!!!");
                return false;
            }

            Logger.Debug("Type : " + type.ToString() + " BrandName : " + brandName);

            Tuple<string, string> info;
            proxies[type].Request(brandName, out info);
            return info?.Item1 != null ? true : false;
        }

        public string BasePath(EBrandLogoType type)
        {
            return basePath[type];
        }

        /// <summary>
        /// logoInfo is null when the type is not ready or the brand is unknown; otherwise it is the
        /// first and second logo columns from the list file, with an empty second item for
        /// two-column lines.
        /// </summary>
        public void GetBrandLogo(EBrandLogoType type
            , string brandName, out Tuple<string, string> logoInfo)
        {
            if (!proxies[type].Ready())
            {
                Logger.Debug($"[{type}] BrandLogo is not ready yet! Wait for .canalysis is ready!!!");
                logoInfo = null;
                return;
            }

            proxies[type].Request(brandName, out logoInfo);
        }

        /// <summary>
        /// Polls both proxies once a second for up to 60 tries. retryCount stays 0 only when both
        /// files were already usable on the first check; any later success or the timeout after 60
        /// tries triggers a manual source list update, so lists built before the files existed can
        /// be redone.
        /// </summary>
        private void InitializingThread()
        {
            int retryCount = 0;
            while (retryCount < RETRY_60_TIMES)
            {
                if (proxies[EBrandLogoType.Source].Ready()
                    && proxies[EBrandLogoType.Launcher].Ready())
                    break;

                retryCount++;

                Thread.Sleep(SLEEP_1_SEC);
            }

            Logger.Debug($"End of BrandLogo Ready --- Retry Count:[{retryCount}] ==> Try to update SourceList manually...");

            if (retryCount > 0)
            {
                SourceManager.GetInstance().TryToUpdateSourceList();
            }
        }

        private abstract class BrandLogoLoader
        {
            public abstract void Request(string brandName
                , out Tuple<string, string> resourceInfo);

            public abstract bool Ready();
        }

        /// <summary>
        /// Keeps its own cache of successful lookups in front of the parsed table held by
        /// RealSubject.
        /// </summary>
        private class Proxy : BrandLogoLoader
        {
            private Dictionary<string, Tuple<string, string>> brandLogoList
                = new Dictionary<string, Tuple<string, string>>();

            private RealSubject realSubject = null;
            private bool ready = false;

            public Proxy(string targetPath)
            {
                realSubject = new RealSubject(targetPath);
            }

            /// <summary>
            /// A changed file clears this cache and makes RealSubject re-parse, then the lookup
            /// falls through to RealSubject. Only when the file is unchanged is a cached entry
            /// returned directly. Misses are never cached, so an unknown brand is looked up in
            /// RealSubject on every call.
            /// </summary>
            public override void Request(string brandName
                , out Tuple<string, string> resourceInfo)
            {
                if (realSubject.IsModified())
                {
                    brandLogoList.Clear();
                    realSubject.Refresh();
                }
                else if (brandLogoList.ContainsKey(brandName))
                {
                    resourceInfo = brandLogoList[brandName];
                    Logger.Debug("Hit!!! : " + brandName + " | "
                        + resourceInfo.Item1 + " | " + resourceInfo.Item2);
                    return;
                }

                realSubject.Request(brandName, out resourceInfo);
                if (resourceInfo != null)
                {
                    brandLogoList.Add(brandName, resourceInfo);
                }
            }

            /// <summary>
            /// Latches: once the file has been seen as usable, later calls return true without
            /// touching the file again.
            /// </summary>
            public override bool Ready()
            {
                if (!ready)
                {
                    ready = realSubject.Ready();
                }

                return ready;
            }
        }

        private class RealSubject : BrandLogoLoader
        {
            /// <summary>
            /// Grace period after construction during which failures to read the file are logged
            /// only at debug level.
            /// </summary>
            private static readonly int ELAPSED_TIME_1_MIN = 60 * 1000;

            private string targetPath;

            private Dictionary<string, Tuple<string, string>> brandLogoList
                = new Dictionary<string, Tuple<string, string>>();

            /// <summary>
            /// Write time and size captured at the last successful Parse; IsModified compares the
            /// file against them.
            /// </summary>
            private DateTime lastWriteTimeUtc = new DateTime();
            private long fileSize = 0;
            private long startTimeInMillisecond = 0;

            public RealSubject(string targetPath)
            {
                this.targetPath = targetPath;
                startTimeInMillisecond = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();
            }

            /// <summary>
            /// Parses on first use. If the file yields no valid lines the table stays empty, so
            /// every request parses the file again.
            /// </summary>
            public override void Request(string brandName
                , out Tuple<string, string> resourceInfo)
            {
                if (brandLogoList.Count == 0)
                {
                    Logger.Debug("BrandLogoList is empty. Need to Parse!!!");
                    Parse();
                }

                if (brandLogoList.ContainsKey(brandName))
                {
                    resourceInfo = brandLogoList[brandName];
                }
                else
                    resourceInfo = null;
            }

            /// <summary>
            /// Usable means the file exists and is not empty; a zero-length file counts as not
            /// ready.
            /// </summary>
            public override bool Ready()
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(targetPath);

                    if (fileInfo.Exists && fileInfo.Length > 0)
                    {
                        Logger.Debug($"Ready to use {targetPath}");
                        return true;
                    }
                }
                catch (Exception e)
                {
                    long currentTimeInMillisecond
                        = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();
                    long elapsedTime = currentTimeInMillisecond - startTimeInMillisecond;
                    // A negative elapsed time means the clock moved backwards; it is treated like
                    // the minute having passed so the exception is not hidden.
                    if (elapsedTime > ELAPSED_TIME_1_MIN || elapsedTime < 0)
                    {
                        Logger.Exception(e);
                    }
                    else
                    {
                        Logger.Debug($"Elapsed Time:[{elapsedTime}] Exception: {e}");
                    }
                }

                return false;
            }

            /// <summary>
            /// Any failure to read the file's details counts as modified. Before the first
            /// successful Parse the stored write time is the default DateTime and the size 0, so a
            /// present, non-empty file reports modified and forces a parse.
            /// </summary>
            public bool IsModified()
            {
                bool modified = true;
                try
                {
                    FileInfo fileInfo = new FileInfo(targetPath);

                    modified = (lastWriteTimeUtc != fileInfo.LastWriteTimeUtc
                        || fileSize != fileInfo.Length);
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }

                Logger.Debug(targetPath + " is " + (modified ? "modified" : "unchanged"));

                return modified;
            }

            /// <summary>
            /// Called by Proxy after IsModified returned true; clearing first drops entries removed
            /// from the file.
            /// </summary>
            public void Refresh()
            {
                Logger.Debug("Refresh : " + targetPath);
                brandLogoList.Clear();
                Parse();
            }

            /// <summary>
            /// Each line is split on tabs. For example "brand\ta.png" stores ("a.png", ""), and
            /// "brand\ta.png\tb.png" stores ("a.png", "b.png"); lines with any other column count
            /// are skipped. When a brand name repeats, the first line wins.
            /// </summary>
            private void Parse()
            {
                Logger.Debug("BrandLogo Parse Begin : " + targetPath);

                try
                {
                    FileInfo tempInfo = new FileInfo(targetPath);

                    using (FileStream fs = tempInfo.OpenRead())
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        string line;

                        while ((line = sr.ReadLine()) != null)
                        {
                            var splitedLine = line.Split('\t');

                            switch (splitedLine.Length)
                            {
                                case 2:
                                    if (!brandLogoList.ContainsKey(splitedLine[0]))
                                        brandLogoList.Add(splitedLine[0], new Tuple<string, string>(splitedLine[1], ""));
                                    break;
                                case 3:
                                    if (!brandLogoList.ContainsKey(splitedLine[0]))
                                        brandLogoList.Add(splitedLine[0], new Tuple<string, string>(splitedLine[1], splitedLine[2]));
                                    break;
                            }
                        }
                    }

                    // Stamped only after the whole file was read, so IsModified compares against
                    // the contents now in the table.
                    lastWriteTimeUtc = tempInfo.LastWriteTimeUtc;
                    fileSize = tempInfo.Length;

                    Logger.Debug("BrandLogo Parse End : " + targetPath);
                }
                catch (FileNotFoundException e)
                {
                    // A missing file leaves an empty table and a zero size, so later requests try
                    // to parse again.
                    Logger.Error($"Exception: {e}");
                    brandLogoList.Clear();
                    fileSize = 0;
                }
                catch (DirectoryNotFoundException e)
                {
                    Logger.Error($"Exception: {e}");
                    brandLogoList.Clear();
                    fileSize = 0;
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            }
        }
    }
}
