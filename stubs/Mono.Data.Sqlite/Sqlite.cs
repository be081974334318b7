// Stands in for the Mono.Data.Sqlite provider of the TV platform: the connection, command, reader, parameter and
// exception the callers use, handing on to Microsoft.Data.Sqlite. "URI=file:X" is read as the file X, and SQLite's
// errors come as this SqliteException with its SQLiteErrorCode.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public enum SQLiteErrorCode
    {
        Ok = 0, Error = 1, Internal = 2, Perm = 3, Abort = 4, Busy = 5, Locked = 6, NoMem = 7, ReadOnly = 8,
        Interrupt = 9, IOErr = 10, Corrupt = 11, NotFound = 12, Full = 13, CantOpen = 14, Protocol = 15, Empty = 16,
        Schema = 17, TooBig = 18, Constraint = 19, Mismatch = 20, Misuse = 21, NOLFS = 22, Auth = 23, Format = 24,
        Range = 25, NotADatabase = 26,
    }

    public class SqliteException : DbException
    {
        public SqliteException(string message, SQLiteErrorCode code, Exception inner = null) : base(message, inner)
        {
            ErrorCode = code;
        }

        public new SQLiteErrorCode ErrorCode { get; }

        internal static SqliteException From(Ms.SqliteException e)
        {
            // The primary result code is the low byte of SQLite's extended code.
            return new SqliteException(e.Message, (SQLiteErrorCode)(e.SqliteErrorCode & 0xff), e);
        }
    }

    public class SqliteConnection : Ms.SqliteConnection
    {
        public SqliteConnection(string connectionString) : base(Map(connectionString))
        {
        }

        static string Map(string connectionString)
        {
            const string uri = "URI=file:";
            return connectionString.StartsWith(uri, StringComparison.OrdinalIgnoreCase)
                ? "Data Source=" + connectionString.Substring(uri.Length) : connectionString;
        }

        public override void Open()
        {
            try { base.Open(); }
            catch (Ms.SqliteException e) { throw SqliteException.From(e); }
        }
    }

    public class SqliteParameter : Ms.SqliteParameter
    {
        public SqliteParameter(string name, object value) : base(name, value)
        {
        }
    }

    public class SqliteCommand : IDisposable
    {
        readonly Ms.SqliteCommand command;

        public SqliteCommand(string commandText, SqliteConnection connection)
        {
            command = new Ms.SqliteCommand(commandText, connection);
        }

        public string CommandText { get => command.CommandText; set => command.CommandText = value; }

        public Ms.SqliteParameterCollection Parameters => command.Parameters;

        public SqliteDataReader ExecuteReader()
        {
            try { return new SqliteDataReader(command.ExecuteReader()); }
            catch (Ms.SqliteException e) { throw SqliteException.From(e); }
        }

        public int ExecuteNonQuery()
        {
            try { return command.ExecuteNonQuery(); }
            catch (Ms.SqliteException e) { throw SqliteException.From(e); }
        }

        public object ExecuteScalar()
        {
            try { return command.ExecuteScalar(); }
            catch (Ms.SqliteException e) { throw SqliteException.From(e); }
        }

        public void Dispose() => command.Dispose();
    }

    public class SqliteDataReader : DbDataReader
    {
        readonly Ms.SqliteDataReader reader;

        internal SqliteDataReader(Ms.SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public override bool Read()
        {
            try { return reader.Read(); }
            catch (Ms.SqliteException e) { throw SqliteException.From(e); }
        }

        public override object this[int ordinal] => reader[ordinal];
        public override object this[string name] => reader[name];
        public override int Depth => reader.Depth;
        public override int FieldCount => reader.FieldCount;
        public override bool HasRows => reader.HasRows;
        public override bool IsClosed => reader.IsClosed;
        public override int RecordsAffected => reader.RecordsAffected;
        public override bool GetBoolean(int ordinal) => reader.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => reader.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => reader.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => reader.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => reader.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => reader.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => reader.GetDouble(ordinal);
        public override IEnumerator GetEnumerator() => reader.GetEnumerator();
        public override Type GetFieldType(int ordinal) => reader.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => reader.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => reader.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => reader.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => reader.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => reader.GetInt64(ordinal);
        public override string GetName(int ordinal) => reader.GetName(ordinal);
        public override int GetOrdinal(string name) => reader.GetOrdinal(name);
        public override string GetString(int ordinal) => reader.GetString(ordinal);
        public override object GetValue(int ordinal) => reader.GetValue(ordinal);
        public override int GetValues(object[] values) => reader.GetValues(values);
        public override bool IsDBNull(int ordinal) => reader.IsDBNull(ordinal);
        public override bool NextResult() => reader.NextResult();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                reader.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
