/*
 * Builds the purchase or sales order summary report and defines the paged data sources behind it.
 * Initialize reads ChoiceType and cMode from the page parameters and sets the caption, function
 * numbers and grouping labels. GetGridData and GetGridDataByServerPager each hand the page
 * parameters to a data source whose query calls OperationReportProc.QueryVchOrderStatBill. Each
 * data source then lists its footer summary columns. The SaleArrangeMentPost sources follow the
 * same pattern for the sales gather queries, and their footer columns depend on the business mode
 * letter in cMode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    public class VchOrderStatService : GatherReportParentService
    {
        public override void Initialize()
        {
            // Any ChoiceType other than 0 or 1 falls through to the staff label in the next line.
            int nChoiceType = PageParams.GetValue<int>("ChoiceType");//0:存货;1:往来单位;2:职员
            string cMode = PageParams.GetValue<string>("cMode");
            // Only cMode "I" counts as the purchase side, and every other value, including null,
            // is treated as sales; for example, ChoiceType 1 with cMode "I" gives the supplier
            // label and the purchase verb.
            string modeName = nChoiceType == 0 ? "存货" : nChoiceType == 1 ? (cMode == "I" ? "供应商" : "客户") : "职员";
            string operateType = cMode == "I" ? "采购" : "销售";
            // Assigned before base.Initialize() runs, so any use of functionno inside that call
            // sees the value for the chosen mode.
            functionno = cMode == "I" ? 1674 : 1682;
            base.Initialize();
            // These entries are written only after base.Initialize(), which leaves them in
            // queryParams when it is stored in Context below.
            queryParams["ModeName"] = modeName;
            queryParams["OperateType"] = operateType;

            // Caption is the mode name, then the operation name, then the order summary suffix,
            // for example the supplier, purchase and order summary caption when cMode is "I" and
            // ChoiceType is 1.
            Context["FormCaption"] = String.Format("{0}{1}订单汇总表", modeName, operateType);        //动态设置明细账表名
            queryParams["ChildFunNo"] = cMode == "I" ? 1675 : 1683;
            // Column group labels for the received or unreceived (purchase) and shipped or
            // unshipped (sales) quantity groups.
            Context["GroupByModeOne"] = cMode == "I" ? "收货" : "发货";
            Context["GroupByModeTwo"] = cMode == "I" ? "未收货" : "未发货";
            Context["queryParams"] = queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Builds the source from PageParams rather than from the queryParams argument.
            return new VchOrderStatDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new VchOrderStatDataSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        [WebMethod, NeedSyncProxy]
        public string GetCurrentPeriodEndDate()
        {
            return CommonFunc.CurrPeriodToEndDate();
        }
    }

    [Serializable]
    public class VchOrderStatDataSource : BaseReportPagerSource
    {
        public VchOrderStatDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // The procedure returns an array of tables: the first holds the report rows, and an
            // optional second one holds the totals.
            DataTable[] dt = OperationReportProc.QueryVchOrderStatBill(dbHelper, (HashObject)queryParams);

            // With a single table, doSumTable is not assigned here.
            if (dt.Length > 1)
                doSumTable = dt[1];
            return dt[0];
        }

        /// <summary>
        /// Pairs each footer column name with its value from the sum data; the quantity columns
        /// qty1 to qty3 are added only when the quantity footer is turned on.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            HashObject o = (HashObject)GetSumData();
            items.Add("total1", o["total1"]);
            items.Add("total2", o["total2"]);
            items.Add("total3", o["total3"]);
            items.Add("total4", o["total4"]);
            items.Add("total5", o["total5"]);
            items.Add("total6", o["total6"]);

            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty1", o["qty1"]);
                items.Add("qty2", o["qty2"]);
                items.Add("qty3", o["qty3"]);

            }

        }
    }

    [Serializable]
    public class VchOrderStatDataSourceOther : BaseReportPagerSourceOther
    {
        public VchOrderStatDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Same query as VchOrderStatDataSource, but only the first table is used; this source does
        /// not read a second totals table.
        /// </summary>
        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DataTable[] dt = OperationReportProc.QueryVchOrderStatBill(dbHelper, (HashObject)queryParams);
            
                return dt[0];
        }
        /// <summary>
        /// Registers footer column names without values, in the same order and under the same
        /// quantity footer rule as VchOrderStatDataSource.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            items.Add("total1");
            items.Add("total2");
            items.Add("total3");
            items.Add("total4");
            items.Add("total5");
            items.Add("total6");

            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty1");
                items.Add("qty2");
                items.Add("qty3");

            }

        }

    }

    #region 销售业务安排表明细


    [Serializable]
    public class SaleArrangeMentPostSource : BaseReportPagerSource
    {
        private string[] colTotal = new string[] { };
        private string[] colCost = new string[] { };

        public SaleArrangeMentPostSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // IsGroup selects QuerySaleGatherList; otherwise QuerySaleGather is used. Both are
            // expected to return the rows first and optional totals second.
            bool isGroup = queryParams.GetValue<bool>("IsGroup");
            DataTable[] dt = null;
            if (isGroup)
                dt = OperationReportProc.QuerySaleGatherList(dbHelper, (HashObject)queryParams);
            else
                dt = OperationReportProc.QuerySaleGather(dbHelper, (HashObject)queryParams);
            if (dt.Length > 1)
                doSumTable = dt[1];
            DataTable dtResult=new DataTable(); 
           dtResult = dt[0];
            return dtResult;
        }

        /// <summary>
        /// Footer columns depend on cMode. For example, "P" with both quantity footers on gives
        /// qty, qtyback, qtyfact, fzqty1, fzqty2, qtyother, then the total, back, fact and zq
        /// totals, then cost, tax, profit and rate. "K" gives only qty, total, tax_total, zqtotal,
        /// costtotal, taxtotal and profittotal.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            HashObject o = (HashObject)GetSumData();
            string cMode = queryParams.GetValue<string>("cMode");
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", o["qty"]);
                // A substring test on "PBED", so any one of the letters P, B, E or D selects this
                // branch.
                if ("PBED".Contains(queryParams.GetValue<string>("cMode")))
                {
                    items.Add("qtyback", o["qtyback"]);
                    items.Add("qtyfact", o["qtyfact"]);
                }
                // Assistant quantity columns appear only for mode "P", and only when the quantity
                // footer is also on, because this check sits inside that block.
                if (cMode == "P" && CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", o["fzqty1"]);
                    items.Add("fzqty2", o["fzqty2"]);
                }
                if ("P" == cMode || "B" == cMode || "E" == cMode)
                    items.Add("qtyother", o["qtyother"]);
            }
            items.Add("total", o["total"]);
            items.Add("tax_total", o["tax_total"]);
            if ("PBED".Contains(queryParams.GetValue<string>("cMode")))
            {
                items.Add("totalback", o["totalback"]);
                items.Add("tax_totalback", o["tax_totalback"]);
                items.Add("totalfact", o["totalfact"]);
                items.Add("tax_totalfact", o["tax_totalfact"]);
                items.Add("salezqtotal", o["salezqtotal"]);
                items.Add("backzqtotal", o["backzqtotal"]);
                items.Add("factzqtotal", o["factzqtotal"]);
            }
            else if ("HK".Contains(queryParams.GetValue<string>("cMode")))
            {
                items.Add("zqtotal", o["zqtotal"]);
            }
            items.Add("costtotal", o["costtotal"]);
            items.Add("taxtotal", o["taxtotal"]);
            items.Add("profittotal", o["profittotal"]);

            // The rate column is added only for modes P and H.
            if ("PH".Contains(queryParams.GetValue<string>("cMode")))
                items.Add("rate", o["rate"]);
        }

    }

    [Serializable]
    public class SaleArrangeMentPostSourceOther : BaseReportPagerSourceOther
    {
        private string[] colTotal = new string[] { };
        private string[] colCost = new string[] { };

        public SaleArrangeMentPostSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Chooses the same list or gather query by IsGroup as SaleArrangeMentPostSource, but
        /// returns only the first table.
        /// </summary>
        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            bool isGroup = queryParams.GetValue<bool>("IsGroup");
            DataTable[] dt = null;
            if (isGroup)
                dt = OperationReportProc.QuerySaleGatherList(dbHelper, (HashObject)queryParams);
            else
                dt = OperationReportProc.QuerySaleGather(dbHelper, (HashObject)queryParams);
            DataTable dtResult = new DataTable();
            dtResult = dt[0];
            return dtResult;
        }

        /// <summary>
        /// Registers column names only, with the same cMode and footer conditions as
        /// SaleArrangeMentPostSource.AddSummaryItems; keep the two in step when changing either
        /// one.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            
            string cMode = queryParams.GetValue<string>("cMode");
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                if ("PBED".Contains(queryParams.GetValue<string>("cMode")))
                {
                    items.Add("qtyback");
                    items.Add("qtyfact");
                }
                if (cMode == "P" && CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1");
                    items.Add("fzqty2");
                }
                if ("P" == cMode || "B" == cMode || "E" == cMode)
                    items.Add("qtyother");
            }
            items.Add("total");
            items.Add("tax_total");
            if ("PBED".Contains(queryParams.GetValue<string>("cMode")))
            {
                items.Add("totalback");
                items.Add("tax_totalback");
                items.Add("totalfact");
                items.Add("tax_totalfact");
                items.Add("salezqtotal");
                items.Add("backzqtotal");
                items.Add("factzqtotal");
            }
            else if ("HK".Contains(queryParams.GetValue<string>("cMode")))
            {
                items.Add("zqtotal");
            }
            items.Add("costtotal");
            items.Add("taxtotal");
            items.Add("profittotal");

            if ("PH".Contains(queryParams.GetValue<string>("cMode")))
                items.Add("rate");
        }

    }

    #endregion
}
