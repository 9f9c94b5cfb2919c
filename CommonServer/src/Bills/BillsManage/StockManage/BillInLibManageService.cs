/*
 * Exposes the web-callable bill operations for one bill kind: load, delete, audit, save and check.
 * Each method opens its own DbHelper in a using block and copies the request hash into a typed
 * parameter object with FromHash. It then passes both to a shared routine in BillProcessFunc or
 * BillCheckFunc, so the DbHelper is disposed as soon as that routine returns.
 */
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillsManage.StockManage
{
    public class BillInLibManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        [NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams param = new TBillLoadParams();
                param.FromHash(loadParams);
                // Only when the loaded result reports openBill is details rebuilt, from the rows
                // of listData whose usedtype column equals 1; otherwise details stays as
                // LoadBillData left it.
                RetBillData ret = BillProcessFunc.LoadBillData(dbHelper, param);
                if (ret.openBill)
                    ret.details = ret.listData.Select("usedtype = 1");

                return ret;
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                // Delete, audit and save all take the same TBillProcessParam shape and differ only
                // in the BillProcessFunc routine they call.
                return BillProcessFunc.DeleteBill(dbHelper, param);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                 return BillProcessFunc.AuditingBill(dbHelper, param);
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(dbHelper, param);
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);

                // Checking goes to the in-lib routine of BillCheckFunc rather than to
                // BillProcessFunc, and its hash result is returned unchanged.
                return BillCheckFunc.CheckBillInLib(dbHelper, param);
            }
        }
    }
}
