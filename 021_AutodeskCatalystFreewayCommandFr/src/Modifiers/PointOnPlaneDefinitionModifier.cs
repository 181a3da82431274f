/*
 * Lets the user define a plane graphically with a single PointOnPlaneGrabHandle that holds both
 * the point and the normal. CreateModifier builds a new modifier from DataForModifier, and
 * SetModiferData reconfigures an existing one. Both take the point and normal from the picked item
 * when selection-based initialisation is requested and a selection exists, and otherwise from the
 * explicit point and vector. Events from the handle come back through ModifierComponentEventSink
 * and are re-raised as plane-definition events. The constructor and SetModiferData also raise a
 * change-end event so the current state is recorded.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    class PointOnPlaneDefinitionModifier : FreewayModelInferenceModifier, IDisplaysTemporaryModifierGraphics
    {
        /// <summary>
        /// The only component this modifier adds, and the single store of the point and normal read
        /// by Plane, PointOnPlane and the dimension display.
        /// </summary>
        private PointOnPlaneGrabHandle mPlanarGrabHandle;

        #region constructors
        internal PointOnPlaneDefinitionModifier(FreewayDocument document, Point3d initialPointOnPlane, Vector3d planeNormal)
            : base(document)
        {
            // The handle must exist and be registered before the change-end event below, because
            // listeners read its point and normal.
            mPlanarGrabHandle = new PointOnPlaneGrabHandle(this, initialPointOnPlane, planeNormal);
            AddModifierComponent(mPlanarGrabHandle);
            UniqueIdentifier = ModifierIdentification.PointOnPlaneDefinitionModifierId;

            //fire an event to get the state saved in teh modifiers stack
            FireModifierEvent(new PlaneDefintionModifierEventArgs(PlaneDefintionModifierEventArgs.ArgContext.PointOnPlaneChangeEnd));
        }
        #endregion
        #region properties

        /// <summary>
        /// returns the plane that has been graphically defined
        /// </summary>
        internal Plane Plane
        {
            // A new Plane is built on every read, so it always reflects the handle's current point
            // and normal.
            get { return new Plane(this.PointOnPlane, mPlanarGrabHandle.PlaneNormal); }
        }

        /// <summary>
        /// returns the graphically defined point-on-plane
        /// </summary>
        internal Point3d PointOnPlane
        {
            get { return mPlanarGrabHandle.PointOnPlane; }
        }

        #endregion

        #region public, protected and private methods
        protected override bool CanEnableDragInOpenSpace()
        {
            // Open-space drag is allowed only when a handle exists and its UpdatePointOnPlane
            // accepts a zero vector; the base class then makes the final decision.
            if (mPlanarGrabHandle != null && mPlanarGrabHandle.UpdatePointOnPlane(Vector3d.kZeroVec))
            {
                return base.CanEnableDragInOpenSpace();
            }
            return false;
        }

        /// <summary>
        /// Must override whenever a data change has been done on this modifier. 
        /// Fires a FreewayModifierEvent to notify its listener of it status.
        /// </summary>
        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs cmdEvent)
        {
            // Handle Changing events map to PointOnPlaneChanging and End events to
            // PointOnPlaneChangeEnd; every other context is ignored.
            switch (cmdEvent.mArgContext)
            {
                case ModifierComponentEventArgs.ArgContext.Changing:
                    FireModifierEvent(new PlaneDefintionModifierEventArgs(PlaneDefintionModifierEventArgs.ArgContext.PointOnPlaneChanging));
                    break;
                case ModifierComponentEventArgs.ArgContext.End:
                    FireModifierEvent(new PlaneDefintionModifierEventArgs(PlaneDefintionModifierEventArgs.ArgContext.PointOnPlaneChangeEnd));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Method to create this Modifier
        /// </summary>
        /// <param name="document">the document the modifier works on</param>
        /// <param name="dataForModifier">the data used to initialize the modifier</param>
        internal static FreewayModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            Point3d originPoint;
            Vector3d planeNormal;
            // The selection is used only when the flag is set and a selection is present; if the
            // flag is set but the selection is null, the explicit point and vector are used.
            if (dataForModifier.mInitializeFromSelection && dataForModifier.mSelectionForModifier != null)
            {
                originPoint = dataForModifier.mSelectionForModifier.PickItem.PointWorld;
                planeNormal = dataForModifier.mSelectionForModifier.PickItem.NormalWorld;
            }
            else
            {
                originPoint = dataForModifier.mModifierPoint;
                planeNormal = dataForModifier.mModifierVector;
            }
            PointOnPlaneDefinitionModifier modifier = new PointOnPlaneDefinitionModifier(document, originPoint, planeNormal);
            modifier.mDisplayScaleFactor = dataForModifier.mDisplayScalingFactor;
            modifier.InferencingEnabled = dataForModifier.mEnableInferencing;
            // Dimensions are always switched on here, whereas SetModiferData takes the setting
            // from mEnableDimensions.
            modifier.DisplayDim = true;
            // Every registered component, which here is only the grab handle, receives the same
            // tooltip id.
            foreach (FreewayModifierComponent component in modifier.ModifierComponents)
            {
                component.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }
            // A prompt is added only for ids found in the prompt map; ids that are missing are
            // skipped without error.
            if (dataForModifier.mModifierPromptMap.ContainsKey(modifier.UniqueIdentifier))
            {
                modifier.AddHUDPrompt(modifier.UniqueIdentifier, dataForModifier.mModifierPromptMap[modifier.UniqueIdentifier]);
            }
            if (dataForModifier.mModifierPromptMap.ContainsKey(modifier.mPlanarGrabHandle.UniqueIdentifier))
            {
                modifier.AddHUDPrompt(modifier.mPlanarGrabHandle.UniqueIdentifier, dataForModifier.mModifierPromptMap[modifier.mPlanarGrabHandle.UniqueIdentifier]);
            }
            // Inference types are enabled last, after the components and prompts are set up.
            modifier.EnableModifierComponentInferenceTypes(dataForModifier.mModifierComponentInferenceType);
            return modifier;
        }
        /// <summary>
        /// Reuses the existing grab handle instead of building a new modifier, so registered
        /// listeners and components stay in place.
        /// </summary>
        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            Point3d originPoint;
            Vector3d planeNormal;
            if (dataForModifier.mInitializeFromSelection && dataForModifier.mSelectionForModifier != null)
            {
                originPoint = dataForModifier.mSelectionForModifier.PickItem.PointWorld;
                planeNormal = dataForModifier.mSelectionForModifier.PickItem.NormalWorld;
            }
            else
            {
                originPoint = dataForModifier.mModifierPoint;
                planeNormal = dataForModifier.mModifierVector;
            }
            DisplayDim = dataForModifier.mEnableDimensions;
            mDisplayScaleFactor = dataForModifier.mDisplayScalingFactor;
            // The normal is assigned before the point on the handle.
            mPlanarGrabHandle.PlaneNormal = planeNormal;
            mPlanarGrabHandle.PointOnPlane = originPoint;
            mPlanarGrabHandle.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            if (dataForModifier.mModifierPromptMap.ContainsKey(this.UniqueIdentifier))
            {
                this.AddHUDPrompt(this.UniqueIdentifier, dataForModifier.mModifierPromptMap[this.UniqueIdentifier]);
            }
            if (dataForModifier.mModifierPromptMap.ContainsKey(mPlanarGrabHandle.UniqueIdentifier))
            {
                this.AddHUDPrompt(mPlanarGrabHandle.UniqueIdentifier, dataForModifier.mModifierPromptMap[mPlanarGrabHandle.UniqueIdentifier]);
            }
            // Graphics are redrawn with the new values before the change-end event goes out.
            this.UpdateGraphics();
            //fire an event to get the state saved in teh modifiers stack
            FireModifierEvent(new PlaneDefintionModifierEventArgs(PlaneDefintionModifierEventArgs.ArgContext.PointOnPlaneChangeEnd));
        }
        internal override System.Drawing.Rectangle Occupied2DArea()
        {
            // The modifier's screen footprint is exactly the handle's footprint.
            return mPlanarGrabHandle.GetOccupied2DArea();
        }
        public void AddModifierTemporaryDisplay(Group topNode)
        {
            // The dimension is drawn under topNode only while DisplayDim is on; the handle
            // receives false as its first argument.
            if (DisplayDim)
            {
                mPlanarGrabHandle.UpdateDimension(false, topNode);
            }
        }
    }
    #endregion
}
