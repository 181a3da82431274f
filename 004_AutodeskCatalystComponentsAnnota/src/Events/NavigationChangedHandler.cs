namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// Handles a change of the navigation: what changed is in the arguments.
    /// </summary>
    public delegate void NavigationChangedHandler(object sender, NavigationChangedEventsAgrs e);
}
