using System;
using Autodesk.Catalyst.Components.Inferencing.Operands;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using cmpm = Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Inferencing;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Inferencing
{
    /// <summary>
    /// This class defines an operand object that describes a FreewaySurface
    /// </summary>
    public class OperandFreewaySurface : Operand
    {
        private cmpm.Surface mSurfaceLocal = null;
        private cmpm.Surface mSurfaceWorld = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="evaluator"></param>
        /// <param name="source"></param>
        /// <param name="localSurface"></param>
        public OperandFreewaySurface(InferenceEvaluator evaluator, PathedObject source,
                                     Surface localSurface)
            : base(evaluator, source)
        {
            mSurfaceLocal = localSurface;
        } // OperandFreewaySurface

        /// <summary>
        /// Gets or sets the SurfaceLocal
        /// </summary>
        /// <remarks>
        /// Setting the SurfaceLocal resets the SurfaceWorld, which is computed again on demand.
        /// </remarks>
        public Surface SurfaceLocal
        {
            get { return mSurfaceLocal; }
            set 
            { 
                mSurfaceLocal = value;
                mSurfaceWorld = null;
            }
        }
        /// <summary>
        /// Gets the SurfaceWorld
        /// </summary>
        public Surface SurfaceWorld
        {
            get 
            {
                if (null == mSurfaceWorld)
                {
                    // Cached until SurfaceLocal changes. A null local surface throws here, and a
                    // transform that yields no Surface stores null, so it is redone on the next
                    // read.
                    mSurfaceWorld = mSurfaceLocal.transformBy(LocalToWorldTransformation) as Surface;
                }
                return mSurfaceWorld;
            }
        }
    }
}
