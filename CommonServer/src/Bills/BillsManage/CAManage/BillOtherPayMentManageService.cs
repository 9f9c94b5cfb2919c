/*
 * Web service for OtherPayMent bills. It loads, deletes, audits, saves and checks bills by
 * converting the client hash into TBillLoadParams or TBillProcessParam and delegating to the
 * shared bill functions. Every call uses its own DbHelper and disposes it when the call ends.
 * Loading is the only step with extra logic. It splits listData by usedtype: rows with usedtype 1
 * become details, and rows with usedtype 2 become detailsfoot. Where the usedtype 2 rows are read
 * from depends on the bill's draft value.
 */
using System.Data;
using System.Linq;
using Galbenia.XiWa;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.CAManage
{
    public class BillOtherPayMentManageService : BillManageService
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
                // details and detailsfoot are filled only when a bill was actually opened;
                // otherwise retData is returned as loaded.
                if (retData.openBill)
                {
                    retData.details = retData.listData.Select("usedtype = 1");
                    //过滤下游单据
                    if (AppUtils.ToInt32(retData.ndxData.Rows[0]["draft"]) == 2)
                        retData.detailsfoot = retData.otherData.Select("usedtype = 2");
                    else
                        retData.detailsfoot = retData.listData.Select("usedtype = 2");
                }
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
                // Auditing is delegated unchanged, after the hash is converted into a
                // TBillProcessParam.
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
                // Validation uses the OtherPayMent-specific check.
                return BillCheckFunc.CheckBillOtherPayMent(dbHelper, aBillProcessParam);
            }
        }
    }    
}
