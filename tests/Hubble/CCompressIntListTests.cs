/*
 * Round-trips an ascending list of ints, with gaps from 3 up to 69700, through CCompressIntList
 * and reads them back in order through its Values enumerator.
 */
using System.Collections.Generic;
using Hubble.Core.Entity;
using Xunit;

namespace Tests
{
    public class CCompressIntListTests
    {
        [Fact]
        public void AscendingNumbersComeBackWhole()
        {
            var input = new List<int> { 5, 8, 12, 300, 70000 };
            var list = new CCompressIntList(input);
            var output = new List<int>();
            IEnumerator<int> values = list.Values;
            while (values.MoveNext()) output.Add(values.Current);
            Assert.Equal(input, output);
        }
    }
}
