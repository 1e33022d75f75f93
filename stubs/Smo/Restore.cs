// Stand-in for SQL Server Management Objects (Microsoft.SqlServer.Management.Smo): Server and Restore with
// only the members that src/ calls. They run RESTORE HEADERONLY, FILELISTONLY and DATABASE on the server's
// connection, with the database, devices and file names as parameters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo
{
    public enum DeviceType { File }

    public enum RestoreActionType { Database }

    public class Server
    {
        public Server(ServerConnection serverConnection)
        {
            ConnectionContext = serverConnection;
        }

        public ServerConnection ConnectionContext { get; }
    }

    public class BackupDeviceItem
    {
        public string Name { get; set; }
        public DeviceType DeviceType { get; set; }
    }

    public class BackupDeviceList : List<BackupDeviceItem>
    {
        public void AddDevice(string name, DeviceType deviceType)
        {
            Add(new BackupDeviceItem { Name = name, DeviceType = deviceType });
        }
    }

    public class RelocateFile
    {
        public string LogicalFileName { get; set; }
        public string PhysicalFileName { get; set; }
    }

    public class PercentCompleteEventArgs : EventArgs
    {
        public PercentCompleteEventArgs(int percent)
        {
            Percent = percent;
        }

        public int Percent { get; }
    }

    public delegate void PercentCompleteEventHandler(object sender, PercentCompleteEventArgs e);

    public class Restore
    {
        private static readonly Regex PercentMessage = new Regex(@"^(\d+) percent processed\.");

        public BackupDeviceList Devices { get; } = new BackupDeviceList();
        public string Database { get; set; }
        public RestoreActionType Action { get; set; }
        public bool ReplaceDatabase { get; set; }
        public bool NoRecovery { get; set; }
        public List<RelocateFile> RelocateFiles { get; } = new List<RelocateFile>();
        public int PercentCompleteNotification { get; set; }

        public event PercentCompleteEventHandler PercentComplete;

        public DataTable ReadBackupHeader(Server srv)
        {
            return Read(srv, "HEADERONLY");
        }

        public DataTable ReadFileList(Server srv)
        {
            return Read(srv, "FILELISTONLY");
        }

        /// <summary>
        /// A failing RESTORE surfaces here as the SqlException itself. SMO's SqlRestore wraps the
        /// failure in a FailedOperationException with the SQL error inside, so handlers written for
        /// SMO see a different exception type.
        /// </summary>
        public void SqlRestore(Server srv)
        {
            SqlCommand command = CreateCommand(srv);
            StringBuilder text = new StringBuilder("RESTORE DATABASE @database FROM " + AddDevices(command) + " WITH ");
            command.Parameters.AddWithValue("@database", Database);
            for (int i = 0; i < RelocateFiles.Count; i++)
            {
                text.AppendFormat("MOVE @logical{0} TO @physical{0}, ", i);
                command.Parameters.AddWithValue("@logical" + i, RelocateFiles[i].LogicalFileName);
                command.Parameters.AddWithValue("@physical" + i, RelocateFiles[i].PhysicalFileName);
            }
            if (ReplaceDatabase)
                text.Append("REPLACE, ");
            text.Append(NoRecovery ? "NORECOVERY" : "RECOVERY");
            if (PercentCompleteNotification > 0)
                text.Append(", STATS = " + PercentCompleteNotification);
            command.CommandText = text.ToString();

            SqlInfoMessageEventHandler onInfo = (sender, e) =>
            {
                foreach (SqlError error in e.Errors)
                {
                    Match match = PercentMessage.Match(error.Message);
                    // Progress comes only from server info messages that begin with a number and
                    // "percent processed.". A message in another form, or no subscriber, reports
                    // nothing.
                    if (match.Success && PercentComplete != null)
                        PercentComplete(this, new PercentCompleteEventArgs(int.Parse(match.Groups[1].Value)));
                }
            };
            command.Connection.InfoMessage += onInfo;
            try
            {
                command.ExecuteNonQuery();
            }
            finally
            {
                command.Connection.InfoMessage -= onInfo;
            }
        }

        private DataTable Read(Server srv, string what)
        {
            SqlCommand command = CreateCommand(srv);
            command.CommandText = "RESTORE " + what + " FROM " + AddDevices(command);
            DataTable table = new DataTable();
            // Errors from RESTORE HEADERONLY or FILELISTONLY also pass through unwrapped here,
            // unlike SMO, which raises a FailedOperationException around them.
            new SqlDataAdapter(command).Fill(table);
            return table;
        }

        private SqlCommand CreateCommand(Server srv)
        {
            SqlConnection connection = srv.ConnectionContext.SqlConnectionObject;
            if (connection.State != ConnectionState.Open)
                connection.Open();
            SqlCommand command = connection.CreateCommand();
            command.CommandTimeout = srv.ConnectionContext.StatementTimeout;
            return command;
        }

        private string AddDevices(SqlCommand command)
        {
            List<string> devices = new List<string>();
            for (int i = 0; i < Devices.Count; i++)
            {
                devices.Add("DISK = @device" + i);
                command.Parameters.AddWithValue("@device" + i, Devices[i].Name);
            }
            return string.Join(", ", devices);
        }
    }
}
