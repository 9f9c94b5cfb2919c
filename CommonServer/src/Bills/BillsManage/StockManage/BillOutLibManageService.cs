/*
 * Web service for OutLib bills, built on the shared bill-manage pattern. Every web method creates
 * its own DbHelper and disposes it at the end of the call. Each copies the request hash into
 * TBillLoadParams or TBillProcessParam with FromHash before delegating. Loading restricts details
 * to listData rows with usedtype 1. Validation calls CheckBillOutLib.
 */
using System.Data;
using System.Linq;
using Galbenia.XiWa;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.StockManage
{
    public class BillOutLibManageService : BillManageService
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
                // details is set only for an opened bill. It then holds the listData rows whose
                // usedtype is 1.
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
                // The shared bill function does the delete; this method only converts the request
                // and scopes the connection.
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
                // Auditing follows the same convert-and-delegate steps as delete and save.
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
                // Checking is the only step tied to this bill type.
                return BillCheckFunc.CheckBillOutLib(dbHelper, aBillProcessParam);
            }
        }
    }
}
