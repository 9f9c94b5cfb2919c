/*
 * Server side of the purchase-return bill. LoadBillData splits the loaded rows into details and
 * footer rows. LoadPrevNextBillDetail lists the bills this one came from and the bills built from
 * it. The web methods load source purchase lines and serial numbers, compute a due date, compare
 * voucher formats, gather data for bills derived from a source bill, and run a pre-invoice check.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using CommonServer.Bills;
using ServerCommonLibrary.Proc;
using System.Data;

namespace IndustryTradeServer.BuyManage.Bills
{
    public class BillBuyBackService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retData = base.LoadBillData(dbHelper, FBillLoadParams);
            if (retData.openBill)
            {
                // Details are the listData rows with usedtype 1. Footer rows with usedtype 2 come
                // from otherData for non-draft bills and from listData when draft is 1. Reading
                // ndxData.Rows[0] requires an opened bill to have at least one index row.
                retData.details = retData.listData.Select("usedtype = 1");
                if (AppUtils.ToInt32(retData.ndxData.Rows[0]["draft"]) != 1)
                {
                    retData.detailsfoot = retData.otherData.Select("usedtype = 2");
                }
                else
                {
                    retData.detailsfoot = retData.listData.Select("usedtype = 2");
                }
            }
            return retData;
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            // PrevBill lists the index rows of bills that this bill's DlyBuy lines name as their
            // source. BillType is fixed at 0, and grouping collapses the repeats caused by several
            // lines sharing one source.
            string CommandText = "Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdx\r\n                           Where exists(Select 1 From DlyBuy Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)\r\n                           Group By Vchcode, Vchtype, Number\r\n                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(CommandText);

            // NextBill combines three sets: invoices whose lines cite this bill (BillType =
            // InvoiceType), settlement bills recorded in APSettles with a different vchtype
            // (BillType = CancelType), and DlyStock bills sourced from it (BillType 0). The result
            // is grouped to remove duplicates and ordered by type, then number.
            CommandText = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select n.Vchcode, n.Vchtype, n.Number, n.InvoiceType as BillType
                        From T_Jxc_InvoiceDlyNdx n Inner Join T_Jxc_InvoiceDly d On n.Vchcode = d.Vchcode 
                        Where d.SourceVchtype = @Vchtype and SourceVchcode = @Vchcode
                        Union All
                        Select n.Vchcode, n.Vchtype, n.Number, n.CancelType as BillType
                        From DlyNdx n Inner Join APSettles ap On n.Vchcode = ap.SettleVchcode and n.Vchtype = ap.SettleVchtype
                        Where ap.Vchcode = @Vchcode and ap.Vchtype = @Vchtype and n.Vchtype <> @Vchtype
                        Union All
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyStock Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";
            // The command still holds the parameters from the PrevBill query. It is cleared before
            // the same names are added again.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(CommandText);
        }

        [WebMethod]
        public IHashObject LoadBuyBill(int vchtype, string dlyorders)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                dbHelper.AddParameter("@Dlyorders", dlyorders);
                // Detail lines and serial numbers come from two procedures keyed by the same
                // dlyorders string. Only the serial-number call also receives the voucher type.
                result["detaildata"] = dbHelper.ExecuteProcedure("P_Bill_SelectBill_BuyBackSelectBuy");

                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@Dlyorders", dlyorders);
                result["serialdata"] = dbHelper.ExecuteProcedure("P_Bill_SelectBill_BuyBackLoadBillSerialNo");
                return result;
            }
        }

        [NeedSyncProxy, WebMethod]
        public string GetBtypeGatheringDate(string btypeId, string billdate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string d = BillFunc.GetBtypeArApDate(dbHelper, 6, btypeId, billdate);
                // When the helper returns null or an empty string, the current log-on date is used
                // as the due date.
                return String.IsNullOrEmpty(d) ? CurrentUser.GetCurrentLogOnDate() : d;
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool CompareVchFormat()
        {
            return BillFunc.CompareVchFormat(6, 34);
        }

        [WebMethod, NeedSyncProxy]
        public RetBillData LoadBuildData(int SourceVchCode, int SourceVchType, int dvchtype, int cMode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retData = new RetBillData();
                retData.ndxData = BillProcFactory.LoadBuildNdxData(SourceVchCode, SourceVchType);
                DataTable dt = new DataTable();
                // The builder depends on dvchtype: 46 builds stock-in lines, 47 builds stock-out
                // lines, and any other value builds buy-invoice lines using cMode. The " 1 = 1 "
                // filter then copies every row into the details array.
                if (dvchtype == 46) dt = BillProcFactory.P_BuildBill_ToBillFactStockInLib(SourceVchType, SourceVchCode);
                else if (dvchtype == 47) dt = BillProcFactory.P_BuildBill_ToBillFactStockOutLib(SourceVchType, SourceVchCode);
                else dt = BillProcFactory.P_BuildBill_ToBillBuyInvoice(cMode, SourceVchCode);
                retData.details = dt.Select(" 1 = 1 ");
                return retData;
            }
        }

        [WebMethod, NeedSyncProxy]
        public void CheckBeforeInvoice(int vchtype, int vchcode, int mode)
        {
            BillProcFactory.CheckBeforeInvoice(vchtype, vchcode, mode);
        }
    }
}
