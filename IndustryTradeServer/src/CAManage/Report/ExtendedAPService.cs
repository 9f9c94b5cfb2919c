/*
 * Serves an extended payables report and clears the gathering date on one voucher.
 * ExtendedAPService sets the function number and query parameters, forcing cMode to "V", and hands
 * the same queryParams to one of two data sources: ExtendedAPDataSource for normal paging or
 * ExtendedAPDataSourceOther for server paging. ExtendedAPDataSource calls
 * p_XIWA_ExtendedAPTotalQuery, returns its first table as the grid rows and keeps any second table
 * as the sum table. AddSummaryItems reads three totals from the sum data. Update works apart from
 * the report path: it blanks GatheringDate in one of two tables, chosen by voucher type.
 */
using System;
using System.Data;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.CAManage.Report
{
    public class ExtendedAPService : DetailReportParentService
    {
        public override void Initialize()
        {
            // Set before base.Initialize is called, so the value is already in place if the base
            // initialization reads it.
            functionno = 2147;
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Assigned after the base has filled the parameters, so "V" overwrites any cMode the
            // base put there.
            queryParams["cMode"] = "V";
        }

        /// <summary>
        /// Builds a new source on every call from the shared connection string and the caller's
        /// queryParams.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new ExtendedAPDataSource(AppUtils.ConnectionString, queryParams);
        }
        
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ExtendedAPDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        
        [WebMethod]
        public bool Update(int vchcode, int vchtype)
        {
            string sql = "";
            // Only voucher type 204 goes to DlyNdxARAPIni; every other type, including unknown
            // ones, updates dlyndx. For example, vchtype 204 with vchcode 15 blanks GatheringDate
            // on DlyNdxARAPIni rows whose VchCode is 15.
            if (vchtype == 204)
            {
                sql = "update DlyNdxARAPIni set GatheringDate = '' where VchCode = @VchCode";
            }
            else
            {
                sql = "update dlyndx set GatheringDate = '' where VchCode = @VchCode";
            }

            bool reVal;
            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                dbhelper.AddParameter("@VchCode", vchcode);
                // The result is true only when at least one row changed. A VchCode with no
                // matching row gives false, and false is also what gets passed to CheckError along
                // with the message.
                reVal = dbhelper.ExecuteNonQuerySQL(sql) > 0;
                CommonFunc.CheckError(!reVal, "取消报警失败，请稍后重试。");
            }
            return reVal;
        }
    }

    [Serializable]
    public class ExtendedAPDataSource : BaseReportPagerSource
    {
        public ExtendedAPDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Also keeps the parameters here, because DoQuery reads them back and casts them to
            // HashObject for the procedure call.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dt = OperationReportProc.p_XIWA_ExtendedAPTotalQuery(dbHelper, (HashObject)queryParams);
            // A second result table is optional. When it is missing, doSumTable is left as it was.
            // The first table is read without a check, so the procedure must return at least one
            // table.
            if (dt.Length > 1)
                doSumTable = dt[1];

            string cManner = queryParams.GetValue<string>("cMode");
            return dt[0];
        }
        /// <summary>
        /// 组成汇总项
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private DataTable GroupAddItem(DataTable[] dt)
        {
            for (int i = 0; i < dt[0].Rows.Count; i++)
            {
                dt[0].Rows[i]["etypeid"] = "";
                dt[0].Rows[i]["dtypeid"] = "";
                dt[0].Rows[i]["userdefined01"] = "";
                dt[0].Rows[i]["userdefined02"] = "";
                dt[0].Rows[i]["userdefined03"] = "";
                dt[0].Rows[i]["number"] = "";
                dt[0].Rows[i]["gatheringdate"] = "";
                dt[0].Rows[i]["date"] = "";
            }

            return dt[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumdata = base.GetSumData();
            // When there is no sum data, or it is empty, no summary items are added at all.
            // Otherwise exactly these three keys are copied.
            if (sumdata != null && sumdata.Count > 0)
            {
                items.Add("total", sumdata["total"]);
                items.Add("gatheringtotal", sumdata["gatheringtotal"]);
                items.Add("artotal", sumdata["artotal"]);
            }
        }
    }
}
