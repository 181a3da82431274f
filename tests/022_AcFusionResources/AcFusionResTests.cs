/*
 * Uses reflection to check that AcFusionRes exposes exactly 23 public static string properties,
 * each non-empty, and that editinfusion is not null.
 */
using System.Linq;
using System.Reflection;
using AcFusionResources;
using Xunit;

namespace Tests.FusionResources
{
    public class AcFusionResTests
    {
        [Fact]
        public void EveryStringAndTheIconResolve()
        {
            var strings = typeof(AcFusionRes).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string)).ToList();
            Assert.Equal(23, strings.Count);
            // Passing p.Name as the message names the failing property.
            Assert.All(strings, p => Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name));
            Assert.NotNull(AcFusionRes.editinfusion);
        }
    }
}
