/*
 * Stores and reads icon and thumbnail paths per tag in a SQLite table named resource_list, in a
 * database file under the shared resource directory. One lazily created instance, reached through
 * Instance, runs each query over the inherited DbConnection with bound parameters. Each data
 * method logs and swallows SqliteException and InvalidOperationException and rethrows anything
 * else. On those errors, reads come back as a null list, null outs or false, and writes do
 * nothing. VerifyTable, CreateTable and Migration override base-class hooks that create the table
 * when it is absent and report that no migration exists.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

using Mono.Data.Sqlite;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    internal class ResourceDB : DBManager
    {
        /// <summary>
        /// Holds the one instance; it stays null until the first read of Instance creates it.
        /// </summary>
        private static ResourceDB ServiceDBManager = null;

        public static ResourceDB Instance
        {
            get{
                if (ServiceDBManager == null) {
                    ServiceDBManager = new ResourceDB();
                }
                    return ServiceDBManager;
            }
        }
        /// <summary>
        /// Private, so Instance is the only way to obtain an object; the file name is fixed, so
        /// every caller shares the same database.
        /// </summary>
        private ResourceDB() : base(Resource.Path.SharedRes + "/.resource-list.db", 0)
        {
            ComUtil.LOGI("run constructor");
        }
        /// <summary>
        /// Yields an empty list for an empty table but null when a logged database error occurs, so
        /// callers must treat null and empty differently.
        /// </summary>
        public IList<string> GetResourceList()
        {
            string sql = "select * from resource_list;";
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(sql, DbConnection))
                using (SqliteDataReader rdr = cmd.ExecuteReader())
                {
                    List<string> resourceList = new List<string>();
                    while (rdr.Read())
                    {
                        // The tag column is declared NOT NULL, so ToString here yields the stored
                        // text rather than an empty string from a database null.
                        resourceList.Add(rdr["tag"].ToString());
                    }
                    return resourceList;
                }
            }
            catch (Exception e)
            {
                // Only these two exception types are absorbed; any other failure propagates to the
                // caller.
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                }
                else
                {
                    throw e;
                }
            }
            return null;
        }

        /// <summary>
        /// Both outs are preset to null, so a missing tag or a logged error leaves them null. A
        /// stored NULL column reads back as an empty string through ToString, which keeps it
        /// distinct from the missing-row case.
        /// </summary>
        public void GetResource(string tag, out string icon, out string thumbnail)
        {
            icon = null;
            thumbnail = null;
            string sql = "select * from resource_list where tag = @tag;";
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(sql, DbConnection))
                {
                    // A null tag is bound as an empty string, so it matches only a row whose tag
                    // is literally empty.
                    cmd.Parameters.AddWithValue("@tag", tag ?? string.Empty);
                    using (SqliteDataReader rdr = cmd.ExecuteReader())
                    {
                        // Tag is the primary key, so at most one row arrives and the loop assigns
                        // once at most.
                        while (rdr.Read())
                        {
                            icon = rdr["icon"].ToString();
                            thumbnail = rdr["thumbnail"].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                }
                else
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one row is read, and false both when no row matches and after a
        /// logged database error.
        /// </summary>
        public bool IsExistResource(string tag)
        {
            string sql = "select * from resource_list where tag = @tag;";
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(sql, DbConnection))
                {
                    cmd.Parameters.AddWithValue("@tag", tag ?? string.Empty);
                    using (SqliteDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                }
                else
                {
                    throw e;
                }
            }
            return false;
        }

        /// <summary>
        /// An unknown tag changes zero rows without any error, and the affected-row count is
        /// discarded. Null arguments are stored as empty strings, so GetResource later returns ""
        /// for them, not null.
        /// </summary>
        public void UpdateResource(string tag, string icon, string thumbnail)
        {
            string sql = "update resource_list set icon = @icon, thumbnail = @thumbnail where tag = @tag;";
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(sql, DbConnection))
                {
                    cmd.Parameters.AddWithValue("@icon", icon ?? string.Empty);
                    cmd.Parameters.AddWithValue("@thumbnail", thumbnail ?? string.Empty);
                    cmd.Parameters.AddWithValue("@tag", tag ?? string.Empty);
                    ComUtil.LOGI("update item:" + tag);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                }
                else
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Deleting a tag that is not present is a silent no-op.
        /// </summary>
        public void DeleteResource(string tag)
        {
            string sql = "delete from resource_list where tag = @tag;";
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(sql, DbConnection))
                {
                    cmd.Parameters.AddWithValue("@tag", tag ?? string.Empty);
                    ComUtil.LOGI("delete item:" + tag);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                }
                else
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// A tag that already exists violates the primary key and raises SqliteException, which is
        /// only logged. To replace an entry, call IsExistResource first and then UpdateResource.
        /// </summary>
        public void InsertResource(string tag, string icon, string thumbnail)
        {
            string sql = "insert into resource_list ('tag', 'icon', 'thumbnail') VALUES (@tag, @icon, @thumbnail);";
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(sql, DbConnection))
                {
                    cmd.Parameters.AddWithValue("@tag", tag ?? string.Empty);
                    cmd.Parameters.AddWithValue("@icon", icon ?? string.Empty);
                    cmd.Parameters.AddWithValue("@thumbnail", thumbnail ?? string.Empty);
                    ComUtil.LOGI("insert item:" + tag);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                }
                else
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Only the table's existence is checked; an existing table with a different column layout
        /// is left as it is.
        /// </summary>
        protected override void VerifyTable()
        {
            if (!IsExistTable("resource_list"))
            {
                ComUtil.LOGE("recovery table: resource_list");
                CreateTable();
            }
        }
        protected override void CreateTable()
        {
            // IF NOT EXISTS makes a repeated call harmless. The tag column is the unique key that
            // every lookup, update and delete matches on.
            string sql = "create table if not exists resource_list (tag NVARCHAR(2048) NOT NULL UNIQUE PRIMARY KEY, icon NVARCHAR(1024) NULL, thumbnail NVARCHAR(1024) NULL)";
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(sql, DbConnection))
                {
                    cmd.ExecuteReader();
                    ComUtil.LOGI("create resource_list table");
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                }
                else
                {
                    throw e;
                }
            }
        }
        /// <summary>
        /// The schema has a single version, so this hook only logs.
        /// </summary>
        protected override void Migration()
        {
            ComUtil.LOGI("no migration needed");
        }        
    }
}
