/*
 * Page service for adding a bank bill. It exposes the logon date to the page, inserts bills
 * through P_CN_GetTicket, and reports whether a Btype id lacks a matching entry with sonnum 0.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    public class BankBillAddService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["logDate"] = CurrentUser.GetCurrentLogOnDate();

        }

        [WebMethod]
        public int AddBill(IHashObject param)
        {
            // Mode "I", id 0 and finish 0 overwrite whatever the client sent, so the client cannot
            // choose these three values for this call.
            param["Mode"] = "I";
            param["id"] = 0;
            param["finish"] = 0;
           return ReceiveAndPayOutProc.P_CN_GetTicket((HashObject)param);
        }

        [WebMethod, NeedSyncProxy]
        public bool BTypeNotExistsOrClass(string typeId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The query yields 1 only for a Btype row with this typeId and sonnum 0. The
                // method inverts that: it returns true when no such row exists, including when the
                // typeId matches only a row whose sonnum is not 0.
                string sql = "IF EXISTS (SELECT 1 FROM dbo.Btype WHERE sonnum = 0 AND typeId = @typeId) SELECT 1 ELSE SELECT 0";
                db.AddParameter("@typeId", typeId);
               int i= (int)db.ExecuteScalerSQL(sql);
               return i == 0 ? true : false;
            }
        }
    }
}
