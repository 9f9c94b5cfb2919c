/*
 * Server side of the sales return bill. LoadBillData splits the loaded rows by usedtype into
 * details and footer rows, and LoadPrevNextBillDetail replaces the linked earlier and later bills
 * with two SQL queries. The web methods load the source sale lines and serial numbers for chosen
 * orders, and find the customer's receivable date with a fallback to the logon date. Others
 * compare bill formats, build stock or invoice bills from a source bill, and run a check before
 * invoicing.
 */
#region

using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using CommonServer.Bills;
using ServerCommonLibrary.Proc;

#endregion

namespace IndustryTradeServer.SaleManage.Bills
{
	public class BillSaleBackService : BillParentService
	{
		public override void Initialize()
		{
			base.Initialize();
		}

        protected override ServerCommonLibrary.Bills.RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retData = base.LoadBillData(dbHelper, FBillLoadParams);
            // Rows are split only when openBill is true. details gets the listData rows with
            // usedtype 1. detailsfoot gets the usedtype 2 rows from otherData when the first
            // ndxData row's draft is not 1, and from listData when it is 1. This requires ndxData
            // to have at least one row.
            if (retData.openBill)
            {
                //销售单详细、销售出库单详细
                retData.details = retData.listData.Select("usedtype = 1");
                //锁定货品明细、折扣
                if (AppUtils.ToInt32(retData.ndxData.Rows[0]["draft"]) != 1)
                    retData.detailsfoot = retData.otherData.Select("usedtype = 2");
                else
                    retData.detailsfoot = retData.listData.Select("usedtype = 2");
            }
            return retData;
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The base fills retViewBill first, then PrevBill and NextBill are replaced by the two
            // queries below.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            //销售退货单的下端有出库信息,收款信息
            string sql = "Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdx\r\n" +
                           "Where exists(Select 1 From DlySale Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)\r\n" +
                           "Group By Vchcode, Vchtype, Number\r\n" +
                           "Order By Vchtype, Number";
            // The earlier bills are the index rows named as SourceVchcode and SourceVchtype on
            // this bill's DlySale lines, each with BillType 0. Grouping keeps one row per bill.
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);
            // The later bills combine three sets. Invoices built from this bill carry their
            // InvoiceType. Settlement bills in ARSettles carry their CancelType and exclude bills
            // of this same vchtype. Stock bills whose DlyStock lines name this bill as source
            // carry 0. The outer GROUP BY drops duplicate rows, and the rows are ordered by
            // vchtype and number.
            sql = "Select Vchcode, Vchtype, Number, BillType From (\r\n" +
                        //生成发票
                        "Select n.Vchcode, n.Vchtype, n.Number, n.InvoiceType as BillType\r\n" +
                        "From T_Jxc_InvoiceDlyNdx n Inner Join T_Jxc_InvoiceDly d On n.Vchcode = d.Vchcode \r\n" +
                        "Where d.SourceVchtype = @Vchtype and d.SourceVchcode = @Vchcode\r\n" +
                        "Union All\r\n" +
                        //红冲
                        "Select n.Vchcode, n.Vchtype, n.Number, n.CancelType as BillType\r\n" +
                        "From DlyNdx n Inner Join ARSettles ar On n.Vchcode = ar.SettleVchcode and n.Vchtype = ar.SettleVchtype\r\n" +
                        "Where ar.Vchcode = @Vchcode and ar.Vchtype = @Vchtype and n.Vchtype <> @Vchtype\r\n" +
                        "Union All\r\n" +
                        //出库信息
                        "Select Vchcode, Vchtype, Number, 0 as BillType\r\n" +
                        "From DlyNdx Where exists(Select 1 From DlyStock Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)\r\n" +
                    ") as a\r\n" +
                    "Group By Vchcode, Vchtype, Number, BillType\r\n" +
                    "Order By Vchtype, Number";
            // Clears the parameters added for the previous query so that only the two added again
            // below stay on the command.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }

        /// <summary>
		/// 加载销售退货信息
		/// </summary>
		/// <returns></returns>
		[WebMethod]
        public IHashObject LoadSaleBill(int vchtype, string dlyorders)
		{
			using (var dbHelper = AppUtils.CreateDBHelper())
			{
				IHashObject ret = new HashObject();
				
				dbHelper.AddParameter("@Dlyorders", dlyorders);
				// The selected sale lines are returned under detaildata. The serial numbers for
				// the same orders, from a second procedure that also gets the vchtype, are
				// returned under serialdata.
				ret["detaildata"] = dbHelper.ExecuteProcedure("P_Bill_SelectBill_SaleBackSelectSale");

                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@Dlyorders", dlyorders);
                ret["serialdata"] = dbHelper.ExecuteProcedure("P_Bill_SelectBill_SaleBackLoadBillSerialNo");
				
				return ret;
			}
		}

        [WebMethod, NeedSyncProxy]
        public string GetBtypeGatheringDate(string btypeId, string billdate)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                //第一次加载单据，取客户的上次应收日期
                string sdate = BillFunc.GetBtypeArApDate(dbHelper, 45, btypeId, billdate);
                // When BillFunc finds no earlier receivable date for this customer (null or
                // empty), the current logon date is returned instead.
                if (string.IsNullOrEmpty(sdate))
                    return CurrentUser.GetCurrentLogOnDate();
                else
                    return sdate;
            }
        }

        /// <summary>
        /// 判断当前单据格式和生成单据格式是否一致
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CompareVchFormat()
        {
            return BillFunc.CompareVchFormat(45, 11);
        }

        /// <summary>
        /// 加载生成单据结构
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retBillData = new RetBillData();
                // The index data always comes from the source bill, and the detail rows depend on
                // the target voucher type.
                retBillData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype); 
                DataTable detailsTable = new DataTable();
                // Only dvchtype 46 uses the stock-in builder. Any other value, for example 45,
                // uses the stock-out builder. Either way the empty table created above is
                // replaced.
                if (dvchtype == 46)
                    detailsTable = BillProcFactory.P_BuildBill_ToBillFactStockInLib(sourcevchtype, sourcevchvode);
                else
                    detailsTable = BillProcFactory.P_BuildBill_ToBillFactStockOutLib(sourcevchtype, sourcevchvode);
                // The filter " 1 = 1 " matches every row, so this turns the whole table into a
                // DataRow array.
                retBillData.details = detailsTable.Select(" 1 = 1 ");
                return retBillData;
            }
        }

        /// <summary>
        /// 加载生成单据结构
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public RetBillData LoadSaleInvoiceData(int sourcevchvode, int sourcevchtype, int invoiceType)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retBillData = new RetBillData();
                //invoicetype:1  销售退货单生成 销售发票
                retBillData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);
                DataTable detailsTable = new DataTable();
                // The invoice builder gets invoiceType and the source vchcode. The source vchtype
                // is used only for the index data above.
                detailsTable = BillProcFactory.P_BuildBill_ToBillSaleInvoice(invoiceType, sourcevchvode);
                retBillData.details = detailsTable.Select(" 1 = 1 ");
                return retBillData;
            }
        }


        [WebMethod, NeedSyncProxy]
        public void CheckBeforeInvoice(int vchtype, int vchcode, int mode)
        {
            // Passes the three arguments straight to BillProcFactory.CheckBeforeInvoice and
            // returns nothing, so the method has effect only through that call.
            BillProcFactory.CheckBeforeInvoice(vchtype, vchcode, mode);
        }
	}
}
