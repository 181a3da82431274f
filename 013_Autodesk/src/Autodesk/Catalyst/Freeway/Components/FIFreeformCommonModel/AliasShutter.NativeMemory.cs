namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
    public partial class AliasShutter
    {
        /// <summary>
        /// Releases the native memory the freeform kernel keeps for the session.
        /// </summary>
        public static void CleanupInNativeMemory()
        {
            aiBase.Session.Shutdown();
        }
    }
}
