/*
 * Provides a linear drag handle whose mode is distance, up to a target ("To"), or through all. The
 * mode decides which parts of the handle are drawn, what the HUD dimension shows and how snapping
 * behaves. CreateGraphicalRepresentation builds a scene group of a shaft, an end disc, a wide ring
 * and two cones, and registers nodes under keys derived from UniqueIdentifier.
 * UpdateGraphicalRepresentation either rebuilds everything after a position change or looks those
 * keys up to toggle visibility and reset the transform. The snap callbacks hand distance mode to
 * the base handle, run their own checks in To mode, and reject everything in All mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Modifiers;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Operands;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;

using Autodesk.Catalyst.UI.CommonResources;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph;
using Autodesk.Catalyst.Components.Display;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    class TerminationsGrabHandle : LinearGrabHandle
    {
        internal TerminationsGrabHandle(FreewayModelInferenceModifier modifier, Point3d initialPos, Vector3d direction)
            : base(modifier, initialPos, direction)
        {
        }

        internal TerminationsGrabHandle(FreewayModelInferenceModifier modifier, Point3d initialPos, Point3d currentPos, Vector3d direction)
            : base(modifier, initialPos, currentPos, direction)
        {
        }

        /// <summary>
        /// Chooses which marker nodes are visible, the frozen HUD text and the snap behaviour.
        /// OnDragBegin always resets it to Distance.
        /// </summary>
        TerminationType mTerminationType;
        /// <summary>
        /// Set by CreateGraphicalRepresentation (24 and 32 with lineRadius 4).
        /// UpdateGraphicalRepresentation uses them to shift the handle back by 56 when the base
        /// leads, and they are 0 before the first build.
        /// </summary>
        double mdConeLen;
        double mdCylLen;

        internal TerminationType TerminationType
        {
            get
            {
                return mTerminationType;
            }
            set
            {
                mTerminationType = value;
            }
        }

        /// <summary>
        /// Combines four entity flags with a bitwise OR. The filter applies only outside distance
        /// mode, where the base filter is used instead.
        /// </summary>
        SnappedSelection.eEntityType mSnapEntityType = (SnappedSelection.eEntityType)((int)SnappedSelection.eEntityType.Face |
                                                            (int)SnappedSelection.eEntityType.Vertex |
                                                            (int)SnappedSelection.eEntityType.WorkPlane |
                                                            (int)SnappedSelection.eEntityType.WorkPoint);

        internal SnappedSelection.eEntityType SnapEntityFilter
        {
            get
            {
                return mSnapEntityType;
            }
            set
            {
                if (mSnapEntityType != value)
                {
                    mSnapEntityType = value;
                }
            }
        }

        /// <summary>
        /// After a position change the whole group is rebuilt and the flag is cleared. Otherwise
        /// only visibility, transform and colour are updated on the registered nodes.
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            if (mbPositionChanged)
            {
                ClearNodesForThisComponent();
                CreateComponentGraphicalRepresentation(FwModifier.GraphicsCache as Catalyst.Components.Display.Scene.Group);
                mbPositionChanged = false;
                return;
            }

            // These keys must match those registered in CreateGraphicalRepresentation. A missing
            // node is skipped.
            Node toNode = GetNodeForUpdate(UniqueIdentifier + "_To");
            if (toNode != null)
            {
                toNode.Attributes.SetVisibility(mTerminationType == TerminationType.To, NodePath.kIndeterminate);
            }
            Node allNode = GetNodeForUpdate(UniqueIdentifier + "_All");
            if (allNode != null)
            {
                allNode.Attributes.SetVisibility(mTerminationType == TerminationType.All, NodePath.kIndeterminate);
            }

            Node node = GetNodeForUpdate(UniqueIdentifier);
            if (node != null)
            {
                Matrix3d translateMatrix = new Matrix3d(true);
                Matrix3d rotationMatrix = new Matrix3d(true);
                // Flips the handle by rotating it half a turn about the U axis of the plane
                // through the current position whose normal is the direction.
                if (FlipDragHandleForNegativeValues)
                {
                    Plane p = new Plane(mCurrentPosition, mDirection);
                    rotationMatrix.setRotation(mCurrentPosition, p.directionU, Math.PI);
                }

                // The base-leading offset is applied only on the update where the leading
                // reference changes, and then the new reference is recorded. Example: with lengths
                // 32 and 24, the translation becomes the current position minus 56 times the
                // direction.
                if (mLeadingReference != mOldLeadingReference)
                {
                    Point3d pos = mCurrentPosition;
                    Vector3d direction = FlipDragHandleForNegativeValues ? -mDirection : mDirection;
                    if (mLeadingReference == DataForModifier.LeadingReference.BaseLeading)
                    {
                        pos -= direction * (mdCylLen + mdConeLen);
                    }
                    translateMatrix.setTranslation(pos);
                    mOldLeadingReference = mLeadingReference;

                }
                else
                {
                    translateMatrix.setTranslation(mCurrentPosition);
                }

                Matrix3d transformMatrix = new Matrix3d(true);
                transformMatrix = rotationMatrix * translateMatrix;
                node.Attributes.SetTransform(transformMatrix, NodePath.kIndeterminate);

                UpdateColor(node);
            }
        }

        /// <summary>
        /// Sizes derive from lineRadius 4: the shaft has radius 4 and length 32, the ring radius is
        /// 12, the cone radius is 8 and the cone length is 24.
        /// </summary>
        protected override void CreateGraphicalRepresentation(Catalyst.Components.Display.Scene.Group topNode)
        {
            Catalyst.Components.Display.Scene.Group handleGroup = new Catalyst.Components.Display.Scene.Group(topNode._StorageProvider);
            handleGroup.UserData = this;

            double lineRadius = 4.0;
            double coneLowerRadius = lineRadius * 3;
            double coneUpperRadius = lineRadius * 3;
            double cylRadius = lineRadius;
            double transparentCylRadius = lineRadius;
            double coneRadius = lineRadius;

            mdCylLen = lineRadius * 8;
            double headRadius = lineRadius * 2;
            mdConeLen = lineRadius * 6;

            Vector3d direction = FlipDragHandleForNegativeValues ? -mDirection : mDirection; ;
            Point3d firstPt = new Point3d(0, 0, 0);
            // Geometry is built about the local origin, and the group transform moves it to
            // mCurrentPosition. When the cone leads, the shapes are shifted back so the tip lands
            // at the origin. The reference built with is recorded for UpdateGraphicalRepresentation.
            mOldLeadingReference = LeadingReference;
            // Example with the base leading: firstPt lies at -56 along the direction and secondPt
            // at -24, so the 24-long cone runs from -24 to 0.
            if (LeadingReference == DataForModifier.LeadingReference.BaseLeading)
            {
                firstPt -= direction * (mdCylLen + mdConeLen); ;
            }

            Point3d secondPt = firstPt + direction * mdCylLen;

            // Shaft from firstPt along the direction, with both radii equal to lineRadius.
            Geometry cylGeom = Geometry.CreateCylinder(handleGroup._StorageProvider, firstPt, direction,
                coneRadius, transparentCylRadius, mdCylLen);
            cylGeom.PickPriority = 10;
            Instance cylNode = new Instance(cylGeom);
            cylNode.UserData = this;
            handleGroup.AddNode(cylNode);

            // The disc faces opposite the direction and caps the back end of the shaft.
            Geometry discGeom = Geometry.CreateDisc(handleGroup._StorageProvider, firstPt, -direction, transparentCylRadius);
            discGeom.PickPriority = 10;
            Instance discNode = new Instance(discGeom);
            discNode.UserData = this;
            handleGroup.AddNode(discNode);

            Point3d transFirstPt = firstPt + direction * mdCylLen;
            // Wide ring at the end of the shaft, with radius 12 and length 4, shown only in To
            // mode and registered under "_To" so updates can toggle it.
            Geometry transparentGeom = Geometry.CreateCylinder(handleGroup._StorageProvider, transFirstPt, direction,
                coneLowerRadius, coneUpperRadius, cylRadius);
            transparentGeom.PickPriority = 10;
            Instance transparentNode = new Instance(transparentGeom);
            transparentNode.UserData = this;
            transparentNode.Attributes.SetVisibility(mTerminationType == TerminationType.To, NodePath.kIndeterminate);
            handleGroup.AddNode(transparentNode);
            AddNodeForUpdate(UniqueIdentifier + "_To", transparentNode);

            // Main cone with radii 0 and 8 over length 24, starting where the shaft ends. It is
            // always visible.
            Geometry head2Geom = Geometry.CreateCylinder(handleGroup._StorageProvider, secondPt, direction,
                 0, headRadius, mdConeLen);
            head2Geom.PickPriority = 10;
            Instance head2Node = new Instance(head2Geom);
            head2Node.UserData = this;
            handleGroup.AddNode(head2Node);

            // Second cone starting 8 units (a third of 24) past the first, shown only in
            // through-all mode to give a doubled head. It is registered under "_All".
            Point3d thirdPt = secondPt + direction * mdConeLen / 3;
            Geometry head1Geom = Geometry.CreateCylinder(handleGroup._StorageProvider, thirdPt, direction,
                 0, headRadius, mdConeLen);
            head1Geom.PickPriority = 10;
            Instance head1Node = new Instance(head1Geom);
            head1Node.UserData = this;
            head1Node.Attributes.SetVisibility(mTerminationType == TerminationType.All, NodePath.kIndeterminate);
            handleGroup.AddNode(head1Node);
            AddNodeForUpdate(UniqueIdentifier + "_All", head1Node);

            Matrix3d translateMatrix = new Matrix3d(true);
            translateMatrix.setTranslation(mCurrentPosition);
            handleGroup.Attributes.SetTransform(translateMatrix, NodePath.kIndeterminate);

            // Set pixel size attribute to make sure grab handle can always be grabbed
            PixelScalingAttribute pixelAttribute = new PixelScalingAttribute(1f);
            handleGroup.Attributes.Add(pixelAttribute);

            handleGroup.Attributes.SetClipability(false, NodePath.kIndeterminate);

            // The group is made selectable only while the modifier is enabled.
            if (Modifier.Enabled)
            {
                handleGroup.Attributes.SetSelectability(mSelectivity, NodePath.kIndeterminate);
            }

            handleGroup.Attributes.SetDepthLayer(255, 64);

            UpdateColor(handleGroup);

            // capture the bounding box
            mBounds = handleGroup.Bounds;

            handleGroup.Attributes.SetLongevity(Catalyst.Components.Display.Attributes.LongevityAttribute.Durations.GraphicsCacheScope, NodePath.kIndeterminate);

            topNode.AddNode(handleGroup);
            // Registered so that UpdateGraphicalRepresentation can find the group and reset its
            // transform.
            AddNodeForUpdate(UniqueIdentifier, handleGroup);
        }

        /// <summary>
        /// Measures from the initial to the current position along the direction, and offers the
        /// three termination choices in the flyout. In To and through-all modes the HUD shows fixed
        /// text, while distance mode uses an empty frozen string.
        /// </summary>
        public override void UpdateDimension(Catalyst.Components.Display.Scene.Group topNode)
        {
            LinearDimensionData dimensionData = new LinearDimensionData(
                HUDModifier, 
                mCurrentPosition,
                mInitialPosition,
                mDirection);
            dimensionData.mbSupportsReanchor = true;
            // Negative values are allowed only when changes may go both ways.
            dimensionData.mPositiveValuesOnly = !BiDirectionalChange;
            dimensionData.mAttachZeroDimValueToPrompt = true;
            dimensionData.mSupportedUserGlyphFlyoutStrings.Add(CommandFrameworkRes.IDS_TERMINATION_TO);
            dimensionData.mSupportedUserGlyphFlyoutStrings.Add(CommandFrameworkRes.IDS_LIMIT_DISTANCE);
            dimensionData.mSupportedUserGlyphFlyoutStrings.Add(CommandFrameworkRes.IDS_TERMINATION_THROUGH_ALL);
            if (mTerminationType == TerminationType.All)
            {
                dimensionData.mFreezeHUDValueString = CommandFrameworkRes.IDS_TERMINATION_THROUGH_ALL;
            }
            else if (mTerminationType == TerminationType.To)
            {
                dimensionData.mFreezeHUDValueString = CommandFrameworkRes.IDS_TERMINATION_TO;
            }
            else if (mTerminationType == TerminationType.Distance)
            {
                dimensionData.mFreezeHUDValueString = string.Empty;
            }
            CreateOrUpdateHUDDimension(dimensionData);

            UpdateHUDReferencePoint(mCurrentPosition);

            // Add or update dimension extension lines, labels, etc.
            AddDisplayDimensionGraphics(topNode);
        }

        /// <summary>
        /// Any drag turns the handle back into a plain distance, whatever termination was chosen
        /// before.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
            mTerminationType = TerminationType.Distance;
            base.OnDragBegin(context);
        }

        /// <summary>
        /// Distance mode uses the base filter. To and through-all modes snap only to faces,
        /// vertices, work planes and work points by default.
        /// </summary>
        public override SnappedSelection.eEntityType InteractiveEntitySnap_GetSelectionFilter(List<Object> sources)
        {
            if (mTerminationType == TerminationType.Distance)
                return base.InteractiveEntitySnap_GetSelectionFilter(sources);
            else
                return mSnapEntityType;
        }

        /// <summary>
        /// The source is always the plane through the initial position with the direction as its
        /// normal. Snaps parallel to it are inferred only in distance mode.
        /// </summary>
        public override void InteractiveEntitySnap_GetSourceAndInferenceTypes(ref Dictionary<object, SnappedSelection.eSnapReferenceType> sources)
        {
            if (mTerminationType == TerminationType.Distance)
            {
                sources[new Plane(mInitialPosition, mDirection)] = SnappedSelection.eSnapReferenceType.Parallel;
            }
            else
                sources[new Plane(mInitialPosition, mDirection)] = SnappedSelection.eSnapReferenceType.UserDefined;
        }

        /// <summary>
        /// Outside distance mode, no extra inference operands are added.
        /// </summary>
        public override void InteractiveEntitySnap_GetContextSpecificOperands(SnappedSelection sel, ref List<Operand> list)
        {
            if (mTerminationType == TerminationType.Distance)
            {
                base.InteractiveEntitySnap_GetContextSpecificOperands(sel, ref list);
            }
        }

        /// <summary>
        /// Distance mode defers to the base. To mode needs a plane source and accepts targets the
        /// handle could reach along its direction. Through-all mode, and To without a plane source,
        /// reject every selection.
        /// </summary>
        public override bool InteractiveEntitySnap_IsValidSelection(SnappedSelection sel)
        {
            if (mTerminationType == TerminationType.Distance)
                return base.InteractiveEntitySnap_IsValidSelection(sel);
            else if (mTerminationType == TerminationType.To && sel.SnapSource is Plane)
            {
                // we allow face, workplane, vertex and workpoint as targets
                if (sel.PathedObject.Object is Face)
                {
                    FreewayFace face = sel.PathedObject.Object as FreewayFace;
                    FreewayProviderInformationForFace pi = face.ProviderInformation as FreewayProviderInformationForFace;

                    // A face without Freeway provider information, or whose face ID is no longer
                    // valid, is rejected.
                    if (pi == null || !FIBodyUtility.IsFaceValid(pi.mFaceID))
                    {
                        return false;
                    }
                    Plane SourceFace = sel.SnapSource as Plane;
                    if (face.Surface != null && face.Surface is Plane)
                    {
                        Plane tFace = face.Surface as Plane;
                        // A planar face is rejected if it lies in the source plane, or if its
                        // normal is perpendicular to the direction. With direction +Z, for
                        // example, the wall x = 5 is rejected.
                        if (tFace.isCoplanarTo(SourceFace, Tol.defaultTol))
                            return false;

                        Vector3d nNormal = tFace.normal;
                        if (nNormal.isPerpendicularTo(SourceFace.normal, Tol.defaultTol))
                            return false;
                    }
                    else if (face.Surface != null && face.Surface is Cylinder)
                    {
                        Cylinder tCyl = face.Surface as Cylinder;
                        Vector3d nAxis = tCyl.axisOfSymmetry;
                        // A cylindrical face is rejected when its axis runs along the direction.
                        // With direction +Z, any cylinder with a Z axis fails. Faces with other
                        // surface types fall through and are accepted.
                        if (nAxis.isParallelTo(SourceFace.normal, Tol.defaultTol))
                            return false;
                    }
                }
                else if (sel.SnapTarget is Plane || sel.SnapTarget is WorkPlane)
                {
                    Plane tFace = sel.SnapTarget as Plane;
                    Plane SourceFace = sel.SnapSource as Plane;
                    // Plane and work-plane targets get the same coplanar and perpendicular tests
                    // as planar faces.
                    if (tFace.isCoplanarTo(SourceFace, Tol.defaultTol))
                        return false;
                    if (tFace.normal.isPerpendicularTo(SourceFace.normal, Tol.defaultTol))
                        return false;
                    return true;
                }
                else if (sel.PathedObject.Object is Vertex || sel.PathedObject.Object is WorkPoint)
                {
                    Point3d tPoint = (Point3d)sel.SnapTarget;
                    Plane SourceFace = sel.SnapSource as Plane;
                    // A vertex or work point is rejected only when it lies on the source plane,
                    // where the distance would be zero.
                    if (SourceFace.isOn(tPoint))
                        return false;
                    return true;
                }
                else if (sel.PathedObject.Object is Body)
                {
                    return true;
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// To mode redraws and reports the hovered entity as a Changing event. Through-all mode
        /// does nothing.
        /// </summary>
        public override void InteractiveEntitySnap_OnEntityPreSelected(SnappedSelection sel)
        {
            if (mTerminationType == TerminationType.Distance)
            {
                base.InteractiveEntitySnap_OnEntityPreSelected(sel);
                return;
            }

            if (mTerminationType == TerminationType.To)
            {
                UpdateGraphics();
                FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.Changing, sel));
            }
        }

        /// <summary>
        /// Picking a target in To mode redraws and reports an End event carrying the selection.
        /// </summary>
        public override void InteractiveEntitySnap_OnEntitySelected(SnappedSelection sel)
        {
            if (mTerminationType == TerminationType.Distance)
            {
                base.InteractiveEntitySnap_OnEntitySelected(sel);
                return;
            }
            else if (mTerminationType == TerminationType.To)
            {
                UpdateGraphics();
                FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End, sel));
            }
        }

        /// <summary>
        /// To mode always shows the termination-to-body prompt, distance mode uses the base prompt,
        /// and through-all mode returns null.
        /// </summary>
        public override string InteractiveEntitySnap_GetPromptText(SnappedSelection sel)
        {
            if (mTerminationType == TerminationType.To)
            {
                return CommandFrameworkRes.IDS_TERMINATION_TO_BODY;
            }
            else if (mTerminationType == TerminationType.Distance)
            {
                return base.InteractiveEntitySnap_GetPromptText(sel);
            }
            return null;
        }
    }
}
