// Stand-in for the platform's command names.
namespace Autodesk.Catalyst.Components.Interfaces.Names
{
    public static partial class Commands
    {
        public const string CommandActiveWindow = "CommandActiveWindow";

        public const string CommandSelect = "CommandSelect";
    }

    public static partial class Settings
    {
        public static class RenderingSettings
        {
            public const string UniqueIdentifier = "Catalyst-Settings-RenderingStyle";
            public const string UniqueIdentifierOld = "Catalyst-Settings-Rendering";
        }
    }

    public static partial class ActionTypes
    {
        public static class ComponentInstanceOccurrence
        {
            public const string ChangeTransformationActionType = "Catalyst-ActionType-ComponentInstanceOccurrence-ChangeTransformation";
        }
    }

    public static partial class ObjectIdClass
    {
        /// <summary>The class of object identifiers bodies are drawn with.</summary>
        public static readonly System.Guid Bodies = System.Guid.Empty;
    }
}
