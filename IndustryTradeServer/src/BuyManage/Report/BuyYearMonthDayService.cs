/*
 * Builds the purchase year/month/day report and its header label. After the base initialization,
 * Initialize reads the cMode query parameter and turns it into header text. For Y it asks the
 * database for the lowest and highest year among month records from the open period on; for M it
 * reformats the Period parameter; for D it uses Date as given. The two data sources run the same
 * procedure, and only the plain one keeps a second result table as totals.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using Galbenia.XiWa.Script;
using System;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 采购年月日报表
    /// </summary>
    public class BuyYearMonthDayService : DetailReportParentService
    {
        #region 初始化
        public override void Initialize()
        {
            // Runs before the label is built, since GetQueryDate reads cMode, Period and Date from
            // queryParams.
            base.Initialize();
            //报表表头 

            queryParams["lblText"] = GetQueryDate();

        }
        #endregion

        #region 数据提供

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BuyYearMonthDayDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BuyYearMonthDayDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        #endregion

        #region Web方法

        private string GetQueryDate()
        {
            // Any mode other than Y, M or D, including a missing one, gives an empty label.
            string cods = queryParams.GetValue<string>("cMode");
            if (cods == "Y")
            {
                string minYear = GetMinYear();
                string maxYear = GetMaxYear();
                // Equal values, including both empty, give a single year followed by 年. Otherwise
                // the label shows a range from the lower year to the higher year.
                if (minYear == maxYear)
                    return minYear + "年";
                else
                    return minYear + "年至" + maxYear + "年";
            }
            else if (cods == "M")
            {
                // A six-character period in YYYYMM form becomes YYYY-MM. A missing or shorter
                // Period value throws inside the try and gives an empty label.
                try
                {
                    return queryParams.GetValue<string>("Period").Substring(0, 4) + "-" + queryParams.GetValue<string>("Period").Substring(4, 2);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            else if (cods == "D")
            {
                // Returned exactly as stored, with an empty string when Date is absent.
                return (queryParams.GetValue<string>("Date", ""));
            }
            else
            {
                return "";
            }
        }

        [WebMethod]
        public string GetMaxYear()
        {
            // Each call opens its own helper and disposes it on exit, so a Y-mode label costs two
            // separate queries.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only month records whose period is at or after the OpenPeriod value in the
                // system data table are counted.
                object obj =
                    dbHelper.ExecuteScalerSQL("Select max(Year) as Year from t_gbl_monthproc " +
                                              "WHERE period >= (SELECT SubValue FROM dbo.T_GBL_SysDataCW WHERE SubName = 'OpenPeriod')");
               // A null scalar maps to an empty string; any other value goes through ToString.
               if (obj == null)
                   return "";
                return obj.ToString();
            }
        }

        [WebMethod]
        public string GetMinYear()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Uses the same filter as GetMaxYear but takes the lowest year.
                object obj =
                    dbHelper.ExecuteScalerSQL("Select min(Year) as Year from t_gbl_monthproc " +
                                              "WHERE period >= (SELECT SubValue FROM dbo.T_GBL_SysDataCW WHERE SubName = 'OpenPeriod')");
               if (obj == null)
                   return "";
                return obj.ToString();
            }
        }
        #endregion
    }

    #region DataSource
    [System.Serializable]
   public class BuyYearMonthDayDataSource :BaseReportPagerSource
   {
       public BuyYearMonthDayDataSource(string value, HashObject queryParams)
           : base(value, queryParams)
       {
           this.queryParams = queryParams;
       }
       protected override System.Data.DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
       {
           System.Data.DataTable[] resultDts = OperationReportProc.P_Xiwa_BuyYearMonthDay(
               dbHelper, (HashObject)this.queryParams);
               // Index 1, when returned, becomes the sum table; the grid rows are always index 0.
               if (resultDts.Length > 1)
               doSumTable = resultDts[1];
           return resultDts[0];
       }

   }

    [System.Serializable]
    public class BuyYearMonthDayDataSourceOther : BaseReportPagerSourceOther
    {
        public BuyYearMonthDayDataSourceOther(string value, HashObject queryParams)
           : base(value, queryParams)
       {
           this.queryParams = queryParams;
       }
       protected override System.Data.DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
       {
           System.Data.DataTable[] resultDts = OperationReportProc.P_Xiwa_BuyYearMonthDay(
               dbHelper, (HashObject)this.queryParams);
           // This server-paged source keeps no totals.
           return resultDts[0];
       }
    }
    #endregion
}
