/*
 * Each method trims its input and passes it to Des.Decrypt with a key and IV taken from a matching
 * pair of Des getters, so the five methods differ only in that pair.
 */
using System;

namespace ServerCommonLibrary.Des
{
    public static class PlugInDecrypt
    {

        /// <summary>
        /// A null ASource throws NullReferenceException at Trim, before Des is reached.
        /// </summary>
        public static string Decrypt(string ASource)
        {
            return Des.Decrypt(ASource.Trim(), Des.GetKey(), Des.GetIv());
        }

        public static string DecryptDogNo(string ASource)
        {
            return Des.Decrypt(ASource.Trim(), Des.GetDogNoKey(), Des.GetDogNoIv());
        }

        public static string DecryptFileName(string ASource)
        {
            return Des.Decrypt(ASource.Trim(), Des.GetFileNameKey(), Des.GetFileNameIv());
        }

        public static string DecryptDay(string ASource)
        {
            return Des.Decrypt(ASource.Trim(), Des.GetDayKey(), Des.GetDayIv());
        }

        public static string DecryptMobile(string ASource)
        {
            return Des.Decrypt(ASource.Trim(), Des.GetMobileKey(), Des.GetMobileIv());
        }

    }
}
