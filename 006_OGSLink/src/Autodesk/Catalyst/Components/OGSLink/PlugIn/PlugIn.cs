namespace Autodesk.Catalyst.Components.OGSLink.PlugIn
{
    /// <summary>
    /// The link's plug-in: holds the render device for the rest of the link.
    /// </summary>
    internal unsafe class PlugIn
    {
        private static readonly PlugIn mInstance = new PlugIn();

        internal static PlugIn Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// The device the platform renders on; set when the platform hands it over.
        /// </summary>
        internal OGS.Devices.AVirtualDevice* Device;
    }
}
