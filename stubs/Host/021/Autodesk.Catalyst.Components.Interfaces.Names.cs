// Stand-in for the platform's names (Autodesk.Catalyst.Components.Interfaces.Names), those the command
// framework (021) reads: the select command and the class of bodies. Not the real API.
namespace Autodesk.Catalyst.Components.Interfaces.Names
{
    public static partial class Commands
    {
        public const string CommandSelect = "CommandSelect";
    }

    public static partial class ObjectIdClass
    {
        /// <summary>The class of object identifiers bodies are drawn with.</summary>
        public static readonly System.Guid Bodies = System.Guid.Empty;
    }
}
