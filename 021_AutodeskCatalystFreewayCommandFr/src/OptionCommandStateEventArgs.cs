/*
 * Event arguments for an options command state, recording which of four option contexts raised the
 * event.
 */
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.PlugIn;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Modifiers;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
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
            // A pre-change event clears eventTriggersPreview; every other context leaves the base
            // class value as it is.
            if (mContextArg == ContextArgs.PreOptionChange)
            {
                this.eventTriggersPreview = false;
            }
        }


    }
}
