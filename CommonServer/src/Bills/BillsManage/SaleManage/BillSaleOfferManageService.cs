/*
 * Web service for BillSaleOffer bills. Its load, delete, audit, save and check methods each open a
 * DbHelper, build typed parameters from the client's hash with FromHash, and call the matching
 * shared bill function. The using block disposes the connection when the call returns. On load,
 * only listData rows with usedtype 1 are exposed as details. Checking is routed to
 * CheckBillSaleOffer.
 */
using System.Data;
using System.Linq;
using Galbenia.XiWa;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.SaleManage
{
    public class BillSaleOfferManageService : BillManageService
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
                // When a bill is opened, details is the subset of listData rows where usedtype =
                // 1. Rows with any other usedtype stay only in listData.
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
                // Delete, audit and save add no logic of their own; they forward the converted
                // parameters.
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
                // This sale-offer check is the only call here that differs from the generic bill
                // handling.
                return BillCheckFunc.CheckBillSaleOffer(dbHelper, aBillProcessParam);
            }
        }
    }
}
