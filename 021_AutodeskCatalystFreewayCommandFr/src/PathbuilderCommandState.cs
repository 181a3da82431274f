/*
 * A command state owns one point-on-path modifier, creates it on the first SetDataForModifier and
 * reconfigures it on later calls, and relays its path events to listeners as command-state events.
 * Activation and deactivation drive the modifier's life. A temporary deactivation disables it and
 * removes its visualization, and resuming re-enables and redraws it. A final deactivation disables
 * it, removes it from the document, unsubscribes and drops it, so the next SetDataForModifier
 * builds a fresh one.
 */
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class PathbuilderCommandState : FreewayCommandState, IInvokesModifier
    {
        /// <summary>
        /// Null when no modifier exists; each helper below checks for this before use.
        /// </summary>
        protected PointOnPathModifier mPointOnPathModifier;

        public PathbuilderCommandState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
        }

        /// <summary>
        /// Unlike EndModifier, this keeps the modifier registered with the document and subscribed,
        /// so it can be resumed.
        /// </summary>
        private void SuspendModifier()
        {
            if (mPointOnPathModifier == null)
            {
                return;
            }

            mPointOnPathModifier.Enabled = false;
            mPointOnPathModifier.RemoveVisualization();
        }

        private void ResumeModifier()
        {
            if (mPointOnPathModifier == null)
            {
                return;
            }

            mPointOnPathModifier.Enabled = true;
            mPointOnPathModifier.AddVisualization();
            mPointOnPathModifier.UpdateGraphics();
        }

        internal override void Activate(bool resuming)
        {
            // The modifier is restored before base activation runs.
            if (resuming)
            {
                ResumeModifier();
            }

            base.Activate(resuming);
        }

        internal override void Deactivate(bool temporary)
        {
            // Base deactivation runs first, then the modifier is either suspended or ended
            // depending on whether the deactivation is temporary.
            base.Deactivate(temporary);

            if (temporary)
            {
                SuspendModifier();
            }
            else
            {
                EndModifier();
            }
        }

        private void EndModifier()
        {
            if (mPointOnPathModifier == null)
            {
                return;
            }

            mPointOnPathModifier.Enabled = false;
            mFwInteractor.Document.Modifiers.Remove(mPointOnPathModifier);
            // Unsubscribing ensures the dropped modifier can no longer raise events into this
            // state.
            mPointOnPathModifier.OnModifierEvent -= this.OnModifierEvent;
            mPointOnPathModifier = null;
        }

        /// <summary>
        /// Subclasses may supply another modifier, but the result must be non-null because
        /// SetDataForModifier subscribes to it at once.
        /// </summary>
        protected virtual PointOnPathModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            PointOnPathModifier pModifier = PointOnPathModifier.CreateModifier(document, dataForModifier) as PointOnPathModifier;

            return pModifier;
        }

        /// <summary>
        /// Maps PathChanging to PathChanging and PathChangeEnd to PathChanged, passing the
        /// modifier's output curves and current position; other contexts are ignored. The event
        /// args must be PointOnPathModifierEventArgs, or arg1 is null and the switch throws.
        /// </summary>
        public virtual void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {
            PointOnPathModifier pPathModifier = sender as PointOnPathModifier;
            PointOnPathModifierEventArgs arg1 = modifierEventArgs as PointOnPathModifierEventArgs;

            switch (arg1.mArgContext)
            {
                case PointOnPathModifierEventArgs.ArgContext.PathChanging:
                    {
                        FireCommandStateEvent(new PathBuilderCmdStateEventArgs(PathBuilderCmdStateEventArgs.CmdEventContext.PathChanging, pPathModifier.OutPutCurves, pPathModifier.CurrentPosition));
                    }
                    break;
                case PointOnPathModifierEventArgs.ArgContext.PathChangeEnd:
                    {
                        FireCommandStateEvent(new PathBuilderCmdStateEventArgs(PathBuilderCmdStateEventArgs.CmdEventContext.PathChanged, pPathModifier.OutPutCurves, pPathModifier.CurrentPosition));
                    }
                    break;
            }
        }

        public void SetDataForModifier(DataForModifier dataForModifier)
        {
            // Calls base.Activate directly, so the override's ResumeModifier step is skipped.
            if (!mActive) base.Activate(true);

            if (mPointOnPathModifier == null)
            {
                FreewayDocument document = mFwInteractor.Document as FreewayDocument;

                mPointOnPathModifier = this.CreateModifier(document, dataForModifier);
                mPointOnPathModifier.OnModifierEvent += OnModifierEvent;
                mPointOnPathModifier.Enabled = true;

                // Every option read here requires the data to be a DataForPointOnPathModifier.
                mPointOnPathModifier.SnapPoints = (dataForModifier as DataForPointOnPathModifier).mSnapPoints;
                // The starting position is copied only when the data's mInitialCurrentPosition
                // flag is set.
                if ((dataForModifier as DataForPointOnPathModifier).mInitialCurrentPosition)
                {
                    mPointOnPathModifier.CurrentPosition = (dataForModifier as DataForPointOnPathModifier).mCurrentPosition;
                }

                mFwInteractor.Document.Modifiers.Add(mPointOnPathModifier);
                mPointOnPathModifier.UseFullPath = (dataForModifier as DataForPointOnPathModifier).mFullPath;
                mPointOnPathModifier.TreatCurvesAsComposite = (dataForModifier as DataForPointOnPathModifier).mConsiderCurvesAsComposite;
                mPointOnPathModifier.DisplayDistance = (dataForModifier as DataForPointOnPathModifier).mDisplayDistance;
                // Fires PathChanged once so listeners receive the initial path and position.
                FireCommandStateEvent(new PathBuilderCmdStateEventArgs(PathBuilderCmdStateEventArgs.CmdEventContext.PathChanged, mPointOnPathModifier.OutPutCurves, mPointOnPathModifier.CurrentPosition));
            }
            else
            {
                // An existing modifier takes the new data in place, and no event is fired from
                // here.
                mPointOnPathModifier.SetModiferData(dataForModifier);
            }
        }

        /// <summary>
        /// Write-only, and ignored when no modifier exists.
        /// </summary>
        public bool SetFullPath
        {
            set
            {
                if (mPointOnPathModifier != null)
                {
                    mPointOnPathModifier.UseFullPath = value;
                }
            }
        }

        /// <summary>
        /// Forwards the component id to the modifier; does nothing when no modifier exists.
        /// </summary>
        public void ActivateModifierComponent(string modCompId)
        {
            if (mPointOnPathModifier != null)
            {
                mPointOnPathModifier.ActivateModifierComponentByID(modCompId);
            }
        }

        public bool RetainSelectionOnModifierDragEnd
        {
            // Always reports true; assignments are discarded.
            get { return true; }
            set {}
        }
    }
}
