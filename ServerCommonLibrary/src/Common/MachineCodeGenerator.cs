/*
 * Collects hardware identifiers through WMI and the network interfaces, and hashes five of them
 * into one machine code. MachineHWInfo fills an HWInfo on its first read and keeps it in a static
 * field. NewMachineCode builds the code from that object on its first read and caches it the same
 * way. PlugInMachineCode and GetMqttMachineCode return that same cached string. Any read that
 * fails gives an empty string rather than an exception.
 */
using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 机器码: the hardware of this machine (network card, BIOS, CPU, base board, disk) as WMI
    /// reports it, and the machine code made from it. A part that cannot be read is empty; when
    /// nothing can be read the machine code is empty.
    /// </summary>
    public static class MachineCodeGenerator
    {
        /// <summary>
        /// Every field starts as "", so a part that cannot be read stays empty, never null.
        /// </summary>
        public class HWInfo
        {
            public string MACAddress = "";
            public string BIOSManufacturer = "";
            public string BIOSVersion = "";
            public string BIOSIdentificationCode = "";
            public string BIOSSerialNumber = "";
            public string BIOSName = "";
            public string CPUCode = "";
            public string CPUId = "";
            public string CPUManufacturer = "";
            public string BaseBoardModel = "";
            public string BaseBoardManufacturer = "";
            public string BaseBoardSerialNumber = "";
            public string BaseBoardProduct = "";
            public string HddInfo = "";
            public string LocalSerialNo = "";
        }

        /// <summary>
        /// These caches are filled once per process. Later changes to the hardware are not seen
        /// until a restart.
        /// </summary>
        private static HWInfo hwInfo;
        private static string machineCode;

        public static HWInfo MachineHWInfo
        {
            get
            {
                // The object is cached even when every query came back empty.
                if (hwInfo == null)
                {
                    HWInfo info = new HWInfo();
                    info.MACAddress = GetMACAddress();
                    info.BIOSManufacturer = Wmi("Win32_BIOS", "Manufacturer");
                    info.BIOSVersion = Wmi("Win32_BIOS", "Version");
                    info.BIOSIdentificationCode = Wmi("Win32_BIOS", "IdentificationCode");
                    info.BIOSSerialNumber = Wmi("Win32_BIOS", "SerialNumber");
                    info.BIOSName = Wmi("Win32_BIOS", "Name");
                    info.CPUCode = Wmi("Win32_Processor", "Name");
                    info.CPUId = Wmi("Win32_Processor", "ProcessorId");
                    info.CPUManufacturer = Wmi("Win32_Processor", "Manufacturer");
                    info.BaseBoardModel = Wmi("Win32_BaseBoard", "Model");
                    info.BaseBoardManufacturer = Wmi("Win32_BaseBoard", "Manufacturer");
                    info.BaseBoardSerialNumber = Wmi("Win32_BaseBoard", "SerialNumber");
                    info.BaseBoardProduct = Wmi("Win32_BaseBoard", "Product");
                    // Wmi returns the first instance that has a value, so only one disk's serial
                    // is used when there are several. The same holds for LocalSerialNo and the
                    // logical disks.
                    info.HddInfo = Wmi("Win32_DiskDrive", "SerialNumber");
                    info.LocalSerialNo = Wmi("Win32_LogicalDisk", "VolumeSerialNumber");
                    hwInfo = info;
                }
                return hwInfo;
            }
        }

        /// <summary>
        /// MD5 (32 hex digits, upper case) of the network card, CPU, base board, BIOS and disk ids.
        /// </summary>
        public static string NewMachineCode
        {
            get
            {
                if (machineCode == null)
                {
                    HWInfo info = MachineHWInfo;
                    // The "|" separators keep each part in its place, so the same values in other
                    // fields hash differently. When only the MAC "00:11:22:33:44:55" is read, the
                    // source is "00:11:22:33:44:55||||".
                    string source = string.Join("|", info.MACAddress, info.CPUId, info.BaseBoardSerialNumber, info.BIOSSerialNumber, info.HddInfo);
                    // With all five parts empty the source is "||||", which reduces to an empty
                    // string here, so the code is "". Otherwise, BitConverter writes the 16 MD5
                    // bytes as upper-case pairs joined by '-'. Removing the dashes leaves 32
                    // characters.
                    if (source.Replace("|", "").Trim().Length == 0)
                        machineCode = "";
                    else
                        using (MD5 md5 = MD5.Create())
                            machineCode = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(source))).Replace("-", "");
                }
                return machineCode;
            }
        }

        public static string PlugInMachineCode
        {
            get { return NewMachineCode; }
        }

        public static string GetMqttMachineCode()
        {
            return NewMachineCode;
        }

        private static string GetMACAddress()
        {
            try
            {
                // It takes the non-loopback interfaces with a 6-byte address and orders them by
                // Name, so the choice does not depend on enumeration order. Whether an interface
                // is up is not checked.
                NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length == 6)
                    .OrderBy(n => n.Name).FirstOrDefault();
                // The bytes are formatted as upper-case hex pairs joined by ':'.
                return nic == null ? "" : BitConverter.ToString(nic.GetPhysicalAddress().GetAddressBytes()).Replace("-", ":");
            }
            catch
            {
                return "";
            }
        }

        private static string Wmi(string AClass, string AProperty)
        {
            try
            {
                // The query asks for one property of one class. An exception from WMI or from a
                // missing class or property is swallowed, and the method returns "".
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select " + AProperty + " From " + AClass))
                    foreach (ManagementObject mo in searcher.Get())
                        if (mo[AProperty] != null)
                            return mo[AProperty].ToString().Trim();
            }
            catch
            {
            }
            return "";
        }
    }
}
