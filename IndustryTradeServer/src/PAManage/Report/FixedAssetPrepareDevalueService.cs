/*
 * Serves the fixed-asset impairment-provision page. Initialize runs the base setup and then puts a
 * paged FixedAssetPrepareDevalueDataSource into Context, built from the service's queryParams,
 * which SetQueryParams fills with defaults. That source's DoQuery passes those values to
 * P_GD_FixList. The web methods check one asset, by its vchcode, against T_GD_fixdetail,
 * T_GD_FixDepDetail and T_GD_fixchange before an impairment is taken, and either return a flag or
 * stop with a message through CommonFunc.CheckError. haveChange calls isdel first, so a reduced or
 * deleted asset is rejected before the period checks run.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using IndustryTradeServer.PAManage.BusinessManage;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.PAManage.Report
{
    /// <summary>
    /// 固定资产减值准备
    /// </summary>
    public class FixedAssetPrepareDevalueService : FixedAssetBaseService
    {
        public override void Initialize()
        {
            base.Initialize();

            // Base initialization runs first, and the grid source is then built from the service's
            // queryParams.
            base.Context["dataSource"] = GetGridData(queryParams);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // These defaults are read back in DoQuery: szcuroperateid, m1, m2 and forderno as
            // ints, szdepid as a string; forderno -1 and an empty szdepid go to P_GD_FixList as
            // given.
            queryParams["szcuroperateid"] = 0;
            queryParams["m1"] = 0;
            queryParams["m2"] = 0;
            queryParams["forderno"] = -1;
            queryParams["szdepid"] = "";
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="param">参数数组</param>
        /// <returns>数据源</returns>
        public FixedAssetPrepareDevalueDataSource GetGridData(IHashObject param)
        {
            // The source takes the service's own queryParams; the as cast yields null if that
            // object is not a HashObject.
            return new FixedAssetPrepareDevalueDataSource(AppUtils.ConnectionString, queryParams as HashObject);
        }
        [WebMethod, NeedSyncProxy]
        public bool CanDec(int id)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                bool flag = true;

                // An asset with no fixdetail row counts as decreasable: the flag starts true and
                // is returned at once.
                string sql = CheckExists("Select 1 from T_GD_fixdetail where vchcode = @id");
                db.AddParameter("@id", id);
                if ((db.ExecuteIntSQL(sql) == 0))
                    return flag;
                sql = "Select dofixdep from T_GD_fixdetail where vchcode = @id";
                db.AddParameter("@id", id);
                DataRow dr = db.ExecuteSingleRowSQL(sql);
                // Only a dofixdep of 0 turns the result false; any other value, e.g. 1, keeps it
                // true.
                if (AppUtils.ToInt32(dr["dofixdep"]) == 0)

                    flag = false;
                return flag;
            }
        }

        /// <summary>
        /// 提取减值准备前判断该资产能否提取减值
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public bool isNoDecForDevalue(int id)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Without a non-base-info row for this vchcode nothing blocks the impairment, so
                // the method returns true.
                string sql = "Select deptype from T_GD_fixdetail where isbaseinfo = 0 and vchcode = @id";

                db.AddParameter("@id", id);

                dt = db.ExecuteSQL(sql);
                if (dt.Rows.Count == 0) return true;

                //判断能不能提取折旧
                dt = new System.Data.DataTable();
                // months is pmonth minus Amonth; e.g. pmonth 60 and Amonth 60 give 0, which
                // returns false.
                sql = @"select f.pmonth-f.Amonth as months from T_GD_fixdetail f where f.IsBaseInfo = 0  and f.vchcode = @id group by f.vchcode,f.pmonth,f.Amonth ";
                db.AddParameter("@id", id);

                dt = db.ExecuteSQL(sql);
                if (dt.Rows.Count == 0) return true;
                if (AppUtils.ToInt32(dt.Rows[0]["months"]) <= 0) return false;

                dt = new System.Data.DataTable();
                // The net value OriTotal-Hisdep-LessFix-Pvalue must stay positive; e.g.
                // 1000-600-0-400 = 0 returns false.
                sql = "Select (OriTotal-Hisdep-LessFix-Pvalue) As value From T_GD_FixDetail where VchCode = @id";
                db.AddParameter("@id", id);

                dt = db.ExecuteSQL(sql);
                if (Convert.ToDouble(dt.Rows[0]["value"]) <= 0) return false;

                dt = new System.Data.DataTable();
                // A depreciation row for this asset already in the current period returns false.
                sql = "Select * From T_GD_FixDepDetail where FixCode = @id and Period = @period";
                db.AddParameter("@id", id);
                db.AddParameter("@period", GetCurrentPeriod());

                dt = db.ExecuteSQL(sql);
                if (dt.Rows.Count != 0) return false;

                dt = new System.Data.DataTable();
                sql = "select * from T_GD_Fixdetail where IsBaseInfo = 0  and  vchcode = @id and Period = @period";
                db.AddParameter("@id", id);
                db.AddParameter("@period", GetCurrentPeriod());

                dt = db.ExecuteSQL(sql);
                if (dt.Rows.Count != 0)
                    CommonFunc.CheckError(true, "此固定资产为本期新增，不能做固定资产减值。");
                CommonFunc.CheckError(true, "此固定资产没有计提折旧。");

                return true;
            }
        }

        [WebMethod, NeedSyncProxy]
        public string GetSubjectA()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // A fixed project id and name select the impairment subject; no row gives an empty
                // string, otherwise the first row's aTypeID.
                db.AddParameter("@ProjectID", "00000");
                db.AddParameter("@ProjectName", "FixDevalue");

                DataTable dt = db.ExecuteProcedure("P_CW_GetSubject");
                return (dt.Rows.Count == 0 ? "" : dt.Rows[0]["aTypeID"].ToString());
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool isdel(int id)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = CheckExists("Select 1 from T_GD_fixdetail where vchcode = @id");
                db.AddParameter("@id", id);
                // A missing fixdetail row is treated as deleted (true); otherwise deleted equal to
                // 0 gives false and any other value true.
                if ((db.ExecuteIntSQL(sql) == 0))
                    return true;
                sql = "Select deleted from T_GD_fixdetail where vchcode = @id";
                db.AddParameter("@id", id);
                DataRow dr = db.ExecuteSingleRowSQL(sql);
                if (AppUtils.ToInt32(dr["deleted"]) == 0)
                    return false;
                else
                    return true;
            }
        }

        [NeedSyncProxy, WebMethod]
        public void haveChange(string szType, int code) //是否已变动
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The deleted-or-reduced check comes first, through isdel, which opens its own
                // DbHelper.
                CommonFunc.CheckError(isdel(code), "该固定资产已经被减少或删除，不能再做减值。");

                // A change of the given szType in the current year at the current or a later
                // period blocks a new impairment.
                string sql = CheckExists("Select 1 from T_GD_fixchange where  ChangeType = @sztype and  period >= @period and [year] = @year and fixcode = @code");
                db.AddParameter("@sztype", szType);
                db.AddParameter("@period", GetCurrentPeriod());
                db.AddParameter("@year", GetCurrentYear());
                db.AddParameter("@code", code);
                CommonFunc.CheckError((db.ExecuteIntSQL(sql) == 1), "此固定资产本期间或以后期间已有减值，不能再做减值。");

                // Depreciation in any period strictly after the current one also blocks it.
                sql = CheckExists("Select 1 from T_GD_fixdepdetail where  period > @period and fixcode = @code");
                db.AddParameter("@period", GetCurrentPeriod());
                db.AddParameter("@code", code);
                CommonFunc.CheckError((db.ExecuteIntSQL(sql) == 1), "此固定资产本会计期间之后已有固定资产折旧，不能再做减值。");
            }
        }
    }
    #region //源引擎程序

    /// <summary>
    /// 提前折旧计提数据源
    /// </summary>
    [Serializable]
    public class FixedAssetPrepareDevalueDataSource : BaseReportPagerSource
    {
        public FixedAssetPrepareDevalueDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Keeps the given parameters in the field that DoQuery reads.
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper db)
        {
            db.AddParameter("@szCurOperateID", this.queryParams.GetValue<int>("szcuroperateid"));
            db.AddParameter("@lM1", this.queryParams.GetValue<int>("m1"));
            db.AddParameter("@lM2", this.queryParams.GetValue<int>("m2"));
            db.AddParameter("@forderno", this.queryParams.GetValue<int>("forderno"));
            db.AddParameter("@szDepID", this.queryParams.GetValue<string>("szdepid"));
            // IsChanged, IsFilter and FilterText are always sent as 0, 0 and an empty string,
            // whatever the page parameters hold.
            db.AddParameter("@IsChanged", 0);
            db.AddParameter("@IsFilter", 0);
            db.AddParameter("@FilterText", "");

            // When P_GD_FixList returns more than one result set, the second is kept in doSumTable
            // and the first is returned as the grid data.
            System.Data.DataTable[] tables = db.ExecuteProcedureEx("P_GD_FixList");
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }
    }
    #endregion
}
