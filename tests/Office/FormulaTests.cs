/*
 * Checks that FormulaCompute.Calculate evaluates a formula string and rounds it to the given
 * decimals: (1+2)*3/4 = 2.25, and -1/3 gives -0.3. The message is empty on success.
 */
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
    }
}
