// Stands in for the NotifyIconWpf library, which no package registry serves; it holds only what CalbeVel calls.
namespace NotifyIconWpf.Interop;

public struct Point
{
    public int X;
    public int Y;
}
