/*
 * Serves sale bill management. Each web method opens its own DbHelper, copies the client's hash
 * into a typed parameter object and hands both to shared bill functions, disposing the connection
 * when the call returns. Loading also splits the bill's rows into a detail set and footer sets by
 * their usedtype.
 */
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillsManage.SaleManage
{
    public class BillSaleManageService : CommonServer.Bills.BillsManage.BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillLoadParams wLoadParam = new TBillLoadParams();
                wLoadParam.FromHash(loadParams);
                RetBillData wRetBillData = BillProcessFunc.LoadBillData(db, wLoadParam);
                // Rows are split only when the bill opened; otherwise the result goes back
                // unchanged.
                if (wRetBillData.openBill)
                {
                    wRetBillData.details = wRetBillData.listData.Select("usedtype = 1"); //明细
                    // The draft flag of the first header row chooses the footer source: for any
                    // value but 1, the usedtype 2 and 6 rows come from otherData, and for 1 they
                    // come from listData. The usedtype 1 details always come from listData.
                    if (AppUtils.ToInt32(wRetBillData.ndxData.Rows[0]["draft"]) != 1)
                    {
                        wRetBillData.detailsfoot = wRetBillData.otherData.Select("usedtype = 2"); //预收
                        wRetBillData.detailsfoot2 = wRetBillData.otherData.Select("usedtype = 6"); //配送成本
                    }
                    else
                    {
                        wRetBillData.detailsfoot = wRetBillData.listData.Select("usedtype = 2"); //应收
                        wRetBillData.detailsfoot2 = wRetBillData.listData.Select("usedtype = 6"); //配送成本
                    }
                }
                return wRetBillData;

            }
        }

        
        [NeedSyncProxy, WebMethod]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        { 
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillProcessParam wBillParams = new TBillProcessParam();
                wBillParams.FromHash(ABillParams);
                // Deletion, auditing and saving each pass the same typed parameters to
                // BillProcessFunc, which does the work on this connection.
                return BillProcessFunc.DeleteBill(db, wBillParams);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillProcessParam wBillParams = new TBillProcessParam();
                wBillParams.FromHash(ABillParams);
                return BillProcessFunc.AuditingBill(db, wBillParams);
            }
        }

        [NeedSyncProxy, WebMethod]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillProcessParam wBillParams = new TBillProcessParam();
                wBillParams.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(db, wBillParams);
            }
        }


        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillProcessParam wBillParams = new TBillProcessParam();
                wBillParams.FromHash(ABillParams);
                // Unlike the other methods, checking calls the sale-specific
                // BillCheckFunc.CheckBillSale and returns its hash directly.
                return BillCheckFunc.CheckBillSale(db, wBillParams);
            }
        }
         
    }
}
