using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ServerCommonLibrary.Des
{
    /// <summary>
    /// DES (CBC, PKCS7) over UTF-8 text, with 8-character ASCII keys and IVs; the cipher text is
    /// Base64. The same text and key always give the same cipher text, so stored values can be
    /// looked up by their encrypted form. Each kind of plug-in registration value (registration key,
    /// dog number, file name, day, mobile) has its own key and IV.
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

        // The keys and IVs of the plug-in registration are the vendor's and are not in the first
        // commit: none is made here, so registration codes can be neither made nor read, and the
        // plug-in registration stays refused.
        public static string GetKey() { throw NoRegistrationKey(); }
        public static string GetIv() { throw NoRegistrationKey(); }
        public static string GetDogNoKey() { throw NoRegistrationKey(); }
        public static string GetDogNoIv() { throw NoRegistrationKey(); }
        public static string GetFileNameKey() { throw NoRegistrationKey(); }
        public static string GetFileNameIv() { throw NoRegistrationKey(); }
        public static string GetDayKey() { throw NoRegistrationKey(); }
        public static string GetDayIv() { throw NoRegistrationKey(); }
        public static string GetMobileKey() { throw NoRegistrationKey(); }
        public static string GetMobileIv() { throw NoRegistrationKey(); }

        private static Exception NoRegistrationKey()
        {
            return new NotSupportedException("插件注册密钥不可用。");
        }
    }
}
