using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Inferencing;
using System;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    /// <summary>
    /// A collection of inferences that affect the desired behavior
    /// of a Command.
    /// </summary>
    public class SketchInferences : IEnumerable
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the SketchInferences class.
        /// </summary>
        /// <param name="solverContext">A SketchInferenceSolverContext instance.</param>
        public SketchInferences(SketchInferenceSolverContext solverContext)
        {
            if( null == solverContext )
            {
                throw new System.ArgumentException("Parameter solverContext cannot be null");
            }

            mSolverContext = solverContext;
            mInferences = new List<SketchInference>();
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Called by subclasses to access the inference solver context.
        /// </summary>
        private SketchInferenceSolverContext SolverContext
        {
            get { return mSolverContext; }
        }

        public int Count 
        {
            get { return mInferences.Count; }
        }

        public SketchInference this[int index]
        {
            get { return mInferences[index]; }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Adds an inference to the collection of inferences.
        /// </summary>
        /// <param name="inference">The inference to add.</param>
        public void Add( SketchInference inference )
        {
            // A null inference is ignored; counts and position stay unchanged.
            if( null == inference )
            {
                return;
            }

            // Check if we have an inference that can
            // be precisely moved
            Point3d moveToPoint;
            // Applies only to a second inference that removes one DOF while DOF remain. Both
            // curves are moved to the point MoveToPrecise finds for them.
            if( Count == 1 &&
                SolverContext.RemainingDOF > 0 &&
                inference.SatisfiesDOF == 1 &&
                InferenceUtil.MoveToPrecise( inference.Curve3d, mInferences[ 0 ].Curve3d, inference.InferredPosition, out moveToPoint ) )
            {
                double distanceSquared = ( moveToPoint - inference.InferredPosition ).lengthSqrd();
                // The full squared distance is tested against the snap tolerance.
                // If it is too far, the new inference is dropped and RemainingDOF stays as it was.
                if( SolverContext.IsCloseSquared( distanceSquared ) )
                {
                    inference.InferredPosition = moveToPoint;
                    mInferences[ 0 ].InferredPosition = moveToPoint;
                }
                else
                {
                    // Cannot update inferences due to distance constraint
                    return;
                }
            }

            // Every accepted inference lowers RemainingDOF. It also sets the context position, so
            // the last one added decides it.
            mSolverContext.RemainingDOF -= inference.SatisfiesDOF;
            mSolverContext.InferredPosition = inference.InferredPosition;

            mInferences.Add( inference );
        }

        /// <summary>
        /// Removes an inference from the list.
        /// </summary>
        /// <param name="inference">Inference to remove.</param>
        public void Remove(SketchInference inference)
        {
            bool isFound = mInferences.Contains(inference);
            if (isFound)
            {
                mInferences.Remove(inference);
                // Only DOF are given back; the context's InferredPosition keeps its last value.
                mSolverContext.RemainingDOF += inference.SatisfiesDOF;
            }
        }

        /// <summary>
        /// Resets all the inferences to their initial state.
        /// </summary>
        public void RemoveAll()
        {
            mInferences.Clear();
            // Resets to 2 whatever was held before.
            SolverContext.RemainingDOF = 2;
        }

        /// <summary>
        /// Determines if the inference list contains a given inference.
        /// </summary>
        /// <param name="inference">Inference to search for.</param>
        public bool Contains(SketchInference inference)
        {
            return mInferences.Contains(inference);
        }
        #endregion Methods

        #region Private Members
        /// <summary>
        /// The list of inferences.
        /// </summary>
        private List<SketchInference> mInferences;

        /// <summary>
        /// The context for the solvers.
        /// </summary>
        private SketchInferenceSolverContext mSolverContext;
        #endregion Private Members

        #region IEnumerable Members
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return mInferences.GetEnumerator();
        }
        #endregion IEnumerable Members
    }
}
