/*
 * Checks that AesHelper decrypts its own output, with the same 16-character key and IV, back to
 * exactly the input text.
 */
using App.Crypto.Aes;
using Xunit;

namespace Booth.Tests
{
    public class CryptoTests
    {
        [Fact]
        public void AesDecryptGivesBackTheTextWithoutItsPadding()
        {
            var cipher = AesHelper.AesEncrypt("booth", "0123456789abcdef", "fedcba9876543210");
            Assert.Equal("booth", AesHelper.AesDecrypt(cipher, "0123456789abcdef", "fedcba9876543210"));
        }
    }
}
