/*
 * Shows and edits the impairment change history of one fixed asset. Initialize puts a data source
 * for the current query parameters into Context. The data source lists changes of type D through
 * P_XIWA_ChangeHistory, using the vchcode query value as the asset id. The web methods delete a
 * change through P_GD_DelChange and read or update the monthly rate and depreciation of a
 * T_GD_FixDetail row, each with its own DbHelper.
 */
#region

using System;
using System.Linq;
using IndustryTradeServer.PAManage.BusinessManage;
using CommonServer;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.Data;
using Galbenia.XiWa.Script;

#endregion

namespace  IndustryTradeServer.PAManage.Report
{
    public class FixedAssetPrepareDevalueHistroyService : FixedAssetBaseService
    {
		public override void Initialize()
		{
            base.Initialize();
            Context["dataSource"] = GetGridData(queryParams);
		}

        public FixedAssetPrepareDevalueHistroyDataSource GetGridData(IHashObject param)
		{
            // The param argument is not read, and the source is always built from
            // this.queryParams. The as-cast passes null if that object is not a HashObject.
            return new FixedAssetPrepareDevalueHistroyDataSource(AppUtils.ConnectionString, (IHashObject)this.queryParams as HashObject);
        }

        [WebMethod, NeedSyncProxy]
        public void DeletePrepareDevalueHistroy(int code)
        {
            IHashObject ret = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@fixcode", code);
                dbHelper.AddParameter("@ChangeType", "D");
                dbHelper.AddParameter("@period", GetCurrentPeriod());
                // The in/out @ErrorMessage starts empty. The procedure fills it, and it is read
                // back from the output hash ret.
                dbHelper.AddInputOutputParameter("@ErrorMessage", "");
                int iRet = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GD_DelChange", out ret);
                string ErrMsg = ret.GetValue<string>("@ErrorMessage");

                // Each check pairs one procedure return code with its message. A code outside -1
                // to -5, -101, -103 and -104, such as 0, matches none of the conditions.
                CommonFunc.CheckError(iRet == -1, "删除凭证错误。错误原因：" + ErrMsg);
                CommonFunc.CheckError(iRet == -2, "不存在凭证。");
                CommonFunc.CheckError(iRet == -3, "减值对应凭证已经审核不能删除。");
                CommonFunc.CheckError(iRet == -4, "固定资产信息读写错误。");
                CommonFunc.CheckError(iRet == -5, "减值对应凭证已经出纳签字不能删除。");
                CommonFunc.CheckError(iRet == -101, "没有当期的固定资产减值凭证。");
                CommonFunc.CheckError(iRet == -103, "本期不是最后做变更或减值的期间，不能做变更删除。");
                CommonFunc.CheckError(iRet == -104, "本期不是最后做固定资产折旧的期间，不能做变更删除。");               
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataRow GetFixDetail(int code)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Loads the detail row whose VchCode equals code.
                string ssql = @"Select * from T_GD_FixDetail Where VchCode = @code";
                dbHelper.AddParameter("@code", code);
                DataTable resultTable = dbHelper.ExecuteSQL(ssql);
                // Returns null when no row matches. Otherwise it returns only the first row, even
                // if several share the VchCode.
                return resultTable.Rows.Count == 0 ? null : resultTable.Rows[0];
            }
        }

        [WebMethod, NeedSyncProxy]
        public void UpdateFixAssetYZJLYZJE(int id, double fMRate, double fMDep)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Sets MonthRate and MonthDep on every row with this VchCode. An id that matches
                // no row changes nothing.
                string ssql = @"Update T_GD_FixDetail Set MonthRate = @fMRate, MonthDep = @fMDep Where VchCode = @id";
                dbHelper.AddParameter("@fMRate", fMRate);
                dbHelper.AddParameter("@fMDep", fMDep);
                dbHelper.AddParameter("@id", id);
                object ret = dbHelper.ExecuteScalerSQL(ssql);
            }
        }
	}

    [Serializable]
    public class FixedAssetPrepareDevalueHistroyDataSource : BaseReportPagerSource
    {
        public FixedAssetPrepareDevalueHistroyDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        
        protected override DataTable DoQuery(DbHelper db)
        {
            // The operator id is always passed as 0. The asset id is read from the vchcode query
            // value as an int.
            db.AddParameter("@szCurOperateID", 0);            
            db.AddParameter("@szFixID", queryParams.GetValue<int>("vchcode"));
            db.AddParameter("@szChangeType", "D");            

            // The first table holds the history rows. A second table, when returned, is kept as
            // the sum table.
            DataTable[] tables = db.ExecuteProcedureEx("P_XIWA_ChangeHistory");
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }
    }
}
