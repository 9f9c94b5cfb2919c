/*
 * Serves load, delete, audit, save and check requests for one bill type as web methods. Each
 * method opens its own DbHelper for the length of the call and fills a typed parameter object from
 * the incoming hash with FromHash. It then hands that object to a shared routine: BillProcessFunc
 * for load, delete, audit and save, and BillCheckFunc.CheckBillLoan for checking. The class keeps
 * no state between calls, so the methods can be called in any order.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using System.Data;
using System.Linq;

namespace CommonServer.Bills.BillsManage.CAManage
{
    /// <summary>
    /// 借货单
    /// </summary>
    public class BillLoanManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            // The helper is disposed when the using block ends, after the routine has built its
            // result.
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams loaderParams = new TBillLoadParams();
                loaderParams.FromHash(loadParams);
                RetBillData result = BillProcessFunc.LoadBillData(MyDBHelper, loaderParams);
                // Only an opened bill gets a details set. It holds the rows of listData that match
                // the filter expression usedtype = 1, so rows with any other usedtype are left out
                // of details but stay in listData.
                if (result.openBill) result.details = result.listData.Select("usedtype = 1");
                return result;
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam billParams = new TBillProcessParam();
                billParams.FromHash(ABillParams);
                return BillProcessFunc.DeleteBill(MyDBHelper, billParams);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam billParams = new TBillProcessParam();
                billParams.FromHash(ABillParams);
                return BillProcessFunc.AuditingBill(MyDBHelper, billParams);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam billParams = new TBillProcessParam();
                billParams.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(MyDBHelper, billParams);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper MyDBHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam billParams = new TBillProcessParam();
                billParams.FromHash(ABillParams);
                // Checking goes to CheckBillLoan rather than a BillProcessFunc routine, so this
                // bill type's check rules live there.
                return BillCheckFunc.CheckBillLoan(MyDBHelper, billParams);
            }
        }
    }

   
}
