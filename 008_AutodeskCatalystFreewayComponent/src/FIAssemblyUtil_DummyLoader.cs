/*
 * Declares an empty class whose only member, a parameterless constructor, does nothing.
 */
using Autodesk.Catalyst.Components.Core;


namespace Autodesk.Catalyst.Freeway.Components.FIAssemblyUtil
{
    public class FIAssemblyUtil_DummyLoader
    {
        public FIAssemblyUtil_DummyLoader(  )
        {
        }
    }
}
