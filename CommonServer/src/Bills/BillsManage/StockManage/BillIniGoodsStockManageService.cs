/*
 * Defines two bill services with the same wrapper pattern. Each web method rebuilds a typed
 * parameter object from the request hash, opens a DbHelper for just that call, and delegates to a
 * shared BillProcessFunc or BillCheckFunc routine. The two classes differ in only two places:
 * which rows of an opened bill's list become its details, and which checker CheckBill calls.
 * Neither class keeps state between calls, so the methods can be called in any order.
 */
using System.Linq;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.Data;
using System.Data.SqlClient;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Proc;

namespace CommonServer.Bills.BillsManage.StockManage
{
    public class BillIniGoodsStockManageService:BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            // Disposed when the method returns, after LoadBillData has finished with it; each call
            // opens its own helper.
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {

                TBillLoadParams param = new TBillLoadParams();
                param.FromHash(loadParams);
                RetBillData retBillData = BillProcessFunc.LoadBillData(sql, param);
                // The filter 1 = 1 matches every row, so an opened bill's details hold the whole
                // list; if openBill is false, details stays as loaded.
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
                // Delete, audit and save all pass the same TBillProcessParam shape to
                // BillProcessFunc; only the routine called differs.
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
                // This checker, together with the detail filter above, is what separates this
                // class from the one below.
                return BillCheckFunc.CheckBillIniGoodsStock(sql, param);
            }
        }
    }
    /// <summary>
    /// Uses the same wrapper pattern as the class above; unlike it, details of an opened bill hold
    /// only a subset of the list rows, and checking goes to CheckBillFactStockOutLib.
    /// </summary>
    public class BillFactStockOutLibManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
                TBillLoadParams param = new TBillLoadParams();
                param.FromHash(loadParams);
                RetBillData retBillData = BillProcessFunc.LoadBillData(sql, param);
                if (retBillData.openBill)
                {
                    // Only rows whose usedtype column equals 1 are copied into details; for
                    // example, a list with usedtype values 1, 2, 1 yields two detail rows, and a
                    // list with no row equal to 1 yields an empty array.
                    retBillData.details = retBillData.listData.Select("usedtype = 1");
                }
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
                // The checker's result hash is returned directly to the caller.
                return BillCheckFunc.CheckBillFactStockOutLib(sql, param);
            }

        }
    }
}
