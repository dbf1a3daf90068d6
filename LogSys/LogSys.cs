using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace System
{
    /// <summary>
    /// Logging shared by every part. While logging is on, each call appends one line to the log file
    /// of the running program; the on/off state is kept in the registry across runs.
    /// </summary>
    public static class LogSys
    {
        private const string SettingsKey = @"Software\Taltebex\LogSys";
        private static readonly object sync = new object();
        private static bool? enabled;

        /// <summary>
        /// The log of a program lives in the local application data folder under the program's file
        /// name; LogSysServer finds it from the program path it is given.
        /// </summary>
        public static string GetLogFilePath(string programPath)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Taltebex", "Logs");
            return Path.Combine(folder, Path.GetFileNameWithoutExtension(programPath) + ".log");
        }

        private static string ProgramPath
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                return entry != null ? entry.Location : AppDomain.CurrentDomain.FriendlyName;
            }
        }

        public static bool GetEnableLogging()
        {
            lock (sync)
            {
                if (!enabled.HasValue)
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey))
                        enabled = key != null && Convert.ToInt32(key.GetValue("Enabled", 0)) != 0;
                }
                return enabled.Value;
            }
        }

        public static void SetEnableLogging(bool bEnable)
        {
            lock (sync)
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
                    key.SetValue("Enabled", bEnable ? 1 : 0);
                enabled = bEnable;
            }
        }

        public static void LogInfo(string message)
        {
            Write("INFO", message);
        }

        public static void LogInfo(string format, params object[] args)
        {
            Write("INFO", string.Format(format, args));
        }

        public static void LogError(string message)
        {
            Write("ERROR", message);
        }

        public static void LogException(Exception ex)
        {
            Write("EXCEPTION", ex.ToString());
        }

        public static void LogException(string context, Exception ex)
        {
            Write("EXCEPTION", context + ": " + ex);
        }

        private static void Write(string level, string message)
        {
            if (!GetEnableLogging())
                return;
            lock (sync)
            {
                string path = GetLogFilePath(ProgramPath);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.AppendAllText(path, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}{4}",
                    DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, level, message, Environment.NewLine));
            }
        }
    }
}
