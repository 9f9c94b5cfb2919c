/*
 * Shows and deletes change records for one fixed asset. The grid source runs P_XIWA_ChangeHistory
 * for the asset in the vchcode query parameter with change type C, and DeleteChangeHistroy calls
 * P_GD_DelChange for the same change type and the current period, turning its return codes into
 * error messages.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using IndustryTradeServer.PAManage.BusinessManage;

namespace IndustryTradeServer.PAManage.Report
{
    public class FixedAssetChangeHistroyService : FixedAssetBaseService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["dataSource"] = GetGridData(queryParams);
        }

        /// <summary>
        /// 获取表格数据源
        /// </summary>
        public FixedAssetChangeHistroyDataSource GetGridData(IHashObject param)
        {

            // Builds from the queryParams field; the param argument is not read.
            return new FixedAssetChangeHistroyDataSource(AppUtils.ConnectionString,
                                        queryParams as HashObject);
        }
        /// <summary>
        /// 删除固定资产变更记录
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void DeleteChangeHistroy(int code)
        {
            IHashObject _result = new HashObject();

            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@fixcode", code);
                db.AddParameter("@ChangeType", "C");
                db.AddParameter("@period", GetCurrentPeriod());
                // Passed in empty and read back after the call, so the procedure can supply the
                // reason used in the -1 message.
                db.AddInputOutputParameter("@ErrorMessage", "");

                int nRet = db.ExecuteOutputParameterProcedureAndReturnValue("P_GD_DelChange", out _result);
                string szErrorMessage = _result.GetValue<string>("@ErrorMessage");

                // Each listed negative code maps to its own message, e.g. -3 means the change's
                // voucher is already audited; codes not listed, such as 0, end the method without
                // error.
                CommonFunc.CheckError(nRet == -1, "删除凭证错误。错误原因：" + szErrorMessage);
                CommonFunc.CheckError(nRet == -2, "不存在凭证。");
                CommonFunc.CheckError(nRet == -3, "变更对应凭证已经审核不能删除。");
                CommonFunc.CheckError(nRet == -4, "固定资产信息读写错误。");
                CommonFunc.CheckError(nRet == -5, "变更对应凭证已经出纳签字不能删除。");
                CommonFunc.CheckError(nRet == -101, "没有当期的固定资产变更记录。");
                CommonFunc.CheckError(nRet == -103, "本期不是最后做变更或减值的期间，不能做变更删除。");
                CommonFunc.CheckError(nRet == -104, "本期不是最后做固定资产折旧的期间，不能做变更删除。");               
            }
        }
    }

    /// <summary>
    /// 固定资产变更记录
    /// </summary>
    [Serializable]
    public class FixedAssetChangeHistroyDataSource : BaseReportPagerSource
    {
        public FixedAssetChangeHistroyDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper db)
        {
            // The operator id is fixed at 0 and the asset id is read as an int from vchcode;
            // change type C matches the one DeleteChangeHistroy deletes.
            db.AddParameter("@szCurOperateID", 0);
            db.AddParameter("@szFixID", this.queryParams.GetValue<int>("vchcode"));

            db.AddParameter("@szChangeType", "C");

            DataTable[] _dataTables = db.ExecuteProcedureEx("P_XIWA_ChangeHistory");

            if (_dataTables.Length > 1)
            {
                this.doSumTable = _dataTables[1];
            }

            return _dataTables[0];
        }
    }
}
