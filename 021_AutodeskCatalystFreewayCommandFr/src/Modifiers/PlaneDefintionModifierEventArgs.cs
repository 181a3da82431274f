/*
 * Carries the state of a plane-definition modifier as event arguments. The constructor stores one
 * ArgContext value, and handlers read the field to tell which phase of a point or orientation
 * change occurred.
 */
namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    internal class PlaneDefintionModifierEventArgs : ModifierEventArgs
    {
        #region Constructors
        internal PlaneDefintionModifierEventArgs(ArgContext context)
        {
            mArgContext = context;
        }
        #endregion

        #region member Variables
        internal ArgContext mArgContext;
        #endregion

        /// <summary>
        /// Idle, then a Changing/End pair for the point on the plane and a Changing/Changed pair
        /// for the orientation.
        /// </summary>
        internal enum ArgContext
        {
            Idle,
            PointOnPlaneChanging,
            PointOnPlaneChangeEnd,
            PlaneOrientationChanging,
            PlaneOrientationChanged
        }
    }
}
