/*
 * Checks that the holder hands out a non-null system until it is disposed, and that a second
 * Dispose still leaves it null.
 */
using Autodesk.Catalyst.Freeway.Components.FIAssemblyUtil;
using Xunit;

namespace Tests.FIAssemblyUtil
{
    public class FIVCSSystemTests
    {
        [Fact]
        public unsafe void SystemIsHandedOutUntilReleasedOnce()
        {
            var holder = new FIVCSSystem();
            Assert.True(holder.GetVCSSystem() != null);
            holder.Dispose();
            holder.Dispose();
            Assert.True(holder.GetVCSSystem() == null);
        }
    }
}
