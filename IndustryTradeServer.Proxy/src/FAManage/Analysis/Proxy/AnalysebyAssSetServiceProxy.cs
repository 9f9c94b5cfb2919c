/*
 * Proxy for the AnalysebyAssSetService page service. Its GetUpload call sends two file names under
 * the keys filename and delFilename and yields a string, either through onSuccess or as a return
 * value. It matches AnalysebyProfitSetServiceProxy member for member and differs only in the
 * service path.
 */
namespace IndustryTradeServer.FAManage.Analysis.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;

    public class AnalysebyAssSetServiceProxy : PageServiceProxy
    {
        public AnalysebyAssSetServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Analysis.AnalysebyAssSetService.ajax")
        {
        }

        public void GetUpload(string filename, string delFilename, WebServiceSucceedEventHandler<string> onSuccess)
        {
            string methodName = "GetUpload";
            string[] names = new string[] { "filename", "delFilename" };
            object[] args = new object[] { filename, delFilename };
            this.Invoke<string>(methodName, new HashObject(names, args), onSuccess, null);
        }

        /// <summary>
        /// Blocking form that returns the string once Invoke completes.
        /// </summary>
        public string GetUpload(string filename, string delFilename)
        {
            string methodName = "GetUpload";
            string[] names = new string[] { "filename", "delFilename" };
            object[] args = new object[] { filename, delFilename };
            return this.Invoke<string>(methodName, new HashObject(names, args));
        }
    }
}
