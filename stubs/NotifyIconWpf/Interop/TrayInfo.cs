// Stands in for the NotifyIconWpf library, which no package registry serves; it holds only what CalbeVel calls.
namespace NotifyIconWpf.Interop;

public static class TrayInfo
{
    /// <summary>
    /// The notification area's point: the far end of the taskbar, where Windows puts it.
    /// </summary>
    public static Point GetTrayLocation()
    {
        System.Drawing.Rectangle taskBar = new AppBarInfo().WorkArea;
        // Ignores Edge, unlike the library.
        return new Point() { X = taskBar.Right, Y = taskBar.Bottom };
    }
}
