/*
 * Keeps a map from package id to the MD5 hash of a file, held as a JObject and mirrored to a JSON
 * file under /tmp. Initialize loads that file once. AddCandidate and RemoveCandidate change the
 * in-memory map and rewrite the whole file after each change. IsInBlacklist hashes the given file
 * again and compares the result with the stored hash, so an entry matches only while the file's
 * bytes are unchanged. Initialize must run before any write, because a write saves only what is in
 * memory and would overwrite entries that were never loaded.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Tizen.Tv.App.FirstScreen.Common;

namespace PreviewUpdater
{
    class BlacklistManager
    {
        private const string blacklistFile = "/tmp/preview-updater-blacklist.json";

        static BlacklistManager instance = null;
        /// <summary>
        /// Lazily creates the single instance on first access. The constructor loads nothing, so
        /// the map stays empty until Initialize is called.
        /// </summary>
        public static BlacklistManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BlacklistManager();
                }
                return instance;
            }
        }

        JObject blacklistObj = new JObject() ;

        private BlacklistManager()
        {
        }

        /// <summary>
        /// If the file is missing, the current map is left as it is. If parsing throws, the error
        /// is logged and the map keeps its previous contents instead of failing startup.
        /// </summary>
        private void LoadBlacklist()
        {
            Logger.Debug("LoadBlacklist");

            Logger.Debug("Blacklist File : " + blacklistFile);
            FileInfo fi = new FileInfo(blacklistFile);
            if (fi.Exists)
            {
                try
                {
                    blacklistObj = JObject.Parse(File.ReadAllText(blacklistFile));
                }
                catch (Exception err)
                {
                    Logger.Error("Exception while parsing " + blacklistFile + ": " + err.ToString());
                }

                if (blacklistObj == null)
                {
                    blacklistObj = new JObject();
                }
            }
        }

        /// <summary>
        /// Hashes the file as a stream and formats it as 32 lowercase hex characters with no
        /// dashes; for example bytes 0A-FF-… become "0aff…". File.OpenRead throws if the path does
        /// not exist, and that exception reaches the caller.
        /// </summary>
        private string CalculateMD5(string filepath)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(filepath))
                {
                    var hash = md5.ComputeHash(stream);
                    return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
                }
            }
        } 

        /// <summary>
        /// Replaces the whole file with the current map in JObject's default indented JSON form.
        /// </summary>
        private void SyncToFile()
        {
            File.WriteAllText(blacklistFile, blacklistObj.ToString());
        }

        public void Initialize()
        {
            Logger.Debug("Initialize");

            LoadBlacklist();
        }

        /// <summary>
        /// Returns true only when the package has a non-empty stored hash that equals the hash of
        /// the file now at filepath. A missing entry or changed file contents both give false.
        /// </summary>
        public bool IsInBlacklist(string packageId, string filepath)
        {
            Logger.Debug("CheckBlacklist " + packageId + " / " + filepath);

            string md5 = (string)blacklistObj[packageId];
            if (string.IsNullOrEmpty(md5))
            {
                Logger.Error("CheckBlacklist : " + packageId + " not in blacklist");

                return false;
            }

            if (md5 != CalculateMD5(filepath))
            {
                Logger.Error("CheckBlacklist : " + packageId + " was in blacklist but different dll");

                return false;
            }

            Logger.Error("CheckBlacklist : " + packageId + " in blacklist");
            return true;
        }

        /// <summary>
        /// Overwrites any earlier hash for the same package and saves it to disk at once, so the
        /// entry outlives the process.
        /// </summary>
        public void AddCandidate(string packageId, string filepath)
        {
            Logger.Debug("AddCandidate " + packageId + " / " + filepath);

            string md5 = CalculateMD5(filepath);
            blacklistObj[packageId] = md5;

            Logger.Debug("md5 : " + md5);

            SyncToFile();
        }

        /// <summary>
        /// Removing an absent id leaves the map unchanged, but the file is still rewritten.
        /// </summary>
        public void RemoveCandidate(string packageId)
        {
            Logger.Debug("RemoveCandidate " + packageId);

            blacklistObj.Remove(packageId);

            SyncToFile();
        }

    }
}
