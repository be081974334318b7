/*
 * Stores notification service records in a SQLite file under the shared resource path, using two
 * tables: service_info holds one row of display and option fields per service, and service_list
 * holds only service ids. The class is a lazily created single instance built on DBManager, and
 * its commands run on the DbConnection that DBManager exposes. It also overrides DBManager's
 * table-check, table-creation and migration hooks. Each read or write builds a SqliteCommand with
 * named parameters, runs it and disposes it inside a using block. SqliteException and
 * InvalidOperationException are logged and turned into a null, false or no-op result, while any
 * other exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using Mono.Data.Sqlite;
using TestClient;
using System.IO;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    class ServiceDB : DBManager
    {
        /// <summary>
        /// Holds the one instance; it stays null until Instance is first read.
        /// </summary>
        private static ServiceDB dataManager = null;
        public static ServiceDB Instance
        {
            get
            {
                // The first read runs the private constructor, which hands the database file path
                // to DBManager; later reads return that same object.
                if (dataManager == null)
                {
                    dataManager = new ServiceDB();
                }

                return dataManager;
            }
        }

        /// <summary>
        /// The path is the shared resource directory plus a dot-prefixed file name, passed to
        /// DBManager together with 0.
        /// </summary>
        private ServiceDB() : base(Resource.Path.SharedRes + "/.notification-serviceapp.db", 0)
        {
            ComUtil.LOGI("run construct");
        }

        private static void AddParameter(SqliteCommand command, string name, object value)
        {
            // A null value is bound as an empty string rather than SQL NULL, so GetService(null),
            // for example, looks up the row whose service_id is the empty string.
            command.Parameters.AddWithValue(name, value ?? string.Empty);
        }

        /// <summary>
        /// Returns one column of one service as text, or null when no row matches or a caught error
        /// occurs. The key is spliced into the SQL text as the column name and only the id is
        /// bound. An unknown column name makes the statement fail, which is logged and yields null.
        /// </summary>
        public string GetItem(string serviceId, string key)
        {
            string query = "select " + key + " from service_info" +
                " where service_id = @serviceId;";
            try
            {
                using (SqliteCommand command = new SqliteCommand(query, DbConnection))
                {
                    AddParameter(command, "@serviceId", serviceId);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // Option columns hold the text written by bool.ToString, such as
                            // "True", so GetString reads them the same way as the text columns.
                            string value = reader.GetString(0);
                            ComUtil.LOGI("key:" + key + ", value:" + value);
                            return value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Database and connection-state errors are logged and fall through to return null;
                // any other exception type reaches the caller.
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }

            return null;
        }

        /// <summary>
        /// Loads the full service_info row for an id into a ServiceInfo, or returns null when none
        /// matches or a caught error occurs.
        /// </summary>
        public ServiceInfo GetService(string serviceId)
        {
            string query = "select * from service_info" +
                " where service_id = @serviceId;";
            try
            {
                using (SqliteCommand command = new SqliteCommand(query, DbConnection))
                {
                    AddParameter(command, "@serviceId", serviceId);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // Fields are read by ordinal, so 0 to 7 must follow the column order
                            // in CreateServiceInfoTable: id, name, name sid, icon, three option
                            // flags, popup name. Each flag goes through StringToBoolean, so a
                            // stored "True" becomes true and "False" becomes false.
                            ServiceInfo service = new ServiceInfo
                            {
                                service_id = reader.GetString(0),
                                service_name = reader.GetString(1),
                                service_name_sid = reader.GetString(2),
                                service_icon = reader.GetString(3),
                                service_default_option = ServiceManager.StringToBoolean(reader.GetString(4)),
                                service_onoff_option = ServiceManager.StringToBoolean(reader.GetString(5)),
                                service_show_popup = ServiceManager.StringToBoolean(reader.GetString(6)),
                                service_popup_name = reader.GetString(7),
                            };
                            return service;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns every service_info row. An empty table gives an empty list, while a caught error
        /// gives null, so callers can tell the two apart.
        /// </summary>
        public List<ServiceInfo> GetServices()
        {
            string query = "select * from service_info;";
            try
            {
                using (SqliteCommand command = new SqliteCommand(query, DbConnection))
                {
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        List<ServiceInfo> serviceList = new List<ServiceInfo>();
                        while (reader.Read())
                        {
                            ServiceInfo service = new ServiceInfo
                            {
                                service_id = reader.GetString(0),
                                service_name = reader.GetString(1),
                                service_name_sid = reader.GetString(2),
                                service_icon = reader.GetString(3),
                                service_default_option = ServiceManager.StringToBoolean(reader.GetString(4)),
                                service_onoff_option = ServiceManager.StringToBoolean(reader.GetString(5)),
                                service_show_popup = ServiceManager.StringToBoolean(reader.GetString(6)),
                                service_popup_name = reader.GetString(7),
                            };
                            serviceList.Add(service);
                        }
                        return serviceList;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }

            return null;
        }

        /// <summary>
        /// Overwrites all non-key columns of the row whose service_id equals service.service_id. If
        /// no row has that id, the statement changes nothing and raises no error, so a new service
        /// has to go through InsertService first.
        /// </summary>
        public void UpdateService(ServiceInfo service)
        {
            StringBuilder query = new StringBuilder();
            try
            {
                // The builder is filled inside a try that catches ArgumentOutOfRangeException; on
                // that error the method logs and returns before any command runs.
                query.Append("update service_info set ")
                    .Append("service_name").Append(" = @name")
                       .Append(", ")
                    .Append("service_name_sid").Append(" = @nameSid")
                       .Append(", ")
                    .Append("service_icon").Append(" = @icon")
                       .Append(", ")
                    .Append("service_default_option").Append(" = @defaultOption")
                       .Append(", ")
                    .Append("service_onoff_option").Append(" = @onoffOption")
                       .Append(", ")
                    .Append("service_show_popup").Append(" = @showPopup")
                       .Append(", ")
                    .Append("service_popup_name").Append(" = @popupName")
                       .Append(" ")
                    .Append("where ")
                    .Append("service_id").Append(" = @serviceId")
                       .Append(";");
            }
            catch (ArgumentOutOfRangeException e)
            {
                ComUtil.LOGE(e.Message);
                return;
            }

            try
            {
                using (SqliteCommand command = new SqliteCommand(query.ToString(), DbConnection))
                {
                    AddParameter(command, "@name", service.service_name);
                    AddParameter(command, "@nameSid", service.service_name_sid);
                    AddParameter(command, "@icon", service.service_icon);
                    // Flags are bound as bool.ToString text, "True" or "False", the same form the
                    // readers parse with StringToBoolean.
                    AddParameter(command, "@defaultOption", service.service_default_option.ToString());
                    AddParameter(command, "@onoffOption", service.service_onoff_option.ToString());
                    AddParameter(command, "@showPopup", service.service_show_popup.ToString());
                    AddParameter(command, "@popupName", service.service_popup_name);
                    AddParameter(command, "@serviceId", service.service_id);
                    ComUtil.LOGI("update all info:" + service.service_id);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Writes one column of one service, with the key spliced in as the column name and the
        /// value bound as text. The value is stored exactly as given: passing "true" for an option
        /// column stores lowercase text, which StringToBoolean still reads as true through the "tr"
        /// prefix.
        /// </summary>
        public void UpdateItem(string serviceId, string key, string value)
        {
            string query = "update service_info set " + key +
                " = @value" +
                " where service_id = @serviceId;";
            try
            {
                using (SqliteCommand command = new SqliteCommand(query, DbConnection))
                {
                    AddParameter(command, "@value", value);
                    AddParameter(command, "@serviceId", serviceId);
                    ComUtil.LOGI("update info:" + value);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Removes the row from service_info only; the id stays in service_list until
        /// DeleteServiceId runs, as ServiceManager.DeleteService does next.
        /// </summary>
        public void DeleteService(string serviceId)
        {
            string query = "delete from service_info where service_id = @serviceId;";
            try
            {
                using (SqliteCommand command = new SqliteCommand(query, DbConnection))
                {
                    AddParameter(command, "@serviceId", serviceId);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Adds a full service_info row, naming all eight columns in the order the readers expect.
        /// Inserting an id that is already present breaks the primary key; the resulting
        /// SqliteException is logged and the existing row stays as it was.
        /// </summary>
        public void InsertService(ServiceInfo service)
        {
            StringBuilder query = new StringBuilder();
            try
            {
                query.Append("insert into service_info ('")
                .Append("service_id").Append("', '")
                .Append("service_name").Append("', '")
                .Append("service_name_sid").Append("', '")
                .Append("service_icon").Append("', '")
                .Append("service_default_option").Append("', '")
                .Append("service_onoff_option").Append("', '")
                .Append("service_show_popup").Append("', '")
                .Append("service_popup_name")
                .Append("') VALUES (").Append("@serviceId").Append(", ")
                .Append("@name").Append(", ")
                .Append("@nameSid").Append(", ")
                .Append("@icon").Append(", ")
                .Append("@defaultOption").Append(", ")
                .Append("@onoffOption").Append(", ")
                .Append("@showPopup").Append(", ")
                .Append("@popupName").Append(");");
            }
            catch (ArgumentOutOfRangeException e)
            {
                ComUtil.LOGE(e.Message);
                return;
            }

            try
            {
                using (SqliteCommand command = new SqliteCommand(query.ToString(), DbConnection))
                {
                    AddParameter(command, "@serviceId", service.service_id);
                    AddParameter(command, "@name", service.service_name);
                    AddParameter(command, "@nameSid", service.service_name_sid);
                    AddParameter(command, "@icon", service.service_icon);
                    AddParameter(command, "@defaultOption", service.service_default_option.ToString());
                    AddParameter(command, "@onoffOption", service.service_onoff_option.ToString());
                    AddParameter(command, "@showPopup", service.service_show_popup.ToString());
                    AddParameter(command, "@popupName", service.service_popup_name);
                    ComUtil.LOGI("insert service info:" + service.service_id);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Reports whether service_info has a row for the id; a caught error also yields false, the
        /// same as no row.
        /// </summary>
        public bool IsExistService(string serviceId)
        {
            string query = "select * from service_info where service_id = @serviceId;";
            try
            {
                using (SqliteCommand command = new SqliteCommand(query, DbConnection))
                {
                    AddParameter(command, "@serviceId", serviceId);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }

            return false;
        }

        /// <summary>
        /// Makes the same check against service_list, which is kept separately from service_info,
        /// so the two answers can differ for one id.
        /// </summary>
        public bool IsExistServiceId(string serviceId)
        {
            string query = "select * from service_list where service_id = @serviceId;";
            try
            {
                using (SqliteCommand command = new SqliteCommand(query, DbConnection))
                {
                    AddParameter(command, "@serviceId", serviceId);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }

            return false;
        }

        /// <summary>
        /// Lists every id in service_list, giving an empty list for an empty table and null on a
        /// caught error.
        /// </summary>
        public IList<string> GetServiceIdList()
        {
            string query = "select service_id from service_list";
            try
            {
                using (SqliteCommand command = new SqliteCommand(query, DbConnection))
                {
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        List<string> serviceList = new List<string>();
                        while (reader.Read())
                        {
                            serviceList.Add(reader.GetString(0));
                        }
                        return serviceList;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes the id from service_list only, leaving any service_info row in place.
        /// </summary>
        public void DeleteServiceId(string serviceId)
        {
            string query = "delete from service_list where service_id = @serviceId;";
            try
            {
                using (SqliteCommand command = new SqliteCommand(query, DbConnection))
                {
                    AddParameter(command, "@serviceId", serviceId);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Adds one id to service_list. A duplicate id breaks the primary key and is logged rather
        /// than thrown, and ServiceManager checks IsExistServiceId before calling this.
        /// </summary>
        public void InsertServiceId(string serviceId)
        {
            string query = "insert into service_list ('service_id') VALUES (@serviceId);";
            try
            {
                using (SqliteCommand command = new SqliteCommand(query, DbConnection))
                {
                    AddParameter(command, "@serviceId", serviceId);
                    ComUtil.LOGI("insert into service_list:" + serviceId);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Recreates only a table that is missing and leaves the other table and its rows
        /// untouched.
        /// </summary>
        protected override void VerifyTable()
        {
            if (!IsExistTable("service_info"))
            {
                ComUtil.LOGE("recovery table: service_info");
                CreateServiceInfoTable();
            }

            if (!IsExistTable("service_list"))
            {
                ComUtil.LOGE("recovery table: service_list");
                CreateServiceIdTable();
            }
        }

        /// <summary>
        /// Creates both tables. Both statements use if not exists, so calling this with the tables
        /// present changes nothing, and Migration relies on that for service_list.
        /// </summary>
        protected override void CreateTable()
        {
            CreateServiceInfoTable();
            CreateServiceIdTable();
        }

        /// <summary>
        /// Moves service_info rows from an older layout into the current one in four steps: read
        /// every row, drop the table, recreate it, then reinsert the rows.
        /// </summary>
        protected override void Migration()
        {
            IList<ServiceInfo> oldServices = new List<ServiceInfo>();
            // migrate data for old table
            try
            {
                // The old rows are buffered in memory first because the drop below destroys them.
                using (SqliteCommand command = new SqliteCommand("select * from service_info", DbConnection))
                {
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The old layout is read from ordinals 1 to 8, one position to the
                            // right of the current layout, with column 0 skipped; the id comes
                            // from column 1 here but from column 0 in GetService.
                            ServiceInfo service = new ServiceInfo
                            {
                                service_id = reader.GetString(1),
                                service_name = reader.GetString(2),
                                service_name_sid = reader.GetString(3),
                                service_icon = reader.GetString(4),
                                service_default_option = ServiceManager.StringToBoolean(reader.GetString(5)),
                                service_onoff_option = ServiceManager.StringToBoolean(reader.GetString(6)),
                                service_show_popup = ServiceManager.StringToBoolean(reader.GetString(7)),
                                service_popup_name = reader.GetString(8),
                            };
                            oldServices.Add(service);
                        }
                    }
                }
                using (SqliteCommand command = new SqliteCommand("drop table service_info", DbConnection))
                {
                    command.ExecuteNonQuery();
                    ComUtil.LOGI("drop old service_info");
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }

            // create new table
            CreateTable();

            // insert data to new table
            foreach (var service in oldServices)
            {
                // Each reinsert goes through InsertService, so a row that fails is logged and the
                // loop moves on to the next one.
                InsertService(service);
            }
        }

        /// <summary>
        /// Builds the service_info definition. The column order here fixes the ordinals that
        /// GetService and GetServices read, and service_id as primary key is what makes duplicate
        /// inserts fail.
        /// </summary>
        private void CreateServiceInfoTable()
        {
            StringBuilder query = new StringBuilder();
            try
            {
                query.Append("create table if not exists service_info (")
                .Append("service_id").Append(" NVARCHAR(1024) NOT NULL UNIQUE PRIMARY KEY, ")
                .Append("service_name").Append(" NVARCHAR(1024) NULL, ")
                .Append("service_name_sid").Append(" NVARCHAR(1024) NULL, ")
                .Append("service_icon").Append(" NVARCHAR(2048) NULL, ")
                .Append("service_default_option").Append(" BOOLEAN, ")
                .Append("service_onoff_option").Append(" BOOLEAN, ")
                .Append("service_show_popup").Append(" BOOLEAN, ")
                .Append("service_popup_name").Append(" NVARCHAR(1024) NULL)");
            }
            catch (ArgumentOutOfRangeException e)
            {
                ComUtil.LOGE(e.Message);
                return;
            }

            try
            {
                using (SqliteCommand command = new SqliteCommand(query.ToString(), DbConnection))
                {
                    // On an existing table the if not exists clause makes this statement do
                    // nothing.
                    command.ExecuteReader();
                    ComUtil.LOGI("create service_info table");
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    // Failures here are logged with the whole exception, not only its message.
                    ComUtil.LOGE("failed to create service_info table:" + ex);
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Creates service_list with service_id as its only column and its primary key.
        /// </summary>
        private void CreateServiceIdTable()
        {
            string query = "create table if not exists service_list" +
                " (service_id NVARCHAR(1024) NOT NULL UNIQUE PRIMARY KEY)";
            try
            {
                using (SqliteCommand command = new SqliteCommand(query, DbConnection))
                {
                    command.ExecuteNonQuery();
                    ComUtil.LOGI("create service_list table");
                }
            }
            catch (Exception ex)
            {
                if (ex is SqliteException || ex is InvalidOperationException)
                {
                    ComUtil.LOGE("failed to create service_list table:" + ex);
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// This DBManager hook calls RegisterServiceByDisclaimerAgree first and VerifyService
        /// second, both on ServiceController.
        /// </summary>
        protected override void OnRetrySuccess()
        {
            ServiceController.RegisterServiceByDisclaimerAgree();
            ServiceController.VerifyService();
        }
    }
}
