/*
 * Serves purchase fee-list bills to web clients. Each method opens its own database helper in a
 * using block, fills a parameter object from the incoming hash and hands it to the shared
 * bill-processing or bill-check routines, so no state is kept between calls. Loading also splits
 * the loaded rows into body and footer sets, while delete, audit, save and check pass their result
 * straight back.
 */
using System.Data;
using ServerCommonLibrary;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace CommonServer.Bills.BillsManage.BuyManage
{
    public class BillBuyFeeListManageService : BillManageService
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
                TBillLoadParams TmpLod = new TBillLoadParams();

                TmpLod.FromHash(loadParams);

                RetBillData bdt = BillProcessFunc.LoadBillData(db, TmpLod);

                // Rows are split only when the bill opened; otherwise details and detailsfoot are
                // left as BillProcessFunc set them.
                if (bdt.openBill)
                {
                    bdt.details = bdt.listData.Select("usedtype = 1");
                    // The draft value of the first header row picks the footer source. A bill
                    // whose draft is not 1 takes its usedtype 2 rows from otherData, while a draft
                    // (draft = 1) takes them from listData, the same table that supplies the
                    // usedtype 1 detail rows. ndxData must hold at least one row at this point.
                    if(AppUtils.ToInt32(bdt.ndxData.Rows[0]["draft"]) != 1)
                        bdt.detailsfoot = bdt.otherData.Select("usedtype = 2");
                    else
                        bdt.detailsfoot = bdt.listData.Select("usedtype = 2");  
                }
                return bdt;
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillProcessParam bpp = new TBillProcessParam();
                bpp.FromHash(ABillParams);

                return BillProcessFunc.DeleteBill(db, bpp);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillProcessParam bpp = new TBillProcessParam();
                bpp.FromHash(ABillParams);

                return BillProcessFunc.AuditingBill(db, bpp);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillProcessParam bpp = new TBillProcessParam();
                bpp.FromHash(ABillParams);

                return BillProcessFunc.SaveBill(db, bpp);
            }
        }

        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                TBillProcessParam bpp = new TBillProcessParam();
                bpp.FromHash(ABillParams);

                // Unlike the other operations, checking goes through BillCheckFunc and returns
                // that routine's hash unchanged.
                return BillCheckFunc.CheckBillBuyFeeList(db, bpp);
            }
        }
    }
}
