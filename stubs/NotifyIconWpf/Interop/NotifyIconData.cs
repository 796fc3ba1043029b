// Stands in for the NotifyIconWpf library, which no package registry serves; it holds only what CalbeVel calls.
using System.Runtime.InteropServices;

namespace NotifyIconWpf.Interop;

/// <summary>
/// The NOTIFYICONDATAW structure that is handed to Shell_NotifyIcon.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct NotifyIconData
{
    internal int cbSize;
    public IntPtr WindowHandle;
    public uint TaskbarIconId;
    internal int uFlags;
    private int uCallbackMessage;
    internal IntPtr hIcon;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
    private string szTip;
    private int dwState;
    private int dwStateMask;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    private string szInfo;
    private int uTimeoutOrVersion;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    private string szInfoTitle;
    private int dwInfoFlags;
    public Guid TaskbarIconGuid;
    private IntPtr hBalloonIcon;
}
