using System.IO;
using System.Transactions;
using System.Web;
using Galbenia.Web.Script;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.UI.Silverlight;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Analysis
{
    public class AnalysebyProfitSetService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod, NeedSyncProxy]
        public string GetUpload(string filename, string delFilename)
        {
            string[] filenames = MultiFileReceiver.ReceivedFilenames;
            if (delFilename != "" && string.Equals(Path.GetDirectoryName(Path.GetFullPath(delFilename)), Path.GetDirectoryName(Path.GetFullPath(filenames[0])), System.StringComparison.OrdinalIgnoreCase))
                File.Delete(delFilename);
            return filenames[0];
        }
    }
}
