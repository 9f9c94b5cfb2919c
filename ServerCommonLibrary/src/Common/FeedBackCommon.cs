using System.Collections.Specialized;
using System.Net;
using System.Threading;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 反馈: the installation's certificate is sent to the vendor's user registration
    /// (ServerLinkCommon.Server_AutoRegUser_Url) in the background; the answer is not waited for
    /// and a failure is dropped.
    /// </summary>
    public static class FeedBackCommon
    {
        public static void AutoRegUser(string certCode, string safeCode)
        {
            if (string.IsNullOrEmpty(certCode) && string.IsNullOrEmpty(safeCode))
                return;
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    using (WebClient client = new WebClient())
                        client.UploadValues(ServerLinkCommon.Server_AutoRegUser_Url,
                            new NameValueCollection { { "certcode", certCode }, { "safecode", safeCode } });
                }
                catch
                {
                }
            });
        }
    }
}
