/*
 * Opens and looks after one SQLite database file, while a subclass supplies the table creation,
 * table verification and migration steps. The constructor validates the file. A missing file is
 * created, and an empty file is deleted and recreated. An existing file is opened, its tables are
 * verified, its integrity is checked, and it is migrated when its stored user_version is 1 and
 * differs from the requested version. Corrupt or non-database files go through RecoveryDB, which
 * deletes and recreates them. When no connection results, a one-second timer retries on the app's
 * synchronization context and calls OnRetrySuccess once a connection exists.
 */
using System;
using System.Data;
using System.Threading;
using Mono.Data.Sqlite;
using Tizen;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    public abstract class DBManager : IDisposable
    {
        /// <summary>
        /// Retry ticks allowed: the fifth tick (count 5 &gt; 4) disposes the timer, so at most four
        /// reconnect attempts run.
        /// </summary>
        private const int MAX_RETRYDB_COUNT = 4;
        /// <summary>
        /// Recovery cap: on the 11th call the file is still deleted but no new database is created.
        /// </summary>
        private const int MAX_RETRY_NUM = 10;
        private Timer retryDBTimer = null;
        private int retryDBCount = 0;
        /// <summary>
        /// Never reset, so the recovery cap counts over the whole lifetime of the instance.
        /// </summary>
        private int recoveryCount = 0;
        public SqliteConnection DbConnection { get; internal set; } = null;
        public string FileName { get; internal set; } = string.Empty;
        public int Version { get; internal set; } = 0;

        /// <summary>
        /// Validation runs inside the base constructor, so subclass overrides of CreateTable,
        /// VerifyTable and Migration execute before the subclass constructor body and must not
        /// depend on fields it sets.
        /// </summary>
        public DBManager(string path, int version=0)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new Exception("invalid parameter");
            }

            FileName = path;
            Version = version;

            ComUtil.LOGI(String.Format("file name:{0}, version:{1}", FileName, Version));
            CheckDBValidation();
        }

        /// <summary>
        /// The finalizer disposes the timer and connection when Dispose was not called.
        /// </summary>
        ~DBManager()
        {
            Dispose();
        }

        /// <summary>
        /// Leaves DbConnection null on a SqliteException; RecoveryDB and the retry callback rely on
        /// that null to detect failure. A new database gets user_version = Version, so a fresh file
        /// built with the default version stores 0.
        /// </summary>
        private void CreateDB()
        {
            ComUtil.LOGI("create db");
            try
            {
                DbConnection = new SqliteConnection("URI=file:" + FileName);
                DbConnection.Open();
                CreateTable();
                SetUserVersion();
            }
            catch (SqliteException sqliteEx)
            {
                ComUtil.LOGE(sqliteEx.Message);
                DisconnectDB();
            }
        }

        /// <summary>
        /// Does nothing without a connection, and always leaves DbConnection null afterwards.
        /// </summary>
        private void DisconnectDB()
        {
            ComUtil.LOGI("disconnect db");

            if (null != DbConnection)
            {
                if (ConnectionState.Open == DbConnection.State)
                {
                    DbConnection.Close();
                }

                DbConnection.Dispose();
                DbConnection = null;
            }
        }

        /// <summary>
        /// Deletion errors are only logged, and reconnection is still attempted; if the file could
        /// not be deleted, CreateDB reopens the old file.
        /// </summary>
        private void RecoveryDB()
        {
            recoveryCount++;

            ComUtil.LOGE(String.Format("recovery db...{0}", recoveryCount));
            try
            {
                System.IO.File.Delete(FileName);
            }
            catch (ArgumentException argEx)
            {
                ComUtil.LOGE(argEx.Message);
            }
            catch (System.IO.IOException ioEx)
            {
                ComUtil.LOGE(ioEx.Message);
            }
            catch (System.Security.SecurityException securityEx)
            {
                ComUtil.LOGE(securityEx.Message);
            }
            catch (UnauthorizedAccessException unAuthEx)
            {
                ComUtil.LOGE(unAuthEx.Message);
            }
            catch (NotSupportedException notSupportEx)
            {
                ComUtil.LOGE(notSupportEx.Message);
            }

            // For example, the 10th recovery still recreates the database (10 > 10 is false),
            // while the 11th leaves DbConnection as it was.
            if (recoveryCount > MAX_RETRY_NUM)
            {
                ComUtil.LOGE("failed to recovery");
                return;
            }
            DisconnectDB();
            CreateDB();
        }

        /// <summary>
        /// Runs on a timer thread and posts the work to NotificationServiceApp.currentContext, so
        /// CreateDB and OnRetrySuccess run on that context. Every tick increments retryDBCount,
        /// even when a connection already exists, so the timer stops after the fifth tick in any
        /// case.
        /// </summary>
        private void RetryDBTimerCb(Object state)
        {
            NotificationServiceApp.currentContext.Post((param) =>
            {
                if (this == null)
                {
                    return;
                }
                retryDBCount++;
                if (retryDBCount > MAX_RETRYDB_COUNT)
                {
                    ComUtil.LOGI("retryDBTimer dispose.");
                    retryDBTimer?.Dispose();
                    retryDBTimer = null;
                    return;
                }

                if (DbConnection == null)
                {
                    ComUtil.LOGI(String.Format("Retry DB...{0}", retryDBCount));
                    CreateDB();

                    if (DbConnection != null)
                    {
                        OnRetrySuccess();
                    }
                }

            }, null);
        }

        /// <summary>
        /// Hook for subclasses; it runs only when a timer retry produces a connection, not when the
        /// constructor succeeds directly.
        /// </summary>
        protected virtual void OnRetrySuccess()
        {

        }

        /// <summary>
        /// Picks one of three paths (create, recover, connect) and then either arms the retry timer
        /// or opens, verifies and checks the connection.
        /// </summary>
        private void CheckDBValidation()
        {
            if (!System.IO.File.Exists(FileName))
            {
                ComUtil.LOGI("file does not exist");
                CreateDB();
            }
            else
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(FileName);

                if (0 == fileInfo.Length)
                {
                    ComUtil.LOGE("file size is 0, need to recovery");
                    RecoveryDB();
                }
                else
                {
                    if (null == DbConnection)
                    {
                        ComUtil.LOGI("connect db");
                        // An existing non-empty file gets a connection that is not yet open; it is
                        // opened further down.
                        DbConnection = new SqliteConnection("Data Source=" + FileName);
                    }
                }
            }

            // A null connection here means creation or recovery failed. Any earlier timer is
            // replaced and the retry count restarts; the first retry comes after one second and
            // later ones every second.
            if (DbConnection == null)
            {
                if (retryDBTimer != null)
                {
                    retryDBTimer.Dispose();
                }
                retryDBCount = 0;
                retryDBTimer = new Timer(RetryDBTimerCb);
                retryDBTimer.Change(1000, 1000);
                ComUtil.LOGI("failed to connect DB, retry...");
            }
            else
            {
                try
                {
                    if (DbConnection.State != ConnectionState.Open)
                    {
                        ComUtil.LOGI("open db");
                        DbConnection.Open();
                    }

                    // Subclass table verification runs before the integrity check, on the opened
                    // connection.
                    VerifyTable();

                    // b. check integrity
                    string sql = "pragma integrity_check;";
                    bool needRecovery = false;
                    using (var command = new SqliteCommand(sql, DbConnection))
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                if (reader.GetString(0).Equals("ok"))
                                {
                                    ComUtil.LOGI("integrity checking success");
                                }
                                else
                                {
                                    ComUtil.LOGE("need to recovery");
                                    // The recovery runs after the reader is closed.
                                    needRecovery = true;
                                }
                            }
                        }
                    }
                    // Recovery replaces DbConnection, so the version check below reads the
                    // recreated database.
                    if (needRecovery)
                    {
                        RecoveryDB();
                    }

                    // Returns -1 when the query fails, which never matches 1 and so skips
                    // migration.
                    int oldVersion = GetUserVersion();
                    ComUtil.LOGI(String.Format("old version:{0}, current version:{1}", oldVersion, Version));

                    // c. check version
                    if (oldVersion == 1 && oldVersion != Version)
                    {
                        //do migration
                        ComUtil.LOGE("need to do migration");
                        // Runs only when the stored version is exactly 1. With Version 2 the steps
                        // are: BEGIN EXCLUSIVE, user_version = 2, Migration, then COMMIT, so the
                        // version write and the migration share one transaction. A stored 0 or 3
                        // is never migrated.
                        LockDB();
                        SetUserVersion();
                        Migration();
                        UnLockDB();
                    }
                }
                catch (SqliteException ex)
                {
                    ComUtil.LOGE("message:" + ex.Message);
                    ComUtil.LOGE("stack:" + ex.StackTrace);
                    ComUtil.LOGE(String.Format("error code:{0}", ex.ErrorCode));
                    // Only NotADatabase and Corrupt trigger recovery; other SQLite errors are
                    // logged and the connection is kept as it is.
                    if (ex.ErrorCode == SQLiteErrorCode.NotADatabase || ex.ErrorCode == SQLiteErrorCode.Corrupt)
                    {
                        //recovery db
                        RecoveryDB();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the Version property, not an argument. Errors are logged and swallowed, so
        /// callers get no signal of failure.
        /// </summary>
        public void SetUserVersion()
        {
            try
            {
                using (var command = new SqliteCommand(String.Format("pragma user_version = {0}", Version), DbConnection))
                {
                    command.ExecuteNonQuery();
                    ComUtil.LOGI(String.Format("set user_version:{0}", Version));
                }
            }
            catch (SqliteException sqliteEx)
            {
                ComUtil.LOGE(sqliteEx.Message);
            }
        }

        /// <summary>
        /// Yields the stored integer, or -1 when the query throws or returns no row.
        /// </summary>
        public int GetUserVersion()
        {
            try
            {
                using (var command = new SqliteCommand("pragma user_version", DbConnection))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            return reader.GetInt32(0);
                        }
                    }
                }
            }
            catch (SqliteException sqliteEx)
            {
                ComUtil.LOGE(sqliteEx.Message);
            }

            return -1;
        }

        /// <summary>
        /// Opens an exclusive transaction that stays open until UnLockDB commits it; a failure is
        /// only logged, so the paired COMMIT may then fail too.
        /// </summary>
        public void LockDB()
        {
            try
            {
                using (var command = new SqliteCommand("BEGIN EXCLUSIVE", DbConnection))
                {
                    command.ExecuteNonQuery();
                    ComUtil.LOGI("lock db");
                }
            }
            catch (SqliteException sqliteEx)
            {
                ComUtil.LOGE(sqliteEx.Message);
            }
        }

        public void UnLockDB()
        {
            try
            {
                using (var command = new SqliteCommand("COMMIT", DbConnection))
                {
                    command.ExecuteNonQuery();
                    ComUtil.LOGI("unlock db");
                }
            }
            catch (SqliteException sqliteEx)
            {
                ComUtil.LOGE(sqliteEx.Message);
            }
        }

        /// <summary>
        /// A null table name is bound as DBNull, and because name = NULL never matches, the result
        /// is false. A query error also yields false.
        /// </summary>
        public bool IsExistTable(string table)
        {
            int result = 0;
            try
            {
                String sql = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @name";
                using (var command = new SqliteCommand(sql, DbConnection))
                {
                    command.Parameters.Add(new SqliteParameter("@name", (object)table ?? DBNull.Value));
                    result = Convert.ToInt32(command.ExecuteScalar());
                }
            }
            catch (SqliteException sqliteEx)
            {
                ComUtil.LOGE(sqliteEx.Message);
            }
            return (result > 0);
        }

        /** implement IDisposable's Dispose method */
        public void Dispose()
        {
            // Fields are nulled after disposal, so a second Dispose (for example from the
            // finalizer) finds nothing to release.
            if (retryDBTimer != null)
            {
                retryDBTimer.Dispose();
                retryDBTimer = null;
            }

            DisconnectDB();
        }

        /// <summary>
        /// The three abstract members are invoked from construction and recovery; CreateTable runs
        /// on every newly created file, including files recreated by recovery.
        /// </summary>
        protected abstract void CreateTable();
        protected abstract void VerifyTable();
        protected abstract void Migration();
    }
}
