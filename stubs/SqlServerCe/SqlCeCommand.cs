// Stand-in for SQL Server Compact's command (can't be had on Linux): hands the command on to SQLite,
// translating only the T-SQL that the SQL data sink target sends and SQLite does not take.
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    internal sealed class SqlCeCommand : DbCommand
    {
        // "[bigint] IDENTITY(1,1)": SQLite numbers rows itself only in an INTEGER PRIMARY KEY column.
        private static readonly Regex s_Identity = new Regex(@"\[?bigint\]?\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)", RegexOptions.IgnoreCase);

        // "Information_schema.Columns": SQLite keeps the columns of its tables in pragma_table_info.
        private static readonly Regex s_Columns = new Regex(@"\bInformation_schema\s*\.\s*Columns\b", RegexOptions.IgnoreCase);
        private const string const_sCOLUMNS = "(SELECT m.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.type AS DATA_TYPE " +
                                              "FROM sqlite_master AS m JOIN pragma_table_info(m.name) AS p WHERE m.type = 'table')";

        private readonly SqlCeConnection m_Connection;
        private readonly SqliteCommand m_Sqlite;

        internal SqlCeCommand(SqlCeConnection AIConnection, SqliteCommand AISqlite)
        {
            m_Connection = AIConnection;
            m_Sqlite = AISqlite;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return m_Sqlite.CommandTimeout; } set { m_Sqlite.CommandTimeout = value; } }
        public override CommandType CommandType { get { return m_Sqlite.CommandType; } set { m_Sqlite.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return m_Sqlite.UpdatedRowSource; } set { m_Sqlite.UpdatedRowSource = value; } }

        protected override DbConnection DbConnection
        {
            get { return m_Connection; }
            set { throw new NotSupportedException(); }
        }

        protected override DbParameterCollection DbParameterCollection { get { return m_Sqlite.Parameters; } }

        protected override DbTransaction DbTransaction
        {
            get { return m_Sqlite.Transaction; }
            set { m_Sqlite.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel() { m_Sqlite.Cancel(); }
        public override void Prepare() { Translate().Prepare(); }

        protected override DbParameter CreateDbParameter() { return m_Sqlite.CreateParameter(); }

        public override int ExecuteNonQuery() { return Translate().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Translate().ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Translate().ExecuteReader(behavior); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { m_Sqlite.Dispose(); }
            base.Dispose(disposing);
        }

        private SqliteCommand Translate()
        {
            string l_sText = s_Identity.Replace(CommandText ?? "", "INTEGER PRIMARY KEY AUTOINCREMENT");
            m_Sqlite.CommandText = s_Columns.Replace(l_sText, const_sCOLUMNS);
            return m_Sqlite;
        }
    }
}
