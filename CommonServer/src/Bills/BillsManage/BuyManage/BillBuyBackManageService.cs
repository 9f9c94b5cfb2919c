/*
 * Handles purchase-return bills by turning each request hash into a TBillLoadParams or
 * TBillProcessParam. Each call opens a DbHelper for that call alone and hands both to
 * BillProcessFunc or BillCheckFunc. Loading also splits the returned rows into main detail lines
 * (usedtype 1) and footer lines (usedtype 2).
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillsManage.BuyManage
{
    public class BillBuyBackManageService : BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        [NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillLoadParams param = new TBillLoadParams();
                param.FromHash(loadParams);
                RetBillData ret = BillProcessFunc.LoadBillData(db, param);
                // Only opened bills are split, and the first ndxData row's draft value picks the
                // footer source, so an opened bill needs at least one ndxData row.
                if (ret.openBill)
                {
                    ret.details = ret.listData.Select("usedtype = 1");
                    // Draft-1 bills take footer rows from listData; any other draft value takes
                    // them from otherData.
                    if (AppUtils.ToInt32(ret.ndxData.Rows[0]["draft"]) == 1)
                        ret.detailsfoot = ret.listData.Select("usedtype = 2");
                    else
                        ret.detailsfoot = ret.otherData.Select("usedtype = 2");
                }
                return ret;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            // The helper is disposed when the call returns, so nothing is shared between delete,
            // audit, save and check calls.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.DeleteBill(dbHelper, param);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.AuditingBill(dbHelper,param);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                return BillProcessFunc.SaveBill(dbHelper, param);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam param = new TBillProcessParam();
                param.FromHash(ABillParams);
                // Checks go through BillCheckFunc.CheckBillBuyBack rather than BillProcessFunc.
                return BillCheckFunc.CheckBillBuyBack(dbHelper, param);
            }
        }
    }
}
