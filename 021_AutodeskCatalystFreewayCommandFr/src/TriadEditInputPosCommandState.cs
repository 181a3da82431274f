using System.Drawing;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Modifiers;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Args for the triad edit input position command state event handler.
    /// </summary>
    public class TriadEditInputPosCommandStateEventArgs : CommandStateEventArgs
    {
        public enum TriadEditInputPosState
        {
            MoveDistanceValueChanged,
        }

        public TriadEditInputPosState mTriadEditInputPosState;

        /// <summary>
        /// The distance typed, and the triad axis it moves along.
        /// </summary>
        public double mOffset;
        public int mWhichAxisOffset;

        public TriadEditInputPosCommandStateEventArgs(TriadEditInputPosState state, double offset, int whichAxisOffset)
        {
            mTriadEditInputPosState = state;
            mOffset = offset;
            mWhichAxisOffset = whichAxisOffset;
        }
    }

    /// <summary>
    /// Takes a move distance along a triad axis, typed in an input box on the HUD beside the
    /// triad.
    /// </summary>
    public class TriadEditInputPosCommandState : InputPositionCommandState
    {
        private int mWhichAxisOffset;

        public TriadEditInputPosCommandState(Application app, FreewayCmdInteractor interactor, HUDController hudController)
            : base(app, interactor)
        {
            mPositionControl = new PositionControl(hudController, false, this, UnitType.Distance, "");
        }

        public void Show(Point screenPoint)
        {
            mPositionControl.Show(screenPoint, 0.0);
        }

        public void Hide()
        {
            mPositionControl.Hide();
        }

        public override bool ValidateEditValue(double value, PositionControl control)
        {
            return false;
        }

        public override void EditValueChanged(double value, PositionControl control)
        {
            FireCommandStateEvent(new TriadEditInputPosCommandStateEventArgs(TriadEditInputPosCommandStateEventArgs.TriadEditInputPosState.MoveDistanceValueChanged, value, mWhichAxisOffset));
        }

        public override void EditValueCommit(double value, PositionControl control)
        {
            EditValueChanged(value, control);
        }
    }
}
