/*
 * Handles other-gathering bills. Every web method follows the same steps: open a DbHelper, convert
 * the client hash with FromHash, make one call to BillProcessFunc or BillCheckFunc, and return its
 * result. LoadBillData also splits an opened bill into two row sets: usedtype 1 detail rows and
 * usedtype 2 footer fee rows. The source of the footer rows depends on the bill's draft value.
 * CheckBill uses the other-gathering check.
 */
using System.Linq;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillsManage.CAManage
{
    public class BillOtherGatheringManageService:BillManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        [NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams LoadParams = new TBillLoadParams();
                LoadParams.FromHash(loadParams);

                // The ndxData, listData and otherData tables read below all come from this single
                // load result.
                RetBillData retBill = BillProcessFunc.LoadBillData(dbHelper, LoadParams);
                // Reading Rows[0] requires ndxData to hold at least one row whenever openBill is
                // true. For example, draft 2 takes the usedtype 2 rows from otherData, and any
                // other draft value takes them from listData.
                if (retBill.openBill)
                {
                    //商品部分
                    retBill.details = retBill.listData.Select("usedtype = 1");
                    //底部费用部分
                    if (AppUtils.ToInt32(retBill.ndxData.Rows[0]["draft"]) == 2)
                        retBill.detailsfoot = retBill.otherData.Select("usedtype = 2");
                    else
                        retBill.detailsfoot = retBill.listData.Select("usedtype = 2");

                }


                return retBill;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillParams = new TBillProcessParam();
                BillParams.FromHash(ABillParams);
                // The helper opened above is passed in and disposed when the using block ends.
                return BillProcessFunc.DeleteBill(dbHelper, BillParams);
            }
        }

        [NeedSyncProxy]
        [WebMethod]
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

                // Save delegates entirely; no bill-specific rules are applied here.
                return BillProcessFunc.SaveBill(dbHelper, BillParams);
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillParams = new TBillProcessParam();
                BillParams.FromHash(ABillParams);

                // Validation goes through the other-gathering check instead of the instock one
                // used by BillInstockManageService.
                return BillCheckFunc.CheckBillOtherGathering(dbHelper, BillParams);
            }
        }


    }
}
