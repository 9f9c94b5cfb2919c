/*
 * Supplies the stock warning grid with one of two pager data sources, one for each paging mode,
 * through the GetGridData overrides. Both run the stock warning procedure and add a computed vqty
 * column. Its expression adds stock, incoming and order quantities and subtracts outgoing ones,
 * and it adds scqty and wwqty only when CommonFunc.IsGM is true. Any term whose document type is
 * not selected in VirtualStockConfig is replaced by 0 in that expression.
 * StockWarningPagerDataSource also works out the vqty footer total itself from the summed data and
 * the same configuration, while StockWarningPagerDataSourceOther only registers the footer columns
 * by name.
 */
using System;
using System.Linq;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using System.Data;
using CommonServer.Report;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    public class StockWarningService : BaseWarningParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Returns the source whose rows come from DoQuery; GetGridDataByServerPager returns the
        /// one that uses DoExQuery. Both receive the same query parameters.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockWarningPagerDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockWarningPagerDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// 库存预警
    /// </summary>
    [Serializable()]
    public class StockWarningPagerDataSource : BaseReportPagerSource
    {
        /// <summary>
        /// There is one flag per virtual stock document type. SetQtyEnable sets a flag to true for
        /// each type selected in VirtualStockConfig, and AddSummaryItems counts a quantity in the
        /// vqty total only while its flag is true.
        /// </summary>
        bool binorderqty = false;
        bool boutorderqty = false;
        bool bscqty = false;
        bool bwwqty = false;
        bool binqty = false;
        bool boutqty = false;
        bool bwaitinorderqty = false;
        bool bwaitoutorderqty = false;

        public StockWarningPagerDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dts = WarningProc.P_XIWA_WarningInfo_Stock(dbHelper, (HashObject)this.queryParams);
            // A second table, when the procedure returns one, is kept as the summary table; with
            // only one table, doSumTable is left as it was.
            if (dts.Length > 1)
                this.doSumTable = dts[1];

            DataTable dt = dts[0];
            DataColumn dc = new DataColumn("vqty");
            // The DataTable evaluates the expression for every row, so vqty follows that row's own
            // quantity columns, and each name in the expression must be a column of dt.
            dc.Expression = GetExpress();
            dt.Columns.Add(dc);
            return dt;
        }

        private string GetExpress()
        {
            string express = GetVQtyGS();
            DataTable query = GetVirQtyConfig();
            // Each unselected type zeroes its term by text replacement. For example, if type 240
            // has isselect false, "qty+inqty+inorderqty+..." becomes "qty+0+inorderqty+...", so
            // incoming quantity no longer counts.
            for (int i = 0; i < query.Rows.Count; i++)
            {
                DataRow row = query.Rows[i];
                // isselect is cast straight to bool, so every row must hold a non-null boolean
                // value there.
                if (!(bool)row["isselect"])
                {
                    string col = "";
                    switch (row["vchtype"].ToString())
                    {
                        case "150": col = "inorderqty"; break;
                        case "151": col = "outorderqty"; break;
                        case "171": col = "scqty"; break;
                        case "181": col = "wwqty"; break;
                        case "240": col = "inqty"; break;
                        case "241": col = "outqty"; break;
                        case "250": col = "waitinordrqty"; break;
                        case "251": col = "waitoutordrqty"; break;
                    }
                    express = express.Replace(col, "0");
                }
            }
            return express;
        }

        private string GetVQtyGS()
        {
            // qty is never zeroed, since no document type maps to it. The 工贸 variant appends
            // production and outsourcing quantities.
            string retValue = "qty+inqty+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty";
            if (CommonFunc.IsGM())//是否是工贸
            {
                retValue = "qty+inqty+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty+scqty+wwqty";
            }
            return retValue;
        }

        private DataTable GetVirQtyConfig()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Reads every configured type together with its isselect flag; types with isselect
                // true keep their term in the expression.
                return dbHelper.ExecuteSQL("select vchtype,isselect from VirtualStockConfig");
            }
        }
        private void SetQtyEnable()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {

                // Only selected types are read, and a type that is missing from the table leaves
                // its flag false.
                DataTable query = dbHelper.ExecuteSQL("select vchtype from VirtualStockConfig where isselect=1");
                for (int i = 0; i < query.Rows.Count; i++)
                {
                    DataRow row = query.Rows[i];
                    switch (row["vchtype"].ToString())
                    {
                        case "150": 
                            binorderqty = true; 
                            break;
                        case "151":
                            boutorderqty = true;
                            break;
                        case "171":
                            bscqty = true;
                            break;
                        case "181":
                            bwwqty = true;
                            break;
                        case "240":
                            binqty = true;
                            break;
                        case "241":
                            boutqty = true;
                            break;
                        case "250":
                            bwaitinorderqty = true;
                            break;
                        case "251":
                            bwaitoutorderqty = true;
                            break;
                    } 
                }
            }
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject data = GetSumData();
            // Nothing is added to the footer, vqty included, unless the quantity footer is
            // switched on.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", data["qty"]);
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", data["fzqty1"]);
                    items.Add("fzqty2", data["fzqty2"]);
                }
                items.Add("inorderqty", data["inorderqty"]);
                items.Add("outorderqty", data["outorderqty"]);
                items.Add("inqty", data["inqty"]);
                items.Add("outqty", data["outqty"]);
                items.Add("waitinordrqty", data["waitinordrqty"]);
                items.Add("waitoutordrqty", data["waitoutordrqty"]);
                if (CommonFunc.IsGM())//是否是工贸
                {
                    items.Add("scqty", data["scqty"]);
                    items.Add("wwqty", data["wwqty"]);
                }
                // This must run before the values below are read, because each of them is forced
                // to 0 while its flag is still false.
                SetQtyEnable();
                double vqty = 0;
                // Each quantity counts only if its type is selected and the summed value is not
                // DBNull. qty has no flag and counts whenever it is not DBNull.
                double inorderqty = !binorderqty || Convert.IsDBNull(data["inorderqty"]) ? 0 : data.GetValue<double>("inorderqty", 0);
                double outorderqty = !boutorderqty || Convert.IsDBNull(data["outorderqty"]) ? 0 : data.GetValue<double>("outorderqty", 0);
                double scqty = !bscqty || Convert.IsDBNull(data["scqty"]) ? 0 : data.GetValue<double>("scqty", 0);
                double wwqty = !bwwqty || Convert.IsDBNull(data["wwqty"]) ? 0 : data.GetValue<double>("wwqty", 0);
                double qty = Convert.IsDBNull(data["qty"]) ? 0 : data.GetValue<double>("qty", 0);
                double inqty = !binqty || Convert.IsDBNull(data["inqty"]) ? 0 : data.GetValue<double>("inqty", 0);
                double outqty = !boutqty || Convert.IsDBNull(data["outqty"]) ? 0 : data.GetValue<double>("outqty", 0);
                double waitinordrqty = !bwaitinorderqty || Convert.IsDBNull(data["waitinordrqty"]) ? 0 : data.GetValue<double>("waitinordrqty", 0);
                double waitoutordrqty = !bwaitoutorderqty || Convert.IsDBNull(data["waitoutordrqty"]) ? 0 : data.GetValue<double>("waitoutordrqty", 0);
                // Mirrors the row expression from GetVQtyGS, so the footer agrees with the column.
                // For example, qty 100, inqty 20 and outqty 5, with both those types selected and
                // the rest off, gives 100 + 20 - 5 = 115.
                if (CommonFunc.IsGM())
                {
                    vqty = qty + inqty + inorderqty + waitinordrqty - outqty - outorderqty - waitoutordrqty + scqty + wwqty;
                }
                else
                {
                    vqty = qty + inqty + inorderqty + waitinordrqty - outqty - outorderqty - waitoutordrqty;
                }
                items.Add("vqty", vqty);
            }
        }

        public void ExpandColumn(ColumnExpandInfo info)
        { 
            // Only in 工贸 mode does the grid get the scCols group with the production-in-process
            // and outsourcing columns; otherwise info is left unchanged.
            if (CommonFunc.IsGM())
            {
                info.Name = "scCols";
                info.DataFields.Add("scqty");
                info.Captions.Add("生产在制量");
                info.DataFields.Add("wwqty");
                info.Captions.Add("委外加工量");
            } 
        }
    }

    /// <summary>
    /// 【服务器分页】
    /// </summary> 
    [Serializable]
    public class StockWarningPagerDataSourceOther : BaseReportPagerSourceOther
    {
        public StockWarningPagerDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            // Unlike DoQuery, this ignores any second table the procedure returns.
            DataTable[] dts = WarningProc.P_XIWA_WarningInfo_Stock(dbHelper, (HashObject)this.queryParams);
            DataTable dt = dts[0];
            DataColumn dc = new DataColumn("vqty");
            // Builds the same vqty expression as the client-paged source, with unselected types
            // zeroed.
            dc.Expression = GetExpress();
            dt.Columns.Add(dc);
            return dt;
        }
        /// <summary>
        /// Same logic as StockWarningPagerDataSource.GetExpress. The two must stay alike for both
        /// paging modes to show the same vqty.
        /// </summary>
        private string GetExpress()
        {
            string express = GetVQtyGS();
            DataTable query = GetVirQtyConfig();
            for (int i = 0; i < query.Rows.Count; i++)
            {
                DataRow row = query.Rows[i];
                if (!(bool)row["isselect"])
                {
                    string col = "";
                    switch (row["vchtype"].ToString())
                    {
                        case "150": col = "inorderqty"; break;
                        case "151": col = "outorderqty"; break;
                        case "171": col = "scqty"; break;
                        case "181": col = "wwqty"; break;
                        case "240": col = "inqty"; break;
                        case "241": col = "outqty"; break;
                        case "250": col = "waitinordrqty"; break;
                        case "251": col = "waitoutordrqty"; break;
                    }
                    express = express.Replace(col, "0");
                }
            }
            return express;
        }

        private void SetQtyEnable()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {

                DataTable query = dbHelper.ExecuteSQL("select vchtype from VirtualStockConfig where isselect=1");
                for (int i = 0; i < query.Rows.Count; i++)
                {
                    DataRow row = query.Rows[i];
                    switch (row["vchtype"].ToString())
                    {
                        case "150":
                            break;
                        case "151":
                            break;
                        case "171":
                            break;
                        case "181":
                            break;
                        case "240":
                            break;
                        case "241":
                            break;
                        case "250":
                            break;
                        case "251":
                            break;
                    }
                }
            }
        }
        private DataTable GetVirQtyConfig()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL("select vchtype,isselect from VirtualStockConfig");
            }
        }

        private string GetVQtyGS()
        {
            string retValue = "qty+inqty+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty";
            if (CommonFunc.IsGM())//是否是工贸
            {
                retValue = "qty+inqty+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty+scqty+wwqty";
            }
            return retValue;
        }

        public void ExpandColumn(ColumnExpandInfo info)
        { 
            if (CommonFunc.IsGM())
            {
                info.Name = "scCols";
                info.DataFields.Add("scqty");
                info.Captions.Add("生产在制量");
                info.DataFields.Add("wwqty");
                info.Captions.Add("委外加工量");
            } 
        }

        /// <summary>
        /// Registers columns by name only, with no values. The six movement and order columns and
        /// vqty are always listed, while qty, the assistant quantities and the 工贸 columns depend on
        /// the footer settings, unlike the client-paged source, which shows nothing without the
        /// quantity footer.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            base.AddSummaryItems(items);

            items.Add("inorderqty");
            items.Add("outorderqty");
            items.Add("inqty");
            items.Add("outqty");
            items.Add("waitinordrqty");
            items.Add("waitoutordrqty");
            items.Add("vqty");
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1");
                    items.Add("fzqty2");
                }
                if (CommonFunc.IsGM())//是否是工贸
                {
                    items.Add("scqty");
                    items.Add("wwqty");
                }
            }
        }
    }
}
