// Stand-in for the platform's move utility: the move a step gives the bodies it splits, set around the step and
// released after it; not the real API. It keeps what was set.
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Utils
{
    public static partial class MoveCommandsUtil
    {
        public static FreewayDocument Document { get; private set; }
        public static Matrix3d? MoveMatrix { get; private set; }

        public static void SetMoveMatrix(FreewayDocument document, Matrix3d matrix)
        {
            Document = document;
            MoveMatrix = matrix;
        }

        public static void ReleaseMoveMatrix()
        {
            Document = null;
            MoveMatrix = null;
        }
    }
}
