/*
 * Serves one bill type's load, save, delete, audit and check requests as web methods, each a thin
 * wrapper. Each method turns the incoming hash into a typed parameter object with FromHash, opens
 * a DbHelper for the length of the call, and hands both to a shared BillProcessFunc or
 * BillCheckFunc routine. Nothing is kept between calls. Loading is the only method that adds a
 * step, filling details from the loaded list rows.
 */
using System.Linq;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.CAManage
{
    public class BillIniSettleManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            // The helper is disposed when the using block exits, right after BillProcessFunc
            // returns, so each request opens and releases its own helper.
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
                TBillLoadParams param = new TBillLoadParams();
                param.FromHash(loadParams);
                RetBillData retBillData = BillProcessFunc.LoadBillData(sql, param);
                // For an opened bill, the filter 1 = 1 is true for every row, so details receives
                // all rows of listData; otherwise details is left as BillProcessFunc set it.
                if (retBillData.openBill)
                    retBillData.details = retBillData.listData.Select("1 = 1");
                return retBillData;
            }
        }
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.DeleteBill(sql, param);
            }
        }
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.AuditingBill(sql, param);
            }
        }
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(sql, param);
            }
        }
        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                // Checking is the only step specific to this bill type; it is routed to the settle
                // checker, and its result hash is returned as is.
                return BillCheckFunc.CheckBillIniSettle(sql, param);
            }
        }
    }
}
