/*
 * Builds a stock report of wares measured against a full-sale threshold, run in one of several
 * one-letter modes read from system settings. The service fills queryParams with mode, percent and
 * quantity from system values. It then hands that same hash to either a client-paged or a
 * server-paged data source. Each data source writes a Filter string into the hash by mode, calls
 * P_Xiwa_GetWareUNSale and returns the first table. The mode also decides which quantity columns
 * ExpandColumn adds and which of them AddSummaryItems lists, so one mode change must be made in
 * four switches.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// Report service whose two factory methods pick the data source for client-side or server-side
    /// paging; both receive the queryParams hash filled by SetQueryParams.
    /// </summary>
    public class WellSaleStockService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Client-paged source, which also takes footer totals from a second result set when
            // the procedure returns one.
            return new WellSaleStockDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            // Server-paged source, whose footer items carry column names only.
            return new WellSaleStockDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        /// <summary>
        /// 设置查询参数的初始值
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // An empty FULLSALENAME setting falls back to mode E below.
            string cmode = CommonFunc.GetSysValue("FULLSALENAME");
            string proportion = CommonFunc.GetSysValue("FULLSALEPERCENT");
            string qty = CommonFunc.GetSysValue("FULLSALEQTY");
            proportion = proportion == "" ? "0" : proportion;
            double percent = Convert.ToDouble(proportion);
            // Only the empty string triggers the default; a stored mode such as a single space is
            // kept and its first character is used, which then matches no mode case.
            if (cmode == "")
            {
                cmode = "E";
            }
            // Only the first character of the stored mode is kept, stored as a char, and later
            // read back with GetValue<string>.
            queryParams["cMode"] = cmode[0];
            queryParams["Percent"] = percent;
            // Qty is not read in this file; it reaches the procedure only as part of the hash
            // passed by the data sources.
            queryParams["Qty"] = Convert.ToDouble((qty == "" ? "0" : qty));
        }

        [WebMethod]
        public IHashObject getQueryCondition(string condition)
        {
            // Passes the client-supplied condition straight to P_Gbl_GetSysValue and returns its
            // hash unchanged.
            return OperationReportProc.P_Gbl_GetSysValue(condition);
        }
    
    }
    /// <summary>
    /// 达到满销批发明细
    /// </summary>
    [Serializable]
    public class WellSaleStockDataSource : BaseReportPagerSource, IPagerDataColumnExpand
    {
        /// <summary>
        /// Read once in the constructor, so a settings change after construction does not affect
        /// this instance's footer.
        /// </summary>
        private bool ShowQtyFooter;
        public WellSaleStockDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            // Rebinding to the caller's hash means the Filter written in DoQuery is visible on
            // that same object afterwards.
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Calls the procedure once per query; CheckExists tests the mode against the comma list,
        /// so C or any unlisted mode goes to the else branch.
        /// </summary>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The switches in this class compare against one-letter strings such as "E", so the
            // stored value must read back in that form.
            string cMode = queryParams.GetValue<string>("cMode");
            DataTable result = new DataTable();
            // Modes B, N, E and O filter rows by sold quantity over base sale quantity, e.g. 30
            // sold of a base 40 gives 0.75, kept when Percent is 0.75 or less. Percent is compared
            // as the raw stored value, with no division by 100.
            if (AppUtils.CheckExists(cMode, "B,N,E,O"))
            {
                // The percent is concatenated into the filter text using the current culture's
                // double formatting.
                string newFilter = "outstockqty / basesaleqty >=" +
                                   queryParams.GetValue<double>("Percent", 0);
                // Filter is written back into the shared queryParams and passed to the procedure
                // with the rest of the hash.
                queryParams["Filter"] = newFilter;
                DataTable[] tables = OperationReportProc.P_Xiwa_GetWareUNSale(dbHelper, (HashObject)queryParams);
                // Footer totals come from a second table only when it is present; otherwise
                // doSumTable keeps whatever it held before.
                if (tables.Length > 1)
                {
                    doSumTable = tables[1];
                }
                // Only the first table becomes grid rows.
                result = tables[0];
            }
            else
            {
                // Other modes, including C, run with no ratio filter.
                queryParams["Filter"] = "";
                // Same call as above, but with an empty Filter, so the procedure receives no ratio
                // condition.
                DataTable[] tables = OperationReportProc.P_Xiwa_GetWareUNSale(dbHelper, (HashObject)queryParams);
                if (tables.Length > 1)
                {
                    doSumTable = tables[1];
                }
                // The placeholder check runs only in this branch; results for B, N, E and O are
                // returned exactly as the procedure gives them.
                result = tables[0];
                // A single row with ptypeid "00000" is treated as an empty result and cleared,
                // leaving the column schema intact.
                if (result.Rows.Count == 1 && result.Rows[0]["ptypeid"].ToString().Equals("00000"))
                {
                    result.Clear();
                }
            }
            
            // The empty DataTable created at the start is always replaced in one of the two
            // branches before this return.
            return result;
        }

        /// <summary>
        /// 添加脚合计信息
        /// </summary>
        /// <param name="items">脚的信息</param>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // GetSumData is called before the ShowQtyFooter check, so it runs even when no item is
            // then added from it.
            IHashObject ihs = GetSumData();
            // When the quantity footer is off, items are not cleared, so whatever the base added
            // is kept.
            if (ShowQtyFooter) //显示数量脚
            {
                // Clearing first means only the mode's quantity columns appear, with none of the
                // base items.
                items.Clear();
                // A mode outside the listed cases leaves the footer empty after the clear.
                string cMode = queryParams.GetValue<string>("cMode");
                // The footer keys per mode must match the columns ExpandColumn adds for the same
                // mode; percent is not totalled.
                switch (cMode)
                {
                    case "B":
                        items.Add("instockqty", ihs["instockqty"]);
                        items.Add("basesaleqty", ihs["basesaleqty"]);
                        items.Add("outstockqty", ihs["outstockqty"]);
                        break;
                    case "N":
                        items.Add("nowstockqty", ihs["nowstockqty"]);
                        items.Add("basesaleqty", ihs["basesaleqty"]);
                        items.Add("outstockqty", ihs["outstockqty"]);
                        break;
                    case "E":
                        items.Add("nowstockqty", ihs["nowstockqty"]);
                        items.Add("instockqty", ihs["instockqty"]);
                        items.Add("basesaleqty", ihs["basesaleqty"]);
                        items.Add("outstockqty", ihs["outstockqty"]);
                        break;
                    case "O":
                        items.Add("otherstockqty", ihs["otherstockqty"]);
                        items.Add("instockqty", ihs["instockqty"]);
                        items.Add("basesaleqty", ihs["basesaleqty"]);
                        items.Add("outstockqty", ihs["outstockqty"]);
                        break;
                    case "C":
                        // Mode C totals only the sold quantity, matching the single column its
                        // ExpandColumn adds.
                        items.Add("outstockqty", ihs["outstockqty"]);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 扩充列信息。
        /// </summary>
        /// <param name="info"></param>
        public void ExpandColumn(ColumnExpandInfo info)
        {
            // Mode E shows nowstockqty under the caption "上期库存", while mode N shows the same field
            // as "本期库存".
            string cMode = queryParams.GetValue<string>("cMode");
            // Every mode sets the group name to cols, even one that adds no columns.
            info.Name = "cols";
            // Apart from mode C, each case adds Captions, DataFields and ReportFields in step, so
            // entry i of each list describes the same column.
            switch (cMode)
            {
                case "B":
                    info.Captions.Add("采购数量");
                    info.DataFields.Add("instockqty");
                    info.ReportFields.Add("采购数量");
                    info.Captions.Add("销售基数");
                    info.DataFields.Add("basesaleqty");
                    info.ReportFields.Add("销售基数");
                    info.Captions.Add("销售数量");
                    info.DataFields.Add("outstockqty");
                    info.ReportFields.Add("销售数量");
                    info.Captions.Add("销售比例(%)");
                    // The percent field comes from the procedure's result; this class does not
                    // compute it.
                    info.DataFields.Add("percent");
                    info.ReportFields.Add("销售比例");
                    break;
                case "N":
                    info.Captions.Add("本期库存");
                    info.DataFields.Add("nowstockqty");
                    info.ReportFields.Add("本期库存");
                    info.Captions.Add("销售基数");
                    info.DataFields.Add("basesaleqty");
                    info.ReportFields.Add("销售基数");
                    info.Captions.Add("销售数量");
                    info.DataFields.Add("outstockqty");
                    info.ReportFields.Add("销售数量");
                    info.Captions.Add("销售比例(%)");
                    info.DataFields.Add("percent");
                    info.ReportFields.Add("销售比例");
                    break;
                case "E":
                    info.Captions.Add("上期库存");
                    info.DataFields.Add("nowstockqty");
                    info.ReportFields.Add("上期库存");
                    info.Captions.Add("采购数量");
                    info.DataFields.Add("instockqty");
                    info.ReportFields.Add("采购数量");
                    info.Captions.Add("销售基数");
                    info.DataFields.Add("basesaleqty");
                    info.ReportFields.Add("销售基数");
                    info.Captions.Add("销售数量");
                    info.DataFields.Add("outstockqty");
                    info.ReportFields.Add("销售数量");
                    info.Captions.Add("销售比例(%)");
                    info.DataFields.Add("percent");
                    info.ReportFields.Add("销售比例");
                    break;
                case "O":
                    info.Captions.Add("其他入库");
                    info.DataFields.Add("otherstockqty");
                    info.ReportFields.Add("其他入库");
                    info.Captions.Add("采购数量");
                    info.DataFields.Add("instockqty");
                    info.ReportFields.Add("采购数量");
                    info.Captions.Add("销售基数");
                    info.DataFields.Add("basesaleqty");
                    info.ReportFields.Add("销售基数");
                    info.Captions.Add("销售数量");
                    info.DataFields.Add("outstockqty");
                    info.ReportFields.Add("销售数量");
                    info.Captions.Add("销售比例(%)");
                    info.DataFields.Add("percent");
                    info.ReportFields.Add("销售比例");
                    break;
                // Mode C adds no ReportFields entry, so its Captions and ReportFields lists differ
                // in length.
                case "C":
                    info.Captions.Add("销售数量");
                    info.DataFields.Add("outstockqty");
                    break;
                // An unknown mode adds no columns, leaving only the group name set.
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// 适用于一万条以上的数据
    /// </summary>
    [Serializable]
    public class WellSaleStockDataSourceOther : BaseReportPagerSourceOther, IPagerDataColumnExpand
    {
        /// <summary>
        /// Per-instance copy of the footer setting, taken once as in the client-paged source.
        /// </summary>
        private bool ShowQtyFooter;
        public WellSaleStockDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            // Rebinds to the caller's hash, so the Filter written in DoExQuery lands on that same
            // object.
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            string cMode = queryParams.GetValue<string>("cMode");
            DataTable result = new DataTable();
            // Same filtering as WellSaleStockDataSource.DoQuery, but footer totals are not taken
            // from a second result set.
            if (AppUtils.CheckExists(cMode, "B,N,E,O"))
            {
                // Built the same way as in the client-paged source; the two filters stay identical
                // only while both lines are edited together.
                string newFilter = "outstockqty / basesaleqty >=" +
                                   queryParams.GetValue<double>("Percent", 0);
                queryParams["Filter"] = newFilter;
                // Only tables[0] is used; any later tables returned by the procedure are dropped.
                DataTable[] tables = OperationReportProc.P_Xiwa_GetWareUNSale(dbHelper, (HashObject)queryParams);
                result = tables[0];
            }
            else
            {
                queryParams["Filter"] = "";
                DataTable[] tables = OperationReportProc.P_Xiwa_GetWareUNSale(dbHelper, (HashObject)queryParams);
                result = tables[0];
                // The same single-placeholder-row check applies here, with the same ptypeid code,
                // and again only for modes outside B, N, E and O.
                if (result.Rows.Count == 1 && result.Rows[0]["ptypeid"].ToString().Equals("00000"))
                {
                    result.Clear();
                }
            }
            
            return result;
        }

        /// <summary>
        /// 添加脚合计信息
        /// </summary>
        /// <param name="items">脚的信息</param>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Server-pager footers register column names only; values are supplied by the pager
            // rather than GetSumData.
            if (ShowQtyFooter) //显示数量脚
            {
                // Clearing happens only when the quantity footer is on; otherwise the base items
                // stay.
                items.Clear();
                string cMode = queryParams.GetValue<string>("cMode");
                // Footer names per mode mirror the client-paged AddSummaryItems and must match the
                // DataFields that ExpandColumn below adds for the same mode.
                switch (cMode)
                {
                    case "B":
                        items.Add("instockqty");
                        items.Add("basesaleqty");
                        items.Add("outstockqty");
                        break;
                    case "N":
                        items.Add("nowstockqty");
                        items.Add("basesaleqty");
                        items.Add("outstockqty");
                        break;
                    case "E":
                        items.Add("nowstockqty");
                        items.Add("instockqty");
                        items.Add("basesaleqty");
                        items.Add("outstockqty");
                        break;
                    case "O":
                        items.Add("otherstockqty");
                        items.Add("instockqty");
                        items.Add("basesaleqty");
                        items.Add("outstockqty");
                        break;
                    case "C":
                        // Mode C lists only the sold quantity, as in the client-paged footer.
                        items.Add("outstockqty");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 扩充列信息。
        /// </summary>
        /// <param name="info"></param>
        public void ExpandColumn(ColumnExpandInfo info)
        {
            string cMode = queryParams.GetValue<string>("cMode");
            // This switch repeats WellSaleStockDataSource.ExpandColumn; both must list the same
            // fields in the same order for each mode.
            info.Name = "cols";
            switch (cMode)
            {
                case "B":
                    info.Captions.Add("采购数量");
                    info.DataFields.Add("instockqty");
                    info.ReportFields.Add("采购数量");
                    info.Captions.Add("销售基数");
                    info.DataFields.Add("basesaleqty");
                    info.ReportFields.Add("销售基数");
                    info.Captions.Add("销售数量");
                    info.DataFields.Add("outstockqty");
                    info.ReportFields.Add("销售数量");
                    info.Captions.Add("销售比例(%)");
                    info.DataFields.Add("percent");
                    info.ReportFields.Add("销售比例");
                    break;
                case "N":
                    info.Captions.Add("本期库存");
                    info.DataFields.Add("nowstockqty");
                    info.ReportFields.Add("本期库存");
                    info.Captions.Add("销售基数");
                    info.DataFields.Add("basesaleqty");
                    info.ReportFields.Add("销售基数");
                    info.Captions.Add("销售数量");
                    info.DataFields.Add("outstockqty");
                    info.ReportFields.Add("销售数量");
                    info.Captions.Add("销售比例(%)");
                    info.DataFields.Add("percent");
                    info.ReportFields.Add("销售比例");
                    break;
                case "E":
                    // As in the other source, mode E shows nowstockqty under a different caption
                    // from mode N.
                    info.Captions.Add("上期库存");
                    info.DataFields.Add("nowstockqty");
                    info.ReportFields.Add("上期库存");
                    info.Captions.Add("采购数量");
                    info.DataFields.Add("instockqty");
                    info.ReportFields.Add("采购数量");
                    info.Captions.Add("销售基数");
                    info.DataFields.Add("basesaleqty");
                    info.ReportFields.Add("销售基数");
                    info.Captions.Add("销售数量");
                    info.DataFields.Add("outstockqty");
                    info.ReportFields.Add("销售数量");
                    info.Captions.Add("销售比例(%)");
                    info.DataFields.Add("percent");
                    info.ReportFields.Add("销售比例");
                    break;
                case "O":
                    info.Captions.Add("其他入库");
                    info.DataFields.Add("otherstockqty");
                    info.ReportFields.Add("其他入库");
                    info.Captions.Add("采购数量");
                    info.DataFields.Add("instockqty");
                    info.ReportFields.Add("采购数量");
                    info.Captions.Add("销售基数");
                    info.DataFields.Add("basesaleqty");
                    info.ReportFields.Add("销售基数");
                    info.Captions.Add("销售数量");
                    info.DataFields.Add("outstockqty");
                    info.ReportFields.Add("销售数量");
                    info.Captions.Add("销售比例(%)");
                    info.DataFields.Add("percent");
                    info.ReportFields.Add("销售比例");
                    break;
                case "C":
                    // Mode C again adds Captions and DataFields but no ReportFields entry.
                    info.Captions.Add("销售数量");
                    info.DataFields.Add("outstockqty");
                    break;
                // An unknown mode adds no columns here either.
                default:
                    break;
            }
        }
    }
}
