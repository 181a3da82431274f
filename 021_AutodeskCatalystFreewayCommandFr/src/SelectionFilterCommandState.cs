using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// The selection filter group the interactor adds to the page of a command that selects.
    /// </summary>
    internal class SelectionFilterCommandState : CheckboxGroupCommandState
    {
        internal SelectionFilterCommandState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
        }
    }
}
