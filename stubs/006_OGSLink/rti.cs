// Stand-in for the C++ runtime type information: empty native shapes, used only through pointers and byte offsets.

namespace rti
{
    public struct yc { }
    public struct zw { }
}
