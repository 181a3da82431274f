namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// To accomodate data needed to know what glyph sent symmetry changed event.
    /// </summary>
    public class SymmetryCommandEventArgs : CommandStateEventArgs
    {
        bool mSymmetric = false;

        internal SymmetryCommandEventArgs(bool symmetric)
            : base()
        {
            // Carries the new state after the toggle, not the state before it.
            mSymmetric = symmetric;
        }

        /// <summary>
        /// Gets the Symmetric request.
        /// </summary>
        public bool Symmetric
        {
            get{ return mSymmetric; }
        }
    }
}
