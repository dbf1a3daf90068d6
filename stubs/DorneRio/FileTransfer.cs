// Stand-in for the outside file-transfer component (its engine and process classes), which can't be
// had here: a plain managed download over HTTP(S) on a worker thread that raises the interop's events
// and, with IntegrityMethod MD5HttpHeader, checks the download against the server's Content-MD5.
namespace DorneRio
{
  using System;
  using System.IO;
  using System.Net;
  using System.Security.Cryptography;
  using System.Threading;

  public enum DownloadMethodEnum
  {
    dmServer = 0
  }

  public class CFileTransferEngineClass
  {
    public string Server { get; set; }
    public bool UseIEProxy { get; set; }
    public string StateFileLocation { get; set; }
    public string LogFileLocation { get; set; }
    public IntegrityMethodEnum IntegrityMethod { get; set; }
    public DownloadMethodEnum DownloadMethod { get; set; }
    public UploadMethodEnum UploadMethod { get; set; }

    public CFileTransferProcess DownloadFrom(string url, string localPath)
    {
      return new CFileTransferProcess(url, localPath, UseIEProxy, this);
    }
  }

  public class CFileTransferProcess
  {
    private readonly string url;
    private readonly string localPath;
    private readonly bool useIEProxy;
    private readonly CFileTransferEngineClass engine;
    private readonly ManualResetEvent running = new ManualResetEvent(true);
    private readonly object raising = new object();
    private volatile bool stopped;
    private Thread worker;

    public event _IFileTransferProcessEvents_OnProgressEventHandler OnProgress;
    public event _IFileTransferProcessEvents_OnCompleteEventHandler OnComplete;
    public event _IFileTransferProcessEvents_OnErrorEventHandler OnError;
    public event _IFileTransferProcessEvents_OnMessageEventHandler OnMessage;

    public uint BufferSize { get; set; } = 2048;
    public int Timeout { get; set; } = 10000;
    public bool Autoresume { get; set; }
    public int PauseTime { get; set; } = 1000;
    public int Attempts { get; set; } = 1;
    public bool MD5Calculation { get; set; }
    public long TransmitedBytes { get; private set; }
    public long TotalBytes { get; private set; }
    public string LastError { get; private set; }

    internal CFileTransferProcess(string url, string localPath, bool useIEProxy, CFileTransferEngineClass engine)
    {
      this.url = url;
      this.localPath = localPath;
      this.useIEProxy = useIEProxy;
      this.engine = engine;
    }

    public void Start()
    {
      worker = new Thread(Run) { IsBackground = true };
      worker.Start();
    }

    public void WaitForFinish()
    {
      if (worker != null)
        worker.Join();
    }

    public void Pause()
    {
      running.Reset();
    }

    public void Continue()
    {
      running.Set();
    }

    /// <summary>Once Stop returns, no handler is called any more (handlers must not wait for its caller).</summary>
    public void Stop()
    {
      lock (raising)
        stopped = true;
      running.Set();
    }

    private void Raise(Action raise)
    {
      lock (raising)
        if (!stopped)
          raise();
    }

    private void Run()
    {
      TransmitedBytes = 0;
      for (int attempt = 1; !stopped; attempt++)
      {
        try
        {
          if (Download())
          {
            Raise(() => OnComplete?.Invoke(this));
          }
          return;
        }
        catch (Exception ex)
        {
          LastError = ex.Message;
          Raise(() => OnMessage?.Invoke(this, "Attempt " + attempt + " failed: " + ex.Message));
          WebException wex = ex as WebException;
          // A server that answers with an error status, or with data that fails the integrity check, is
          // not asked again; a broken connection is.
          if (attempt >= Attempts || (wex != null && wex.Status == WebExceptionStatus.ProtocolError) || ex is InvalidDataException)
            break;
          Thread.Sleep(PauseTime);
          if (!Autoresume)
            TransmitedBytes = 0;
        }
      }
      Raise(() => OnError?.Invoke(this));
    }

    /// <summary>Returns false when stopped before the end.</summary>
    private bool Download()
    {
      HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
      request.Timeout = Timeout;
      request.ReadWriteTimeout = Timeout;
      request.Proxy = useIEProxy ? WebRequest.GetSystemWebProxy() : null;
      if (TransmitedBytes > 0)
        request.AddRange(TransmitedBytes);
      Raise(() => OnMessage?.Invoke(this, "Connecting to " + url));
      using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
      using (Stream input = response.GetResponseStream())
      using (MD5 md5 = MD5.Create())
      {
        bool resumed = response.StatusCode == HttpStatusCode.PartialContent;
        if (!resumed)
          TransmitedBytes = 0;
        TotalBytes = response.ContentLength < 0 ? -1 : response.ContentLength + TransmitedBytes;
        using (FileStream output = new FileStream(localPath, resumed ? FileMode.Append : FileMode.Create, FileAccess.Write))
        {
          byte[] buffer = new byte[Math.Max(1u, BufferSize)];
          int n;
          while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
          {
            running.WaitOne();
            if (stopped)
              return false;
            output.Write(buffer, 0, n);
            md5.TransformBlock(buffer, 0, n, null, 0);
            TransmitedBytes += n;
            Raise(() => OnProgress?.Invoke(this));
          }
        }
        // MD5HttpHeader: the body must match the base64 MD5 in the response's Content-MD5 header.
        md5.TransformFinalBlock(new byte[0], 0, 0);
        if (engine.IntegrityMethod == IntegrityMethodEnum.MD5HttpHeader && response.Headers["Content-MD5"] != Convert.ToBase64String(md5.Hash))
          throw new InvalidDataException("The download does not match the Content-MD5 the server sent");
      }
      Raise(() => OnMessage?.Invoke(this, "Downloaded " + TransmitedBytes + " bytes to " + localPath));
      return true;
    }
  }
}
