/*
 * Encrypts and decrypts strings with Rijndael under one fixed key and IV. Text is turned into
 * UTF-8 bytes, run through the transform, then written as Base64; DecryptDES runs the same steps
 * in reverse. Because the key and IV never change, equal inputs always give equal outputs, and
 * whatever EncryptDES produces, DecryptDES can read back.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace HostControler
{
    /// <summary>
    /// 文档文件名的加密、解密（Rijndael，结果为 Base64）：EncryptFilePath=1 时上传的文件名加密后存入 FilePath，
    /// IsCompress=1 的记录读出时解密
    /// </summary>
    public class RijndaelHelper
    {
        /// <summary>
        /// The key length sets the Rijndael key size and the IV must match the block size; changing
        /// either string's length breaks CreateEncryptor and CreateDecryptor, and changing its
        /// content makes stored values undecryptable.
        /// </summary>
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("FlexPaperFilePathRijndaelKey2011");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("FlexPaperFileIV!");

        public static string EncryptDES(string encryptString)
        {
            using (Rijndael rijndael = Rijndael.Create())
            using (ICryptoTransform encryptor = rijndael.CreateEncryptor(Key, IV))
            {
                byte[] input = Encoding.UTF8.GetBytes(encryptString);
                // TransformFinalBlock pads the input, so even an empty string encrypts to one full
                // block.
                return Convert.ToBase64String(encryptor.TransformFinalBlock(input, 0, input.Length));
            }
        }

        public static string DecryptDES(string decryptString)
        {
            using (Rijndael rijndael = Rijndael.Create())
            using (ICryptoTransform decryptor = rijndael.CreateDecryptor(Key, IV))
            {
                // Input that is not Base64 throws FormatException; data not made with this key and
                // IV typically fails the padding check in the final transform with a
                // CryptographicException.
                byte[] input = Convert.FromBase64String(decryptString);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(input, 0, input.Length));
            }
        }
    }
}
