/*
 * Lists the databases recorded in the RestoreHistory table and drops the one the user picks, but
 * only after checking that the web DataExchange records for its CUID are not ahead of what the
 * history captured. The constructor fills the grid from the connection string it is given. The
 * drop handler then reads the latest effective web connection from the same local server. It
 * compares the stored last send and receive IDs with the highest matching web IDs, and only then
 * ends open sessions and drops the database. A successful drop ends the whole application, not
 * just this dialog.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using DevExpress.XtraEditors;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;

namespace DBRestore
{
    public partial class DropDatabase : Form
    {
        /// <summary>
        /// Local server connection supplied by the caller. The restore form passes a string with no
        /// Initial Catalog, so these queries run in the login's default database.
        /// </summary>
        private string _connectionString;

        public DropDatabase(string connection)
        {
            InitializeComponent();

            _connectionString = connection;
            (gridControl1.MainView as DevExpress.XtraGrid.Views.Grid.GridView).Columns.Clear();
            // Clearing the columns and the data source leaves the grid empty until
            // PopulateDatabases binds real rows.
            gridControl1.DataSource = null;

            // Drop stays disabled unless PopulateDatabases binds at least one row and the grid has
            // generated columns for it.
            btnDrop.Enabled = false;

            // Runs during construction, so when there is no history the form closes itself before
            // the caller can show it. The restore form checks IsDisposed for that case.
            PopulateDatabases();
        }

        private void PopulateDatabases()
        {
            DataSet _dt = null;

            using (SqlConnection _con = new SqlConnection(_connectionString))
            {
                try
                {
                    _dt = new DataSet();
                    // Numbers the rows by RestoredOn, oldest first, and builds one text column per
                    // row. Example: LastDXSendIDLocal 120 with a NULL LastDXReceiveIDLocal gives
                    // '... [Last DXSend ID: 120, Last DXReceive ID: 0]', because ISNULL turns the
                    // missing ID into 0 before the cast.
                    string _strCommand = "SELECT No, CUID, Msg + ' [Last DXSend ID: ' + CAST(LastDXsendIDLocal AS VARCHAR) + ', Last DXReceive ID: ' + CAST(LastDXreceiveIDLocal AS VARCHAR) + ']' AS [Msg] FROM (SELECT ROW_NUMBER() OVER(ORDER BY RestoredOn ASC) AS No, CUID, 'Restored from backup on ' + CONVERT(varchar, BackupDateTime, 113) AS [Msg], ISNULL(LastDXSendIDLocal, 0) AS [LastDXSendIDLocal], ISNULL(LastDXReceiveIDLocal, 0) AS [LastDXReceiveIDLocal] FROM RestoreHistory) AS Temp";
                    SqlCommand _cmd = new SqlCommand(_strCommand, _con);
                    SqlDataAdapter _adp = new SqlDataAdapter(_cmd);
                    // Fill opens and closes the connection itself, so no explicit Open is needed
                    // here.
                    _adp.Fill(_dt);

                    if (_dt.Tables[0].Rows.Count > 0)
                    {
                        (gridControl1.MainView as DevExpress.XtraGrid.Views.Grid.GridView).OptionsSelection.MultiSelect = false;

                        gridControl1.DataSource = _dt.Tables[0];

                        // Columns are generated from the bound table, so with rows bound this
                        // normally enables the Drop button.
                        btnDrop.Enabled = (gridControl1.MainView as DevExpress.XtraGrid.Views.Grid.GridView).Columns.Count > 0;
                    }
                    else
                    {
                        (gridControl1.MainView as DevExpress.XtraGrid.Views.Grid.GridView).Columns.Clear();
                        gridControl1.DataSource = null;
                        Program.ShowMessage("No previous restore history found.", MessageBoxIcon.Asterisk);
                        // Closing here ends the dialog when there is nothing to drop.
                        this.Close();
                    }
                }
                catch (SqlException ex)
                {
                    (gridControl1.MainView as DevExpress.XtraGrid.Views.Grid.GridView).Columns.Clear();
                    gridControl1.DataSource = null;
                    // Only SqlException is handled here. Other exceptions reach the constructor's
                    // caller, whose handler shows them.
                    Program.ShowMessage(ex.Message, MessageBoxIcon.Hand);
                }
                finally
                {
                    _con.Close();
                }
            }
        }

        private void btnDrop_Click(object sender, EventArgs e)
        {
            if (gridControl1.MainView == null)
                return;

            // Exactly one selected row is required before the focused row's CUID is read.
            if ((gridControl1.MainView as DevExpress.XtraGrid.Views.Grid.GridView).GetSelectedRows().Length == 0)
            {
                Program.ShowMessage("Please select the database to drop.", MessageBoxIcon.Exclamation);
                return;
            }
            if ((gridControl1.MainView as DevExpress.XtraGrid.Views.Grid.GridView).GetSelectedRows().Length > 1)
            {
                Program.ShowMessage("Please select only one database to drop.", MessageBoxIcon.Exclamation);
                return;
            }

            // The CUID cell doubles as the database name. The grid's display text is used, so the
            // value is the cell as the grid formats it.
            string dbName = (gridControl1.MainView as DevExpress.XtraGrid.Views.Grid.GridView).GetFocusedRowCellDisplayText("CUID");
            if (dbName == string.Empty)
            {
                Program.ShowMessage("Database name is empty. Cannot drop this database.", MessageBoxIcon.Hand);
                return;
            }

            try
            {
                SqlConnectionStringBuilder DBConnectionBuilder = new SqlConnectionStringBuilder();
                DBConnectionBuilder.ConnectionString = _connectionString;

                // Passing the string through the builder keeps the same settings in normalised
                // form. This string serves both the history lookup and the drop.
                string _connString = DBConnectionBuilder.ConnectionString;
                // An exception while reading the web settings lands in the catch below and aborts
                // the drop.
                DataSet _dsConnWeb = GetWEBConnFromDB();

                #region Check if the Web version is newer than the Restored version, if its newer then product is dirty => cannot drop DB

                // Without an effective web configuration row, nothing is compared and every ID stays "0".
                string _currentLastDXSendidLocal = "0";
                string _currentLastDXReceiveidLocal = "0";
                string _dxSendidLocalWeb = "0";
                string _dxReceiveidLocalWeb = "0";

                // Only the first row is used. The query orders rows by their latest EffectiveDate
                // that is not after today, so that row is the configuration currently in force.
                if (_dsConnWeb.Tables.Count > 0 && _dsConnWeb.Tables[0].Rows.Count > 0)
                {
                    DataRow _drWeb = _dsConnWeb.Tables[0].Rows[0];

                    SqlConnectionStringBuilder _cnStringBuilderWeb = new SqlConnectionStringBuilder();
                    // DataTable column lookup falls back to a case-insensitive match, so
                    // 'HostName' finds the query's 'hostname' column.
                    _cnStringBuilderWeb.DataSource = _drWeb["HostName"].ToString();
                    _cnStringBuilderWeb.UserID = _drWeb["UserName"].ToString();
                    _cnStringBuilderWeb.Password = _drWeb["Password"].ToString();
                    _cnStringBuilderWeb.InitialCatalog = _drWeb["Database"].ToString();

                    string _connStringWeb = _cnStringBuilderWeb.ConnectionString;

                    #region "//Get the restoreHistory table data - select the data of the restored database that has to be deleted"
                    DataSet _dsRestoreHistory = new DataSet();
                    using (SqlConnection _conLocal = new SqlConnection(_connString))
                    {
                        // Get the details of the database that has to be deleted so that we can capture the restoration details
                        string _commandTextLocal = "SELECT * FROM RestoreHistory where CUID = @cuid";
                        SqlCommand _cmdLocal = new SqlCommand(_commandTextLocal, _conLocal);
                        _cmdLocal.Parameters.AddWithValue("@cuid", dbName);
                        SqlDataAdapter _adpLocal = new SqlDataAdapter(_cmdLocal);
                        // Only the first history row for this CUID is read, and a NULL ID in it
                        // counts as 0.
                        _adpLocal.Fill(_dsRestoreHistory);
                    }

                    if (_dsRestoreHistory.Tables.Count > 0)
                    {
                        if (_dsRestoreHistory.Tables[0].Rows.Count > 0)
                        {
                            _currentLastDXSendidLocal = _dsRestoreHistory.Tables[0].Rows[0]["LastDXSendIDLocal"] == System.DBNull.Value ? "0" : _dsRestoreHistory.Tables[0].Rows[0]["LastDXSendIDLocal"].ToString();
                            _currentLastDXReceiveidLocal = _dsRestoreHistory.Tables[0].Rows[0]["LastDXReceiveIDLocal"] == System.DBNull.Value ? "0" : _dsRestoreHistory.Tables[0].Rows[0]["LastDXReceiveIDLocal"].ToString();
                        }
                    }

                    #endregion

                    #region get value from web db

                    using (SqlConnection _conWeb = new SqlConnection(_connStringWeb))
                    {
                        // Highest DataExchange ID the web side holds as sent by this CUID, or 0
                        // when there is none. The second query below gets the highest ID received
                        // by it.
                        string _commandTextWeb = "SELECT TOP 1 ID FROM DataExchange WHERE SenderCUID = @cuid ORDER BY ID DESC";
                        SqlCommand _cmdWeb = new SqlCommand(_commandTextWeb, _conWeb);
                        _cmdWeb.Parameters.AddWithValue("@cuid", dbName);
                        SqlDataAdapter _adpWeb = new SqlDataAdapter(_cmdWeb);

                        DataSet _dsWeb = new DataSet();
                        _adpWeb.Fill(_dsWeb);
                        _dxSendidLocalWeb = _dsWeb.Tables[0].Rows.Count == 0 ? "0" : _dsWeb.Tables[0].Rows[0]["ID"].ToString();
                    }

                    using (SqlConnection _conWeb = new SqlConnection(_connStringWeb))
                    {
                        string _commandTextWeb = "SELECT TOP 1 ID FROM DataExchange WHERE ReceiverCUID = @cuid ORDER BY ID DESC";
                        SqlCommand _cmdWeb = new SqlCommand(_commandTextWeb, _conWeb);
                        _cmdWeb.Parameters.AddWithValue("@cuid", dbName);
                        SqlDataAdapter _adpWeb = new SqlDataAdapter(_cmdWeb);

                        DataSet _dsWeb = new DataSet();
                        _adpWeb.Fill(_dsWeb);
                        _dxReceiveidLocalWeb = _dsWeb.Tables[0].Rows.Count == 0 ? "0" : _dsWeb.Tables[0].Rows[0]["ID"].ToString();
                    }
                    #endregion
                }
                #endregion
                #region Perform DBDrop

                // Blocks the drop when the web holds a newer send or receive ID than the history
                // recorded. Example: local send 120 against web send 121 aborts; 121 against 121,
                // with the receive IDs also not behind, proceeds. Without web settings all four
                // values stay 0 and the drop proceeds. int.Parse throws on a non-numeric value,
                // which the catch reports as a failed drop.
                if (int.Parse(_currentLastDXSendidLocal) < int.Parse(_dxSendidLocalWeb) || int.Parse(_currentLastDXReceiveidLocal) < int.Parse(_dxReceiveidLocalWeb))
                {
                    Program.ShowMessage("Local and Web values does not match. Dropdatabase aborted!", MessageBoxIcon.Warning);
                    return;
                }
                else
                {
                    using (SqlConnection _con = new SqlConnection(_connString))
                    {
                        // Switches to master so this connection is not itself using the database
                        // it drops.
                        string _commandTextLocal = "USE [master];\n";
                        _commandTextLocal += "DECLARE @kill varchar(8000);\n";
                        _commandTextLocal += "SET @kill = '';\n";
                        // Concatenates one 'kill <spid>;' per session on the target database, for
                        // example 'kill 53;kill 61;', and runs them as one batch so DROP DATABASE
                        // is not blocked by open connections.
                        _commandTextLocal += "SELECT @kill = @kill + 'kill ' + CONVERT(varchar(10), spid) + ';'\n";
                        _commandTextLocal += "FROM MASTER..SYSPROCESSES\n";
                        _commandTextLocal += "WHERE DBId = DB_ID(@dbName)\n";
                        _commandTextLocal += "EXEC(@kill);\n";
                        // An identifier cannot be a parameter, so the name is bracket-quoted with
                        // any ']' doubled. @dbName is used only inside DB_ID.
                        _commandTextLocal += "DROP DATABASE [" + dbName.Replace("]", "]]") + "]";

                        SqlCommand _cmd = new SqlCommand(_commandTextLocal, _con);
                        _cmd.Parameters.AddWithValue("@dbName", dbName);
                        // USE, the kills and the drop run as a single batch on this open
                        // connection.
                        _con.Open();
                        _cmd.ExecuteNonQuery();

                        #region Restore message
                        // Only the text box changes here. The backup info path is formatted into
                        // the message; the file itself is not read.
                        string _extractPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"TORDARIX\Restore");
                        string _backupInfoPath = System.IO.Path.Combine(_extractPath, "BackupInfo.txt");
                        txtRestoreMessage.Text = string.Format("Read Online Information from backup file: {0}", _backupInfoPath);
                        #endregion

                        txtRestoreMessage.Text = string.Format("{0}Database dropped.\n", txtRestoreMessage.Text);

                        Program.ShowMessage("Database dropped. Close the application and start it again.", MessageBoxIcon.Exclamation);
                    }

                    // After both messages the dialog closes and Application.Exit ends the whole
                    // program, matching the earlier request to restart.
                    Program.ShowMessage("Database deleted.", MessageBoxIcon.Asterisk);
                    this.Close();
                    Application.Exit();
                }
                #endregion

            }
            catch (Exception ex)
            {
                // Closes the wait form if one is showing, so the error box is not hidden behind
                // it.
                if (splashScreenManager1.IsSplashFormVisible)
                    splashScreenManager1.CloseWaitForm();
                Program.ShowMessage(string.Format("Unable to drop database. Error: {0}", ex.Message), MessageBoxIcon.Hand);
                return;
            }
            finally
            {
                if (splashScreenManager1.IsSplashFormVisible)
                    splashScreenManager1.CloseWaitForm();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Returns the WebDBConfiguration rows grouped by connection settings, newest effective
        /// date first, leaving out dates after today. Any exception is rethrown and ends up in
        /// btnDrop_Click's catch.
        /// </summary>
        public DataSet GetWEBConnFromDB()
        {
            try
            {
                DataSet ds = new DataSet();
                using (SqlConnection _con = new SqlConnection(_connectionString))
                {
                    _con.Open();

                    string _command = "SELECT hostname,Port, Username,[Password], [Database], Max(EffectiveDate) FROM WebDBConfiguration where EffectiveDate <= Convert(date,GetDate()) group by hostname, Port, Username,[Password], [Database]  order by Max(EffectiveDate) desc";

                    SqlCommand _cmd = new SqlCommand(_command, _con);
                    SqlDataAdapter _adp = new SqlDataAdapter(_cmd);
                    _adp.Fill(ds);

                    return ds;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void CloseSplashForm()
        {
            if (splashScreenManager1.IsSplashFormVisible)
                splashScreenManager1.CloseWaitForm();
        }
    }
}
