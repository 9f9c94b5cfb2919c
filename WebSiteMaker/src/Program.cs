using System;
using System.DirectoryServices;
using System.Collections;
using IISOle;
using Microsoft.Win32;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.ComponentModel;
using System.IO;



/**
 * IIS 网站自动部署工具
 *
 * 使用 -version 指定 .net 版本  如 2.0的 v2.0.50727      v2.0  v3.0   v3.5   v4.0.30319
 * 示例：WebSiteMaker.exe  test 网站目录 -version v2.0
 * 
 * demo  WebSiteMaker.exe  new_web_site   src\Web3.0\man
 *
 */
namespace WebSiteMaker {
    class Program {

        /// <summary>
        /// Changes a Windows service's start type by calling the Service Control Manager functions
        /// in advapi32 directly.
        /// </summary>
        public static class ServiceHelper {
            private const uint SERVICE_NO_CHANGE = 0xffffffff;
            private const uint SERVICE_QUERY_CONFIG = 0x00000001;
            private const uint SERVICE_CHANGE_CONFIG = 0x00000002;
            private const uint SC_MANAGER_ALL_ACCESS = 0x000F003F;

            [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern bool ChangeServiceConfig(IntPtr hService, uint nServiceType, uint nStartType,
                                        uint nErrorControl, string lpBinaryPathName, string lpLoadOrderGroup,
                                        IntPtr lpdwTagId, [In] char[] lpDependencies, string lpServiceStartName,
                                        string lpPassword, string lpDisplayName);

            [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
            private static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName, uint dwDesiredAccess);

            [DllImport("advapi32.dll", EntryPoint = "OpenSCManagerW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern IntPtr OpenSCManager(string machineName, string databaseName, uint dwAccess);

            [DllImport("advapi32.dll")]
            public static extern int CloseServiceHandle(IntPtr hSCObject);

            /// <summary>
            /// Opens the service manager, then opens the named service with query and change-config
            /// rights, and changes only its start type. The ServiceStartMode value is cast straight
            /// to the Win32 start type; Automatic, Manual and Disabled have the same numbers as the
            /// Win32 auto, demand and disabled start constants. A service that does not exist makes
            /// OpenService return zero, which ends in "Open Service Error".
            /// </summary>
            public static void ChangeStartMode( ServiceController svc, ServiceStartMode mode ) {
                var scManagerHandle = OpenSCManager( null, null, SC_MANAGER_ALL_ACCESS );
                if (scManagerHandle == IntPtr.Zero) {
                    throw new ExternalException("Open Service Manager Error");
                }

                var serviceHandle = OpenService( 
                    scManagerHandle,
                    svc.ServiceName,
                    SERVICE_QUERY_CONFIG | SERVICE_CHANGE_CONFIG );

                if (serviceHandle == IntPtr.Zero) {
                    throw new ExternalException("Open Service Error");
                }

                // SERVICE_NO_CHANGE for the type and the error control, and null for every string
                // and pointer argument, leave all settings except the start type as they are.
                var result = ChangeServiceConfig(
                    serviceHandle,
                    SERVICE_NO_CHANGE,
                    (uint) mode,
                    SERVICE_NO_CHANGE,
                    null, null, IntPtr.Zero, null, null, null, null);

                if (result == false) {
                   // GetLastWin32Error gives a usable code here because the import sets
                   // SetLastError = true; Win32Exception turns that code into the system's message
                   // text, which becomes part of the thrown message.
                   int nError = Marshal.GetLastWin32Error();
                   var win32Exception = new Win32Exception(nError);
                   throw new ExternalException("Could not change service start type: " 
                                               + win32Exception.Message);
                }

                CloseServiceHandle(serviceHandle);
                CloseServiceHandle(scManagerHandle);
            }
        }

        /// <summary>
        /// Carries the parameters of the site to create from Main to CreateNewWebSite; the
        /// constructor fixes the values and the properties expose them read-only.
        /// </summary>
        public class NewWebSiteInfo {

            string hostIP;
            string portNum;
            string descOfWebSite;
            string commentOfWebSite;
            string webPath;
            public NewWebSiteInfo(string hostIP, string portNum, string descOfWebSite, string commentOfWebSite, string webPath) {
                this.hostIP = hostIP;
                this.portNum = portNum;
                this.descOfWebSite = descOfWebSite;
                this.commentOfWebSite = commentOfWebSite;
                this.webPath = webPath;
            }

            /// <summary>
            /// Builds the ServerBindings text in IP:port:host form, with any address and no host
            /// header; port "80" gives "*:80:". EnsureNewSiteEnavaible compares existing bindings
            /// against this exact string.
            /// </summary>
            public string BindString {
                get {
                    return string.Format("*:{0}:", this.portNum);
                }
            }

            public string PortNum {
                get {
                    return this.portNum;
                }
            }

            public string CommentOfWebSite {
                get {
                    return this.commentOfWebSite;
                }
            }

            public string WebPath {
                get {
                    return this.webPath;
                }
            }


        }


        static string dotNetFullPath = "";
        /// <summary>
        /// args[0] names the virtual directory and its application pool, and args[1] is the site
        /// folder relative to the current directory. An optional "-version" and its value may
        /// follow as the third and fourth arguments.
        /// </summary>
        static void Main(string[] args) {
            string wp = "";               //网站路径，应该作为参数
            try {
                string version = "";
                // The version is used only when "-version" is exactly the third argument and a
                // fourth exists: "test web -version v2.0" gives v2.0, while "test web v2.0" or a
                // lone "-version" falls back to v4.0.30319.
                if ((args.Length > 3) && (args[2] == "-version")) version = args[3];
                else version = "v4.0.30319";

                // With windir C:\Windows and the default version this yields
                // C:\Windows\Microsoft.NET\Framework\v4.0.30319\, always the Framework folder and
                // never Framework64. The trailing backslash lets callers append aspnet_regiis.exe
                // or aspnet_isapi.dll directly.
                dotNetFullPath = Environment.GetEnvironmentVariable("windir") + "\\Microsoft.NET\\Framework\\" + version + "\\";

                // args[1] is joined to the current directory. From C:\work, "src\Web3.0\man"
                // becomes C:\work\src\Web3.0\man. With fewer than two arguments the
                // IndexOutOfRangeException is caught below, its message is printed and the exit
                // code is set to 1.
                wp = Path.GetFullPath(Environment.CurrentDirectory + "\\" + args[1]);
                // A trailing separator from args[1] survives GetFullPath, so "site\" would give
                // C:\work\site\; it is trimmed to C:\work\site before being written as the virtual
                // directory Path.
                if (wp[wp.Length - 1] == '\\') wp = wp.Substring(0, wp.Length - 1);

                // The site is always host "localhost" on port 80; only the name and the path vary.
                NewWebSiteInfo siteInfo = new NewWebSiteInfo("localhost", "80", "localhost", args[0], wp);

                CreateNewWebSite(siteInfo);
            }
            catch (Exception ex) {
                Console.WriteLine(string.Format("部署网站失败，错误信息:{0}。", ex.Message));
                // Only exceptions that escape CreateNewWebSite reach here; steps that catch their
                // own errors print a message and leave the exit code at 0.
                Environment.ExitCode = 1;
            }
        }
        /// <summary>
        /// 创建网站
        /// </summary>
        /// <param name="siteInfo"></param>
        public static void CreateNewWebSite(NewWebSiteInfo siteInfo) {
            // Returns 0.0 when the InetStp registry values are missing, which the checks below
            // treat as an unknown version.
            Version iisVer = GetIisVersion();
            string appPoolName = siteInfo.CommentOfWebSite + "_pool"; //应用程序池名称
            bool isAspNetInstalled = false;

            //NOTE:征对windows7 和 Windows server 2008 64位系统，尝试自动安装必须的ASP.Net组件
            if ((iisVer.Major > 6) || ((iisVer.Major == 0) && (Environment.OSVersion.Version.Major >= 6))) {
                //安装IIS相关组件
                bool metabaseInstalled = false, aspNetInstalled = false;
                // This block runs for IIS 7 or later, or when no IIS version is recorded and
                // Windows reports major version 6 or higher. The InetStp component flags decide
                // which of the two pkgmgr installs below are needed.
                GetII6MetebaseAndAspNetInstalled(ref metabaseInstalled, ref aspNetInstalled);
                if (!aspNetInstalled) {
                    try {
                        //修复 aspnet_state请求状态时 报 1069错误 的问题。
                        CreateMissedRegistry();

                        // pkgmgr /iu installs the semicolon-separated optional features, and
                        // /norestart suppresses a reboot. RunCmd waits for pkgmgr but does not
                        // read its exit code, so this try fails only when the process cannot be
                        // started or the registry step above throws.
                        RunCmd(@"/norestart /iu:IIS-WebServerRole;IIS-WebServer;IIS-CommonHttpFeatures;IIS-StaticContent;IIS-DefaultDocument;IIS-DirectoryBrowsing;IIS-HttpErrors;IIS-ApplicationDevelopment;IIS-ASPNET;IIS-NetFxExtensibility;IIS-ISAPIExtensions;IIS-ISAPIFilter;IIS-HealthAndDiagnostics;IIS-HttpLogging;IIS-LoggingLibraries;IIS-RequestMonitor;IIS-Security;IIS-RequestFiltering;IIS-HttpCompressionStatic;IIS-WebServerManagementTools;IIS-ManagementConsole;WAS-WindowsActivationService;WAS-ProcessModel;WAS-NetFxEnvironment;WAS-ConfigurationAPI");
                        // IIS 8 and later also get the ASP.NET 4.5 feature set.
                        if (iisVer.Major > 7) RunCmd(@"/norestart /iu:IIS-ASPNET45;IIS-NetFxExtensibility45;NetFx4Extended-ASPNET45");
                        InstallAspNet();
                        // Set only when every install in this branch started without an exception;
                        // the check after this block reads it.
                        isAspNetInstalled = true;
                    }
                    catch (Exception ex) {
                        Console.WriteLine(string.Format("安装ASP.NET组件失败，请尝试手动安装改组件。错误信息:{0}", ex.Message));
                    }
                }
                if (!metabaseInstalled) {
                    //开启IIS6兼容模式
                    try {
                        RunCmd(@"/norestart /iu:IIS-IIS6ManagementCompatibility;IIS-Metabase");
                    }
                    catch (Exception ex) {
                        Console.WriteLine(string.Format("开启IIS6兼容模式失败，请尝试手动安装改组件。错误信息:{0}", ex.Message));
                    }
                }
                
            }

            //判断操作系统是否安装了ASP.Net
            try {
                // Because of the OR, aspnet_regiis -i runs unless the ASP.NET 4.0.30319.0 registry
                // key exists and the branch above has just installed ASP.NET. On IIS 6, or when
                // the components were already present, isAspNetInstalled stays false and the
                // install always runs.
                if (!GetAspNetInstalled() || !isAspNetInstalled) InstallAspNet();
            }
            catch (Exception ex) {
                Console.WriteLine(string.Format("安装Asp.Net时失败，错误信息:{0}。", ex.Message));
            }

            //启用ISAPI和CGI限制
            try {
                // The extension name is fixed to ASP.NET v4.0.30319 whatever -version selected,
                // and the commit writes it to the metabase.
                using (DirectoryEntry iisw3svcEntry = new DirectoryEntry("IIS://localhost/W3SVC")) {
                    iisw3svcEntry.Invoke("EnableWebServiceExtension", "ASP.NET v4.0.30319");
                    iisw3svcEntry.CommitChanges();
                }
            }
            catch (Exception ex) {
                Console.WriteLine(string.Format("启用ISAPI和CGI限制失败，错误信息:{0}。", ex.Message));
            }

            //检测应用程序池
            try {
                // The pool is looked up by exact name, for example "shop_pool" for a first
                // argument of "shop", and is added under AppPools if absent. An existing pool is
                // reused and its settings are overwritten.
                DirectoryEntry appPool = IsAppPoolName(appPoolName);
                if (appPool == null) {
                    DirectoryEntry parAppPool = new DirectoryEntry("IIS://localhost/W3SVC/AppPools");
                    appPool = parAppPool.Children.Add(appPoolName, "IIsApplicationPool");
                    parAppPool.CommitChanges();
                }
                // Each setting is written only if the entry reports that property, so a property
                // the entry lacks is skipped instead of throwing. The runtime is v4.0 when
                // dotNetFullPath contains \Framework\v4 and v2.0 otherwise, so -version v3.5
                // yields a v2.0 pool.
                if (appPool.Properties.Contains("ManagedRuntimeVersion"))
                { appPool.Properties["ManagedRuntimeVersion"][0] = dotNetFullPath.Contains("\\Framework\\v4") ? "v4.0" : "v2.0"; }
                if (appPool.Properties.Contains("Enable32BitAppOnWin64"))
                { appPool.Properties["Enable32BitAppOnWin64"][0] = true; }
                if (appPool.Properties.Contains("ManagedPipelineMode"))
                { appPool.Properties["ManagedPipelineMode"][0] = 1; }
                if (appPool.Properties.Contains("AppPoolIdentityType"))
                { appPool.Properties["AppPoolIdentityType"][0] = "0"; }
                appPool.CommitChanges();
            }
            catch (Exception ex) {
                Console.WriteLine(string.Format("建立应用程序池失败。错误信息:{0}", ex.Message));
            }


            //检查同名的Web域名是否存在
            DirectoryEntry parRootSite = EnsureNewSiteEnavaible(siteInfo.BindString);
            // parRootSite is the first IIsWebServer whose binding is "*:80:" or ":80:". When one
            // is found, its "root" virtual directory becomes the parent of the new directory;
            // otherwise a new site with that binding is created.
            DirectoryEntry rootWeb = null;

            if (parRootSite != null) {
                //存在Root网站！
                rootWeb = parRootSite.Children.Find("root", "IIsWebVirtualDir");
            } else {
                //否则创建root网站！
                try {
                    DirectoryEntry webService = GetDirectoryEntry("IIS://localhost/w3svc");
                    // Picks the lowest positive site ID not already in use, so the new site fills
                    // a gap such as 3 among 1, 2 and 4.
                    string siteID = GetNewWebSiteID();
                    parRootSite = webService.Children.Add(siteID, "IIsWebServer");
                    parRootSite.CommitChanges();
                    parRootSite.Properties["ServerBindings"].Value = siteInfo.BindString;
                    parRootSite.Properties["ServerComment"].Value = "默认网站";
                    parRootSite.CommitChanges();
                    rootWeb = parRootSite.Children.Add("root", "IIsWebVirtualDir");
                    rootWeb.CommitChanges();
                    // The default site points at the IIS wwwroot folder, not at the deployed path;
                    // the deployed path goes into the child directory created further down.
                    rootWeb.Properties["Path"].Value = GetWWWRootPath();
                    rootWeb.Properties["AccessRead"][0] = true;

                    rootWeb.Invoke("AppCreate", new object[] { true });

                    rootWeb.Properties["EnableDefaultDoc"][0] = true;// true 激活 
                    rootWeb.Properties["AccessScript"][0] = true; //允许脚本访问 (没有这个值则默认文档目录所有文件都会被当作字符流显示！)
                    rootWeb.Properties["DontLog"][0] = true;
                    rootWeb.Properties["ContentIndexed"][0] = false;
                    rootWeb.Properties["AppFriendlyName"][0] = "默认网站";
                    rootWeb.Properties["AuthFlags"][0] = 5;
                    rootWeb.Properties["AccessRead"][0] = true; // 授权读取
                    rootWeb.Properties["AccessWrite"][0] = false;
                    rootWeb.Properties["AccessScript"][0] = true; // 授权执行脚本
                    rootWeb.Properties["AccessExecute"][0] = false;
                    rootWeb.Properties["EnableDirBrowsing"][0] = false;
                    rootWeb.Properties["AppPoolId"].Value = appPoolName;
                    rootWeb.Invoke("AppCreate", new object[] { true });
                    rootWeb.CommitChanges();
                }
                catch (Exception ex) {
                    Console.WriteLine(string.Format("创建默认网站失败。错误信息:{0}", ex.Message));
                }
            }

            //获取同名Web域名参数
            DirectoryEntry parWeb = IsSiteExists(siteInfo.CommentOfWebSite, rootWeb);
            // A directory named like args[0] is removed and recreated, so on repeated runs every
            // property below starts from a fresh entry. If rootWeb is still null because creating
            // the default site failed before its root was added, the IsSiteExists call above
            // throws outside any try, and Main reports it with exit code 1.
            if (parWeb != null) {
                rootWeb.Children.Remove(parWeb);
                rootWeb.CommitChanges();
            }
            try {
                // Uses the root's own schema class, IIsWebVirtualDir, so the child is the same
                // kind of entry as the root it sits under.
                parWeb = rootWeb.Children.Add(siteInfo.CommentOfWebSite, rootWeb.SchemaClassName);
                parWeb.CommitChanges();
                parWeb.Properties["Path"].Value = siteInfo.WebPath;
                parWeb.Properties["AccessRead"][0] = true;

                parWeb.Properties["EnableDefaultDoc"][0] = true;// true 激活 如果是字符 可以设定名字 如： webPath,b.htm
                parWeb.Properties["AccessScript"][0] = true; //允许脚本访问 (没有这个值则默认文档目录所有文件都会被当作字符流显示！)
                parWeb.Properties["DontLog"][0] = true;
                parWeb.Properties["ContentIndexed"][0] = false;
                parWeb.Properties["AppFriendlyName"][0] = siteInfo.CommentOfWebSite;
                parWeb.Properties["AuthFlags"][0] = 5;
                parWeb.Properties["AccessRead"][0] = true; // 授权读取
                parWeb.Properties["AccessWrite"][0] = false;
                parWeb.Properties["AccessScript"][0] = true; // 授权执行脚本
                parWeb.Properties["AccessExecute"][0] = false;
                parWeb.Properties["EnableDirBrowsing"][0] = false;
                // DefaultDoc is replaced by this single document, whose extension is mapped to
                // aspnet_isapi.dll below.
                parWeb.Properties["DefaultDoc"][0] = "Default.gspx";
                parWeb.Properties["AppPoolId"].Value = appPoolName;
                parWeb.Invoke("AppCreate", new object[] { true });
                parWeb.CommitChanges();
            }
            catch (Exception ex) {
                Console.WriteLine(string.Format("创建网站{0}失败，错误信息:{1}。", siteInfo.CommentOfWebSite, ex.Message));
            }

            //创建处理MIME类型，映射文件类型
            try {
                //处理器映射
                SetSingleProperty(parWeb, "ScriptMaps", ".gspx," + dotNetFullPath + @"aspnet_isapi.dll,1,GET,HEAD,POST,DEBUG");  //Note : ,1,GET,HEAD  允许GET方式请求该类型
                // Each SetSingleProperty call drops any existing ScriptMaps entry for the same
                // extension before appending, so repeated runs do not pile up duplicates. Every
                // mapping points at aspnet_isapi.dll in the selected framework folder; the .svc
                // mapping has no verb list, and the R.axd one lists only GET and HEAD.
                SetSingleProperty(parWeb, "ScriptMaps", ".ajax," + dotNetFullPath + @"aspnet_isapi.dll,1,GET,HEAD,POST,DEBUG");
                SetSingleProperty(parWeb, "ScriptMaps", ".svc," + dotNetFullPath + @"aspnet_isapi.dll,1");
                SetSingleProperty(parWeb, "ScriptMaps", @"R.axd," + dotNetFullPath + @"aspnet_isapi.dll,1,GET,HEAD");
            }
            catch (Exception ex) {
                Console.WriteLine(string.Format("创建处理程序映射失败，错误信息:{0}。", ex.Message));
            }
            // MIME entries are added only for IIS 6 or earlier, which includes version 0.0 when no
            // IIS version was found. MimeMapClass is the COM type from the IISOle interop that the
            // entries are stored as.
            if(iisVer.Major <= 6 ) {
                try {
                    MimeMap xaml = new MimeMapClass();
                    xaml.Extension = ".xaml";
                    xaml.MimeType = "application/xaml+xml";
                    MimeMap xap = new MimeMapClass();
                    xap.Extension = ".xap";
                    xap.MimeType = "application/x-silverlight-app";
                    parWeb.Properties["MimeMap"].Add(xaml);
                    parWeb.Properties["MimeMap"].Add(xap);
                    parWeb.CommitChanges();
                }
                catch (Exception ex) {
                    Console.WriteLine(string.Format("添加MIME类型失败，错误信息:{0}。", ex.Message));
                }
            }

            //切换Asp.Net版本到4.0
            try {
                string cmdFileName = dotNetFullPath + "aspnet_regiis.exe";
                var startinfo = new ProcessStartInfo(cmdFileName);
                string realPath = parWeb.Path.ToUpper();
                int offset = realPath.IndexOf("W3SVC");
                realPath = realPath.Remove(0, offset);
                // -s applies the selected framework's ASP.NET script maps to that path and the
                // paths below it, and -norestart keeps IIS from being restarted.
                startinfo.Arguments = "-norestart -s \"" + realPath.Replace("\"", "") + "\"";
                startinfo.WindowStyle = ProcessWindowStyle.Hidden;
                startinfo.UseShellExecute = false;
                startinfo.CreateNoWindow = true;
                startinfo.RedirectStandardOutput = true;
                startinfo.RedirectStandardError = true;
                startinfo.Verb = "RunAs";
                Process process = new Process();
                process.StartInfo = startinfo;
                process.Start();
                // WaitForExit blocks, so the service step below starts only after this
                // registration has finished.
                process.WaitForExit();
            }
            catch (Exception ex) {
                Console.WriteLine(string.Format("切换Asp.Net版本为4.0时失败，错误信息:{0}。", ex.Message));
            }

            //启动 aspnet_state服务 才能利用 状态保存相关功能，如：Session
            try {
                ServiceController sc = new ServiceController("aspnet_state");
                if (sc != null) {
                    // The start type is set to Automatic first, so the service also comes up after
                    // a reboot; it is then started only if it is stopped or stopping. A missing
                    // service makes ChangeStartMode throw "Open Service Error", which the catch
                    // prints.
                    ServiceHelper.ChangeStartMode(sc, ServiceStartMode.Automatic);
                    if (sc.Status.Equals(ServiceControllerStatus.Stopped) || sc.Status.Equals(ServiceControllerStatus.StopPending))
                        sc.Start();
                }
            }
            catch (Exception ex) {
                Console.WriteLine(string.Format("启动aspnet_state服务失败，错误信息:{0}。", ex.Message));
            }

           

        }

        /// <summary>
        /// 手动安装aspnet
        /// </summary>
        private static void InstallAspNet() {
            // Runs aspnet_regiis from the folder chosen in Main with -i -enable and blocks until
            // it exits. The exit code is not read, so the caller sees an exception only when the
            // process cannot be started.
            string cmdFileName = dotNetFullPath + "aspnet_regiis.exe";
            var startinfo = new ProcessStartInfo(cmdFileName);
            startinfo.Arguments = "-norestart -i -enable";
            startinfo.WindowStyle = ProcessWindowStyle.Hidden;
            startinfo.UseShellExecute = false;
            startinfo.CreateNoWindow = true;
            startinfo.RedirectStandardOutput = true;
            startinfo.RedirectStandardError = true;
            startinfo.Verb = "RunAs";
            Process process = new Process();
            process.StartInfo = startinfo;
            process.Start();
            process.WaitForExit();
        }

        /// <summary>
        /// 用于检测该应用程序池是否已经存在
        /// </summary>
        /// <param name="AppPoolName"></param>
        /// <returns></returns>
        private static DirectoryEntry IsAppPoolName(string AppPoolName) {
            // Compares names with case-sensitive string.Equals and returns the first match, or
            // null when no child of AppPools has that exact name.
            DirectoryEntry parAppPool = new DirectoryEntry("IIS://localhost/W3SVC/AppPools");
            foreach (DirectoryEntry appPool in parAppPool.Children) {
                if (appPool.Name.Equals(AppPoolName))
                    return appPool;
            }
            return null;
        }

        /// <summary>
        /// 该站点是否存在
        /// </summary>
        /// <param name="siteName"></param>
        /// <param name="parSite"></param>
        /// <returns></returns>
        private static DirectoryEntry IsSiteExists(string siteName, DirectoryEntry parSite) {
            // Uses the same exact, case-sensitive name match, over the direct children of parSite
            // only.
            foreach (DirectoryEntry site in parSite.Children) {
                if (site.Name.Equals(siteName))
                    return site;
            }
            return null;
        }

        public static DirectoryEntry GetDirectoryEntry(string entPath) {
            return new DirectoryEntry(entPath);
        }

        /// <summary>
        /// 检查是否有用户所选的绑定内容，
        /// </summary>
        /// <param name="bindStr"></param>
        /// <returns></returns>
        public static DirectoryEntry EnsureNewSiteEnavaible(string bindStr) {
            // Only IIsWebServer children are checked. A stored value of ":80:" also matches
            // "*:80:" through the added "*" prefix, so an empty-IP binding on port 80 counts as
            // the same binding. When a site has several bindings, Value is an array rather than a
            // string, its ToString never equals bindStr, and that site is not matched.
            string path = string.Format("IIS://localhost/w3svc");
            DirectoryEntry de = GetDirectoryEntry(path);

            foreach (DirectoryEntry e in de.Children) {
                //遍历所有的站点
                if (e.SchemaClassName == "IIsWebServer") {        //IIsApplicationPool  IIsIPSecSetting  IIsWebServer  IIsWebService
                    if (e.Properties["ServerBindings"].Value != null) {
                        if ((e.Properties["ServerBindings"].Value.ToString() == bindStr) || ("*" + e.Properties["ServerBindings"].Value.ToString() == bindStr)) {
                            return e;  //返回 存在该BIND 的站点。
                        }
                    }
                }
            }
            return null;            //返回该绑定符并未被任何站点占用
        }

        /// <summary>
        /// 获得新创建的WEb站点ID
        /// </summary>
        /// <returns></returns>
        public static string GetNewWebSiteID() {
            // Trace for IDs 4, 1, 2: they are sorted to 1, 2, 4, the counter moves from 1 to 2 to
            // 3, and it stays at 3 because 4 differs, so "3" is returned. IDs 2 and 3 leave it at
            // 1. Site names are parsed as integers, so a non-numeric site name makes
            // Convert.ToInt32 throw.
            ArrayList IDList = new ArrayList();
            string path = string.Format("IIS://localhost/w3svc");
            string curID;
            DirectoryEntry de = GetDirectoryEntry(path);
            foreach (DirectoryEntry e in de.Children) {
                //遍历所有的站点
                if (e.SchemaClassName == "IIsWebServer") {
                    curID = e.Name.ToString();
                    IDList.Add(Convert.ToInt32(curID));
                }
            }

            //对站点 list 进行排序，因 ID 号可能不是按 大小顺序存储的，但是 ID 号不能重复。
            IDList.Sort();

            int curSID = 1;	//遍历到的站点ID
            foreach (int otherID in IDList) {
                //当前编号与已有ID相同，则编号加一
                if (curSID == otherID) {
                    curSID++;
                }
            }

            return curSID.ToString();	//返回新ID
        }

        /// <summary>
        /// 设置IIS6.0的ScriptMaps，解决"完整"IIS属性的无法设置问题
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="propertyName"></param>
        /// <param name="newValue"></param>
        public static void SetSingleProperty(DirectoryEntry entry, string propertyName, object newValue) {
            //先取当前新加的项目名
            string myValue = newValue.ToString();
            // The text before the first comma is the key, for example ".svc"; a value without a
            // comma makes IndexOf return -1 and Substring throw.
            myValue = myValue.Substring(0, myValue.IndexOf(","));

            PropertyValueCollection itProp = entry.Properties[propertyName];

            //循环现有的属性:设置对应的新值
            //当前循环存储用INT，因为属性值处理中会有整体DELETE的情况，使用INT可以保证循环次数和操作正确，否则长度可能会有变化，最后出现数据错误。
            for (int i = itProp.Count - 1; i >= 0; i--) {
                //获取当前值的名称：在实际存储时，各项前面可以有数字(与EnableScriptMap操作有关)
                //如果有排序，数字会先排序:如6^a;5^b;4^c;这种格式，所以无法取值
                string tmpValue = itProp[i].ToString();
                // Existing entries are keyed the same way and compared case-insensitively, so
                // ".SVC" and ".svc" count as one mapping. An existing entry without a comma would
                // throw here.
                tmpValue = tmpValue.Substring(0, tmpValue.IndexOf(","));

                //如果存在，则移除；
                if (tmpValue.ToLower() == myValue.ToLower()) itProp.RemoveAt(i);
            }

            //添加新的属性值
            itProp.Add(newValue);
            // All removals and the append are written in one commit.
            entry.CommitChanges();
        }

        /// <summary>
        /// 取站点的IIS版本：
        /// </summary>
        /// <returns></returns>
        public static Version GetIisVersion() {
            // Reads the MajorVersion and MinorVersion values. IIS 7.5 yields 7.5, and a missing
            // key or either missing value yields 0.0.
            using (RegistryKey iisSetup = Registry.LocalMachine.OpenSubKey( @"Software\Microsoft\InetStp", false)) {
                if (iisSetup != null) {
                    int majorVersion = (int)iisSetup.GetValue("MajorVersion", -1);
                    int minorVersion = (int)iisSetup.GetValue("MinorVersion", -1);


                    if (majorVersion != -1 && minorVersion != -1) {
                        return new Version(majorVersion, minorVersion); //在IIS 8.0 中Version.Major为8。
                    }
                }

                return new Version(0, 0);
            }
        }

        /// <summary>
        /// Both flags are reset first and become true only when the matching Components value is
        /// exactly 1; a missing key or value leaves them false.
        /// </summary>
        public static void GetII6MetebaseAndAspNetInstalled( ref bool metabaseInstalled, ref bool aspNetInstalled ) {
            metabaseInstalled = false; aspNetInstalled = false;
            using (RegistryKey iisSetup = Registry.LocalMachine.OpenSubKey( @"Software\Microsoft\InetStp\Components", false)) {
                if (iisSetup != null) {
                    metabaseInstalled = (int)iisSetup.GetValue("METABASE", 0) == 1;
                    aspNetInstalled = (int)iisSetup.GetValue("ASPNET", 0) == 1;
                }
            }
        }

        public static bool isWin64() {
            // Reports the bitness of the current process, not of Windows: a 32-bit process on
            // 64-bit Windows gets false.
            return IntPtr.Size == 8;
        }

        /// <summary>
        /// 判断，是否需要为AspNet建立注册表项目
        /// </summary>
        /// <returns></returns>
        public static bool GetAspNetInstalled() {
            // Only the 4.0.30319.0 key is checked, whatever version -version selected.
            using (RegistryKey aspNet = Registry.LocalMachine.OpenSubKey( @"Software\Microsoft\ASP.NET\4.0.30319.0", false)) {
                return aspNet != null;
            }
        }

        /// <summary>
        /// In a 64-bit process, creates services\ASP.NET_64 with Names and Performance subkeys when
        /// that key is absent; an existing key is left untouched. Opening the services key for
        /// writing needs administrative rights, and a failure here skips the rest of the install
        /// branch in CreateNewWebSite through its catch.
        /// </summary>
        static void CreateMissedRegistry() {
            if (isWin64()) {
                RegistryKey aspnetKey = Registry.LocalMachine.OpenSubKey("System\\CurrentControlSet\\services\\ASP.NET_64", false);
                if (aspnetKey == null) {
                    RegistryKey currentControlSet = Registry.LocalMachine.OpenSubKey("System\\CurrentControlSet\\services", true);
                    aspnetKey = currentControlSet.CreateSubKey("ASP.NET_64");
                    aspnetKey.CreateSubKey("Names");
                    aspnetKey.CreateSubKey("Performance");
                }
            }
        }

        static string GetWWWRootPath() {
            using (RegistryKey iisSetup = Registry.LocalMachine.OpenSubKey( @"Software\Microsoft\InetStp", false)) {
                // The fallback keeps %SystemDrive% unexpanded; when the key exists, a stored
                // PathWWWRoot is returned in its place.
                string path = @"%SystemDrive%\inetpub\wwwroot";
                //取站点目录，获得的是：C:\WINDOWS\system32\inetsrv，但程序的工作目录是：C:\inetpub\wwwroot。
                if (iisSetup != null) {
                    path = (string)iisSetup.GetValue("PathWWWRoot", path);
                }

                return path;
            }
        }

        /// <summary>
        /// Runs pkgmgr.exe with the given arguments and no window, and blocks until it exits.
        /// Output is redirected but not read and the exit code is not checked, so callers see an
        /// exception only when the process cannot be started.
        /// </summary>
        public static void RunCmd( string cmd ) {
            Process p = new Process();
            p.StartInfo.FileName = "pkgmgr.exe";
            p.StartInfo.Arguments = cmd;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.Verb = "RunAs";
            p.Start();
            p.WaitForExit();
        }


    }
}
