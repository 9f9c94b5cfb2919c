/*
 * Web service for BuyQMCheck bills, following the common bill-manage pattern. Each web method
 * opens its own DbHelper and fills a typed parameter object from the client's hash with FromHash.
 * It then delegates to BillProcessFunc or BillCheckFunc, and the using block disposes the
 * connection when the call returns. Loading puts every listData row into details, with no usedtype
 * filter. Validation goes through CheckBillBuyQMCheck. No AuditingBill override is given here.
 */
using System.Data;
using System.Linq;
using Galbenia.XiWa;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.BuyManage
{
    public class BillBuyQMCheckManageService : BillManageService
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
                // Select() with no filter expression copies every row of listData, so details
                // holds all lines of the opened bill.
                if (retData.openBill)
                    retData.details = retData.listData.Select();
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
                // Delete and save carry no type-specific logic; they pass the converted parameters
                // straight to the shared bill functions.
                return BillProcessFunc.DeleteBill(dbHelper, aBillProcessParam);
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
                // Validation is the one step specific to this bill type.
                return BillCheckFunc.CheckBillBuyQMCheck(dbHelper, aBillProcessParam);
            }
        }
    }
}
