/*
 * Turns Base64 text back into a plaintext string. Decrypt derives a 256-bit AES key and a 128-bit
 * IV from the password and the shared salt with PBKDF2 using two iterations.
 * DecryptStringFromBytes then runs AES over the bytes and reads the result as text.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Gecko.FenraVel.Data.Infrastructure
{
    internal class Decryptor
    {
        internal static string Decrypt(string encryptedText, string password)
        {
            var salt = DecryptorConfiguration.CryptoSalt;
            var iterations = 2;
            var derivedBytes = new Rfc2898DeriveBytes(password, salt, iterations);
            // Key and IV come from one derivation stream, so the key takes the first 32 bytes and
            // the IV the next 16; reading them in the other order changes both.
            var key = derivedBytes.GetBytes(256 / 8);
            var iv = derivedBytes.GetBytes(128 / 8);
            // Throws FormatException when the input is not valid Base64.
            var cipherText = Convert.FromBase64String(encryptedText);
            return DecryptStringFromBytes(cipherText, key, iv);
        }

        private static string DecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] iv)
        {
            // An empty array is rejected the same way as null.
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (key == null || key.Length <= 0)
                throw new ArgumentNullException("key");
            if (iv == null || iv.Length <= 0)
                throw new ArgumentNullException("iv");

            string plaintext;
            using (var aes = new AesCryptoServiceProvider())
            {
                aes.Key = key;
                aes.IV = iv;
 
                var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (var memoryStream = new MemoryStream(cipherText))
                using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                using (var textReader = new StreamReader(cryptoStream))
                {
                    // AesCryptoServiceProvider defaults to CBC with PKCS7 padding, so a wrong key
                    // usually fails here while the padding is read.
                    plaintext = textReader.ReadToEnd();
                }
            }

            return plaintext;
        }
    }
}
