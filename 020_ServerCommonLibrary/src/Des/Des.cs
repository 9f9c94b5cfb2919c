using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ServerCommonLibrary.Des
{
    /// <summary>
    /// DES (CBC, PKCS7) over UTF-8 text, with 8-character ASCII keys and IVs; the cipher text is
    /// Base64. The same text and key always give the same cipher text, so stored values can be
    /// looked up by their encrypted form. Each kind of stored value (registration key, dog number,
    /// file name, day, mobile) has its own key and IV; they are this installation's own.
    /// </summary>
    public static class Des
    {
        public static string Encrypt(string ASource, string AKey, string AIv)
        {
            byte[] input = Encoding.UTF8.GetBytes(ASource);
            using (DESCryptoServiceProvider provider = CreateProvider(AKey, AIv))
            using (ICryptoTransform transform = provider.CreateEncryptor())
                return Convert.ToBase64String(transform.TransformFinalBlock(input, 0, input.Length));
        }

        /// <summary>
        /// Throws FormatException or CryptographicException when the text is not what Encrypt
        /// made with this key.
        /// </summary>
        public static string Decrypt(string ASource, string AKey, string AIv)
        {
            byte[] input = Convert.FromBase64String(ASource);
            using (DESCryptoServiceProvider provider = CreateProvider(AKey, AIv))
            using (ICryptoTransform transform = provider.CreateDecryptor())
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(input, 0, input.Length));
        }

        private static DESCryptoServiceProvider CreateProvider(string AKey, string AIv)
        {
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            provider.Key = Encoding.ASCII.GetBytes(AKey);
            provider.IV = Encoding.ASCII.GetBytes(AIv);
            return provider;
        }

        public static string GetKey() { return "GrPlgKey"; }
        public static string GetIv() { return "GrPlgIv0"; }
        public static string GetDogNoKey() { return "GrDogKey"; }
        public static string GetDogNoIv() { return "GrDogIv0"; }
        public static string GetFileNameKey() { return "GrFilKey"; }
        public static string GetFileNameIv() { return "GrFilIv0"; }
        public static string GetDayKey() { return "GrDayKey"; }
        public static string GetDayIv() { return "GrDayIv0"; }
        public static string GetMobileKey() { return "GrMobKey"; }
        public static string GetMobileIv() { return "GrMobIv0"; }
    }
}
