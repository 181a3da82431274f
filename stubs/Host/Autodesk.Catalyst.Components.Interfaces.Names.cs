// Stand-in for the platform's command names.
namespace Autodesk.Catalyst.Components.Interfaces.Names
{
    public static partial class Commands
    {
        public const string CommandActiveWindow = "CommandActiveWindow";
    }
}
