using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    // Event notification for an AliasCurveNetworkCommandState
    public class AliasCurveNetworkCommandStateEventArgs : CommandStateEventArgs
    {
        // Constructor with the tag id of the selected edge
        public AliasCurveNetworkCommandStateEventArgs(TagIdType edgeId) { EdgeId = edgeId; }

        // The tag id of the selected edge
        public TagIdType EdgeId { get { return mEdgeId; } set { mEdgeId = value; } }

        // Data members
        private TagIdType mEdgeId;
    }

    // A command state that provides light user interaction for editing an alias curve network
    public class AliasCurveNetworkCommandState : FreewayCommandState, IInvokesModifier
    {
        private bool mbModifierHidden;
        /// <summary>
        /// bSelectableCurveHandle is only read when SetDataForModifier creates the modifier. Until
        /// that call there is no modifier, so every method below that needs one does nothing or
        /// returns false/null.
        /// </summary>
        public AliasCurveNetworkCommandState(Application app, FreewayCmdInteractor interactor, bool bSelectableCurveHandle= true) : base(app, interactor)
        {
            mbSelectableCurveHandle = bSelectableCurveHandle;
        }

        // AcceptEvents is true by default, can set false to suppress events.
        public bool AcceptEvents { get { return mbAcceptEvents; } set { mbAcceptEvents = value; } }

        // Transform matrix of the host body
        public Matrix3d XformMatrix { get { return mXformMat; } set { mXformMat = value; } }

        // return whether the modifer contains any valid curveHandles
        public bool IsModiferReady(){ return ((mModifier != null) && (mModifier.NumPointManipulators > 0)); }

        // Create the spcified curve handles.
        public void CreateCurveHandles(object[] edgeIds) { }

        // Create the specified curve handle
        public void CreateCurveHandle(TagIdType edgeId) { }

        // Query whether a curve handle with the specified edge id exists
        public bool CurveHandleExists(TagIdType edgeId)
        {
            // A null edgeId or a modifier with no handles both give false.
            if (!IsModiferReady()) { return false; }

            if (edgeId != null)
            {
                AliasCurveHandle endPt = mModifier.GetManipulatorFromTag(edgeId);
                if (endPt != null)
                {
                    return true;
                }               
            }
            return false;
        }

        // Return the specified curve handle with the specified index
        public AliasCurveHandle GetCurveHandle(TagIdType edgeId)
        {
            if (!IsModiferReady()) { return null; }

            if (edgeId != null)
            {
                return mModifier.GetManipulatorFromTag(edgeId); ;
            }
            return null;
        }

        // Add curveHandles by a list of edges
        public void AddCurveHandle(List<TagIdType> edgeIds)
        {
            if (mModifier != null)
            {
                mModifier.AddCurveHandle(edgeIds);

                // Only enables the modifier and never disables it, so an empty list leaves it as
                // it was.
                if (mModifier.NumPointManipulators > 0 && (mModifier.Enabled==false)){
                    mModifier.Enabled = true;
                }
            }
        }

        // Add a curveHandle by a edge
        public void AddCurveHandle(TagIdType edgeId)
        {
            if (mModifier != null)
            {
                List<TagIdType> edgeIds = new List<TagIdType>();
                // Handles are added for every edge GetG2ContinuousEdges gathers for edgeId, not
                // for edgeId alone.
                FIAliasUtility.GetG2ContinuousEdges(edgeId, ref edgeIds);

                mModifier.AddCurveHandle(edgeIds);

                if (mModifier.NumPointManipulators > 0 && (mModifier.Enabled == false))
                {
                    mModifier.Enabled = true;
                }
            }
        }

        // Remove the specified curve handle
        public void RemoveCurveHandle(TagIdType edgeId)
        {
            if (mModifier != null)
            {
                mModifier.RemoveHandle(edgeId);
            }
        }

        // Remove all curveHandles
        public void RemoveAllCurveHandles(bool endModifier)
        {
            if (mModifier != null)
            {
                // true also removes the modifier from the document and detaches its events, so
                // handles can only come back after SetDataForModifier builds a new modifier. false
                // keeps the modifier.
                if (endModifier)
                {
                    EndModifier();
                }
                else
                {
                    mModifier.RemoveAllHandles();
                }
            }
        }

        // UpateNetwork
        public void UpdateAllCurveHandles()
        {
            if (mModifier != null)
            {
                mModifier.UpdateGraphics();
            }
        }

        // Reset EndPts' lockStatus
        public void ResetCurveHandleLockStatus()
        {
            if (mModifier != null)
            {
                mModifier.ResetLockStatus();
            }
        }

        //Set whether in preselect mode
        public void SetInPreSelectMode(bool flag)
        {
            if (mModifier != null)
            {
                mModifier.InPreSelectMode = flag;
            }
        }

        // Set the lock state of the specified curveHandle
        public void SetCurveHandleStatus(TagIdType edgeId, AliasCurveHandleStatus status, bool flag)
        {
            if (edgeId == null) {  return; }

            if (mModifier == null) { return; }
            AliasCurveHandle curveHandle = mModifier.GetManipulatorFromTag(edgeId);
            // With no handle for the edge yet, handles are added for its G2-continuous edges and
            // the lookup is retried. If there is still no handle, the call is dropped.
            if (curveHandle == null) {

                List<TagIdType> edgeIds = new List<TagIdType>();
                FIAliasUtility.GetG2ContinuousEdges(edgeId, ref edgeIds);
                AddCurveHandle(edgeIds);

                curveHandle = mModifier.GetManipulatorFromTag(edgeId);
                if (curveHandle == null) {  return; }
            }

            switch (status)
            {
                case AliasCurveHandleStatus.Locked:
                    curveHandle.Holded = true;  curveHandle.Locked = flag;
                    break;
                case AliasCurveHandleStatus.Unlocked:
                    curveHandle.Holded = true;  curveHandle.Locked = flag;
                    break;
                // The flag is not used for selection.
                case AliasCurveHandleStatus.Selected:
                    mModifier.UpdateSelectedItem(edgeId);
                    break;
            } 
        }

        // Set the modifier's default display style
        public void SetModifierDefaultStyle(Color color, float weight)
        {
            if (mModifier == null) { return; }

            mModifier.DefaultColor = color;
            mModifier.LineWeight = weight;
        }

        // Set the modifier's highlighted display style
        public void SetModifierHighlightStyle(Color color, float weight)
        {
            if (mModifier == null) { return; }

            mModifier.HighlightColor = color;
            mModifier.HighlightWeight  = weight;
        }

        // Set the modifier's locked display style
        public void SetModifierLockStyle(Color color, float weight)
        {
            if (mModifier == null) { return; }

            mModifier.LockedColor = color;
            // The lock and unlock styles share HoldedWeight, so whichever of these two setters
            // runs last decides the weight.
            mModifier.HoldedWeight = weight;
        }

        // Set the modifier's unlocked display style
        public void SetModifierUnlockStyle(Color color, float weight)
        {
            if (mModifier == null) { return; }

            mModifier.UnlockedColor = color;
            mModifier.HoldedWeight = weight;
        }
        // Set the modifier's selected display style
        public void SetModifierSelectedStyle(Color color, float weight)
        {
            if (mModifier == null) { return; }

            mModifier.SelectedColor = color;
            mModifier.SelectedWeight = weight;
        }

        // Set the specified curveHandle's  display style
        public void OverrideCurveHandleDefaultColor(TagIdType edgeId, Color color)
        {
            if (mModifier == null) { return; }

            AliasCurveHandle endPt = mModifier.GetManipulatorFromTag(edgeId);
            if (endPt == null) { return; }

            endPt.OverrideColor = color;
            // The override colour only takes effect while CanOverrideDefaultColor is true.
            endPt.CanOverrideDefaultColor = true;
        }

        // Set the specified curveHandle's  display style
        public void OverrideCurveHandleDefaultWeight(TagIdType edgeId, float weight)
        {
            if (mModifier == null) { return; }

            AliasCurveHandle endPt = mModifier.GetManipulatorFromTag(edgeId);
            if (endPt == null) { return; }

            endPt.OverrideWeight = weight;
            endPt.CanOverrideDefaultWeight = true;
        }

        //Cancel the specified curveHandle's  override display style
        public void CancelCurveHandleOverrideStyle(TagIdType edgeId)
        {
            if (mModifier == null) { return; }

            AliasCurveHandle endPt = mModifier.GetManipulatorFromTag(edgeId);
            if (endPt == null) { return; }

            // Only the flags are cleared. The stored override colour and weight stay and come back
            // into use if the flags are set again.
            endPt.CanOverrideDefaultColor = false;
            endPt.CanOverrideDefaultWeight = false;
        }

        //Set CurveNetController
        public void SetCurveNetController(FICurveNetController controller)
        {
            if (mModifier != null)
            {
                mModifier.CurveNetController = controller;
            }
        }

        // Suspend the modifier
        private void SuspendModifier()
        {
            if (mModifier == null) { return; }

            mModifier.Enabled = false;

            // Visualization is removed only when handles exist, matching ResumeModifier, which
            // adds it back only when handles exist.
            if (mModifier.NumPointManipulators > 0)
            {
                mModifier.RemoveVisualization();
            }
        }

        // Resume the modifier if any curve handles exists.
        private void ResumeModifier()
        {
            // A modifier with no handles stays disabled on resume.
            if (mModifier == null || mModifier.NumPointManipulators == 0) { return; }

            mModifier.Enabled = true;
            mModifier.AddVisualization();
            mModifier.UpdateGraphics();
        }

        // Resume the modifier when resuming the command state.
        internal override void Activate(bool resuming)
        {
            // A resume with no earlier hiding deactivation returns before base.Activate.
            if (resuming)
            {
                //if modifier was not hidden by a deactivation, skip the resume.
                if (mbModifierHidden == false ) { return; }
                ResumeModifier();
            }
            base.Activate(resuming);
        }

        //Suspend or end modifier according to temporary(true or false) while deactivating.
        internal override void Deactivate(bool temporary)
        {
            if (temporary)
            {
                SuspendModifier();
            }
            else
            {
                EndModifier();
            }
            // Read before base.Deactivate runs. It records whether the state was active when it
            // was hidden, which Activate checks on resume.
            if (mActive == true)
                mbModifierHidden = true;
            else
                mbModifierHidden = false;
            base.Deactivate(temporary);
        }

        //Activate or deactivate the given curve handle
        public void ActivateCurveHandle(TagIdType edgeId, bool bActive)
        {
            if (mModifier == null) { return; }

            AliasCurveHandle handle = mModifier.GetManipulatorFromTag(edgeId);
            if (handle != null)  {  handle.Active = bActive;  }
        }

        // Reset all the CurveHanldesStyle
        public void ResetCurveHandlersStyle() {
            if (mModifier == null) { return; }

            ModifierComponents modifierCompnents = mModifier.ModifierComponents;

            // Clears the overrides on every handle component and leaves other component types
            // alone, then redraws once at the end.
            foreach (FreewayModifierComponent component in modifierCompnents) {
                AliasCurveHandle handle = component as AliasCurveHandle;
                if (handle != null) {
                    handle.CanOverrideDefaultColor = false;
                    handle.CanOverrideDefaultWeight = false;
                }
            }

            UpdateAllCurveHandles();
        }

        // Create or update all the CurveHandles by body
        public void CreateCurveHandlesByBody(Body body)
        {
            if( body == null || mModifier == null){ return; }

            // Clear all existing handles first
            RemoveAllCurveHandles(false);
            mModifier.CreateCurveNetwork(mModifier.Document as FreewayDocument,body);
        }

        // Internal notification that a curve is changed
        public void OnCurveChanged(TagIdType edgeId)
        {
            // Handles are added only when the modifier reports edgeId as not yet modified.
            if((mModifier != null) && (mModifier.Modified(edgeId) == false))
            {
                AddCurveHandle(edgeId);
                mModifier.Modified(edgeId);
            }
        }

        // Reset the network dirty state when the host body is commited
        public void OnBodyUpdated()
        {
            if (mModifier != null)
            {
                mModifier.ResetDirtyState();
            }
        }

        // End the modifier
        protected void EndModifier()
        {
            if (mModifier == null) { return; }

            // Deactivated and disabled before it leaves the document's modifier list. The handler
            // is detached so no further events arrive here. Nulling the field makes later calls
            // no-ops until SetDataForModifier creates a new modifier.
            mModifier.Active = false;
            mModifier.Enabled = false;

            mFwInteractor.Document.Modifiers.Remove(mModifier);
            mModifier.OnModifierEvent -= OnModifierEvent;
            mModifier = null;
        }

        public void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {
            // With AcceptEvents false, events are dropped, not queued. Only curve-network event
            // args are forwarded.
            if (!AcceptEvents) return;

            AliasCurveNetworkModifierEventArgs edgeEventArgs = modifierEventArgs as AliasCurveNetworkModifierEventArgs;
            if (edgeEventArgs != null) FireCommandStateEvent(new AliasCurveNetworkCommandStateEventArgs(edgeEventArgs.EdgeId));
        }

        // Set the data to the modifier.
        public void SetDataForModifier(DataForModifier dataForModifier)
        {
            FreewayDocument document = mFwInteractor.Document as FreewayDocument;

            if (mModifier == null)
            {
                // On the first call dataForModifier must be a DataForAliasCurveNetworkModifier,
                // because its Body is read without a null check.
                DataForAliasCurveNetworkModifier aliasCurveNetworkModifier = dataForModifier as DataForAliasCurveNetworkModifier;
                mModifier = new AliasCurveNetworkModifier(document, aliasCurveNetworkModifier.Body, aliasCurveNetworkModifier.BuildScaffoldOnCreateModifier, mbSelectableCurveHandle);
                mModifier.OnModifierEvent += OnModifierEvent;

                mFwInteractor.Document.Modifiers.Add(mModifier);
            }

            // The transform is pushed before the data so the modifier has it when SetModiferData
            // runs.
            mModifier.XformMatrix = mXformMat;
            mModifier.SetModiferData(dataForModifier);
            if (mModifier.NumPointManipulators > 0)
            {
                mModifier.Enabled = true;
                mModifier.UpdateGraphics();
            }

            //Activate the command state if it has not activated yet.
            if (!mActive)
                Activate(false);
        }

        /// <summary>
        /// Always true. Assignments are ignored.
        /// </summary>
        public bool RetainSelectionOnModifierDragEnd { get { return true; } set { } }

        public void ActivateModifierComponent(string modCompId)
        {
            if (mModifier != null) { mModifier.ActivateModifierComponentByID(modCompId); }
        }

        #region Data Members

        private AliasCurveNetworkModifier mModifier;                // Curve network modifier
        private bool mbAcceptEvents = true;                         // If true, fires events to the AliasCurveNetCommandHandlers.

        private bool mbSelectableCurveHandle = true;                // The IsSelectable defult value of curveHandle.

        private Matrix3d mXformMat = Matrix3d.Identity;             // contains the final composite transform matrix that will be applied to the pick pts

        #endregion
    }
}
