using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;


namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// 
    /// <summary>
    /// Options behavior implementation for modifiers. Wrapping a modifier is made difficult by the well-known
    /// state changed pattern, where the type of modifier you create determines the resulting API.  
    /// Therefore, it will always pay off to give you Command a base interface modifier class
    /// that your options can then use to communicate with the modifier.  For this reason,
    /// it's useful to create a base class for your modifier, one that will be API-compatible
    /// with an option behavior.
    /// </summary>
    /// 
    public abstract class OptionModifierImplementation : OptionBehaviorImplementation, IInvokesModifier
    {
        /// <summary>
        /// This stays null until a derived class creates a modifier, and every lifecycle method
        /// here checks for null.
        /// </summary>
        protected FreewayModifier mModifier = null;


        #region Public methods


        /// 
        /// <summary>
        /// Adds an option to the available options.
        /// </summary>
        /// <param name="optionIdentifier">The option identifier.</param>
        /// 
        public void AddOption(string optionIdentifier)
        {
            // This makes the base's protected AddOption public for modifier options.
            base.AddOption(optionIdentifier);
        }

        #endregion

        #region IInvokesModifier Members


        public virtual void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {
        }


        public virtual void SetDataForModifier(DataForModifier dataForModifier)
        {
        }


        public bool RetainSelectionOnModifierDragEnd
        {
            get
            {
                return true;
            }

            set
            {
            }
        }


        public void ActivateModifierComponent(string modCompId)
        {
        }


        /// <summary>
        /// Disable, unregister, unsubscribe, then clear, in the same order the command state uses,
        /// so later calls do nothing.
        /// </summary>
        public virtual void EndModifier()
        {
            if (mModifier == null)
                return;
            
            mModifier.Enabled = false;
            mFwInteractor.Document.Modifiers.Remove(mModifier);
            mModifier.OnModifierEvent -= OnModifierEvent;
            mModifier = null;
        }


        /// <summary>
        /// This only disables the modifier and leaves its visualization in place; overrides must
        /// hide it themselves if that is needed.
        /// </summary>
        public virtual void SuspendModifier()
        {
            if (mModifier == null)
                return;

            mModifier.Enabled = false;
        }


        public virtual void ResumeModifier()
        {
            if (mModifier == null)
                return;

            mModifier.Enabled = true;
        }

        #endregion
    }
}
