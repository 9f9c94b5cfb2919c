/*
 * Reads facts about the local machine (machine name, user name, OS description, the first
 * IP-enabled adapter's address settings, CPU name and installed memory) through Environment and
 * WMI queries. Each reader returns empty strings instead of letting an exception escape. The OS,
 * CPU and memory readers keep their first non-empty result in a static field and return it on
 * later calls, so a failed or empty lookup is tried again next time. GetIP is not cached and fills
 * its three out parameters from a fresh query on every call.
 */
using System;
using System.Management;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 获取硬件信息
    /// </summary>
    public static class HardWareCommon
    {
        /// <summary>
        /// Cached OS description; while it is empty, GetOSVersion runs the query again.
        /// </summary>
        static string osVersion = "";
        /// <summary>
        /// 获取当前机器名
        /// </summary>
        /// <returns></returns>
        public static string GetComputerName()
        {
            try
            {
                return System.Environment.MachineName;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获取当前用户名
        /// </summary>
        /// <returns></returns>
        public static string GetUserName()
        {
            try
            {
                return System.Environment.UserName;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获取当前操作系版本类型及位数
        /// </summary>
        /// <returns></returns>
        public static string GetOSVersion()
        {
            lock (osVersion)
            {
                if (!string.IsNullOrEmpty(osVersion))
                    return osVersion;
                try
                {
                    //获取操作系统版本类型及位数
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select Caption,CSDVersion,OSArchitecture,Version From Win32_OperatingSystem");
                    // Only the first Win32_OperatingSystem row is used. If the query yields no
                    // rows, the loop is skipped and the empty cache is returned without the
                    // Environment fallback.
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        // Caption and CSDVersion are joined with no space between them, and a null
                        // property becomes empty. For example, Caption "A", no CSDVersion, Version
                        // "10.0.1" and OSArchitecture "64-bit" give "A (Build 10.0.1, 64-bit)".
                        osVersion = string.Format("{0}{1} (Build {2}, {3})", mo["Caption"] == null ? "" : mo["Caption"].ToString(), mo["CSDVersion"] == null ? "" : mo["CSDVersion"].ToString(), mo["Version"] == null ? "" : mo["Version"].ToString(), mo["OSArchitecture"] == null ? "" : mo["OSArchitecture"].ToString());
                        return osVersion;
                    }
                }
                catch
                {
                    try
                    {
                        // Reached only when the WMI query throws; the Environment version string
                        // then becomes the cached value.
                        osVersion = System.Environment.OSVersion.VersionString;
                    }
                    catch
                    {
                        osVersion = "";
                    }
                }
                return osVersion;
            }
        }

        /// <summary>
        /// 获取当前IP、网关、子网掩码
        /// </summary>
        /// <returns></returns>
        public static void GetIP(out string ip, out string gateway, out string subnet)
        {
            // The outputs start empty so every exit, including a caught exception, leaves them
            // assigned.
            ip = "";
            gateway = "";
            subnet = "";
            try
            {
                ManagementObjectSearcher pcinfo = new ManagementObjectSearcher("SELECT MACAddress,IPAddress,IPSubnet,DefaultIPGateway FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 'True'");
                foreach (ManagementObject mo in pcinfo.Get())
                {
                    // Takes element 0 of each array from the first IP-enabled adapter. If a
                    // property is not a string array, the cast gives null and indexing throws, so
                    // outputs already set keep their values and the rest stay empty.
                    ip = (mo["IPAddress"] as string[])[0];
                    gateway = (mo["DefaultIPGateway"] as string[])[0];
                    subnet = (mo["IPSubnet"] as string[])[0];
                    break;
                }
            }
            catch
            {
            }
        }

        static string cpuName = "";
        /// <summary>
        /// 显示CPU名称
        /// </summary>
        /// <returns></returns>
        public static string GetCPUName()
        {
            lock (cpuName)
            {
                if (!string.IsNullOrEmpty(cpuName))
                    return cpuName;
                try
                {
                    //获取CPU型号
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select Name From Win32_Processor");
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        // Only the first processor's name is kept. A null Name throws, and the
                        // catch stores an empty string so the next call tries again.
                        cpuName = mo["Name"].ToString();
                        return cpuName;
                    }
                }
                catch
                {
                    cpuName = "";
                }
                return cpuName;
            }
        }

        /// <summary>
        /// 获取真实内存大小
        /// </summary>
        /// <returns></returns>
        static string memorySize = "";
        public static string GetMemorySize()
        {
            lock (memorySize)
            {
                if (!string.IsNullOrEmpty(memorySize))
                    return memorySize;
                try
                {
                    //获取内存容量
                    long size = 0;
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select Capacity From Win32_PhysicalMemory");
                    foreach (ManagementObject mo in searcher.Get())
                        size += long.Parse(mo["Capacity"].ToString());
                    // With no modules, size stays 0 and the result is "0 Byte", which is non-empty
                    // and so stays cached.
                    double realSize1 = (double)size / (double)1024;
                    double realSize2 = realSize1 / (double)1024;
                    double realSize3 = realSize2 / (double)1024;
                    // Picks the largest unit whose value is at least 1 and rounds to one decimal.
                    // For example, 8589934592 bytes is 8388608 KB, 8192 MB and 8 GB, so "8.0 GB";
                    // 536870912 bytes is 0.5 GB, so it falls to "512.0 MB".
                    if (realSize3 >= 1)
                        memorySize = Math.Round(realSize3, 1, MidpointRounding.AwayFromZero).ToString("f1") + " GB";
                    else if (realSize2 >= 1)
                        memorySize = Math.Round(realSize2, 1, MidpointRounding.AwayFromZero).ToString("f1") + " MB";
                    else if (realSize1 >= 1)
                        memorySize = Math.Round(realSize1, 1, MidpointRounding.AwayFromZero).ToString("f1") + " KB";
                    else
                        memorySize = size.ToString() + " Byte";
                }
                catch
                {
                    memorySize = "";
                }
                return memorySize;
            }
        }
    }
}
