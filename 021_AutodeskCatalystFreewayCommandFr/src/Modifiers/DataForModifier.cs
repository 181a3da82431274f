using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Modifiers;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Class holding the data a modifier is started with.
    /// </summary>
    public class DataForModifier
    {
        /// <summary>
        /// How a fillet handle is initialized.
        /// </summary>
        public enum FilletHandleInitType
        {
            Init_Using_Angle,
            Init_Using_Radius
        }

        /// <summary>
        /// Which end of the modifier leads.
        /// </summary>
        public enum LeadingReference
        {
            TipLeading,
            BaseLeading
        }

        /// <summary>
        /// Edge points and their ids are parallel arrays, so entries at the same index go together.
        /// </summary>
        public object[] mEdgePoints;
        public int[] mEdgePointsId;
        public Point3d mModifierPoint;
        public Vector3d mModifierVector;
        public bool mbReinitToCurrentLocation;
        public ModelSelection mSelectionForModifier;
        public bool mInitializeFromSelection;
        public bool mReverseNormal;
        public double mFilletInitAngle;
        public double mFilletInitRadius;
        public double mDistance;
        public double mMinDistance;
        public FilletHandleInitType mFilletHandleInitType;
        public bool mbSyncPosition;
        public bool mEnableDimensions;
        public bool mChangeInitPositionForCylinder;
        public bool mEnableInferencing;
        public SketchInferencingMode mSketchInferencingMode;
        public Bounds mReferenceBounds;
        public bool mEnableDragByMove;
        /// <summary>
        /// Only this assembly can clear it; by default the modifier accepts positive values only.
        /// </summary>
        internal bool mPositiveValuesOnly = true;
        /// <summary>
        /// By default the base end leads.
        /// </summary>
        public LeadingReference mLeadingReference = LeadingReference.BaseLeading;
        /// <summary>
        /// Capacity 1: most modifiers hold a single prompt keyed by component name.
        /// </summary>
        public Dictionary<string, string> mModifierPromptMap = new Dictionary<string, string>(1);
        public Dictionary<string, FreewayHUDContextMenu> mModifierContextMenuMap = new Dictionary<string, FreewayHUDContextMenu>(1);
        public Dictionary<string, InferenceType> mModifierComponentInferenceType = new Dictionary<string, InferenceType>();
        public Dictionary<string, SkInferenceType> mSketchModifierInferenceTypes = new Dictionary<string, SkInferenceType>();
        public bool mDisplayCoordinateHUD = true;
        /// <summary>
        /// Default chamfer references are the X and Y axes unless a command sets them.
        /// </summary>
        public Vector3d mChamferRefereceDirection1 = Vector3d.kAxisX;
        public Vector3d mChamferRefereceDirection2 = Vector3d.kAxisY;
        public Color mModifierDisplayColor = Color.Red;
        public double mDisplayScalingFactor = 1.0;
        /// <summary>
        /// Empty means no tooltip identifier is set.
        /// </summary>
        public string mToolTipIdentifier = string.Empty;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataForModifier()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="refPoint">The reference point of the modifier.</param>
        /// <param name="vector">The direction of the modifier.</param>
        public DataForModifier(Point3d refPoint, Vector3d vector)
        {
            mModifierPoint = refPoint;
            mModifierVector = vector;
            // A point and vector start the modifier directly, so no selection is used.
            mSelectionForModifier = null;
            mInitializeFromSelection = false;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="selectionForModifier">The selection to initialize the modifier from.</param>
        public DataForModifier(ModelSelection selectionForModifier)
        {
            mSelectionForModifier = selectionForModifier;
            // The modifier is set up from the selection instead of from a point and vector.
            mInitializeFromSelection = true;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="selectionForModifier">The selection to initialize the modifier from.</param>
        /// <param name="reverseDirection">Whether the normal is reversed.</param>
        public DataForModifier(ModelSelection selectionForModifier, bool reverseDirection)
        {
            mSelectionForModifier = selectionForModifier;
            mInitializeFromSelection = true;
            // Same as the selection constructor, but the caller also picks which way the normal
            // faces.
            mReverseNormal = reverseDirection;
        }
    }

    /// <summary>
    /// Class holding data specific to the PointAlignmentOnEntityModifier.
    /// </summary>
    public class DataForPointAlignmentOnEntityModifier : DataForModifier
    {
        /// <summary>
        /// The selected entity sets on whose boundaries the grab points are placed.
        /// </summary>
        public List<Set<PathedObject>> mProfileEntities;

        /// <summary>
        /// Position of Grab locations on corresponding entity curves.
        /// </summary>        
        public List<List<Point3d>> mPointAlignmentData;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="profileEntities">The selected entity sets.</param>
        /// <param name="pointAlignmentData">Position of grab points on corresponding entity curves.</param>
        public DataForPointAlignmentOnEntityModifier(List<Set<PathedObject>> profileEntities, List<List<Point3d>> pointAlignmentData)
        {
            // Both lists go by index: each entity set lines up with the grab points listed at the
            // same position.
            mProfileEntities = profileEntities;
            mPointAlignmentData = pointAlignmentData;
        }
    }
}
