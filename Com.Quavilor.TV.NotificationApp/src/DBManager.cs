/*
 * Opens or builds an SQLite file for notification data and checks it before use. The constructor
 * stores the path and version, then runs a validation pass: a missing file is created, a
 * zero-length or corrupt file is deleted and rebuilt, and an integrity check runs on the open
 * connection. Subclasses supply the table layout and the migration step, and the pass calls both.
 * The stored user_version decides whether migration runs. One connection is shared by every helper
 * and released by Dispose or the finalizer.
 */
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using Tizen;


namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>
    /// This class manages a database about the notification data.
    /// </summary>
    public abstract class DBManager : IDisposable
    {
        /// <summary>
        /// Db connection
        /// </summary>
        public SqliteConnection DbConnection { get; internal set; } = null;
        /// <summary>
        /// Db file name
        /// </summary>
        public string FileName { get; internal set; } = string.Empty;
        /// <summary>
        /// Db current schema version
        /// </summary>
        public int Version { get; internal set; } = 0;

        /// <summary>
        /// Counts recoveries over the life of this instance and is never reset, so the cap below
        /// limits the total, not one validation pass.
        /// </summary>
        private int recoveryCount = 0;
        /// <summary>
        /// Once recoveryCount passes this, on the eleventh call, RecoveryDB still deletes the file
        /// but no longer reconnects or rebuilds it.
        /// </summary>
        private const int MAX_RETRY_NUM = 10;

        /// <summary>
        /// This creates DBManager instance
        /// </summary>
        /// <param name="path">Db file path</param>
        /// <param name="version">Db current schema version</param>
        public DBManager(string path, int version = 0)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new Exception("invalid parameter.");
            }
            FileName = path;
            Version = version;
            NotiLogger.Info($"file name:{FileName}, version:{Version}");
            // Validation runs inside the base constructor, so the abstract CreateTable and
            // Migration can execute before a subclass constructor body has run.
            CheckDBValidation();
        }

        ~DBManager()
        {
            // A second Dispose does nothing, because DisconnectDB sets DbConnection to null after
            // the first release.
            Dispose();
        }

        private void CreateDB()
        {
            NotiLogger.Info("create db");
            DbConnection = new SqliteConnection("URI=file:" + FileName);
            DbConnection.Open();
            // Tables are created before the version stamp, so a later GetUserVersion on this file
            // returns the constructor's Version.
            CreateTable();
            SetUserVersion();
        }

        private void DisconnectDB()
        {
            NotiLogger.Info("disconnect db");
            if(DbConnection != null)
            {
                if(ConnectionState.Open == DbConnection.State)
                {
                    DbConnection.Close();
                }
                DbConnection.Dispose();
                DbConnection = null;
            }
        }

        private void RecoveryDB()
        {
            recoveryCount++;
            NotiLogger.Error($"recovery db..{recoveryCount}");
            // The file is deleted while the old connection may still be open. DisconnectDB then
            // drops that connection, and CreateDB opens a new one on the missing path, which gives
            // an empty database.
            File.Delete(FileName);

            if (recoveryCount > MAX_RETRY_NUM)
            {
                NotiLogger.Error("failed to recovery");
                return;
            }

            DisconnectDB();
            CreateDB();
        }

        private void CheckDBValidation()
        {
            if (!File.Exists(FileName))
            {
                NotiLogger.Info("file does not exist");
                CreateDB();
            }
            else
            {
                FileInfo fi = new FileInfo(FileName);
                //check db file size
                if (fi.Length == 0)
                {
                    NotiLogger.Error("file size is 0, need to recovery");
                    RecoveryDB();
                }
                else
                {
                    // Only the connection object is made here; the try block below opens it.
                    if (DbConnection == null)
                    {
                        NotiLogger.Info("connect db");
                        DbConnection = new SqliteConnection("Data Source=" + FileName);
                    }
                }
            }

            // The connection can only be null here if RecoveryDB hit its retry cap.
            if (DbConnection == null)
            {
                throw new Exception("failed to connection");
            }

            try
            {
                if (DbConnection.State != ConnectionState.Open)
                {
                    NotiLogger.Info("open db");
                    DbConnection.Open();
                }

                string text = "pragma integrity_check;";
                bool needRecovery = false;
                // Only the first result row is read; any first value other than "ok" marks the
                // file for recovery.
                using (SqliteCommand command1 = new SqliteCommand(text, DbConnection))
                using (SqliteDataReader reader1 = command1.ExecuteReader())
                {
                    //check integrity
                    if (reader1.Read())
                    {
                        if (reader1.GetString(0).Equals("ok"))
                        {
                            NotiLogger.Info("integrity checking success");
                        }
                        else
                        {
                            NotiLogger.Error("need to recovery");
                            // The recovery runs after reader1 is closed.
                            needRecovery = true;
                        }
                    }
                }
                // RecoveryDB replaces DbConnection, so the version read below runs on the rebuilt
                // database.
                if (needRecovery)
                {
                    RecoveryDB();
                }

                int old_version = GetUserVersion();
                NotiLogger.Info($"old version:{old_version}, current version:{Version}");
                // Migration runs only when the stored version is exactly 1 and differs from
                // Version. For example, a file stamped 1 opened with Version 2 is migrated, while
                // a stored 0, -1 or 2 is left as it is.
                if (1 == old_version)
                {
                    if (old_version != Version)
                    {
                        NotiLogger.Error("Migration is needed");
                        // BEGIN EXCLUSIVE opens a transaction, so the new version stamp and the
                        // subclass migration either commit together in UnLockDB or are both
                        // discarded by the rollback below.
                        LockDB();
                        try
                        {
                            SetUserVersion();
                            Migration();
                        }
                        catch
                        {
                            using (SqliteCommand rollback = new SqliteCommand("ROLLBACK", DbConnection))
                            {
                                rollback.ExecuteNonQuery();
                            }
                            // A rethrown SqliteException lands in the catch below; any other
                            // exception type leaves the constructor.
                            throw;
                        }
                        UnLockDB();
                    }
                }

            }
            catch (SqliteException e)
            {
                NotiLogger.Error("message:" + e.Message);
                NotiLogger.Error("stack:" + e.StackTrace);
                NotiLogger.Error($"error code:{e.ErrorCode}");
                // Only these two error codes lead to recovery. Any other SQLite error is logged
                // and swallowed, and the connection is left as it is.
                if (SQLiteErrorCode.NotADatabase == e.ErrorCode || SQLiteErrorCode.Corrupt == e.ErrorCode)
                {
                    RecoveryDB();
                }
            }
        }

        /// <summary>
        /// This sets user_version number.
        /// </summary>
        public void SetUserVersion()
        {
            using (SqliteCommand cmd = new SqliteCommand($"pragma user_version = {Version}", DbConnection))
            {
                cmd.ExecuteNonQuery();
                NotiLogger.Info($"set user_version:{Version}");
            }
        }

        /// <summary>
        /// This gets user_version number.
        /// </summary>
        /// <returns>current user_version number.</returns>
        public int GetUserVersion()
        {
            using (SqliteCommand cmd = new SqliteCommand("pragma user_version", DbConnection))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    return reader.GetInt32(0);
                }
            }
            return -1;
        }

        /// <summary>
        /// This locks db.
        /// </summary>
        public void LockDB()
        {
            using (SqliteCommand cmd = new SqliteCommand("BEGIN EXCLUSIVE", DbConnection))
            {
                cmd.ExecuteNonQuery();
                NotiLogger.Info("lock db");
            }
        }

        /// <summary>
        /// This unlocks db.
        /// </summary>
        public void UnLockDB()
        {
            using (SqliteCommand cmd = new SqliteCommand("COMMIT", DbConnection))
            {
                cmd.ExecuteNonQuery();
                NotiLogger.Info("unlock db");
            }
        }

        /// <summary>
        /// This disposes all resources related to the db.
        /// </summary>
        public void Dispose()
        {
            DisconnectDB();
        }

        /// <summary>
        /// Called on a newly opened connection for a new or rebuilt file, before the version stamp
        /// is written.
        /// </summary>
        protected abstract void CreateTable();
        /// <summary>
        /// Called inside the exclusive transaction after the new version is written; if it throws,
        /// both are rolled back.
        /// </summary>
        protected abstract void Migration();
    }
}
