/*
 * Encrypts and decrypts strings with AES in ECB mode and PKCS7 padding, using a UTF-8 string as
 * the key and Base64 for the ciphertext. Decipher reverses Encrypt when given the same key. Both
 * methods log any exception and return an empty string.
 */
using MToolkit.Log;
using System;
using System.Security.Cryptography;
using System.Text;

namespace CommonLib.Helpers {
    public class AESHelper {
        /// <summary>
        /// 秘钥
        /// </summary>
        public const string keyValue = "PLACEHOLDER_AES_KEY_32_BYTES_000";

        /// <summary>
        /// AES加密
        /// </summary>
        public static string Encrypt(string content, string Key) {
            try {
                // Whitespace-only input is returned as empty without being encrypted, so it cannot
                // round-trip.
                if (string.IsNullOrWhiteSpace(content)) return string.Empty;
                // The key must be 16, 24 or 32 bytes in UTF-8, so multibyte characters count for
                // more than one byte; any other length throws and ends in the catch.
                byte[] keyArray = Encoding.UTF8.GetBytes(Key);
                RijndaelManaged rijndaelManaged = new RijndaelManaged();
                rijndaelManaged.Key = keyArray;
                // ECB takes no IV, so equal content and key always give equal output.
                rijndaelManaged.Mode = CipherMode.ECB;
                rijndaelManaged.Padding = PaddingMode.PKCS7;
                ICryptoTransform cryptoTransform = rijndaelManaged.CreateEncryptor();
                byte[] toEncryptArray = Encoding.UTF8.GetBytes(content);
                // Padding fills to 16-byte blocks: 5 bytes become 16, which is 24 Base64
                // characters, and 16 bytes become 32.
                byte[] resultArray = cryptoTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
                return Convert.ToBase64String(resultArray, 0, resultArray.Length);
            } catch (Exception ex) {
                LogHelper.LogError(ex);
                // A failure looks the same as blank input to callers.
                return string.Empty;
            }

        }

        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="content">待解密的Base64字符串</param>
        public static string Decipher(string content, string key) {
            try {
                if (string.IsNullOrWhiteSpace(content)) return string.Empty;
                byte[] keyArray = Encoding.UTF8.GetBytes(key);
                RijndaelManaged rijndaelManaged = new RijndaelManaged();
                rijndaelManaged.Key = keyArray;
                rijndaelManaged.Mode = CipherMode.ECB;
                rijndaelManaged.Padding = PaddingMode.PKCS7;
                ICryptoTransform cryptoTransform = rijndaelManaged.CreateDecryptor();
                // Invalid Base64 throws here, and a wrong key usually fails the padding check on
                // the next line.
                byte[] toDecryptArray = Convert.FromBase64String(content);
                byte[] resultArray = cryptoTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
                return Encoding.UTF8.GetString(resultArray);
            } catch (Exception ex) {
                LogHelper.LogError(ex);
                return string.Empty;
            }
        }
    }
}
