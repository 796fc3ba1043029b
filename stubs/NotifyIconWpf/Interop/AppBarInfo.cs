// Stands in for the NotifyIconWpf library, which no package registry serves; it holds only what CalbeVel calls.
using System.Drawing;
using System.Runtime.InteropServices;

namespace NotifyIconWpf.Interop;

/// <summary>
/// The taskbar as the shell reports it.
/// </summary>
public class AppBarInfo
{
    private const int ABM_GETTASKBARPOS = 5;

    [DllImport("shell32.dll")]
    private static extern IntPtr SHAppBarMessage(int message, ref APPBARDATA data);

    public AppBarInfo()
    {
        APPBARDATA data = default;
        data.cbSize = Marshal.SizeOf(data);
        _ = SHAppBarMessage(ABM_GETTASKBARPOS, ref data);
        WorkArea = Rectangle.FromLTRB(data.left, data.top, data.right, data.bottom);
        Edge = (ScreenEdge)data.uEdge;
    }

    /// <summary>
    /// The taskbar's bounds in device pixels, empty when the shell gave none.
    /// </summary>
    public Rectangle WorkArea { get; }

    public ScreenEdge Edge { get; }

    public enum ScreenEdge
    {
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3
    }

    private struct APPBARDATA
    {
        public int cbSize;
        public IntPtr hWnd;
        public int uCallbackMessage;
        public int uEdge;
        public int left;
        public int top;
        public int right;
        public int bottom;
        public IntPtr lParam;
    }
}
