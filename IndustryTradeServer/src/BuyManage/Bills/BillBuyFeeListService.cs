/*
 * Serves the purchase fee bill. Loading a bill splits its rows into body rows (usedtype 1) and
 * footer rows (usedtype 2), and it takes the footer rows from listData or otherData depending on
 * the bill's draft flag. Navigation adds a query for the bills, settlements and invoices that
 * follow from this bill. A web method returns the counterparty's receivable/payable date.
 */
namespace IndustryTradeServer.BuyManage.Bills
{
    using CommonServer.Bills;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using ServerCommonLibrary.Bills;
    using ServerCommonLibrary.Common;
    using System.Data;
    using System.Linq;
    using System.Web;

    /// <summary>
    /// 采购费用单后台服务
    /// </summary>
    public class BillBuyFeeListService : BillParentService
    {
        #region override function
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// 获取单据数据
        /// </summary>
        /// <param name="dbHelper">DbHelper对象</param>
        /// <param name="FBillLoadParams">TBillLoadParams</param>
        /// <returns>RetBillData</returns>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retData = base.LoadBillData(dbHelper, FBillLoadParams);
            if (retData.openBill)
            {
                //保存区表
                retData.details = retData.listData.Select("usedtype = 1");
                // draft is read from the first index row. When it is 1, footer rows come from
                // listData; any other value takes them from otherData.
                if (AppUtils.ToInt32(retData.ndxData.Rows[0]["draft"]) == 1)
                    retData.detailsfoot = retData.listData.Select("usedtype = 2");
                else
                    retData.detailsfoot = retData.otherData.Select("usedtype = 2");
            }
             return retData;
        }
        /// <summary>
        /// 获取前后单据
        /// </summary>
        /// <param name="dbHelper">DbHelper对象</param>
        /// <param name="vchcode">单据内码</param>
        /// <param name="vchtype">单据类型</param>
        /// <param name="retViewBill">RetViewBill</param>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The NextBill assigned below replaces any value the base call set.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            //下张单据
            string nextSql = @"Select Vchcode, Vchtype, Number, BillType From (
                                Select Vchcode, Vchtype, Number, 0 as BillType
                                From DlyNdx Where exists(Select 1 From DlyA Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                                    or exists(Select 1 From APSettles Where Vchcode = @Vchcode and Vchtype = @Vchtype and SettleVchcode = DlyNdx.Vchcode and SettleVchtype = DlyNdx.Vchtype)
                                Union All
                                Select n.Vchcode, n.Vchtype, n.Number, n.InvoiceType as BillType
                                From T_Jxc_InvoiceDlyNdx n Inner Join T_Jxc_InvoiceDly d On n.Vchcode = d.Vchcode 
                                Where d.SourceVchtype = @Vchtype and SourceVchcode = @Vchcode
                            ) as a
                            Where Vchcode <> @Vchcode and Vchtype <> @Vchtype
                            Group By Vchcode, Vchtype, Number, BillType
                            Order By Vchtype, Number";

            // Clearing first leaves @Vchcode and @Vchtype defined once on the shared command, even
            // if the base call left parameters there.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);

            retViewBill.NextBill = dbHelper.ExecuteSQL(nextSql);
        }
        #endregion

        /// <summary>
        /// 获取对方往来日期
        /// </summary>
        /// <param name="btypeId">对方内码</param>
        /// <param name="billdate">单据日期</param>
        [WebMethod, NeedSyncProxy]
        public string GetBtypeGatheringDate(string btypeId, string billdate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The fixed value 37 is passed as the bill-type argument, together with the
                // counterparty and bill date from the client.
                return BillFunc.GetBtypeArApDate(dbHelper, 37, btypeId, billdate);
            }
        }
    }
}
