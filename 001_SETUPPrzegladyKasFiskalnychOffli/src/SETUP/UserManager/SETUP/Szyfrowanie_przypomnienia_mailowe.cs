/*
 * Encrypts and decrypts strings with AES, returning and accepting Base64 text. Both methods derive
 * the key and IV the same way from one password and one salt through PBKDF2 (Rfc2898DeriveBytes).
 * So the same inputs always give the same key and IV, and Decrypt reverses exactly what Encrypt
 * produced.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SETUP.UserManager.SETUP
{
    public static class Szyfrowanie_przypomnienia_mailowe
    {
        #region .:: Stałe lokalne ::.

        /// <summary>
        /// Hasło szyfrowania hasła.
        /// </summary>
        private static string m_EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
        private static byte[] m_salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"); // Value used in both conversions.

        #endregion

        #region .:: Deklaracje metod publicznych ::.

        /// <summary>
        /// Szyfrowanie tekstu.
        /// </summary>
        /// <param name="clearText">Zwykły tekst.</param>
        /// <returns></returns>
        public static string Encrypt(string clearText)
        {
            string EncryptedText = string.Empty;
            byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);
            using (Aes encryptor = Aes.Create())
            {
                // The key (32 bytes, AES-256) and then the IV (16 bytes) are read in sequence from
                // one derivation stream. Both methods must keep this order for the values to
                // match.
                var pdb = new Rfc2898DeriveBytes(m_EncryptionKey, m_salt);
                encryptor.Key = pdb.GetBytes(32);
                encryptor.IV = pdb.GetBytes(16);
                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(clearBytes, 0, clearBytes.Length);
                        // Closing the CryptoStream writes the final padded block; reading ms
                        // before this would drop the last bytes.
                        cs.Close();
                    }
                    EncryptedText = Convert.ToBase64String(ms.ToArray());
                }
            }
            return EncryptedText;
        }

        /// <summary>
        /// Odszyfrowanie tekstu.
        /// </summary>
        /// <param name="cipherText">Zaszyfrowany tekst.</param>
        /// <returns></returns>
        public static string Decrypt(string cipherText)
        {
            // Base64 uses '+' but never a space, so spaces are turned back into '+' before
            // decoding.
            string ClearText = cipherText.Replace(" ", "+");
            // Text that is not valid Base64 throws FormatException here. Input encrypted under a
            // different key fails with a padding error when the stream is closed.
            byte[] cipherBytes = Convert.FromBase64String(ClearText);
            using (Aes encryptor = Aes.Create())
            {
                var pdb = new Rfc2898DeriveBytes(m_EncryptionKey, m_salt);
                encryptor.Key = pdb.GetBytes(32);
                encryptor.IV = pdb.GetBytes(16);
                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(cipherBytes, 0, cipherBytes.Length);
                        cs.Close();
                    }
                    // UTF-16 (Encoding.Unicode) must match the encoding Encrypt used, or the text
                    // comes out garbled.
                    ClearText = Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            return ClearText;
        }

        #endregion
    }
}
