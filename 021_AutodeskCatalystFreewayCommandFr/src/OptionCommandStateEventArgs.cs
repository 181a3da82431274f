using Autodesk.Catalyst.Freeway.FITag;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Behaviors;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;
using Autodesk.Catalyst.Freeway.Components.Utility;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.PlugIn;
using Autodesk.Catalyst.Freeway.FreewayResources;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Modifiers;
using Autodesk.Catalyst.Freeway.WPFControls.OverlayControls.OverlayControls_UIReference;
using Autodesk.Catalyst.Freeway.Models.Interfaces;
using Autodesk.Catalyst.Freeway.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Models;
using Autodesk.Catalyst.Freeway.Displays;
using Autodesk.Catalyst.Freeway.Requests;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Tells listeners which phase of an option change an event belongs to.
    /// </summary>
    public class OptionCommandStateEventArgs : CommandStateEventArgs
    {
        public ContextArgs mContextArg;

        public enum ContextArgs
        {
            Idle, OptionChanged, OptionRetained, PreOptionChange
        }

        public OptionCommandStateEventArgs(ContextArgs arg)
        {
            mContextArg = arg;
            // Only PreOptionChange turns off the preview trigger. Every other context keeps the
            // value from the base class.
            if (mContextArg == ContextArgs.PreOptionChange)
            {
                this.eventTriggersPreview = false;
            }
        }


    }
}
