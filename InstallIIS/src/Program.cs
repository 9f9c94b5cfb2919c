/*
 * Installs IIS and ASP.NET on Windows. Main calls InstallIIS, which reads the IIS version from the
 * registry and, if it qualifies, runs these steps in order: add the ASP.NET_64 service key if it
 * is absent, enable a fixed list of IIS and WAS features through pkgmgr.exe, register ASP.NET 4.0
 * with aspnet_regiis.exe, then enable IIS6 compatibility. Each tool runs hidden, and the program
 * waits for it to exit before going on. Exceptions are written to the console rather than
 * rethrown.
 */
using System;
using System.Diagnostics;
using System.Security;

namespace InstallIIS
{
    class Program
    {
        static void Main(string[] args)
        {
            InstallIIS();
        }


        /// <summary>

        /// 安装模块
        /// </summary>
        public static void RunCmd(string cmd)
        {
            // Runs pkgmgr.exe with the given arguments and blocks until it exits. The exit code is
            // not read, so only exceptions thrown while starting the process reach the caller.
            Process pro = new Process();
            pro.StartInfo.FileName = "pkgmgr.exe";
            pro.StartInfo.Arguments = cmd;
            pro.StartInfo.CreateNoWindow = true;
            pro.StartInfo.UseShellExecute = false;
            pro.StartInfo.RedirectStandardError = true;
            pro.StartInfo.RedirectStandardInput = true;
            pro.StartInfo.RedirectStandardOutput = true;
            pro.StartInfo.Verb = "RunAs";//加管理员权限
            pro.Start();
            pro.WaitForExit();
           
        }

        /// <summary>
        /// 是否是64系统
        /// </summary>
        public static bool isWin64()
        {
            // Pointer size is 8 bytes only in a 64-bit process, so this reports the bitness of the
            // process, not of the OS.
            return IntPtr.Size == 8;
        }

        /// <summary>
        /// 创建缺失的ASP.NET注册项
        /// </summary>
        private static void CreateMissedRegistry()
        {
            // This only runs in a 64-bit process. If ASP.NET_64 is missing, it is created with
            // empty Names and Performance subkeys; an existing key is left untouched.
            if (isWin64())
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\services\ASP.NET_64", false);
                if (key == null)   
                {
                    // The parent key is reopened with write access because CreateSubKey needs it;
                    // the first open was read-only.
                    key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\services", true);
                    
                    Microsoft.Win32.RegistryKey tempKey = key.CreateSubKey("ASP.NET_64");
                    tempKey.CreateSubKey("Names");
                    tempKey.CreateSubKey("Performance");
                }
            }
        }

        /// <summary>
        /// 获取Iis的版本
        /// </summary>
        /// <returns>返回IIS的主版本号和子版本号</returns>
        public static Version GetIisVersion()
        {
            using (Microsoft.Win32.RegistryKey versionKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp", false))
            {
                if (versionKey != null)
                {
                    // Values missing from an existing key fall back to -1, so either missing value
                    // leads to the 0.0 result below.
                    int majorVersion = (int)versionKey.GetValue("MajorVersion", -1);
                    int minorVersion = (int)versionKey.GetValue("MinorVersion", -1);
                    if (majorVersion != -1 && minorVersion != -1)
                    {
                        return new Version(majorVersion, minorVersion);
                    }
                }
                // 0.0 means no IIS version was found, for example when InetStp is absent.
                return new Version(0, 0);
            }
        }
        /// <summary>
        /// 安装ASP.NET,并安装其它必备组件
        /// </summary>
        private static void InstallAspNet()
        {
            string aspnetVersion = "v4.0.30319";
            // With windir set to C:\Windows, this gives
            // C:\Windows\Microsoft.NET\Framework\v4.0.30319\aspnet_regiis.exe.
            string installPath = Environment.GetEnvironmentVariable("windir") + @"\Microsoft.NET\Framework\" + aspnetVersion + @"\";
            string strRegPath = installPath + "aspnet_regiis.exe";
            ProcessStartInfo startInfo = new ProcessStartInfo(strRegPath);
            startInfo.Arguments = "-norestart -i -enable";
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.Verb = "RunAs";//加管理员权限
            Process p = new Process();
            p.StartInfo = startInfo;
            p.Start();
            p.WaitForExit();
        }


        /// <summary>
        /// 安装IIS
        /// </summary>
        public static void InstallIIS()
        {
            Version iisVersion = GetIisVersion();

            // Proceeds for IIS 7 or later, or when no IIS is recorded (0.0) on an OS whose major
            // version is 6 or higher. For example, IIS 6.0 reports Major 6 and is skipped, while
            // an OS at 6.1 with no IIS proceeds.
            if (iisVersion.Major > 6 || (iisVersion.Major == 0 && Environment.OSVersion.Version.Major >= 6))
            {
                try
                {
                    // The registry key is created before the feature install and the ASP.NET
                    // registration. Any exception skips the remaining steps of this block.
                    CreateMissedRegistry();
                    //安装IIS7/7.5/8,包含IIS基础服务及ASP.NET基础模块（至.NET4.0）
                    RunCmd("/norestart /iu:IIS-WebServerRole;IIS-WebServer;IIS-CommonHttpFeatures;IIS-StaticContent;IIS-DefaultDocument;IIS-DirectoryBrowsing;IIS-HttpErrors;IIS-ApplicationDevelopment;IIS-ASPNET;IIS-NetFxExtensibility;IIS-ISAPIExtensions;IIS-ISAPIFilter;IIS-HealthAndDiagnostics;IIS-HttpLogging;IIS-LoggingLibraries;IIS-RequestMonitor;IIS-Security;IIS-RequestFiltering;IIS-HttpCompressionStatic;IIS-WebServerManagementTools;IIS-ManagementConsole;WAS-WindowsActivationService;WAS-ProcessModel;WAS-NetFxEnvironment;WAS-ConfigurationAPI");
                    InstallAspNet();
                }
                catch (Exception err)
                {
                    Console.WriteLine(string.Format("安装ASP.NET组件失败，请尝试手动安装改组件。错误信息:{0}", err.Message));
                }
                //开启IIS6兼容模式
                try
                {
                  
                        // This step has its own try, so it is still attempted when the block above
                        // failed.
                        RunCmd("/norestart /iu:IIS-IIS6ManagementCompatibility;IIS-Metabase");
                   
                }
                catch (Exception err)
                {
                    
                    Console.WriteLine(string.Format("开启IIS6兼容模式失败，请尝试手动安装改组件。错误信息:{0}", err.Message));
                }
            }
    
        }
    }
}
