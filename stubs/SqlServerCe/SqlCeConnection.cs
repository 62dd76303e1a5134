// Stand-in for SQL Server Compact's SqlCeConnection (can't be had on Linux): a connection to the
// database file that hands every call on to SQLite (Mono.Data.Sqlite).
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private readonly SqliteConnection m_Sqlite;
        private string m_sConnectionString;

        public SqlCeConnection(string connectionString)
        {
            m_sConnectionString = connectionString;
            m_Sqlite = new SqliteConnection(ToSqlite(connectionString));
        }

        public override string ConnectionString
        {
            get { return m_sConnectionString; }
            set { m_sConnectionString = value; m_Sqlite.ConnectionString = ToSqlite(value); }
        }

        public override string Database { get { return m_Sqlite.Database; } }
        public override string DataSource { get { return m_Sqlite.DataSource; } }
        public override string ServerVersion { get { return m_Sqlite.ServerVersion; } }
        public override ConnectionState State { get { return m_Sqlite.State; } }

        public override void Open() { m_Sqlite.Open(); }
        public override void Close() { m_Sqlite.Close(); }
        public override void ChangeDatabase(string databaseName) { m_Sqlite.ChangeDatabase(databaseName); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return m_Sqlite.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand(this, m_Sqlite.CreateCommand());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { m_Sqlite.Dispose(); }
            base.Dispose(disposing);
        }

        private static string ToSqlite(string connectionString)
        {
            DbConnectionStringBuilder l_Builder = new DbConnectionStringBuilder();
            l_Builder["Data Source"] = SqlCeEngine.GetDataSource(connectionString);
            l_Builder["Version"] = 3;
            return l_Builder.ConnectionString;
        }
    }
}
