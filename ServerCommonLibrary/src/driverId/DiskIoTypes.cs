using System.Runtime.InteropServices;

namespace driverId
{
    /// <summary>
    /// The IDE registers of an ATA command (the Windows IDEREGS layout, 8 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct IdeRegs
    {
        public byte bFeaturesReg;
        public byte bSectorCountReg;
        public byte bSectorNumberReg;
        public byte bCylLowReg;
        public byte bCylHighReg;
        public byte bDriveHeadReg;
        public byte bCommandReg;
        public byte bReserved;
    }

    /// <summary>
    /// The drive's 512-byte IDENTIFY DEVICE data, as the driver returns it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 512)]
    internal struct IdSector
    {
    }

    /// <summary>
    /// Which storage property IOCTL_STORAGE_QUERY_PROPERTY asks for; sent as a raw integer.
    /// </summary>
    enum STORAGE_PROPERTY_ID
    {
        StorageDeviceProperty = 0,
        StorageAdapterProperty
    }
}
