/*
 * Proxy for AnalysebyProfitSetService with the same GetUpload pair as AnalysebyAssSetServiceProxy.
 * Only the constructor path differs, so a change to the keys here should be checked against that
 * class.
 */
namespace IndustryTradeServer.FAManage.Analysis.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;

    public class AnalysebyProfitSetServiceProxy : PageServiceProxy
    {
        public AnalysebyProfitSetServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Analysis.AnalysebyProfitSetService.ajax")
        {
        }

        /// <summary>
        /// Pairs filename and delFilename with their key names by position, and the string result
        /// goes to onSuccess.
        /// </summary>
        public void GetUpload(string filename, string delFilename, WebServiceSucceedEventHandler<string> onSuccess)
        {
            string methodName = "GetUpload";
            string[] names = new string[] { "filename", "delFilename" };
            object[] args = new object[] { filename, delFilename };
            this.Invoke<string>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public string GetUpload(string filename, string delFilename)
        {
            string methodName = "GetUpload";
            string[] names = new string[] { "filename", "delFilename" };
            object[] args = new object[] { filename, delFilename };
            return this.Invoke<string>(methodName, new HashObject(names, args));
        }
    }
}
