/*
 * Test support for driving a Windows Forms program from xUnit. Ui keeps the test on the UI thread:
 * it pumps messages while it waits and answers dialogs from a timer, logging message box texts in
 * the static Seen list. Each Answer call clears that list, so it holds only what appeared since
 * the latest call. Priv reaches non-public members by reflection. Files makes a new temp folder
 * per call and builds A4 form PDFs with PdfSharp. UpdateServerProcess runs UpdateServer.exe under
 * mono on a free loopback port and a data folder of its own until it is disposed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Taltebex.Tests
{
    /// <summary>
    /// Ui must be used from the UI thread: WaitFor pumps that thread's messages, and Answer's timer
    /// ticks only while they are pumped.
    /// </summary>
    static class Ui
    {
        /// <summary>Pumps the message loop until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition, int seconds = 60)
        {
            // Polls every 10 ms and pumps messages between checks, so UI-thread work and Answer
            // timers go on. A condition that is already true returns at once. Past the limit a
            // TimeoutException ends the wait; with 10 passed in, that is at most about 1000 polls.
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("condition not met in " + seconds + " s");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// While the returned timer runs, each open dialog is handed to the handler on the UI thread,
        /// which may click it or close it; message boxes are answered with the given result.
        /// </summary>
        public static System.Windows.Forms.Timer Answer(DialogResult messageBoxAnswer, Action<Form> handler = null)
        {
            // Windows Forms timers tick on the UI thread, so answers happen only while WaitFor,
            // DoEvents or a modal dialog's own loop pumps messages. Disposing the returned timer
            // in a using block ends the answering.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Iterates a copy, because answering or closing a form can remove it from
                // OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Hidden forms are skipped, so a dialog is handled only once it is shown.
                    if (!f.Visible)
                        continue;
                    // Message boxes are recognised by their type name. Their caption and every
                    // non-public string field are joined into one Seen entry, so tests can search
                    // it for the message text.
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        // Mono's message box draws its text itself and keeps it in a field.
                        Seen.Add(f.Text + ": " + string.Join(" ", f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                            .Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f))));
                        // Setting DialogResult on a modally shown form closes it and returns this
                        // value to the code that opened it.
                        f.DialogResult = messageBoxAnswer;
                    }
                    else if (handler != null)
                        handler(f);
                }
            };
            // Cleared before the timer starts, so Seen holds only the message boxes answered under
            // this call.
            Seen.Clear();
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Written only from the Answer timer on the UI thread and read by tests on that same
        /// thread.
        /// </summary>
        public static readonly System.Collections.Generic.List<string> Seen = new System.Collections.Generic.List<string>();

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants. Single throws unless exactly one control has that name,
            // and the cast throws when that control is not a T.
            return (T)parent.Controls.Find(name, true).Single();
        }
    }

    /// <summary>
    /// Reflection access to non-public members, used by the tests to call handlers and read fields
    /// the window does not expose.
    /// </summary>
    static class Priv
    {
        /// <summary>
        /// Covers static and instance members of any visibility.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object target, string method, params object[] args)
        {
            // Matches by name and argument count only. Single throws when no method matches or
            // more than one does, for example two overloads that each take one argument.
            MethodInfo m = target.GetType().GetMethods(All).Single(x => x.Name == method && x.GetParameters().Length == args.Length);
            // Invoke wraps any exception the method throws in a TargetInvocationException.
            return m.Invoke(target, args);
        }

        public static T Get<T>(object target, string field)
        {
            // Looks only at fields that GetField finds on the runtime type, so private fields
            // declared in a base class are not found. An unknown name yields null, and the call
            // then throws a NullReferenceException.
            return (T)target.GetType().GetField(field, All).GetValue(target);
        }
    }

    static class Files
    {
        public static string TempDir()
        {
            // A new GUID folder per call keeps test files apart; for example, each FormPdf call
            // writes its own form.pdf.
            string dir = Path.Combine(Path.GetTempPath(), "taltebex-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>An A4 form: per page, two boxes for text and one small square for a check box; fieldsXml is stored as its fields.</summary>
        public static string FormPdf(int pages = 1, string fieldsXml = null)
        {
            string path = Path.Combine(TempDir(), "form.pdf");
            using (PdfDocument doc = new PdfDocument())
            {
                // Every page gets the same three rectangles, in points from the top left of the
                // 595 x 842 pt A4 page. There are text boxes at (120, 66) and (120, 116), each 250
                // x 24, and a 14 x 14 square at (120, 172); the tests convert these to pixels.
                for (int i = 0; i < pages; i++)
                {
                    PdfPage page = doc.AddPage();
                    page.Size = PdfSharp.PageSize.A4;
                    using (XGraphics g = XGraphics.FromPdfPage(page))
                    {
                        XPen pen = new XPen(XColors.Black, 1);
                        g.DrawRectangle(pen, 120, 66, 250, 24);
                        g.DrawRectangle(pen, 120, 116, 250, 24);
                        g.DrawRectangle(pen, 120, 172, 14, 14);
                    }
                }
                // The XML goes into the document information dictionary under /WelsaRel, which the
                // program reads back as stored fields. Without it the form has none.
                if (fieldsXml != null)
                    doc.Info.Elements.SetString("/WelsaRel", fieldsXml);
                doc.Save(path);
            }
            return path;
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free port, and stopping the listener releases it so
            // the server can bind it.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }

    /// <summary>The update server stand-in on a free loopback port, serving a data folder of the test's own.</summary>
    sealed class UpdateServerProcess : IDisposable
    {
        private readonly Process process;
        /// <summary>
        /// Field initializers run before the constructor body, so the folder and the port exist
        /// when the server is launched.
        /// </summary>
        public readonly string DataDir = Files.TempDir();
        public readonly int Port = Files.FreePort();
        public string Url { get { return "http://127.0.0.1:" + Port + "/Updates.asmx"; } }

        public UpdateServerProcess(string productsXml)
        {
            // The server gets its product list in updates.xml and a builds folder beside it.
            File.WriteAllText(Path.Combine(DataDir, "updates.xml"), productsXml);
            Directory.CreateDirectory(Path.Combine(DataDir, "builds"));
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateServer.exe");
            // Started through mono with the chosen port and data folder. Stdout is redirected so
            // the constructor can wait for the first line.
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" -p " + Port + " -d \"" + DataDir + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the server prints a line. A line without "listening", or the end of
            // output, means it did not start.
            string line = process.StandardOutput.ReadLine();
            if (line == null || !line.Contains("listening"))
                throw new InvalidOperationException("update server did not start: " + line);
            // A background thread keeps draining stdout so the server never stalls on a full pipe,
            // and the thread does not keep the test process alive.
            new Thread(() => { while (process.StandardOutput.ReadLine() != null) { } }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Kills the server only while it is still running, since Kill on an exited process
            // throws.
            if (!process.HasExited)
                process.Kill();
            process.Dispose();
        }
    }
}
