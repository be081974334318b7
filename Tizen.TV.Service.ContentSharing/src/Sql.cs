using System;

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// A statement for the content provider's data, sent through the framework: its kind and its text.
    /// </summary>
    public abstract class Sql
    {
        protected Sql(SqlType type)
        {
            Type = type;
        }

        public SqlType Type { get; }

        public string Statement { get; set; }

        /// <summary>Throws when there is no statement to send.</summary>
        public void CheckValidation()
        {
            if (string.IsNullOrWhiteSpace(Statement))
            {
                throw new ArgumentException(Type + " has no statement");
            }
        }
    }

    public sealed class SqlInsert : Sql
    {
        public SqlInsert() : base(SqlType.Insert)
        {
        }
    }

    public sealed class SqlQuery : Sql
    {
        public SqlQuery() : base(SqlType.Query)
        {
        }
    }

    public sealed class SqlUpdate : Sql
    {
        public SqlUpdate() : base(SqlType.Update)
        {
        }
    }

    public sealed class SqlDelete : Sql
    {
        public SqlDelete() : base(SqlType.Delete)
        {
        }
    }

    public sealed class SqlRefresh : Sql
    {
        public SqlRefresh() : base(SqlType.Refresh)
        {
        }
    }
}
