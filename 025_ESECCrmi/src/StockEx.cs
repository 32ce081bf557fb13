using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ESECCrmi
{
    /// <summary>
    /// Password-derived symmetric encryption of the stored logon passwords: the key is derived
    /// from the pass phrase and salt (hash algorithm, iterations, key size in bits), AES/Rijndael in
    /// CBC mode with the given 16-character initialisation vector, the cipher text in Base64.
    /// </summary>
    public class StockEx
    {
        #region Public Methods

        /// <summary>
        /// Encrypts a text.
        /// </summary>
        public string SetData(string plainText, string passPhrase, string saltValue, string hashAlgorithm,
            int passwordIterations, string initVector, int keySize)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            using (RijndaelManaged symmetricKey = CreateKey())
            using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(
                DeriveKey(passPhrase, saltValue, hashAlgorithm, passwordIterations, keySize), Encoding.ASCII.GetBytes(initVector)))
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    cryptoStream.FlushFinalBlock();
                }
                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// Decrypts a text made by SetData with the same parameters.
        /// </summary>
        public string GetData(string cipherText, string passPhrase, string saltValue, string hashAlgorithm,
            int passwordIterations, string initVector, int keySize)
        {
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
            using (RijndaelManaged symmetricKey = CreateKey())
            using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(
                DeriveKey(passPhrase, saltValue, hashAlgorithm, passwordIterations, keySize), Encoding.ASCII.GetBytes(initVector)))
            using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            using (StreamReader reader = new StreamReader(cryptoStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        #endregion

        #region Private Methods

        private static RijndaelManaged CreateKey()
        {
            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            return symmetricKey;
        }

        private static byte[] DeriveKey(string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, int keySize)
        {
            using (PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, Encoding.ASCII.GetBytes(saltValue), hashAlgorithm, passwordIterations))
                return password.GetBytes(keySize / 8);
        }

        #endregion
    }
}
