// Stand-in for the platform's event contracts: when an event context fires relative to its action.
namespace Autodesk.Catalyst.Components.Interfaces.Framework.Events
{
    public enum EventContextTiming
    {
        Before,
        After
    }
}
