/*
 * Managed mirrors of Windows disk-query structures (send-command in and out parameters, driver
 * status, and a storage property query), plus a serializable struct for the drive details read
 * through them. All interop structs use Pack = 1 so field offsets match the native definitions
 * byte for byte. Nested structs such as IdSector are laid out inline rather than referenced.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using System.Management;

namespace driverId
{
    [Serializable()]
    public struct HardDiskInfo
    {
        public string ModuleNumber;
        public string Firmware;
        public string SerialNumber;
        public UInt32 Capacity;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DriverStatus
    {
        /// <summary>
        /// Twelve bytes in total: two status bytes, two reserved bytes and two reserved 32-bit
        /// words.
        /// </summary>
        public byte bDriverError;
        public byte bIDEStatus;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] bReserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] dwReserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct SendCmdOutParams
    {
        public UInt32 cBufferSize;
        public DriverStatus DriverStatus;
        /// <summary>
        /// The identify data follows the status block directly, so the whole reply is read as one
        /// contiguous struct.
        /// </summary>
        public IdSector bBuffer;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct SendCmdInParams
    {
        public UInt32 cBufferSize;
        public IdeRegs irDriveRegs;
        public Byte bDriveNumber;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] bReserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt32[] dwReserved;
        public Byte bBuffer;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct OUT_BUFFER
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
        public byte[] sic;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] pout;
        public IdSector ids;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] buffer;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct STORAGE_PROPERTY_QUERY
    {
        public STORAGE_PROPERTY_ID PropertyId;
        public STORAGE_QUERY_TYPE QueryType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] AdditionalParameters;
    }

    enum STORAGE_QUERY_TYPE
    {
        /// <summary>
        /// Members start at 0 and count up, so PropertyExistsQuery is 1 and PropertyMaskQuery is 2.
        /// </summary>
        PropertyStandardQuery = 0,
        PropertyExistsQuery,
        PropertyMaskQuery,
        PropertyQueryMaxDefined
    }
}
