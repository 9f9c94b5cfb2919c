/*
 * Builds a slow-selling stock report whose columns, filter and footer all follow a mode letter
 * taken from system settings. The service's SetQueryParams writes the mode, sales percentage and
 * quantity into the query parameters, and Initialize flags mode Z for the page. Two pager sources,
 * one for each paging path, call the same stored procedure with a Filter expression chosen by
 * mode: modes B, N, E and O keep items at or below the sales ratio, and other modes can drop rows
 * with no sales. Each source adds the mode's extra grid columns and, when quantity footers are on,
 * replaces the footer with the mode's quantity totals.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    public class BadSaleStockService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The flag starts false, so every mode other than Z leaves the summary-only layout
            // off.
            Context["isshow"] = false;
            // The summary-only layout is used only in mode "Z", which shows just the sales
            // quantity column.
            if (queryParams.GetValue<string>("cMode").Equals("Z"))
                Context["isshow"] = true;
        }

        protected override void SetQueryParams()
        {
            // The base call runs first, so the three keys written below replace any values of the
            // same name already in queryParams.
            base.SetQueryParams();
            // The slow-sales mode, percentage and quantity come from system settings, not from the
            // page.
            string cMode = CommonFunc.GetSysValue("UNSALENAME");
            string percentage = CommonFunc.GetSysValue("UNSALEPERCENT");
            string qty = CommonFunc.GetSysValue("UNSALEQTY");
            percentage = percentage == "" ? "0" : percentage;
            double iPercent = Convert.ToDouble(percentage);
            // An empty mode setting falls back to E, the layout with nowstockqty, instockqty,
            // basesaleqty and outstockqty columns.
            if (cMode == "")
                cMode = "E";
            //补充查询条件
            queryParams["cMode"] = cMode[0];
            queryParams["Percent"] = iPercent;
            // Qty reaches the procedure because the whole queryParams object is passed to
            // P_Xiwa_GetWareUNSale; empty becomes 0 and non-numeric text throws, as with Percent.
            queryParams["Qty"] = Convert.ToDouble(qty == "" ? "0" : qty);
        }

        [WebMethod]
        public IHashObject getQueryCondition(string condition)
        {
            // The system setting named by the page is returned as it is, so the page can show the
            // current conditions.
            return OperationReportProc.P_Gbl_GetSysValue(condition);
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BadSaleStockDataSource(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// Both sources share the connection string and parameters; only BadSaleStockDataSource
        /// records a totals table from the procedure.
        /// </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BadSaleStockDataSourceOther(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// Implements IPagerDataColumnExpand, so the grid takes its mode-dependent extra columns from
    /// ExpandColumn below.
    /// </summary>
    [Serializable]
    public class BadSaleStockDataSource : BaseReportPagerSource, IPagerDataColumnExpand
    {
        /// <summary>
        /// Checked in AddSummaryItems; while false, the footer items passed in are left untouched.
        /// </summary>
        bool ShowQtyFooter = false;

        public BadSaleStockDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // The footer setting is read once, when the pager source is built, and later calls
            // reuse it.
            this.ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Both branches call the same procedure and differ only in the Filter text placed in
        /// queryParams, which the procedure receives along with the mode, percentage and quantity.
        /// </summary>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            string cMode = queryParams.GetValue<string>("cMode");
            // This empty table is only a starting value; each branch replaces it with the
            // procedure's first result set.
            DataTable freqInspect = new DataTable();
            // Modes B, N, E and O keep only items whose sales-to-base ratio is at or below
            // Percent. For example, with Percent 0.3, selling 20 against a base of 100 gives 0.2,
            // so the item is kept.
            if (AppUtils.CheckExists(cMode, "B,N,E,O"))
            {
                // The number is added straight into the filter text, so its decimal format depends
                // on the current culture.
                string sql = "outstockqty / basesaleqty <=" + queryParams.GetValue<double>("Percent", 0);
                // Writing Filter changes the queryParams object this source holds, so each call
                // replaces the filter from the previous one instead of adding to it.
                queryParams["Filter"] = sql;
                DataTable[] dts = OperationReportProc.P_Xiwa_GetWareUNSale(dbHelper, queryParams);
                // A second table, when returned, is kept in doSumTable; with one table, doSumTable
                // keeps whatever it held before.
                if (dts.Length > 1)
                    //汇总查询添加外币列
                    this.doSumTable = dts[1];
                freqInspect = dts[0];
            }
            else
            {
                // With IsCheck unset, Filter is written as an empty string rather than left out,
                // so a filter from an earlier call does not carry over.
                string strFilter = "";
                // The other modes, including Z, filter only when IsCheck is set, and then they
                // drop rows with no sales.
                if (queryParams.GetValue<bool>("IsCheck"))
                    strFilter = "outstockqty <> 0";

                queryParams["Filter"] = strFilter;
                DataTable[] dts = OperationReportProc.P_Xiwa_GetWareUNSale(dbHelper, queryParams);
                if (dts.Length > 1)
                    //汇总查询添加外币列
                    this.doSumTable = dts[1];
                freqInspect = dts[0];
            }
            return freqInspect;
        }
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // GetSumData is called before the ShowQtyFooter check, so it runs even when the footer
            // is left unchanged.
            IHashObject ho = GetSumData();
            if (this.ShowQtyFooter)
            {
                //无外币列，清空Items
                items.Clear();
                // The footer cases mirror ExpandColumn's data fields for the same mode, except
                // that percent is never totalled; a new column in one switch needs a matching
                // entry in the other.
                String cMode = queryParams.GetValue<String>("cMode");
                switch (cMode)
                {
                    case "B":
                        items.Add("instockqty", ho["instockqty"]);
                        items.Add("basesaleqty", ho["basesaleqty"]);
                        items.Add("outstockqty", ho["outstockqty"]);
                        break;
                    case "N":
                        items.Add("nowstockqty", ho["nowstockqty"]);
                        items.Add("basesaleqty", ho["basesaleqty"]);
                        items.Add("outstockqty", ho["outstockqty"]);
                        break;
                    case "E":
                        items.Add("nowstockqty", ho["nowstockqty"]);
                        items.Add("instockqty", ho["instockqty"]);
                        items.Add("basesaleqty", ho["basesaleqty"]);
                        items.Add("outstockqty", ho["outstockqty"]);
                        break;
                    case "O":
                        items.Add("otherstockqty", ho["otherstockqty"]);
                        items.Add("instockqty", ho["instockqty"]);
                        items.Add("basesaleqty", ho["basesaleqty"]);
                        items.Add("outstockqty", ho["outstockqty"]);
                        break;
                    case "Z":
                        items.Add("outstockqty", ho["outstockqty"]);
                        break;
                    // An unknown mode leaves the footer empty, because the items were already
                    // cleared above.
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// 根据销售比例设置过滤器
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="hs"></param>
        /// <returns></returns>
        private DataTable Fliter(DataTable dt, IHashObject hs)
        {
            // Percent comes from the hash object passed in, not from this source's queryParams.
            double percent = hs.GetValue<double>("Percent");
            DataTable filterTable = new DataTable();
            DataView dv = new DataView();
            // RowFilter works on the table through the view, and ToTable returns a new table with
            // only the matching rows.
            dt.TableName = "Gather";
            // The view reads dt directly, so the TableName set above renames the caller's table,
            // while ToTable returns a separate copy.
            dv.Table = dt;
            dv.AllowDelete = true;
            dv.AllowEdit = true;
            dv.AllowNew = true;
            // Keeps rows where c1 is at most c2 times Percent; with Percent 0.3, a row with c1 20
            // and c2 100 passes because 20 <= 30, while c1 40 fails.
            dv.RowFilter = "c1<=c2*" + percent;
            return dv.ToTable();
        }

        /// <summary>
        /// Keeps only rows with a nonzero outstockqty, the same condition the non-ratio modes send
        /// as Filter when IsCheck is set; the input table is renamed Gather and a new table is
        /// returned.
        /// </summary>
        private DataTable Fliter1(DataTable dt)
        {
            DataTable filterTable = new DataTable();
            DataView dv = new DataView();
            dt.TableName = "Gather";
            dv.Table = dt;
            dv.AllowDelete = true;
            dv.AllowEdit = true;
            dv.AllowNew = true;
            dv.RowFilter = "outstockqty<>0";
            return dv.ToTable();
        }

        /// <summary>
        /// The extra columns depend on the mode; the same field lists must be added in each case so
        /// the grid and the footer line up.
        /// </summary>
        public void ExpandColumn(ColumnExpandInfo info)
        {
            // The mode is read on each call rather than stored, so the columns follow whatever
            // cMode queryParams holds at that moment.
            string cMode = queryParams.GetValue<string>("cMode");
            // Every mode, including an unknown one, sets the group name cols; only the captions
            // and fields vary.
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
                    // In this case the report field is added before the data field, but each list
                    // keeps its own order, so the columns still match up.
                    info.ReportFields.Add("销售数量");
                    info.DataFields.Add("outstockqty");
                    info.Captions.Add("销售比例(%)");
                    // percent comes back from the procedure as a data column; nothing here
                    // computes it, and it has no footer total.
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
                case "Z":
                    // Mode Z adds a caption and a data field but no report field, so this column
                    // does not appear in the printed report.
                    info.Captions.Add("销售数量");
                    // Mode Z gives a single extra column, matching its single outstockqty footer
                    // item.
                    info.DataFields.Add("outstockqty");
                    break;
                default:
                    // An unknown mode adds no extra columns.
                    break;
            }
        }
    }

    /// <summary>
    /// Mirrors BadSaleStockDataSource case for case, so any change to modes, filters or columns has
    /// to be made in both classes to keep the two paging paths alike.
    /// </summary>
    [Serializable]
    public class BadSaleStockDataSourceOther : BaseReportPagerSourceOther, IPagerDataColumnExpand
    {
        bool ShowQtyFooter = false;

        public BadSaleStockDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Read once here, as in the other source, so a later change to the setting only
            // affects sources built afterwards.
            this.ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Uses the same filter rules as BadSaleStockDataSource.DoQuery, but never picks up a
        /// summary table.
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // A mode outside B, N, E and O, including Z, takes the IsCheck branch below.
            string cMode = queryParams.GetValue<string>("cMode");
            DataTable freqInspect = new DataTable();
            if (AppUtils.CheckExists(cMode, "B,N,E,O"))
            {
                // The ratio filter text is built the same way as in DoQuery, so Percent gets the
                // same culture-dependent formatting.
                string sql = "outstockqty / basesaleqty <=" + queryParams.GetValue<double>("Percent", 0);
                queryParams["Filter"] = sql;
                DataTable[] dts = OperationReportProc.P_Xiwa_GetWareUNSale(dbHelper, queryParams);
                freqInspect = dts[0];
            }
            else
            {
                string strFilter = "";
                if (queryParams.GetValue<bool>("IsCheck"))
                    strFilter = "outstockqty <> 0";

                // As in DoQuery, writing an empty string replaces any filter from an earlier call.
                queryParams["Filter"] = strFilter;
                DataTable[] dts = OperationReportProc.P_Xiwa_GetWareUNSale(dbHelper, queryParams);
                freqInspect = dts[0];
            }
            return freqInspect;
        }
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Only column names are given here; totals come from the server pager, and the list is
            // cleared only when quantity footers are enabled.
            if (this.ShowQtyFooter)
            {
                //无外币列，清空Items
                items.Clear();
                // Keep these cases in step with ExpandColumn below; percent is the one expanded
                // column with no footer entry.
                String cMode = queryParams.GetValue<String>("cMode");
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
                    case "Z":
                        items.Add("outstockqty");
                        break;
                    default:
                        // An unknown mode leaves the footer empty, since the list was cleared
                        // above.
                        break;
                }
            }
        }

        /// <summary>
        /// 根据销售比例设置过滤器
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="hs"></param>
        /// <returns></returns>
        private DataTable Fliter(DataTable dt, IHashObject hs)
        {
            // Percent is read from the hash object passed in, not from this source's queryParams.
            double percent = hs.GetValue<double>("Percent");
            DataTable filterTable = new DataTable();
            DataView dv = new DataView();
            dt.TableName = "Gather";
            dv.Table = dt;
            dv.AllowDelete = true;
            dv.AllowEdit = true;
            dv.AllowNew = true;
            // Same ratio rule as the other Fliter: c1 at most c2 times Percent, so c1 15 and c2 50
            // pass at Percent 0.3 because 15 <= 15.
            dv.RowFilter = "c1<=c2*" + percent;
            return dv.ToTable();
        }

        /// <summary>
        /// Same nonzero outstockqty rule as the other Fliter1, returning a new table and renaming
        /// the input to Gather.
        /// </summary>
        private DataTable Fliter1(DataTable dt)
        {
            DataTable filterTable = new DataTable();
            DataView dv = new DataView();
            dt.TableName = "Gather";
            dv.Table = dt;
            dv.AllowDelete = true;
            dv.AllowEdit = true;
            dv.AllowNew = true;
            dv.RowFilter = "outstockqty<>0";
            return dv.ToTable();
        }

        /// <summary>
        /// Must list the same columns in the same order as BadSaleStockDataSource.ExpandColumn, so
        /// the report looks the same on both paging paths.
        /// </summary>
        public void ExpandColumn(ColumnExpandInfo info)
        {
            string cMode = queryParams.GetValue<string>("cMode");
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
                    info.ReportFields.Add("销售数量");
                    info.DataFields.Add("outstockqty");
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
                // Mode Z yields a single column, matching the single outstockqty footer item in
                // AddSummaryItems above.
                case "Z":
                    info.Captions.Add("销售数量");
                    info.DataFields.Add("outstockqty");
                    break;
                default:
                    break;
            }
        }
    }
}
