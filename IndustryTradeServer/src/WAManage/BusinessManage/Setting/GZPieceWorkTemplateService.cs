/*
 * Exposes web methods that list, test, fetch and delete templates and their detail rows. Each one
 * is a direct call into GZDbHelp, with no checks of its own.
 */
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WAManage.BusinessManage.Setting
{
    public class GZPieceWorkTemplateService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        #region ajax

        [WebMethod, NeedSyncProxy]
        public DataTable GetTemplateList()
        {
            return GZDbHelp.GetPieceWorkTemplateList();
        }
        [WebMethod, NeedSyncProxy]
        public bool IsTemplateExists(int id)
        {
            return GZDbHelp.IsTemplateExists(id);
        }
        [WebMethod, NeedSyncProxy]
        public DataTable GetTemplateDetailByID(int id)
        {
            return GZDbHelp.GetPieceWorkTemplateDetailListByID(id);
        }
        [WebMethod, NeedSyncProxy]
        public bool IsTemplateDetailExists(int rec)
        {
            return GZDbHelp.IsTemplateDetailExists(rec);
        }
        [WebMethod, NeedSyncProxy]
        public void DeleteTemplate(int id)
        {
            // Deletes by template id. Detail rows are removed one at a time through
            // DeleteDetailById.
            GZDbHelp.DeletePieceWorkTemplate(id);
        }
        [WebMethod, NeedSyncProxy]
        public void DeleteDetailById(int rec)
        {
            // Detail rows go through the manage call with rec first and mode 'D' last, with zeros
            // and empty strings between.
            GZDbHelp.ManagePieceWorkTemplateDetailById(new object[]{rec,0,"","",0,0,0,'D'});
        }
        #endregion
    }
}
