/*
 * Converts RSA keys between the .NET XML format and Base64 DER encodings, and encrypts or decrypts
 * strings of any length by cutting them into RSA-sized chunks. Every crypto method loads its key
 * from a path through ReadKeyFile and parses it with RSACryptoServiceProvider. It then either uses
 * that provider directly or hands the key to BouncyCastle, which handles the private-key-encrypt
 * and public-key-decrypt direction. Encryption reads plaintext in chunks of the key size in bytes
 * minus 11 and joins the fixed-size cipher blocks. Decryption walks that same concatenation one
 * key-size block at a time. ExportRsaKeys writes the XML key files the other methods read.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Asn1.X509;
using System;
using System.Xml;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Security.Cryptography;

namespace App.Crypto.Rsa
{
    class RsaKeyHelper
    {
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static void ExportRsaKeys()
        {
            // A fresh provider with the default constructor holds a new 1024-bit key pair. Each
            // call therefore overwrites both files in the current working directory with a new,
            // unrelated pair.
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                using (StreamWriter stm = new StreamWriter(@"private_key.txt"))
                {
                    string private_key = rsa.ToXmlString(includePrivateParameters: true);
                    stm.WriteLine(private_key);
                }
                using (StreamWriter stm = new StreamWriter(@"public_key.txt"))
                {
                    // The public file keeps only Modulus and Exponent. The private one also has P,
                    // Q, DP, DQ, InverseQ and D, which are the elements XmlToPrivatePem later
                    // reads.
                    string public_key = rsa.ToXmlString(includePrivateParameters: false);
                    stm.WriteLine(public_key);
                }
            }
        }
        //私钥加密  
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptWithPrivateKey(string keyPath, string plainText)
        {
            //XML字符串  
            var myRSA = new RSACryptoServiceProvider();
            // GetKeyPair needs the private parameters, so keyPath must point at a private-key XML
            // file such as the one ExportRsaKeys writes.
            myRSA.FromXmlString(ReadKeyFile(keyPath));
            AsymmetricCipherKeyPair keyPair = DotNetUtilities.GetKeyPair(myRSA);//获取Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair类型的密钥

            //使用  BC编码器,参数"RSA/ECB/PKCS1Padding"
            IBufferedCipher cipher = CipherUtilities.GetCipher("RSA/ECB/PKCS1Padding");
            cipher.Init(true, keyPair.Private);//true表示加密，私钥加密
            byte[] data = System.Text.Encoding.UTF8.GetBytes(plainText);//加密以字节为单位，需要转成字符串
            // PKCS#1 v1.5 padding takes 11 bytes of each block. With a 2048-bit key that leaves
            // 256 - 11 = 245 plaintext bytes per block, so a 500-byte message is encrypted as
            // chunks of 245, 245 and 10 bytes.
            int blockSize = myRSA.KeySize / 8 - 11;
            byte[] buffer = new byte[blockSize];
            byte[] finaldata = null;

            using (MemoryStream inputStream = new MemoryStream(data))
            {
                using (MemoryStream outputStream = new MemoryStream())
                {
                    while (true)
                    {
                        int readsize = inputStream.Read(buffer, 0, blockSize);

                        if (readsize <= 0)
                        {
                            break;
                        }
                        byte[] temp = new byte[readsize];
                        System.Array.Copy(buffer, 0, temp, 0, readsize);
                        // Each chunk is padded and encrypted on its own into one full
                        // modulus-length block, so the output length is a multiple of KeySize/8.
                        // Empty input skips the loop and returns an empty string.
                        byte[] encrypt = cipher.DoFinal(temp);
                        outputStream.Write(encrypt, 0, encrypt.Length);
                    }
                    finaldata = outputStream.ToArray();
                }
            }

            return Convert.ToBase64String(finaldata);//把字节转化成字符串，返回已加密字符串
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string DecryptWithPublicKey(string keyPath, string cipherText)
        {
            //XML字符串  
            var myRSA = new RSACryptoServiceProvider();
            myRSA.FromXmlString(ReadKeyFile(keyPath));
            // Only the public parameters are taken, so this works with either the public or the
            // private key file.
            var rsaParams = myRSA.ExportParameters(includePrivateParameters: false);

            //获取Org.BouncyCastle.Crypto.AsymmetricKeyParameter类型的密钥
            var key = Org.BouncyCastle.Security.DotNetUtilities.GetRsaPublicKey(rsaParams);
            //使用  BC编码器,参数"RSA/ECB/PKCS1Padding"
            var cipher = Org.BouncyCastle.Security.CipherUtilities.GetCipher("RSA/ECB/PKCS1Padding");
            cipher.Init(forEncryption: false, //false表示解密
                    parameters: key);  //公钥解密  
            byte[] finaldata = null;
            byte[] data = System.Convert.FromBase64String(cipherText);//把字符串转化成8位整数  
            // Cipher blocks are read at full modulus size, matching what EncryptWithPrivateKey
            // writes. For example, 768 decoded bytes with a 2048-bit key split into three 256-byte
            // blocks.
            int blockSize = myRSA.KeySize / 8;
            byte[] buffer = new byte[blockSize];

            using (MemoryStream inputStream = new MemoryStream(data))
            {
                using (MemoryStream outputStream = new MemoryStream())
                {
                    while (true)
                    {
                        int readsize = inputStream.Read(buffer, 0, blockSize);

                        if (readsize <= 0)
                        {
                            break;
                        }
                        byte[] temp = new byte[readsize];
                        System.Array.Copy(buffer, 0, temp, 0, readsize);
                        // Each block is unpadded separately, and the recovered chunks are joined
                        // before UTF-8 decoding. A multibyte character split across two chunks is
                        // therefore restored intact.
                        byte[] encrypt = cipher.DoFinal(temp);
                        outputStream.Write(encrypt, 0, encrypt.Length);
                    }
                    finaldata = outputStream.ToArray();
                }
            }

            return System.Text.Encoding.UTF8.GetString(finaldata);
        }

        //加密字符串
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptWithPublicKey(string keyPath, string plainText)
        {
            var myRSA = new RSACryptoServiceProvider();
            myRSA.FromXmlString(ReadKeyFile(keyPath));
            byte[] restoreBytes = Encoding.UTF8.GetBytes(plainText);//明文的字节数据  
            // Unlike the private-key variant, empty plaintext is refused with
            // NotSupportedException instead of yielding an empty string.
            if ((restoreBytes == null || restoreBytes.Length <= 0))
            {
                throw new System.NotSupportedException();
            }
            byte[] finaldata = null;
            int blocksize = myRSA.KeySize / 8 - 11;
            byte[] buffer = new byte[blocksize];

            using (MemoryStream stream = new MemoryStream(restoreBytes))
            {
                using (MemoryStream outputStream = new MemoryStream())
                {
                    while (true)
                    {
                        int readsize = stream.Read(buffer, 0, blocksize);

                        if (readsize <= 0)
                        {
                            break;
                        }

                        byte[] temp = new byte[readsize];
                        Array.Copy(buffer, 0, temp, 0, readsize);
                        // Passing false selects PKCS#1 v1.5 padding rather than OAEP, which is the
                        // padding the 11-byte overhead in blocksize assumes.
                        byte[] encrypt = myRSA.Encrypt(temp, false);
                        outputStream.Write(encrypt, 0, encrypt.Length);
                    }
                    finaldata = outputStream.ToArray();
                }
            }


            return Convert.ToBase64String(finaldata);//将加密后的字节数据转换为字符串
        }

        //解密字符串

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string DecryptWithPrivateKey(string keyPath, string cipherText)
        {
            var myRSA = new RSACryptoServiceProvider();
            // Decrypt needs the private parameters, so keyPath must name a private-key file.
            myRSA.FromXmlString(ReadKeyFile(keyPath));
            byte[] togetherBytes = Convert.FromBase64String(cipherText);//密文的字节数据  
            byte[] finaldata = null;
            if (togetherBytes == null || togetherBytes.Length <= 0)
            {
                throw new System.NotSupportedException();
            }

            // Input is cut into whole key-size blocks, the way EncryptWithPublicKey produced them.
            // A ciphertext whose length is not a multiple of KeySize/8 leaves a short final block
            // that will not decrypt.
            int blocksize = myRSA.KeySize / 8;
            byte[] buffer = new byte[blocksize];

            using (MemoryStream stream = new MemoryStream(togetherBytes))
            {
                using (MemoryStream outputStream = new MemoryStream())
                {
                    while (true)
                    {
                        int readsize = stream.Read(buffer, 0, blocksize);

                        if (readsize <= 0)
                        {
                            break;
                        }

                        byte[] temp = new byte[readsize];
                        Array.Copy(buffer, 0, temp, 0, readsize);
                        byte[] decrypt = myRSA.Decrypt(temp, false);
                        outputStream.Write(decrypt, 0, decrypt.Length);
                    }

                    finaldata = outputStream.ToArray();
                }
            }
            return Encoding.UTF8.GetString(finaldata);
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReadKeyFile(string path)
        {
            var content = "";
            // A missing file yields an empty string rather than an exception here. The failure
            // then shows up when the caller parses the key.
            if (File.Exists(path))
            {
                var text = System.IO.File.ReadAllText(path);
                var bytes = System.Text.Encoding.UTF8.GetBytes(text);
                content = Encoding.UTF8.GetString(bytes);
            }
            return content;
        }

        //XML格式私钥转Pkcs8格式
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string XmlToPrivatePem(string keyPath)
        {
            var doc = new XmlDocument();
            doc.LoadXml(ReadKeyFile(keyPath));//自身读入方法
            // Each XML element holds a Base64 big-endian magnitude. Sign 1 makes BigInteger treat
            // it as positive even when the top bit of the first byte is set.
            BigInteger modulus = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Modulus")[0].InnerText));
            BigInteger exponent = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Exponent")[0].InnerText));
            BigInteger d = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("D")[0].InnerText));
            BigInteger p = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("P")[0].InnerText));
            BigInteger q = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Q")[0].InnerText));
            BigInteger dp = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("DP")[0].InnerText));
            BigInteger dq = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("DQ")[0].InnerText));
            BigInteger inverseQ = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("InverseQ")[0].InnerText));

            var rsaKeyParameters = new RsaPrivateCrtKeyParameters(modulus: modulus,
                publicExponent: exponent, privateExponent: d, p: p,
                q: q, dP: dp,
                dQ: dq, qInv: inverseQ);
            // The CRT parameters are wrapped as PKCS#8 PrivateKeyInfo. The encoded bytes are
            // returned as bare Base64 without PEM header or footer lines, which is the form
            // PrivatePemToXml accepts.
            var privateKeyInfo = PrivateKeyInfoFactory.CreatePrivateKeyInfo(privateKey: rsaKeyParameters);
            var serialized = privateKeyInfo.ToAsn1Object().GetEncoded();
            return Convert.ToBase64String(inArray: serialized);
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string XmlToPublicPem(string keyPath)
        {
            var doc = new XmlDocument();
            doc.LoadXml(ReadKeyFile(keyPath));
            BigInteger modulus = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Modulus")[0].InnerText));
            BigInteger exponent = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Exponent")[0].InnerText));

            var publicKey = new RsaKeyParameters(isPrivate: false, modulus: modulus, exponent: exponent);
            // The modulus and exponent become an X.509 SubjectPublicKeyInfo, DER-encoded and then
            // Base64-encoded without PEM armor. That is the form PublicPemToXml parses.
            var publicKeyInfo = SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(publicKey: publicKey);
            var serialized = publicKeyInfo.ToAsn1Object().GetDerEncoded();
            return Convert.ToBase64String(inArray: serialized);
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string PrivatePemToXml(string privateKey)
        {
            // The Base64 is decoded directly, so it must carry no PEM header lines. The cast
            // assumes an RSA private key with CRT fields; any other key type makes it throw
            // InvalidCastException.
            var rsaParams = (RsaPrivateCrtKeyParameters)Org.BouncyCastle.Security.PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey)); var xmlStr = "<RSAKeyValue><Modulus>{0}</Modulus>" + "<Exponent>{1}</Exponent>" +
                "<P>{2}</P><Q>{3}</Q><DP>{4}</DP> <DQ>{5}</DQ>" +
                "<InverseQ>{6}</InverseQ><D>{7}</D></RSAKeyValue>";
            // ToByteArrayUnsigned drops the leading sign byte BigInteger would otherwise add. This
            // gives the unsigned big-endian form that ToXmlString writes and FromXmlString
            // expects.
            string result = string.Format(xmlStr,
                Convert.ToBase64String(rsaParams.Modulus.ToByteArrayUnsigned()),
                Convert.ToBase64String(rsaParams.PublicExponent.ToByteArrayUnsigned()),
                Convert.ToBase64String(rsaParams.P.ToByteArrayUnsigned()),
                Convert.ToBase64String(rsaParams.Q.ToByteArrayUnsigned()),
                Convert.ToBase64String(rsaParams.DP.ToByteArrayUnsigned()),
                Convert.ToBase64String(rsaParams.DQ.ToByteArrayUnsigned()),
                Convert.ToBase64String(rsaParams.QInv.ToByteArrayUnsigned()),
                Convert.ToBase64String(rsaParams.Exponent.ToByteArrayUnsigned()));
            return result;
        }

        //pem公钥转XML格式
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string PublicPemToXml(string publicKey)
        {
            // The cast expects an RSA SubjectPublicKeyInfo. Only Modulus and Exponent are emitted,
            // matching the public file ExportRsaKeys writes.
            var rsaParams = (RsaKeyParameters)Org.BouncyCastle.Security.PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));
            var result = string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent></RSAKeyValue>",
                Convert.ToBase64String(rsaParams.Modulus.ToByteArrayUnsigned()),
                Convert.ToBase64String(rsaParams.Exponent.ToByteArrayUnsigned()));
            return result;
        }
    }
}
