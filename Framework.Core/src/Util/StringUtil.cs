/*
 * Decrypts Base64 AES ciphertext with a key derived by hashing the SymmetricKey setting with
 * SHA-256.
 */
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace Framework.Core.Util
{
    /// <summary>
    /// 字符串工具
    /// </summary>
    public class StringUtil
    {
        /// <summary>
        /// 对称解密：Base64密文，AES，密钥和向量由 SymmetricKey 设置的SHA256摘要得出
        /// </summary>
        public static string DecryptSymmetric(string cipherText)
        {
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
            {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["SymmetricKey"] ?? string.Empty));
            }
            using (Aes aes = Aes.Create())
            {
                // The whole 32-byte digest is the key, so this is AES-256. The 16-byte IV is
                // copied from the first bytes of the same digest. Mode and padding keep their CBC
                // and PKCS7 defaults.
                aes.Key = hash;
                byte[] iv = new byte[16];
                Array.Copy(hash, iv, 16);
                aes.IV = iv;
                // Input that is not valid Base64 throws FormatException here.
                byte[] data = Convert.FromBase64String(cipherText);
                using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
    }
}
