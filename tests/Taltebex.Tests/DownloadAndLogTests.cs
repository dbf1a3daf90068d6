using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using DorneRio;
using Xunit;

namespace Taltebex.Tests
{
    public class DownloadAndLogTests
    {
        [Fact]
        public void FileTransfer_DownloadsAFileWhole_WithProgress_AndReportsAMissingUrlAsError()
        {
            byte[] payload = Enumerable.Range(0, 10000).Select(i => (byte)(i * 7)).ToArray();
            int port = Files.FreePort();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread server = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = listener.GetContext();
                        if (c.Request.Url.AbsolutePath == "/file.bin")
                        {
                            c.Response.ContentLength64 = payload.Length;
                            c.Response.OutputStream.Write(payload, 0, payload.Length);
                        }
                        else
                            c.Response.StatusCode = 404;
                        c.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true };
            server.Start();
            try
            {
                CFileTransferEngineClass engine = new CFileTransferEngineClass();
                string target = Path.Combine(Files.TempDir(), "file.bin");
                CFileTransferProcess process = engine.DownloadFrom("http://127.0.0.1:" + port + "/file.bin", target);
                process.BufferSize = 1024;
                int progress = 0, completed = 0, errors = 0;
                long lastTotal = 0;
                process.OnProgress += p => { progress++; lastTotal = p.TotalBytes; };
                process.OnComplete += p => completed++;
                process.OnError += p => errors++;
                process.Start();
                process.WaitForFinish();
                Assert.Equal(payload, File.ReadAllBytes(target));
                Assert.True(progress >= 2);
                Assert.Equal(payload.Length, lastTotal);
                Assert.Equal(1, completed);
                Assert.Equal(0, errors);

                CFileTransferProcess missing = engine.DownloadFrom("http://127.0.0.1:" + port + "/missing.bin", target + ".2");
                missing.Attempts = 3;
                missing.PauseTime = 10;
                missing.OnComplete += p => completed++;
                missing.OnError += p => errors++;
                missing.Start();
                missing.WaitForFinish();
                Assert.Equal(1, completed);
                Assert.Equal(1, errors);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void LogSys_WritesOnlyWhileOn_AndKeepsTheSetting()
        {
            bool before = LogSys.GetEnableLogging();
            try
            {
                string log = LogSys.GetLogFilePath(Assembly.GetEntryAssembly() != null ? Assembly.GetEntryAssembly().Location : AppDomain.CurrentDomain.FriendlyName);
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
                LogSys.SetEnableLogging(before);
            }
        }
    }
}
