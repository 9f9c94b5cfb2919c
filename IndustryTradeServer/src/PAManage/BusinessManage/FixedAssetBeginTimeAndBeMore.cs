/*
 * Serves the fixed asset opening-entry and addition page and its grid. SetQueryParams picks lMode
 * from the name parameter (0 for CSSJ, otherwise the current period) and a title, and the grid
 * source stored by Initialize passes is_Mode and lMode to P_GD_GetFixDetail. The remaining web
 * methods are checks, each opening its own DbHelper, that report whether an asset or voucher is
 * referenced elsewhere, audited, signed by the cashier or deleted.
 */
using System;
using System.Data;
using System.Linq;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
using IndustryTradeServer.GeneralManage.Report;

namespace IndustryTradeServer.PAManage.BusinessManage
{
    public class FixedAssetBeginTimeAndBeMoreService : FixedAssetBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Runs after base.Initialize, so the grid source is built from queryParams as they
            // stand at that point.
            Context["dataSource"] = GetGridData(queryParams);//初始化表格内容
        }

        /// <summary>
        /// 设置查询参数
        /// </summary>
        /// 
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            //传入查询参数，资产类别
            if (queryParams.GetValue<string>("name").Equals("CSSJ"))
            {
                queryParams["lMode"] = 0;
                Context["title"] = "固定资产期初录入";
            }
            else
            {
                queryParams["lMode"] = GetCurrentPeriod();
                Context["title"] = "固定资产增加";
            }
        }

        /// <summary>
        /// 获取表格数据源
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public FixedAssetBeginTimeDataSource GetGridData(IHashObject param)
        {
            // The param argument is not read; the source is built from the queryParams field, and
            // the as cast yields null if that field is not a HashObject.
            return new FixedAssetBeginTimeDataSource(AppUtils.ConnectionString,
                                        queryParams as HashObject);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckAdd()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Looks for fixbasic rows with mode 2 and ntype 0 whose AtypeID is null or empty.
                string szSQLExists1 = CheckExists("select 1 from T_GD_fixbasic where mode =2 and ntype = 0 and ((AtypeID is null) or AtypeId ='')");

                // CheckAdd is true only when this check returns 0; any other value gives false.
                if (db.ExecuteIntSQL(szSQLExists1) == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 检查所选择固定资产是否存在期初录入的凭证存在审核或出纳签字情况
        /// </summary>
        /// <param name="Mode">固定资产类型</param>
        [WebMethod, NeedSyncProxy]
        public bool CheckQz(string Mode, int Vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string szSQLString;

                // Mode A reads the detail table and skips deleted rows; any other value, including
                // lowercase a, reads T_GD_FixDel instead. Mode must not be null.
                if (Mode.Equals("A"))
                    szSQLString = "Select isnull(a.checke,'') as checke, isnull(a.Casherid,'') as Casherid From T_CW_dlyndx a , T_GD_FixDetail b where (a.originvchcode = b.acountcode) and (b.Deleted=0) and (b.Vchcode = @vchcode) and (a.ModeNo = 2)";
                else
                    szSQLString = "Select isnull(a.checke,'') as checke, isnull(a.Casherid,'') as Casherid From T_CW_dlyndx a , T_GD_FixDel b where (a.originvchcode = b.acountcode) and (b.Vchcode = @vchcode)  and (a.ModeNo = 2)";

                db.AddParameter("@vchcode", Vchcode);

                DataTable _fixtec = db.ExecuteSQL(szSQLString);

                // No joined voucher row means nothing is audited or signed, so the result is
                // false.
                if (_fixtec.Rows.Count == 0)
                {
                    return false;
                }
                else
                {
                    // Only the first joined row is examined, and isnull turns NULLs into empty
                    // strings; e.g. an empty checke with Casherid set gives true.
                    if (string.IsNullOrEmpty(_fixtec.Rows[0]["checke"].ToString()) && string.IsNullOrEmpty(_fixtec.Rows[0]["Casherid"].ToString()))
                        return false;
                    else
                        return true;
                };
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckGDYZJ(int code)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // A result of 0 gives false and any other value true.
                string szSQLString = CheckExists("select 1 from T_GD_fixdepdetail where fixcode = @code");
                db.AddParameter("@code", code);
                if (db.ExecuteIntSQL(szSQLString) == 0)
                    return false;
                else
                    return true;
            }

        }

        /// <summary>
        /// 判断是否存在折旧变更的记录。
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckGDJZ(int code)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Same 0 versus non-zero rule as CheckGDYZJ, applied to T_GD_fixchange.
                string szSQLString = CheckExists("select 1 from T_GD_fixchange where fixcode = @code");
                db.AddParameter("@code", code);
                if (db.ExecuteIntSQL(szSQLString) == 0)
                    return false;
                else
                    return true;
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckGDInWorkProcess(int code)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string szSQLString = CheckExists("select 1 from workprocess where fixid = @code");
                db.AddParameter("@code", code);
                // Unlike CheckGDYZJ, only an exact 1 gives true; 0 or any other value gives false.
                if (db.ExecuteIntSQL(szSQLString) == 1)
                    return true;
                else
                    return false;
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckGDInWorkPlanDetail(int code)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string szSQLString = CheckExists("select 1 from WorkPlanDetail where fixid = @code");
                db.AddParameter("@code", code);
                // Same exact-1 rule as CheckGDInWorkProcess.
                if (db.ExecuteIntSQL(szSQLString) == 1)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 检查销售单是否已使用
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckGDInSCBill(int code)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Looks only at dlysc rows with usedtype 3 and this fixid; an exact 1 gives true.
                string szSQLString = CheckExists("select 1 from  dlysc where vchtype = 171 and usedtype = 3 and fixid = @code"); //销售工业品单
                db.AddParameter("@code", code);
                if (db.ExecuteIntSQL(szSQLString) == 1)
                    return true;
                else
                    return false;
            }

        }
        [WebMethod, NeedSyncProxy]
        public bool CheckGDInSCBillDraft(int code)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Same test as CheckGDInSCBill but against BakDly.
                string szSQLString = CheckExists("select 1 from BakDly where vchtype = 171 and usedtype = 3 and fixid = @code");//销售工业品单
                db.AddParameter("@code", code);
                if (db.ExecuteIntSQL(szSQLString) == 1)
                    return true;
                else
                    return false;
            }

        }

        [WebMethod, NeedSyncProxy]
        public bool CheckSH(int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Same join as the Mode A branch of CheckQz, but only checke is read.
                string szSQLString = "Select isnull(a.checke,'') as checke " +
                                      "From T_CW_dlyndx a, T_GD_FixDetail b where (a.originvchcode = b.acountcode) and (b.Deleted=0) and " +
                                      "(b.Vchcode = @vchcode) and (a.ModeNo = 2)";
                db.AddParameter("@vchcode", vchcode);

                DataTable _fixtec = db.ExecuteSQL(szSQLString);

                if (_fixtec.Rows.Count == 0)
                {
                    return false;
                }
                else
                {
                    // An empty or NULL checke on the first row gives false; no rows also gives
                    // false.
                    if (string.IsNullOrEmpty(_fixtec.Rows[0]["checke"].ToString()))
                        return false;
                    else
                        return true;
                };

            }
        }


        [WebMethod, NeedSyncProxy]
        public bool CheckCNQZ(int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Mirror of CheckSH that reads only Casherid.
                string szSQLString = "Select isnull(a.Casherid,'') as Casherid " +
                                     "From T_CW_dlyndx a, T_GD_FixDetail b where (a.originvchcode = b.acountcode) and (b.Deleted=0) and " +
                                     "(b.Vchcode = @vchcode) and (a.ModeNo = 2)";
                db.AddParameter("@vchcode", vchcode);

                DataTable _fixtec = db.ExecuteSQL(szSQLString);

                if (_fixtec.Rows.Count == 0)
                {
                    return false;
                }
                else
                {
                    if (string.IsNullOrEmpty(_fixtec.Rows[0]["Casherid"].ToString()))
                        return false;
                    else
                        return true;
                };

            }
        }
        [WebMethod, NeedSyncProxy]
        public bool CheckIsdel(int code)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {

                string szSQLString = CheckExists("Select 1 from T_GD_fixdetail where vchcode  = @code");
                db.AddParameter("@code", code);
                // An absent detail row counts as deleted and returns true straight away.
                if (db.ExecuteIntSQL(szSQLString) == 0)
                {
                    return true;
                }
                                
                // The second lookup reads the deleted flag of the row found above; 0 gives false
                // and any other value, e.g. 1, gives true.
                szSQLString = "Select deleted from T_GD_fixdetail where vchcode  = @code";
                db.AddParameter("@code", code);
                DataRow _deleted = db.ExecuteSingleRowSQL(szSQLString);

                if (_deleted["deleted"].ToInt32() == 0)
                {
                    return false;                             
                }
                return true;
            }         
         }
    }

    /// <summary>
    /// Grid source for the page: the constructor keeps the query parameters, and DoQuery runs
    /// P_GD_GetFixDetail and splits its result sets into rows and totals.
    /// </summary>
    [Serializable]
    public class FixedAssetBeginTimeDataSource : BaseReportPagerSource
    {
        public FixedAssetBeginTimeDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Also assigned here so DoQuery reads the same HashObject that was passed in.
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper db)
        {

            // is_Mode and lMode come from the page parameters, with lMode set by SetQueryParams;
            // both date parameters get the same fixed value regardless of the query.
            db.AddParameter("@szType", this.queryParams.GetValue<string>("is_Mode"));
            db.AddParameter("@lPeriod", this.queryParams.GetValue<int>("lMode"));
            db.AddParameter("@dDate1", DateTime.Parse("1899-12-30").ToString("yyyy-MM-dd"));
            db.AddParameter("@dDate2", DateTime.Parse("1899-12-30").ToString("yyyy-MM-dd"));

            DataTable[] _dataTables = db.ExecuteProcedureEx("P_GD_GetFixDetail");

            // A second result set, when present, becomes the totals table; only the first is
            // returned as grid rows.
            if (_dataTables.Length > 1)
            {
                this.doSumTable = _dataTables[1];
            }

            return _dataTables[0];
        }
    }
}
