/*
 * Exposes the web-callable load, delete, audit, save and check operations for the initial fact
 * stock bill. Each method opens a DbHelper for the call, turns the request hash into a
 * TBillLoadParams or TBillProcessParam via FromHash, and returns what BillProcessFunc or
 * BillCheckFunc gives back. Unlike the in-lib service, its load keeps every list row as a detail
 * and its check calls CheckBillIniFactStock.
 */
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillsManage.StockManage
{
    public class BillIniFactStockManageService : BillManageService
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
                RetBillData ret = BillProcessFunc.LoadBillData(dbHelper, param);
                // The filter "1 = 1" is true for every row, so when openBill is set, details
                // becomes all rows of listData; a list of 12 rows gives 12 details, and an empty
                // list gives none.
                if (ret.openBill)
                    ret.details = ret.listData.Select("1 = 1");

                return ret;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                // Delete, audit and save share one body shape; only the BillProcessFunc routine
                // changes.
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

        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(dbHelper, param);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);

                // The check result hash is passed back to the caller as is, with no further
                // handling here.
                return BillCheckFunc.CheckBillIniFactStock(dbHelper, param);
            }
        }
    }
}
