// Stand-in for SQL Server Management Objects (Microsoft.SqlServer.Management.Common.ServerConnection):
// holds the System.Data.SqlClient connection that the caller hands it.
using System.Data.SqlClient;

namespace Microsoft.SqlServer.Management.Common
{
    public class ServerConnection
    {
        public ServerConnection(SqlConnection sqlConnection)
        {
            SqlConnectionObject = sqlConnection;
        }

        public SqlConnection SqlConnectionObject { get; }

        /// <summary>Command timeout in seconds; 0 means none.</summary>
        public int StatementTimeout { get; set; }
    }
}
