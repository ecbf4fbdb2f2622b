/*
 * Makes lower-case hex digests of strings, MD5 over a chosen encoding or SHA1 over UTF-8, with
 * both passing their hash bytes through one hex formatter.
 */
using System.Security.Cryptography;
using System.Text;

namespace Common.Text
{
    /// <summary>
    /// 密码摘要
    /// </summary>
    public class MD5Def
    {
        /// <summary>
        /// MD5摘要，32位小写十六进制
        /// </summary>
        /// <param name="str">原文</param>
        /// <param name="charset">原文编码，如 utf-8</param>
        public static string GetMD5(string str, string charset)
        {
            using (MD5 md5 = MD5.Create())
            {
                // Encoding.GetEncoding throws for an unknown charset name.
                return ToHex(md5.ComputeHash(Encoding.GetEncoding(charset).GetBytes(str)));
            }
        }

        /// <summary>
        /// 新的密码摘要（SHA1，UTF-8），40位小写十六进制
        /// </summary>
        public static string GetMD5_New(string str)
        {
            // This computes SHA1, not MD5, so its output is 40 characters and will never match
            // GetMD5 for the same text.
            using (SHA1 sha1 = SHA1.Create())
            {
                return ToHex(sha1.ComputeHash(Encoding.UTF8.GetBytes(str)));
            }
        }

        private static string ToHex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            // "x2" gives two lower-case digits per byte, e.g. byte 10 gives "0a", so 16 bytes give
            // 32 characters.
            foreach (byte b in bytes)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
