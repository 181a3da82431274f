// Stand-in for the platform's command registry, the part that part 019 adds: removing a command; not the real
// API.

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public partial class CommandCollection
    {
        public void Remove(string name) { mCommands.Remove(name); }
    }
}
