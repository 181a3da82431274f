namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// To accomodate data needed to know what pattern occurrence glyph was clicked.
    /// </summary>
    public class SuppressPatternInstanceCommandEventArgs : CommandStateEventArgs
    {
        /// <summary>
        /// Defaults mean no occurrence and no suppression until the constructor sets them.
        /// </summary>
        private bool mbCanSuppress = false;
        private int mOccurrenceID = -1;

        internal SuppressPatternInstanceCommandEventArgs(int OccurrenceID, bool bCanSuppress)
            : base()
        {
            mbCanSuppress = bCanSuppress;
            mOccurrenceID = OccurrenceID;
        }


        /// <summary>
        /// if this pattern instance can be suppressed
        /// </summary>
        public bool CanSuppress
        {
            get { return mbCanSuppress; }
        }

        /// <summary>
        /// current clicked instance of occurrence
        /// </summary>
        public int OccurrenceID
        {
            get { return mOccurrenceID; }
        }
    }
}
