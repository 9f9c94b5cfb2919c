/*
 * Handles instock bills for the client by delegating each operation to BillProcessFunc or
 * BillCheckFunc. Each web method opens its own DbHelper in a using block and converts the incoming
 * hash into a TBillLoadParams or TBillProcessParam with FromHash. It then makes one call and
 * disposes the helper before returning. The only local logic is in LoadBillData, which separates
 * the detail rows of an opened bill. Checking uses the instock-specific check function.
 */
using System.Linq;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;


namespace CommonServer.Bills.BillsManage.BuyManage
{
    public class BillInstockManageService:BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        [NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            // The helper is disposed when the block ends, including when the load throws.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams LoadParams = new TBillLoadParams();
                LoadParams.FromHash(loadParams);

                RetBillData retBill = BillProcessFunc.LoadBillData(dbHelper, LoadParams);
                // For an opened bill, details holds only the listData rows with usedtype 1, picked
                // by DataTable.Select. For any other bill, details stays as BillProcessFunc set
                // it.
                if (retBill.openBill)
                    retBill.details = retBill.listData.Select("usedtype = 1");

                return retBill;
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillParams = new TBillProcessParam();
                BillParams.FromHash(ABillParams);

                // Delete, audit, save and check all use the same TBillProcessParam conversion;
                // only the function they call differs.
                return BillProcessFunc.DeleteBill(dbHelper, BillParams);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillParams = new TBillProcessParam();
                BillParams.FromHash(ABillParams);

                return BillProcessFunc.AuditingBill(dbHelper, BillParams);
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillParams = new TBillProcessParam();
                BillParams.FromHash(ABillParams);

                return BillProcessFunc.SaveBill(dbHelper, BillParams);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillParams = new TBillProcessParam();
                BillParams.FromHash(ABillParams);

                // Validation goes through the instock-specific check rather than a shared one.
                return BillCheckFunc.CheckBillInstockValue(dbHelper, BillParams);
            }
        }
    }
}
