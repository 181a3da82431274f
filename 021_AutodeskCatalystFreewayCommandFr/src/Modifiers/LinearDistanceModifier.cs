/*
 * Lets the user set a length by dragging one linear grab handle along a direction, with Distance
 * equal to the handle's dragged distance. CreateModifier builds an instance from a DataForModifier
 * and SetModiferData reconfigures a live one. Both take the start point and direction either from
 * a picked selection or from an explicit point and vector, and for a picked cylinder face they can
 * move the start onto the cylinder's axis. Linear handle events are turned into modifier events,
 * and dimensions and screen area come from the handle. Subclasses can swap the handle and the unit
 * type.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Modifiers.Graphics;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    internal class LinearDistanceModifier : DistanceModifier, IDisplaysTemporaryModifierGraphics
    {
        /// <summary>
        /// Protected so subclasses can reinterpret the dragged distance, as ScalarModifier does.
        /// </summary>
        protected LinearGrabHandle mDistanceGrabHandle;
        public bool mbOffsetModifier = false; //used to set the offset distance modifier flags

        #region Constructors
        /// <summary>
        /// Leaves the handle's dragged distance at whatever value the handle starts with.
        /// </summary>
        internal LinearDistanceModifier(FreewayDocument document, Point3d initialPos, Vector3d direction, DataForModifier.LeadingReference leadingReference)
            : base(document)
        {
            mDistanceGrabHandle = CreateLinearGrabHandle(initialPos, direction);
            mDistanceGrabHandle.LeadingReference = leadingReference;

            AddModifierComponent(mDistanceGrabHandle);

            this.UniqueIdentifier = ModifierIdentification.LinearDistanceModifierId;
        }


        /// <summary>
        /// Same as the other constructor, but starts the handle at initialDistance.
        /// </summary>
        internal LinearDistanceModifier(FreewayDocument document,
                                        Point3d startPos,
                                        Vector3d direction,
                                        double initialDistance,
                                        DataForModifier.LeadingReference leadingReference)
            : base(document)
        {
            mDistanceGrabHandle = CreateLinearGrabHandle(startPos, direction);
            mDistanceGrabHandle.LeadingReference = leadingReference;
            mDistanceGrabHandle.DraggedDistance = initialDistance;

            AddModifierComponent(mDistanceGrabHandle);

            this.UniqueIdentifier = ModifierIdentification.LinearDistanceModifierId;
        }
        #endregion
        #region Properties

        internal bool BiDirectionalChange
        {
            get { return mDistanceGrabHandle.BiDirectionalChange; }
            set { mDistanceGrabHandle.BiDirectionalChange = value; }
        } 
        #endregion

        /// <summary>
        /// Called from the constructors, so an override runs before the subclass constructor body
        /// and cannot use fields that body sets.
        /// </summary>
        internal virtual LinearGrabHandle CreateLinearGrabHandle(Point3d initialPos, Vector3d direction)
        {
            return new LinearGrabHandle(this, initialPos, direction);
        }

        /// <summary>
        /// Unit reported for this modifier's value; linear here, and subclasses can override it.
        /// </summary>
        internal virtual UnitType UnType
        {
            get { return UnitType.UnitLinear; }
        }

        internal override double Distance
        {
            get
            {
                return mDistanceGrabHandle.DraggedDistance;
            }
            set
            {
                // Writes only when the new value differs beyond the default tolerance, but always
                // refreshes graphics.
                if (!(Tol.defaultTol.isEqual(mDistanceGrabHandle.DraggedDistance, value)))
                {
                    mDistanceGrabHandle.DraggedDistance = value;
                }
                UpdateGraphics();
            }
        }

        internal override bool SupportsReanchoring
        {
            get { return true; }
        }

        /// <summary>
        /// Only the Actived context of a linear handle event produces a modifier event, and that
        /// event carries the snapped selection. Deactived and any other context are dropped and not
        /// passed to the base. Events of other types go to the base handler.
        /// </summary>
        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs modifierEventArgs)
        {
            LinearGrabHandleEventArgs linearEventArgs = modifierEventArgs as LinearGrabHandleEventArgs;
            if (linearEventArgs != null)
            {
                switch (linearEventArgs.mLinearArgContext)
                {
                    case (LinearGrabHandleEventArgs.LinearArgContext.Actived):
                        {
                            FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.ModifierActived, modifierEventArgs.mSnappedSelection));
                        }
                        break;
                    case (LinearGrabHandleEventArgs.LinearArgContext.Deactived):
                        break;
                    default:
                        break;
                }
            }
            else
            {
                base.ModifierComponentEventSink(sender, modifierEventArgs);
            }
        }

        /// <summary>
        /// When the picked face lies on a cylinder, moves initPoint onto the cylinder's axis in
        /// world space, points direction from there to the pick point, and writes that span into
        /// mDistance. Example: an axis along z through the origin and a pick at (3,4,7) give
        /// initPoint (0,0,7), mDistance 5 and direction (0.6,0.8,0). Other faces leave all three
        /// untouched.
        /// </summary>
        static void GetModifierParametersForCylinder(ref DataForModifier dataForModifier, ref Point3d initPoint, ref Vector3d direction)
        {
            Face face = dataForModifier.mSelectionForModifier.PathedObject.Object as Face;
            if ((face != null) && (face.Surface != null) && (face.Surface is Cylinder))
            {
                FreewayOccurrencePath path = new FreewayOccurrencePath(dataForModifier.mSelectionForModifier.PathedObject);
                // The occurrence path's net transformation takes the cylinder's origin and axis
                // into world space, where the pick point lives.
                Matrix3d nettransformation = path.NetTransformation;
                Cylinder cylinder = face.Surface as Cylinder;
                Line3d axis = new Line3d(nettransformation * cylinder.origin, nettransformation * cylinder.axisOfSymmetry);
                initPoint = axis.closestPointTo(initPoint);
                direction = dataForModifier.mSelectionForModifier.PickItem.PointWorld - initPoint;
                dataForModifier.mDistance = Math.Abs(direction.length());
                direction.normalize();
            }
        }

        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            Point3d point;
            Vector3d normal;
            // A pick supplies the point and normal only when mInitializeFromSelection is set and a
            // selection exists; otherwise the explicit point and vector are used.
            if ((dataForModifier.mInitializeFromSelection == true) && (dataForModifier.mSelectionForModifier != null))
            {
                point = dataForModifier.mSelectionForModifier.PickItem.PointWorld;
                normal = dataForModifier.mSelectionForModifier.PickItem.NormalWorld;

                if (dataForModifier.mChangeInitPositionForCylinder)
                {
                    GetModifierParametersForCylinder(ref dataForModifier, ref point, ref normal);
                }
            }
            else
            {
                point = dataForModifier.mModifierPoint;
                normal = dataForModifier.mModifierVector;
            }

            // Reinitializing keeps the handle's current position but still takes the new
            // direction.
            if (dataForModifier.mbReinitToCurrentLocation)
            {
                point = this.mDistanceGrabHandle.CurrentPosition;
            }

            // The flip comes after any cylinder adjustment, so it also reverses the axis-to-pick
            // direction.
            if (dataForModifier.mReverseNormal == true)
            {
                normal = normal * -1.0;
            }
            // Positive-only data makes the handle one-directional.
            this.BiDirectionalChange = !dataForModifier.mPositiveValuesOnly;
            this.mDisplayScaleFactor = dataForModifier.mDisplayScalingFactor;
            this.mDistanceGrabHandle.SetPositionAndDirection(point, normal);
            // mDistance may just have been replaced by the cylinder helper.
            this.mDistanceGrabHandle.DraggedDistance = dataForModifier.mDistance;
            this.DisplayDim = dataForModifier.mEnableDimensions;
            this.mDistanceGrabHandle.LeadingReference = dataForModifier.mLeadingReference;
            this.mbEnableDragByMove = dataForModifier.mEnableDragByMove;

            foreach (FreewayModifierComponent modifierComponent in this.ModifierComponents)
            {
                modifierComponent.DisplayColor = dataForModifier.mModifierDisplayColor;
                modifierComponent.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            FreewayHUDModifier.AddHUDPromptAndMenu(this, dataForModifier);

            // Graphics are refreshed before DistanceChangeEnd is raised.
            this.UpdateGraphics();
            FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));
        }

        /// <summary>
        /// Resolves point and normal the same way SetModiferData does, except that there is no
        /// existing handle to reinitialize from. Unlike SetModiferData, it neither refreshes
        /// graphics nor raises DistanceChangeEnd.
        /// </summary>
        internal static LinearDistanceModifier CreateModifier( FreewayDocument document, DataForModifier dataForModifier )
        {
            Point3d point;
            Vector3d normal;
            if ((dataForModifier.mInitializeFromSelection == true) && (dataForModifier.mSelectionForModifier != null))
            {
                point = dataForModifier.mSelectionForModifier.PickItem.PointWorld;
                normal = dataForModifier.mSelectionForModifier.PickItem.NormalWorld;

                if (dataForModifier.mChangeInitPositionForCylinder)
                {
                    GetModifierParametersForCylinder(ref dataForModifier, ref point, ref normal);
                }
            }
            else
            {
                point = dataForModifier.mModifierPoint;
                normal = dataForModifier.mModifierVector;
            }

            if (dataForModifier.mReverseNormal == true)
            {
                normal = normal * -1.0;
            }
            LinearDistanceModifier modifier = null;
            // The distance is passed on only if it is positive or negatives are allowed; with
            // positive-only data, an mDistance of 0 or −2 starts the handle at its default
            // instead.
            if ((dataForModifier.mDistance > 0) || (dataForModifier.mPositiveValuesOnly == false))
            {
                modifier = new LinearDistanceModifier(document, point, normal, dataForModifier.mDistance, dataForModifier.mLeadingReference);
            }
            else
            {
                modifier = new LinearDistanceModifier(document, point, normal, dataForModifier.mLeadingReference);
            }

            modifier.mDisplayScaleFactor = dataForModifier.mDisplayScalingFactor;
            modifier.BiDirectionalChange = !dataForModifier.mPositiveValuesOnly;
            modifier.InferencingEnabled = dataForModifier.mEnableInferencing;
            modifier.DisplayDim = dataForModifier.mEnableDimensions;
            modifier.mbEnableDragByMove = dataForModifier.mEnableDragByMove;

            foreach (FreewayModifierComponent modifierComponent in modifier.ModifierComponents)
            {
                modifierComponent.DisplayColor = dataForModifier.mModifierDisplayColor;
                modifierComponent.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            // Inference types are applied on creation but not in SetModiferData.
            modifier.EnableModifierComponentInferenceTypes(dataForModifier.mModifierComponentInferenceType);

            FreewayHUDModifier.AddHUDPromptAndMenu(modifier, dataForModifier);
            return modifier;
        }

        public void AddModifierTemporaryDisplay(Autodesk.Catalyst.Components.Display.Scene.Group topNode)
        {
            if (this.DisplayDim)
                mDistanceGrabHandle.UpdateDimension(topNode);
        }

        internal override Rectangle Occupied2DArea()
        {
            return mDistanceGrabHandle.GetOccupied2DArea();
        }
    }
}
