using System.Collections.Generic;

namespace Hubble.Core.Entity
{
    public class DocumentPositionList
    {
        /// <summary>
        /// Appends one non-negative number in the form CCompressIntList.Values reads: a start byte
        /// with the high bit clear holding the low 7 bits, then one byte with the high bit set for
        /// each further 7 bits.
        /// </summary>
        public static void Add(int value, List<byte> buf)
        {
            buf.Add((byte)(value & 0x7F));
            value >>= 7;
            while (value > 0)
            {
                buf.Add((byte)(0x80 | (value & 0x7F)));
                value >>= 7;
            }
        }
    }
}
