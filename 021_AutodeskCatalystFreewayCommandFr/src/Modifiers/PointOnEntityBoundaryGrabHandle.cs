using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;

using MathUtil = Autodesk.Catalyst.Components.Core.Math.Util;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;


namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Grab handle to point align on entity boundaries 
    /// </summary>
    internal class PointOnEntityBoundaryGrabHandle : FreewayModelInferenceModifierComponent
    {
         #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="modifier">The modifier creating the grab handle</param>
        /// <param name="initialPosition">The initial position of the grab handle</param>
        /// <param name="inputConnectedEntites">The entities whose boundaries the grab handle moves on</param>
        /// <param name="identifier">The unique identifier of the grab handle</param>
        internal PointOnEntityBoundaryGrabHandle(FreewayModelInferenceModifier modifier, Point3d initialPosition, Set<PathedObject> inputConnectedEntites,string identifier)
            :base(modifier)
        {
            // The handle always starts at the given position, even when it sits on a point and no
            // boundary curves are built.
            mCurrentPosition = initialPosition;
            this.UniqueIdentifier = identifier;
            mEntityBoundaryCurves.Clear();
            // Only the first entity decides the branch, so every entity in the set is assumed to
            // be of that same kind; an empty set fails here.
            if (CommandsUtil.IsPointObject(inputConnectedEntites.GetAt(0)))
            {
                // A point entity leaves the curve lists empty, so later drags and the dimension
                // field do nothing for this handle.
                mbOnPoint = true;
                return;
            }
            if (((TypedPathedObject<object, object>)inputConnectedEntites.GetAt(0)).Object is Face)
            {
                List<TagIdType> selectedSketchFaceIds = new List<TagIdType>();
                List<TagIdType> selectedCutFaceIds = new List<TagIdType>();
                // Identity until a sketch profile face is seen; with several sketch faces the last
                // one's transform wins.
                Matrix3d sketchMatrix = new Matrix3d(true);
                foreach (PathedObject po in inputConnectedEntites)
                {
                    FreewayFace selectedFace = ((TypedPathedObject<object, object>)po).Object as FreewayFace;
                    FreewayProviderInformationForFace entityProviderTag = selectedFace.ProviderInformation as FreewayProviderInformationForFace;
                    TagIdType entityTagId = entityProviderTag.mFaceID;

                    if (CreationalCommandUtil.IsEntitySketchProfile(selectedFace))
                    {
                        selectedSketchFaceIds.Add(entityTagId);
                        Sketch parentSketch = selectedFace.Payload.Body.Owner as Sketch;
                        // Sketch profile faces are kept in sketch space, so their boundary needs
                        // the sketch transform passed to the combiner below.
                        sketchMatrix = parentSketch.Transform;
                    }
                    else
                    {
                        selectedCutFaceIds.Add(entityTagId);
                    }
                }
                List<List<Curve3d>> allBoundariesCurvesSets = new List<List<Curve3d>>();
                Dictionary<Curve3d, TagIdType> curveToFaceIdMap = new Dictionary<Curve3d, TagIdType>();
                // Sketch faces and cut faces are merged into one combined boundary set before
                // curves are extracted.
                FIBodyUtility.GetCombinedFacesBoundaryCurves(selectedSketchFaceIds,sketchMatrix, selectedCutFaceIds, allBoundariesCurvesSets);
                // Only the first boundary set is used; any further loops, such as holes, are
                // ignored, and an empty result throws here.
                mEntityBoundaryCurves = allBoundariesCurvesSets[0];

                FreewayOccurrencePath faceOccurrencePath = new FreewayOccurrencePath(inputConnectedEntites.GetAt(0));
                // The occurrence transform of the first face is applied to every curve, so all
                // selected faces are taken to share one occurrence.
                Matrix3d transform = faceOccurrencePath.NetTransformation;
                for (int i = 0; i < this.mEntityBoundaryCurves.Count; i++)
                {
                    mEntityBoundaryCurves[i] = this.mEntityBoundaryCurves[i].transformBy(transform) as Curve3d;
                }
                // Both fields hold the same list here; they part only when
                // ModifyPathStartPointForGrabHandles assigns a new list, so this keeps the curves
                // in their unreordered form.
                mOriginalEntityBoundaryCurves = mEntityBoundaryCurves;
            }
            else if (((TypedPathedObject<object, object>)inputConnectedEntites.GetAt(0)).Object is Edge)
            {
                foreach (PathedObject po in inputConnectedEntites)
                {
                    Edge edge = ((TypedPathedObject<object, object>)po).Object as Edge;
                    // Each edge is moved by its own occurrence path.
                    FreewayOccurrencePath edgeOccurrencePath = new FreewayOccurrencePath(po);
                    Matrix3d transform = edgeOccurrencePath.NetTransformation;
                    // Each edge is cast to Line to read its curve, so a non-line edge throws here.
                    Curve3d edgeCurve = ((Line)edge).Curve;
                    edgeCurve = edgeCurve.transformBy(transform) as Curve3d;
                    mEntityBoundaryCurves.Add(edgeCurve);
                }
            }
            else if (((TypedPathedObject<object, object>)inputConnectedEntites.GetAt(0)).Object is SketchCurve)
            {
                foreach (PathedObject po in inputConnectedEntites)
                {
                    SketchCurve sketchCurve = ((TypedPathedObject<object, object>)po).Object as SketchCurve;
                    Curve3d curve = sketchCurve.Curve3d;
                    FreewayOccurrencePath faceOccurrencePath = new FreewayOccurrencePath(po);
                    // A sketch curve lives in sketch space, so it is taken through the sketch
                    // transform and then the occurrence transform.
                    Matrix3d transform = faceOccurrencePath.NetTransformation * sketchCurve.Sketch.Transform;
                    curve = curve.transformBy(transform) as Curve3d;
                    mEntityBoundaryCurves.Add(curve);
                }

            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The output point after the grab handle.
        /// </summary>
        internal Point3d OutputPoint
        {
            get
            {
                return mCurrentPosition;
            }
        }
        /// <summary>
        /// The color of the sketch curve instances
        /// </summary>
        internal Color CurveInstanceColor
        {
            set
            {
                mCurveInstanceColor = value;
            }
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Retrieve the position to use for inferencing. 
        /// </summary>
        internal override Point3d PositionToInfer
        {
            get
            {
                return mCurrentPosition;
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Check if the boundary is a point boundary. 
        /// </summary>
        internal bool IsBoundaryPointEntity
        {
            get
            {
                return mbOnPoint;
            }
        }

        /// <summary>
        /// modify the path to start at the point
        /// </summary>
        internal void ModifyPathStartPointForGrabHandles()
        {
            List<Curve3d> curves = new List<Curve3d>();
            // The curve nearest the current position becomes the start of the reordered chain and
            // seeds the closest-curve lookup.
            mDefaultStartCurve = ModifierUtil.GetClosestCurve(this.mEntityBoundaryCurves, mCurrentPosition, null);
            mPreviousClosestCurve = mDefaultStartCurve;
            ChainUtil.ModifyPathCurvesToStartAtPoint(mCurrentPosition, mDefaultStartCurve, mEntityBoundaryCurves, ref curves);
            // After this the working curves begin at the handle, so arc lengths are measured from
            // here; the original curves stay untouched.
            mEntityBoundaryCurves = curves;
        }

        /// <summary>
        /// Find the param of the current position on current editable curve.
        /// </summary>
        /// <returns></returns>
        internal double GetParameterValueOnClosestCurve()
        {
            double param = 0.0;
            // The previous closest curve is passed in, presumably to keep the choice steady where
            // two curves are equally near, such as at a shared end.
            Curve3d foundCurve = ModifierUtil.GetClosestCurve(this.mEntityBoundaryCurves, mCurrentPosition,mPreviousClosestCurve);
            mPreviousClosestCurve = foundCurve;

            Interval profileInterval = foundCurve.interval;
            double profileIntervalSize = profileInterval.upper - profileInterval.lower;
            // The parameter is made relative to the interval start, so it runs from 0 to the
            // interval size.
            param = Math.Abs(foundCurve.paramOf(mCurrentPosition) - profileInterval.lower);
            // On a full circle the seam point can come back as 2π instead of 0; snapping it to 0
            // keeps the value in range and matches the start.
            if ((foundCurve is CircArc3d) && (Math.Abs(param - 2 * Math.PI) < Tol.defaultTol.equalPoint))
            {
                param = 0;
            }
            // Normalised to 0–1; for example, an interval of 2 to 6 and a point at 3 gives (3 − 2)
            // / 4 = 0.25. A zero-length interval divides by zero.
            param = param / profileIntervalSize;
            return param;
        }

        /// <summary>
        /// Find the param of the current position on the original curves.
        /// </summary>
        /// <returns></returns>
        internal double GetParameterValueOnOriginalCurves()
        {
            double param = 0.0;
            // Same as the closest-curve version but measured on the curves in their order before
            // the path was reordered.
            Curve3d foundCurve = ModifierUtil.GetClosestCurve(this.mOriginalEntityBoundaryCurves, mCurrentPosition, mPreviousClosestCurve);
            mPreviousClosestCurve = foundCurve;

            Interval profileInterval = foundCurve.interval;
            double profileIntervalSize = profileInterval.upper - profileInterval.lower;
            param = Math.Abs(foundCurve.paramOf(mCurrentPosition) - profileInterval.lower);
            if ((foundCurve is CircArc3d) && (Math.Abs(param - 2 * Math.PI) < Tol.defaultTol.equalPoint))
            {
                param = 0;
            }
            param = param / profileIntervalSize;
            return param;
        }

        /// <summary>
        /// Determine the arc length traversed by the grab point starting from the defualt start point on the defualt curve in modified path.
        /// </summary>
        /// <returns></returns>
        internal double GetArcLengthCoveredByGrabPoint()
        {
            CompositeCurveUtil compCurve = new CompositeCurveUtil(mEntityBoundaryCurves);
            // The length is measured along the working curves in order, so it depends on the start
            // set by ModifyPathStartPointForGrabHandles.
            return compCurve.GetArcLengthCoveredByPoint(mCurrentPosition);
        }

        /// <summary>
        /// Update the grab point to a given param on the curve at the given index.
        /// </summary>
        /// <param name="param"></param>
        /// <param name="curveIndex"></param>
        internal void UpdateGrabPointFromParameterOnCurve(double param, int curveIndex)
        {
            // curveIndex must be a valid index into the working curves; param 0 gives the interval
            // start and 1 its end.
            Curve3d curve = this.mEntityBoundaryCurves[curveIndex];

            Interval profileInterval = curve.interval;
            double profileIntervalSize = profileInterval.upper - profileInterval.lower; ;
            // Maps 0–1 back to the curve's own parameter; with an interval of 2 to 6, param 0.25
            // evaluates at 3.
            mCurrentPosition = curve.evalPoint((param * profileIntervalSize) + profileInterval.lower);
        }

        /// <summary>
        /// The position of the grab handle will be updated from the arc length
        /// </summary>
        internal void UpdateGrabPointFromArcLength(double length)
        {
            CompositeCurveUtil compCurve = new CompositeCurveUtil(mEntityBoundaryCurves);
            // The position follows the reordered path, so a length of 0 is the start point chosen
            // when the path was modified.
            mCurrentPosition = compCurve.GetPointAtArcLength(length);            
        }

         /// <summary>
        /// Update the grab point to a given param on the current curve.
        /// </summary>
        /// <param name="param"></param>
        private void UpdateGrabPoint(double param)
        {
            // The curve is picked from the current position, so the typed value applies to the
            // curve the handle is already on.
            Curve3d foundCurve = ModifierUtil.GetClosestCurve(this.mEntityBoundaryCurves, mCurrentPosition,mPreviousClosestCurve);

            Interval profileInterval = foundCurve.interval;
            double profileIntervalSize = profileInterval.upper - profileInterval.lower; ;
            mCurrentPosition = foundCurve.evalPoint((param * profileIntervalSize) + profileInterval.lower);
        }

        /// <summary>
        /// Update dimension.
        /// </summary>
        internal void UpdateDimension()
        {
            // Show dimension only if the grab handle is active, a drag is possible
            // and there are boundary curves.
            if (Active == true 
                && (Modifier as PointAlignmentOnEntityModifier).GetActiveComponentSinkType() != DragSinkType.DragNotPossible
                && mEntityBoundaryCurves.Count > 0)
            {
                // The edit field is created once and then reused; DeleteHUDDimension releases it.
                if (mParameterField == null)
                {
                    var fields = HUDController.CreateFields(false);
                    // If the HUD gives no field collection, the field stays null and the later
                    // update calls skip it.
                    if (fields != null)
                        mParameterField = fields.CreateEditField(UnitType.Distance, -1);
                }
                UpdateParameterFieldValue();
                UpdateParameterFieldPosition();
                // Giving the field focus lets the user type a 0–1 value straight away.
                HUDController.SetActiveEditField(mParameterField, true);
            }
            else
            {
                if (mParameterField != null)
                {
                    mParameterField.Owner.Display = false;
                }
            }
        }

        protected override void DeleteHUDDimension()
        {
            if (mParameterField != null)
            {
                // Focus is cleared before removal so the HUD keeps no active field that has been
                // removed.
                if (mParameterField.Active == true)
                    HUDController.ActiveEditField = null;
                var fields = mParameterField.Owner;
                if (fields != null)
                {
                    fields.Display = false;
                    HUDController.RemoveFields(fields);
                }
                mParameterField = null;
            }
            base.DeleteHUDDimension();
        }

        /// <summary>
        /// Update the parameter value 
        /// </summary>
        internal void UpdateParameterFieldValue()
        {
            if (mParameterField != null)
            {
                // The field shows the 0–1 position on the closest curve, not an arc length, even
                // though it was created as a distance field.
                string strValue = mParameterField.GetString(GetParameterValueOnClosestCurve());
                // The text is rewritten only when it changes, so the HUD does not redraw on every
                // update.
                if (strValue != mParameterField.Value)
                {
                    mParameterField.Value = strValue;
                    mParameterField.Owner.Update();
                }
            }
        }
        
        /// <summary>
        /// Update the screen position of the parameter field.
        /// </summary>
        private void UpdateParameterFieldPosition()
        {
            // Update the position of the HUD dimension.
            if (mParameterField != null)
            {
                ModelDocument document = Modifier.Application.ActiveDocument as ModelDocument;
                ModelWindow mw = document.DefaultModelWindow;
                Point2d device = mw.WorldToDevice(mCurrentPosition);
                // A 15-pixel offset to the right keeps the field from covering the handle.
                System.Drawing.Point screenPos = new System.Drawing.Point((int)device.x + 15, (int)device.y);
                mParameterField.Owner.Position = (mw as Window).MDIChild.PointToScreen(screenPos);
            }
        }

        /// <summary>
        /// Method to honor validation event on fields by HUD.
        /// </summary>
        /// <param name="context"></param>
        void hudEvents_OnValidateEditValue(HUDEditEventContext context)
        {
            // All handles share the HUD events, so only this handle's own field is handled.
            if (context.EditField == mParameterField)
            {
                double doubleValue;
                // check if there is any error in extracting by using the format token.
                if (mParameterField.GetValue(out doubleValue))
                {
                    // Values outside 0–1 are flagged as errors; the change handler then leaves the
                    // position untouched.
                    if (doubleValue < 0 || doubleValue > 1.0)
                    {
                        mParameterField.HasError = true;
                    }
                }
                // The event is marked handled even when parsing failed.
                context.Handled = true;
            }
        }

        /// <summary>
        /// Method to honor edit value event on fields by HUD.
        /// </summary>
        /// <param name="context"></param>
        void hudEvents_OnEditValueChanged(HUDEditEventContext context)
        {
            if (context.EditField == mParameterField)
            {
                if (!mParameterField.HasError)
                {
                    double doubleValue = 0.0;
                    if (mParameterField.GetValue(out doubleValue))
                    {
                        UpdateGrabPoint(doubleValue);
                        // Typing a value may happen before any drag has set an active curve, so
                        // index 0 is used as the default.
                        if ((Modifier as PointAlignmentOnEntityModifier).ActiveCurveIndex == -1)
                        {
                            (Modifier as PointAlignmentOnEntityModifier).ActiveCurveIndex = 0;
                        }
                        // An End event lets listeners take up the new position as a finished
                        // change.
                        FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End));
                        UpdateGraphics();
                    }
                }
                // The field is unlocked even after an error, so the user can type again.
                mParameterField.Locked = false;
                context.Handled = true;
            }
        }

        /// <summary>
        /// Method to honor escape or return on fields by HUD.
        /// </summary>
        /// <param name="context"></param>
        void hudEvents_OnHUDEventCommit(HUDEventContext context)
        {
            if (mParameterField != null)
            {
                mParameterField.Locked = false;
                context.Handled = true;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Override to initialize dynamic data used by this component.
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            Node pickNode = GetNodeForUpdate("pointOnCurve");

            // Update only if modifier is active
            if (pickNode != null)
            {
                Matrix3d translation = new Matrix3d(true);
                translation.setTranslation(mCurrentPosition);
                // Only the translation changes; the knob geometry itself stays at the origin.
                pickNode.Attributes.SetTransform(translation, (byte)AttributeContext.Internal);
                UpdateColor(pickNode);
            }
            PathedObject pathObj = new PathedObject(this);

            // Update sketch instances only if highlighted
            if (Modifier.Document.HighlightSet.Contains(pathObj))
            {
                // Boundary curves are drawn only while the handle is highlighted, so the user sees
                // the path it can slide along.
                ModifierUtil.AddCurveInstances(this.mEntityBoundaryCurves, this, 2.0f, mCurveInstanceColor, FwModifier.GraphicsCache as Group);
            }
        }

        /// <summary>
        /// Override to create one time graphics for for the pick node.
        /// client of the modifier will add these graphics node to the scene
        /// </summary>        
        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            // Create a knob geometry for the end points
            Geometry knob = Geometry.CreateSphere(topNode._StorageProvider, new Point3d(0.0, 0.0, 0.0), 5.0);
            knob.PickPriority = (byte)PickPriority.PointCurve;
            Instance knobInstance = new Instance(knob);
            knobInstance.Attributes.SetSelectability(true, (byte)AttributeContext.Internal);
            knobInstance.UserData = this;

            Matrix3d translation = new Matrix3d(true);
            translation.setTranslation(mCurrentPosition);
            knobInstance.Attributes.SetTransform(translation, (byte)AttributeContext.Internal);

            // Pixel scaling keeps the knob the same size on screen at any zoom.
            PixelScalingAttribute scaling = new PixelScalingAttribute(1);
            knobInstance.Attributes.Add(scaling);

            // Not clipped, so the knob stays visible even when section planes cut the model.
            knobInstance.Attributes.SetClipability(false, (byte)AttributeContext.Internal);

            // Set the pickable attribute on the node
            if (Modifier.Enabled)
            {
                knobInstance.Attributes.SetSelectability(true, (byte)AttributeContext.Internal);
            }

            // Set the depth layer for grabHandles.
            knobInstance.Attributes.SetDepthLayer((byte)DepthLayer.GrabHandles, (byte)AttributeContext.Internal);

            // put the knob in a time out state                  
            knobInstance.Attributes.SetLongevity(LongevityAttribute.Durations.TimeOut, (byte)AttributeContext.Internal);

            // Call this function to update color
            UpdateColor(knobInstance);
            topNode.AddNode(knobInstance);

            // The key must match the one read in UpdateGraphicalRepresentation, or position
            // updates never reach the knob.
            AddNodeForUpdate("pointOnCurve", knobInstance);

            PathedObject pathObj = new PathedObject(this);

            // Update sketch instances only if highlighted
            if (Modifier.Document.HighlightSet.Contains(pathObj))
            {
                ModifierUtil.AddCurveInstances(mEntityBoundaryCurves, this, 2.0f, mCurveInstanceColor, topNode);
            }
        }

        /// <summary>
        /// Override to update color of the grab handle based on state of the grab handle
        /// </summary>
        /// <param name="node">the node whose attribute will changed with new color</param>
        protected override void UpdateColor(Node node)
        {
            Color color = mDisplayColor;
            PathedObject pathObj = new PathedObject(this);
            if (Modifier.Document.HighlightSet.Contains(pathObj)
                || Active == true)
            {
                // Highlighted or active handles use the selection color; opacity still follows the
                // cursor distance.
                color = mSelectionColor;
            }

            StdMaterial material = new StdMaterial(node._StorageProvider);
            material.AmbientColor = color;
            material.DiffuseColor = color;
            material.Opacity = mCursorDistanceOpacityFactor;
            node.Attributes.SetAppearance(material, (byte)AttributeContext.Internal);
        }

        /// <summary>
        /// called every time the modifier is enabled
        /// </summary>
        public override void OnModifierEnabled()
        {
            // Mouse tracking runs only while the modifier is enabled; OnModifierDisabled removes
            // the same handlers, so the two must stay paired.
            Modifier.Application.EventManager.MouseEvents.OnMouseEventMove
                       += new MouseEventContextHandler(MouseEvents_OnMouseEventMove);

            base.OnModifierEnabled();

            // Used for keeping track of hud input values.
            HUDEvents hudEvents = HUDController.HUDEvents;
            hudEvents.OnHUDEventValidateEditValue += new HUDEditEventContextHandler(hudEvents_OnValidateEditValue);
            hudEvents.OnHUDEventEditValueChanged += new HUDEditEventContextHandler(hudEvents_OnEditValueChanged);
            hudEvents.OnHUDEventCommit += new HUDEventContextHandler(hudEvents_OnHUDEventCommit);
        }

        /// <summary>
        /// Called whenever a client modifier has been diabled
        /// </summary>
        public override void OnModifierDisabled()
        {
            // Removing a fresh delegate works because delegate equality compares target and
            // method.
            Modifier.Application.EventManager.MouseEvents.OnMouseEventMove
                       -= new MouseEventContextHandler(MouseEvents_OnMouseEventMove);

            base.OnModifierDisabled();

            // Unregister events.
            HUDEvents hudEvents = HUDController.HUDEvents;
            hudEvents.OnHUDEventValidateEditValue -= new HUDEditEventContextHandler(hudEvents_OnValidateEditValue);
            hudEvents.OnHUDEventEditValueChanged -= new HUDEditEventContextHandler(hudEvents_OnEditValueChanged);
            hudEvents.OnHUDEventCommit -= new HUDEventContextHandler(hudEvents_OnHUDEventCommit);
        }

        /// <summary>
        /// sets the opacity of the grab handle based on cursor position
        /// </summary>
        /// <param name="context"></param>
        private void MouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            Point2d tempPoint = ((Modifier.Application.ActiveDocument as ModelDocument).DefaultModelWindow).WorldToDevice(mCurrentPosition);
            System.Drawing.Point devicePortPoint = new System.Drawing.Point((int)tempPoint.x, (int)tempPoint.y);
            System.Drawing.Point currentScreenCenter = ((Modifier.Application.ActiveDocument as ModelDocument).DefaultModelWindow as Window).MDIChild.PointToScreen(devicePortPoint);
            // An 80-pixel square centred on the handle counts as near; inside it the handle
            // becomes fully opaque.
            int sizeOfGrabHandleWindow = 80;
            double topLeftX = currentScreenCenter.X - (sizeOfGrabHandleWindow / 2.0);
            double topLeftY = currentScreenCenter.Y - (sizeOfGrabHandleWindow / 2.0);
            System.Drawing.Point currentScreenTopLeft = new System.Drawing.Point((int)topLeftX, (int)topLeftY);
            System.Drawing.Size sizeOfGrabHandle = new System.Drawing.Size(sizeOfGrabHandleWindow, sizeOfGrabHandleWindow);
            System.Drawing.Rectangle nearGrabHandleWindow = new System.Drawing.Rectangle(currentScreenTopLeft, sizeOfGrabHandle);
            float cursorDistanceOpacityFactor = 0.5f;
            if (nearGrabHandleWindow.Contains(context.ScreenCursorPosition))
                cursorDistanceOpacityFactor = 1.0f;
            else
                cursorDistanceOpacityFactor = mDefaultOpacity;

            // update only if the opacity has changed
            if (mCursorDistanceOpacityFactor != cursorDistanceOpacityFactor)
            {
                mCursorDistanceOpacityFactor = cursorDistanceOpacityFactor;
                UpdateGraphics();
            }
        }

        /// <summary>
        /// Called during a drag operation
        /// </summary>
        /// <param name="context"></param>
        public override void OnDragMove(DragEventContext context)
        {
            UpdateDragData(context);
            base.OnDragMove(context);
        }

        /// <summary>
        /// Called at the end of a drag operation
        /// </summary>
        /// <param name="context">the Finish drag context</param>
        public override void OnDragEnd(DragEventEndContext context)
        {
            UpdateDragData(context);
            base.OnDragEnd(context);
        }

        /// <summary>
        /// Called when drag ends abnormally, happens generally for undo while a drag is active
        /// </summary>
        internal override void OnDragAbort()
        {
        }

        #region Module Variables
        /// <summary>
        /// Opacity of the handle while the cursor is away from it.
        /// </summary>
        public const float mDefaultOpacity = 0.2f;
        private List<Curve3d> mEntityBoundaryCurves = new List<Curve3d>();
        private Point3d mCurrentPosition;
        private float mCursorDistanceOpacityFactor = mDefaultOpacity;
        private List<Curve3d> mOriginalEntityBoundaryCurves = new List<Curve3d>();
        private HUDEditField mParameterField;
        private Curve3d mDefaultStartCurve;
        private Curve3d mPreviousClosestCurve;
        private bool mbOnPoint = false;
        private Color mCurveInstanceColor = Color.FromArgb(24, 150, 243);
        #endregion


        private void UpdateDragData(DragEventContext context)
        {
            Curve3d foundCurve = null;
            Point3d pointFound = new Point3d();
            ModelDocument activeDoc = Modifier.Application.ActiveDocument as ModelDocument;
            if (mEntityBoundaryCurves.Count > 0)
            {

                // The drag's screen position is projected onto the nearest boundary curve, so the
                // handle cannot leave the boundary.
                ModifierUtil.GetClosestCurve(context, activeDoc, mEntityBoundaryCurves, ref foundCurve, ref pointFound);
                mCurrentPosition = pointFound;
                // The index is taken from the working list, so it matches
                // UpdateGrabPointFromParameterOnCurve; with no match it is -1.
                int curveIndex = mEntityBoundaryCurves.IndexOf(foundCurve);
                (Modifier as PointAlignmentOnEntityModifier).ActiveCurveIndex = curveIndex;
            }
        }
       
        #endregion
    }
}
