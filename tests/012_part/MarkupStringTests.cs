/*
 * Checks that Module1.HasNonZeroChar, given a null first argument, returns true for a string
 * holding a character beyond one byte and false for a plain string and an empty one.
 */
extern alias DWFTranslator;
// W5: the markup exporter's test for characters beyond one byte.
using Xunit;
using Module1 = DWFTranslator::Module1;

namespace Tests.DWFTranslator
{
    public unsafe class MarkupStringTests
    {
        [Fact]
        public void AStringWithAWideCharacterHasANonZeroHighByte()
        {
            // fixed pins each literal and yields a char pointer to it; for the empty literal the
            // pointer is still valid and points at its terminating null.
            fixed (char* wide = "note \u03a9", narrow = "note", empty = "")
            {
                Assert.True(Module1.HasNonZeroChar(null, wide));
                Assert.False(Module1.HasNonZeroChar(null, narrow));
                Assert.False(Module1.HasNonZeroChar(null, empty));
            }
        }
    }
}
