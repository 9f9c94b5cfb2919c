/*
 * Provides the load, delete, audit, save and check web methods for one bill type. Each method
 * opens its own DbHelper inside a using block, turns the incoming hash into a typed parameter
 * object with FromHash, and hands it to BillProcessFunc or BillCheckFunc. No state is kept between
 * calls. Loading also narrows the returned detail rows when the bill is opened.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillsManage.StockManage
{
    public class BillFactStockAllotManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod()]
        [NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            // The helper is disposed when the method returns, including on the early return of
            // retValue.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams tblps = new TBillLoadParams();
                tblps.FromHash(loadParams);
                RetBillData retValue = BillProcessFunc.LoadBillData(dbHelper, tblps);

                // Only when openBill is set are the details replaced, using DataTable.Select on
                // listData to keep just the rows whose usedtype equals 1. Otherwise the details
                // come back as BillProcessFunc loaded them.
                if (retValue.openBill)
                    retValue.details = retValue.listData.Select("usedtype = 1");

                return retValue;
            }
        }

        [WebMethod()]
        [NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.DeleteBill(dbHelper, param);
            }
        }
        [WebMethod()]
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

        [WebMethod()]
        [NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(dbHelper, param);
            }
        }

        [WebMethod()]
        [NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                // Validation here uses the stock-allot check and returns its hash result as is,
                // rather than a DefaultRetData.
                return BillCheckFunc.CheckBillFactStockAllot(dbHelper, param);
            }
        }
    }
}
