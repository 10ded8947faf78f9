using PhantasmLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Valmelor.Tests
{
    public class TextParserTests
    {
        [Fact]
        public void ReadsIntegersWithSurroundingSpace()
        {
            Assert.Equal(42, TextParser.getIntFromString(" 42 "));
        }
    }
}
