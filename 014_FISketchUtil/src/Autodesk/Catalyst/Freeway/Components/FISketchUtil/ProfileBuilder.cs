namespace Autodesk.Catalyst.Freeway.Components.FISketchUtil
{
    public partial class ProfileBuilder
    {
        /// <summary>
        /// Read-only here; curves and boxes take tolerance as an argument.
        /// </summary>
        public double Tolerance
        {
            get { return m_tolerance; }
        }
    }
}
