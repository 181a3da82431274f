using System.Collections.Generic;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Modifier data set used to send data into the CurveEvaluationModifier.
    /// The purpose of this class is to avoid object dependency.
    /// </summary>
    public class DataForCurveEvaluationModifier : DataForModifier
    {
        /// <summary>
        /// Starts at CurvatureDisplayMode.Default; the modifier tests Comb, Outline, Shade and
        /// MinMaxRadius as separate flags of this value.
        /// </summary>
        private CurvatureDisplayMode mDisplayMode = CurvatureDisplayMode.Default;
        private TagIdType mEdgeId;
        private List<TagIdType> mG2EdgeIds;
        /// <summary>
        /// Comb scale multiplies the curvature vector to give the comb length; 10.0 matches the
        /// modifier's starting scale.
        /// </summary>
        private double mScale = 10.0;
        /// <summary>
        /// Number of comb teeth per edge; 21 matches the modifier's starting density, which clamps
        /// anything below 3 up to 3.
        /// </summary>
        private int mDensity = 21;
        private FICurveNetController mCurveNetController;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DataForCurveEvaluationModifier() : base()
        {
        }

        /// <summary>
        /// Gets or sets the display mode.
        /// </summary>
        public CurvatureDisplayMode DisplayMode
        {
            get { return mDisplayMode; }
            set { mDisplayMode = value; }
        }

        /// <summary>
        /// Gets or sets the selected edge id.
        /// </summary>
        public TagIdType EdgeId
        {
            get { return mEdgeId; }
            set { mEdgeId = value; }
        }

        /// <summary>
        /// Edges G2-connected to EdgeId, handed to the modifier with that edge.
        /// </summary>
        public List<TagIdType> G2EdgeIds
        {
            get { return mG2EdgeIds; }
            set { mG2EdgeIds = value; }
        }

        /// <summary>
        /// Gets or sets the comb scale.
        /// </summary>
        public double Scale
        {
            get { return mScale; }
            set { mScale = value; }
        }

        /// <summary>
        /// Gets or sets the comb influence density.
        /// </summary>
        public int Density
        {
            get { return mDensity; }
            set { mDensity = value; }
        }

        /// <summary>
        /// When set, curvature is evaluated through this controller instead of the body utility.
        /// </summary>
        public FICurveNetController CurveNetController
        {
            get { return mCurveNetController; }
            set { mCurveNetController = value; }
        }
    }
}
