using System;
using System.Text;
using System.Security.Cryptography;

namespace Common.RandomNumber
{
    /// <summary>
    /// Draws from RNGCryptoServiceProvider through a single 4-byte buffer shared by all calls.
    /// </summary>
    public class RNG
    {
        static RNGCryptoServiceProvider rngp = new RNGCryptoServiceProvider();
        static byte[] rb = new byte[4];

        /// <summary>
        /// Returns a non-negative random integer.
        /// </summary>
        /// <returns></returns>
        internal static int Next()
        {
            int value;
            lock (rb)
            {
                rngp.GetBytes(rb);
                value = BitConverter.ToInt32(rb, 0);
            }
            if (value < 0) value = -value;
            return value;
        }

        /// <summary>
        /// Returns a non-negative random integer that is less than the specified maximum, 
        /// should be positive.
        /// </summary>
        /// <param name="max"></param>
        /// <returns></returns>
        internal static int Next(int max)
        {
            int value;
            lock (rb)
            {
                rngp.GetBytes(rb);
                value = BitConverter.ToInt32(rb, 0);
            }
            // The modulo by max + 1 gives a range of 0 to max inclusive, so max 0 always returns
            // 0.
            value = value % (max + 1);
            if (value < 0) value = -value;
            return value;
        }

        /// <summary>
        /// Returns a random integer that is within a specified range. 
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static int Next(int min, int max)
        {
            // Inclusive at both ends. For example, Next(2, 5) is Next(3) + 2, which gives a value
            // from 2 to 5.
            int value = Next(max - min) + min;
            return value;
        }
    }
}
