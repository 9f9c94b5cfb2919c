/*
 * Page service whose five web methods each open a DbHelper, turn the client hash into typed
 * parameters and delegate to BillProcessFunc. Checks use BillCheckFunc.CheckBillBuildSplit.
 * Loading splits the bill's list rows into two detail sets by usedtype.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.StockManage
{
    /// <summary>
    /// 拆卸调拨
    /// </summary>
    public class BillBuildSplitManageService : BillManageService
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
                TBillLoadParams LParams = new TBillLoadParams();
                LParams.FromHash(loadParams);
                
                RetBillData ret = BillProcessFunc.LoadBillData(dbHelper, LParams);
                // For an opened bill, rows with usedtype 1 go to details and rows with usedtype 2
                // go to details2, both taken from the same listData table. A row with any other
                // usedtype ends up in neither array.
                if (ret.openBill)
                {
                    ret.details = ret.listData.Select("usedtype = 1");
                    ret.details2 = ret.listData.Select("usedtype = 2");
                }
                return ret;
            }
        }

        /// <summary>
        /// Delete, audit and save return the BillProcessFunc result unchanged, and the helper is
        /// disposed when each call ends.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillProcessFunc.DeleteBill(dbHelper, BillProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillProcessFunc.AuditingBill(dbHelper, BillProcessParam);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillProcessFunc.SaveBill(dbHelper, BillProcessParam);
            }
        }

        /// <summary>
        /// Checks run through CheckBillBuildSplit with the same parsed parameter object.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcessParam = new TBillProcessParam();
                BillProcessParam.FromHash(ABillParams);

                return BillCheckFunc.CheckBillBuildSplit(dbHelper, BillProcessParam);
            }
        }
    }
}
