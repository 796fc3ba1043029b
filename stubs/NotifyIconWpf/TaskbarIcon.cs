// Stands in for the NotifyIconWpf library, which no package registry serves; it holds only what CalbeVel calls.
using NotifyIconWpf.Interop;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace NotifyIconWpf;

/// <summary>
/// An icon in the notification area, added for a hidden window of its own.
/// </summary>
public class TaskbarIcon
{
    private const int NIM_ADD = 0;
    private const int NIF_ICON = 2;

    private readonly HwndSource messageSink = new(new HwndSourceParameters(nameof(TaskbarIcon)) { WindowStyle = 0 });

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern bool Shell_NotifyIcon(int message, [In] ref NotifyIconData data);

    public TaskbarIcon()
    {
        NotifyIconData iconData = default;
        iconData.cbSize = Marshal.SizeOf(iconData);
        iconData.WindowHandle = messageSink.Handle;
        iconData.uFlags = NIF_ICON;
        iconData.hIcon = SystemIcons.Application.Handle;
        // Nothing here removes the icon, unlike the library's TaskbarIcon, which does on Dispose.
        _ = Shell_NotifyIcon(NIM_ADD, ref iconData);
        IconData = iconData;
    }

    public NotifyIconData IconData { get; }
}
