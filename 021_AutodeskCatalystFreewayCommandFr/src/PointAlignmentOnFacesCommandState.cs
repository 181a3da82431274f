/*
 * Hosts a point-alignment-on-entity modifier for a command and relays its changes as command-state
 * events. SetDataForModifier ends any previous modifier and builds a new one from the data. It
 * then subscribes to it, enables it, adds it to the document's modifier list, fires a Changed
 * event with its alignment data and activates the state if it is inactive. The modifier's Changing
 * and ChangeEnd notifications become Changing and Changed events. A temporary deactivation only
 * disables the modifier and removes its visualization so that resuming can restore it, while a
 * full deactivation ends it and drops the reference.
 */
using System.Collections.Generic;
using System.Diagnostics;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;

using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// 
    /// <summary>
    /// The UI and behavior appearing while the pointset on face modifier is active.
    /// </summary>
    /// 
    public class PointAlignmentOnFacesCommandState : FreewayCommandState, IInvokesModifier
    {
        /// <summary>
        /// This is null until SetDataForModifier runs and again after EndModifier, which is why
        /// every helper checks for null first.
        /// </summary>
        PointAlignmentOnEntityModifier mModifier;

        public PointAlignmentOnFacesCommandState(Application app,
                                                FreewayCmdInteractor interactor) :
            base(app, interactor)
        {
        }


        private void SuspendModifier()
        {
            if (mModifier == null)
                return;
            
            mModifier.Enabled = false;
            mModifier.RemoveVisualization();
        }


        private void ResumeModifier()
        {
            if (mModifier == null)
                return;

            mModifier.Enabled = true;
            mModifier.AddVisualization();
            mModifier.UpdateGraphics();
        }

        #region FreewayCommandState Implementation

        internal override void Activate(bool resuming)
        {
            if (resuming)
            {
                // Only a resume touches the modifier; on a fresh activation it is enabled when
                // SetDataForModifier creates it.
                ResumeModifier();
            }
            base.Activate(resuming);
        }


        internal override void Deactivate(bool temporary)
        {
            // Base work runs first, and then the modifier is either suspended, when the
            // deactivation is temporary, or torn down.
            base.Deactivate(temporary);
            
            if (temporary)
            {
                // Suspending keeps mModifier so that a later Activate(true) can re-enable it, add
                // its visualization and redraw it.
                SuspendModifier();
            }
            else
            {
                EndModifier();
            }
        }


        #endregion



        #region IInvokesModifier Implementation

        private void EndModifier()
        {
            if (mModifier == null)
                return;
            
            mModifier.Enabled = false;
            // The modifier is removed from the document list and unsubscribed before the field is
            // cleared, so a dropped modifier cannot raise events into this state.
            mFwInteractor.Document.Modifiers.Remove(mModifier);
            mModifier.OnModifierEvent -= OnModifierEvent;
            mModifier = null;
        }


        public void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {
            var args = modifierEventArgs as PointAlignmentOnEntityModifierEventArgs;
            // Idle and any other context fall through without firing an event.
            switch (args.mArgContext)
            {
                case PointAlignmentOnEntityModifierEventArgs.ArgContext.Changing:
                    FireCommandStateEvent(new PointAlignmentOnFacesCmdStateEventArgs
                                            (PointAlignmentOnFacesCmdStateEventArgs.CmdEventContext.Changing,
                                                mModifier.AlignmentData));
                    break;

                case PointAlignmentOnEntityModifierEventArgs.ArgContext.ChangeEnd:
                    FireCommandStateEvent(new PointAlignmentOnFacesCmdStateEventArgs
                                            (PointAlignmentOnFacesCmdStateEventArgs.CmdEventContext.Changed,
                                                mModifier.AlignmentData));
                    break;
            }
        }


        public void SetDataForModifier(DataForModifier dataForModifier)
        {
            if (mModifier != null)
            {
                // Supplying new data tears down the previous modifier, so this state keeps at most
                // one modifier registered.
                EndModifier();
            }

            var pointOnPathData = dataForModifier as DataForPointAlignmentOnEntityModifier;
            // In debug builds, data of any other type trips this assertion.
            Debug.Assert(pointOnPathData != null);

            var document = mFwInteractor.Document as FreewayDocument;

            mModifier = PointAlignmentOnEntityModifier.CreateModifier(document, pointOnPathData)
                                                as PointAlignmentOnEntityModifier;
            // This subscription is paired with the unsubscription in EndModifier, and the two must
            // stay matched.
            mModifier.OnModifierEvent += OnModifierEvent;

            mModifier.Enabled = true;

            mFwInteractor.Document.Modifiers.Add(mModifier);

            // An initial Changed event hands listeners the starting alignment data before any
            // interaction takes place.
            FireCommandStateEvent(new PointAlignmentOnFacesCmdStateEventArgs
                                        (PointAlignmentOnFacesCmdStateEventArgs.CmdEventContext.Changed,
                                            mModifier.AlignmentData));

            if (!mActive)
            {
                // This activates as a resume, which re-enables the modifier, adds its
                // visualization and redraws it.
                Activate(true);
            }
        }


        public void ActivateModifierComponent(string modCompId)
        {
        }


        public bool RetainSelectionOnModifierDragEnd
        {
            get
            {
                // This always returns true, and the setter ignores its value.
                return true;
            }
            set
            {
            }
        }

        #endregion

    }


    ///  
    /// <summary>
    /// An ICommandState event involving pointOnFace interactivity.  Contains the set of all aligned positions and their tracked objects.
    /// </summary>
    ///  
    public class PointAlignmentOnFacesCmdStateEventArgs : CommandStateEventArgs
    {
        public enum CmdEventContext
        {
            Idle,
            Changing,
            Changed
        }

        public List<List<Point3d>> mPointAlignmentData;
        public CmdEventContext mCmdEventContext;

        public PointAlignmentOnFacesCmdStateEventArgs
            (CmdEventContext context, List<List<Point3d>> pointAlignmentData)
        {
            mCmdEventContext = context;
            mPointAlignmentData = pointAlignmentData;
        }
    }
}
