/*
 * Page service whose one web method deletes a received upload by name when one is given. It then
 * returns the first name in MultiFileReceiver.ReceivedFilenames. The filename argument is not
 * read.
 */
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
    public class AnalysebyAssSetService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod, NeedSyncProxy]
        public string GetUpload(string filename, string delFilename)
        {
            // An empty string skips the deletion step.
            if (delFilename != "")
                MultiFileReceiver.DeleteReceived(delFilename);

            string[] filenames = MultiFileReceiver.ReceivedFilenames;
            // Only the first received name is returned, even when several exist.
            return filenames[0];
        }
    }
}
