/*
 * Supports the receivable and payable balance summary reports. The mode is chosen by the "cMode"
 * query parameter: "C" selects the receivable procedure P_JXC_ArGroup, and any other value selects
 * P_JXC_ApGroup. The abstract service derives an IsGroup flag from the mode's type id before any
 * query runs. Both data sources copy that flag into ListMode right before calling the procedure.
 * The plain source also keeps an optional second result table as its summary data and computes the
 * balance figures from it. The server-paged source only names the summary columns.
 */
using System;
using System.Web;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.CAManage.Report
{
    /// <summary>
    /// 应收款余额汇总表/应付款余额汇总表
    /// </summary>
    public abstract class CSComeAndGoBaseService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 返回数据集
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns>BaseReportPagerSource</returns>
        public override CommonServer.Report.BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new CSComeAndGoReportDataSource(AppUtils.ConnectionString, queryParams);
        }


        /// <summary>
        /// 返回数据集
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns>BaseReportPagerSource</returns>
        public override CommonServer.Report.BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new CSComeAndGoReportDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// The type-id key is built from the mode, so cMode "C" reads "CTypeId". That key must be
        /// present, because ToString is called on its value.
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            string prefix = queryParams.GetValue<string>("cMode");
            string tableCode = prefix + "TypeId";
            string typeId = queryParams[tableCode].ToString();
            // Grouping is on only for a real type id. Both "00000" and an empty string count as no
            // selection.
            queryParams["IsGroup"] = (typeId != "00000" && typeId != "");
        }
    }

    /// <summary>
    /// 应收款余额汇总表
    /// </summary>
    [Serializable]
    public class CSComeAndGoReportDataSource : CommonServer.Report.BaseReportPagerSource
    {
        public CSComeAndGoReportDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// ListMode is filled from IsGroup, which SetQueryParams must already have stored. A
        /// missing IsGroup is read as GetValue's bool default.
        /// </summary>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            queryParams["ListMode"] = queryParams.GetValue<bool>("IsGroup");
            DataTable[] dts;

            if (queryParams.GetValue<string>("cMode") == "C")
            {
                dts = OperationReportProc.P_JXC_ArGroup(dbHelper, (HashObject)queryParams);

                // A second result table, when present, becomes doSumTable and feeds the summary
                // row. The first table is always the grid rows.
                if (dts.Length > 1)
                    this.doSumTable = dts[1];
                return dts[0];
            }
            else
            {
                dts = OperationReportProc.P_JXC_ApGroup(dbHelper, (HashObject)queryParams);

                if (dts.Length > 1)
                    this.doSumTable = dts[1];
                return dts[0];
            }
        }

        /// <summary>
        /// Summary items are added only when summary data exists and is not empty. Otherwise the
        /// footer gets no items at all.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject SumData = base.GetSumData();
            if (SumData != null && SumData.Count > 0)
            {
                if (queryParams.GetValue<string>("cMode") == "C")
                {
                    items.Add("arinitotal", SumData["arinitotal"]);
                    items.Add("araddtotal", SumData["araddtotal"]);
                    items.Add("ardectotal", SumData["ardectotal"]);
                    // The balance is computed here rather than read, with a missing value counting
                    // as 0. Example: araddtotal 500 and ardectotal 200 give arbalance 300.
                    items.Add("arbalance", SumData.GetValue<double>("araddtotal", 0) - SumData.GetValue<double>("ardectotal", 0));
                    items.Add("artotal", SumData["artotal"]);
                }
                else
                {
                    items.Add("apinitotal", SumData["apinitotal"]);
                    items.Add("apaddtotal", SumData["apaddtotal"]);
                    items.Add("apdectotal", SumData["apdectotal"]);
                    items.Add("apbalance", SumData.GetValue<double>("apaddtotal", 0) - SumData.GetValue<double>("apdectotal", 0));
                    items.Add("aptotal", SumData["aptotal"]);
                }

                // The prepayment and overall totals are added for both modes, after the receivable
                // or payable group.
                items.Add("preinitotal", SumData["preinitotal"]);
                items.Add("preaddtotal", SumData["preaddtotal"]);
                items.Add("predectotal", SumData["predectotal"]);
                // The balance is the same add-minus-decrease difference. For example, preaddtotal
                // 80 with no predectotal gives prebalance 80.
                items.Add("prebalance", SumData.GetValue<double>("preaddtotal", 0) - SumData.GetValue<double>("predectotal", 0));
                items.Add("pretotal", SumData["pretotal"]);

                items.Add("initotal", SumData["initotal"]);
                items.Add("addtotal", SumData["addtotal"]);
                items.Add("dectotal", SumData["dectotal"]);
                items.Add("balance", SumData.GetValue<double>("addtotal", 0) - SumData.GetValue<double>("dectotal", 0));
                items.Add("total", SumData["total"]);

                // ysce appears only in receivable mode.
                if (queryParams.GetValue<string>("cMode") == "C")
                    items.Add("ysce", SumData["ysce"]);
            }
        }
    }

    /// <summary>
    /// 应收款余额汇总表
    /// </summary>
    [Serializable]
    public class CSComeAndGoReportDataSourceOther : CommonServer.Report.BaseReportPagerSourceOther
    {
        public CSComeAndGoReportDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// This uses the same procedure choice as DoQuery but returns only the first table, so no
        /// summary table is kept.
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            queryParams["ListMode"] = queryParams.GetValue<bool>("IsGroup");
            DataTable[] dts;

            if (queryParams.GetValue<string>("cMode") == "C")
            {
                dts = OperationReportProc.P_JXC_ArGroup(dbHelper, (HashObject)queryParams);
                return dts[0];
            }
            else
            {
                dts = OperationReportProc.P_JXC_ApGroup(dbHelper, (HashObject)queryParams);
                return dts[0];
            }
        }

        /// <summary>
        /// Unlike the plain source, this one registers no balance columns and adds names without
        /// values. Only ysce is conditional on receivable mode.
        /// </summary>
        public override void AddSummaryItems (SummaryItemCollection items)
        {
            if (queryParams.GetValue<string>("cMode") == "C")
            {
                items.Add("arinitotal");
                items.Add("araddtotal");
                items.Add("ardectotal");
                items.Add("artotal");
            }
            else
            {
                items.Add("apinitotal");
                items.Add("apaddtotal");
                items.Add("apdectotal");
                items.Add("aptotal");
            }

            items.Add("preinitotal");
            items.Add("preaddtotal");
            items.Add("predectotal");
            items.Add("pretotal");
            items.Add("initotal");
            items.Add("addtotal");
            items.Add("dectotal");
            items.Add("total");

            if (queryParams.GetValue<string>("cMode") == "C")
                items.Add("ysce");
        }
    }
}
