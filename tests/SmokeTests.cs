namespace Tests
{
    using Xunit;

    public class SmokeTests
    {
        [Fact]
        public void Placeholder()
        {
            Assert.NotNull(typeof(NGSolutionGlobals.GlobalEnumerations));
        }
    }
}
