using Autodesk.Catalyst.Components.Core.Math;
        using System.Windows.Forms;
        using System.Drawing;
        using Autodesk.Catalyst;
        using Autodesk.Catalyst.Components;
        using Autodesk.Catalyst.Components.Interfaces.Types;
        using Autodesk.Catalyst.Components.Interfaces.Storage;

        namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    /// <summary>
    /// CurvePoint class.
    /// </summary>
    public struct CurvePoint
    {
        // ---------------------------------------------------------------------
        // Private Fields
        // ---------------------------------------------------------------------
        private double mParam;
        /// <summary>
        /// Both fields are set only in the constructor, so a value never changes once built. The
        /// default struct value has parameter 0 and a default Point3d.
        /// </summary>
        private Point3d mPoint;


        // ---------------------------------------------------------------------
        // Public Methods
        // ---------------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the <see cref="CurvePoint"/> class.
        /// </summary>
        /// <param name="param">Parameter.</param>
        /// <param name="point">Point.</param>
        public CurvePoint(double param, Point3d point)
        {
            // The parameter and point are stored exactly as given. Nothing checks that the point
            // actually lies on any curve at that parameter.
            this.mParam = param;
            this.mPoint = point;
        }
        /// <summary>
        /// Gets the param.
        /// </summary>
        /// <value>The param.</value>
        public double Param
        { get { return this.mParam; } }
        /// <summary>
        /// Gets the point.
        /// </summary>
        /// <value>The point.</value>
        public Point3d Point
        {
            // Point3d is returned by value, so changing the copy a caller gets does not change
            // this CurvePoint.
            get { return this.mPoint; }
        }
    }
}
