// Stand-in for SQL Server Compact's SqlCeEngine (can't be had on Linux): creates the database file
// that SqlCeConnection then opens with SQLite.
using System.Data.Common;
using System.IO;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string m_sFilename;

        public SqlCeEngine(string connectionString)
        {
            m_sFilename = GetDataSource(connectionString);
        }

        /// <summary>
        /// Creates a new, empty database; an existing file or a missing folder makes it throw.
        /// An empty file is an empty SQLite database.
        /// </summary>
        public void CreateDatabase()
        {
            using (new FileStream(m_sFilename, FileMode.CreateNew, FileAccess.Write)) { }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The file named by "Data Source" (or "DataSource") of a SQL Server Compact connection string.
        /// </summary>
        internal static string GetDataSource(string connectionString)
        {
            DbConnectionStringBuilder l_Builder = new DbConnectionStringBuilder();
            l_Builder.ConnectionString = connectionString;

            object l_Value;
            if (l_Builder.TryGetValue("Data Source", out l_Value) || l_Builder.TryGetValue("DataSource", out l_Value))
            {
                return Convert.ToString(l_Value);
            }
            throw new ArgumentException("The connection string names no data source.", "connectionString");
        }
    }
}
