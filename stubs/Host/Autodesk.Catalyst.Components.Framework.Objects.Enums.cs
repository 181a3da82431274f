// Stand-in for the platform's application objects' enums.
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public enum ThemeSetting
    {
        Light,
        Dark
    }
}
