using System;
using System.IO;
using System.Web;

namespace Galbenia.Web.Framework.Plugins
{
    /// <summary>
    /// The client's configuration and plug-ins as the web application keeps them, in its folder
    /// ClientBin: Client.config (the products), one "&lt;plug-in&gt;.config" for each plug-in, and
    /// the plug-in's assemblies in the folder "&lt;plug-in&gt;". XapDownload serves them, the boot
    /// page hands the client the version tag of the configuration.
    /// </summary>
    public static class ClientPluginManager
    {
        static readonly DateTime tagOrigin = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Handed to the client: each plug-in's configuration is a file named by the plug-in.</summary>
        public static bool FileDividePluginName { get; set; }

        public static string ClientBinDirectory
        {
            get { return Path.Combine(HttpRuntime.AppDomainAppPath, "ClientBin"); }
        }

        /// <summary>Client.config and the plug-ins' configuration files.</summary>
        public static string[] GetConfigFiles()
        {
            string dir = ClientBinDirectory;
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.config") : new string[0];
        }

        /// <summary>The folder of a plug-in's assemblies; null for a name that is not a plain folder name.</summary>
        public static string GetPluginDirectory(string pluginName)
        {
            if (string.IsNullOrEmpty(pluginName) || pluginName != Path.GetFileName(pluginName) || pluginName.StartsWith("."))
            {
                return null;
            }
            return Path.Combine(ClientBinDirectory, pluginName);
        }

        /// <summary>
        /// When a configuration file or a plug-in last changed: the config file's time, or a
        /// later time of the plug-in's assemblies.
        /// </summary>
        public static DateTime GetLastModifiedTime(string configFile)
        {
            DateTime time = File.GetLastWriteTime(configFile);
            string dir = GetPluginDirectory(Path.GetFileNameWithoutExtension(configFile));
            if (dir != null && Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    DateTime fileTime = File.GetLastWriteTime(file);
                    if (fileTime > time) time = fileTime;
                }
            }
            return time;
        }

        /// <summary>
        /// Changes whenever a configuration file or plug-in changes (seconds since 2000 of the
        /// latest change); the client puts it in the configuration's address.
        /// </summary>
        public static int ConfigsVersionTag
        {
            get
            {
                DateTime latest = tagOrigin;
                foreach (string file in GetConfigFiles())
                {
                    DateTime time = GetLastModifiedTime(file).ToUniversalTime();
                    if (time > latest) latest = time;
                }
                return (int)((latest - tagOrigin).Ticks / TimeSpan.TicksPerSecond);
            }
        }
    }
}
