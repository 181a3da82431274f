using System.Drawing;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Modifiers;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Args for the percentage position command state event handler.
    /// </summary>
    public class PercentagePosCommandStateEventArgs : CommandStateEventArgs
    {
        public enum PercentagePosState
        {
            ValueChanged,
            ValueCommit,
        }

        public PercentagePosState mPercentagePosState;

        /// <summary>
        /// The percentage typed.
        /// </summary>
        public double mPercent;

        public PercentagePosCommandStateEventArgs(PercentagePosState state, double percent)
        {
            mPercentagePosState = state;
            mPercent = percent;
        }
    }

    /// <summary>
    /// Takes a position along a curve as a percentage typed in an input box on the HUD, shown
    /// beside the point being placed.
    /// </summary>
    public class PercentagePosCommandState : InputPositionCommandState
    {
        public PercentagePosCommandState(Application app, FreewayCmdInteractor interactor, HUDController hudController)
            : base(app, interactor)
        {
            mPositionControl = new PositionControl(hudController, false, this, UnitType.Default, "%");
        }

        public void Show(Point screenPoint, double percent)
        {
            mPositionControl.Show(screenPoint, percent);
        }

        public void Hide()
        {
            mPositionControl.Hide();
        }

        /// <summary>
        /// A percentage outside 0 to 100 cannot be taken.
        /// </summary>
        public override bool ValidateEditValue(double value, PositionControl control)
        {
            return value < 0.0 || value > 100.0;
        }

        public override void EditValueChanged(double value, PositionControl control)
        {
            FireCommandStateEvent(new PercentagePosCommandStateEventArgs(PercentagePosCommandStateEventArgs.PercentagePosState.ValueChanged, value));
        }

        public override void EditValueCommit(double value, PositionControl control)
        {
            FireCommandStateEvent(new PercentagePosCommandStateEventArgs(PercentagePosCommandStateEventArgs.PercentagePosState.ValueCommit, value));
        }
    }
}
