/*
 * Page service for the payment-process report of one bill. Initialize reads vchtype and vchcode
 * from PageParams and derives mode "P" or "R". GetBaseInfo then puts the bill header and the
 * BillTotal, PaymentTotal and MalingTotal values into Context. GetBaseTitle puts captions and
 * titles there based on mode and vchtype. Grid rows come from RPProcessDataSource or
 * RPProcessDataSourceOther.
 */
using CommonServer.Report;
using System;
using System.Data;
using System.Web;

using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;
using ServerCommonLibrary;

namespace IndustryTradeServer.CAManage.Report
{
    public class RPProcessService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            vchtype = PageParams.GetValue<int>("vchtype");
            vchcode = PageParams.GetValue<int>("vchcode");

            // Vchtype 6 or 34 gives mode "P", and every other value gives "R".
            mode = (vchtype == 6 || vchtype == 34) ? "P" : "R";
            // This caption tests 6 or 45, a different pair from the mode test. For example, 34
            // gets mode P but the 收款过程 caption.
            this.Context["baseInfoCaption"] = (vchtype == 6 || vchtype == 45) ? "付款过程" : "收款过程";
            // Both helpers read vchtype, vchcode and mode, so they must run after the assignments
            // above.
            GetBaseInfo();
            GetBaseTitle();
        }

        public override BaseReportPagerSource GetGridData(Galbenia.Web.Script.HashObject queryParams)
        {
            return new RPProcessDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new RPProcessDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        private void GetBaseInfo()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable dtInfo = null;
                DataTable dtPayment = null;
                // Column name passed to both info lookups as the contact-unit field.
                string fieldContactUnit = "SettleBtypeId";

                // Vchtype 6 and 45 use GetBackVchtypeInfo, and all others use GetVchtypeInfo.
                if (vchtype == 6 || vchtype == 45)
                    dtInfo = OperationReportProc.GetBackVchtypeInfo(vchcode, fieldContactUnit);
                else
                    dtInfo = OperationReportProc.GetVchtypeInfo(vchcode, fieldContactUnit);

                // If a header row exists, its first row fills Btye, Data, Number and Summary.
                // Otherwise these are blank and BillTotal is "0".
                if (dtInfo.DefaultView.Count > 0)
                {
                    this.Context["Btye"] = dtInfo.Rows[0]["FullName"].ToString();
                    this.Context["Data"] = dtInfo.Rows[0]["date"].ToString();
                    this.Context["Number"] = dtInfo.Rows[0]["number"].ToString();
                    this.Context["Summary"] = dtInfo.Rows[0]["summary"].ToString();
                    // A non-empty billTotalSQL page parameter is executed, and its scalar replaces
                    // the row's billtotal.
                    if (!string.IsNullOrEmpty(PageParams.GetValue<string>("billTotalSQL")))
                    {
                        this.Context["BillTotal"] = Convert.ToDouble(dbHelper.ExecuteScalerSQL(PageParams.GetValue<string>("billTotalSQL"))).ToString();
                    }
                    else
                        this.Context["BillTotal"] = Convert.ToDouble(dtInfo.Rows[0]["billtotal"]).ToString();
                }
                else
                {
                    this.Context["Btye"] = "";
                    this.Context["Data"] = "";
                    this.Context["Number"] = "";
                    this.Context["Summary"] = "";
                    this.Context["BillTotal"] = "0";
                }
                // PaymentTotal comes from paymentTotalSQL when given, otherwise from summing
                // fn_jxc_BillPayProcessTotal rows.
                if (!string.IsNullOrEmpty(PageParams.GetValue<string>("paymentTotalSQL")))
                {
                    this.Context["PaymentTotal"] = Convert.ToDouble(dbHelper.ExecuteScalerSQL(PageParams.GetValue<string>("paymentTotalSQL"))).ToString();
                }
                else
                {
                    // These parameters are consumed by the ExecuteSQL call that follows on the
                    // same dbHelper.
                    dbHelper.AddParameter("@vchcode", vchcode);
                    dbHelper.AddParameter("@vchtype", vchtype);
                    dtPayment = dbHelper.ExecuteSQL("select Total, Vchcode, Vchtype from dbo.fn_jxc_BillPayProcessTotal(@vchtype, @vchcode)");
                    if (dtPayment.DefaultView.Count > 0)
                    {
                        double total = 0;
                        // Every row's total is added up. For example, rows of 100 and 50.5 give
                        // "150.5", and no rows gives "0".
                        foreach (DataRow row in dtPayment.Rows)
                        {
                            total += Convert.ToDouble(row["total"]);
                        }
                        this.Context["PaymentTotal"] = total.ToString();
                    }
                    else
                        this.Context["PaymentTotal"] = "0";
                }
                //销售单的抹零金额
                if (vchtype == 11 && CommonFunc.GetSysCon(70))
                {
                    // Only vchtype 11 with system setting 70 on gets a computed MalingTotal. Here
                    // malingTotalSQL takes precedence over the lookup, and every other case yields
                    // "0".
                    if (!string.IsNullOrEmpty(PageParams.GetValue<string>("malingTotalSQL")))
                    {
                        this.Context["MalingTotal"] = Convert.ToDouble(dbHelper.ExecuteScalerSQL(PageParams.GetValue<string>("malingTotalSQL"))).ToString();
                    }
                    else
                    {
                        // dtPayment is reused for the lookup. Its Total is written with ToString
                        // alone, without the double conversion the other totals get.
                        dtPayment = OperationReportProc.GetSaleBillMaringInfo(vchcode, vchtype);
                        if (dtPayment.DefaultView.Count > 0)
                            this.Context["MalingTotal"] = dtPayment.Rows[0]["Total"].ToString();
                        else
                            this.Context["MalingTotal"] = "0";
                    }
                }
                else
                    this.Context["MalingTotal"] = "0";
               
            }
        }
        private void GetBaseTitle()
        {
            // Mode R uses the 收款 captions, and anything else uses the 付款 captions.
            if (mode == "R")
            {
                this.Context["lbPaymentTotal"] = "已收金额";
                this.Context["lbBtye"] = "结算单位";
                this.Context["captiondate"] = "收款日期";
                this.Context["captionnumber"] = "收款单号";
                this.Context["captionsummary"] = "收款摘要";
                this.Context["captionbilltotal"] = "总金额";
                this.Context["captiontotal"] = "本次收款";
            }
            else
            {
                this.Context["lbPaymentTotal"] = "已付金额";
                this.Context["lbBtye"] = "结算单位";
                this.Context["captiondate"] = "付款日期";
                this.Context["captionnumber"] = "付款单号";
                this.Context["captionsummary"] = "付款摘要";
                this.Context["captionbilltotal"] = "总金额";
                this.Context["captiontotal"] = "本次付款";
            }
            // The title follows vchtype 34 or 45, not mode. For example, vchtype 6 has mode P yet
            // gets the 收款过程 title.
            if (vchtype == 34 || vchtype == 45)
            {
                this.Context["Title"] = "付款过程";
                this.Context["gridTitle"] = "付款过程";
            }
            else
            {
                this.Context["Title"] = "收款过程";
                this.Context["gridTitle"] = "收款过程";
            }
            this.Context["lbData"] = "日    期";
            this.Context["lbNumber"] = "单据编号";
            this.Context["lbSummary"] = "摘    要";
            this.Context["lbBillTotal"] = "单据金额";

            // infoTitle is set only for vchtypes 6, 11, 34 and 45. Other values leave it unset
            // here.
            if (vchtype == 6)
                this.Context["infoTitle"] = "采购退货单情况";
            else if (vchtype == 11)
                this.Context["infoTitle"] = "销售单情况";
            else if (vchtype == 34)
                this.Context["infoTitle"] = "采购单情况";
            else if (vchtype == 45)
                this.Context["infoTitle"] = "销售退货单情况";
            this.Context["lbMalingTotal"] = "抹零金额 ";
            // This uses the same condition as the MalingTotal branch in GetBaseInfo, so the field
            // is shown exactly when a value was computed.
            if (vchtype == 11 && CommonFunc.GetSysCon(70))
                this.Context["MalingVisable"] = true;
            else
                this.Context["MalingVisable"] = false;
        }

        /// <summary>
        /// Filled in Initialize and read by GetBaseInfo and GetBaseTitle.
        /// </summary>
        private int vchtype = 0;
        private int vchcode = 0;
        private string mode = "";
    }

}
