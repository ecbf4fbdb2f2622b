/*
 * Stores a list of ints as a byte array of gaps between neighbours, written by
 * DocumentPositionList.Add, and decodes them back into running totals on demand. The decoder
 * expects each value as a byte with the high bit clear, then bytes with the high bit set that each
 * add seven higher bits.
 */
using System.Collections.Generic;

namespace Hubble.Core.Entity
{
    public class CCompressIntList
    {
        /// <summary>
        /// Fixed after construction; each read of Values decodes it afresh.
        /// </summary>
        private byte[] Data;

        public CCompressIntList(List<int> input)
            : this(input, 8)
        {
        }

        public CCompressIntList(List<int> input, int capacity)
        {
            List<byte> tmpData = new List<byte>(capacity);
            // -1 marks that nothing is written yet, so the first value is stored whole and later
            // ones as differences.
            int TmpValue = -1;
            foreach (int Value in input)
            {
                if (TmpValue == -1)
                {
                    DocumentPositionList.Add(Value, tmpData);
                }
                else
                {
                    DocumentPositionList.Add(Value - TmpValue, tmpData);
                }
                TmpValue = Value;
            }

            Data = new byte[tmpData.Count];
            tmpData.CopyTo(Data);
        }

        public IEnumerator<int> Values
        {
            get
            {
                int v = -1;
                int shift;
                int currentValue;
                int result = -1;
                byte b;

                shift = 7;
                // -1 means no value is pending.
                currentValue = -1;
                foreach (byte TmpChar in Data)
                {
                    b = TmpChar;
                    // A clear high bit ends the pending value; bytes 0x01 then 0x82 decode to 1 +
                    // (2 << 7) = 257.
                    if ((b & 0x80) == 0)
                    {
                        // Get data stop flag.
                        if (currentValue >= 0)
                        {
                            if (result == -1)
                            {
                                result = currentValue;
                            }
                            else
                            {
                                result += currentValue;
                            }
                            v = result;
                            yield return v;
                        }
                        shift = 7;
                        currentValue = b & 0x7F;
                    }
                    else
                    {
                        // Get data.
                        currentValue += ((b & 0x7F) << shift);
                        shift += 7;
                    }
                }
                // The last value has no following start byte, so it is emitted here; bytes 0x05,
                // 0x03 yield 5 then 8.
                if (currentValue >= 0)
                {
                    yield return result == -1 ? currentValue : result + currentValue;
                }
                yield break;
            }
        }
    }
}
