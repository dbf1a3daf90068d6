// Stand-in for the maker's problem-report tool (LogSysServer.exe), which can't be had: it collects the
// LogSys log of the program named by "-a <program path>" into a report file and prints where it is.
using System;
using System.IO;

namespace LogSysServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            int i = Array.IndexOf(args, "-a");
            if (i < 0 || i + 1 >= args.Length)
            {
                Console.Error.WriteLine("usage: LogSysServer -a \"<program path>\"");
                return 2;
            }
            string program = args[i + 1];
            string log = LogSys.GetLogFilePath(program);
            string report = Path.Combine(Path.GetTempPath(),
                Path.GetFileNameWithoutExtension(program) + "_report_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt");
            using (StreamWriter w = new StreamWriter(report))
            {
                w.WriteLine("Problem report for " + program);
                w.WriteLine("Created " + DateTime.Now.ToString("u") + " on " + Environment.MachineName + ", " + Environment.OSVersion);
                w.WriteLine("Log file " + log);
                w.WriteLine();
                w.Write(File.Exists(log) ? File.ReadAllText(log) : "(no log: logging was off)" + Environment.NewLine);
            }
            Console.WriteLine("Report written to " + report);
            return 0;
        }
    }
}
