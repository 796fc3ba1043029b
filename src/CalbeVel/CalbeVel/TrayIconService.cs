/*
 * Holds the tray icon, null until SetTaskBar stores one.
 */
using NotifyIconWpf;

namespace CalbeVel;

public class TrayIconService
{
    public TaskbarIcon? Taskbar { get; private set; }

    public void SetTaskBar(TaskbarIcon taskbar)
    {
        this.Taskbar = taskbar;
    }
}
