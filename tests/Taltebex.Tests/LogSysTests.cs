/*
 * Checks that LogSys writes to its log file only while logging is on, and that the setting
 * survives clearing its cached value. The earlier setting is restored at the end.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Taltebex.Tests
{
    public class LogSysTests
    {
        [Fact]
        public void LogSys_WritesOnlyWhileOn_AndKeepsTheSetting()
        {
            bool before = LogSys.GetEnableLogging();
            try
            {
                // The log path comes from the entry assembly's location, or from the domain's name
                // when the test host has no entry assembly.
                string log = LogSys.GetLogFilePath(Assembly.GetEntryAssembly() != null ? Assembly.GetEntryAssembly().Location : AppDomain.CurrentDomain.FriendlyName);
                // The GUIDs make each line unique, so text left in the same file by earlier runs
                // cannot match.
                string off = "line while off " + Guid.NewGuid(), on = "line while on " + Guid.NewGuid();
                LogSys.SetEnableLogging(false);
                LogSys.LogInfo(off);
                LogSys.SetEnableLogging(true);
                LogSys.LogInfo("{0}", on);
                LogSys.LogException(new InvalidOperationException("boom"));
                string text = File.ReadAllText(log);
                Assert.DoesNotContain(off, text);
                Assert.Contains(on, text);
                Assert.Contains("System.InvalidOperationException: boom", text);

                // A new run reads the setting back from the registry.
                typeof(LogSys).GetField("enabled", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                Assert.True(LogSys.GetEnableLogging());
            }
            finally
            {
                // Restores the earlier setting whatever the outcome, since it is shared with later
                // runs.
                LogSys.SetEnableLogging(before);
            }
        }
    }
}
