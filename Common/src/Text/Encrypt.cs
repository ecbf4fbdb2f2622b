/*
 * Turns a string into Base64 text with DES under a fixed key and IV, and turns that text back into
 * the string. Decode only reverses text made by Encode with the same Key and IV.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common.Text
{
    /// <summary>
    /// 可逆加密（DES），用于地址栏中的ID等参数
    /// </summary>
    public class Encrypt
    {
        /// <summary>
        /// DES takes an 8-byte key and IV, so each of these strings must stay exactly 8 ASCII
        /// characters.
        /// </summary>
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("Cmn!Key8");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("Cmn!IV08");

        /// <summary>
        /// 加密，结果为Base64字符串
        /// </summary>
        public static string Encode(string data)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                {
                    // A null input is encrypted as an empty string, so it still gives one padded
                    // block of output.
                    byte[] bytes = Encoding.UTF8.GetBytes(data ?? "");
                    cs.Write(bytes, 0, bytes.Length);
                }
                // The CryptoStream is disposed before this read, which writes the final padded
                // block; ToArray still works on the closed MemoryStream.
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// 解密Encode的结果；为空时（地址栏没有该参数）返回空串，不是Encode的结果时抛出异常
        /// </summary>
        public static string Decode(string data)
        {
            // Null and empty input skip decryption, so a missing parameter gives an empty string.
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }
            // Text that is not valid Base64 throws a FormatException here, before any decryption.
            byte[] bytes = Convert.FromBase64String(data);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(Key, IV), CryptoStreamMode.Write))
                {
                    cs.Write(bytes, 0, bytes.Length);
                }
                // Bytes that do not decrypt with this key and padding throw a
                // CryptographicException when the CryptoStream is disposed, before this line runs.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
