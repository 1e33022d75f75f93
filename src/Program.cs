using System;
using System.Windows.Forms;
using System.Globalization;

using System.Threading;
using System.IO;

namespace DBRestore
{
    static class Program
    {
        public static CultureInfo _dbCultureInfo = new CultureInfo("en-US");

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // The invariant culture itself is read-only; the clone is writable, so the date
                // pattern and decimal digits can be set on it.
                Thread.CurrentThread.CurrentCulture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
                Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern = "d-MM-yyyy";
                Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalDigits = 2;

                // _dbCultureInfo shares these format objects, so it formats like the current
                // thread.
                _dbCultureInfo.DateTimeFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
                _dbCultureInfo.NumberFormat = Thread.CurrentThread.CurrentCulture.NumberFormat;

                Application.Run(new frmRestoreBackup());
            }
            catch (Exception ex)
            {
                // The log is kept beside the executable, and each error is appended to it.
                using (FileStream stream = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RestoreError.log"), FileMode.Append, FileAccess.Write, FileShare.None))
                {
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        writer.WriteLine(DateTime.Now + " : " + ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Shows the message
        /// </summary>
        /// <param name="message">Message to be shown</param>
        public static void ShowMessage(string message)
        {
            ShowMessage(message, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Shows the message
        /// </summary>
        /// <param name="message">Message to be shown</param>
        /// <param name="icon">MessageBoxIcon to be shown</param>
        public static void ShowMessage(string message, MessageBoxIcon icon)
        {
            // Every dialog from this utility goes through this method and shares this caption.
            MessageBox.Show(message, "POS Database Restore", MessageBoxButtons.OK, icon);
        }
    }
}
