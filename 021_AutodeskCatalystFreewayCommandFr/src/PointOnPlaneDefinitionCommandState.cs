/*
 * Wraps a point-on-plane definition modifier in a command state and passes its drag events on as
 * command state events. SetDataForModifier builds the modifier on its first call: it subscribes to
 * the modifier, enables it and adds it to the document's modifier list. Later calls only hand it
 * new data. A temporary deactivation disables the modifier and a resume re-enables it. A final
 * deactivation disables it, removes it from the document, unsubscribes and drops it. Point and
 * Plane read the modifier's current values, so they need SetDataForModifier to have run first.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Settings;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class PointOnPlaneDefinitionCommandState : FreewayCommandState,IInvokesModifier
    {

        #region private member

        /// <summary>
        /// Null until the first SetDataForModifier call and again after a non-temporary Deactivate.
        /// The suspend, resume, end and component methods do nothing while it is null.
        /// </summary>
        PointOnPlaneDefinitionModifier mPointOnPlaneDefModifier;

        #endregion

        #region constructor

        public PointOnPlaneDefinitionCommandState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
        }
        #endregion


        #region property
        /// <summary>
        /// Point and Plane use the modifier without a null check, so they can only be read between
        /// SetDataForModifier and the final Deactivate.
        /// </summary>
        public Point3d Point
        {
            get { return mPointOnPlaneDefModifier.PointOnPlane; }
        }
        public Plane Plane
        {
            get { return mPointOnPlaneDefModifier.Plane; }
        }
        #endregion

        #region private methods

        private void SuspendModifier()
        {
            if (mPointOnPlaneDefModifier == null)
                return;
            mPointOnPlaneDefModifier.Enabled = false;
        }

        private void ResumeModifier()
        {
            if (mPointOnPlaneDefModifier == null)
                return;

            mPointOnPlaneDefModifier.Enabled = true;
        }
        #endregion


        #region Override function

        internal override void Activate(bool resuming)
        {
            // Only a resume re-enables the modifier. On a first activation, enabling is left to
            // SetDataForModifier.
            if (resuming)
                ResumeModifier();

            base.Activate(resuming);

        }

        internal override void Deactivate(bool temporary)
        {
            base.Deactivate(temporary);

            // A temporary deactivation keeps the modifier registered so that a later
            // Activate(true) can re-enable it. Any other deactivation tears it down.
            if (temporary)
                SuspendModifier();
            else
                EndModifier();
        }

        private void EndModifier()
        {
            if (mPointOnPlaneDefModifier == null)
                return;

            // Disables the modifier before removing it from the document and detaching the
            // handler, then clears the field so that a later SetDataForModifier builds a fresh
            // modifier.
            mPointOnPlaneDefModifier.Enabled = false;
            mFwInteractor.Document.Modifiers.Remove(mPointOnPlaneDefModifier);
            // Removing with a new delegate works because delegates over the same method and target
            // compare equal.
            mPointOnPlaneDefModifier.OnModifierEvent -= new FreewayModifier.ModifierEventHandler(OnModifierEvent);
            mPointOnPlaneDefModifier = null;
        }
        #endregion

        #region IInvokesModifier Member

        /// <summary>
        /// Always reports true, and any assigned value is ignored.
        /// </summary>
        public bool RetainSelectionOnModifierDragEnd
        {
            get { return true; }
            set { }
        }
        // called by modifier to fire the state event.
        public void OnModifierEvent(Object sender, ModifierEventArgs modifierEventArgs)
        {
            PointOnPlaneDefinitionModifier pointOnPlaneDefinitionModifier = sender as PointOnPlaneDefinitionModifier;
            PlaneDefintionModifierEventArgs planeDefintionModifierEventArgs = modifierEventArgs as PlaneDefintionModifierEventArgs;

            // Maps the modifier's context onto a command-state context. PointOnPlaneChanging keeps
            // its name, PointOnPlaneChangeEnd becomes PointOnPlaneChanged, and any other context
            // fires nothing. Each fired event carries the point and plane read from the sender at
            // that moment.
            switch (planeDefintionModifierEventArgs.mArgContext)
            {
                case PlaneDefintionModifierEventArgs.ArgContext.PointOnPlaneChanging:
                    FireCommandStateEvent(new PointOnPlaneDefinitionCmdStateEventArgs(PointOnPlaneDefinitionCmdStateEventArgs.CmdEventContext.PointOnPlaneChanging,
                                          pointOnPlaneDefinitionModifier.PointOnPlane, pointOnPlaneDefinitionModifier.Plane));
                    break;
                case PlaneDefintionModifierEventArgs.ArgContext.PointOnPlaneChangeEnd:
                    FireCommandStateEvent(new PointOnPlaneDefinitionCmdStateEventArgs(PointOnPlaneDefinitionCmdStateEventArgs.CmdEventContext.PointOnPlaneChanged,
                                          pointOnPlaneDefinitionModifier.PointOnPlane, pointOnPlaneDefinitionModifier.Plane));
                    break;
                default:
                    break;
            }
        }
        #endregion

        public void SetDataForModifier(DataForModifier dataForModifier)
        {
            if (mPointOnPlaneDefModifier == null)
            {
                // On the first call the modifier is created from the document, its event is
                // hooked, and only then is it enabled and added to the document's modifiers.
                FreewayDocument fwDocument = mFwInteractor.Document as FreewayDocument;
                mPointOnPlaneDefModifier = PointOnPlaneDefinitionModifier.CreateModifier(fwDocument, dataForModifier) as PointOnPlaneDefinitionModifier;
                mPointOnPlaneDefModifier.OnModifierEvent += new FreewayModifier.ModifierEventHandler(OnModifierEvent);
                mPointOnPlaneDefModifier.Enabled = true;
                mFwInteractor.Document.Modifiers.Add(mPointOnPlaneDefModifier);
            }
            else
            {
                mPointOnPlaneDefModifier.SetModiferData(dataForModifier);
            }

            // Calls the base Activate directly rather than this class's override, so
            // ResumeModifier is not run here. A modifier created above is already enabled.
            if (!mActive)
                base.Activate(true);
        }

        public void ActivateModifierComponent(string modCompId)
        {
            // Ids passed before any modifier exists are ignored.
            if (mPointOnPlaneDefModifier != null)
            {
                mPointOnPlaneDefModifier.ActivateModifierComponentByID(modCompId);
            }
        }
    }
}
