/*
 * Server side of the price-change bill page, built the same way as the other bill manage services.
 * Every web method converts the incoming hash into TBillLoadParams or TBillProcessParam, creates a
 * DbHelper scoped to that one call and delegates to a shared routine. Only CheckBill is specific
 * to price changes, through CheckBillChangePrice; the rest use the generic BillProcessFunc calls.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Bills.BillsManage;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillsManage.StockManage
{
    /// <summary>
    /// 调价管理的服务器端代码
    /// </summary>
    public class BillChangePriceManageService : BillManageService
    {
        /// <summary>
        /// 初始化本页面
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 装载单据数据
        /// </summary>
        /// <param name="loadParams"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            // A new helper per request, released by the using block once the result has been
            // built.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                var lLoadParams = new TBillLoadParams();
                lLoadParams.FromHash(loadParams);
                var result = BillProcessFunc.LoadBillData(dbHelper, lLoadParams);
                // When an existing bill is opened, details is rebuilt from listData by the filter
                // "usedtype = 1". A list with usedtype 1, 0, 1 yields its first and third rows.
                // For a bill that is not opened, the details from the loader are left untouched.
                if (result.openBill)
                    result.details = result.listData.Select("usedtype = 1");
                return result;
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                var aProParams = new TBillProcessParam();
                aProParams.FromHash(ABillParams);
                // The shared delete routine's result is passed straight back; audit and save below
                // follow the same pattern.
                var lResult = BillProcessFunc.DeleteBill(dbHelper, aProParams);
                return lResult;
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                var aProParams = new TBillProcessParam();
                aProParams.FromHash(ABillParams);
                var lResult = BillProcessFunc.AuditingBill(dbHelper, aProParams);
                return lResult;
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                var aProParams = new TBillProcessParam();
                aProParams.FromHash(ABillParams);
                var lResult = BillProcessFunc.SaveBill(dbHelper, aProParams);
                return lResult;
            }
        }

        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                var aProParams = new TBillProcessParam();
                aProParams.FromHash(ABillParams);
                // Price-change validation replaces the generic check, and its hash is returned
                // without change.
                var lResult = BillCheckFunc.CheckBillChangePrice(dbHelper, aProParams);
                return lResult;
            }
        }
    }
}
