/*
 * Stores per-service notification settings in the SQLite file ".notification-serviceapp.db" under
 * Resource.SharedResPath, with one shared instance built on first access. Table service_info holds
 * one row of eight columns per service_id. Table service_list holds only service ids. Each method
 * builds a command on the inherited DbConnection and binds values through AddParameter, which
 * stores every value as text. CreateTable and Migration override DBManager hooks: the first
 * creates both tables, and the second rebuilds service_info from rows read in the old column
 * positions.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Text;

namespace Com.Quavilor.TV.NotificationApp
{
    class ServiceDB : DBManager
    {
        /// <summary>
        /// Backing field for Instance. It is created lazily and reused for every later access.
        /// </summary>
        static ServiceDB dataManager = null;
        public static ServiceDB Instance
        {
            get
            {
                if (dataManager == null)
                {
                    dataManager = new ServiceDB();
                }
                return dataManager;
            }
        }

        /// <summary>
        /// Passes the database path and 0 to DBManager, which owns the connection used here as
        /// DbConnection.
        /// </summary>
        private ServiceDB() :
            base(Resource.SharedResPath + "/.notification-serviceapp.db", 0)
        {
            NotiLogger.Info("constructor");
        }

        /// <summary>
        /// Reads one column of one service. The key is concatenated into the SQL as a column name,
        /// while only the service id is bound as a parameter. It returns null when no row matches,
        /// and otherwise the first column read as a string.
        /// </summary>
        public string GetItem(string serviceid, string key)
        {
            string query = "select " + key + " from service_info where service_id = @service_id;";
            using (var cmd = new SqliteCommand(query, DbConnection))
            {
                AddParameter(cmd, "@service_id", serviceid);
                using (SqliteDataReader sqlReader = cmd.ExecuteReader())
                {
                    if (sqlReader.Read())
                    {
                        string value = sqlReader.GetString(0);
                        NotiLogger.Info("key:" + key + ", value:" + value);
                        return value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Maps columns by position 0 to 7, which is the order CreateServiceInfoTable declares. The
        /// three option columns are converted with ServiceManager.StringToBoolean. It returns null
        /// when no row has this id.
        /// </summary>
        public Models.ServiceInfo GetService(string serviceId)
        {
            string query = "select * from service_info where service_id = @service_id;";
            using (var cmd = new SqliteCommand(query, DbConnection))
            {
                AddParameter(cmd, "@service_id", serviceId);
                using (SqliteDataReader sqlReader = cmd.ExecuteReader())
                {
                    if (sqlReader.Read())
                    {
                        var service = new Models.ServiceInfo
                        {
                            service_id = sqlReader.GetString(0),
                            service_name = sqlReader.GetString(1),
                            service_name_sid = sqlReader.GetString(2),
                            service_icon = sqlReader.GetString(3),
                            service_default_option = ServiceManager.StringToBoolean(sqlReader.GetString(4)),
                            service_onoff_option = ServiceManager.StringToBoolean(sqlReader.GetString(5)),
                            service_show_popup = ServiceManager.StringToBoolean(sqlReader.GetString(6)),
                            service_popup_name = sqlReader.GetString(7),
                        };
                        return service;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns an empty list when the table has no rows. Columns are mapped the same way as in
        /// GetService.
        /// </summary>
        public List<Models.ServiceInfo> GetServices()
        {
            string query = "select * from service_info;";
            using (var cmd = new SqliteCommand(query, DbConnection))
            using (SqliteDataReader sqlReader = cmd.ExecuteReader())
            {
                List<Models.ServiceInfo> serviceList = new List<Models.ServiceInfo>();
                while (sqlReader.Read())
                {
                    var service = new Models.ServiceInfo
                    {
                        service_id = sqlReader.GetString(0),
                        service_name = sqlReader.GetString(1),
                        service_name_sid = sqlReader.GetString(2),
                        service_icon = sqlReader.GetString(3),
                        service_default_option = ServiceManager.StringToBoolean(sqlReader.GetString(4)),
                        service_onoff_option = ServiceManager.StringToBoolean(sqlReader.GetString(5)),
                        service_show_popup = ServiceManager.StringToBoolean(sqlReader.GetString(6)),
                        service_popup_name = sqlReader.GetString(7),
                    };

                    serviceList.Add(service);
                }
            return serviceList;
            }
        }

        /// <summary>
        /// Overwrites every column of the row whose service_id matches. If no row has that id, the
        /// update matches nothing and no row is added.
        /// </summary>
        public void UpdateService(Models.ServiceInfo service)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("update service_info set ")
                .Append("service_name").Append(" = @service_name, ")
                .Append("service_name_sid").Append(" = @service_name_sid, ")
                .Append("service_icon").Append(" = @service_icon, ")
                .Append("service_default_option").Append(" = @service_default_option, ")
                .Append("service_onoff_option").Append(" = @service_onoff_option, ")
                .Append("service_show_popup").Append(" = @service_show_popup, ")
                .Append("service_popup_name").Append(" = @service_popup_name ")
                .Append("where ").Append("service_id").Append(" = @service_id;");

            using (var cmd = new SqliteCommand(sb.ToString(), DbConnection))
            {
                // The booleans are bound as text, so true is stored as "True" and false as
                // "False".
                AddServiceParameters(cmd, service);
                NotiLogger.Info("update all info:" + service.service_id);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sets a single column, named by key, for one service. As in GetItem, the column name is
        /// concatenated into the SQL and the value is bound as a parameter.
        /// </summary>
        public void UpdateItem(string serviceId, string key, string value)
        {
            string query = "update service_info set " + key + " = @value where service_id = @service_id;";

            using (var cmd = new SqliteCommand(query, DbConnection))
            {
                AddParameter(cmd, "@value", value);
                AddParameter(cmd, "@service_id", serviceId);
                NotiLogger.Info("update info:" + value);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes the settings row only. Any entry for the id in service_list is left in place and
        /// must be removed with DeleteServiceId.
        /// </summary>
        public void DeleteService(string serviceId)
        {
            string query = "delete from service_info where service_id = @service_id;";
            using (var cmd = new SqliteCommand(query, DbConnection))
            {
                AddParameter(cmd, "@service_id", serviceId);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts a full settings row. service_id is the primary key, so inserting an id that
        /// already exists fails with a constraint error instead of replacing the row.
        /// </summary>
        public void InsertService(Models.ServiceInfo service)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("insert into service_info ('")
                .Append("service_id").Append("', '")
                .Append("service_name").Append("', '")
                .Append("service_name_sid").Append("', '")
                .Append("service_icon").Append("', '")
                .Append("service_default_option").Append("', '")
                .Append("service_onoff_option").Append("', '")
                .Append("service_show_popup").Append("', '")
                .Append("service_popup_name") //8
                .Append("') VALUES (")
                .Append("@service_id, ")
                .Append("@service_name, ")
                .Append("@service_name_sid, ")
                .Append("@service_icon, ")
                .Append("@service_default_option, ")
                .Append("@service_onoff_option, ")
                .Append("@service_show_popup, ")
                .Append("@service_popup_name")
                .Append(");");
            using (var cmd = new SqliteCommand(sb.ToString(), DbConnection))
            {
                AddServiceParameters(cmd, service);
                NotiLogger.Info("insert service info:" + service.service_id);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Checks service_info, the settings table. IsExistServiceId checks service_list instead.
        /// </summary>
        public bool IsExistService(string serviceid)
        {
            string query = "select * from service_info where service_id = @service_id;";
            using (var cmd = new SqliteCommand(query, DbConnection))
            {
                AddParameter(cmd, "@service_id", serviceid);
                using (SqliteDataReader sqlReader = cmd.ExecuteReader())
                {
                    if (sqlReader.Read())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks service_list, which holds only ids. A service can be present there and missing
        /// from service_info, or the other way round.
        /// </summary>
        public bool IsExistServiceId(string serviceId)
        {
            string query = "select * from service_list where service_id = @service_id;";
            using (var cmd = new SqliteCommand(query, DbConnection))
            {
                AddParameter(cmd, "@service_id", serviceId);
                using (SqliteDataReader sqlReader = cmd.ExecuteReader())
                {
                    if (sqlReader.Read())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns every id in service_list in the order SQLite yields them, or an empty list when
        /// the table is empty.
        /// </summary>
        public IList<string> GetServiceIdList()
        {
            string query = "select service_id from service_list";
            using (var cmd = new SqliteCommand(query, DbConnection))
            using (SqliteDataReader sqlReader = cmd.ExecuteReader())
            {
                List<string> serviceIdList = new List<string>();
                while (sqlReader.Read())
                {
                    serviceIdList.Add(sqlReader.GetString(0));
                }
                return serviceIdList;
            }
        }

        public void DeleteServiceId(string serviceId)
        {
            string query = "delete from service_list where service_id = @service_id;";
            using (var cmd = new SqliteCommand(query, DbConnection))
            {
                AddParameter(cmd, "@service_id", serviceId);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The id is the primary key of service_list, so inserting it a second time fails with a
        /// constraint error.
        /// </summary>
        public void InsertServiceId(string serviceId)
        {
            string query =
                "insert into service_list ('service_id') VALUES (@service_id);";

            using (var cmd = new SqliteCommand(query, DbConnection))
            {
                AddParameter(cmd, "@service_id", serviceId);
                NotiLogger.Info("insert into service_list:" + serviceId);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Both statements use "if not exists", so calling this on an existing database leaves
        /// current rows untouched.
        /// </summary>
        protected override void CreateTable()
        {
            CreateServiceInfoTable();
            CreateServiceIdTable();
        }

        /// <summary>
        /// Reads all old rows first, then drops the table, recreates it and reinserts the rows.
        /// Reading must finish, with the reader disposed, before the drop runs.
        /// </summary>
        protected override void Migration()
        {
            IList<Models.ServiceInfo> serviceList = new List<Models.ServiceInfo>();
            string query = "select * from service_info";
            using (var cmd = new SqliteCommand(query, DbConnection))
            using (SqliteDataReader sqlReader = cmd.ExecuteReader())
            {
                while (sqlReader.Read())
                {
                    var service = new Models.ServiceInfo
                    {
                        service_id = sqlReader.GetString(1),
                        service_name = sqlReader.GetString(2),
                        service_name_sid = sqlReader.GetString(3),
                        service_icon = sqlReader.GetString(4),
                        service_default_option = ServiceManager.StringToBoolean(sqlReader.GetString(5)),
                        service_onoff_option = ServiceManager.StringToBoolean(sqlReader.GetString(6)),
                        service_show_popup = ServiceManager.StringToBoolean(sqlReader.GetString(7)),
                        service_popup_name = sqlReader.GetString(8),
                    };

                    serviceList.Add(service);
                }

            }

            string dropquery = "drop table service_info";
            using (var cmd = new SqliteCommand(dropquery, DbConnection))
            {
                cmd.ExecuteNonQuery();
                NotiLogger.Info("drop old service_info");
            }

            // CreateTable also creates service_list if it is missing. Reinserting goes through
            // InsertService, so booleans are written back as "True" or "False".
            CreateTable();
            foreach (var service in serviceList)
            {
                InsertService(service);
            }
        }

        /// <summary>
        /// The column order here fixes the positions that GetService, GetServices and Migration
        /// read. A SqliteException is only logged, so a failed create is not reported to the
        /// caller.
        /// </summary>
        internal void CreateServiceInfoTable()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("create table if not exists service_info (")
                    .Append("service_id").Append(" NVARCHAR(1024) NOT NULL UNIQUE PRIMARY KEY, ")
                    .Append("service_name").Append(" NVARCHAR(1024) NULL, ")
                    .Append("service_name_sid").Append(" NVARCHAR(1024) NULL, ")
                    .Append("service_icon").Append(" NVARCHAR(2048) NULL, ")
                    .Append("service_default_option").Append(" BOOLEAN, ")
                    .Append("service_onoff_option").Append(" BOOLEAN, ")
                    .Append("service_show_popup").Append(" BOOLEAN, ")
                    .Append("service_popup_name").Append(" NVARCHAR(1024) NULL)");

                using (var cmd = new SqliteCommand(sb.ToString(), DbConnection))
                {
                    cmd.ExecuteReader();
                    NotiLogger.Info("create service_info table");
                }
            }
            catch (SqliteException e)
            {
                NotiLogger.Error("Failed to create service_info table: " + e);
            }
        }

        /// <summary>
        /// A creation failure is logged and not rethrown. Later queries on service_list would then
        /// fail on their own.
        /// </summary>
        internal void CreateServiceIdTable()
        {
            try
            {
                // == service id for add/remove
                string query = "create table if not exists service_list (service_id NVARCHAR(1024) NOT NULL UNIQUE PRIMARY KEY)";
                using (var cmd = new SqliteCommand(query, DbConnection))
                {
                    cmd.ExecuteNonQuery();
                    NotiLogger.Info("create service_list table");
                }
            }
            catch (SqliteException e)
            {
                NotiLogger.Error("Failed to create service_list table: " + e);
            }
        }

        /// <summary>
        /// Binds every value as a string, and a null value becomes an empty string. Example: a null
        /// service_icon is stored as "" rather than NULL, so GetString reads it back as "".
        /// </summary>
        private static void AddParameter(SqliteCommand cmd, string name, object value)
        {
            cmd.Parameters.AddWithValue(name, value == null ? string.Empty : value.ToString());
        }

        /// <summary>
        /// Binds all eight named parameters, so both UpdateService and InsertService can use it,
        /// since their SQL refers to exactly these names.
        /// </summary>
        private static void AddServiceParameters(SqliteCommand cmd, Models.ServiceInfo service)
        {
            AddParameter(cmd, "@service_id", service.service_id);
            AddParameter(cmd, "@service_name", service.service_name);
            AddParameter(cmd, "@service_name_sid", service.service_name_sid);
            AddParameter(cmd, "@service_icon", service.service_icon);
            AddParameter(cmd, "@service_default_option", service.service_default_option);
            AddParameter(cmd, "@service_onoff_option", service.service_onoff_option);
            AddParameter(cmd, "@service_show_popup", service.service_show_popup);
            AddParameter(cmd, "@service_popup_name", service.service_popup_name);
        }
    }
}
