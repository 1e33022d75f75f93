/*
 * Checks the rules of the restore form frmRestoreBackup and the DropDatabase dialog against the
 * two SQL servers of the shared Servers fixture. It covers send and receive ID checks against the
 * web DataExchange rows, the target database name, backup folder loading, refusal to restore after
 * a failed load, clearing of the extraction folder, and the drop guard. Most tests seed rows or
 * build backup folders first, then drive the forms inside Ui.Run, reaching private handlers and
 * fields through Its and reusing JobTests helpers. Message box texts are read from Ui.Messages
 * after Ui.Run returns, because it is replaced only then.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Ionic.Zip;
using Xunit;

namespace DBRestore.Tests
{
    /// <summary>The rules and error paths that the jobs rest on.</summary>
    [Collection("servers")]
    public class RuleTests
    {
        /// <summary>
        /// One Servers is shared by every class in the "servers" collection, so rows and databases
        /// added here stay for later tests. Each test therefore uses its own CUIDs, database and
        /// folder names.
        /// </summary>
        private readonly Servers _servers;
        private readonly JobTests _jobs;

        public RuleTests(Servers servers)
        {
            _servers = servers;
            // A JobTests built on the same fixture, used here only for its seeding, screen and
            // load helpers.
            _jobs = new JobTests(servers);
        }

        [Fact]
        public void SendIds_MayEqualOrLeadTheWebByOneOnly()
        {
            // Seeds web rows for CUID SEND; the assertions below show that the web send value read
            // back is 100.
            _jobs.AddWebRows("SEND", 100, 1, 40);
            // Rows with status 0 are not counted.
            _servers.Sql(_servers.Web, "INSERT INTO DataExchange (SenderCUID, DXSendId, Status) VALUES ('SEND', 200, 0)");
            Ui.Run(() =>
            {
                frmRestoreBackup form = Ui.ShowMain();
                int web;
                string failure, warning;
                // Equal IDs pass, and the web value comes back as 100 rather than 200, so the
                // status-0 row with DXSendId 200 was skipped.
                Assert.True(form.IsSendDataValid("SEND", 100, out web, out failure, out warning));
                Assert.Equal(100, web);
                // Leading the web by one (101 against 100) passes with neither a failure nor a
                // warning; the concatenation checks both strings at once.
                Assert.True(form.IsSendDataValid("SEND", 101, out web, out failure, out warning));
                Assert.Equal("", failure + warning);
                // Leading by two (102) fails, and so does trailing by one (99), so the local send
                // ID may only equal the web value or exceed it by one.
                Assert.False(form.IsSendDataValid("SEND", 102, out web, out failure, out warning));
                Assert.Contains("should not be more than 1", failure);
                Assert.False(form.IsSendDataValid("SEND", 99, out web, out failure, out warning));
                Assert.Contains("is lower than the value from DXSend in web", failure);
                // A CUID with no web send row still returns true; the missing row is reported as a
                // warning, not a failure.
                Assert.True(form.IsSendDataValid("NOSEND", 5, out web, out failure, out warning));
                Assert.StartsWith("No send (DXSend) record found", warning);
            });
        }

        [Fact]
        public void ReceiveIds_MayTrailTheWebByOneOnlyWhenItsStatusAllows()
        {
            // RECV and RECV20 are seeded the same way except for the status, 40 against 20, so the
            // two CUIDs differ only in what the status allows.
            _jobs.AddWebRows("RECV", 1, 50, 40);
            _jobs.AddWebRows("RECV20", 1, 50, 20);
            // Rows with status 10 are not counted.
            _servers.Sql(_servers.Web, "INSERT INTO DataExchange (DataExchangeId, ReceiverCUID, DXReceiveId, Status) VALUES (9, 'RECV', 90, 10)");
            Ui.Run(() =>
            {
                frmRestoreBackup form = Ui.ShowMain();
                int? web;
                string failure;
                // The status-10 row with DXReceiveId 90 is ignored, so the web value is 50.
                Assert.True(form.IsReceiveDataValid("RECV", 50, out web, out failure));
                Assert.Equal(50, web);
                // Under status 40, trailing by one (49) passes and trailing by two (48) fails.
                Assert.True(form.IsReceiveDataValid("RECV", 49, out web, out failure));
                Assert.False(form.IsReceiveDataValid("RECV", 48, out web, out failure));
                Assert.Contains("should not be more than 1", failure);
                // Under status 20 even trailing by one fails, with a message naming UPLOADED and
                // RESEND; being ahead (51) still passes.
                Assert.False(form.IsReceiveDataValid("RECV20", 49, out web, out failure));
                Assert.Contains("UPLOADED or RESEND, but web status is '20'", failure);
                Assert.True(form.IsReceiveDataValid("RECV20", 51, out web, out failure));
                // Unlike the send check, a missing receive row is a failure.
                Assert.False(form.IsReceiveDataValid("NORECV", 5, out web, out failure));
                Assert.StartsWith("No receive record found", failure);
            });
        }

        [Fact]
        public void TargetName_RejectsEmptyInvalidAndExistingNames()
        {
            Ui.Run(() =>
            {
                frmRestoreBackup form = JobTests.ShowScreen2();
                foreach (string[] nameAndError in new[]
                {
                    new[] { "", "Please provide the database name where you want to restore the data." },
                    new[] { "bad-name", "Invalid characters found in database name. Valid characters are alphabets A..Z, digits 0..9 and underscore _." },
                    new[] { "POS", "The target database already exists. Please specify a different database." }
                })
                {
                    // Each name goes through the control's Validating handler, called directly
                    // with a null sender. ErrorText must match and _isRestorePathValid must be
                    // false. POS is rejected because the local server's login has an existing
                    // default database named POS.
                    Its.SetText(form, "txtRestoreToDatabase", nameAndError[0]);
                    Its.Call(form, "txtRestoreToDatabase_Validating", null, new CancelEventArgs());
                    Assert.Equal(nameAndError[1], Its.Error(form, "txtRestoreToDatabase"));
                    Assert.False(Its.Get<bool>(form, "_isRestorePathValid"));
                }
            });
        }

        [Fact]
        public void LoadBackup_GivesEachMissingPieceItsOwnError()
        {
            _jobs.AddWebRows("PIECES", 1, 1, 40);
            string good = _servers.MakeBackupFolder("PIECES", 1, 1);
            string root = Path.GetDirectoryName(good);
            // noDiff holds only the full zip.
            string noDiff = Directory.CreateDirectory(Path.Combine(root, "noDiff")).FullName;
            File.Copy(Path.Combine(good, "POSFullBackup.zip"), Path.Combine(noDiff, "POSFullBackup.zip"));
            // noInfo holds the full zip and a differential zip saved again without its
            // BackupInfo.txt entry.
            string noInfo = Directory.CreateDirectory(Path.Combine(root, "noInfo")).FullName;
            File.Copy(Path.Combine(good, "POSFullBackup.zip"), Path.Combine(noInfo, "POSFullBackup.zip"));
            using (ZipFile diff = ZipFile.Read(Path.Combine(good, "POSDiffBackup.zip")))
            {
                diff.RemoveEntry("BackupInfo.txt");
                diff.Save(Path.Combine(noInfo, "POSDiffBackup.zip"));
            }
            // noBak has both zip names, but each archive holds only readme.txt, so extraction
            // yields no .bak file.
            string noBak = Directory.CreateDirectory(Path.Combine(root, "noBak")).FullName;
            File.WriteAllText(Path.Combine(noBak, "readme.txt"), "no backup here");
            Servers.Zip(Path.Combine(noBak, "POSFullBackup.zip"), Path.Combine(noBak, "readme.txt"));
            Servers.Zip(Path.Combine(noBak, "POSDiffBackup.zip"), Path.Combine(noBak, "readme.txt"));

            Ui.Run(() =>
            {
                frmRestoreBackup form = JobTests.ShowScreen2();
                foreach (string[] folderFieldError in new[]
                {
                    new[] { Path.Combine(root, "missing"), "txtBackupFolder", "The specified backup folder is not valid." },
                    new[] { Directory.CreateDirectory(Path.Combine(root, "empty")).FullName, "txtBackupFolder", "The full backup file '' was not found at the specified backup location." },
                    new[] { noDiff, "txtBackupFolder", "The full backup file 'POSDiffBackup.zip' was not found at the specified backup location." },
                    new[] { noBak, "txtExtractPath", "Required backup files were not found in the backup folder after uncompressing." },
                    new[] { noInfo, "txtExtractPath", "BackupInfo file was not found in the extraction folder after uncompressing." }
                })
                {
                    // A good load comes first and sets _canRestore, so each case shows that a
                    // failed load clears the flag, not just that it starts false.
                    JobTests.Load(form, good);
                    Assert.True(Its.Get<bool>(form, "_canRestore"));
                    JobTests.Load(form, folderFieldError[0]);
                    // Folder-level errors land on txtBackupFolder; errors found only after
                    // extraction land on txtExtractPath. The "missing" path is never created,
                    // while "empty" is an existing folder with no files.
                    Assert.Equal(folderFieldError[2], Its.Error(form, folderFieldError[1]));
                    Assert.False(Its.Get<bool>(form, "_canRestore"));
                }
            });
        }

        [Fact]
        public void Restore_IsRefusedUntilABackupIsLoadedAndAfterAFailedLoad()
        {
            _jobs.AddWebRows("REFUSED", 1, 1, 40);
            string good = _servers.MakeBackupFolder("REFUSED", 1, 1);
            // Both zips in this folder use a password that differs from the one Servers.Zip sets.
            string wrongPassword = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(good), "wrongPassword")).FullName;
            foreach (string zip in new[] { "POSFullBackup.zip", "POSDiffBackup.zip" })
                using (ZipFile archive = new ZipFile())
                {
                    archive.Password = "another password";
                    archive.AddEntry("POSFullBackup.bak", "not a backup");
                    archive.Save(Path.Combine(wrongPassword, zip));
                }
            // A BackupInfo.txt with every key, but a send ID that is not a number, written by the form's own Write.
            string wordIdInfo = Path.Combine(Path.GetDirectoryName(good), "wordIdInfo.txt");
            // Write is called on an uninitialized form, as MakeBackupFolder does, so that file
            // format matches what the form writes.
            Its.Call(System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(frmRestoreBackup)), "Write", new Dictionary<string, string>
            {
                { "StoreName", "S" }, { "CUID", "REFUSED" }, { "LastDXSendIDLocal", "one" }, { "LastDXReceiveIDLocal", "1" },
                { "DBVersion", "1" }, { "CP", "1" }, { "BackupDateTime", "20261201_183000" }
            }, wordIdInfo);
            // info0 gets a BackupInfo.txt holding the single byte 'x'; info1 gets the word-ID
            // file. The password is set before AddEntry so the replaced entry is protected like
            // the others.
            string[] withInfo = new string[2];
            for (int i = 0; i < 2; i++)
            {
                withInfo[i] = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(good), "info" + i)).FullName;
                File.Copy(Path.Combine(good, "POSFullBackup.zip"), Path.Combine(withInfo[i], "POSFullBackup.zip"));
                using (ZipFile diff = ZipFile.Read(Path.Combine(good, "POSDiffBackup.zip")))
                {
                    diff.RemoveEntry("BackupInfo.txt");
                    diff.Password = "<backup-archive-password>";
                    diff.AddEntry("BackupInfo.txt", i == 0 ? new byte[] { (byte)'x' } : File.ReadAllBytes(wordIdInfo));
                    diff.Save(Path.Combine(withInfo[i], "POSDiffBackup.zip"));
                }
            }
            // notAZip pairs a text file named as the full zip with a real differential zip.
            string notAZip = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(good), "notAZip")).FullName;
            File.WriteAllText(Path.Combine(notAZip, "POSFullBackup.zip"), "not a zip");
            File.Copy(Path.Combine(good, "POSDiffBackup.zip"), Path.Combine(notAZip, "POSDiffBackup.zip"));
            Ui.Run(() =>
            {
                frmRestoreBackup form = JobTests.ShowScreen2();
                // Restore before any load gives the first refusal message.
                Its.Click(form, "btnRestore_Click");
                // A new, validly named target is set so that only the load state is left to block
                // the restore.
                Its.SetText(form, "txtRestoreToDatabase", "Refused");
                Its.Call(form, "txtRestoreToDatabase_Validating", null, new CancelEventArgs());
                // Each case runs a good load, then the failing load, then a restore click. With a
                // count of 9, that is 1 + 4 × 2 messages, so the good loads show none.
                foreach (string failing in new[] { wrongPassword, withInfo[0], withInfo[1], notAZip })
                {
                    JobTests.Load(form, good);
                    JobTests.Load(form, failing);
                    Its.Click(form, "btnRestore_Click");
                }
            });
            string refused = "Some errors exist or backup information is not yet populated. Please correct them before restoring.";
            // wrongPassword fails during extraction, info0 while reading backup information, and
            // info1 and notAZip with the general error. Each failure is followed by a refusal.
            Assert.Equal(9, Ui.Messages.Count);
            Assert.Equal(refused, Ui.Messages[0]);
            Assert.StartsWith("An error occured while extracting the backup files.", Ui.Messages[1]);
            Assert.Equal(refused, Ui.Messages[2]);
            Assert.StartsWith("Error occured while loading backup information.", Ui.Messages[3]);
            Assert.Equal(refused, Ui.Messages[4]);
            Assert.StartsWith("An error occured.", Ui.Messages[5]);
            Assert.Equal(refused, Ui.Messages[6]);
            Assert.StartsWith("An error occured.", Ui.Messages[7]);
            Assert.Equal(refused, Ui.Messages[8]);
        }

        [Fact]
        public void LoadBackup_LeavesOnlyTheLoadedPairInTheExtractionFolder()
        {
            // Two folders for the same CUID whose file names differ only by suffix.
            string first = _servers.MakeBackupFolder("STALE", 1, 1, "_first");
            string second = _servers.MakeBackupFolder("STALE", 1, 1, "_second");
            string[] extracted = null;
            Ui.Run(() =>
            {
                frmRestoreBackup form = JobTests.ShowScreen2();
                JobTests.Load(form, first);
                JobTests.Load(form, second);
                // Read inside the run while the form still exists, because Ui.Run disposes every
                // open form when the action ends.
                extracted = Directory.GetFiles(Its.Text(form, "txtExtractPath")).Select(Path.GetFileName).OrderBy(f => f).ToArray();
            });
            // Only the second load's .bak files remain, so a load clears the earlier extraction;
            // BackupInfo.txt has the same name in both.
            Assert.Equal(new[] { "BackupInfo.txt", "POSDiffBackup_second.bak", "POSFullBackup_second.bak" }, extracted);
        }

        [Fact]
        public void Drop_ChecksTheSelectionAndAbortsWhenTheWebIsAhead()
        {
            // Local database STORE12 has a history row with send and receive IDs of 1000. The web
            // has a STORE12 sender row with ID 5003 and status 20.
            _servers.Sql(_servers.Local, "CREATE DATABASE STORE12; INSERT INTO RestoreHistory VALUES ('STORE12', GETDATE(), GETDATE(), 1000, 1000)");
            _servers.Sql(_servers.Web, "INSERT INTO DataExchange (ID, SenderCUID, Status) VALUES (5003, 'STORE12', 20)");
            Ui.Run(() =>
            {
                DropDatabase dialog = new DropDatabase(JobTests.ShowScreen2().LocalDBConnection);
                dialog.Show();
                // With no grid row selected, the Drop handler stops at the selection check.
                Its.Get<GridControl>(dialog, "gridControl1").ClearSelection();
                Its.Click(dialog, "btnDrop_Click");
            });
            Assert.Equal(new[] { "Please select the database to drop." }, Ui.Messages);

            // The attempted drop of STORE12 must abort with the mismatch message and leave the
            // database in place, as the sys.databases query confirms.
            JobTests.Drop(_servers, "STORE12");
            Assert.Equal(new[] { "Local and Web values does not match. Dropdatabase aborted!" }, Ui.Messages);
            Assert.Equal("STORE12", _servers.Scalar(_servers.Local, "SELECT name FROM sys.databases WHERE name = 'STORE12'"));
        }
    }
}
