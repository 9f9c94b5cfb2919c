/*
 * Part stock warning report with two data sources, one taking the whole result and one paged on
 * the server, both fed by WarningProc.P_XIWA_WarningInfo_PartStock. Each adds a computed vqty
 * column whose DataColumn expression is a fixed quantity formula in which every component turned
 * off in VirtualStockConfig is replaced by 0; in GM mode the formula also adds scqty and wwqty.
 * The first source also totals vqty for the footer from the sum table, using flags that
 * SetQtyEnable sets from the same config, while the server-paged source only names its summary
 * fields.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using System.Web;
using System.Web.Services;
using System.Data;
using Galbenia.XiWa.Script;
using CommonServer;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// Both grid methods pass the query parameters straight to a new data source built on the
    /// application connection string.
    /// </summary>
    public class PartStockWarningService : BaseWarningParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Returns the source that keeps the procedure's second table as its sum table.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new PartStockWarningPagerDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// Returns the server-paged source, which keeps only the first table.
        /// </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new PartStockWarningPagerDataSourceOther(AppUtils.ConnectionString,
                queryParams);
        }
    }

    [Serializable]
    public class PartStockWarningPagerDataSource : BaseReportPagerSource
    {
        public PartStockWarningPagerDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // SetQueryParams runs with the same parameters the base constructor received.
            SetQueryParams(queryParams);
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The first table holds the rows; a second one, when present, holds the totals read in
            // AddSummaryItems.
            DataTable[] dts = WarningProc.P_XIWA_WarningInfo_PartStock(dbHelper, queryParams);
            if (dts.Length > 1) this.doSumTable = dts[1];
            DataTable dt = dts[0];
            DataColumn dc = new DataColumn("vqty");
            // The DataTable evaluates this expression for each row, so every name left in it must
            // be a column of the result.
            dc.Expression = GetExpress();
            dt.Columns.Add(dc);
            return dt;
        }

        /// <summary>
        /// Starts from the full formula and replaces the column name of each config row whose
        /// isselect is false with 0, so the expression stays valid. For example, outside GM mode a
        /// row 240 with isselect false gives
        /// qty+0+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty. A component with no
        /// config row stays in the formula.
        /// </summary>
        private string GetExpress()
        {
            string gsS = GetVQtyGS();
            DataTable dtConfig = GetVirQtyConfig();
            for (int i = 0; i < dtConfig.Rows.Count; i++)
            {
                DataRow dr = dtConfig.Rows[i];
                bool b = (bool)dr["isselect"];   //返回true为看 ，false为不看

                if (!b)
                {
                    string vchtype = "";
                    // Each vchtype code maps to one quantity column of the result.
                    switch (dr["vchtype"].ToString())
                    {
                        case "150":
                            vchtype = "inorderqty";
                            break;
                        case "151":
                            vchtype = "outorderqty";
                            break;
                        case "171":
                            vchtype = "scqty";
                            break;
                        case "181":
                            vchtype = "wwqty";
                            break;
                        case "240":
                            vchtype = "inqty";
                            break;
                        case "241":
                            vchtype = "outqty";
                            break;
                        case "250":
                            vchtype = "waitinordrqty";
                            break;
                        case "251":
                            vchtype = "waitoutordrqty";
                            break;
                    }
                    gsS = gsS.Replace(vchtype, "0");
                }
            }
            return gsS;
        }

        private string GetVQtyGS()
        {
            string gs = "qty+inqty+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty";
            // GM mode appends +scqty+wwqty, the two columns ExpandColumn adds.
            if (CommonFunc.IsGM())
            {
                gs = "qty+inqty+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty+scqty+wwqty";

            }
            return gs;
        }

        /// <summary>
        /// The whole footer is built only when IsShowQtyFooter is true. It copies the component
        /// totals from the sum data and then computes the vqty total from them with the same
        /// formula the row expression uses, but gated by the flags from SetQtyEnable.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = base.GetSumData();
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumData["qty"]);
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", sumData["fzqty1"]);
                    items.Add("fzqty2", sumData["fzqty2"]);
                }
                items.Add("inorderqty", sumData["inorderqty"]);
                items.Add("outorderqty", sumData["outorderqty"]);
                items.Add("inqty", sumData["inqty"]);
                items.Add("outqty", sumData["outqty"]);
                items.Add("waitinordrqty", sumData["waitinordrqty"]);
                items.Add("waitoutordrqty", sumData["waitoutordrqty"]);

                if (CommonFunc.IsGM())
                {
                    items.Add("scqty", sumData["scqty"]);
                    items.Add("wwqty", sumData["wwqty"]);
                }

                // SetQtyEnable must run before the reads below; a flag still false turns its
                // component into 0.
                SetQtyEnable();

                double vqty = 0;
                // Each optional total counts only when its flag is set and the sum is not DBNull;
                // qty always counts. For example, outside GM mode with qty 100, inqty 20 and
                // outqty 30 enabled and everything else off, vqty is 100 + 20 - 30 = 90.
                double inorderqty = binorderqty && !Convert.IsDBNull(sumData["inorderqty"]) ? sumData.GetValue<double>("inorderqty", 0) : 0;
                double outorderqty = boutorderqty && !Convert.IsDBNull(sumData["outorderqty"]) ? sumData.GetValue<double>("outorderqty", 0) : 0;
                double scqty = bscqty && !Convert.IsDBNull(sumData["scqty"]) ? sumData.GetValue<double>("scqty", 0) : 0;
                double wwqty = bwwqty && !Convert.IsDBNull(sumData["wwqty"]) ? sumData.GetValue<double>("wwqty", 0) : 0;

                double qty = Convert.IsDBNull(sumData["qty"]) ? 0 : sumData.GetValue<double>("qty", 0);
                double inqty = binqty && !Convert.IsDBNull(sumData["inqty"]) ? sumData.GetValue<double>("inqty", 0) : 0;
                double outqty = boutqty && !Convert.IsDBNull(sumData["outqty"]) ? sumData.GetValue<double>("outqty", 0) : 0;
                double waitinordrqty = bwaitinorderqty && !Convert.IsDBNull(sumData["waitinordrqty"]) ? sumData.GetValue<double>("waitinordrqty", 0) : 0;
                double waitoutordrqty = bwaitoutorderqty && !Convert.IsDBNull(sumData["waitoutordrqty"]) ? sumData.GetValue<double>("waitoutordrqty", 0) : 0;

                if (CommonFunc.IsGM())
                {
                    vqty = qty + inqty + inorderqty + waitinordrqty - outqty - outorderqty - waitoutordrqty + scqty + wwqty;
                }
                else
                    vqty = qty + inqty + inorderqty + waitinordrqty - outqty - outorderqty - waitoutordrqty;
                items.Add("vqty", vqty);
            }
        }
        /// <summary>
        /// Flags for the optional vqty components; they start false and SetQtyEnable only ever sets
        /// them to true, so on an instance whose footer is built twice they keep earlier values.
        /// </summary>
        bool binorderqty = false;
        bool boutorderqty = false;
        bool bscqty = false;
        bool bwwqty = false;
        bool binqty = false;
        bool boutqty = false;
        bool bwaitinorderqty = false;
        bool bwaitoutorderqty = false;


        /// <summary>
        /// Reads every config row with its isselect flag, for GetExpress.
        /// </summary>
        private DataTable GetVirQtyConfig()
        {
            using (DbHelper dh = AppUtils.CreateDBHelper())
            {
                return dh.ExecuteSQL("select vchtype,isselect from VirtualStockConfig");
            }


        }

        private void SetQtyEnable()
        {
            using (DbHelper dh = AppUtils.CreateDBHelper())
            {
                // Only rows with isselect = 1 set a flag, so for the footer a component with no
                // config row counts as off.
                DataTable dt = dh.ExecuteSQL("select vchtype from VirtualStockConfig where isselect=1");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];

                    switch (dr["vchtype"].ToString())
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


        /// <summary>
        /// In GM mode names the expand group scCols and adds the scqty and wwqty columns with their
        /// captions; otherwise info is left unchanged.
        /// </summary>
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
    }

    /// <summary>
    /// Server-paged variant: same rows and vqty column, but no sum table is kept and the footer
    /// only names its fields.
    /// </summary>
    [Serializable]
    public class PartStockWarningPagerDataSourceOther : BaseReportPagerSourceOther
    {
        public PartStockWarningPagerDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            SetQueryParams(queryParams);
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first table is used here.
            DataTable[] dts = WarningProc.P_XIWA_WarningInfo_PartStock(dbHelper, queryParams);
            DataTable dt = dts[0];
            DataColumn dc = new DataColumn("vqty");
            dc.Expression = GetExpress();
            dt.Columns.Add(dc);
            return dt;
        }

        /// <summary>
        /// Same substitution as the other source's GetExpress; the two must stay in step for both
        /// views to show the same vqty.
        /// </summary>
        private string GetExpress()
        {
            string gsS = GetVQtyGS();

            DataTable dtConfig = GetVirQtyConfig();
            for (int i = 0; i < dtConfig.Rows.Count; i++)
            {
                DataRow dr = dtConfig.Rows[i];
                bool b = (bool)dr["isselect"];   //返回true为看 ，false为不看

                if (!b)
                {
                    string vchtype = "";
                    switch (dr["vchtype"].ToString())
                    {
                        case "150":
                            vchtype = "inorderqty";
                            break;
                        case "151":
                            vchtype = "outorderqty";
                            break;
                        case "171":
                            vchtype = "scqty";
                            break;
                        case "181":
                            vchtype = "wwqty";
                            break;
                        case "240":
                            vchtype = "inqty";
                            break;
                        case "241":
                            vchtype = "outqty";
                            break;
                        case "250":
                            vchtype = "waitinordrqty";
                            break;
                        case "251":
                            vchtype = "waitoutordrqty";
                            break;
                    }
                    gsS = gsS.Replace(vchtype, "0");
                }
            }
            return gsS;

        }


        /// <summary>
        /// Reads every config row, as the other source does.
        /// </summary>
        private DataTable GetVirQtyConfig()
        {
            using (DbHelper dh = AppUtils.CreateDBHelper())
            {
                return dh.ExecuteSQL("select vchtype,isselect from VirtualStockConfig");
            }


        }

        /// <summary>
        /// Same formula as the other source; GM mode appends +scqty+wwqty.
        /// </summary>
        private string GetVQtyGS()
        {
            string gs = "qty+inqty+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty";
            if (CommonFunc.IsGM())
            {
                gs = "qty+inqty+inorderqty+waitinordrqty-outqty-outorderqty-waitoutordrqty+scqty+wwqty";

            }
            return gs;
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
        /// Order, in/out and vqty fields are always named after the base items; qty, the assistant
        /// quantities and the GM columns depend on the footer settings, as in the other source.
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
                if (CommonFunc.IsGM())
                {
                    items.Add("scqty");
                    items.Add("wwqty");
                }
            }

        }
    }
}
