using System;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    /// <summary>
    /// The kinds of sketch inference the evaluator recognizes; a set of them is active at a time.
    /// </summary>
    [Flags]
    public enum SkInferenceType
    {
        None = 0,
        CoincidentPoint = 0x1,
        OnCurve = 0x2,
        LineMidpoint = 0x4,
        Alignment = 0x8,
        GridSnap = 0x10,
        Tangent = 0x20,
        AxisAlignment = 0x40,
        Perpendicular = 0x80,
        Parallel = 0x100,
        All = 0x1FF
    }

    /// <summary>
    /// Holds the cursor in line with a touched point, along the sketch X axis or, failing that,
    /// the Y axis. Fixes one degree of freedom for each alignment found.
    /// </summary>
    public class InferenceAlignmentSolver
    {
        public InferenceAlignmentSolver()
        {
        }

        public void Evaluate(SkOperand[] sources, SketchInferenceSolverContext intent)
        {
            if (sources == null)
            {
                throw new ArgumentException("Parameter sources cannot be null");
            }

            if (intent == null)
            {
                throw new ArgumentException("Parameter intent cannot be null");
            }

            foreach (SkOperand source in sources)
            {
                if (intent.Satisfied)
                {
                    return;
                }

                SkPointOperand point = source as SkPointOperand;
                if (point == null || intent.CanSnapToPosition(point.Position))
                {
                    continue;
                }

                if (!Align(point.Position, Vector3d.kAxisX, intent))
                {
                    Align(point.Position, Vector3d.kAxisY, intent);
                }
            }
        }

        private bool Align(Point3d basePos, Vector3d direction, SketchInferenceSolverContext intent)
        {
            if (intent.IsRedundant(direction))
            {
                return false;
            }

            Line3d line = new Line3d(basePos, direction);
            Point3d onLinePoint = line.closestPointTo(intent.InferredPosition);
            if (!intent.CanSnapToPosition(onLinePoint))
            {
                return false;
            }

            intent.InferencesSatisfied.Add(new AxisAlignmentSkInference(onLinePoint, direction, basePos));
            return true;
        }
    }

    /// <summary>
    /// A grid point of the sketch; fixes both degrees of freedom.
    /// </summary>
    public class GridSnapSkInference : SketchInference
    {
        public GridSnapSkInference(Point3d inferredPosition)
            : base(inferredPosition, 2, null)
        {
        }
    }

    /// <summary>
    /// Snaps the cursor to the nearest point of the sketch grid when it lies within the snap
    /// distance.
    /// </summary>
    public class GridSnapSkInferenceSolver
    {
        public GridSnapSkInferenceSolver()
        {
        }

        public void Evaluate(SketchInferenceSolverContext intent)
        {
            if (intent == null)
            {
                throw new ArgumentException("Parameter intent cannot be null");
            }

            if (intent.Satisfied)
            {
                return;
            }

            Point3d position = intent.InferredPosition;
            double spacingX = intent.GridSpacingX;
            double spacingY = intent.GridSpacingY;
            if (spacingX <= 0.0 || spacingY <= 0.0)
            {
                return;
            }

            Point3d gridPoint = new Point3d(Math.Round(position.x / spacingX) * spacingX,
                                            Math.Round(position.y / spacingY) * spacingY,
                                            position.z);
            if (intent.CanSnapToPosition(gridPoint))
            {
                intent.InferencesSatisfied.Add(new GridSnapSkInference(gridPoint));
            }
        }
    }
}
