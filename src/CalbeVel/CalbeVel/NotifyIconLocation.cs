using NotifyIconWpf;
using NotifyIconWpf.Interop;
using System.Drawing;
using System.Runtime.InteropServices;

namespace CalbeVel;

public static class NotifyIconLocation
{
    // https://www.programmersought.com/article/5034916832/
    // https://learn.microsoft.com/en-us/windows/win32/api/shellapi/nf-shellapi-shell_notifyicongetrect
    /// <summary>
    /// Obtain the screen coordinates of the bell icon after it is pulled out of the tray
    /// </summary>
    /// <param name="identifier">Icon identifier</param>
    /// <param name="iconLocation">Icon coordinates</param>
    /// <returns>HRESULT</returns>
    [DllImport("shell32.dll", SetLastError = true)]
    private static extern int Shell_NotifyIconGetRect([In] ref NOTIFYICONIDENTIFIER identifier, out RECT iconLocation);

    /// <summary>
    /// Get the rectangle of Notify Icon in the SystemTray
    /// </summary>
    /// <param name="taskbarIcon"></param>
    /// <returns>Rectangle</returns>
    public static Rectangle? GetNotifyIconRect(this TaskbarIcon taskbarIcon)
    {
        NOTIFYICONIDENTIFIER nid = default;
        NotifyIconData icon = taskbarIcon.IconData;
        // cbSize must hold the marshaled size of this struct before the call; the shell reads it
        // to check the structure.
        nid.cbSize = Marshal.SizeOf(nid);
        nid.guidItem = icon.TaskbarIconGuid;
        nid.hWnd = icon.WindowHandle;
        nid.uID = (int)icon.TaskbarIconId;
        int result = Shell_NotifyIconGetRect(ref nid, out RECT iconLocation);
        // RECT holds edges, so size is a difference: left 1800 and right 1824 give width 24.
        Rectangle rectangle = new(iconLocation.left, iconLocation.top, iconLocation.right - iconLocation.left, iconLocation.bottom - iconLocation.top);

        // Both S_OK (0) and S_FALSE (1) count as success, but a zero-size rectangle is still
        // reported as null.
        if ((result == 0 || result == 1) &&
            rectangle is { Width: > 0, Height: > 0 })
        {
            return rectangle;
        }

        return null;
    }

    /// <summary>
    /// Field order and types must match the native NOTIFYICONIDENTIFIER layout, so do not reorder
    /// them.
    /// </summary>
    private struct NOTIFYICONIDENTIFIER
    {
        public int cbSize;
        public IntPtr hWnd;
        public int uID;
        public Guid guidItem;
    }

    private struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
