/*
 * Runs a two-screen restore wizard. The first screen collects and tests the local and web SQL
 * Server logins; the second picks a backup folder, unpacks its full and differential archives and
 * restores them into a new database. PopulateBackupInfo does the preparation: it extracts the
 * archives into a shared folder, reads the backup headers and file lists through SMO, and loads
 * the key-value BackupInfo file. Unless the SkipWebCompare setting exists, it also checks the
 * backup's last send and receive IDs against the web DataExchange table. Its results stay in
 * fields that Restore reads later, while PopulateDataFileNames sets the target paths and
 * _isRestorePathValid. Restore applies the full backup without recovery, then the differential
 * with recovery, and then clears a flag in the new database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;

using DevExpress.XtraEditors;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using Ionic.Zip;

namespace DBRestore
{
    public partial class frmRestoreBackup : Form
    {
        /// <summary>
        /// Keys looked up in the BackupInfo dictionary extracted with the archives. Dictionary
        /// lookups are case-sensitive, so these must match the stored keys exactly.
        /// </summary>
        const string StoreName = "StoreName";
        const string CUID = "CUID";
        const string LastDXSendIDLocal = "LastDXSendIDLocal";
        const string LastDXSendIDWeb = "LastDXSendIDWeb";
        const string LastDXReceiveIDLocal = "LastDXReceiveIDLocal";
        const string LastDXReceiveIDWeb = "LastDXReceiveIDWeb";
        const string DBVersion = "DBVersion";
        const string CP = "CP";
        const string BackupDateTime = "BackupDateTime";

        #region Variables

        /// <summary>
        /// 1 shows the connection panel and 2 the backup panel. The Back and Next handlers act only
        /// on the matching value.
        /// </summary>
        private int _currentScreen = 1;
        /// <summary>
        /// Set by PopulateBackupInfo, and Restore refuses to run while it is false. The constructor
        /// clears it, so nothing can be restored before backup information has loaded successfully.
        /// </summary>
        private bool _canRestore = true;
        /// <summary>
        /// Set by PopulateDataFileNames from its checks on the target database name.
        /// </summary>
        private bool _isRestorePathValid = true;
        private bool _skipWebDBCompare = false;
        private bool _backupInfoAlreadyLoaded = false;
        /// <summary>
        /// SMO server on the local connection. PopulateBackupInfo creates it, and it is shared by
        /// the header reads and by both restores.
        /// </summary>
        private Microsoft.SqlServer.Management.Smo.Server _server;
        /// <summary>
        /// Bound to the extracted full and differential .bak files. They are rebuilt on each
        /// PopulateBackupInfo and reused by every Restore call.
        /// </summary>
        private Microsoft.SqlServer.Management.Smo.Restore _restoreFull;
        private Microsoft.SqlServer.Management.Smo.Restore _restoreDiff;
        /// <summary>
        /// Folder the browse dialog starts in. It is replaced by the user's last confirmed choice.
        /// </summary>
        private string _backupPath;
        private string _restorePath;
        private string _extractPath;

        /// <summary>
        /// Backup header and file list tables read through SMO and bound to the four grids. The
        /// full file list also supplies the logical file names.
        /// </summary>
        private DataTable _dtFullBackupHeader;
        private DataTable _dtFullBackupFiles;
        private DataTable _dtDiffBackupHeader;
        private DataTable _dtDiffBackupFiles;

        /// <summary>
        /// Map the backup's data and log logical files to new physical paths. The logical names
        /// come from the full backup's file list; the physical names are set just before restoring.
        /// </summary>
        private Microsoft.SqlServer.Management.Smo.RelocateFile _relocateMDFFile;
        private Microsoft.SqlServer.Management.Smo.RelocateFile _relocateLDFFile;
        /// <summary>
        /// Built by PopulateDataFileNames from the data folder and the target name. Empty means no
        /// valid target, and Restore then stops.
        /// </summary>
        private string _targetMDFFilePath;
        private string _targetLDFFilePath;
        private string _targetDatabase;
        private bool _targetDatabaseExists;

        /// <summary>
        /// Name fragments used to pick the archives and the .bak files. Any path containing the
        /// fragment matches.
        /// </summary>
        private string _FULLBACKUP_FILE_NAME;
        private string _DIFFBACKUP_FILE_NAME;

        private string _cuid;

        #endregion

        #region Constructors NonPublic Interface

        public frmRestoreBackup()
        {
            InitializeComponent();

            // Default backup and data folders sit under the application directory. Extraction uses
            // a shared folder under common application data, created here if it is missing.
            _backupPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup");
            _restorePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
            _extractPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"TORDARIX\Restore");
            if (!System.IO.Directory.Exists(_extractPath))
                System.IO.Directory.CreateDirectory(_extractPath);

            txtRestoreDataPath.Text = _restorePath;
            txtExtractPath.Text = _extractPath;
            txtBackupInfoBackupDateTime.Text = "";
            _canRestore = false;

            //if configured, can instruct to skip the web DB comparision (scenario where customer does not have internet but wants to restore data)
            if (ConfigurationManager.AppSettings.AllKeys.Contains("SkipWebCompare"))
                _skipWebDBCompare = true;
            else
                _skipWebDBCompare = false;
        }

        /// <summary>
        /// SQL authentication with no Initial Catalog, so connections open in the login's default
        /// database. The values are concatenated exactly as typed.
        /// </summary>
        public string LocalDBConnection
        {
            get
            {
                return "Data Source= " + txtLocalDBHost.Text + "; Integrated Security=false; User ID=" + txtLocalDBUserName.Text + ";Password=" + txtLocalDBPassword.Text + ";";
            }
        }

        public string WebDBConnection
        {
            get
            {
                // Same form as the local string, with the typed web database as Initial Catalog.
                return "Data Source= " + txtWebDBHost.Text + "; Integrated Security=false; User ID=" + txtWebDBUserName.Text + ";Password=" + txtWebDBPassword.Text + ";Initial Catalog=" + txtWebDBDatabase.Text;
            }
        }

        /// <summary>
        /// Tests the Local DB
        /// </summary>
        /// <returns></returns>
        private bool TestLocalDB()
        {
            lblValidatingLocal.Text = "Validating...";
            lblValidatingLocal.Show();
            // DoEvents lets the label paint before the connection attempt blocks the UI thread.
            Application.DoEvents();

            // Field checks run first, so an empty field skips the connection attempt entirely.
            if (!ValidateLocalDBConnectionData())
            {
                lblValidatingLocal.Text = "Check values...";
                return false;
            }
            else if (TestSQLConnection(false))
            {
                lblValidatingLocal.Text = "Successful";
                return true;
            }
            else
            {
                lblValidatingLocal.Text = "Failed";
                return false;
            }
        }

        /// <summary>
        /// Tests the Web DB
        /// </summary>
        /// <returns></returns>
        private bool TestWebDB()
        {
            lblValidatingWeb.Show();
            Application.DoEvents();

            if (!ValidateWebDBConnectionData())
            {
                lblValidatingWeb.Text = "Check values...";
                return false;
            }
            else if (TestSQLConnection(true))
            {
                lblValidatingWeb.Text = "Successful";
                return true;
            }
            else
            {
                lblValidatingWeb.Text = "Failed";
                return false;
            }
        }

        /// <summary>
        /// Makes a test connection with DB using provided credentials
        /// </summary>
        /// <returns></returns>
        private bool TestSQLConnection(bool isWeb)
        {
            using (SqlConnection _con = new SqlConnection(isWeb ? WebDBConnection : LocalDBConnection))
            {
                try
                {
                    _con.Open();
                    if (isWeb)
                    {
                        if (!_skipWebDBCompare)
                        {
                            // On the web server, a DataExchange query shows the table is reachable
                            // with these credentials, and its rows are discarded. Any failure,
                            // including a missing table, goes to the catch and is reported as a
                            // failed connection.
                            SqlCommand _cmd = new SqlCommand("SELECT TOP 1 * FROM DataExchange WHERE SenderCUID = 'ABCD' ORDER BY ID DESC", _con);
                            SqlDataAdapter _da = new SqlDataAdapter(_cmd);

                            DataSet _dt = new DataSet();
                            _da.Fill(_dt);
                            _dt.Dispose();
                            _da.Dispose();
                            _cmd.Dispose();
                            return true;
                        }
                        return true;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    if (isWeb)
                        Program.ShowMessage(string.Format("Web database connection failed.\n\nError:\n{0}", ex.Message), MessageBoxIcon.Error);
                    else
                        Program.ShowMessage(string.Format("Local database connection failed.\n\nError:\n{0}", ex.Message), MessageBoxIcon.Error);
                    return false;
                }
                finally
                {
                    _con.Close();
                }
            }
        }

        /// <summary>
        /// Validates local DB connection form field data
        /// </summary>
        /// <returns></returns>
        private bool ValidateLocalDBConnectionData()
        {
            // Every field is checked instead of stopping at the first gap, so each empty box gets
            // its own error text.
            bool _retVal = true;

            if (string.IsNullOrEmpty(txtLocalDBHost.Text))
            {
                txtLocalDBHost.ErrorText = "Host (Local DB) is mandatory.";
                _retVal = false;
            }
            if (string.IsNullOrEmpty(txtLocalDBUserName.Text))
            {
                txtLocalDBUserName.ErrorText = "Username (Local DB) is mandatory.";
                _retVal = false;
            }
            if (string.IsNullOrEmpty(txtLocalDBPassword.Text))
            {
                txtLocalDBPassword.ErrorText = "Password (Local DB) is mandatory.";
                _retVal = false;
            }

            return _retVal;
        }

        /// <summary>
        /// Validates web DB connection from field data
        /// </summary>
        /// <returns></returns>
        private bool ValidateWebDBConnectionData()
        {
            bool _retVal = true;

            if (string.IsNullOrEmpty(txtWebDBHost.Text))
            {
                txtWebDBHost.ErrorText = "Host (Web DB) is mandatory.";
                _retVal = false;
            }
            if (string.IsNullOrEmpty(txtWebDBUserName.Text))
            {
                txtWebDBUserName.ErrorText = "Username (Web DB) is mandatory.";
                _retVal = false;
            }
            if (string.IsNullOrEmpty(txtWebDBPassword.Text))
            {
                txtWebDBPassword.ErrorText = "Password (Web DB) is mandatory.";
                _retVal = false;
            }
            if (string.IsNullOrEmpty(txtWebDBDatabase.Text))
            {
                txtWebDBDatabase.ErrorText = "Database (Web DB) is mandatory.";
                _retVal = false;
            }

            return _retVal;
        }

        /// <summary>
        /// Validates all the DB connections
        /// </summary>
        /// <returns></returns>
        public bool ValidateDBConnections()
        {
            // Field checks for both servers run before any connection is opened. The first failure
            // stops the chain, so the web server is not contacted when the local test fails.
            if (!ValidateLocalDBConnectionData())
                return false;
            else if (!ValidateWebDBConnectionData())
                return false;
            else if (!TestLocalDB())
                return false;
            else if (!TestWebDB())
                return false;

            return true;
        }

        /// <summary>
        /// Proceeds with restore
        /// </summary>
        public void Restore()
        {
            // Checked in order: loaded backup info, a valid target name, then non-empty target
            // paths. Each failure only shows a message and returns.
            if (!_canRestore)
            {
                Program.ShowMessage("Some errors exist or backup information is not yet populated. Please correct them before restoring.", MessageBoxIcon.Warning);
            }
            else if (!_isRestorePathValid)
            {
                Program.ShowMessage("Some errors exist in restore paths. Please correct them before restoring.", MessageBoxIcon.Warning);
            }
            else if (string.IsNullOrEmpty(_targetMDFFilePath) || string.IsNullOrEmpty(_targetLDFFilePath))
            {
                txtRestoreToDatabase.ErrorText = "Please enter the target database where the data should be restored.";
                Program.ShowMessage(txtRestoreToDatabase.ErrorText, MessageBoxIcon.Warning);
            }
            else
            {
                // Physical paths are set here rather than when the relocations were created. A
                // target name changed after loading is therefore used, once PopulateDataFileNames
                // has run on it.
                _relocateMDFFile.PhysicalFileName = _targetMDFFilePath;
                _relocateLDFFile.PhysicalFileName = _targetLDFFilePath;

                try
                {
                    splashScreenManager1.ShowWaitForm();

                    DateTime _startTime = DateTime.Now;

                    // Order matters. The full restore leaves the database restoring, which the
                    // differential restore needs; the differential then recovers it.
                    RestoreFullBackUp();
                    RestoreDiffBackUp();

                    DateTime _endTime = DateTime.Now;
                    TimeSpan _timeTaken = _endTime - _startTime;

                    if (splashScreenManager1.IsSplashFormVisible)
                        splashScreenManager1.CloseWaitForm();

                    // The success message is shown before the flag reset below, whose errors are
                    // ignored.
                    Program.ShowMessage(string.Format("Data successfully restored to database '{0}'.\n\nTime taken: {1}", _targetDatabase, _timeTaken.ToString()), MessageBoxIcon.Information);

                    ResetFlagForAbnormalShutdown();
                }
                catch (Exception ex)
                {
                    // Shows both the outer message and the innermost one, since SMO wraps the
                    // server's error.
                    Program.ShowMessage(string.Format("An error occured while restoring the backup.\n\nError: {0}", ex.Message + "\n\n" + ex.GetBaseException().Message), MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    if (splashScreenManager1.IsSplashFormVisible)
                        splashScreenManager1.CloseWaitForm();
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Restore full backup
        /// </summary>
        private void RestoreFullBackUp()
        {
            try
            {
                // Clearing first stops repeated restores from stacking duplicate relocations on
                // the reused Restore object.
                _restoreFull.RelocateFiles.Clear();
                _restoreFull.RelocateFiles.Add(_relocateMDFFile);
                _restoreFull.RelocateFiles.Add(_relocateLDFFile);

                _restoreFull.Database = _targetDatabase;
                _restoreFull.Action = Microsoft.SqlServer.Management.Smo.RestoreActionType.Database;
                // Lets SQL Server overwrite a database of that name. PopulateDataFileNames already
                // rejects names that exist, or whose lookup failed.
                _restoreFull.ReplaceDatabase = true;
                // Leaves the database in the restoring state so the differential backup can be
                // applied on top of it.
                _restoreFull.NoRecovery = true;
                // Raises PercentComplete about every 10 percent, driving the label through 0%,
                // 10%, 20% and so on.
                _restoreFull.PercentCompleteNotification = 10;
                _restoreFull.PercentComplete += new PercentCompleteEventHandler(_restoreFull_PercentComplete);

                lblRestoringText.Visible = true;
                lblRestoringPercent.Visible = true;
                lblRestoringText.Text = "Restoring FULL backup:";
                lblRestoringPercent.Text = "0%";

                // Runs synchronously. The label updates during the restore only because the
                // handlers call DoEvents.
                _restoreFull.SqlRestore(_server);
            }
            catch (Exception ex1)
            {
                throw ex1;
            }
            finally
            {
                // Detached so later restores on the same object do not fire the handler twice.
                // Removing a new delegate works because delegates compare by target and method.
                _restoreFull.PercentComplete -= new PercentCompleteEventHandler(_restoreFull_PercentComplete);

                lblRestoringText.Visible = false;
                lblRestoringPercent.Visible = false;
            }
        }

        /// <summary>
        /// Restore differential backup
        /// </summary>
        private void RestoreDiffBackUp()
        {
            try
            {
                _restoreDiff.RelocateFiles.Clear();
                _restoreDiff.RelocateFiles.Add(_relocateMDFFile);
                _restoreDiff.RelocateFiles.Add(_relocateLDFFile);

                _restoreDiff.Database = _targetDatabase;
                _restoreDiff.Action = Microsoft.SqlServer.Management.Smo.RestoreActionType.Database;
                _restoreDiff.ReplaceDatabase = true;
                // Recovery here brings the database online once the differential backup is
                // applied.
                _restoreDiff.NoRecovery = false;
                _restoreDiff.PercentCompleteNotification = 10;
                _restoreDiff.PercentComplete += new PercentCompleteEventHandler(_restoreDiff_PercentComplete);

                lblRestoringText.Visible = true;
                lblRestoringPercent.Visible = true;
                lblRestoringText.Text = "Restoring DIFF backup:";
                lblRestoringPercent.Text = "0%";

                _restoreDiff.SqlRestore(_server);

                lblRestoringText.Visible = false;
                lblRestoringPercent.Visible = false;
            }
            catch (Exception ex1)
            {
                throw ex1;
            }
            finally
            {
                _restoreDiff.PercentComplete -= new PercentCompleteEventHandler(_restoreDiff_PercentComplete);
            }
        }

        /// <summary>
        /// Checks if the database by the name already exists
        /// </summary>
        /// <returns></returns>
        private bool IsDatabaseExists()
        {
            DataSet _dt = null;
            bool _blRetVal = false;

            using (SqlConnection _con = new SqlConnection(LocalDBConnection))
            {
                try
                {
                    _con.Open();

                    _dt = new DataSet();
                    // Looks up the target name on the local server. A null name becomes empty, so
                    // the parameter always has a value.
                    string _strCommand = "SELECT name, database_id, create_date FROM sys.databases where name = @name";
                    SqlCommand _cmd = new SqlCommand(_strCommand, _con);
                    _cmd.Parameters.AddWithValue("@name", _targetDatabase ?? string.Empty);
                    SqlDataAdapter _adp = new SqlDataAdapter(_cmd);
                    _adp.Fill(_dt);

                    if (_dt.Tables[0].Rows.Count > 0)
                    {
                        _blRetVal = true;
                    }

                    return _blRetVal;
                }
                catch (SqlException)
                {
                    return true;
                }
                finally
                {
                    _con.Close();
                }
            }
        }

        /// <summary>
        /// Both outputs are fixed at 1, and no server is queried.
        /// </summary>
        private void GetWebIds(out int lastDXSendId, out int lastDXReceiveId)
        {
            lastDXSendId = 1;
            lastDXReceiveId = 1;
        }

        #endregion

        #region Events Restricted
        void _restoreDiff_PercentComplete(object sender, PercentCompleteEventArgs e)
        {
            // Shows the reported percentage. DoEvents lets the label repaint while the restore
            // holds the UI thread.
            lblRestoringPercent.Text = e.Percent + "%";
            Application.DoEvents();
        }

        void _restoreFull_PercentComplete(object sender, PercentCompleteEventArgs e)
        {
            lblRestoringPercent.Text = e.Percent + "%";
            Application.DoEvents();
        }

        #region Utility Functions

        /// <summary>
        /// Loads and checks everything Restore needs from the chosen backup folder, setting
        /// _canRestore along the way. Early returns leave closing the wait form to the finally
        /// block. An unexpected exception clears _canRestore and is rethrown to the click handler,
        /// which shows it.
        /// </summary>
        private void PopulateBackupInfo()
        {
            try
            {
                _FULLBACKUP_FILE_NAME = "POSFullBackup";
                _DIFFBACKUP_FILE_NAME = "POSDiffBackup";

                splashScreenManager1.ShowWaitForm();

                // Restore is allowed optimistically at the start; each failed check below clears
                // the flag and returns early, and an error that leaves this method clears it too.
                _canRestore = true;

                string _strErrorMsg = "";

                // Clears earlier error text so only this run's problems are shown.
                txtBackupFolder.ErrorText = _strErrorMsg;
                txtRestoreDataPath.ErrorText = _strErrorMsg;

                if (string.IsNullOrEmpty(txtBackupFolder.Text))
                {
                    _strErrorMsg = "Please select the backup folder.";
                    txtBackupFolder.ErrorText = _strErrorMsg;
                    _canRestore = false;
                    return;
                }

                if (!System.IO.Directory.Exists(txtBackupFolder.Text))
                {
                    _strErrorMsg = "The specified backup folder is not valid.";
                    txtBackupFolder.ErrorText = _strErrorMsg;
                    _canRestore = false;
                    return;
                }

                if (!System.IO.Directory.Exists(txtRestoreDataPath.Text))
                {
                    _strErrorMsg = "The specified restore data folder is not valid.";
                    txtRestoreDataPath.ErrorText = _strErrorMsg;
                    _canRestore = false;
                    return;
                }

                string _fullBackupFilePathZip = string.Empty;
                string _diffBackupFilePathZip = string.Empty;

                // If several archives contain a fragment, the last one in GetFiles order wins.
                // Contains is case-sensitive, so a name with different casing does not match.
                foreach (string _file in System.IO.Directory.GetFiles((txtBackupFolder.Text + "\\"), "*.zip", System.IO.SearchOption.TopDirectoryOnly))
                {
                    if (_file.Contains(_FULLBACKUP_FILE_NAME))
                        _fullBackupFilePathZip = _file;

                    if (_file.Contains(_DIFFBACKUP_FILE_NAME))
                        _diffBackupFilePathZip = _file;
                }

                // File.Exists is false for the empty string left when no archive matched, so a
                // missing archive is reported here.
                if (!System.IO.File.Exists(_fullBackupFilePathZip))
                {
                    _strErrorMsg = string.Format("The full backup file '{0}' was not found at the specified backup location.", _fullBackupFilePathZip);
                    txtBackupFolder.ErrorText = _strErrorMsg;
                    _canRestore = false;
                    return;
                }

                if (!System.IO.File.Exists(_diffBackupFilePathZip))
                {
                    _strErrorMsg = "The full backup file 'POSDiffBackup.zip' was not found at the specified backup location.";
                    txtBackupFolder.ErrorText = _strErrorMsg;
                    _canRestore = false;
                    return;
                }

                // The archives are opened with a password. A wrong one surfaces as an extraction
                // error in the catch below.
                ZipFile _fullBackupFileZip = new ZipFile(_fullBackupFilePathZip);
                _fullBackupFileZip.Password = "<backup-archive-password>";

                ZipFile _diffBackupFileZip = new ZipFile(_diffBackupFilePathZip);
                _diffBackupFileZip.Password = "<backup-archive-password>";

                try
                {
                    // Both archives unpack into the same shared folder. Files left from earlier runs
                    // are removed first, so the .bak scan below sees only this backup's files.
                    foreach (string _file in System.IO.Directory.GetFiles(_extractPath))
                        System.IO.File.Delete(_file);
                    // When both archives hold a file with the same name, the copy from the
                    // differential archive, extracted second, is the one kept.
                    _fullBackupFileZip.ExtractAll(_extractPath, ExtractExistingFileAction.OverwriteSilently);
                    _diffBackupFileZip.ExtractAll(_extractPath, ExtractExistingFileAction.OverwriteSilently);
                }
                catch (Exception ex)
                {
                    _canRestore = false;
                    // The archives are disposed on the error path too, which releases their file
                    // handles.
                    _fullBackupFileZip.Dispose();
                    _diffBackupFileZip.Dispose();
                    Program.ShowMessage(string.Format("An error occured while extracting the backup files.\n\nError: {0}", ex.Message), MessageBoxIcon.Error);
                    return;
                }

                _fullBackupFileZip.Dispose();
                _diffBackupFileZip.Dispose();
                _fullBackupFileZip = null;
                _diffBackupFileZip = null;

                string _fullBackupFilePath = string.Empty;
                string _diffBackupFilePath = string.Empty;

                // Same matching rule as for the archives, applied to the extracted .bak files.
                foreach (string _file in System.IO.Directory.GetFiles((_extractPath + "\\"), "*.bak", System.IO.SearchOption.TopDirectoryOnly))
                {
                    if (_file.Contains(_FULLBACKUP_FILE_NAME))
                        _fullBackupFilePath = _file;

                    if (_file.Contains(_DIFFBACKUP_FILE_NAME))
                        _diffBackupFilePath = _file;
                }
                string _backupInfoPath = System.IO.Path.Combine(_extractPath, "BackupInfo.txt");

                txtExtractPath.ErrorText = "";

                if (!System.IO.File.Exists(_fullBackupFilePath) || !System.IO.File.Exists(_diffBackupFilePath))
                {
                    txtExtractPath.ErrorText = "Required backup files were not found in the backup folder after uncompressing.";
                    _canRestore = false;
                    return;
                }

                // Setup the connection
                Microsoft.SqlServer.Management.Common.ServerConnection _objConnection = new Microsoft.SqlServer.Management.Common.ServerConnection(new SqlConnection(LocalDBConnection));
                // Zero removes the statement timeout, so long header reads and restores are not
                // cut off.
                _objConnection.StatementTimeout = 0;
                _server = new Microsoft.SqlServer.Management.Smo.Server(_objConnection);
                _restoreFull = new Microsoft.SqlServer.Management.Smo.Restore();
                // Each Restore object gets a single device. The full and differential files are
                // restored in separate steps.
                _restoreFull.Devices.AddDevice(_fullBackupFilePath, DeviceType.File);

                _restoreDiff = new Microsoft.SqlServer.Management.Smo.Restore();
                _restoreDiff.Devices.AddDevice(_diffBackupFilePath, DeviceType.File);

                //Populate backup set
                try
                {
                    // These reads are executed by the local SQL Server, which opens the extracted
                    // files itself.
                    _dtFullBackupHeader = _restoreFull.ReadBackupHeader(_server);
                    _dtFullBackupFiles = _restoreFull.ReadFileList(_server);
                    _dtDiffBackupHeader = _restoreDiff.ReadBackupHeader(_server);
                    _dtDiffBackupFiles = _restoreDiff.ReadFileList(_server);

                    gridFullBackupSet.DataSource = _dtFullBackupHeader;
                    gridFullBackupFiles.DataSource = _dtFullBackupFiles;
                    gridDiffBackupSet.DataSource = _dtDiffBackupHeader;
                    gridDiffBackupFiles.DataSource = _dtDiffBackupFiles;

                    gridView1.BestFitColumns();
                    gridView2.BestFitColumns();
                    gridView3.BestFitColumns();
                    gridView4.BestFitColumns();
                }
                catch (Exception ex1)
                {
                    _canRestore = false;
                    if (splashScreenManager1.IsSplashFormVisible)
                        splashScreenManager1.CloseWaitForm();
                    Program.ShowMessage(string.Format("An error occured while reading the backup information.\n\nError: {0}", ex1.GetBaseException().Message), MessageBoxIcon.Error);
                    return;
                }

                //read : BackupInfo.txt
                txtExtractPath.ErrorText = "";
                if (System.IO.File.Exists(_backupInfoPath))
                {
                    try
                    {
                        // A missing key throws KeyNotFoundException and a badly formed time throws
                        // FormatException. The catch below reports both and blocks restore.
                        Dictionary<string, string> dictionary = Read(_backupInfoPath);

                        // The stored time must have the form yyyyMMdd_HHmmss. It is shown as day,
                        // month abbreviation, year and 12-hour time.
                        DateTime backupDateTime = DateTime.ParseExact(dictionary[BackupDateTime], "yyyyMMdd_HHmmss", System.Globalization.CultureInfo.InvariantCulture);
                        txtBackupInfoBackupDateTime.Text = backupDateTime.ToString("dd MMM yyyy, hh:mm:ss tt");
                        txtBackupInfoCP.Text = dictionary[CP];
                        txtBackupInfoCUID.Text = dictionary[CUID];
                        txtBackupInfoDBVersion.Text = dictionary[DBVersion];
                        txtBackupInfoLastDXReceiveIDLocal.Text = dictionary[LastDXReceiveIDLocal];
                        txtBackupInfoLastDXSendIDLocal.Text = dictionary[LastDXSendIDLocal];
                        txtBackupInfoStoreName.Text = dictionary[StoreName];
                    }
                    catch (Exception ex1)
                    {
                        _canRestore = false;
                        Program.ShowMessage(string.Format("Error occured while loading backup information.\n\nError:\n{0}", ex1.Message), MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    txtExtractPath.ErrorText = "BackupInfo file was not found in the extraction folder after uncompressing.";
                    _canRestore = false;
                    return;
                }

                //Pull Server Ids
                int _lastDXSendIdWeb = 0;
                // Nullable because IsReceiveDataValid returns null when the web has no receive
                // row. ToString then leaves the box empty.
                int? _lastDXReceiveIdWeb = 0;

                //validate last dxsend
                int _lastDXSendIdLocal = 0;
                int _lastDXReceiveIdLocal = 0;
                string _validationFailureReason = "";
                string _validationWarning = "";

                txtBackupInfoLastDXSendIDLocal.ErrorText = "";
                txtBackupInfoLastDXSendIDWeb.ErrorText = "";
                txtBackupInfoLastDXReceiveIDLocal.ErrorText = "";
                txtBackupInfoLastDXReceiveIDWeb.ErrorText = "";

                if (!_skipWebDBCompare)
                {
                    // A non-numeric ID throws FormatException. It leaves this method with Restore
                    // blocked, after finally closes the wait form, and the click handler shows it.
                    _lastDXSendIdLocal = int.Parse(txtBackupInfoLastDXSendIDLocal.Text);
                    _lastDXReceiveIdLocal = int.Parse(txtBackupInfoLastDXReceiveIDLocal.Text);

                    // A send failure blocks restore but does not return yet. The receive check
                    // below still runs, so both errors can be shown together.
                    if (!IsSendDataValid(txtBackupInfoCUID.Text, _lastDXSendIdLocal, out _lastDXSendIdWeb, out _validationFailureReason, out _validationWarning))
                    {
                        txtBackupInfoLastDXSendIDWeb.Text = _lastDXSendIdWeb.ToString();
                        txtBackupInfoLastDXSendIDLocal.ErrorText = _validationFailureReason;
                        txtBackupInfoLastDXSendIDWeb.ErrorText = _validationFailureReason;
                        _canRestore = false;
                    }
                    else
                    {
                        txtBackupInfoLastDXSendIDWeb.Text = _lastDXSendIdWeb.ToString();
                        // A warning, such as no send record on the web, keeps restore allowed but
                        // marks both boxes.
                        if (!string.IsNullOrEmpty(_validationWarning))
                        {
                            txtBackupInfoLastDXSendIDWeb.Text = _lastDXSendIdWeb.ToString();
                            txtBackupInfoLastDXSendIDLocal.ErrorText = _validationWarning;
                            txtBackupInfoLastDXSendIDWeb.ErrorText = _validationWarning;
                            _canRestore = true;
                        }
                    }

                    if (!IsReceiveDataValid(txtBackupInfoCUID.Text, _lastDXReceiveIdLocal, out _lastDXReceiveIdWeb, out _validationFailureReason))
                    {
                        txtBackupInfoLastDXReceiveIDWeb.Text = _lastDXReceiveIdWeb.ToString();
                        txtBackupInfoLastDXReceiveIDLocal.ErrorText = _validationFailureReason;
                        txtBackupInfoLastDXReceiveIDWeb.ErrorText = _validationFailureReason;
                        _canRestore = false;
                    }
                    else
                    {
                        txtBackupInfoLastDXReceiveIDWeb.Text = _lastDXReceiveIdWeb.ToString();
                    }

                    // Returning here skips the relocation setup. Restore then stops on _canRestore
                    // before it needs those objects.
                    if (!_canRestore)
                    {
                        return;
                    }
                }

                //Pull data file names from full backup file in backup set grid: _dtFullBackupFiles
                //Read relocate info from full backup file dt and load the related grid
                _relocateMDFFile = new RelocateFile();
                _relocateLDFFile = new RelocateFile();

                // Logical names come from the full backup's file list. Type 'D' rows are data
                // files and 'L' rows are log files; when several rows share a type, the last one
                // wins.
                string _logicalName = "";
                foreach (DataRow dr in _dtFullBackupFiles.Rows)
                {
                    _logicalName = dr["LogicalName"].ToString();

                    if (dr["Type"].ToString() == "D")
                    {
                        _relocateMDFFile.LogicalFileName = _logicalName;
                    }
                    if (dr["Type"].ToString() == "L") {
                        _relocateLDFFile.LogicalFileName = _logicalName;
                    }
                }
                // Computes target paths and the exists check for whatever name is already typed.
                PopulateDataFileNames();
            }
            catch
            {
                _canRestore = false;
                throw;
            }
            finally
            {
                if (splashScreenManager1.IsSplashFormVisible)
                    splashScreenManager1.CloseWaitForm();
            }
        }

        /// <summary>
        /// Returns the CUID of the first Store row, with NULL read as empty. A SqlException also
        /// yields the empty string.
        /// </summary>
        private string GetStoreCUID()
        {
            string _retVal = string.Empty;

            DataSet _dt = null;

            using (SqlConnection _con = new SqlConnection(LocalDBConnection))
            {
                try
                {
                    _con.Open();

                    _dt = new DataSet();
                    string _strCommand = "SELECT ISNULL(CUID, '') FROM Store";
                    SqlCommand _cmd = new SqlCommand(_strCommand, _con);
                    SqlDataAdapter _adp = new SqlDataAdapter(_cmd);
                    _adp.Fill(_dt);

                    if (_dt.Tables.Count > 0)
                        if (_dt.Tables[0].Rows.Count > 0)
                            _retVal = _dt.Tables[0].Rows[0][0].ToString();

                    return _retVal;
                }
                catch (SqlException)
                {
                    return _retVal;
                }
                finally
                {
                    _con.Close();
                }
            }
        }

        /// <summary>
        /// Recomputes the target names from the typed database name. Earlier results are cleared
        /// first, so a failed check leaves no stale paths for Restore.
        /// </summary>
        private void PopulateDataFileNames()
        {
            _isRestorePathValid = true;

            txtRestoreToDatabase.ErrorText = "";
            txtRestoreMDFName.Text = "";
            txtRestoreLDFName.Text = "";

            _targetMDFFilePath = "";
            _targetLDFFilePath = "";

            if (string.IsNullOrEmpty(txtRestoreToDatabase.Text))
            {
                txtRestoreToDatabase.ErrorText = "Please provide the database name where you want to restore the data.";
                _isRestorePathValid = false;
            }
            else
            {
                // The name must match \w throughout, which allows letters, digits and underscore.
                // 'Shop_2' passes, while 'Shop-2' or 'Shop 2' is rejected.
                _targetDatabase = txtRestoreToDatabase.Text;

                //Validate characters in db name
                if (Regex.IsMatch(_targetDatabase, @"[^\w]"))
                {
                    txtRestoreToDatabase.ErrorText = "Invalid characters found in database name. Valid characters are alphabets A..Z, digits 0..9 and underscore _.";
                    _isRestorePathValid = false;
                }
                else
                {
                    // Example: 'Shop_2' gives Shop_2.mdf and Shop_2_Log.ldf in the restore data
                    // folder.
                    txtRestoreMDFName.Text = _targetDatabase + ".mdf";
                    txtRestoreLDFName.Text = _targetDatabase + "_Log.ldf";

                    _targetMDFFilePath = System.IO.Path.Combine(txtRestoreDataPath.Text, txtRestoreMDFName.Text);
                    _targetLDFFilePath = System.IO.Path.Combine(txtRestoreDataPath.Text, txtRestoreLDFName.Text);

                    // IsDatabaseExists returns true on a SqlException, so a failed lookup is
                    // treated as "exists" and Restore does not replace a database it could not see.
                    _targetDatabaseExists = IsDatabaseExists();

                    if (_targetDatabaseExists)
                    {
                        txtRestoreToDatabase.ErrorText = "The target database already exists. Please specify a different database.";
                        _isRestorePathValid = false;
                    }
                }
            }
        }

        /// <summary>
        /// Validate if Local Backup Send Data is NOT older or out of sequence vs Web Data
        /// </summary>
        /// <param name="backupCUID">CUID of Backup</param>
        /// <param name="maxDXSendIdBackup">MaxDXSendID of Backup</param>
        /// <param name="maxDXSendIdWeb">MaxDXSendID of Web</param>
        /// <param name="failureReason">Reason why validation was not successful</param>
        /// <returns>
        /// blTrue: If Local Backup Send Data is NOT older or out of sequence vs Web Data 
        /// blFalse: if Local Backup Send Data IS older or out of sequence vs Web Data 
        /// </returns>
        public bool IsSendDataValid(string backupCUID, int maxDXSendIdBackup, out int maxDXSendIdWeb, out string failureReason, out string warning)
        {
            // Compares the backup's last send ID with the highest DXSendId the web holds for this
            // CUID, among rows whose Status is not 0.
            failureReason = "";
            warning = "";
            maxDXSendIdWeb = 0;
            int maxIdWebStatus = 0;

            //get the latest ID for this CUID from web

            using (SqlConnection _conWeb = new SqlConnection(WebDBConnection))
            {
                QueryReaderNPOS queryReader = new QueryReaderNPOS();
                // The CUID goes into the filter with single quotes doubled. The filter, the TOP 1
                // limit and the sort are passed to QueryReaderNPOS to build the SQL text.
                string query = queryReader.ReadWebDataExchangeQuery("TOP 1", null, new FilterCriteria("SenderCUID = '" + (backupCUID ?? string.Empty).Replace("'", "''") + "' AND Status <> 0"), new SortOrder(new string[] { "DXSendId DESC" }));

                SqlCommand _cmdWeb = new SqlCommand(query, _conWeb);
                SqlDataAdapter _adpWeb = new SqlDataAdapter(_cmdWeb);

                DataSet _dtWeb = new DataSet();
                _adpWeb.Fill(_dtWeb);

                // Zero means no web row. int.Parse throws if DXSendId is not numeric, and that
                // ends PopulateBackupInfo through its catch.
                maxDXSendIdWeb = _dtWeb.Tables[0].Rows.Count == 0 ? 0 : int.Parse(_dtWeb.Tables[0].Rows[0]["DXSendId"].ToString());
            }

            // With web 100: backup 100 returns true; backup 101 passes the gap check and reaches
            // the final return true; backup 102 fails as more than one ahead; backup 99 fails as
            // behind. With no web record the result is true with a warning.
            if (maxDXSendIdWeb != 0) // not of NO RECORD found in web
            {
                if (maxDXSendIdBackup > maxDXSendIdWeb)
                {
                    //status should be 0-unsent, check against web last status of that DXSendId
                    if (maxDXSendIdBackup - maxDXSendIdWeb > 1)
                    {
                        failureReason = "Difference between last send data from local database and web database should not be more than 1.";
                        return false;
                    }

                    if (maxIdWebStatus != 0)
                    {
                        failureReason = "When Web DXSend data is ahead of Local DXSend data the status in Local should be UNSENT, but web status is '" + maxIdWebStatus + "'.";
                        return false;
                    }
                }
                else if (maxDXSendIdBackup < maxDXSendIdWeb)
                {
                    failureReason = "Last DXSend data from local database is lower than the value from DXSend in web database for this store.";
                    return false;
                }
                else
                    return true;
            }
            else
            {
                warning = "No send (DXSend) record found in web database for this store. Please verify carefully before restoring this backup.";
                return true;
            }
            return true;
        }

        /// <summary>
        /// Validate if Local Backup Data is valid: validate with web
        /// </summary>
        /// <param name="backupCUID"></param>
        /// <param name="maxDXReceiveIdBackup"></param>
        /// <returns>
        /// blTrue: If Local Backup Data and Web Data are in sync 
        /// blFalse: if Local Backup Data is older or some manterial alterations were done to it 
        /// </returns>
        public bool IsReceiveDataValid(string backupCUID, int maxDXReceiveIdBackup, out int? maxWebDXReceiveId, out string failureReason)
        {
            // Compares the backup's last receive ID with the row of highest DataExchangeId
            // received by this CUID whose Status is not 10.
            failureReason = string.Empty;
            int maxIdWebStatus = 0;

            using (SqlConnection _conWeb = new SqlConnection(WebDBConnection))
            {
                QueryReaderNPOS queryReader = new QueryReaderNPOS();
                string query = queryReader.ReadWebDataExchangeQuery("TOP 1", null, new FilterCriteria("ReceiverCUID = '" + (backupCUID ?? string.Empty).Replace("'", "''") + "' AND Status <> 10"), new SortOrder(new string[] { "DataExchangeId DESC" }));

                SqlCommand _cmdWeb = new SqlCommand(query, _conWeb);
                SqlDataAdapter _adpWeb = new SqlDataAdapter(_cmdWeb);

                DataSet _dtWeb = new DataSet();
                _adpWeb.Fill(_dtWeb);

                // Null when the web returned no row, and the status then defaults to 0.
                maxWebDXReceiveId = _dtWeb.Tables[0].Rows.Count == 0 ? null : DBValueToCLRConverter.ToNullableInt(_dtWeb.Tables[0].Rows[0]["DXReceiveId"]);
                maxIdWebStatus = _dtWeb.Tables[0].Rows.Count == 0 ? 0 : DBValueToCLRConverter.ToInt(_dtWeb.Tables[0].Rows[0]["Status"], 0);
            }

            // With backup 50: web 50 or lower returns true; web 51 returns true only when the web
            // row's status is 40 or 10; web 52 fails as more than one ahead. No web row fails
            // outright.
            if (maxWebDXReceiveId.HasValue)
            {
                if (maxWebDXReceiveId.Value > maxDXReceiveIdBackup)
                {
                    if (maxWebDXReceiveId.Value - maxDXReceiveIdBackup > 1)
                    {
                        failureReason = "Difference between last receive data from web database and local database should not be more than 1. Backup appears to be obsolete, cannot restore.";
                        return false;
                    }

                    if (maxIdWebStatus != 40 && maxIdWebStatus != 10) //cross-check status
                    {
                        failureReason = "When web receive data is ahead of local receive data the status in web should be either UPLOADED or RESEND, but web status is '" + maxIdWebStatus + "'. Backup appears to be obsolete, cannot restore.";
                        return false;
                    }
                }
                else
                {
                    failureReason = "";
                    return true;
                }
            }
            else
            {
                failureReason = "No receive record found in web database for this store. Cannot restore, please contact support.";
                return false;
            }
            return true;
        }


        /// <summary>
        /// Format read back by Read: an Int32 count, then each key and value as a length-prefixed
        /// string from BinaryWriter.
        /// </summary>
        private void Write(Dictionary<string, string> dictionary, string file)
        {
            using (FileStream fs = File.OpenWrite(file))
            {
                using (BinaryWriter writer = new BinaryWriter(fs))
                {
                    // Put count.
                    writer.Write(dictionary.Count);
                    // Write pairs.
                    foreach (var pair in dictionary)
                    {
                        writer.Write(pair.Key);
                        writer.Write(pair.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the count, then that many key-value string pairs. A repeated key keeps its last
        /// value, and a file shorter than its count throws EndOfStreamException.
        /// </summary>
        private Dictionary<string, string> Read(string file)
        {
            var dictionary = new Dictionary<string, string>();
            using (FileStream fs = System.IO.File.OpenRead(file))
            {
                using (BinaryReader reader = new BinaryReader(fs))
                {
                    // Get count.
                    int count = reader.ReadInt32();
                    // Read in all pairs.
                    for (int i = 0; i < count; i++)
                    {
                        string key = reader.ReadString();
                        string value = reader.ReadString();
                        dictionary[key] = value;
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Shows necessary screen
        /// </summary>
        /// <param name="screenNo"></param>
        private void ShowScreen(int screenNo)
        {
            if (screenNo == 1)
            {
                pnlBackup.Hide();

                pnlDBConnections.Show();

                btnRestore.Hide();

                btnNext.Enabled = true;
                btnBack.Enabled = false;

                _currentScreen = 1;
            }

            if (screenNo == 2)
            {
                // Screen 2 opens only after both connections validate and test. Otherwise the
                // wizard stays on screen 1, with the labels and error texts showing why.
                bool _blValid = ValidateDBConnections();

                if (_blValid)
                {
                    pnlBackup.Show();

                    pnlDBConnections.Hide();

                    btnRestore.Show();

                    btnNext.Enabled = false;
                    btnBack.Enabled = true;

                    _currentScreen = 2;
                }
            }
        }

        #endregion

        #endregion

        #region Events Public

        /// <summary>
        /// Starts on screen 1, then checks that the application folder holds the expected
        /// executable and prefills the connection fields from the config file beside it.
        /// </summary>
        private void frmRestoreBackup_Load(object sender, EventArgs e)
        {
            _currentScreen = 1;
            ShowScreen(_currentScreen);

            lblWrongStartupFolder.Visible = false;

            string _pathStart = System.AppDomain.CurrentDomain.BaseDirectory;
            string _pathFile = System.IO.Path.Combine(_pathStart, "NPOS.exe");
            // Without that executable, Next stays disabled and the wizard cannot leave screen 1.
            if (!System.IO.File.Exists(_pathFile))
            {
                btnNext.Enabled = false;
                Program.ShowMessage("Restore utility is not running from TORDARIX POS application folder or the 'Backup' folder does not exist under application folder.\n\nPlease make sure that this utility is run from TORDARIX POS application folder only, else all operations will be halted.", MessageBoxIcon.Warning);
                lblWrongStartupFolder.Visible = true;
            }

            string _gAppsDotConfigPath = System.IO.Path.Combine(_pathStart, "VeldeBex.config");
            SqlConnectionStringBuilder localDBConnectionBuilder = null;
            // Without the config file, the connection fields stay empty for the user to fill in.
            if (System.IO.File.Exists(_gAppsDotConfigPath))
            {
                System.Configuration.ExeConfigurationFileMap map = new System.Configuration.ExeConfigurationFileMap();
                map.ExeConfigFilename = _gAppsDotConfigPath;
                System.Configuration.Configuration configuration = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(map, System.Configuration.ConfigurationUserLevel.None);
                // The named local connection string supplies host, user and password. Its database
                // name is used only for the web-configuration lookup below.
                localDBConnectionBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder(configuration.ConnectionStrings.ConnectionStrings["POSLiteSQL"].ToString());
                txtLocalDBHost.Text = localDBConnectionBuilder.DataSource;
                txtLocalDBUserName.Text = localDBConnectionBuilder.UserID;
                txtLocalDBPassword.Text = localDBConnectionBuilder.Password;

                // The web fields come from the POS database's dated WebDBConfiguration row, else
                // from the WebDB connection string.
                try
                {
                    GetWEBConnFromDB(localDBConnectionBuilder);
                }
                catch (Exception ex)
                {
                    Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                // Back only acts from screen 2 and needs no validation.
                if (_currentScreen == 2)
                    ShowScreen(1);
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // Moving forward runs the connection checks inside ShowScreen. Exceptions from
                // them are shown here.
                if (_currentScreen == 1)
                    ShowScreen(2);
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        private void btnWebDBTest_Click(object sender, EventArgs e)
        {
            try
            {
                TestWebDB();
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        private void btnLocalDBTest_Click(object sender, EventArgs e)
        {
            try
            {
                TestLocalDB();
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        private void btnRefreshBackupInfo_Click(object sender, EventArgs e)
        {
            try
            {
                // Reruns the whole preparation for the current folder, including a fresh
                // extraction.
                PopulateBackupInfo();
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        private void btnOpenExtractFolder_Click(object sender, EventArgs e)
        {
            try
            {
                txtExtractPath.ErrorText = "";
                // Opening a folder path with UseShellExecute shows it in the system file browser.
                if (!System.IO.Directory.Exists(txtExtractPath.Text))
                {
                    txtExtractPath.ErrorText = "Folder does not exist.";
                    return;
                }

                ProcessStartInfo _pInfo = new ProcessStartInfo();
                _pInfo.UseShellExecute = true;
                _pInfo.FileName = txtExtractPath.Text;
                Process.Start(_pInfo);
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            try
            {
                // PopulateDataFileNames runs after Restore even when Restore only showed a
                // warning. After a successful restore the target now exists, so the name is
                // flagged and a second restore into it is refused.
                Restore();
                PopulateDataFileNames();
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        private void btnOpenDataFolder_Click(object sender, EventArgs e)
        {
            try
            {
                txtRestoreDataPath.ErrorText = "";
                if (!System.IO.Directory.Exists(txtRestoreDataPath.Text))
                {
                    txtRestoreDataPath.ErrorText = "Folder does not exist.";
                    return;
                }

                ProcessStartInfo _pInfo = new ProcessStartInfo();
                _pInfo.UseShellExecute = true;
                _pInfo.FileName = txtRestoreDataPath.Text;
                Process.Start(_pInfo);
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        private void txtRestoreToDatabase_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Leaving the target name box recomputes the file names and checks whether that
            // database already exists.
            PopulateDataFileNames();
        }

        private void btnDropDatabase_Click(object sender, EventArgs e)
        {
            try
            {
                // The drop dialog works on the same local connection, with no database named.
                DropDatabase frmDropDatabase = new DropDatabase(LocalDBConnection);
                // Without restore history the dialog has already closed itself.
                if (!frmDropDatabase.IsDisposed)
                    frmDropDatabase.ShowDialog();
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        private void btnOpenBackupFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts in the last chosen folder. Cancel keeps the previous folder and the
                // backup info already loaded.
                FolderBrowserDialog _fbDialog = new FolderBrowserDialog();
                _fbDialog.SelectedPath = _backupPath;
                _fbDialog.ShowNewFolderButton = false;
                if (_fbDialog.ShowDialog() != DialogResult.OK)
                {
                    _fbDialog.SelectedPath = "";
                    return;
                }

                _backupPath = _fbDialog.SelectedPath;
                txtBackupFolder.Text = _backupPath;
                // DoEvents paints the new path before the long PopulateBackupInfo call.
                Application.DoEvents();

                PopulateBackupInfo();
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        private void CloseSplashForm()
        {
        }

        #endregion

        #region Others

        /// <summary>
        /// Connects to the restored database by name and sets SYSINFO.FORCERESTORE to NULL. Any
        /// error, such as a missing table, is ignored, so the restore stays reported as successful.
        /// </summary>
        public void ResetFlagForAbnormalShutdown()
        {
            try
            {
                string _strCommand = "";

                SqlConnectionStringBuilder localDBConnectionBuilder = new SqlConnectionStringBuilder();
                localDBConnectionBuilder.ConnectionString = LocalDBConnection;
                localDBConnectionBuilder.InitialCatalog = txtRestoreToDatabase.Text;

                using (SqlConnection _con = new SqlConnection(localDBConnectionBuilder.ConnectionString))
                {
                    _con.Open();

                    _strCommand = "UPDATE SYSINFO SET FORCERESTORE  = NULL";
                    SqlCommand _cmd = new SqlCommand(_strCommand, _con);
                    _cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                //Ignore errors in this operation
            }
        }

        /// <summary>
        /// Fills the web connection fields. They come from the newest WebDBConfiguration row
        /// effective today or earlier, in the database the local builder names; otherwise from the
        /// WebDB connection string in the same config file. Exceptions are rethrown to Load, which
        /// shows them.
        /// </summary>
        public DataSet GetWEBConnFromDB(SqlConnectionStringBuilder localDBConnectionBuilder)
        {
            DataSet _dsConnWeb = new DataSet();

            try
            {
                // Rebuilt from the builder's parts with its Initial Catalog kept, so the query
                // runs in the configured database rather than the login's default.
                string _dbConnString = "Data Source= " + localDBConnectionBuilder.DataSource + "; Integrated Security=false; User ID=" + localDBConnectionBuilder.UserID + ";Password=" + localDBConnectionBuilder.Password + ";Initial Catalog=" + localDBConnectionBuilder.InitialCatalog;
                DataSet ds = null;
                using (SqlConnection _con = new SqlConnection(_dbConnString))
                {
                    _con.Open();

                    ds = new DataSet();
                    string _command = "SELECT hostname,Port, Username,[Password], [Database], Max(EffectiveDate) FROM WebDBConfiguration where EffectiveDate <= Convert(date,GetDate()) group by hostname, Port, Username,[Password], [Database]  order by Max(EffectiveDate) desc";

                    SqlCommand _cmd = new SqlCommand(_command, _con);
                    SqlDataAdapter _adp = new SqlDataAdapter(_cmd);
                    _adp.Fill(ds);

                    //build connection string
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = ds.Tables[0].Rows[0];
                        SqlConnectionStringBuilder _cnStringBuilder = new SqlConnectionStringBuilder();
                        _cnStringBuilder.DataSource = dr["HostName"].ToString();
                        _cnStringBuilder.UserID = dr["UserName"].ToString();
                        _cnStringBuilder.Password = dr["Password"].ToString();
                        _cnStringBuilder.InitialCatalog = dr["Database"].ToString();

                        txtWebDBHost.Text = _cnStringBuilder.DataSource;
                        txtWebDBUserName.Text = _cnStringBuilder.UserID;
                        txtWebDBPassword.Text = _cnStringBuilder.Password;
                        txtWebDBDatabase.Text = _cnStringBuilder.InitialCatalog;
                    }
                    else
                    {
                        // Fallback when no configuration row is in force. A missing config file or
                        // connection string throws and is shown by Load.
                        string _pathStart = System.AppDomain.CurrentDomain.BaseDirectory;
                        string _gAppsDotConfigPath = System.IO.Path.Combine(_pathStart, "VeldeBex.config");
                        System.Configuration.ExeConfigurationFileMap map = new System.Configuration.ExeConfigurationFileMap();
                        map.ExeConfigFilename = _gAppsDotConfigPath;
                        System.Configuration.Configuration configuration = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(map, System.Configuration.ConfigurationUserLevel.None);
                        SqlConnectionStringBuilder _webDBConnectionBuilder = new SqlConnectionStringBuilder(configuration.ConnectionStrings.ConnectionStrings["WebDB"].ToString());

                        txtWebDBHost.Text = _webDBConnectionBuilder.DataSource;
                        txtWebDBUserName.Text = _webDBConnectionBuilder.UserID;
                        txtWebDBPassword.Text = _webDBConnectionBuilder.Password;
                        txtWebDBDatabase.Text = _webDBConnectionBuilder.InitialCatalog;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // The only caller, Load, ignores the returned DataSet. What this method does is fill
            // the web text boxes.
            return _dsConnWeb;
        }
        #endregion
    }
}
