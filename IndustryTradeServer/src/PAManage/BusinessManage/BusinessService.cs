/*
 * Fixed-asset list data source plus the service behind the fixed-asset base-option add and edit
 * page. FixedAssetChangeDataSource maps its query values onto P_GD_FixList, returns the first
 * table and keeps a second as the summary. AddFixedAsset and UpdateFixedAsset call
 * P_GD_AddFixBasic and P_GD_UpFixBasic and map negative return codes to messages through
 * CommonFunc.CheckError. CheckAtypeid tests that an account code exists, is not deleted and has no
 * child accounts.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using System.Web;
using CommonServer.Report;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.PAManage.BusinessManage
{
    /// <summary>
    /// 固定资产变动表数据源，用于固定资产变动表查询时使用
    /// </summary>
    [Serializable]
    public class FixedAssetChangeDataSource : BaseReportPagerSource
    {
        public FixedAssetChangeDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // queryParams is assigned again after the base constructor has received the same
            // object.
            this.queryParams = queryParams;
        }
        protected override DataTable DoQuery(DbHelper db)
        {
            // Keys are read in lower case, such as szcuroperateid, m1, m2 and forderno, except
            // IsChanged. They must be spelled this way in the client's query object.
            db.AddParameter("@szCurOperateID", this.queryParams.GetValue<int>("szcuroperateid"));
            db.AddParameter("@lM1", this.queryParams.GetValue<int>("m1"));
            db.AddParameter("@lM2", this.queryParams.GetValue<int>("m2"));
            db.AddParameter("@forderno", this.queryParams.GetValue<int>("forderno"));
            db.AddParameter("@szDepID", this.queryParams.GetValue<string>("szdepid"));
            db.AddParameter("@IsChanged", this.queryParams.GetValue<string>("IsChanged"));
            // Every query passes IsFilter 0 and an empty FilterText.
            db.AddParameter("@IsFilter", 0);
            db.AddParameter("@FilterText", "");
            DataTable[] dts = db.ExecuteProcedureEx("P_GD_FixList");
            // As in the bill data source, a second result table becomes the summary and the first
            // is returned.
            if (dts.Length > 1)
                this.doSumTable = dts[1];

            return dts[0];
        }
    }

    public class AddAndUpdateFixedBaseOptionService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// 新增固定资产。
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void AddFixedAsset(IHashObject param)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@szDbName", param.GetValue<string>("DBname"));
                db.AddParameter("@szFullname", param.GetValue<string>("FullName"));
                db.AddParameter("@szcomment", param.GetValue<string>("Comment"));
                db.AddParameter("@lntype", param.GetValue<int>("Type"));
                db.AddParameter("@sATypeID", param.GetValue<string>("ATypeId"));
                // The procedure's return value picks the message: -1 for a failed insert, -2 for a
                // duplicate name and -4 for an account that was deleted or reclassified. Any other
                // value passes none of these checks.
                int returnValue = db.ExecuteReturnValueProcedure("P_GD_AddFixBasic");
                CommonFunc.CheckError(returnValue == -1, "数据库新增失败。");
                CommonFunc.CheckError(returnValue == -2, "有相同名称的数据存在,请修改。");
                CommonFunc.CheckError(returnValue == -4, "对应科目已经被删除或者分类，请修改。");
            }
        }
        /// <summary>
        /// 修改固定资产
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void UpdateFixedAsset(IHashObject param)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The id is read as a string and passed to @lorderno.
                db.AddParameter("@lorderno", param.GetValue<string>("Id"));
                db.AddParameter("@szFullname", param.GetValue<string>("FullName"));
                db.AddParameter("@szComment", param.GetValue<string>("Comment"));
                db.AddParameter("@lntype", param.GetValue<int>("Type"));
                db.AddParameter("@sAtypeID", param.GetValue<string>("ATypeId"));
                int returnValue = db.ExecuteReturnValueProcedure("P_GD_UpFixBasic");
                // The update codes differ from the insert codes: -1 for a failed update, -2 for a
                // duplicate name, and -3 or -4 for an increase/decrease method already in use.
                CommonFunc.CheckError(returnValue == -1, "数据库修改失败。");
                CommonFunc.CheckError(returnValue == -2, "有相同名称的数据存在,请修改。");
                CommonFunc.CheckError(returnValue == -3, "增减方式已经被使用，不能再修改其增减方式。");
                CommonFunc.CheckError(returnValue == -4, "增减方式已经在固定资产减少中被使用，不能再修改其增减方式。");
            }
        }
        /// <summary>
        /// 验证对应科目是否存在
        /// </summary>
        /// <param name="atypeid"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckAtypeid(string atypeid)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Only a leaf account, with SonNum = 0 and Deleted = 0, counts as existing.
                string sql = CheckExists("select 1 from AtypeCW where TypeID = @atypeid and Deleted = 0 and SonNum = 0");
                db.AddParameter("@atypeid", atypeid);
                // The wrapped query always returns 1 or 0, so 0 gives false and 1 gives true.
                if (db.ExecuteIntSQL(sql) == 0)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Wraps any select in IF EXISTS, so the result is always a single 1 or 0 whether the inner
        /// query finds rows or not.
        /// </summary>
        private string CheckExists(string SQL)
        {
            return "IF EXISTS( " + SQL + " ) SELECT 1 ELSE SELECT 0";
        }
    }
}
