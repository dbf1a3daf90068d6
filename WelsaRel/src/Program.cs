/*
 * Starts the WinForms main window with visual styles and a handler that logs and shows exceptions
 * thrown on the UI thread. If any command-line argument is "/u", the program instead starts
 * msiexec to remove a product and exits without opening a window.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace WelsaRel
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The first element is the program path. Each argument is split at every "=", and its
            // first part is compared case-insensitively, so "/U=X" names product X.
            String[] args = System.Environment.GetCommandLineArgs();
            foreach (string a in args)
            {
                string[] aItems = a.Split('=');
                if (aItems[0].ToLower() == "/u")
                {
                    // uninstall
                    // Without "=<product>" msiexec is given no product and says so itself.
                    string p = aItems.Length > 1 ? aItems[1] : "";
                    string windir = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    // Quotes are stripped from the product before it is wrapped in quotes for
                    // "/x". msiexec is started from the system folder.
                    ProcessStartInfo uninstaller = new ProcessStartInfo(windir + "\\msiexec.exe", "/x \"" + p.Replace("\"", "") + "\"");
                    Process.Start(uninstaller);
                    return;
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(new ThreadExceptionHandler().ApplicationThreadException);
            Application.Run(new Main());
        }

        public class ThreadExceptionHandler
        {
            /// <summary>
            /// Receives only exceptions raised on the UI thread through
            /// Application.ThreadException. Each one is logged and then shown in full in an error
            /// box.
            /// </summary>
            public void ApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
            {
                LogSys.LogException(e.Exception);
                MessageBox.Show(e.Exception.ToString(), "An exception occurred:", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
