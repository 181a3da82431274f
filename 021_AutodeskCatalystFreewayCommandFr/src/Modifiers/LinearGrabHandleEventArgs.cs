namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Event for the grab handle.
    /// </summary>
    internal class LinearGrabHandleEventArgs : ModifierComponentEventArgs
    {
        /// <summary>
        /// Event context for LinearGrabHandleEventArgs events.
        /// </summary>
        public enum LinearArgContext
        {
            /// <summary>
            /// Values are explicit so the numeric meaning stays fixed if members are reordered.
            /// </summary>
            Actived = 0,
            Deactived = 1,
        }

        public LinearArgContext mLinearArgContext;


        /// <summary>
        /// Constructor with both contexts.
        /// </summary>
        /// <param name="argContext">Event context.</param>
        /// <param name="linearArgContext">Linear grab handle context.</param>
        public LinearGrabHandleEventArgs(ArgContext argContext, LinearArgContext linearArgContext)
            : base(argContext)

        {
            // The general context goes to the base class; this field adds only whether the handle
            // is active.
            mLinearArgContext = linearArgContext;
        }
    }
}
