using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Modifiers;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// A state that takes a position as a value typed on the HUD through a position control; the
    /// control hands the value for validation, while it is typed, and when it is committed.
    /// </summary>
    public abstract class InputPositionCommandState : FreewayCommandState
    {
        protected PositionControl mPositionControl;

        protected InputPositionCommandState(Application app, FreewayCmdInteractor cmdInteractor)
            : base(app, cmdInteractor)
        {
        }

        /// <summary>
        /// True when the value cannot be taken.
        /// </summary>
        public abstract bool ValidateEditValue(double value, PositionControl control);

        public abstract void EditValueChanged(double value, PositionControl control);

        public abstract void EditValueCommit(double value, PositionControl control);

        /// <summary>
        /// The control works on the HUD of another interactor from now on.
        /// </summary>
        public void ResetHUDController(HUDController controller)
        {
            if (mPositionControl != null)
                mPositionControl.HudController = controller;
        }
    }
}
