namespace CommonClient.Common
{
    /// <summary>
    /// 自动登录(财务账套)配置: filled by MenuCheckAction.GetDalteLinAutoLogonConfig from the
    /// server's configuration (RemoteSign is "1" for a remote server, else "0").
    /// </summary>
    public struct TAutoLogonRecord
    {
        public string FilePath;
        public string ServerName;
        public string RemoteHost;
        public string RemotePass;
        public string RemoteSign;
        public string TradePath;
    }
}
