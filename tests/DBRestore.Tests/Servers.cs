/*
 * Starts two SQL server processes from the built SqlServer.dll on free loopback ports. It seeds
 * the local server with RestoreHistory and a WebDBConfiguration row pointing at the web server,
 * creates WebDX with DataExchange on the web server, and writes a config file, an empty NPOS.exe
 * and Backup and Data folders into the test output folder. xUnit builds one Servers for all
 * classes in the collection and disposes it afterwards, which kills the processes; with
 * parallelization off, tests use the servers one at a time. MakeBackupFolder turns a fresh
 * database into the zip pair the form loads; Its and Ui reach private form members and run form
 * code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DBRestore.Tests
{
    /// <summary>
    /// xUnit creates the Servers fixture once for every class marked [Collection("servers")] and
    /// hands that same instance to each constructor.
    /// </summary>
    [CollectionDefinition("servers")]
    public class ServersCollection : ICollectionFixture<Servers>
    {
    }

    /// <summary>
    /// Two stand-in SQL Servers on free loopback ports (local: login sa, default database POS; web: login
    /// webuser, default database WebHome, DataExchange in WebDX), and the utility's folder laid out for them.
    /// </summary>
    public sealed class Servers : IDisposable
    {
        /// <summary>
        /// The test output folder; the config file, NPOS.exe and the Backup and Data folders are
        /// written here.
        /// </summary>
        public static readonly string AppDir = AppDomain.CurrentDomain.BaseDirectory;
        private readonly List<Process> _processes = new List<Process>();
        /// <summary>
        /// A new temp folder per fixture, holding each server's data folder (_root\local,
        /// _root\web) and the backup folders Src1, Src2 and so on.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "dbrestore-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Counts MakeBackupFolder calls so that each database and folder name is unique: the third
        /// call uses Src3.
        /// </summary>
        private int _backups;
        /// <summary>
        /// Field initializers run before the constructor body, so both ports are known when Start
        /// is called.
        /// </summary>
        public readonly int LocalPort = FreePort(), WebPort = FreePort();

        /// <summary>
        /// No Initial Catalog, so commands run in the login's default database POS. The string ends
        /// with ';', so appending "Initial Catalog=POS" for the config file gives a valid
        /// connection string.
        /// </summary>
        public string Local { get { return "Data Source=127.0.0.1," + LocalPort + ";User ID=sa;Password=LocalPass1;"; } }
        /// <summary>
        /// Points at WebDX, which exists only after the constructor creates it. That is why the
        /// CREATE DATABASE call uses a connection string without the catalog.
        /// </summary>
        public string Web { get { return "Data Source=127.0.0.1," + WebPort + ";User ID=webuser;Password=WebPass1;Initial Catalog=WebDX;"; } }

        public Servers()
        {
            Start(LocalPort, "local", "sa:LocalPass1:POS");
            Start(WebPort, "web", "webuser:WebPass1:WebHome");
            // The WebDBConfiguration hostname carries the port after a comma, in the same
            // "host,port" form as the Data Source strings.
            Sql(Local, "CREATE TABLE RestoreHistory (CUID varchar(50), RestoredOn datetime, BackupDateTime datetime, LastDXSendIDLocal int, LastDXReceiveIDLocal int);" +
                "CREATE TABLE WebDBConfiguration (hostname varchar(100), Port int, Username varchar(50), [Password] varchar(50), [Database] varchar(50), EffectiveDate datetime);" +
                "INSERT INTO WebDBConfiguration VALUES ('127.0.0.1," + WebPort + "', " + WebPort + ", 'webuser', 'WebPass1', 'WebDX', '2026-01-01')");
            Sql("Data Source=127.0.0.1," + WebPort + ";User ID=webuser;Password=WebPass1;", "CREATE DATABASE WebDX");
            Sql(Web, "CREATE TABLE DataExchange (ID INTEGER PRIMARY KEY, DataExchangeId int, SenderCUID varchar(50), ReceiverCUID varchar(50), DXSendId int, DXReceiveId int, Status int)");
            File.WriteAllText(Path.Combine(AppDir, "VeldeBex.config"), "<configuration><connectionStrings>" +
                "<add name=\"POSLiteSQL\" connectionString=\"" + Local + "Initial Catalog=POS\" />" +
                "<add name=\"WebDB\" connectionString=\"" + Web + "\" /></connectionStrings></configuration>");
            // Only the file's presence matters to these helpers; it is written empty.
            File.WriteAllText(Path.Combine(AppDir, "NPOS.exe"), "");
            Directory.CreateDirectory(Path.Combine(AppDir, "Backup"));
            Directory.CreateDirectory(Path.Combine(AppDir, "Data"));
        }

        /// <summary>
        /// Binding to port 0 lets the OS choose a free port. The listener is stopped so the server
        /// process can bind that port.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void Start(int port, string name, string login)
        {
            // The SqlServer project's build output, found five folder levels above the test output
            // folder.
            string server = Path.GetFullPath(Path.Combine(AppDir, "../../../../../stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll"));
            ProcessStartInfo info = new ProcessStartInfo("dotnet", string.Format("\"{0}\" --data \"{1}\" --login {2} --port {3}", server, Path.Combine(_root, name), login, port));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            Process process = Process.Start(info);
            _processes.Add(process);
            // Blocks until the process prints its first line and checks its prefix, so no SQL is
            // sent before the server listens.
            Assert.StartsWith("SQL Server stand-in listening", process.StandardOutput.ReadLine());
        }

        /// <summary>
        /// Opens a new connection per call and runs the whole text, which may hold several
        /// statements, as one batch.
        /// </summary>
        public void Sql(string connection, string sql)
        {
            using (SqlConnection con = new SqlConnection(connection))
            {
                con.Open();
                new SqlCommand(sql, con).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first column of the first row, or null when the query returns no rows.
        /// </summary>
        public object Scalar(string connection, string sql)
        {
            using (SqlConnection con = new SqlConnection(connection))
            {
                con.Open();
                return new SqlCommand(sql, con).ExecuteScalar();
            }
        }

        /// <summary>
        /// Makes a database on the local server, a full and a differential backup of it with BACKUP DATABASE, and
        /// a folder with the two password-protected zips, BackupInfo.txt in the differential one.
        /// </summary>
        public string MakeBackupFolder(string cuid, int lastSendId, int lastReceiveId, string suffix = "")
        {
            // The database and its folder share a name, for example Src1 on the first call.
            string name = "Src" + (++_backups), folder = Path.Combine(_root, name);
            Directory.CreateDirectory(folder);
            string full = Path.Combine(folder, "POSFullBackup" + suffix + ".bak"), diff = Path.Combine(folder, "POSDiffBackup" + suffix + ".bak");
            // The full backup is taken before the Marker table exists and the differential after,
            // so only the differential holds Marker with the database name.
            Sql(Local, "CREATE DATABASE " + name + "; USE " + name + "; CREATE TABLE SYSINFO (FORCERESTORE int); INSERT INTO SYSINFO VALUES (1);" +
                "BACKUP DATABASE [" + name + "] TO DISK = N'" + full + "'; CREATE TABLE Marker (Name varchar(20)); INSERT INTO Marker VALUES ('" + name + "');" +
                "BACKUP DATABASE [" + name + "] TO DISK = N'" + diff + "' WITH DIFFERENTIAL");
            string info = Path.Combine(folder, "BackupInfo.txt");
            Dictionary<string, string> values = new Dictionary<string, string>
            {
                { "StoreName", "Store " + cuid }, { "CUID", cuid }, { "LastDXSendIDLocal", lastSendId.ToString() }, { "LastDXReceiveIDLocal", lastReceiveId.ToString() },
                { "DBVersion", "1.0" }, { "CP", "1" }, { "BackupDateTime", "20261201_183000" }
            };
            // BackupInfo.txt is written by the form's own Write, which uses no state of the form.
            Its.Call(System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(frmRestoreBackup)), "Write", values, info);
            // BackupInfo.txt goes only into the differential zip; the zip names carry the same
            // suffix as the .bak files.
            Zip(Path.Combine(folder, "POSFullBackup" + suffix + ".zip"), full);
            Zip(Path.Combine(folder, "POSDiffBackup" + suffix + ".zip"), diff, info);
            // The loose files are deleted so the folder holds only the two zips.
            foreach (string file in new[] { full, diff, info })
                File.Delete(file);
            return folder;
        }

        /// <summary>
        /// AddFile with an empty directory puts each entry at the archive root under its bare file
        /// name. Every entry gets the same password.
        /// </summary>
        public static void Zip(string zip, params string[] files)
        {
            using (ZipFile archive = new ZipFile())
            {
                archive.Password = "<backup-archive-password>";
                foreach (string file in files)
                    archive.AddFile(file, "");
                archive.Save(zip);
            }
        }

        public void Dispose()
        {
            foreach (Process process in _processes)
                process.Kill();
        }
    }

    /// <summary>Reaches the forms' private members as their own handlers do.</summary>
    public static class Its
    {
        /// <summary>
        /// Covers private and public members of both kinds, so fields and handlers are found
        /// whatever their access.
        /// </summary>
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object target, string field)
        {
            // GetField searches the runtime type by exact name; an unknown name makes GetField
            // return null and the GetValue call throw.
            return (T)target.GetType().GetField(field, All).GetValue(target);
        }

        public static string Text(object target, string control)
        {
            return Get<Control>(target, control).Text;
        }

        public static void SetText(object target, string control, string text)
        {
            Get<Control>(target, control).Text = text;
        }

        public static string Error(object target, string control)
        {
            // The field must hold a DevExpress BaseEdit; ErrorText is the error shown beside that
            // editor.
            return Get<DevExpress.XtraEditors.BaseEdit>(target, control).ErrorText;
        }

        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                // Parameters are matched by name only, so the name must pick a single method.
                return target.GetType().GetMethod(method, All).Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the handler's own exception with its original stack trace, so tests see
                // the real error instead of the reflection wrapper.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        public static void Click(object target, string handler)
        {
            // Calls the handler as a click would, with a null sender and EventArgs.Empty.
            Call(target, handler, null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Runs UI code on a thread of its own, closing every message box that it shows and keeping its text.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Replaced as a whole by each Run, so it holds only the texts from the most recent run.
        /// </summary>
        public static List<string> Messages = new List<string>();

        public static void Run(Action action)
        {
            List<string> messages = new List<string>();
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                // A WinForms timer ticks on this thread only while messages are pumped, for
                // example inside a message box's modal loop, and closes any open box within about
                // 50 ms.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // Boxes are found by the type name MessageBoxForm, and their text is read from
                    // the private field msgbox_text.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                        box.Close();
                    }
                };
                timer.Start();
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    // The exception is kept and rethrown on the test thread after the join, so the
                    // test fails with it.
                    error = ex;
                }
                finally
                {
                    // Disposing the timer and every open form keeps windows from one run out of
                    // the next.
                    timer.Dispose();
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        form.Dispose();
                }
            });
            // WinForms needs a single-threaded apartment for its controls and message loop.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Fails the test if the UI thread has not ended within two minutes; Messages is then
            // left unchanged.
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "the UI did not finish");
            // Published only after the thread has ended, so no timer tick adds to the list
            // afterwards.
            Messages = messages;
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>The main window as the program shows it, on screen 1.</summary>
        public static frmRestoreBackup ShowMain()
        {
            frmRestoreBackup form = new frmRestoreBackup();
            form.Show();
            // Lets pending messages, such as the form's load and show handlers, run before the
            // form is returned.
            Application.DoEvents();
            return form;
        }
    }
}
