/*
 * Sets the Stats value of the T_Gbl_SysCon row whose ConId matches, passing both values as SQL
 * parameters; an id that matches no row changes nothing.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Message
{
    /// <summary>
    /// Message: 显示订单产品待办消息
    /// </summary>
    public class BillBatchMessageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        [WebMethod()]
        [NeedSyncProxy]
        public void SaveOneCon(int AConId, int AStats)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Update T_Gbl_SysCon Set Stats = @Stats Where ConId = @ConId";

                dbHelper.AddParameter("@Stats", AStats);
                dbHelper.AddParameter("@ConId", AConId);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }
    }
}
