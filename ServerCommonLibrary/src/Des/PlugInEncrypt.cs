using System;

namespace ServerCommonLibrary.Des
{
    /// <summary>
    /// The encrypting side of PlugInDecrypt: each value is encrypted with the key of its kind,
    /// after trimming.
    /// </summary>
    public static class PlugInEncrypt
    {
        /// <summary>
        /// 注册码: the dog number, mobile and file name joined, under the registration key.
        /// </summary>
        public static string Encrypt(string ADogNo, string AMobile, string AFileName)
        {
            return EncryptGeneralKeyNo(ADogNo.Trim() + AMobile.Trim() + AFileName.Trim());
        }

        public static string EncryptGeneralKeyNo(string ASource)
        {
            return Des.Encrypt(ASource.Trim(), Des.GetKey(), Des.GetIv());
        }

        public static string EncryptDogNo(string ASource)
        {
            return Des.Encrypt(ASource.Trim(), Des.GetDogNoKey(), Des.GetDogNoIv());
        }

        public static string EncryptFileName(string ASource)
        {
            return Des.Encrypt(ASource.Trim(), Des.GetFileNameKey(), Des.GetFileNameIv());
        }

        public static string EncryptDay(string ASource)
        {
            return Des.Encrypt(ASource.Trim(), Des.GetDayKey(), Des.GetDayIv());
        }

        public static string EncryptMobile(string ASource)
        {
            return Des.Encrypt(ASource.Trim(), Des.GetMobileKey(), Des.GetMobileIv());
        }
    }
}
