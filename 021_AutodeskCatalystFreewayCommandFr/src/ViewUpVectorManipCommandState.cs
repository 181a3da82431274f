using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
	/// <see cref="CommandStateEventArgs"/> raised by <see cref="ViewUpVectorManipCommandState"/>.
	/// </summary>
	public class ViewUpVectorManipCommandStateEventArgs : CommandStateEventArgs
	{
		/// <summary>
		/// Constructor for ViewUpVectorManipCommandStateEventArgs.
		/// </summary>
        public ViewUpVectorManipCommandStateEventArgs()
		{
		}
	}

    /// <summary>
	/// Command State for the ViewUpVectorManip. Will modify the up vector of a design camera.
	/// </summary>
	public class ViewUpVectorManipCommandState : FreewayCommandState, IInvokesModifier
	{
		private bool mDeactivatedByExternalCmd;
		//-------------------------------------------------------------------
		// publics
		//-------------------------------------------------------------------

		/// <summary>
		/// Constructor for ViewUpVectorManipCommandState.
		/// </summary>
        public ViewUpVectorManipCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application app, FreewayCmdInteractor interactor) :
            base(app, interactor)
        {
		}

		//---------------------------------------------------------------------
		// Modifier Data Dispatch
		//---------------------------------------------------------------------

		/// <summary>
		/// Sink for the events from the modifier.
		/// </summary>
        public void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
		{
            // Only ViewUpVectorModifierEventArgs are forwarded as a command state event; all other
            // modifier events are ignored.
            ViewUpVectorModifierEventArgs vuvmEvent = modifierEventArgs as ViewUpVectorModifierEventArgs;
            if (vuvmEvent != null)
            {
                FireCommandStateEvent(new ViewUpVectorManipCommandStateEventArgs());
            }
        }

        public void SetDataForModifier(DataForModifier dataForModifier)
        {
            // Data of any other type is ignored and leaves the state unchanged.
            DataForViewUpVectorModifier dataForViewUpVectorModifier = dataForModifier as DataForViewUpVectorModifier;
            if (dataForViewUpVectorModifier == null)
                return;

            FreewayDocument doc = mFwInteractor.Document as FreewayDocument;
            
            // The modifier is created, subscribed to and added to the document only once. Later
            // calls reuse it and only pass the new data.
            if (mModifier == null)
            {
                mModifier = new ViewUpVectorModifier(doc, dataForViewUpVectorModifier.Orgin, dataForViewUpVectorModifier.Direction, dataForViewUpVectorModifier.Context);
                mModifier.OnModifierEvent += new FreewayModifier.ModifierEventHandler(OnModifierEvent);
                
                // add it to the document
                mFwInteractor.Document.Modifiers.Add(mModifier);
            }
            
            mModifier.SetModiferData(dataForModifier);

            mModifier.UpdateGraphics();
            
            // Setting data activates the state as a fresh start if it is not already active.
            if(this.mActive==false)
                this.Activate(false);
        }

        public bool RetainSelectionOnModifierDragEnd
        {
            // Always true; the setter ignores its value.
            get { return true; }
            set { }
        }

        #region Modifier API

        public void ActivateModifierComponent(string modCompId)
        {
            if (mModifier != null)
            {
                mModifier.ActivateModifierComponentByID(modCompId);
            }
        }

        /// <summary>
        /// Method used to delete the modifier when the ViewUpVectorManipCommandState is deactivated.
        /// </summary>
        private void EndModifier()
        {
            // stop validating
            if (mModifier == null)
                return;

            // Disabled before it is removed from the document. Unsubscribing with a new delegate
            // works because delegates compare equal by target and method.
            mModifier.Enabled = false;

            mFwInteractor.Document.Modifiers.Remove(mModifier);
            
            mModifier.OnModifierEvent -= new FreewayModifier.ModifierEventHandler(OnModifierEvent);
            // Cleared so the next SetDataForModifier builds a new modifier.
            mModifier = null;
        }

        /// <summary>
        /// Method used to suspend (hide) the modifier when the ViewUpVectorManipCommandState is temporarily deactivated.
        /// </summary>
        private void SuspendModifier()
        {
            // stop validating
            if(mModifier==null)
                return;

            // Suspending keeps the modifier, its event subscription and its place in the document;
            // only its visuals are removed.
            mModifier.Enabled = false;
            mModifier.RemoveVisualization();
        }

        /// <summary>
        /// Method used to resume (show) the modifier when the ViewUpVectorManipCommandState is re-activated.
        /// </summary>
        private void ResumeModifier()
        {
            if (mModifier == null)
                return;

            // Brings back the visuals removed by SuspendModifier.
            mModifier.Enabled = true;
            mModifier.AddVisualization();
            mModifier.UpdateGraphics();
        }

        #endregion Modifier API

        internal override void Activate(bool resuming)
        {
            // deal with resuming from a temporary state
            if (resuming)
            {
                ResumeModifier();
                // When resuming, base.Activate runs only if the state was active at the time it
                // was deactivated.
                if (!this.mDeactivatedByExternalCmd)
                {
                    return;
                }
            }

            base.Activate(resuming);
        }

        internal override void Deactivate(bool temporary)
        {
            // delete the modifier
            if (!temporary)
            {
                EndModifier();
            }
            else
            {
                SuspendModifier();
            }
            
            // temporary deactivate
            if (mActive == true)
                mDeactivatedByExternalCmd = true;
            else
                mDeactivatedByExternalCmd = false;

            // The flag set above records mActive from before this call, which is why it is set
            // before base.Deactivate runs.
            base.Deactivate(temporary);
        }

        // members
        ViewUpVectorModifier mModifier;
	}
}
