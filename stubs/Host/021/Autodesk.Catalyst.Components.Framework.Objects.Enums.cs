// Stand-in for the platform's framework enums (Autodesk.Catalyst.Components.Framework.Objects) that the
// command framework (021) reads. Not the real API.
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    [System.Flags]
    public enum AdornerFlags
    {
        None = 0,
        ExcludeFromComposeFlag = 1,
    }
}
