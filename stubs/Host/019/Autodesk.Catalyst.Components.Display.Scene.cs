// Stand-in for the platform's scene values part 019 passes: how a node answers a pick; not the real API.
using System;

namespace Autodesk.Catalyst.Components.Display.Scene
{
    [Flags]
    public enum SelectionResult : byte
    {
        Transient = 1,
        NotCometSelectable = 2,
    }
}
