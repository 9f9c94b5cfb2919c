/*
 * Backs the add or edit page for a template. When Add is false, Initialize looks up the
 * T_GZ_WorkOrderNdx row with the page's id and calls CheckError if none is found. Saving goes
 * through GZDbHelp.AUPieceWorkTemplate with the page's parameter array.
 */
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WAManage.BusinessManage.Setting
{
    public class GZPieceWorkTemplateAddService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            if(!PageParams.GetValue<bool>("Add"))GetisDelete(PageParams.GetValue<int>("id"));
        }

        private void GetisDelete(int id)
        {
            string szSql = "select * from T_GZ_WorkOrderNdx Where ID=" + id;
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                var dataTable = dbHelper.ExecuteSQL(szSql);
                // The condition passed is true only when no row has that ID, paired with a fixed
                // message.
                CommonFunc.CheckError(dataTable.Rows.Count == 0, "不存在该模板类型或者已被删除。");
            }
        }
        [WebMethod, NeedSyncProxy]
        public int AUPieceWorkTemplate(object[] param)
        {
            // The parameter array goes to GZDbHelp unchanged, and its int result is returned as
            // is.
            return GZDbHelp.AUPieceWorkTemplate(param);
                
        }
    }
}
