using Framework.Core.Util;
using Xunit;

namespace Tests.Office
{
    public class FormulaTests
    {
        [Fact]
        public void CalculateRoundsTheFormulaToTheGivenDecimals()
        {
            string message;
            Assert.Equal("2.25", FormulaCompute.Calculate(2, "(1+2)*3/4", out message));
            Assert.Equal("", message);
            Assert.Equal("-0.3", FormulaCompute.Calculate(1, "-1/3", out message));
        }

        [Theory]
        [InlineData("1+")]
        [InlineData("2/(1-1)")]
        public void CalculateReportsABadFormulaInsteadOfAResult(string formula)
        {
            string message;
            Assert.Equal("", FormulaCompute.Calculate(2, formula, out message));
            Assert.NotEqual("", message);
        }
    }
}
