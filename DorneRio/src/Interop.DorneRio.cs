/*
 * Declares the managed view of a COM file-transfer component: a dispatchable control interface,
 * the enumerations its calls and events carry, an IDispatch event interface, and one delegate per
 * event method. Calls through these interfaces are matched by GUID and dispatch ID, so those
 * values must stay equal to the component's type library.
 */
namespace DorneRio
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  /// <summary>
  /// FDispatchable and FOleAutomation let this interface be called through IDispatch with
  /// Automation-compatible types such as BSTR strings.
  /// </summary>
  [ComImport, Guid("25604B85-0CEE-4216-A886-AC8627655E42"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation)]
  public interface IFileTransferProcess
  {
    [DispId(1)]
    void Start();
    [DispId(2)]
    void Stop();
    /// <summary>
    /// Dispatch IDs here mix hex and decimal and are not contiguous. For example, 0x0b is 11, so
    /// FireProgress and FireError take 11 and 12, and Reset at 0x20 is 32.
    /// </summary>
    [DispId(0x0b)]
    void FireProgress();
    [DispId(12)]
    void FireError();
    [DispId(13)]
    void FireComplete();
    [DispId(14)]
    void FireMessage([In, MarshalAs(UnmanagedType.BStr)] string message);
    [DispId(0x13)]
    void FireConnected();
    [DispId(0x20)]
    void Reset();
    /// <summary>
    /// The prompt argument crosses as its integer value, so OverwritePrompt arrives as 0.
    /// </summary>
    [DispId(0x21)]
    void FirePrompt([In] PromptEnum prompt, [In, MarshalAs(UnmanagedType.BStr)] string msg);
    [DispId(0x23)]
    void WaitForFinish();
    [DispId(0x24)]
    void Pause();
    [DispId(0x25)]
    void Continue();
  }

  /// <summary>
  /// Enum members are marshaled as their underlying integers, so renumbering a member changes what
  /// the component receives.
  /// </summary>
  [Guid("25604B85-0CEE-4532-A886-AC8627655E31")]
  public enum IntegrityMethodEnum
  {
    MD5None = 0,
    MD5HttpHeader = 1,
    MD5ServerFile = 2
  }

  [Guid("25704B85-0CFE-2320-A886-EC8627655E35")]
  public enum OverwriteMethodEnum
  {
    OverwriteUpload = 0,
    PromptUpload = 1,
    BackupUpload = 2,
    ErrorUpload = 3
  }

  [Guid("27704B85-0C23-2320-A886-EC8627655E39")]
  public enum PromptEnum
  {
    OverwritePrompt = 0
  }

  [Guid("28904B85-0C23-2320-A886-EC8627655E44")]
  public enum PromptResultEnum
  {
    PromptEmpty = 0,
    PromptYes = 1,
    PromptNo = 2
  }

  [Guid("25604B85-0CEE-2320-A886-AC8627655E34")]
  public enum UploadMethodEnum
  {
    PutHTTPUpload = 0,
    PostHTTPUpload = 1
  }

  /// <summary>
  /// The event methods number their dispatch IDs 1 through 6, separately from the control
  /// interface. A caller invoking them through IDispatch uses these IDs.
  /// </summary>
  [ComImport, Guid("171251DF-AF1E-49D1-B9E7-61778948D486"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
  public interface _IFileTransferProcessEvents
  {
    [DispId(1)]
    void OnProgress([In, MarshalAs(UnmanagedType.Interface)] CFileTransferProcess process);
    [DispId(2)]
    void OnError([In, MarshalAs(UnmanagedType.Interface)] CFileTransferProcess process);
    [DispId(3)]
    void OnComplete([In, MarshalAs(UnmanagedType.Interface)] CFileTransferProcess process);
    [DispId(4)]
    void OnMessage([In, MarshalAs(UnmanagedType.Interface)] CFileTransferProcess process, [In, MarshalAs(UnmanagedType.BStr)] string message);
    [DispId(5)]
    void OnConnected([In, MarshalAs(UnmanagedType.Interface)] CFileTransferProcess process);
    [DispId(6)]
    void OnPrompt([In, MarshalAs(UnmanagedType.Interface)] CFileTransferProcess process, [In] PromptEnum prompt, [In, MarshalAs(UnmanagedType.BStr)] string message);
  }

  /// <summary>
  /// Hidden from COM. Each delegate repeats the parameter list of the matching event method, so a
  /// handler with that signature can be attached.
  /// </summary>
  [ComVisible(false)]
  public delegate void _IFileTransferProcessEvents_OnCompleteEventHandler([In, MarshalAs(UnmanagedType.Interface)] CFileTransferProcess process);

  [ComVisible(false)]
  public delegate void _IFileTransferProcessEvents_OnConnectedEventHandler([In, MarshalAs(UnmanagedType.Interface)] CFileTransferProcess process);

  [ComVisible(false)]
  public delegate void _IFileTransferProcessEvents_OnErrorEventHandler([In, MarshalAs(UnmanagedType.Interface)] CFileTransferProcess process);

  [ComVisible(false)]
  public delegate void _IFileTransferProcessEvents_OnMessageEventHandler([In, MarshalAs(UnmanagedType.Interface)] CFileTransferProcess process, [In, MarshalAs(UnmanagedType.BStr)] string message);

  [ComVisible(false)]
  public delegate void _IFileTransferProcessEvents_OnProgressEventHandler([In, MarshalAs(UnmanagedType.Interface)] CFileTransferProcess process);

  [ComVisible(false)]
  public delegate void _IFileTransferProcessEvents_OnPromptEventHandler([In, MarshalAs(UnmanagedType.Interface)] CFileTransferProcess process, [In] PromptEnum prompt, [In, MarshalAs(UnmanagedType.BStr)] string message);
}
