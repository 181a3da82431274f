/*
 * Selection command state for picking a plane, backed by one PlaneSelectionModifier created on the
 * first SetDataForModifier call. Plane events from the modifier are re-raised as command state
 * events carrying the plane index. Completion is governed by the SelectionSatisfied flag, which is
 * set from outside, and each change to it notifies the selection pill. RemoveAllPlaneHandles
 * either clears the handles or tears down the modifier so new data can be applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;

using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Selectionmodes;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Payload carrying the plane index reported by the modifier.
    /// </summary>
    public class PlaneSelectionCommandStateEventArgs : CommandStateEventArgs
    {
        #region Constructor

        public PlaneSelectionCommandStateEventArgs(int id)
        {
            mIndex = id;
        }

        #endregion

        #region public properties

        public int Index
        {
            get { return mIndex; }
            set { mIndex = value; }
        }
        #endregion

        #region private data

        int mIndex;

        #endregion
    }

    public class PlaneSelectionCommandState : GlyphableSelectionCommandStateRbC
    {

        #region Constructor and Destructor

        public PlaneSelectionCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application app,
                                          FreewayCmdInteractor interactor)
            : base(app, interactor, "Select Plane", true)
        { }

        #endregion

        #region pubic properties

        /// <summary>
        /// Only a real change notifies the selection pill, and only when both the interactor and
        /// the pill exist; IsSelectionSatisfied returns this value.
        /// </summary>
        public bool SelectionSatisfied
        {
            get
            {
                return mSelectionSatisfied;
            }
            set
            {
                if (mSelectionSatisfied != value)
                {
                    mSelectionSatisfied = value;
                    if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
                    {
                        CmdInteractor.SelectionPill.SelectionChanged(this);
                    }
                }
            }
        }
 
        /// <summary>
        /// Only stored; it is passed to the modifier when SetDataForModifier creates it.
        /// </summary>
        public Autodesk.Catalyst.Components.Core.Math.Matrix3d XformMatrix
        {
            get {
                return mXformMat;
            }
            set {
                mXformMat = value;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// True once a modifier exists and has at least one point manipulator.
        /// </summary>
        public Boolean IsModiferReady()
        {
            return ((mModifier != null) && (mModifier.NumPointManipulators > 0));
        }

        /// <summary>
        /// With endModifier true the modifier is removed entirely. Otherwise only its handles are
        /// cleared and it stays registered, which also keeps SetDataForModifier from accepting new
        /// data.
        /// </summary>
        public void RemoveAllPlaneHandles(bool endModifier)
        {
            if (mModifier != null)
            {
                if (endModifier)
                {
                    EndModifier();
                }
                else
                    mModifier.RemoveAllHandles();
            }
        }
        
        #endregion

        #region protected methods

        /// <summary>
        /// Disables and unregisters the modifier, unsubscribes and clears the reference; no redraw
        /// is requested here.
        /// </summary>
        protected void EndModifier()
        {
            if (mModifier == null)
                return;

            mModifier.Enabled = false;
            mFwInteractor.Document.Modifiers.Remove(mModifier);
            mModifier.OnModifierEvent -= OnModifierEvent;
            mModifier = null;
        }

        #endregion

        #region handlers

        public void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {
            PlaneSelectionModifierEventArgs planeEventArgs = modifierEventArgs as PlaneSelectionModifierEventArgs;
            if (planeEventArgs != null)
            {
                FireCommandStateEvent(new PlaneSelectionCommandStateEventArgs(planeEventArgs.Index));
            }
        }

        #endregion

        /// <summary>
        /// Takes effect only while no modifier exists; later calls return at once, so new data
        /// needs RemoveAllPlaneHandles(true) first. The data goes to the constructor and again
        /// through SetModiferData after the transform. The modifier is then enabled and redrawn,
        /// and the state is activated if needed.
        /// </summary>
        public void SetDataForModifier(DataForModifier dataForModifier)
        {
            if (mModifier != null)
            {
                return;
            }

            FreewayDocument docFD = mFwInteractor.Document as FreewayDocument;

            if (mModifier == null)
            {
                mModifier = new PlaneSelectionModifier(docFD, dataForModifier);
                mModifier.OnModifierEvent += OnModifierEvent;
                mFwInteractor.Document.Modifiers.Add(mModifier);
            }

            mModifier.XformMatrix = mXformMat;
            mModifier.SetModiferData(dataForModifier);

            mDataForModifier = dataForModifier;

            mModifier.Enabled = true;
            mModifier.UpdateGraphics();

            if (!mActive)
                Activate(false);
        }

        /// <summary>
        /// Returns when already active. If no selection mode is registered under mSelStateName
        /// beforehand, a Resumed event is fired for the one present after base.Activate. That
        /// second lookup is used without a null check, so base.Activate must have registered the
        /// mode.
        /// </summary>
        internal override void Activate(bool resuming)
        {
            if (Active) return;

            bool defAdded = false;
            CommandStateSelectionMode selMode = mFwInteractor.CommandSelectionMode.GetCommandStateSelectionMode(mSelStateName);
            if (selMode == null)
                defAdded = true;

            base.Activate(resuming);

            if (defAdded)
            {
                selMode = mFwInteractor.CommandSelectionMode.GetCommandStateSelectionMode(mSelStateName);
                selMode.CommandSelectionMode.FireSelModeEvent(selMode,
                                                              CommandSelectionMode.SelModeEvent.Resumed);
            }
        }
        #region IInvokesModifier implementation

        /// <summary>
        /// Always true; assignments are ignored.
        /// </summary>
        public bool RetainSelectionOnModifierDragEnd { get { return true; } set { } }

        public void ActivateModifierComponent(string modCompId)
        {
            if (mModifier != null)
                mModifier.ActivateModifierComponentByID(modCompId);
        }
        #endregion

        #region private data

        private PlaneSelectionModifier mModifier;
        private DataForModifier mDataForModifier;
        private bool mSelectionSatisfied;
        private Matrix3d mXformMat = Matrix3d.Identity;
        #endregion

        #region CustomSelectionState virtual implementation

        /// <summary>
        /// Evaluate if it will deem to be acceptable to complete or progress from the current selection state.
        /// </summary>
        /// <returns>True if it is complete or to progress from the current selection state, False if it is not.</returns>
        protected override bool IsSelectionSatisfied()
        {
            return SelectionSatisfied;
        }
        #endregion
    }
}
