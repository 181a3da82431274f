
namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Class modifier events for radius modifier and circumference modifier.
    /// </summary>
    internal class DistanceModifierEvents : ModifierEventArgs
    {
        /// <summary>
        /// Event context for radius modifier events
        /// </summary>
        internal enum ArgContext
        {
            /// <summary>
            /// Values are explicit so the numeric meaning stays fixed if members are reordered.
            /// </summary>
            Idle = 0,
            DistanceChanging = 1,
            DistanceChangeEnd = 2,
            ModifierActived = 3,
        }

        internal ArgContext mContext;

        /// <summary>
        /// Constructor with context and sel info.
        /// </summary>
        /// <param name="context"> Event context.</param>
        /// <param name="sel">Snapped selection.</param>
        internal DistanceModifierEvents(ArgContext context, SnappedSelection sel)
        {
            // sel may be null; the circle modifier always passes null because it has no snapped
            // entity.
            mContext = context;
            mSnappedSelection = sel;
        }
    }
}
