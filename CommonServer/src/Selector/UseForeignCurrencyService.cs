/*
 * Backs a selector page for foreign currency records in T_CW_Waibi. Initialize stores a permission
 * flag, a pager source that lists the currencies, and an empty rate table. The rate methods share
 * one OperatorForeignCurrency field. They read the current year's rate rows for a currency that is
 * not marked deleted, or insert rate rows and then read them again. Delete sends the currency's
 * fields to P_CW_OperatWaiBi in "D" mode.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;

namespace CommonServer.Selector
{
    public class UseForeignCurrencyService : PageService
    {
        /// <summary>
        /// One instance per service object, shared by GetWBRateData and InsertWBRateData.
        /// </summary>
        private OperatorForeignCurrency waibi = new OperatorForeignCurrency();

        public override void Initialize()
        {
            base.Initialize();
            base.Context["IsAllowWb"] = CommonFunc.GetLimit(1029);
            

            HashObject param = new HashObject();
            // Only the showStandard flag, default false, is passed to the pager, not the full set
            // of page parameters.
            param["showStandard"] = base.PageParams.GetValue<bool>("showStandard", false);

            base.Context["WaiBi"] = new WaiBiPagerSource(AppUtils.ConnectionString, param);
            // WaibiRate starts as an empty table with no columns.
            base.Context["WaibiRate"] = new DataTable();
        }

        private bool UseForeignCurrency()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Returns true only when T_GBL_SysCon holds a row with ConID 88 and STATS 1.
                string mbSql = @"IF EXISTS(SELECT 1 FROM dbo.T_GBL_SysCon WHERE ConID = 88 AND STATS = 1)
                                    SELECT 1
                                ELSE
                                    SELECT 0";
                return db.ExecuteIntSQL(mbSql) == 1;
            }
        }
        
        [WebMethod]
        public DataTable GetWBRateData(int foreid, string name)
        {
            // For a missing or deleted currency the method returns null, which differs from the
            // empty table returned when no rates exist.
            if (!CheckIsWbDelete(foreid, name))
                return null;
            string curYear = CommonFunc.GetSysValue("CurrentYear");
            // Reads in "R" mode, with the current year taken as a string system value.
            var wbRate = waibi.GetWaibiRateData("R", 0, foreid, curYear, 0, "0", "0");
            if (wbRate.Rows.Count == 0)
                return wbRate;

            // periodname is added only when rows exist. Each row's period is converted with
            // ToInt32 and formatted into that column.
            wbRate.Columns.Add("periodname");
            for (int i = 0; i < wbRate.Rows.Count; i++)
            {
                wbRate.Rows[i]["periodname"] = MonthCommon.FormatSimplePeriod(AppUtils.ToInt32(wbRate.Rows[i]["period"]));
            }
            return wbRate;
        }
        
        [WebMethod]
        public bool CheckIsWbDelete(int id, string name)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                var sqlStr = @"if exists(select 1 from T_CW_Waibi where foreignid = @ForeignId and name = @Name and deleted <> 1)
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@ForeignId", id);
                db.AddParameter("@Name", name);
                return db.ExecuteIntSQL(sqlStr) == 1;
            }
        }

        [WebMethod]
        public DataTable InsertWBRateData(int foreid, string name)
        {
            string curYear = CommonFunc.GetSysValue("CurrentYear");
            // Inserts in "I" mode. On success the rates are read again, which can give null if the
            // currency no longer passes the deleted check. On failure an empty table with no
            // columns is returned.
            if (waibi.InsertWaibiRateData("I", 0, foreid, curYear, 0, "0", "0"))
                return GetWBRateData(foreid, name);

            return new DataTable();
        }


        [WebMethod]
        public bool Delete(IHashObject pram)
        {
            // Positional arguments: "D", foreignid as an int, name, flat, maxerror as a string,
            // then the fixed values false, 0 and "". The procedure's bool is returned.
            return BaseInfoProc.P_CW_OperatWaiBi(new object[] { "D", pram.GetValue<int>("foreignid"), pram["name"], pram["flat"], pram.GetValue<string>("maxerror"), false, 0, "" });
        }
    }

    #region 外币查询
    /// <summary>
    /// 外币查询
    /// </summary>
    [Serializable]
    public class WaiBiPagerSource : XWDbPagerDataSource<HashObject>
    {
        /// <summary>
        /// The params are kept in the inherited queryParams field, which must serialize because the
        /// class is Serializable.
        /// </summary>
        public WaiBiPagerSource(string dbConnection, HashObject queryParams) : base(dbConnection)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Each query creates its own OperatorForeignCurrency and ignores dbHelper. Only
            // showStandard is read from queryParams, defaulting to false.
            var waibi = new OperatorForeignCurrency();
            return waibi.GetWaibiData("R", 0, "", "", 0, queryParams.GetValue<bool>("showStandard", false));
        }
    }
    #endregion
}
