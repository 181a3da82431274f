using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    ///  
    /// <summary>
    /// Option behavior interface that implements a ribbon UI representation with an (active) icon, supports having ribbon text,
    /// has a ribbon group that the command will be attached to, and also allows the ribbon page group to be added or removed.
    /// Ribbon controls are instances of the Controls class which implement the command pattern for loose coupling with the
    /// ribbon controls themselves.  They are instantiated by a given instance of the ControlDefinitions class.
    /// </summary>
    ///  
    public interface IImplementsRibbonUIRepresentation
    {
        // Ribbon Icon section
        Icon ControlIcon { set; }

        // Ribbon Text section.
        string ControlText { set; }

        // Group related methods
        string ControlRibbonGroupName { get; set; }

        /// <summary>
        /// This may reuse an existing group on the page rather than always creating a new one.
        /// </summary>
        void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage);

        void UpdateRibbonControl();
    }
}
