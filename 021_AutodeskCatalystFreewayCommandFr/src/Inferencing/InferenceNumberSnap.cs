/*
 * Inference that carries a snapped number instead of a world location. The number is fixed by the
 * constructor and read back through GetNumberSnapped, and InferredWorldPosition always returns a
 * newly constructed default Point3d.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Inferencing;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Inferencing
{
    internal class InferenceNumberSnap : Inference
    {
        double mSnappedNumber = -1;

        public InferenceNumberSnap(InferenceSolver solver, InferenceWeight weight,
            double number) : base(solver, weight)
        {
            mSnappedNumber = number;
        }

        public double GetNumberSnapped
        {
            get
            {
                return mSnappedNumber;
            }
        }

        public override Point3d InferredWorldPosition
        {
            get
            {
                return new Point3d();
            }
        }
    }
}
