/*
 * Releases native memory when the application closes, by having the close-event handler call
 * CleanupInNativeMemory.
 */
using aiBase;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Display;

namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
    public partial class AliasShutter
    {
        public static void ApplicationEvents_OnApplicationClose( ApplicationEventContext context )
        {
            CleanupInNativeMemory();
        }
    }
}
