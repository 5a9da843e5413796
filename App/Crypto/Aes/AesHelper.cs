/*
 * Encrypts and decrypts strings with AES-128 in CBC mode. AesEncrypt turns UTF-8 text into Base64
 * ciphertext and AesDecrypt reverses it. Both methods shape the key the same way, so a round trip
 * needs the same key and IV strings on each side. The static Key and InitVector hold values for
 * callers to pass in; neither method reads them itself.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace App.Crypto.Aes
{
    class AesHelper
    {
        public static string Key;
        public static string InitVector;

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        static AesHelper()
        {
            Key = "<AES_KEY>";
            InitVector = "<AES_IV>";
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string AesEncrypt(string text, string keyText, string ivText)
        {
            var rijndael = new RijndaelManaged();

            rijndael.Mode = CipherMode.CBC;
            // Zero padding fills the last block with 0x00 bytes, and input that is already a
            // multiple of 16 bytes gets no extra block.
            rijndael.Padding = PaddingMode.Zeros;
            rijndael.KeySize = 128;
            rijndael.BlockSize = 128;

            var keyBytes = Encoding.UTF8.GetBytes(keyText);

            // The key is forced to exactly 16 bytes. Longer UTF-8 keys are cut, and shorter ones
            // are filled on the right with zeros: a 5-byte key becomes those 5 bytes plus 11 zero
            // bytes.
            var keyBuffer = new byte[16];
            var length = keyBytes.Length;
            if (length > keyBuffer.Length) length = keyBuffer.Length;
            Array.Copy(keyBytes, keyBuffer, length);

            rijndael.Key = keyBuffer;

            // The IV is used as raw UTF-8 with no resizing, so ivText must encode to exactly 16
            // bytes or this assignment throws.
            rijndael.IV = Encoding.UTF8.GetBytes(ivText);

            var encryptor = rijndael.CreateEncryptor();

            var plainBytes = Encoding.UTF8.GetBytes(text);
            var cipherBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);

            return Convert.ToBase64String(cipherBytes);
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string AesDecrypt(string text, string keyText, string ivText)
        {
            var rijndael = new RijndaelManaged();

            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.Zeros;
            rijndael.KeySize = 128;
            rijndael.BlockSize = 128;

            var cipherBytes = Convert.FromBase64String(text);
            var keyBytes = Encoding.UTF8.GetBytes(keyText);

            var keyBuffer = new byte[16];
            var length = keyBytes.Length;
            if (length > keyBuffer.Length) length = keyBuffer.Length;
            Array.Copy(keyBytes, keyBuffer, length);

            rijndael.Key = keyBuffer;
            rijndael.IV = Encoding.UTF8.GetBytes(ivText);

            var decryptor = rijndael.CreateDecryptor();
            // Plaintext that itself ends in NUL characters loses them on the round trip, because
            // the trim below cannot tell them apart from padding.
            var plainBytes = decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
            // The zero padding added on encryption is trimmed off.
            return Encoding.UTF8.GetString(plainBytes).TrimEnd('\0');
        }
    }
}
