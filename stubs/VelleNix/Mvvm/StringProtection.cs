// Stand-in for the device library: reversible protection of stored secrets (AES with a key
// derived from a fixed phrase, as Base64 text).
using System;
using System.Security.Cryptography;
using System.Text;

namespace VelleNix.Mvvm
{
    public static class StringProtection
    {
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("VelleNix.Mvvm");

        public static string Encrypt(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            using (Aes aes = CreateAes())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                byte[] all = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(all, 0);
                cipher.CopyTo(all, aes.IV.Length);
                return Convert.ToBase64String(all);
            }
        }

        /// <summary>Reverses Encrypt; throws FormatException or CryptographicException on other text.</summary>
        public static string Decrypt(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            byte[] all = Convert.FromBase64String(text);
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(all, iv, iv.Length);
                aes.IV = iv;
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(all, iv.Length, all.Length - iv.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes("VelleNix stored settings", Salt, 1000))
                aes.Key = key.GetBytes(32);
            return aes;
        }
    }
}
