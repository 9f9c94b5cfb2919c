/*
 * Web service for SplitExpenseAllot bills. It loads, deletes, audits, saves and checks bills
 * through the shared bill functions. Each call fills typed parameters from the incoming hash with
 * FromHash and runs on a DbHelper that lives only for that call. After loading, details is
 * narrowed to listData rows with usedtype 1. Validation uses CheckBillSplitExpenseAllot.
 */
using System.Data;
using System.Linq;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.StockManage
{
    public class BillSplitExpenseAllotManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams aBillLoadParams = new TBillLoadParams();
                aBillLoadParams.FromHash(loadParams);
                RetBillData retData = BillProcessFunc.LoadBillData(dbHelper, aBillLoadParams);
                // details is filled only when the bill was opened, and then holds just the
                // usedtype 1 rows of listData.
                if (retData.openBill)
                    retData.details = retData.listData.Select("usedtype = 1");
                return retData;
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam aBillProcessParam = new TBillProcessParam();
                aBillProcessParam.FromHash(ABillParams);
                // Delete, audit and save pass the converted parameters through unchanged; the
                // shared functions hold the bill logic.
                return BillProcessFunc.DeleteBill(dbHelper, aBillProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam aBillProcessParam = new TBillProcessParam();
                aBillProcessParam.FromHash(ABillParams);
                return BillProcessFunc.AuditingBill(dbHelper, aBillProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam aBillProcessParam = new TBillProcessParam();
                aBillProcessParam.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(dbHelper, aBillProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam aBillProcessParam = new TBillProcessParam();
                aBillProcessParam.FromHash(ABillParams);
                // The check step is the one that is specific to SplitExpenseAllot bills.
                return BillCheckFunc.CheckBillSplitExpenseAllot(dbHelper, aBillProcessParam);
            }
        }
    }
}
