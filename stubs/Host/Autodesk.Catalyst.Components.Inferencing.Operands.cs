// Stand-in for the platform's inference operands (Autodesk.Catalyst.Components.Inferencing.Operands): the
// model geometry (points, lines, intersections) the solvers relate the cursor to. Not the real API.
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Inferencing.Operands
{
    /// <summary>A piece of model geometry the solvers relate the cursor to.</summary>
    public partial class Operand
    {
        public Operand(InferenceEvaluator evaluator, PathedObject source)
        {
            Evaluator = evaluator;
            Source = source;
        }

        public InferenceEvaluator Evaluator { get; private set; }
        public PathedObject Source { get; private set; }
        public Matrix3d LocalToWorldTransformation { get; set; } = Matrix3d.Identity;
    }

    public partial class OperandPoint : Operand
    {
        public OperandPoint(InferenceEvaluator evaluator, PathedObject source, Point3d localPoint)
            : base(evaluator, source)
        {
            LocalPoint = localPoint;
        }

        public Point3d LocalPoint { get; private set; }
    }

    /// <summary>A line of the model the cursor can snap onto.</summary>
    public partial class OperandLine : Operand
    {
        public OperandLine(InferenceEvaluator evaluator, PathedObject source, Line3d localLine)
            : base(evaluator, source)
        {
            LocalLine = localLine;
        }

        public Line3d LocalLine { get; private set; }
    }

    /// <summary>The start point of an entity as a point to snap to.</summary>
    public partial class OperandStartPoint : OperandPoint
    {
        public OperandStartPoint(InferenceEvaluator evaluator, PathedObject source, Point3d localPoint)
            : base(evaluator, source, localPoint)
        {
        }
    }
}
