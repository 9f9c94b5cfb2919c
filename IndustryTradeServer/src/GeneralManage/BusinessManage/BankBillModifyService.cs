/*
 * Backs a bank bill editing page. Initialize sets an IsOver flag from the page's finish parameter,
 * BillModify sends the edited bill to a shared ticket procedure in update mode, and
 * BTypeNotExistsOrClass checks a customer code before it is used.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    /// <summary>
    /// 银行票据修改服务
    /// </summary>
    public class BankBillModifyService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            bool finish = PageParams.GetValue<bool>("finish");
            // IsOver is the inverse of finish: a finished page gets false and an unfinished one
            // gets true.
            if (finish)
                Context["IsOver"] = false;
            else
                Context["IsOver"] = true;
        }
        #region 银行票据修改

        /// <summary>
        /// 修改银行日记账
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [WebMethod]
        public int BillModify(IHashObject param)
        {
            // Mode is forced to U before the call, replacing any mode the caller sent.
            param["Mode"] = "U";
            return ReceiveAndPayOutProc.P_CN_GetTicket((HashObject)param);
        }
        #endregion

        #region 其他

        /// <summary>
        /// 客户不存在或是分类
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool BTypeNotExistsOrClass(string typeId)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // The query returns 1 only when a Btype row with this code has sonnum 0; the
                // method inverts that, so both a missing code and a row with children give true.
                const string sql = "IF EXISTS (SELECT 1 FROM dbo.Btype WHERE sonnum = 0 AND typeId = @TypeId) SELECT 1 ELSE SELECT 0";
                dbHelper.AddParameter("@TypeId", typeId ?? string.Empty);
                int count = (int)dbHelper.ExecuteScalerSQL(sql);
                return count == 0;
            }
        }        
        #endregion
    }
}
