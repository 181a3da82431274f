// Stand-in for the platform's application objects' enums.
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public enum ThemeSetting
    {
        Light,
        Dark
    }

    [System.Flags]
    public enum AdornerFlags
    {
        None = 0,
        ExcludeFromComposeFlag = 1,
    }
}
