namespace Autodesk.Catalyst.Freeway.CommandFramework
{
     ///<summary>
    /// This class is to hold the event parameters passed to event handler
    /// when the check can sate is changed
    ///</summary>
    public class CheckboxCommandStateEventArgs :CommandStateEventArgs
    {
        /// <summary>
        /// the item that is being selected as the result of this change
        /// </summary>
        public CheckboxCommandStateEventArgs.ContextArgs mContextArg;

        /// <summary>
        /// The context says whether every item was selected, every item cleared, or a single item
        /// changed.
        /// </summary>
        public CheckboxCommandStateEventArgs(ContextArgs arg) {
            mContextArg = arg;
        }
        public enum ContextArgs {Idle, SelectedAll, UnSelectedAll, ItemChanged};
    }
}
