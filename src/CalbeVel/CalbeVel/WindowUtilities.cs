/*
 * Computes the top-left point for a popup window beside the taskbar, near the tray icon.
 * GetIdealTrayWindowPosition reads the taskbar's edge and area. It derives a scale by comparing
 * that area with the primary screen's logical size, and converts the icon centre and the area by
 * that scale. It then places the window according to the edge and clamps it inside the area. The
 * result is in the same scaled units as windowWidth and windowHeight, which are subtracted from
 * the converted values.
 */
using Microsoft.Extensions.Logging;
using NotifyIconWpf;
using NotifyIconWpf.Interop;
using System.Drawing;
using System.Windows;
using Point = System.Drawing.Point;

namespace CalbeVel;

public static class WindowUtilities
{
    /// <summary>
    /// Gap in scaled units between the window and the work area corner, used only for bottom
    /// placement on Windows 11.
    /// </summary>
    private const int Margin = 12;

    /// <summary>
    /// Windows 11 still reports major version 10, so a build number of 22000 or later is what tells
    /// it apart.
    /// </summary>
    private static bool IsWindows11()
    {
        Version version = Environment.OSVersion.Version;
        return version.Major == 10 && version.Build >= 22000;
    }

    public static Point GetIdealTrayWindowPosition(this TaskbarIcon taskbarIcon
        , int windowWidth
        , int windowHeight
        , ILogger logger)
    {
        _ = TrayInfo.GetTrayLocation();

        AppBarInfo taskBarInfo = new();

        // An empty area gives no edge or size to place against, so the caller gets (0,0).
        if (taskBarInfo.WorkArea.IsEmpty)
        {
            return Point.Empty;
        }

        double taskBarDpiScale = GetTaskBarDpiScale(taskBarInfo, windowWidth, windowHeight, logger);

        // Stays at (0,0) when the icon rectangle is unavailable, and the clamps below then pull
        // the window toward the work area's left or top edge.
        NotifyIconWpf.Interop.Point trayLocationDeviceCoordinates = default;

        Rectangle? icoLocation = taskbarIcon.GetNotifyIconRect();
        if (icoLocation.HasValue)
        {
            // Centre of the icon in device pixels: left 1700 and width 24 give X 1712, which
            // becomes 1141 at scale 1.5.
            trayLocationDeviceCoordinates.X = icoLocation.Value.Left + icoLocation.Value.Width / 2;
            trayLocationDeviceCoordinates.Y = icoLocation.Value.Top + icoLocation.Value.Height / 2;
            trayLocationDeviceCoordinates = GetDeviceCoordinates(trayLocationDeviceCoordinates, taskBarDpiScale);
        }

        int windowLeft;
        int windowTop;

        // Converting the area by the same scale as the icon keeps both in the units the window
        // size is given in.
        Rectangle workArea = ConvertAreaCoordinates(taskBarInfo.WorkArea, taskBarDpiScale);

        switch (taskBarInfo.Edge)
        {
            case AppBarInfo.ScreenEdge.Bottom:
            default:
                // On Windows 11 the window goes to the bottom-right corner, offset by Margin, and
                // does not follow the icon.
                if (IsWindows11())
                {
                    windowLeft = workArea.Right - windowWidth - Margin;
                    windowTop = workArea.Bottom - windowHeight - (int)(taskBarInfo.WorkArea.Height / taskBarDpiScale) - Margin;
                }
                else
                {
                    // Centres the window on the icon, then clamps it inside the work area. For
                    // example, X 1141 and width 300 give 991. With a right edge of 1280, the sum
                    // 1291 overflows, so left becomes 980.
                    windowLeft = trayLocationDeviceCoordinates.X - windowWidth / 2;
                    windowTop = workArea.Bottom - windowHeight - (int)(taskBarInfo.WorkArea.Height / taskBarDpiScale) - 1;
                    if (windowLeft + windowWidth > workArea.Right)
                    {
                        windowLeft = workArea.Right - windowWidth;
                    }
                    else if (windowLeft < workArea.Left)
                    {
                        windowLeft = workArea.Left;
                    }
                }
                break;

            case AppBarInfo.ScreenEdge.Top:
                windowLeft = trayLocationDeviceCoordinates.X - windowWidth / 2;
                // Starts one unit below the scaled height of the taskbar area, then centres
                // horizontally on the icon with the same clamping.
                windowTop = (int)(taskBarInfo.WorkArea.Height / taskBarDpiScale) + 1;
                if (windowLeft + windowWidth > workArea.Right)
                {
                    windowLeft = workArea.Right - windowWidth;
                }
                else if (windowLeft < workArea.Left)
                {
                    windowLeft = workArea.Left;
                }
                break;

            case AppBarInfo.ScreenEdge.Right:
                // Sits left of the scaled taskbar width with a one-unit gap, and the vertical
                // centring on the icon is clamped to the area.
                windowLeft = workArea.Right - windowWidth - (int)(taskBarInfo.WorkArea.Width / taskBarDpiScale) - 1;
                windowTop = trayLocationDeviceCoordinates.Y - windowHeight / 2;
                if (windowTop < workArea.Top)
                {
                    windowTop = workArea.Top;
                }
                else if (windowTop + windowHeight > workArea.Bottom)
                {
                    windowTop = workArea.Bottom - windowHeight;
                }
                break;

            case AppBarInfo.ScreenEdge.Left:
                // Mirrors the right-edge case, starting one unit past the scaled taskbar width.
                windowLeft = (int)(taskBarInfo.WorkArea.Width / taskBarDpiScale) + 1;
                windowTop = trayLocationDeviceCoordinates.Y - windowHeight / 2;
                if (windowTop < workArea.Top)
                {
                    windowTop = workArea.Top;
                }
                else if (windowTop + windowHeight > workArea.Bottom)
                {
                    windowTop = workArea.Bottom - windowHeight;
                }
                break;
        }

        return new Point(windowLeft, windowTop);
    }

    /// <summary>
    /// Convert physical (device) coordinates to resolution independent (logical) coordinates.
    /// </summary>
    /// <param name="point">The physical coordinates to convert.</param>
    /// <returns>The converted logical coordinates.</returns>
    private static NotifyIconWpf.Interop.Point GetDeviceCoordinates(NotifyIconWpf.Interop.Point point, double dpiScale)
    {
        // Divides by the scale and truncates toward zero, so 1712 at scale 1.5 gives 1141.
        return new NotifyIconWpf.Interop.Point()
        {
            X = (int)(point.X / dpiScale),
            Y = (int)(point.Y / dpiScale)
        };
    }

    private static Rectangle ConvertAreaCoordinates(Rectangle rect, double dpiScale)
    {
        // Converts both corners rather than the width and height, so each edge gets the same
        // truncation as a converted point.
        NotifyIconWpf.Interop.Point leftTop = GetDeviceCoordinates(new NotifyIconWpf.Interop.Point() { X = rect.Left, Y = rect.Top }, dpiScale);
        NotifyIconWpf.Interop.Point rightBottom = GetDeviceCoordinates(new NotifyIconWpf.Interop.Point() { X = rect.Right, Y = rect.Bottom }, dpiScale);
        return new Rectangle(leftTop.X, leftTop.Y, rightBottom.X - leftTop.X, rightBottom.Y - leftTop.Y);
    }

    private static double GetTaskBarDpiScale(AppBarInfo taskBarInfo, int windowWidth, int windowHeight, ILogger logger)
    {
        int taskBarWidth = taskBarInfo.WorkArea.Width;
        int taskBarHeight = taskBarInfo.WorkArea.Height;

        logger.LogInformation($"taskBarWidth {taskBarWidth} taskBarHeight {taskBarHeight}");

        double screenWidth = SystemParameters.PrimaryScreenWidth;
        double screenHeight = SystemParameters.PrimaryScreenHeight;

        logger.LogInformation($"screenWidth {screenWidth} screenHeight {screenHeight}");

        // Compares the longer side of the taskbar area with the matching logical screen size. For
        // example, 2880 device pixels wide against 1920 logical gives a scale of 1.5.
        double taskBarDpiScale = taskBarWidth > taskBarHeight ? taskBarWidth / screenWidth : taskBarHeight / screenHeight;

        logger.LogInformation($"TaskBar dpi scale {taskBarDpiScale}");

        return taskBarDpiScale;
    }
}
