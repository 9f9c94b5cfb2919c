/*
 * Fixed-layout interop structs for exchanging registration and validation data with native code,
 * plus a callback delegate type that receives a ValidEventInfo. Pack = 1 and inline fixed-size
 * strings make each struct one flat block that the native side can read or fill in place.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace ServerCommonLibrary.Dog
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TRegisterResult
    {
        /// <summary>
        /// With Pack = 1 and the default ANSI strings, the struct is 4 + 4×50 + 200 + 100 + 4 + 255
        /// = 763 bytes, so errorCode sits at offset 504.
        /// </summary>
        public int size;
        /// <summary>
        /// ByValTStr keeps the terminating null inside SizeConst, so at most 49 characters survive
        /// marshaling here.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string dogNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string cardNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string areaName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string cityname;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
        public string companyName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string serialCode;
        public int errorCode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string errorMsg;
    }



    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TValidateInfo
    {
        public int size;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
        public string productType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
        public string product;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string dogDataFilePath;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string validateFilePath;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string versionNo;
        public int errorCode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string errorMsg;
    }
    public delegate void ValidEvent(ValidEventInfo FValidEventInfo);
}
