/*
 * Exercises each job of the restore utility by driving frmRestoreBackup and DropDatabase through
 * their handlers and fields, then checking control state, the messages raised, and the databases
 * reached through the local and web connection strings of the shared Servers fixture. All tests in
 * the "servers" xUnit collection get one Servers instance, so rows and settings one test writes
 * there can still be present for the next. Settings that other tests rely on (NPOS.exe, the web
 * configuration date, SkipWebCompare) are put back in finally blocks. Most tests take one common
 * path: ShowScreen2 reaches the backup screen, Load points it at a backup folder, and Drop selects
 * one RestoreHistory row by CUID and presses Drop.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Xunit;

namespace DBRestore.Tests
{
    /// <summary>One test for each job of the utility, through the forms as the program joins them.</summary>
    [Collection("servers")]
    public class JobTests
    {
        private readonly Servers _servers;

        public JobTests(Servers servers)
        {
            _servers = servers;
        }

        /// <summary>
        /// Pressing Next on the connection screen leads to the backup screen only when the
        /// prefilled connections log in; NextBackCancel shows that a failing web login keeps the
        /// form on the first screen.
        /// </summary>
        internal static frmRestoreBackup ShowScreen2()
        {
            frmRestoreBackup form = Ui.ShowMain();
            Its.Click(form, "btnNext_Click");
            return form;
        }

        /// <summary>
        /// Sets the folder and then runs the refresh handler; the grid, backup-info and _canRestore
        /// assertions that follow a Load depend on that handler having run.
        /// </summary>
        internal static void Load(frmRestoreBackup form, string folder)
        {
            Its.SetText(form, "txtBackupFolder", folder);
            Its.Click(form, "btnRefreshBackupInfo_Click");
        }

        /// <summary>
        /// Writes two web DataExchange rows. Row 1 is sent by the store, with DXSendId sendId and
        /// status 20. Row 2 is sent from WEB to the store, with DXReceiveId receiveId and the given
        /// status. For AddWebRows("STORE05", 100, 50, 40), the later assertions expect 100 and 50
        /// in the web send and receive id fields.
        /// </summary>
        internal void AddWebRows(string cuid, int sendId, int receiveId, int receiveStatus)
        {
            _servers.Sql(_servers.Web, string.Format("INSERT INTO DataExchange (DataExchangeId, SenderCUID, ReceiverCUID, DXSendId, Status) VALUES (1, '{0}', 'WEB', {1}, 20);" +
                "INSERT INTO DataExchange (DataExchangeId, SenderCUID, ReceiverCUID, DXReceiveId, Status) VALUES (2, 'WEB', '{0}', {2}, {3})", cuid, sendId, receiveId, receiveStatus));
        }

        [Fact]
        public void Start_PrefillsBothConnectionsAndWarnsOutsideThePosFolder()
        {
            // With NPOS.exe present beside the program, the start screen comes up usable:
            // connections filled in, Next enabled and no message raised.
            Ui.Run(() =>
            {
                frmRestoreBackup form = Ui.ShowMain();
                Assert.Equal("127.0.0.1," + _servers.LocalPort, Its.Text(form, "txtLocalDBHost"));
                Assert.Equal("sa", Its.Text(form, "txtLocalDBUserName"));
                Assert.Equal("LocalPass1", Its.Text(form, "txtLocalDBPassword"));
                Assert.Equal("127.0.0.1," + _servers.WebPort, Its.Text(form, "txtWebDBHost"));
                Assert.Equal("WebDX", Its.Text(form, "txtWebDBDatabase"));
                Assert.True(Its.Get<Control>(form, "pnlDBConnections").Visible);
                Assert.True(Its.Get<Control>(form, "btnNext").Enabled);
            });
            Assert.Empty(Ui.Messages);

            // Deleting NPOS.exe from the program folder makes start-up refuse the folder: Next is
            // disabled, the wrong-folder label shows, and exactly one message containing "not
            // running from" is raised. The finally block recreates the file empty, because the
            // first half of this test shows the screen needs it present.
            string npos = Path.Combine(Servers.AppDir, "NPOS.exe");
            File.Delete(npos);
            try
            {
                Ui.Run(() =>
                {
                    frmRestoreBackup form = Ui.ShowMain();
                    Assert.False(Its.Get<Control>(form, "btnNext").Enabled);
                    Assert.True(Its.Get<Control>(form, "lblWrongStartupFolder").Visible);
                });
                Assert.Contains("not running from", Ui.Messages.Single());
            }
            finally
            {
                File.WriteAllText(npos, "");
            }
        }

        [Fact]
        public void Start_AppendsEachUnhandledErrorToTheLogBesideTheExe()
        {
            // The program and its libraries are copied to a fresh temp folder, so the broken
            // DBRestore.exe.config written there affects only these runs.
            string folder = Path.Combine(Path.GetTempPath(), "dbrestore-start-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(Servers.AppDir).Where(f => f.EndsWith(".dll") || f.EndsWith("DBRestore.exe")))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            // A broken configuration file makes the main window's constructor fail.
            File.WriteAllText(Path.Combine(folder, "DBRestore.exe.config"), "<configuration><appSettings><add key=");
            // Two separate runs must leave two matching lines in one RestoreError.log, which shows
            // each failure is appended rather than replacing the file.
            for (int i = 0; i < 2; i++)
            {
                // The working directory is the temp path, not the copy folder, so finding the log
                // in the copy folder shows it is written beside the executable. A run that has not
                // exited within 60000 ms fails the test.
                ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "DBRestore.exe") + "\"") { UseShellExecute = false, WorkingDirectory = Path.GetTempPath() };
                using (Process process = Process.Start(info))
                    Assert.True(process.WaitForExit(60000));
            }
            string log = File.ReadAllText(Path.Combine(folder, "RestoreError.log"));
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(log, @"^\d.* : System\.Configuration\.ConfigurationErrorsException", System.Text.RegularExpressions.RegexOptions.Multiline).Count);
        }

        [Fact]
        public void TestLocalConnection_ChecksFieldsThenLogsIn()
        {
            Ui.Run(() =>
            {
                frmRestoreBackup form = Ui.ShowMain();
                // With all three fields blanked, one click must set every mandatory-field error at
                // once. The only message asserted after the run comes from the wrong password, so
                // blank fields raise no message.
                foreach (string field in new[] { "txtLocalDBHost", "txtLocalDBUserName", "txtLocalDBPassword" })
                    Its.SetText(form, field, "");
                Its.Click(form, "btnLocalDBTest_Click");
                Assert.Equal("Check values...", Its.Text(form, "lblValidatingLocal"));
                Assert.Equal("Host (Local DB) is mandatory.", Its.Error(form, "txtLocalDBHost"));
                Assert.Equal("Username (Local DB) is mandatory.", Its.Error(form, "txtLocalDBUserName"));
                Assert.Equal("Password (Local DB) is mandatory.", Its.Error(form, "txtLocalDBPassword"));

                Its.SetText(form, "txtLocalDBHost", "127.0.0.1," + _servers.LocalPort);
                Its.SetText(form, "txtLocalDBUserName", "sa");
                Its.SetText(form, "txtLocalDBPassword", "LocalPass1");
                Its.Click(form, "btnLocalDBTest_Click");
                Assert.Equal("Successful", Its.Text(form, "lblValidatingLocal"));

                // A wrong password turns the label to Failed. The single message it raises carries
                // both the utility's text and the server's login error.
                Its.SetText(form, "txtLocalDBPassword", "wrong");
                Its.Click(form, "btnLocalDBTest_Click");
                Assert.Equal("Failed", Its.Text(form, "lblValidatingLocal"));
            });
            Assert.Contains("Local database connection failed.", Ui.Messages.Single());
            Assert.Contains("Login failed for user 'sa'.", Ui.Messages.Single());
        }

        [Fact]
        public void TestWebConnection_ChecksFieldsLogsInAndProbesDataExchange()
        {
            Ui.Run(() =>
            {
                frmRestoreBackup form = Ui.ShowMain();
                // Only the database is blanked; the other web fields keep their prefilled values
                // throughout this test.
                Its.SetText(form, "txtWebDBDatabase", "");
                Its.Click(form, "btnWebDBTest_Click");
                Assert.Equal("Check values...", Its.Text(form, "lblValidatingWeb"));
                Assert.Equal("Database (Web DB) is mandatory.", Its.Error(form, "txtWebDBDatabase"));

                Its.SetText(form, "txtWebDBDatabase", "WebDX");
                Its.Click(form, "btnWebDBTest_Click");
                Assert.Equal("Successful", Its.Text(form, "lblValidatingWeb"));

                // The login's default database has no DataExchange table: the probe fails.
                Its.SetText(form, "txtWebDBDatabase", "WebHome");
                Its.Click(form, "btnWebDBTest_Click");
                Assert.Equal("Failed", Its.Text(form, "lblValidatingWeb"));
            });
            Assert.Contains("Web database connection failed.", Ui.Messages.Single());
            Assert.Contains("Invalid object name 'DataExchange'", Ui.Messages.Single());
        }

        [Fact]
        public void NextBackCancel_MoveBetweenScreensAndClose()
        {
            Ui.Run(() =>
            {
                frmRestoreBackup form = ShowScreen2();
                Assert.True(Its.Get<Control>(form, "pnlBackup").Visible);
                Assert.False(Its.Get<Control>(form, "pnlDBConnections").Visible);
                Assert.True(Its.Get<Control>(form, "btnRestore").Visible);
                Assert.False(Its.Get<Control>(form, "btnNext").Enabled);

                Its.Click(form, "btnBack_Click");
                Assert.True(Its.Get<Control>(form, "pnlDBConnections").Visible);
                Assert.False(Its.Get<Control>(form, "btnRestore").Visible);

                // With a wrong web password, Next stays on the connection screen and raises
                // webuser's login failure as the run's only message, so Next logs in to the web
                // again rather than trusting the earlier screen.
                Its.SetText(form, "txtWebDBPassword", "wrong");
                Its.Click(form, "btnNext_Click");
                Assert.False(Its.Get<Control>(form, "pnlBackup").Visible);

                Its.Click(form, "btnCancel_Click");
                // Cancel closes the form and disposes it.
                Assert.True(form.IsDisposed);
            });
            Assert.Contains("Login failed for user 'webuser'.", Ui.Messages.Single());
        }

        [Fact]
        public void LoadBackup_FillsGridsAndBackupInfoAndChecksTheWebIds()
        {
            // The web rows and the backup folder are given the same ids (100 and 50). The test
            // then expects restoring to be allowed and those ids in the web id fields.
            AddWebRows("STORE05", 100, 50, 40);
            string folder = _servers.MakeBackupFolder("STORE05", 100, 50);
            Ui.Run(() =>
            {
                frmRestoreBackup form = ShowScreen2();
                Load(form, folder);
                Assert.True(Its.Get<bool>(form, "_canRestore"));
                Assert.Equal(1, ((DataTable)Its.Get<GridControl>(form, "gridFullBackupSet").DataSource).Rows.Count);
                Assert.Equal(2, ((DataTable)Its.Get<GridControl>(form, "gridFullBackupFiles").DataSource).Rows.Count);
                // The differential set's row must carry BackupType 5, and each set grid is
                // expected to list two files.
                Assert.Equal(5, ((DataTable)Its.Get<GridControl>(form, "gridDiffBackupSet").DataSource).Rows[0]["BackupType"]);
                Assert.Equal(2, ((DataTable)Its.Get<GridControl>(form, "gridDiffBackupFiles").DataSource).Rows.Count);
                Assert.Equal("STORE05", Its.Text(form, "txtBackupInfoCUID"));
                Assert.Equal("Store STORE05", Its.Text(form, "txtBackupInfoStoreName"));
                Assert.Equal("01 Dec 2026, 06:30:00 PM", Its.Text(form, "txtBackupInfoBackupDateTime"));
                Assert.Equal("100", Its.Text(form, "txtBackupInfoLastDXSendIDWeb"));
                Assert.Equal("50", Its.Text(form, "txtBackupInfoLastDXReceiveIDWeb"));
                // Both relocation targets keep the backup's logical names: the data file's begins
                // with "Src" and the log's ends with "_log".
                Assert.Equal("Src", Its.Get<Microsoft.SqlServer.Management.Smo.RelocateFile>(form, "_relocateMDFFile").LogicalFileName.Substring(0, 3));
                Assert.EndsWith("_log", Its.Get<Microsoft.SqlServer.Management.Smo.RelocateFile>(form, "_relocateLDFFile").LogicalFileName);
            });
            Assert.Empty(Ui.Messages);
        }

        [Fact]
        public void TargetName_GivesDataAndLogFilesInTheDataFolder()
        {
            Ui.Run(() =>
            {
                frmRestoreBackup form = ShowScreen2();
                Its.SetText(form, "txtRestoreToDatabase", "NewStore");
                // Validating is called directly because setting Text does not raise it in
                // WinForms. With the name NewStore, the handler is expected to give NewStore.mdf
                // and NewStore_Log.ldf, the log path lying in the Data folder beside the program.
                Its.Call(form, "txtRestoreToDatabase_Validating", null, new CancelEventArgs());
                Assert.Equal("", Its.Error(form, "txtRestoreToDatabase"));
                Assert.Equal("NewStore.mdf", Its.Text(form, "txtRestoreMDFName"));
                Assert.Equal("NewStore_Log.ldf", Its.Text(form, "txtRestoreLDFName"));
                Assert.Equal(Path.Combine(Servers.AppDir, "Data", "NewStore_Log.ldf"), Its.Get<string>(form, "_targetLDFFilePath"));
            });
        }

        [Fact]
        public void Restore_RestoresFullThenDifferentialIntoTheNewDatabase()
        {
            AddWebRows("STORE07", 70, 7, 40);
            string folder = _servers.MakeBackupFolder("STORE07", 70, 7);
            Ui.Run(() =>
            {
                frmRestoreBackup form = ShowScreen2();
                Load(form, folder);
                Its.SetText(form, "txtRestoreToDatabase", "Restored07");
                Its.Call(form, "txtRestoreToDatabase_Validating", null, new CancelEventArgs());
                // One click must produce both the single success message and the "already exists"
                // error on the field; by the end of the click, Restored07 exists.
                Its.Click(form, "btnRestore_Click");
                Assert.Equal("The target database already exists. Please specify a different database.", Its.Error(form, "txtRestoreToDatabase"));
            });
            Assert.StartsWith("Data successfully restored to database 'Restored07'.", Ui.Messages.Single());
            // The result is checked by connecting to the new database itself: exactly one SYSINFO
            // row with FORCERESTORE null, a Marker name beginning with "Src", and Restored07.mdf
            // in the Data folder.
            string restored = _servers.Local + "Initial Catalog=Restored07";
            Assert.Equal(1L, Convert.ToInt64(_servers.Scalar(restored, "SELECT COUNT(*) FROM SYSINFO WHERE FORCERESTORE IS NULL")));
            Assert.StartsWith("Src", (string)_servers.Scalar(restored, "SELECT Name FROM Marker"));
            Assert.True(File.Exists(Path.Combine(Servers.AppDir, "Data", "Restored07.mdf")));
        }

        [Fact]
        public void OpenFolders_ReportAMissingFolder()
        {
            Ui.Run(() =>
            {
                frmRestoreBackup form = ShowScreen2();
                // Each open handler checks its own path field and sets the same error there when
                // the folder is missing.
                Its.SetText(form, "txtExtractPath", "/no/such/folder");
                Its.SetText(form, "txtRestoreDataPath", "/no/such/folder");
                Its.Click(form, "btnOpenExtractFolder_Click");
                Its.Click(form, "btnOpenDataFolder_Click");
                Assert.Equal("Folder does not exist.", Its.Error(form, "txtExtractPath"));
                Assert.Equal("Folder does not exist.", Its.Error(form, "txtRestoreDataPath"));
            });
        }

        [Fact]
        public void DropDialog_ListsRestoreHistoryOrClosesWithoutIt()
        {
            // With RestoreHistory empty, pressing Drop must raise exactly that one message, and
            // nothing else.
            _servers.Sql(_servers.Local, "DELETE FROM RestoreHistory");
            Ui.Run(() => Its.Click(ShowScreen2(), "btnDropDatabase_Click"));
            Assert.Equal(new[] { "No previous restore history found." }, Ui.Messages);

            // The history row has a NULL receive id, which the Msg column is expected to show as 0
            // next to the send id 9.
            _servers.Sql(_servers.Local, "INSERT INTO RestoreHistory VALUES ('STORE09', '2026-12-02 10:00:00', '2026-12-01 18:30:00', 9, NULL)");
            Ui.Run(() =>
            {
                // The dialog is built directly from the main form's LocalDBConnection, so its grid
                // and Drop button can be inspected.
                DropDatabase dialog = new DropDatabase(ShowScreen2().LocalDBConnection);
                dialog.Show();
                DataTable rows = (DataTable)Its.Get<GridControl>(dialog, "gridControl1").DataSource;
                Assert.Equal("Restored from backup on 01 Dec 2026 18:30:00:000 [Last DXSend ID: 9, Last DXReceive ID: 0]", rows.Rows[0]["Msg"]);
                Assert.True(Its.Get<Control>(dialog, "btnDrop").Enabled);
            });
            Assert.Empty(Ui.Messages);
        }

        /// <summary>
        /// Makes the row whose CUID cell equals cuid the only selected row and the current cell,
        /// then runs the drop handler. Single throws when the dialog lists no such row or more than
        /// one.
        /// </summary>
        internal static void Drop(Servers servers, string cuid)
        {
            Ui.Run(() =>
            {
                DropDatabase dialog = new DropDatabase(ShowScreen2().LocalDBConnection);
                dialog.Show();
                DataGridView grid = Its.Get<GridControl>(dialog, "gridControl1");
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["CUID"].Value == cuid);
                grid.ClearSelection();
                row.Selected = true;
                grid.CurrentCell = row.Cells[0];
                Its.Click(dialog, "btnDrop_Click");
            });
        }

        [Fact]
        public void Drop_KillsSessionsAndDropsWhenTheWebIsNotAhead()
        {
            // The history ids 1001 and 1002 are the ids of the web rows for STORE10, the case
            // where the web is not ahead, so the drop is expected to go ahead.
            _servers.Sql(_servers.Local, "CREATE DATABASE STORE10; INSERT INTO RestoreHistory VALUES ('STORE10', GETDATE(), GETDATE(), 1001, 1002)");
            _servers.Sql(_servers.Web, "INSERT INTO DataExchange (ID, SenderCUID, Status) VALUES (1001, 'STORE10', 20); INSERT INTO DataExchange (ID, ReceiverCUID, Status) VALUES (1002, 'STORE10', 40)");
            // The open session keeps a connection inside STORE10 while Drop runs, so the drop
            // succeeding shows the handler ends other sessions first. With Pooling=false, Dispose
            // really closes that connection afterwards.
            using (SqlConnection session = new SqlConnection(_servers.Local + "Initial Catalog=STORE10;Pooling=false"))
            {
                session.Open();
                Drop(_servers, "STORE10");
            }
            // Both messages are expected in this order: the dropped notice first, then "Database
            // deleted.".
            Assert.Equal(new[] { "Database dropped. Close the application and start it again.", "Database deleted." }, Ui.Messages);
            Assert.Null(_servers.Scalar(_servers.Local, "SELECT name FROM sys.databases WHERE name = 'STORE10'"));

            // Without an effective web configuration row there is no web to compare with, and the drop goes ahead.
            _servers.Sql(_servers.Local, "CREATE DATABASE STORE10B; INSERT INTO RestoreHistory VALUES ('STORE10B', GETDATE(), GETDATE(), 1, 1); UPDATE WebDBConfiguration SET EffectiveDate = '2999-01-01'");
            try
            {
                Drop(_servers, "STORE10B");
            }
            finally
            {
                // The date is put back even if Drop throws, so later tests find an effective web
                // configuration row again.
                _servers.Sql(_servers.Local, "UPDATE WebDBConfiguration SET EffectiveDate = '2026-01-01'");
            }
            Assert.Equal("Database deleted.", Ui.Messages.Last());
            Assert.Null(_servers.Scalar(_servers.Local, "SELECT name FROM sys.databases WHERE name = 'STORE10B'"));
        }

        [Fact]
        public void SkipWebCompare_SkipsTheProbeAndTheIdComparison()
        {
            string folder = _servers.MakeBackupFolder("STORE11", 5, 5);
            // The key is added to this program's own loaded configuration, as it would stand in DBRestore.exe.config.
            object system = typeof(ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            KeyValueConfigurationCollection settings = ((Configuration)system.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(system)).AppSettings.Settings;
            settings.Add("SkipWebCompare", "true");
            try
            {
                Ui.Run(() =>
                {
                    frmRestoreBackup form = Ui.ShowMain();
                    // WebHome, whose DataExchange probe fails in TestWebConnection, now tests
                    // Successful. After the load, restoring is allowed while the web send id field
                    // stays empty, showing that neither the probe nor the web id lookup ran.
                    Its.SetText(form, "txtWebDBDatabase", "WebHome");
                    Its.Click(form, "btnWebDBTest_Click");
                    Assert.Equal("Successful", Its.Text(form, "lblValidatingWeb"));
                    Its.Click(form, "btnNext_Click");
                    Load(form, folder);
                    Assert.True(Its.Get<bool>(form, "_canRestore"));
                    Assert.Equal("", Its.Text(form, "txtBackupInfoLastDXSendIDWeb"));
                });
                Assert.Empty(Ui.Messages);
            }
            finally
            {
                // Removing the key restores the comparison for the other tests that share this
                // process's configuration.
                settings.Remove("SkipWebCompare");
            }
        }
    }
}
