using System.Collections.Generic;

namespace Galbenia.Web.Script
{
    /// <summary>Horizontal alignment of a grid column's header or cells.</summary>
    public enum HAlign
    {
        Left,
        Center,
        Right
    }

    /// <summary>Data the client keeps in its cache by name, asked for again once its version changes.</summary>
    public interface IClientCacheProvider
    {
        object GetData();
    }

    /// <summary>Turns the grid information the client sends into the form the grid needs.</summary>
    public interface IGridInfoProcessor
    {
        IHashObject ProcessGridInfo(IHashObject clientInfo);
    }

    /// <summary>The web application's settings of the framework, set at its start.</summary>
    public static class Settings
    {
        static readonly Dictionary<string, IClientCacheProvider> clientCacheProviders = new Dictionary<string, IClientCacheProvider>();
        static readonly Dictionary<string, int> clientCacheVersions = new Dictionary<string, int>();

        public static int DecimalPrecision { get; set; }
        public static int DecimalScale { get; set; }
        public static int DecimalIntDigits { get; set; }
        public static int MaxMDIPageCount { get; set; }
        public static HAlign GridColumnDefaultHeaderAlign { get; set; }
        public static string OkButtonText { get; set; }
        public static string CloseButtonText { get; set; }
        public static string CancelButtonText { get; set; }
        public static string GotoPageButtonText { get; set; }
        public static string EditFilterChars { get; set; }
        public static string DefaultSelectorValue { get; set; }
        public static string CPrintDataDirName { get; set; }
        public static string RequiredCPrintVersion { get; set; }
        public static bool ButtonAutoWidth { get; set; }
        public static bool GridPagerDefaultShowRefreshButton { get; set; }
        public static bool GridDefaultAllowResize { get; set; }

        /// <summary>Pagers sort their cached rows in memory rather than asking the database again.</summary>
        public static bool DbPagerDataSourceDefaultUseMemorySort { get; set; }

        /// <summary>The session value that names the current account (profile): its connection string.</summary>
        public static string ProfileKeySessionVarName { get; set; }

        /// <summary>Where the client's speed reports go; the log module sets it when it starts.</summary>
        public static Galbenia.Logging.ClientSpeedLogger ClientSpeedLogger { get; set; }

        /// <summary>Where the client's machine reports go; the log module sets it when it starts.</summary>
        public static Galbenia.Logging.ClientInfoLogger ClientInfoLogger { get; set; }

        public static IDictionary<string, IClientCacheProvider> ClientCacheProviders
        {
            get { return clientCacheProviders; }
        }

        public static void RegisterClientCacheProvider(string name, IClientCacheProvider provider)
        {
            lock (clientCacheProviders)
            {
                clientCacheProviders[name] = provider;
            }
        }

        /// <summary>The version of a client cache entry; it grows each time the entry is invalidated.</summary>
        public static int GetClientCacheVersion(string name)
        {
            lock (clientCacheVersions)
            {
                int version;
                clientCacheVersions.TryGetValue(name, out version);
                return version;
            }
        }

        /// <summary>Makes clients ask for the entry's data again.</summary>
        public static void InvalidateClientCache(string name)
        {
            lock (clientCacheVersions)
            {
                int version;
                clientCacheVersions.TryGetValue(name, out version);
                clientCacheVersions[name] = version + 1;
            }
        }
    }
}
