using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Controls;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework
{
    public delegate void SkInferencerEventContextHandler(SkInferencerEventContext context);
    public delegate void SkInferencerDragEventContextHandler(SkInferencerDragEventContext context);
    public delegate void SkInferencerDragEventQueryContextHandler(SkInferencerDragEventQueryContext context);

    /// <summary>
    /// The intents of a sketch command in the order they were placed; the last one is being
    /// placed now.
    /// </summary>
    public class SketchIntents : List<SketchInferenceSolverContext>
    {
    }

    /// <summary>
    /// What the inferencing of a sketch command works on: the sketch, the plane the cursor is held
    /// to (in sketch coordinates), the evaluator context built from the sketch and the intents.
    /// A new data starts with one intent, which is active.
    /// </summary>
    public class SketchInferenceData
    {
        private ModelDocument mDocument;
        private Sketch mSketch;
        private Plane mConstrainedPlane;
        private SketchInferenceEvaluatorContext mEvaluatorContext;
        private SketchIntents mIntents = new SketchIntents();
        private SketchInferenceSolverContext mActiveIntent;

        public SketchInferenceData(ModelDocument document, Sketch sketch, Plane constrainedPlane)
        {
            mDocument = document;
            mSketch = sketch;
            mEvaluatorContext = new SketchInferenceEvaluatorContext(document, sketch, constrainedPlane);
            mConstrainedPlane = mEvaluatorContext.ConstrainedPlane;
            mActiveIntent = new SketchInferenceSolverContext(mEvaluatorContext);
            mIntents.Add(mActiveIntent);
        }

        public Sketch Sketch
        {
            get { return mSketch; }
        }

        public Plane ConstrainedPlane
        {
            get { return mConstrainedPlane; }
        }

        public SketchInferenceEvaluatorContext EvaluatorContext
        {
            get { return mEvaluatorContext; }
        }

        public SketchIntents Intents
        {
            get { return mIntents; }
        }

        public SketchInferenceSolverContext ActiveIntent
        {
            get { return mActiveIntent; }
        }

        /// <summary>
        /// Where the ray through the device point meets the constrained plane, in sketch
        /// coordinates; false when the ray runs parallel to the plane.
        /// </summary>
        public bool GetSketchPosition(System.Drawing.Point devicePoint, out Point3d sketchPosition)
        {
            sketchPosition = new Point3d();
            Ray3d worldRay = mDocument.DefaultModelWindow.GetRayFromDevice(new Point2d(devicePoint));
            Matrix3d toSketch = mSketch.Transform.GetInverse();
            Line3d sketchLine = new Line3d(toSketch * worldRay.pointOnLine, toSketch * worldRay.direction);
            return sketchLine.intersectWith(mConstrainedPlane, ref sketchPosition);
        }
    }

    /// <summary>
    /// A command interactor that works on a sketch: it holds the active sketch, the inference
    /// data of the sketch and the inferencer events that turn the mouse into sketch positions
    /// while the command runs.
    /// </summary>
    public abstract class FreewaySketchInteractor : FreewayHUDCmdInteractor
    {
        private SketchInferenceData mInferenceData;
        private SkInferencerEvents mInferencerEvents;

        public FreewaySketchInteractor(Application app, FreewayDocument doc, Command cmd)
            : base(app, doc, cmd)
        {
            mInferencerEvents = new SkInferencerEvents(app);
        }

        /// <summary>
        /// The sketch of the document's creation context.
        /// </summary>
        public Sketch ActiveSketch
        {
            get
            {
                FreewayDocument doc = Document as FreewayDocument;
                if (doc == null || doc.Sheet3D == null || doc.Sheet3D.Freeway3DCreationContext == null)
                    return null;
                return doc.Sheet3D.Freeway3DCreationContext.ActiveSketch;
            }
            set
            {
                FreewayDocument doc = Document as FreewayDocument;
                if (doc != null && doc.Sheet3D != null && doc.Sheet3D.Freeway3DCreationContext != null)
                    doc.Sheet3D.Freeway3DCreationContext.ActiveSketch = value;
            }
        }

        /// <summary>
        /// Setting it hands the data to the inferencer events.
        /// </summary>
        public SketchInferenceData InferenceData
        {
            get { return mInferenceData; }
            set
            {
                mInferenceData = value;
                mInferencerEvents.InferenceData = value;
            }
        }

        public SkInferencerEvents InferencerEvents
        {
            get { return mInferencerEvents; }
        }

        public override void OnBegin()
        {
            mInferencerEvents.Enabled = true;
            base.OnBegin();
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            base.OnEnd(reason);
            mInferencerEvents.Enabled = false;
        }
    }

    /// <summary>
    /// Event arguments of the states of sketch commands.
    /// </summary>
    public class SketchCommandStateEventArgs : CommandStateEventArgs
    {
        /// <summary>
        /// The sketch is to stay as it is from this event on.
        /// </summary>
        public bool eventFreezeSketch;
    }
}

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Controls
{
    /// <summary>
    /// Takes the coordinates typed in the HUD coordinate fields.
    /// </summary>
    public interface ISketchCoordinateEditEventHandler
    {
        void OnCoordinateFieldEdit(double value, HUDSketchCoordinateField.CoordinateField field, HUDSketchCoordinateField.CoordsEditContext context);
    }
}

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// The sketch a sketch command draws on, seen from the HUD and the dimensions: the plane in
    /// sketch coordinates and the way to world coordinates.
    /// </summary>
    public class SketchCommandData
    {
        private FreewayDocument mFreewayDocument;
        private Sketch mSketch;
        private Plane mConstrainedPlane;

        public SketchCommandData(FreewayDocument document, Sketch sketch, Plane constrainedPlane)
        {
            mFreewayDocument = document;
            mSketch = sketch;
            mConstrainedPlane = constrainedPlane;
        }

        public FreewayDocument FreewayDocument
        {
            get { return mFreewayDocument; }
        }

        public Plane ConstrainedPlane
        {
            get { return mConstrainedPlane; }
        }

        public Point3d GetWorldPosition(Point3d sketchPosition)
        {
            return mSketch.Transform * sketchPosition;
        }

        /// <summary>
        /// The world length that the given number of pixels covers at the sketch position.
        /// </summary>
        public double GetSnapDistance(Point3d sketchPosition, int pixels)
        {
            Point3d worldPoint = GetWorldPosition(sketchPosition);
            ModelWindow window = mFreewayDocument.DefaultModelWindow;
            Ray3d ray = window.GetRayFromWorld(worldPoint, pixels);
            return window.GetDeviceSizeForWorldSize(pixels, worldPoint.distanceTo(ray.pointOnLine));
        }

        /// <summary>
        /// The XY plane of the sketch in world coordinates.
        /// </summary>
        public static Plane GetDefaultWorldPlane(Sketch sketch)
        {
            return sketch.Transform * new Plane();
        }
    }
}
