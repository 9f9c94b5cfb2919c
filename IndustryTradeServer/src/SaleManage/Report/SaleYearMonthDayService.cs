/*
 * Serves a sales report by year, month or day, with every row drawn from the
 * P_Xiwa_SellYearMonthDay procedure. On initialization the service writes a header caption into
 * queryParams based on cMode; the year caption comes from GetMinYear and GetMaxYear, which are
 * also callable as web methods. Two data sources run the same procedure for two pagers. One reads
 * the procedure's second table for footer totals. The other only names the total columns and
 * leaves the sums to the server-side pager.
 */
using System;
using System.ComponentModel;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
namespace IndustryTradeServer.SaleManage.Report
{
    [Description("销售月报账"), AjaxNamespace("SaleYearMonthDayService")]
    public class SaleYearMonthDayService : DetailReportParentService
    {
        public override void Initialize()
        {

            base.Initialize();
            // lblText holds the date caption for the report header, chosen by cMode: Y gives a
            // year range, M a yyyyMM period and D a date. Any other or missing mode gives an empty
            // caption.
            queryParams["lblText"] = GetQueryDate();
            
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new SellYearMonthDayDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new SellYearMonthDayDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 显示查询日期
        /// </summary>
        /// <returns></returns>
        private string GetQueryDate()
        {
            string cMode = queryParams.GetValue<string>("cMode");
            if (cMode == "Y")
            {
                // Years run from the open period onward; when they match only one year is shown,
                // e.g. "2023年", otherwise a range.
                string minYear = GetMinYear();
                string maxYear = GetMaxYear();
                // If neither year query finds a value, both strings are empty and the caption is
                // just "年".
                if (minYear == maxYear)
                    return minYear + "年";
                else
                    return minYear + "年至" + maxYear + "年";
            }
            else if (cMode == "M")
            {
                try
                {
                    // Period is expected as yyyyMM, e.g. "202403" gives "2024-03"; a short or
                    // missing value falls back to an empty label.
                    return queryParams.GetValue<string>("Period").Substring(0, 4) + "-" + queryParams.GetValue<string>("Period").Substring(4, 2);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            else if (cMode == "D")
            {
                // The Date value is shown as given, with an empty default when absent.
                return queryParams.GetValue<string>("Date", "");
            }

            return "";
        }


        [WebMethod]
        public string GetMaxYear()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                object value = dbHelper.ExecuteScalerSQL("Select max(Year) as Year from t_gbl_monthproc WHERE period >= (SELECT SubValue FROM dbo.T_GBL_SysDataCW WHERE SubName = 'OpenPeriod')");
                // No open-period setting or no matching rows yields an empty label part.
                if (value == null) return "";
                return value.ToString();
            }
        }

        [WebMethod]
        public string GetMinYear()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                object value = dbHelper.ExecuteScalerSQL("Select min(Year) as Year from t_gbl_monthproc WHERE period >= (SELECT SubValue FROM dbo.T_GBL_SysDataCW WHERE SubName = 'OpenPeriod')");
                if (value == null) return "";
                return value.ToString();
            }
        }
    }


    [Serializable]
    public class SellYearMonthDayDataSource : BaseReportPagerSource
    {

        public SellYearMonthDayDataSource(string value, HashObject queryParams)

            : base(value, queryParams)
        {
            // Keeps the parameters on this instance so DoQuery can pass them to the procedure.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The procedure returns its result tables in order, and the first one is used as the
            // grid rows.
            DataTable[] tables = OperationReportProc.P_Xiwa_SellYearMonthDay(dbHelper, this.queryParams);
            // A second table, when the procedure returns one, holds the footer totals read by
            // AddSummaryItems.
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {

            // Each key is read from the summary data under the same name. Renaming one of these
            // five columns in the procedure's sum table needs a matching change here.
            IHashObject data = base.GetSumData();
            items.Add("total", data["total"]);
            items.Add("taxtotal", data["taxtotal"]);
            items.Add("tax_total", data["tax_total"]);
            items.Add("costtotal", data["costtotal"]);
            items.Add("profittotal", data["profittotal"]);
        }

    }

    [Serializable]
    public class SellYearMonthDayDataSourceOther : BaseReportPagerSourceOther
    {

        public SellYearMonthDayDataSourceOther(string value, HashObject queryParams)

            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Any second table from the procedure is not read here, because this pager's totals
            // come from the column names in AddSummaryItems.
            DataTable[] tables = OperationReportProc.P_Xiwa_SellYearMonthDay(dbHelper, this.queryParams);
            return tables[0];
        }

        /// <summary>
        /// The server-side pager works out these totals itself, so only the column names are given
        /// here.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            items.Add("total");
            items.Add("taxtotal");
            items.Add("tax_total");
            items.Add("costtotal");
            items.Add("profittotal");
        }

    }
}
